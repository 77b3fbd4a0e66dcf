/*
 * A contract for types exposing EnsureInstance, which returns a bool.
 */
using UnityEngine;
using Briletia.Helpers;

namespace Briletia
{
    public interface ISingletonBehaviour
    {
        bool EnsureInstance();
    }
}
