namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Creates an axis of an MDX statement.
    /// </summary>
    public interface IMdxAxisProvider
    {
        /// <summary>
        /// Creates the axis.
        /// </summary>
        /// <param name="axisIndex">Ordinal number of the axis.</param>
        IMdxAxis CreateAxis(int axisIndex);
    }
}
