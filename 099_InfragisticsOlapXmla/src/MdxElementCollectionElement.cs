using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;

namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Class representing collection of MDX elements.
    /// </summary>
    public class MdxElementCollectionElement : IMdxCollectionElement
    {
        IList<IMdxElement> _collectionElementsList;
        bool _isExpressionReady = false;
        string _expression;
        /// <summary>
        /// When this holds exactly two strings, they are wrapped around the joined expression; any
        /// other length leaves the expression bare.
        /// </summary>
        string[] _wrapExpressionWithBrackets;

        /// <summary>
        /// Creates instance of <see cref="Infragistics.Olap.Xmla.MdxElementCollectionElement"/>.
        /// </summary>
        public MdxElementCollectionElement()
        {
            _collectionElementsList = new List<IMdxElement>();
            CollectionElements = new ReadOnlyCollection<IMdxElement>(_collectionElementsList);
        }

        /// <summary>
        /// Gets collection of characters that should bound the expression. For example, if object is a collection, 
        /// then the setting ("{", "}") ensures that the string is enclosed in braces.
        /// </summary>
        public string[] WrapExpressionWithBrackets
        {
            get { return _wrapExpressionWithBrackets; }
            set
            {
                // Only a different array reference invalidates the cached text; changing the
                // contents of the same array does not.
                if (_wrapExpressionWithBrackets != value)
                {
                    _isExpressionReady = false;
                    _wrapExpressionWithBrackets = value;
                }
            }
        }

        #region IMdxCollectionElement Members
        /// <summary>
        /// Gets read-only collection of mdx elements.
        /// </summary>
        public ReadOnlyCollection<IMdxElement> CollectionElements { get; private set; }

        #endregion

        #region IMdxElement Members
        /// <summary>
        /// Gets type of element.
        /// </summary>
        public MdxElementType ElementType
        {
            get { return MdxElementType.Collection; }
        }

        /// <summary>
        /// Gets expression describing the MDX element.
        /// </summary>
        public virtual string MdxExpression
        {
            get
            {
                // The expression is computed lazily and cached until an element or the brackets
                // change.
                if (!_isExpressionReady)
                {
                    _expression = GetMdxExpression();
                    _isExpressionReady = true;
                }
                return _expression;
            }
        }

        /// <summary>
        /// Forces the class to prepare the element mdx expression internally. 
        /// It should be called only when underlying data has been changed.
        /// </summary>
        public void RebuildExpression()
        {
            _expression = GetMdxExpression();
            _isExpressionReady = true;
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Adds MDX element to collection.
        /// </summary>
        /// <param name="mdxElement">Mdx element to add to collection.</param>
        public void AddElement(IMdxElement mdxElement)
        {
            _collectionElementsList.Add(mdxElement);
            // As soon as there are two or more elements, braces are set, which replaces any
            // brackets chosen earlier; callers that want other brackets must set them after the
            // last add.
            if (CollectionElements.Count > 1)
                WrapExpressionWithBrackets = new string[] { "{", "}" };
            _isExpressionReady = false;
        }
        #endregion

        #region Private methods

        private string GetMdxExpression()
        {
            // An empty collection yields an empty string without brackets, even if brackets are
            // set.
            if (CollectionElements.Count == 0)
                {
                    return string.Empty;
                }
            var sb = new StringBuilder();
            // The flag is set after the first element, so a comma and newline go before every
            // element except the first.
            var first = false;
            foreach (var collectionElement in CollectionElements)
            {
                if (first)
                {
                    sb.Append(",");
                    sb.Append(System.Environment.NewLine);
                }
                sb.Append(collectionElement.MdxExpression);
                first = true;
            }
            if (WrapExpressionWithBrackets != null && (WrapExpressionWithBrackets.Length == 2))
            {
                sb.Insert(0, WrapExpressionWithBrackets[0]);
                sb.Append(WrapExpressionWithBrackets[1]);
            }
            return sb.ToString();
        }
        #endregion
    }
}
