/*
 * Orders search-config groups: plain groups come before groups bound to a DynFldGroup, then
 * SortOrder ascending, with -1 treated as unset and placed after any set value.
 */
using System.Collections.Generic;

namespace welvolor.dalnetix.Core.Values.SearchConfig
{
	public class GroupSortOrderComparer : IComparer<SearchConfigGroupVO>
	{
		public int Compare(SearchConfigGroupVO g1, SearchConfigGroupVO g2)
		{
			if (g1 == null || g2 == null)
			{
				return 0;
			}
			if (!g1.IsDynFldGroup.Equals(g2.IsDynFldGroup))
			{
				if (!g1.IsDynFldGroup)
				{
					return -1;
				}
				return 1;
			}
			int i1 = g1.SortOrder;
			int i2 = g2.SortOrder;
			// Example: SortOrder 4 against -1 returns -1, so 4 comes first; two -1 values compare
			// equal.
			if ((i1 == -1) ^ (i2 == -1))
			{
				if (i1 != -1)
				{
					return -1;
				}
				return 1;
			}
			return i1.CompareTo(i2);
		}
	}
}
