namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// An MDX element built on the expression of one OLAP item.
    /// </summary>
    public interface IMdxItemElement : IMdxElement
    {
        /// <summary>
        /// Gets the mdx expression of the OLAP item.
        /// </summary>
        string SourceItemExpression { get; }
    }
}
