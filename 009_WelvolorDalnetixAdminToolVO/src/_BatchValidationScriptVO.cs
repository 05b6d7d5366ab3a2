/*
 * Abstract serializable base pairing a script for a batch with its Result text and the date and
 * user of the last change; every member is a virtual property over a protected field.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO
{
	[Serializable()]
	public abstract class _BatchValidationScriptVO : _BaseVO
	{
		#region Attributes
		protected System.Nullable<Int32> _Id;
		/// <summary>
		/// Holds the BatchVO instance, not its key; null until assigned.
		/// </summary>
		protected BatchVO _Batch;
		protected String _Script;
		protected String _Result;
		protected System.Nullable<DateTime> _ChangeDate;
		protected String _ChangeUser;
		#endregion

		#region Constructors
		public _BatchValidationScriptVO()
		{
		}
		/// <summary>
		/// Sets only Id; Batch, Script, Result and the change fields stay unset.
		/// </summary>
		public _BatchValidationScriptVO(System.Nullable<Int32> pId)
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
		public virtual String Result
		{
			get
			{
				return this._Result;
			}
			set
			{
				this._Result = value;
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
