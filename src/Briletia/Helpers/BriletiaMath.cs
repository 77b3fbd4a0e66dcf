/*
 * Easing and interpolation helpers. ApplyLerp reshapes a 0..1 progress value by a named curve. The
 * Lerp overloads feed that eased value into Mathf.Lerp, and the int overload then rounds the float
 * result by an IntRounding mode. FloatRange, IntRange and the camera transition all interpolate
 * through these helpers.
 */
using UnityEngine;

namespace Briletia.Helpers
{
    public enum IntRounding
    {
        Regular,
        Floor,
        Ceiling
    }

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

    /// <summary>
    /// Interpolation with an easing curve; t is clamped to 0..1, so 0 gives a and 1 gives exactly b.
    /// </summary>
    public static class BriletiaMath
    {
        #region Easing

        /// <summary>
        /// Clamps t to 0..1 and eases it by the type; 0 stays 0 and 1 stays exactly 1.
        /// </summary>
        public static float ApplyLerp(float t, InterpolationTypes type)
        {
            t = Mathf.Clamp01(t);
            // At t = 0.5, Smooth and Smoother give 0.5, Squared 0.25, InverseSquared 0.75, Cubic
            // 0.125, InverseCubic 0.875, Sin about 0.707 and InverseSin about 0.293.
            switch (type)
            {
                case InterpolationTypes.Smooth:
                    // Smoothstep, 3t²-2t³, which has zero slope at both ends.
                    return t * t * (3 - 2 * t);
                case InterpolationTypes.Smoother:
                    // Quintic 6t⁵-15t⁴+10t³, whose first and second derivatives are both zero at t
                    // = 0 and t = 1.
                    return t * t * t * (t * (6 * t - 15) + 10);
                case InterpolationTypes.Squared:
                    return t * t;
                case InterpolationTypes.InverseSquared:
                    return 1 - (1 - t) * (1 - t);
                case InterpolationTypes.Cubic:
                    return t * t * t;
                case InterpolationTypes.InverseCubic:
                    return 1 - (1 - t) * (1 - t) * (1 - t);
                case InterpolationTypes.Sin:
                    return Mathf.Sin(t * Mathf.PI / 2);
                case InterpolationTypes.InverseSin:
                    return 1 - Mathf.Sin((1 - t) * Mathf.PI / 2);
                case InterpolationTypes.Linear:
                // Any enum value not listed falls back to linear.
                default:
                    return t;
            }
        }

        #endregion // Easing

        #region Lerp

        public static float Lerp(float a, float b, float t, InterpolationTypes type)
        {
            return Mathf.Lerp(a, b, ApplyLerp(t, type));
        }

        /// <summary>
        /// Interpolates as floats, then rounds as rounding says.
        /// </summary>
        public static int Lerp(int a, int b, float t, InterpolationTypes type, IntRounding rounding)
        {
            // Lerp(0, 10, 0.25, Squared) eases t to 0.0625 and gives 0.625, so Floor returns 0
            // while Ceiling and Regular return 1.
            float value = Lerp(a, b, t, type);
            switch (rounding)
            {
                case IntRounding.Floor:
                    return Mathf.FloorToInt(value);
                case IntRounding.Ceiling:
                    return Mathf.CeilToInt(value);
                case IntRounding.Regular:
                default:
                    return Mathf.RoundToInt(value);
            }
        }

        #endregion // Lerp
    }
}
