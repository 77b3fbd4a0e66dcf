/*
 * A serializable value holding a camera position, rotation and field of view, which
 * CameraPositioner stores, compares and applies.
 */
using System;
using UnityEngine;

namespace Briletia.Cameras
{
    [Serializable]
    public class CameraSetting : IFormattable, IEquatable<CameraSetting>
    {
        public CameraSetting(Vector3 position, Quaternion rotation, float fieldOfView)
        {
            this.position = position;
            this.rotation = rotation;
            this.fieldOfView = fieldOfView;
        }

        /// <summary>
        /// The rotation is built from Euler angles in degrees through Quaternion.Euler.
        /// </summary>
        public CameraSetting(Vector3 position, Vector3 eulerAngles, float fieldOfView)
        {
            this.position = position;
            rotation = Quaternion.Euler(eulerAngles);
            this.fieldOfView = fieldOfView;
        }

        public Vector3 position = Vector3.zero;
        public Quaternion rotation = Quaternion.identity;
        /// <summary>
        /// A view over rotation; setting it replaces the quaternion.
        /// </summary>
        public Vector3 EulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        /// <summary>
        /// -1 is both the lowest allowed value and the default; the positioner treats any negative
        /// value as leaving the field of view unchanged.
        /// </summary>
        [Range(-1.0f, 180.0f)]
        public float fieldOfView = -1.0f;

        public string ToString(string format, IFormatProvider formatProvider)
        {
            return string.Format("Pos: {0}, Rot: {1}, FOV: {2}", position, rotation, fieldOfView);
        }

        /// <summary>
        /// Position and rotation are compared with Unity's == operators, and field of view with
        /// exact float equality.
        /// </summary>
        public bool Equals(CameraSetting other)
        {
            return position == other.position && rotation == other.rotation && fieldOfView == other.fieldOfView;
        }
    }
}
