/*
 * Describes a position by name, key and sort order. DisplayName returns the name, and BeTypeNumber
 * is fixed at 15 with a setter that ignores assignments.
 */
using System;

namespace TelsaVio.Core.Values
{
	public class PositionVO : BaseVO
	{
		private int _sortOrder = 0;
		private string _name = "";
		private string _key = "";

		public PositionVO() : base()
		{
		}

		public PositionVO(Guid pId)
		{
			Id = pId;
		}


		public override int BeTypeNumber
		{
			get { return 15; }

			set { }
		}

		public override string DisplayName => _name;

		/// <summary>
		/// Only PositionName is marked IncludeInVOCompare; Key and SortOrder are not.
		/// </summary>
		[IncludeInVOCompare]
		public string PositionName
		{
			get { return _name; }
			set { _name = value; }
		}

		public string Key
		{
			get { return _key; }
			set { _key = value; }
		}

		public int SortOrder
		{
			get { return _sortOrder; }
			set { _sortOrder = value; }
		}
	}

}
