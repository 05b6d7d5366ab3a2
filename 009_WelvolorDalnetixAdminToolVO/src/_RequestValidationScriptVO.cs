/*
 * Abstract serializable base for a validation script tied to one request item: it links a
 * ValidationScriptTemplateVO and a RequestItemVO, holds the Script text and its Result, and
 * records the date and user of the last change.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO
{
	[Serializable()]
	public abstract class _RequestValidationScriptVO : _BaseVO
	{
		#region Attributes
		protected System.Nullable<Int32> _Id;
		/// <summary>
		/// Template and RequestItem are object references, not keys; both stay null until assigned.
		/// </summary>
		protected ValidationScriptTemplateVO _Template;
		protected RequestItemVO _RequestItem;
		protected String _Script;
		/// <summary>
		/// Result is a separate string from Script, so storing a script and storing its outcome are
		/// two assignments.
		/// </summary>
		protected String _Result;
		protected System.Nullable<DateTime> _ChangeDate;
		protected String _ChangeUser;
		#endregion

		#region Constructors
		public _RequestValidationScriptVO()
		{
		}
		/// <summary>
		/// Sets only Id; every other field, including both references, stays unset.
		/// </summary>
		public _RequestValidationScriptVO(System.Nullable<Int32> pId)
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
		public virtual ValidationScriptTemplateVO Template
		{
			get
			{
				return this._Template;
			}
			set
			{
				this._Template = value;
			}
		}
		public virtual RequestItemVO RequestItem
		{
			get
			{
				return this._RequestItem;
			}
			set
			{
				this._RequestItem = value;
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
