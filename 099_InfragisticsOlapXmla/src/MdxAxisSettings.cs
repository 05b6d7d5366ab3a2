namespace Infragistics.Olap.Xmla
{
	/// <summary>
	/// Represents settings that will be applied when axis (dicmension or slicer) is created
	/// </summary>
	public abstract class MdxAxisSettings
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MdxAxisSettings"/> class
		/// </summary>
		protected MdxAxisSettings()
		{
		}
	}
}
