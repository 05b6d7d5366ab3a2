namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// A part of an MDX statement.
    /// </summary>
    public interface IMdxElement
    {
        /// <summary>
        /// Gets the type of the element.
        /// </summary>
        MdxElementType ElementType { get; }

        /// <summary>
        /// Gets the MDX expression of the element.
        /// </summary>
        string MdxExpression { get; }

        /// <summary>
        /// Prepares the element mdx expression again after underlying data has been changed.
        /// </summary>
        void RebuildExpression();
    }
}
