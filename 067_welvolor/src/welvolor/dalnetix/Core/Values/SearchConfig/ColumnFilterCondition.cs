/*
 * Holds one filter test for a grid column: the column key, the value to compare against, the name
 * of that value's type and the operator, all stored as given with no checks.
 */
namespace welvolor.dalnetix.Core.Values.SearchConfig
{
	public class ColumnFilterCondition
	{
		public string ColumnKey { get; set; }

		public object CompareValue { get; set; }

		public string CompareValueType { get; set; }

		public string Operator { get; set; }

		public ColumnFilterCondition()
		{
		}

		public ColumnFilterCondition(string pColumnKey, object pCompareValue, string pCompareValueType, string pOperator)
		{
			ColumnKey = pColumnKey;
			CompareValue = pCompareValue;
			CompareValueType = pCompareValueType;
			Operator = pOperator;
		}
	}
}
