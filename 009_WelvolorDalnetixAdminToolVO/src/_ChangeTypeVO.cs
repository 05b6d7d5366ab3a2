/*
 * Abstract serializable base for change types, with an Id, Name and Key as virtual properties over
 * protected fields; ChangeTypeVO derives its Type mapping from Name.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO
{
	[Serializable()]
	public abstract class _ChangeTypeVO : _BaseVO
	{
		#region Attributes
		protected System.Nullable<Int32> _Id;
		protected String _Name;
		protected String _Key;
		#endregion

		#region Constructors
		public _ChangeTypeVO()
		{
		}
		/// <summary>
		/// Id-only constructor; Name and Key stay null.
		/// </summary>
		public _ChangeTypeVO(System.Nullable<Int32> pId)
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
		public virtual String Name
		{
			get
			{
				return this._Name;
			}
			set
			{
				this._Name = value;
			}
		}
		public virtual String Key
		{
			get
			{
				return this._Key;
			}
			set
			{
				this._Key = value;
			}
		}
		#endregion
	}
}
