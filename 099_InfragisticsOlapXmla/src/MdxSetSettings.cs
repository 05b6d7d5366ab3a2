namespace Infragistics.Olap.Xmla
{
	/// <summary>
	/// Represents settings that will be applied when <see cref="Infragistics.Olap.Xmla.MdxSet"/> is created
	/// </summary>
	public class MdxSetSettings
	{
		/// <summary>
		/// Gets or sets a value that defines if <see cref="Infragistics.Olap.Xmla.MdxSet"/> should have visual totals enabled in generated MDX statement
		/// </summary>
		public bool VisualTotals { get; set; }

		/// <summary>
		/// Gets or sets a value that defines if <see cref="Infragistics.Olap.Xmla.MdxSet"/> should have calculated members added in generated MDX statement
		/// </summary>
		public bool AddCalculatedMembers { get; set; }
	}
}
