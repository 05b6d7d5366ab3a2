/*
 * Status entry with a key, a name and a sort order. ToString returns the name, and Clone copies
 * all three fields, keeping the Id only when pCloneId is true.
 */
using System;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.CyclePlan
{
	/// <summary>
	/// StatusVO
	/// </summary>
	[Serializable]
	public class StatusVO : BEVO
	{
		public string Key { get; set; }

		public string Name { get; set; }

		public int Sorder { get; set; }

		public override AtVO Clone(bool pCloneId)
		{
			var result = new StatusVO();
			if (pCloneId)
				result.Id = Id;

			result.Key = Key;
			result.Name = Name;
			result.Sorder = Sorder;

			return result;
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
