namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// The slicer axis of an MDX statement.
    /// </summary>
    public interface IMdxSlicerAxis : IMdxAxis
    {
    }
}
