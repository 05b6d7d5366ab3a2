/*
 * Serializable value object for one history entry that links a batch, a batch status and a user,
 * with the date the entry was added; the links are object instances rather than keys.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO
{
	[Serializable()]
	public class BatchStatusHistoryVO : _BaseVO
	{
		#region Attributes
		protected System.Nullable<Int32> _Id;
		protected BatchVO _Batch;
		protected BatchStatusVO _BatchStatus;
		protected UserVO _User;
		protected System.Nullable<DateTime> _AddDate;
		#endregion

		#region Constructors
		public BatchStatusHistoryVO()
		{
		}
		/// <summary>
		/// Id-only constructor; Batch, BatchStatus, User and AddDate stay null until set.
		/// </summary>
		public BatchStatusHistoryVO(System.Nullable<Int32> pId)
		{
			this._Id = pId;
		}
		#endregion

		#region Properties
		public virtual System.Nullable<Int32> Id
		{
			get
			{
				return this._Id;
			}
			set
			{
				this._Id = value;
			}
		}
		public virtual BatchVO Batch
		{
			get
			{
				return this._Batch;
			}
			set
			{
				this._Batch = value;
			}
		}
		public virtual BatchStatusVO BatchStatus
		{
			get
			{
				return this._BatchStatus;
			}
			set
			{
				this._BatchStatus = value;
			}
		}
		public virtual UserVO User
		{
			get
			{
				return this._User;
			}
			set
			{
				this._User = value;
			}
		}
		public virtual System.Nullable<DateTime> AddDate
		{
			get
			{
				return this._AddDate;
			}
			set
			{
				this._AddDate = value;
			}
		}
		#endregion
	}
}
