/*
 * Rating with a key, a name and a pipe-separated list of allowed values, which GetValueList
 * returns as an array.
 */
using System;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.CyclePlan
{
	/// <summary>
	/// RatingVO
	/// </summary>
	[Serializable]
	public class RatingVO : BEVO
	{
		private const char SEPARATOR = '|';

		public string Key { get; set; }

		public string Name { get; set; }

		public string ValueList { get; set; }

		public string[] GetValueList()
		{
			// "A|B|C" yields three elements, and an empty string yields one empty element.
			// ValueList must be set before this is called.
			return ValueList.Split(SEPARATOR);
		}

		public override AtVO Clone(bool pCloneId)
		{
			var result = new RatingVO();
			if (pCloneId)
				result.Id = Id;

			result.Key = Key;
			result.Name = Name;
			result.ValueList = ValueList;

			return result;
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
