/*
 * Groups the conditions set on one grid column with the logical operator that joins them; the
 * three-argument constructor leaves Conditions null until a list is assigned.
 */
using System.Collections.Generic;

namespace welvolor.dalnetix.Core.Values.SearchConfig
{
	public class GridColumnFilter
	{
		public string ColumnKey { get; set; }

		public string LogicalOperator { get; set; }

		public string Key { get; set; }

		public List<ColumnFilterCondition> Conditions { get; set; }

		public GridColumnFilter()
		{
		}

		public GridColumnFilter(string pColumnKey, string pLogicalOperator, string pKey)
		{
			ColumnKey = pColumnKey;
			LogicalOperator = pLogicalOperator;
			Key = pKey;
		}
	}
}
