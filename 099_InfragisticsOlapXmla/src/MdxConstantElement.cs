namespace Infragistics.Olap.Xmla
{
    #region MdxConstantElement Class

    /// <summary>
    /// Provides a quick access to IMdxElement interface for users of Massively Parallel Processing class libraries. 
    /// This element depicting a user defined constant value.
    /// </summary>
    public class MdxConstantElement : IMdxElement
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MdxConstantElement"/> class.
        /// </summary>
        /// <param name="mdxExpression">The MDX expression.</param>
        public MdxConstantElement(string mdxExpression)
        {
            // The expression is fixed at construction; the setter is private and RebuildExpression
            // does nothing, so it never changes.
            this.MdxExpression = mdxExpression;
        }

        #region IMdxElement Members

        /// <summary>
        /// Gets always returns a User Defined type.
        /// </summary>
        public MdxElementType ElementType
        {
            get
            {
                // Constant elements always report UserDefined, which MdxSet.SupportsElementType
                // rejects, so they cannot be placed in a set.
                return MdxElementType.UserDefined;
            }
        }

        /// <summary>
        /// Gets or sets mDX expression with an element query definition.
        /// </summary>
        /// <value>The MDX expression.</value>
        public string MdxExpression
        {
            get;
            private set;
        }

        /// <summary>
        /// Forces the class to prepare the element mdx expression internally. 
        /// It should be called only when underlying data has been changed.
        /// </summary>
        public virtual void RebuildExpression()
        {

        }

        #endregion
    }

    #endregion // MdxConstantElement Class
}
