/*
 * Serializable value object tying a script text to a batch, with a nullable integer Id and the
 * date and user of the last change; all properties are virtual pass-throughs to protected fields.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO
{
	[Serializable()]
	public class BatchModificationScriptVO : _BaseVO
	{
		#region Attributes
		protected System.Nullable<Int32> _Id;
		/// <summary>
		/// Holds the BatchVO instance itself rather than its key; it is null until assigned.
		/// </summary>
		protected BatchVO _Batch;
		protected String _Script;
		protected System.Nullable<DateTime> _ChangeDate;
		protected String _ChangeUser;
		#endregion

		#region Constructors
		public BatchModificationScriptVO()
		{
		}
		/// <summary>
		/// Fills only Id; Batch, Script and the change fields stay unset.
		/// </summary>
		public BatchModificationScriptVO(System.Nullable<Int32> pId)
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
		public virtual String Script
		{
			get
			{
				return this._Script;
			}
			set
			{
				this._Script = value;
			}
		}
		public virtual System.Nullable<DateTime> ChangeDate
		{
			get
			{
				return this._ChangeDate;
			}
			set
			{
				this._ChangeDate = value;
			}
		}
		public virtual String ChangeUser
		{
			get
			{
				return this._ChangeUser;
			}
			set
			{
				this._ChangeUser = value;
			}
		}
		#endregion
	}
}
