using UnityEngine;
using Briletia.Helpers;

namespace Briletia.Extensions
{
    public static class TransformExtensions
    {
        /// <summary>
        /// Vector3 properties return copies, so one component cannot be assigned in place. Each
        /// setter rebuilds the vector and keeps the other axes. W logs a warning and changes
        /// nothing.
        /// </summary>
        public static void SetPosition(this Transform t, Axes axis, float value)
        {
            Vector3 p = t.position;
            switch (axis)
            {
                case Axes.X:
                    t.position = new Vector3(value, p.y, p.z);
                    break;

                case Axes.Y:
                    t.position = new Vector3(p.x, value, p.z);
                    break;

                case Axes.Z:
                    t.position = new Vector3(p.x, p.y, value);
                    break;

                default:
                    BriletiaLogger.LogWarningFormat(t, "Can't set Position for axis {0}. Please use X, Y or Z.", axis.ToString());
                    break;
            }
        }

        public static void SetLocalPosition(this Transform t, Axes axis, float value)
        {
            Vector3 p = t.localPosition;
            switch (axis)
            {
                case Axes.X:
                    t.localPosition = new Vector3(value, p.y, p.z);
                    break;

                case Axes.Y:
                    t.localPosition = new Vector3(p.x, value, p.z);
                    break;

                case Axes.Z:
                    t.localPosition = new Vector3(p.x, p.y, value);
                    break;

                default:
                    BriletiaLogger.LogWarningFormat(t, "Can't set LocalPosition for axis {0}. Please use X, Y or Z.", axis.ToString());
                    break;
            }
        }

        /// <summary>
        /// Sets that axis's Euler angle of the world rotation, in degrees.
        /// </summary>
        public static void SetRotation(this Transform t, Axes axis, float degrees)
        {
            Vector3 e = t.eulerAngles;
            switch (axis)
            {
                case Axes.X:
                    t.eulerAngles = new Vector3(degrees, e.y, e.z);
                    break;

                case Axes.Y:
                    t.eulerAngles = new Vector3(e.x, degrees, e.z);
                    break;

                case Axes.Z:
                    t.eulerAngles = new Vector3(e.x, e.y, degrees);
                    break;

                default:
                    BriletiaLogger.LogWarningFormat(t, "Can't set Rotation for axis {0}. Please use X, Y or Z.", axis.ToString());
                    break;
            }
        }

        /// <summary>
        /// Counts the children whose GameObject is active itself.
        /// </summary>
        public static int GetActiveChildCount(this Transform t)
        {
            int count = 0;
            for (int i = 0; i < t.childCount; i++)
            {
                if (t.GetChild(i).gameObject.activeSelf)
                {
                    count++;
                }
            }
            return count;
        }
    }
} // namespace Briletia.Extensions
