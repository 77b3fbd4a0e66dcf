/*
 * Four pitch modulation modes, with None as the zero default.
 */
using System;
using UnityEngine;

namespace Briletia.Sound
{
    public enum PitchModulations
    {
        None,
        Static,
        Continuous,
        Random
    }
}
