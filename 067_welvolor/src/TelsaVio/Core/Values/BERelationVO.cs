/*
 * Base for relation value objects, carrying the relation type and an UpdateStatus flag that starts
 * as Unchanged and changes only when a caller sets it.
 */
using System;

namespace TelsaVio.Core.Values
{
	[Serializable]
	public class BERelationVO : BaseVO
	{
		private RelTypeVO _pRelType;
		private UpdateStatusEnum _updateStatus = UpdateStatusEnum.Unchanged;

		/// <summary>
		/// Underlying values run Unchanged 0, NewOrModified 1, Deleted 2.
		/// </summary>
		public enum UpdateStatusEnum
		{
			Unchanged,
			NewOrModified,
			Deleted
		}
		public UpdateStatusEnum UpdateStatus
		{
			get { return this._updateStatus; }
			set { this._updateStatus = value; }
		}

		public BERelationVO()
		{
		}

		public RelTypeVO RelType
		{
			get { return this._pRelType; }
			set { this._pRelType = value; }
		}
	}
}
