/*
 * A serializable pair of float bounds that keeps min no greater than max. It can pick a random
 * value, clamp a value, and interpolate between the bounds through BriletiaMath's easing curves.
 * The constructors swap reversed arguments, and each property setter pins its bound against the
 * other. OnBeforeSerialize raises max to min if inspector edits left the two crossed.
 */
using Briletia.Helpers;
using System;
using UnityEngine;

namespace Briletia.Attributes
{
    [Serializable]
    public struct FloatRange : ISerializationCallbackReceiver
    {
        [SerializeField] float _min;
        public float Min
        {
            get { return _min; }
            // Setting Min above Max pins it to Max; with a range of 0..10, Min = 15 stores 10.
            set { _min = Mathf.Clamp(value, float.MinValue, _max); }
        }

        [SerializeField] float _max;
        public float Max
        {
            get { return _max; }
            set { _max = Mathf.Clamp(value, _min, float.MaxValue); }
        }

        public static FloatRange One { get { return new FloatRange(1.0f); } }
        public static FloatRange Two { get { return new FloatRange(2.0f); } }
        public static FloatRange Ten { get { return new FloatRange(10.0f); } }
        public static FloatRange OneHundred { get { return new FloatRange(100.0f); } }
        public static FloatRange ThreeHundredSixty { get { return new FloatRange(360.0f); } }

        /// <summary>
        /// The range starts from zero, and a negative argument is swapped, so FloatRange(-3)
        /// becomes -3..0.
        /// </summary>
        public FloatRange(float max) : this(0.0f, max) { }

        public FloatRange(float min, float max)
        {
            if (min <= max)
            {
                _min = min;
                _max = max;
            }
            else
            {
                _min = max;
                _max = min;
            }
        }

        public float GetRandom()
        {
            // Unity's float Random.Range may return either bound.
            return UnityEngine.Random.Range(_min, _max);
        }

        public float Clamp(float value)
        {
            return Mathf.Clamp(value, _min, _max);
        }

        public float Lerp(float t, InterpolationTypes type = InterpolationTypes.Linear)
        {
            // t is clamped to 0..1 and eased before use, so the result always lies within the
            // range.
            return BriletiaMath.Lerp(_min, _max, t, type);
        }

        public void OnBeforeSerialize()
        {
            if (_max < _min)
            {
                _max = _min;
            }
        }

        public void OnAfterDeserialize()
        {
            
        }
    }
}
