namespace Infragistics.Olap.Xmla
{
	/// <summary>
	/// <para>Represents one subset of filter columns in filter (WHERE slicer) axis in the MDX statement.</para>
	/// <para>
	/// Let's have a following MDX expression: <br/>
	/// WHERE ( {[Date].[Date].&amp;[75]} * [Trend].[Month Name].[Month Name].&amp;[January]  , [Markets].[All Markets].&amp;[518]) <br/>
	/// This WHERE (FILTER) part of the MDX expression contains two elements: <br/>
	/// Set which contains [Date].[Date].&amp;[75] and [Trend].[Month Name].[Month Name].&amp;[January] and<br/>
	/// [Markets].[All Markets].&amp;[518] and there is crossjoin between FILTER elements. For details see <see cref="MdxSlicerAxis"/>. <br/>
	/// Set is required to identify the FILTER when calling Xmla web method. Without it, the server will construct query so each filter is on its own axis and not on Filters axis and you will not get data.
	/// <see cref="MdxSlicerAxis"/> can have any number of the sets. Generated MDX will take into account the data source areas, so that <code>Columns</code> and <code>Rows</code> filters will share
	/// the same set, while <code>Filters</code> are on separate set. For the above MDX, two sets are created: one for <code>Columns</code> and <code>Rows</code> area, and one for <code>Filters</code> area. 
	/// This way, the <code>Columns</code> and <code>Rows</code> filters would not work against each other, so no corrupted (No data available) part is included in the resulting dataset caused by the empty intersection.
	/// </para>
	/// <para>
	/// Slicer filter consists of various MDX expression parts which are returned by <see cref="GetExpressionsArray"/>. Each filter in the set is joined by crossjoin. In the expression "...(Set(CELL, CELL), Set(CELL,CELL)...", 
	/// every CELL or SET is joined by the crossjoin. For the first parenthesis that would be [ [Date].[Date].&amp;[75] * [Trend].[Month Name].[Month Name].&amp;[January] ], and for the  second 
	/// parenthesis that would be [ [Markets].[All Markets].&amp;[518] ].
	/// </para>
	/// </summary>
	public class MdxSlicerSet : MdxSet
	{
		///<inheritdoc/>
		public override bool SupportsElementType(IMdxElement mdxElement)
		{
			// The set accepts only filter elements. Other element kinds are reported as
			// unsupported.
			return mdxElement is IAxisFilterElement;
		}
	}
}
