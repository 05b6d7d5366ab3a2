namespace Infragistics.Olap.Xmla
{
	/// <summary>
	/// Represents settings that will be applied when slicer axis is created
	/// </summary>
	public class MdxSlicerAxisSettings : MdxAxisSettings
	{
	}
}
