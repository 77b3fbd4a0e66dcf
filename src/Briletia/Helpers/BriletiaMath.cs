using UnityEngine;

namespace Briletia.Helpers
{
    /// <summary>
    /// How a fractional result is turned into an int.
    /// </summary>
    public enum IntRounding
    {
        Regular,
        Floor,
        Ceiling
    }

    /// <summary>
    /// Easing curves; Smoother is used for camera transitions.
    /// </summary>
    public enum InterpolationTypes
    {
        Linear,
        Smooth,
        Smoother,
        Squared,
        InverseSquared,
        Cubic,
        InverseCubic,
        Sin,
        InverseSin
    }
}
