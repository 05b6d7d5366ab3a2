namespace Infragistics.Olap.Xmla
{
    #region MdxElement Class

    /// <summary>
    /// Provides abstract base class for mdx elements. 
    /// </summary>
    public abstract class MdxElement : IMdxItemElement
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MdxElement"/> class.
        /// </summary>
        protected MdxElement()
        {
            // Derived classes may overwrite this default through the protected setter.
            this.ElementType = MdxElementType.UserDefined;
        }

        #region IMdxElement Members

        /// <summary>
        /// Gets the MDX expression.
        /// </summary>
        /// <value>The MDX expression.</value>
        public abstract string MdxExpression { get; }

        /// <summary>
        /// Gets the type of the element.
        /// </summary>
        /// <value>The type of the element.</value>
        public MdxElementType ElementType { get; protected set; }

        #endregion
        #region IMdxItemElement Members

        /// <summary>
        /// Gets or sets the source item expression (i.e. the mdx expression of given OLAP element).
        /// </summary>
        /// <value>The source item expression.</value>
        public string SourceItemExpression { get; protected set; }

        #endregion
        #region IMdxElement Members


        /// <summary>
        /// Forces the class to prepare the element mdx expression internally. 
        /// It should be called only when underlying data has been changed.
        /// </summary>
        public virtual void RebuildExpression()
        {

        }

        #endregion
    }

    #endregion // MdxElement Class
}
