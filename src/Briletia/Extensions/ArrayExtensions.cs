using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Briletia.Helpers;

namespace Briletia.Extensions
{
    public static class ArrayExtensions
    {
        /// <summary>
        /// Inserts elements at a specified index within an array, creating a new array.
        /// ANY REFERENCES TO THE OLD ARRAY WILL LOOSE VISIBILITY TO THE INSERTED ELEMENTS!
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="original">The original array</param>
        /// <param name="index">Index where the elements should be inserted. Automatically clamped at array size
        /// </param>
        /// <param name="elements">THe new elements that should be added</param>
        /// <returns></returns>
        public static T[] Insert<T>(this T[] original, int index, params T[] elements)
        {
            // if the index is above the current size, just add the elements to the end..
            index = Mathf.Clamp(index, 0, original.Length);

            // Result length is the sum of both lengths. Example: inserting x, y at index 1 into
            // [a, b, c] gives [a, x, y, b, c]. A null array or element list throws here or above.
            var newArray = new T[original.Length + elements.Length];

            // if insert index is not 0, we can start copying the original elements
            if (index > 0)
            {
                Array.Copy(original, 0, newArray, 0, index);
            }

            // add our new elements
            Array.Copy(elements, 0, newArray, index, elements.Length);

            // insert has index, copy remaining elements
            if (index < original.Length)
            {
                // Original items from index onward shift right by the number of inserted elements.
                Array.Copy(original, index, newArray, index + elements.Length, original.Length - index);
            }

            return newArray;
        }

        /// <summary>
        /// Moves the first element equal to item, so with duplicates only the earliest one moves.
        /// newIndex is the item's slot after the move, and out-of-range values are clamped.
        /// </summary>
        public static void Move<T>(this IList<T> list, T item, int newIndex)
        {
            // For value types this comparison is always false, so only reference types can take
            // this branch.
            if (item == null)
            {
                BriletiaLogger.Error(typeof(IList<T>), "Unable to move item NULL.");
                return;
            }

            var oldIndex = list.IndexOf(item);
            if (oldIndex < 0)
            {
                BriletiaLogger.Error(typeof(IList<T>), "Unable to move item, not found in the list.");
                return;
            }

            if (oldIndex == newIndex) return;

            list.RemoveAt(oldIndex);
            // The item ends at newIndex. Example: in a five-item list, moving index 1 to 4 inserts
            // at 4, after the four items left.
            newIndex = Mathf.Clamp(newIndex, 0, list.Count);
            list.Insert(newIndex, item);
        }

        /// <summary>
        /// Only oldIndex is validated. A negative newIndex ends up at 0.
        /// </summary>
        public static void Move<T>(this IList<T> list, int oldIndex, int newIndex)
        {
            if (oldIndex < 0 || oldIndex >= list.Count)
            {
                BriletiaLogger.ErrorFormat(typeof(IList<T>), "Can't move item from index {0}. Array size is {1}.", oldIndex, list.Count);
                return;
            }

            if (oldIndex == newIndex) return;

            T item = list[oldIndex];
            list.RemoveAt(oldIndex);
            // As in the item overload, the item ends at newIndex.
            newIndex = Mathf.Clamp(newIndex, 0, list.Count);
            list.Insert(newIndex, item);
        }

        public static string ToConcattedString<T>(this T[] original, char concatChar = ',', bool insertSpace = true)
        {
            // A null or empty array gives an empty string rather than throwing. A null element
            // throws at its ToString.
            if (original == null || original.Length == 0) return "";
            if (original.Length == 1) return original[0].ToString();

            // Example: ',' with insertSpace gives ", ", so [a, b, c] becomes "a, b, c".
            string concat = "" + concatChar + (insertSpace ? " " : "");

            StringBuilder sb = new StringBuilder();

            // add all but last, as last shouldn't have any type of separator afterwards
            for (int i = 0; i < original.Length - 1; i++)
            {
                sb.Append(original[i].ToString() + concat);
            }

            // add last
            sb.Append(original[original.Length - 1].ToString());

            return sb.ToString();
        }
    }
}
