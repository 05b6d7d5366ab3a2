namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// An axis of an MDX statement: its sets and the ordinal it is placed on.
    /// </summary>
    public interface IMdxAxis
    {
        /// <summary>
        /// Gets or sets the ordinal number of the axis (0 columns, 1 rows).
        /// </summary>
        int AxisIndex { get; set; }

        /// <summary>
        /// Gets the MDX expression of the axis, ending with the axis it is placed on.
        /// </summary>
        string MdxExpression { get; }

        /// <summary>
        /// Adds a set to the axis.
        /// </summary>
        /// <param name="mdxSet">The set to add.</param>
        void AddSet(IMdxSet mdxSet);
    }
}
