namespace Infragistics.Olap.Xmla
{
	using System;

	/// <summary>
	/// Represents one MDX element - such as member, tuple or calculated.
	/// </summary>
	public class MdxSingleElement : MdxElement
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MdxSingleElement"/> class
		/// </summary>
		/// <param name="elementExpression">MDX expression for the element</param>
		/// <param name="elementUniqueName">Unique name for element</param>
		/// <param name="memberDepth">Member depth in hierarchy</param>
		public MdxSingleElement(string elementExpression, string elementUniqueName, int memberDepth)
			: this(elementExpression, elementUniqueName, memberDepth, MdxElementType.Member)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MdxSingleElement"/> class
		/// </summary>
		/// <param name="elementExpression">MDX expression for the element</param>
		/// <param name="elementUniqueName">Unique name for element</param>
		/// <param name="memberDepth">Member depth in hierarchy</param>
		/// <param name="elementType">Element type - <c>MdxElementType.Member</c> or <c>MdxElementType.Calculated</c></param>
		public MdxSingleElement(string elementExpression, string elementUniqueName, int memberDepth, MdxElementType elementType)
		{
			// The depth is stored before validation, but an invalid type throws anyway, so no
			// half-built instance escapes.
			this.MemberDepth = memberDepth;

			// Only member and calculated elements are accepted. Any other MdxElementType throws
			// ArgumentException.
			if (elementType != MdxElementType.Member && elementType != MdxElementType.Calculated)
			{
				throw new ArgumentException("Element type could be MdxElementType.Member or MdxElementType.Calculated", "elementType");
			}

			this.SourceItemExpression = elementExpression;
			this.ElementUniqueName = elementUniqueName;
			this.ElementType = elementType;
		}

		///<inheritdoc/>
		public override string MdxExpression
		{
			// The expression is returned exactly as given, with no quoting or validation. A null
			// expression passes through as null.
			get { return this.SourceItemExpression; }
		}

		/// <summary>
		/// Gets unique name for element
		/// </summary>
		public string ElementUniqueName { get; private set; }

		/// <summary>
		/// Gets member depth in hierarchy
		/// </summary>
		public int MemberDepth { get; private set; }
	}
}
