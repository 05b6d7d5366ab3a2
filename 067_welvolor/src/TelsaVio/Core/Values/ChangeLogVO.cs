/*
 * Holds one change-log entry: which table and record changed, how, when and by whom, plus the
 * changed columns. It syncs under the name "ChangeLog".
 */
using System;
using System.Collections.Generic;

namespace TelsaVio.Core.Values
{
	public class ChangeLogVO : BaseVO
	{
		public override string SyncName
		{
			get { return "ChangeLog"; }
		}

		public ChangeLogVO()
		{
		}

		public ChangeLogVO(Guid pId) : base(pId)
		{
		}

		public int TableId
		{
			get;
			set;
		}

		public Guid RecordId
		{
			get;
			set;
		}

		public ChngType ChangeType
		{
			get;
			set;
		}

		public DateTime ChangeDate
		{
			get;
			set;
		}

		public string ChangeUser
		{
			get;
			set;
		}

		/// <summary>
		/// ChangedColumns starts null; callers must create the list before adding columns.
		/// </summary>
		public List<ChangeLogColumnVO> ChangedColumns
		{
			get;
			set;
		}
		public string IdNo1
		{
			get;
			set;
		}

		public string PrintName
		{
			get;
			set;
		}

		/// <summary>
		/// Merge follows Unknown, so its underlying value is 4.
		/// </summary>
		public enum ChngType
		{
			Insert,
			Update,
			Delete,
			Unknown,
			Merge
		}
	}
}
