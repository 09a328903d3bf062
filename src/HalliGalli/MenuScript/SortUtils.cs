using System;
using System.Collections.Generic;
using System.Linq;

namespace HalliGalli.MenuScript
{
	/// <summary>
	/// Sort orders for lists of labelled items.
	/// </summary>
	public static class SortUtils
	{
		public enum SortMethod
		{
			/// <summary> Keep the order the items were added in </summary>
			None,
			/// <summary> Alphabetical by the shown label, case ignored </summary>
			Label
		}

		/// <summary>
		/// Sorts pItems in place by pMethod; pLabel gives an item's label. The sort is stable.
		/// </summary>
		public static void Sort<T>(List<T> pItems, SortMethod pMethod, Func<T, string> pLabel)
		{
			if (pMethod != SortMethod.Label)
			{
				return;
			}
			List<T> lSorted = pItems.OrderBy(pLabel, StringComparer.OrdinalIgnoreCase).ToList();
			pItems.Clear();
			pItems.AddRange(lSorted);
		}
	}
}
