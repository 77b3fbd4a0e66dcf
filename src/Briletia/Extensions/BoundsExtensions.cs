/*
 * Returns one corner of a Bounds as a 2D point, keeping its x and y extent and dropping z.
 */
using UnityEngine;

namespace Briletia.Extensions
{
    public static class BoundsExtensions
    {
        public static Vector2 GetCorner(this Bounds bounds, Corners corner)
        {
            switch(corner)
            {
                case Corners.TopLeft:
                    return new Vector2(
                        bounds.min.x,
                        bounds.max.y
                    );

                case Corners.TopRight:
                    // Converting the Vector3 max or min to Vector2 keeps x and y and discards z.
                    return bounds.max;

                case Corners.BottomRight:
                    return new Vector2(
                        bounds.max.x,
                        bounds.min.y
                    );

                case Corners.BottomLeft:
                    return bounds.min;

                // Any Corners value outside the four cases yields the origin.
                default: return Vector2.zero;
            }
        }
    }
} // namespace Briletia.Extensions
