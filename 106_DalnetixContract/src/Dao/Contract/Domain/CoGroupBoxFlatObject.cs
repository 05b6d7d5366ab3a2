/*
 * Plain row class, not derived from BaseObject, that carries field, group box and visibility
 * columns side by side. Its getters rebuild CoGroupBox and CoGroupBoxVisibility entities from
 * those columns.
 */
using System;
using Dalnetix.Contract.Domain;


namespace Dalnetix.Contract.Dao.Contract.Domain
{
	public class CoGroupBoxFlatObject
	{

		public Guid Id_Field { get; set; }
		public Guid Id_FieldGroupBox { get; set; }
		public Guid Id_GroupBox { get; set; }
		public Guid Id_GroupBoxVisibility { get; set; }
		/// <summary>
		/// Nullable, unlike the other id columns.
		/// </summary>
		public Guid? Id_CoValue { get; set; }
		public Guid Id_Role { get; set; }

		public string Key_GroupBox { get; set; }
		public string Name_GroupBox { get; set; }

		public int Row_GroupBoxVisibility { get; set; }
		public int Sorder_FieldGroupBox { get; set; }

		public bool Editable_GroupBoxVisibility { get; set; }

	    /// <summary>
	    /// Builds a new instance on every read. Edits to the returned object are not written back
	    /// to this row, and two reads never return the same object.
	    /// </summary>
	    public CoGroupBox CoGroupBox
	    {
	        get
	        {
	            return new CoGroupBox
	                       {
	                           Id = Id_GroupBox,
	                           Key = Key_GroupBox,
	                           Name = Name_GroupBox
	                       };
	        }
	    }

	    public CoGroupBoxVisibility CoGroupBoxVisibility
	    {
	        get
	        {
	            // Only Id, IsEditable and Row are filled. RowSpan, Column, ColumnSpan, StateRight,
	            // GroupBox and CoType keep their defaults.
	            return new CoGroupBoxVisibility
	                       {
	                           Id = Id_GroupBoxVisibility,
                               IsEditable = Editable_GroupBoxVisibility,
                               Row = Row_GroupBoxVisibility,
                              
	                       };
	        }
	    }

	}
}
