/*
 * Serializable value object for a section that can sit in a tree: each instance may point to a
 * parent section, carries a name, key, sort order and description, and shows itself by its Name.
 */
using System;
using System.ComponentModel;

namespace Welvolor.Dalnetix.AdminTool.VO
{
	[Serializable()]
	public class AppSectionVO : _BaseVO
	{
		#region Attributes
		protected System.Nullable<Int32> _Id;
		/// <summary>
		/// Holds the parent instance itself rather than its Id; null marks a section with no
		/// parent.
		/// </summary>
		protected AppSectionVO _ParentSection;
		protected String _Name;
		protected String _Key;
		protected System.Nullable<Int32> _SortOrder;
		protected String _Description;
		#endregion



		#region Constructors
		public AppSectionVO()
		{
		}
		public AppSectionVO(System.Nullable<Int32> pId)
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
		public virtual AppSectionVO ParentSection
		{
			get
			{
				return this._ParentSection;
			}
			set
			{
				this._ParentSection = value;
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
		public virtual System.Nullable<Int32> SortOrder
		{
			get
			{
				return this._SortOrder;
			}
			set
			{
				this._SortOrder = value;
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

		/// <summary>
		/// Returns Name, so a section whose Name is unset shows as null wherever ToString is used
		/// for display.
		/// </summary>
		public override string ToString()
		{
			return this.Name;
		}
	}
}
