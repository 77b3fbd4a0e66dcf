/*
 * Runs an action once after a Unity yield instruction, through a coroutine started on the given
 * MonoBehaviour.
 */
using System;
using Briletia.Helpers;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Briletia.Extensions
{
    public static class MonoBehaviourExtensions
    {
        public static void DoAfter(this MonoBehaviour mono, YieldInstruction waitFor, Action action)
        {
            // A null action is dropped before any coroutine starts.
            if (action == null) return;
            mono.StartCoroutine(DoAfterRoutine(waitFor, action));
        }

        private static IEnumerator DoAfterRoutine(YieldInstruction waitFor, Action action)
        {
            // A null waitFor waits a single frame.
            yield return waitFor;
            action();
        }
    }
} // namespace Briletia.Extensions
