/*
 * Serializable value object for an entity record: a nullable integer Id plus name, form type and
 * description strings, exposed through virtual properties over protected fields with no
 * validation.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO
{
	[Serializable()]
	public class AppEntityVO : _BaseVO
	{
		#region Attributes
		protected System.Nullable<Int32> _Id;
		protected String _Name;
		protected String _FormType;
		protected String _Description;
		#endregion

		#region Constructors
		public AppEntityVO()
		{
		}
		/// <summary>
		/// Id-only constructor; Name, FormType and Description remain null until the caller sets
		/// them.
		/// </summary>
		public AppEntityVO(System.Nullable<Int32> pId)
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
		public virtual String FormType
		{
			get
			{
				return this._FormType;
			}
			set
			{
				this._FormType = value;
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
		#endregion
	}
}
