namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Kinds of MDX elements; a set writes each kind in its own way.
    /// </summary>
    public enum MdxElementType
    {
        /// <summary>An expression given as it is.</summary>
        UserDefined,

        /// <summary>A member, written in braces.</summary>
        Member,

        /// <summary>A calculated member, referenced by its unique name.</summary>
        Calculated,

        /// <summary>A member with its descendants, written as it is.</summary>
        MemberTree,

        /// <summary>A collection of elements, written as it is.</summary>
        Collection
    }
}
