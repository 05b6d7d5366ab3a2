namespace Infragistics.Olap.Xmla
{
	/// <summary>
	/// Represents dimension member. Sibling of <see cref="MdxSingleElement"/>, but enhanced for handling
	/// dimension members.
	/// </summary>
	public class MdxDimensionMember : MdxSingleElement
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MdxDimensionMember"/> class
		/// </summary>
		/// <param name="elementExpression">MDX expression for the element</param>
		/// <param name="elementUniqueName">Unique name for element</param>
		/// <param name="memberDepth">Member depth in hierarchy</param>
		/// <param name="parentHierarchyUniqueName">Unique name for the parent hierarchy</param>
		/// <param name="parent">Parent in hierarchy</param>
		public MdxDimensionMember(string elementExpression, string elementUniqueName, int memberDepth, string parentHierarchyUniqueName, MdxDimensionMember parent)
			: base(elementExpression, elementUniqueName, memberDepth)
		{
			// The element type is always Member here, because this goes through the four-argument
			// overload via the base call.
			this.ParentHierarchyUniqueName = parentHierarchyUniqueName;
			// Parent may be null for a top-level filter member. Nested members built for partially
			// selected filters point to their enclosing member.
			this.Parent = parent;
		}

		/// <summary>
		/// Gets unique name for parent hierarchy
		/// </summary>
		public string ParentHierarchyUniqueName { get; private set; }

		/// <summary>
		/// Gets parent in hierarchy
		/// </summary>
		public MdxDimensionMember Parent { get; private set; }
	}
}
