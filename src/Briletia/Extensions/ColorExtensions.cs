/*
 * Returns the given Color with its alpha replaced; the caller's struct stays unchanged.
 */
using UnityEngine;

using Briletia.Helpers;

namespace Briletia.Extensions
{
    public static class ColorExtensions
    {
        public static Color GetCopyWithAlpha(this Color c, float alpha)
        {
            c.a = alpha;
            return c;
        }
    }
}
