/*
 * A field attribute carrying a lower and an upper limit, allowed once per field. The constructor
 * sets both limits, replacing MaxLimit's default of 1.
 */
using System;
using UnityEngine;

namespace Briletia.Attributes
{
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public class MinMaxAttribute : PropertyAttribute
    {
        public float MinLimit;
        public float MaxLimit = 1f;

        public MinMaxAttribute(float minLimit, float maxLimit)
        {
            MinLimit = minLimit;
            MaxLimit = maxLimit;
        }
    }
}
