namespace Infragistics.Olap.Xmla
{
	using System.Collections.Generic;

	/// <summary>
	/// Represents MDX <code>Slicer</code>.
	/// </summary>
	public class MdxSlicerAxis : MdxAxis, IMdxSlicerAxis, IMdxExtendedFilterInfo, IMdxFilterInfo
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MdxSlicerAxis"/> class.
		/// </summary>
		/// <param name="settings">Instance of <see cref="MdxSlicerAxisSettings"/></param>
		public MdxSlicerAxis(MdxSlicerAxisSettings settings)
			: base(2, settings)
		{
		}

		/// <summary>
		/// Gets and sets member filter for Columns
		/// </summary>
		public IAxisFilterElement ColumnsFilter { get; set; }

		/// <summary>
		/// Gets and sets member filter for Rows
		/// </summary>
		public IAxisFilterElement RowsFilter { get; set; }

		/// <summary>
		/// Gets and sets member filter for Filters
		/// </summary>
		public IAxisFilterElement FiltersFilter { get; set; }

		/// <summary>
		/// Get and sets measure filter
		/// </summary>
		public IAxisFilterElement MeasureFilter { get; set; }

		/// <summary>
		/// This is an explicit interface implementation, so it is only reachable through
		/// IMdxExtendedFilterInfo and is never set in the code shown.
		/// </summary>
		IList<IMdxElement> IMdxExtendedFilterInfo.FilterElements { get; set; }
	}
}
