/*
 * Records one changed column of a change-log entry: the column name, old and new values as
 * strings, and old and new Guids. The entry-level data (user, date, table, record and change type)
 * is not stored here but read and written through the linked ChangeLogVO. ChangeLogVO must
 * therefore be set before any of those properties is touched.
 */
using System;


namespace TelsaVio.Core.Values
{
	public class ChangeLogColumnVO : BaseVO
	{
		/// <summary>
		/// ParentId is stored separately from ChangeLogVO, and nothing here keeps the two in step.
		/// </summary>
		private Guid _parentId;
		private String _columnName;
		private String _originalValue;
		private String _currentValue;
		/// <summary>
		/// Both ids start as Guid.Empty until a caller sets them.
		/// </summary>
		private Guid _originalId = Guid.Empty;
		private Guid _currentId = Guid.Empty;

		public override string SyncName
		{
			get { return "ChangeLogColumn"; }
		}
		private ChangeLogVO _changeLog;

		public ChangeLogColumnVO()
		{
		}

		public ChangeLogColumnVO(Guid pId)
		{
			this.Id = pId;
		}

		public Guid ParentId
		{
			get { return this._parentId; }
			set { this._parentId = value; }
		}

		public String ColumnName
		{
			get { return this._columnName; }
			set { this._columnName = value; }
		}

		public String OriginalValue
		{
			get { return this._originalValue; }
			set { this._originalValue = value; }
		}

		public String CurrentValue
		{
			get { return this._currentValue; }
			set { this._currentValue = value; }
		}

		public Guid OriginalId
		{
			get { return this._originalId; }
			set { this._originalId = value; }
		}

		public Guid CurrentId
		{
			get { return this._currentId; }
			set { this._currentId = value; }
		}

		public ChangeLogVO ChangeLogVO
		{
			get { return this._changeLog; }
			set { this._changeLog = value; }
		}

		/// <summary>
		/// These five properties write into the shared ChangeLogVO, so every column linked to the
		/// same log sees the change; with no log set, both get and set throw
		/// NullReferenceException.
		/// </summary>
		public String ChangeUser
		{
			get { return this._changeLog.ChangeUser; }
			set { this._changeLog.ChangeUser = value; }
		}
		public DateTime ChangeDate
		{
			get { return this._changeLog.ChangeDate; }
			set { this._changeLog.ChangeDate = value; }
		}
		public int TableId
		{
			get { return this._changeLog.TableId; }
			set { this._changeLog.TableId = value; }
		}
		public Guid RecordId
		{
			get { return this._changeLog.RecordId; }
			set { this._changeLog.RecordId = value; }
		}
		public ChangeLogVO.ChngType ChangeType
		{
			get { return this._changeLog.ChangeType; }
			set { this._changeLog.ChangeType = value; }
		}

	}
}
