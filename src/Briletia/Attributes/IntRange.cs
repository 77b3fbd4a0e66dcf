/*
 * A serializable pair of int bounds that keeps min no greater than max, built like FloatRange. It
 * adds a random pick with an optional inclusive upper bound. Interpolation goes through
 * BriletiaMath as floats and is then rounded to the nearest integer.
 */
using Briletia.Helpers;
using System;
using UnityEngine;

namespace Briletia.Attributes
{
    [Serializable]
    public struct IntRange : ISerializationCallbackReceiver
    {
        [SerializeField]
        private int _min;
        public int Min
        {
            get { return _min; }
            set { _min = Mathf.Clamp(value, int.MinValue, _max); }
        }

        [SerializeField]
        private int _max;
        public int Max
        {
            get { return _max; }
            set { _max = Mathf.Clamp(value, _min, int.MaxValue); }
        }

        public static IntRange One { get { return new IntRange(1); } }
        public static IntRange Two { get { return new IntRange(2); } }
        public static IntRange Ten { get { return new IntRange(10); } }
        public static IntRange OneHundred { get { return new IntRange(100); } }
        /// <summary>
        /// Covers 0..255, the values one byte can hold.
        /// </summary>
        public static IntRange EightBit { get { return new IntRange(255); } }
        public static IntRange ThreeHundredSixty { get { return new IntRange(360); } }

        public IntRange(int max) : this(0, max) { }

        public IntRange(int min, int max)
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

        public int GetRandom(bool inclusive = true)
        {
            // Unity's integer Random.Range excludes its max, so inclusive adds one. A range of
            // 0..10 calls Range(0, 11) and yields 0 through 10; with inclusive false it yields 0
            // through 9.
            int add = inclusive ? 1 : 0;
            return UnityEngine.Random.Range(_min, _max + add);
        }

        public int Clamp(int value)
        {
            return Mathf.Clamp(value, _min, _max);
        }

        public int Lerp(float t, InterpolationTypes type = InterpolationTypes.Linear)
        {
            // With 0..10, t 0.25 and linear easing, the float value is 2.5, which Mathf.RoundToInt
            // rounds to its even neighbour, 2.
            return BriletiaMath.Lerp(_min, _max, t, type, IntRounding.Regular);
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
