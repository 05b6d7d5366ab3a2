namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Class representing MEMBERS expression.
    /// </summary>
    public class MdxLevelMembersElement : MdxSingleElement
    {
        /// <summary>
        /// Creates new instance of <see cref="Infragistics.Olap.Xmla.MdxLevelMembersElement"/>.
        /// </summary>
        /// <param name="elementExpression">Expression of element.</param>
        /// <param name="elementUniqueName">Unique name of element.</param>
        /// <param name="memberDepth">Depth of element.</param>
        public MdxLevelMembersElement(string elementExpression, string elementUniqueName, int memberDepth)
            : base(elementExpression, elementUniqueName, memberDepth)
        {
        }

        /// <summary>
        /// Builds member expression from element expression.
        /// </summary>
        public override string MdxExpression
        {
            // For example, [Date].[Year] yields [Date].[Year].MEMBERS.
            get { return SourceItemExpression + ".MEMBERS"; }
        }
    }
}
