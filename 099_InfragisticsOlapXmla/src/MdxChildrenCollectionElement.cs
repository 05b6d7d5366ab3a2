namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Class representing children collection expression.
    /// </summary>
    public class MdxChildrenCollectionElement : MdxDimensionMember
    {
        /// <summary>
        /// Creates new instance of <see cref="Infragistics.Olap.Xmla.MdxChildrenCollectionElement"/>.
        /// </summary>
        /// <param name="elementExpression">Expression of element.</param>
        /// <param name="elementUniqueName">Unique name of element.</param>
        /// <param name="memberDepth">Depth of element.</param>
        /// <param name="parentHierarchyUniqueName">Parent hierarchy's unique name of element.</param>
        /// <param name="parent">Parent of the element.</param>
        public MdxChildrenCollectionElement(string elementExpression, string elementUniqueName, int memberDepth, string parentHierarchyUniqueName, MdxDimensionMember parent)
            : base(elementExpression, elementUniqueName, memberDepth, parentHierarchyUniqueName, parent)
        {
        }

        /// <summary>
        /// Builds Children expression from element expression.
        /// </summary>
        public override string MdxExpression
        {
            // For example, a source expression [Date].[Year].&[2020] yields
            // [Date].[Year].&[2020].Children.
            get { return SourceItemExpression + ".Children"; }
        }
    }
}
