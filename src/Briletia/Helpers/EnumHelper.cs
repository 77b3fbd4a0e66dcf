/*
 * Static helpers that read an enum type's values, its int values or selected member names, each
 * rejecting non-enum type arguments with an ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Briletia.Helpers;
using UnityEngine;

namespace Briletia.Helpers {

	#region EXTENSION_METHODS

	public static class EnumHelper
	{
		public static TEnum[] GetEnumValues<TEnum>() where TEnum : IConvertible
		{
			// The IConvertible constraint also admits types such as int, so the enum check has to
			// happen here at run time.
			if (!typeof(TEnum).IsEnum) {
				throw new ArgumentException(String.Format("Passed type \"{0}\" is no Enumeration!", typeof(TEnum)));
			}
			return Enum.GetValues(typeof(TEnum)) as TEnum[];
		}

		public static int[] GetEnumIntValues<TEnum>() where TEnum : IConvertible
		{
			if (!typeof(TEnum).IsEnum) {
				throw new ArgumentException(String.Format("Passed type \"{0}\" is no Enumeration!", typeof(TEnum)));
			}
			// The `as` cast succeeds for enums backed by int, whose arrays the runtime treats as
			// int[]; for other underlying types it yields null.
			return Enum.GetValues(typeof(TEnum)) as int[];
		}

		/// <summary>
		/// Returns the names whose values appear in indices, in the order given. Values that don't
		/// exist are skipped, so for InputTypes, [2, 9] gives ["Release"].
		/// </summary>
		public static string[] GetEnumNames<TEnum>(int[] indices = null) where TEnum : IConvertible
		{
			if (!typeof (TEnum).IsEnum) {
				throw new ArgumentException(String.Format("Passed type \"{0}\" is no Enumeration!", typeof(TEnum)));
			}
			string[] names = Enum.GetNames(typeof(TEnum));
			if (indices == null)
				return names;

			var enumValues = GetEnumIntValues<TEnum>().ToList();
			List<string> stringNames = new List<string>();
			for (int i = 0; i < indices.Length; i++) {
				// GetValues and GetNames list members in the same order, so a value's position
				// also indexes its name; with duplicate values IndexOf finds the first.
				int index = enumValues.IndexOf(indices[i]);
				if (index >= 0) {
					stringNames.Add(names[index]);
				}
			}
			return stringNames.ToArray();
		}
	}
	#endregion // EXTENSION_METHODS
}
