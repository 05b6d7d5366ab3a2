namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// An MDX set placed on an axis.
    /// </summary>
    public interface IMdxSet
    {
        /// <summary>
        /// Gets a value telling whether the set is used when the axis is written.
        /// </summary>
        bool IsEnabled { get; }

        /// <summary>
        /// Gets the MDX expression of the set.
        /// </summary>
        string MdxExpression { get; }
    }
}
