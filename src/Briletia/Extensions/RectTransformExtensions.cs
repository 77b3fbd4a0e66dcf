/*
 * Reads and sets RectTransform layout values one axis at a time, and maps named anchor positions
 * to normalized coordinates. Each per-axis setter builds a new Vector2 from the current value with
 * only the chosen component replaced, and an axis other than X or Y only logs a warning. The
 * Anchors overloads go through AnchorToVector, and ToWorldSpaceRect derives a world-space
 * rectangle from the transform's world corners.
 */
using UnityEngine;
using Briletia.Helpers;

namespace Briletia.Extensions
{
    public static class RectTransformExtensions
    {
        public static Rect ToWorldSpaceRect(this RectTransform rectTransform)
        {
            // GetWorldCorners fills an array the caller supplies, which must have four entries.
            Vector3[] corners = new Vector3[4];
            rectTransform.GetWorldCorners(corners);

            // calculate width by getting distance between top-right and bottom-left (index 0 and 2)
            var width = Mathf.Abs(corners[2].x - corners[0].x);
            var height = Mathf.Abs(corners[2].y - corners[0].y);

            // Position comes from corner 0, the bottom-left, and size is the absolute span to
            // corner 2, the top-right. Example: corners (2,3) and (8,7) give a rect at (2,3) that
            // is 6 by 4.
            var rect = new Rect(
                x: corners[0].x,
                y: corners[0].y,
                width: width,
                height: height
            );

            return rect;
        }

        /// <summary>
        /// sizeDelta is the size relative to the anchors, so it equals the absolute size only where
        /// both anchors on that axis coincide.
        /// </summary>
        public static void SetSizeDelta(this RectTransform rt, Axes axis, float value)
        {
            switch (axis)
            {
                case Axes.X:
                    // The property returns a copy, so a whole new vector is assigned; setting a
                    // component on the returned value directly would not compile.
                    rt.sizeDelta = new Vector2(value, rt.sizeDelta.y);
                    break;

                case Axes.Y:
                    rt.sizeDelta = new Vector2(rt.sizeDelta.x, value);
                    break;

                // Any other Axes value leaves the transform unchanged and only logs a warning.
                default:
                    BriletiaLogger.LogWarningFormat(rt, "Can't set SizeDelta for axis {0}. Please use X or Y.", axis.ToString());
                    break;
            }
        }

        /// <summary>
        /// anchoredPosition is the pivot's position relative to the anchor reference point.
        /// </summary>
        public static void SetAnchoredPosition(this RectTransform rt, Axes axis, float value)
        {
            switch (axis)
            {
                case Axes.X:
                    rt.anchoredPosition = new Vector2(value, rt.anchoredPosition.y);
                    break;

                case Axes.Y:
                    rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, value);
                    break;

                default:
                    BriletiaLogger.LogWarningFormat(rt, "Can't set AnchoredPosition for axis {0}. Please use X or Y.", axis.ToString());
                    break;
            }
        }

        /// <summary>
        /// Anchors are normalized fractions of the parent rect, where 0 is the lower or left edge
        /// and 1 is the upper or right edge.
        /// </summary>
        public static void SetAnchorMin(this RectTransform rt, Axes axis, float value)
        {
            switch (axis)
            {
                case Axes.X:
                    rt.anchorMin = new Vector2(value, rt.anchorMin.y);
                    break;

                case Axes.Y:
                    rt.anchorMin = new Vector2(rt.anchorMin.x, value);
                    break;

                default:
                    BriletiaLogger.LogWarningFormat(rt, "Can't set AnchorMin for axis {0}. Please use X or Y.", axis.ToString());
                    break;
            }
        }

        public static void SetAnchorMax(this RectTransform rt, Axes axis, float value)
        {
            switch (axis)
            {
                case Axes.X:
                    rt.anchorMax = new Vector2(value, rt.anchorMax.y);
                    break;

                case Axes.Y:
                    rt.anchorMax = new Vector2(rt.anchorMax.x, value);
                    break;

                default:
                    BriletiaLogger.LogWarningFormat(rt, "Can't set AnchorMax for axis {0}. Please use X or Y.", axis.ToString());
                    break;
            }
        }

        public static void SetAnchorMin(this RectTransform rt, Anchors anchor)
        {
            rt.anchorMin = AnchorToVector(anchor);
        }

        public static void SetAnchorMax(this RectTransform rt, Anchors anchor)
        {
            rt.anchorMax = AnchorToVector(anchor);
        }

        /// <summary>
        /// Equal min and max anchor the rect to a single point without stretching; each call
        /// assigns a full vector, so the order of the two calls does not matter.
        /// </summary>
        public static void SetUniformAnchors(this RectTransform rt, Anchors anchor)
        {
            rt.SetAnchorMin(anchor);
            rt.SetAnchorMax(anchor);
        }

        /// <summary>
        /// The pivot is normalized within the rect itself, so 0.5 centers it on that axis.
        /// </summary>
        public static void SetPivot(this RectTransform rt, Axes axis, float value)
        {
            switch (axis)
            {
                case Axes.X:
                    rt.pivot = new Vector2(value, rt.pivot.y);
                    break;

                case Axes.Y:
                    rt.pivot = new Vector2(rt.pivot.x, value);
                    break;

                default:
                    BriletiaLogger.LogWarningFormat(rt, "Can't set Pivot for axis {0}. Please use X or Y.", axis.ToString());
                    break;
            }
        }

        public static void SetPivot(this RectTransform rt, Anchors anchor)
        {
            rt.pivot = AnchorToVector(anchor);
        }

        /// <summary>
        /// offsetMin is the lower-left corner's offset from the lower-left anchor, so changing one
        /// axis resizes the rect along that axis.
        /// </summary>
        public static void SetOffsetMin(this RectTransform rt, Axes axis, float value)
        {
            switch (axis)
            {
                case Axes.X:
                    rt.offsetMin = new Vector2(value, rt.offsetMin.y);
                    break;

                case Axes.Y:
                    rt.offsetMin = new Vector2(rt.offsetMin.x, value);
                    break;

                default:
                    BriletiaLogger.LogWarningFormat(rt, "Can't set OffsetMin for axis {0}. Please use X or Y.", axis.ToString());
                    break;
            }
        }

        /// <summary>
        /// offsetMax is the upper-right corner's offset from the upper-right anchor.
        /// </summary>
        public static void SetOffsetMax(this RectTransform rt, Axes axis, float value)
        {
            switch (axis)
            {
                case Axes.X:
                    rt.offsetMax = new Vector2(value, rt.offsetMax.y);
                    break;

                case Axes.Y:
                    rt.offsetMax = new Vector2(rt.offsetMax.x, value);
                    break;

                default:
                    BriletiaLogger.LogWarningFormat(rt, "Can't set OffsetMax for axis {0}. Please use X or Y.", axis.ToString());
                    break;
            }
        }

        /// <summary>
        /// Converts through a numeric cast, so the result is the vector of whichever Anchors member
        /// has the same underlying value as the corner, or the center when no case matches.
        /// </summary>
        private static Vector2 CornerToVector(Corners corner)
        {
            return AnchorToVector((Anchors)corner);
        }

        /// <summary>
        /// Maps a named anchor to normalized coordinates from (0,0) at the bottom-left to (1,1) at
        /// the top-right. Example: Right gives (1, 0.5). Any value without a case gives the center
        /// (0.5, 0.5).
        /// </summary>
        private static Vector2 AnchorToVector(Anchors anchor)
        {
            switch (anchor)
            {
                case Anchors.TopLeft:
                    return new Vector2(0.0f, 1.0f);

                case Anchors.Top:
                    return new Vector2(0.5f, 1.0f);

                case Anchors.TopRight:
                    return new Vector2(1.0f, 1.0f);

                case Anchors.Right:
                    return new Vector2(1.0f, 0.5f);

                case Anchors.BottomRight:
                    return new Vector2(1.0f, 0.0f);

                case Anchors.Bottom:
                    return new Vector2(0.5f, 0.0f);

                case Anchors.BottomLeft:
                    return new Vector2(0.0f, 0.0f);

                case Anchors.Left:
                    return new Vector2(0.0f, 0.5f);
            }

            return new Vector2(0.5f, 0.5f);
        }
    }
} // namespace Briletia.Extensions
