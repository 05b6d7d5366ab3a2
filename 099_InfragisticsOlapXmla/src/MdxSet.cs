using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;

namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Class representing MDX set - a collection of members from one or more dimensions constructed from a 
    /// function that returns such a collection. By combining sets from each dimension, or axis, in a CrossJoin function, 
    /// your can define what data appears on that axis.
    /// </summary>
    public class MdxSet : IMdxSet
    {
        private IList<IMdxElement> _elementsList;
        private ReadOnlyCollection<IMdxElement> _elements;
        private bool _isExpressionReady = false;
        private string _expression;

        /// <summary>
        /// Creates new instance of <see cref="Infragistics.Olap.Xmla.MdxSet"/>.
        /// </summary>
        public MdxSet()
            : this(new MdxSetSettings())
        {
            // The chained constructor already initialized these, so this repeats that work and
            // replaces the collections with new empty ones.
            _elementsList = new List<IMdxElement>();
            _elements = new ReadOnlyCollection<IMdxElement>(_elementsList);
            IsEnabled = true;
        }

        /// <summary>
        /// Creates new instance of <see cref="Infragistics.Olap.Xmla.MdxSet"/>.
        /// </summary>
        /// <param name="mdxSettings">Settings used to create new instance of this class.</param>
        public MdxSet(MdxSetSettings mdxSettings)
        {
            _elementsList = new List<IMdxElement>();
            _elements = new ReadOnlyCollection<IMdxElement>(_elementsList);
            IsEnabled = true;
            // A null settings argument falls back to defaults, so MdxSettings is never null right
            // after construction.
            this.MdxSettings = mdxSettings != null ? mdxSettings : new MdxSetSettings();
        }

        #region IMdxSet Members

        /// <summary>
        /// Gets or sets a collection with settings for this class instance.
        /// </summary>
        public MdxSetSettings MdxSettings { get; set; }

        /// <summary>
        /// Gets or sets a property that controls whether an axis object is enabled or not. 
        /// The builder takes into account the IsEnabled property when fetching the axis for query building. 
        /// If the axis is disabled, it is not used during the query building.
        /// </summary>
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Gets the collection of elements that are contained in the axis mapping. Without this Elements collection it is impossible
        /// to create query to data cube.
        /// </summary>
        /// <value>The elements.</value>
        public ReadOnlyCollection<IMdxElement> Elements
        {
            get { return _elements; }
        }

        #region IMdxExpression Members

        /// <summary>
        /// Gets the MDX expression.
        /// </summary>
        /// <value>The MDX expression.</value>
        public string MdxExpression
        {
            get
            {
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

        #endregion

        #region IMdxAxis Members

        /// <summary>
        /// Adds the given MDX element to a collection of elements that are contained in the axis mapping.
        /// </summary>
        /// <param name="mdxElement">MDX element to add.</param>
        public void AddElement(IMdxElement mdxElement)
        {
            // Unsupported element types are dropped without any error.
            if (SupportsElementType(mdxElement))
            {
                _elementsList.Add(mdxElement);
                _isExpressionReady = false;
            }
        }

        #endregion

        /// <summary>
        /// Gets collection of elements inside of this MDX set.
        /// </summary>
        public IEnumerable<IMdxElement> GetMdxElements()
        {
            var enumerator = this._elementsList.GetEnumerator();
            while (enumerator.MoveNext())
            {
                yield return enumerator.Current;
            }
        }

        #region Protected methods

        /// <summary>
        /// Checks if an element type is supported by a set.
        /// </summary>
        /// <param name="mdxElement">An item to </param>
        public virtual bool SupportsElementType(IMdxElement mdxElement)
        {
            var elementType = mdxElement.ElementType;
            if ((elementType == MdxElementType.Calculated) ||
                (elementType == MdxElementType.Member) ||
                (elementType == MdxElementType.MemberTree) ||
                (elementType == MdxElementType.Collection))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets MDX expressions for all elements stored in mdx set. Mix of arguments like members and tuples spanning more than one dimension requires the CrossJoin function to generate a MDX set.
        /// </summary>
        protected virtual string GetMdxExpression()
        {
            StringBuilder expression = new StringBuilder();
            // At least one element is required; an empty set throws ArgumentOutOfRangeException
            // here.
            var firstElement = Elements[0];
            AddElementExpression(expression, firstElement);
            for (int index = 1; index < Elements.Count; index++)
            {
                // Each additional element nests the existing text, for example A, B and C give
                // CrossJoin(CrossJoin(A, B), C).
                expression.Insert(0, "CrossJoin(");
                // Offset 10 is the length of "CrossJoin(", so the newline lands just after the
                // opening parenthesis.
                expression.Insert(10, System.Environment.NewLine);
                expression.Append(",");
                expression.Append(System.Environment.NewLine);
                var element = Elements[index];
                AddElementExpression(expression, element);
                expression.Append(")");
            }
            return expression.ToString();
        }

        /// <summary>
        /// Adds expression for given element of type MdxElement.
        /// </summary>
        protected virtual void AddElementExpression(StringBuilder stringBuilder, IMdxElement mdxElement)
        {
            StringBuilder sb = new StringBuilder();
            switch (mdxElement.ElementType)
            {
                case MdxElementType.Calculated:
                    // A Calculated element must be an MdxSingleElement, or this cast throws; the
                    // set references it by its unique name, which matches the alias declared in
                    // the WITH clause.
                    var mdxSingleElement = (MdxSingleElement)mdxElement;
                    string query = mdxSingleElement.ElementUniqueName;
                    sb.Append("{");
                    sb.Append(query);
                    sb.Append("}");
                    break;

                case MdxElementType.Member:
                    sb.Append("{");
                    sb.Append(mdxElement.MdxExpression);
                    sb.Append("}");
                    break;

                case MdxElementType.MemberTree:
                case MdxElementType.Collection:
                    sb.Append(mdxElement.MdxExpression);
                    break;
            }

            // Only MEMBERS and Children expressions are wrapped, because those are the ones that
            // can miss calculated members.
            if ((mdxElement is MdxLevelMembersElement) || (mdxElement is MdxChildrenCollectionElement))
            {
                this.AddCalculatedMembers(sb, mdxElement);
            }

            if ((mdxElement.ElementType == MdxElementType.Member) || (mdxElement.ElementType == MdxElementType.MemberTree))
            {
                this.AddVisualTotals(sb, mdxElement);
            }

            stringBuilder.Append(sb);
        }

        /// <summary>
        /// Adds visual totals to a given mdx element.
        /// </summary>
        protected virtual void AddVisualTotals(StringBuilder stringBuilder, IMdxElement mdxElement)
        {
        }

        /// <summary>
        /// Adds calculated members to a given mdx element.
        /// </summary>
        protected virtual void AddCalculatedMembers(StringBuilder stringBuilder, IMdxElement mdxElement)
        {
            if (this.MdxSettings.AddCalculatedMembers)
            {
                stringBuilder.Insert(0, "AddCalculatedMembers(");
                stringBuilder.Append(")");
            }
        }

        #endregion

        /// <summary>
        /// Clones this instance.
        /// </summary>
        public IMdxSet Clone()
        {
            // The clone shares the settings object and the element instances; only the list of
            // elements is new.
            MdxSet clonedSet = new MdxSet(this.MdxSettings);
            foreach (var item in this.Elements)
            {
                clonedSet.AddElement(item);
            }
            return clonedSet;
        }
    }
}
