/*
 * Abstract serializable base for batch status records: a nullable integer Id with a name,
 * description and key, each a virtual property over a protected field.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO
{
	[Serializable()]
	public abstract class _BatchStatusVO : _BaseVO
	{
		#region Attributes
		protected System.Nullable<Int32> _Id;
		protected String _Name;
		protected String _Description;
		protected String _Key;
		#endregion

		#region Constructors
		public _BatchStatusVO()
		{
		}
		/// <summary>
		/// Sets only Id; Name, Description and Key stay null until assigned.
		/// </summary>
		public _BatchStatusVO(System.Nullable<Int32> pId)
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
		public virtual String Description
		{
			get
			{
				return this._Description;
			}
			set
			{
				this._Description = value;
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
