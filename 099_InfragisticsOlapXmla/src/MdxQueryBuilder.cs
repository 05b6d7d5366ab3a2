using System.Text;

namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Builds an executable query to the data source in the MDX query language. Can take into account 
    /// the interchangeable parts defined as objects that implementing IMdxAxis interface. The final form of the query being built can 
    /// then be handled by the driver.
    /// </summary>
    public class MdxQueryBuilder
    {
        private MdxSettings _mdxSettings;

        /// <summary>
        /// Creates instance of <see cref="Infragistics.Olap.Xmla.MdxQueryBuilder"/>.
        /// </summary>
        public MdxQueryBuilder()
            : this(new MdxSettings())
        {
        }

        /// <summary>
        /// Creates instance of <see cref="Infragistics.Olap.Xmla.MdxQueryBuilder"/> based on provided settings.
        /// </summary>
        /// <param name="settings">Settings used to create instance of builder.</param>
        public MdxQueryBuilder(MdxSettings settings)
        {
            this.MdxSettings = settings;
        }

        /// <summary>
        /// Gets or Sets the object containing the Mdx main settings that could specify the initial state
        /// of MDX builder properties.
        /// </summary>
        public MdxSettings MdxSettings
        {
            get
            {
                // The settings object is created lazily, so assigning null is replaced by defaults
                // on the next read.
                if (_mdxSettings == null)
                {
                    _mdxSettings = new MdxSettings();
                }
                return _mdxSettings;
            }
            set
            {
                _mdxSettings = value;
            }
        }

        /// <summary>
        /// Builds the query in the MDX language using the objects prepared before. At this time the developer can 
        /// set all parts of the query. This method creates a Non Empty query using the columns and rows axes.
        /// </summary>
        public virtual string BuildMdxQuery(IMdxAxis mdxColumnsAxis, IMdxAxis mdxRowsAxis, IMdxAxis mdxSlicerAxis, MdxCalculatedMembersCache calculatedMembersCache, string cubeName)
        {
            // The slicer axis must implement IMdxFilterInfo; otherwise this cast throws
            // InvalidCastException.
            var mdxFilterInfo = (IMdxFilterInfo)mdxSlicerAxis;
            var calculatedMembers = GetCalculatedMembers(mdxColumnsAxis, mdxRowsAxis, mdxFilterInfo, calculatedMembersCache);
            var whereClause = GetWhereClause(mdxFilterInfo);
            var fromClause = GetFromClause(mdxFilterInfo, cubeName);

            var resultQuery = new StringBuilder();
            // WITH is written only when at least one calculated member exists, because an empty
            // WITH is invalid MDX.
            if (!string.IsNullOrEmpty(calculatedMembers))
            {
                resultQuery.Append("WITH" + System.Environment.NewLine);
            }
            resultQuery.Append(calculatedMembers);
            resultQuery.Append("SELECT");
            resultQuery.Append(System.Environment.NewLine);

            if (mdxColumnsAxis != null)
            {
                resultQuery.Append(mdxColumnsAxis.MdxExpression);
            }
            if (mdxRowsAxis != null)
            {
                if (mdxColumnsAxis == null)
                {
                    // When there is no columns axis, the rows axis is moved to axis 0, because MDX
                    // requires axes to be numbered from 0 with no gaps.
                    mdxRowsAxis.AxisIndex = 0;
                }
                else
                {
                    resultQuery.Append("," + System.Environment.NewLine);
                }
                resultQuery.Append(mdxRowsAxis.MdxExpression);
            }
            resultQuery.Append(System.Environment.NewLine);
            resultQuery.Append(fromClause);
            if (!string.IsNullOrEmpty(whereClause))
            {
                resultQuery.Append(System.Environment.NewLine);
                resultQuery.Append(whereClause);
            }
            return resultQuery.ToString();
        }

        #region Protected methods

        /// <summary>
        /// Gets calculated members bound with this instance of OLAP grid.
        /// </summary>
        /// <param name="mdxColumnsAxis">Object representing axis with columns.</param>
        /// <param name="mdxRowsAxis">Object representing axis with rows.</param>
        /// <param name="filterInfo">Object representing axis with filters.</param>
        /// <param name="calculatedMembersCache">An OLAP grid calculated members cache resources.</param>
        protected virtual string GetCalculatedMembers(IMdxAxis mdxColumnsAxis, IMdxAxis mdxRowsAxis, IMdxFilterInfo filterInfo, MdxCalculatedMembersCache calculatedMembersCache)
        {
            return MdxCalculatedMembersCache.GetCalculatedMembers(calculatedMembersCache);
        }

        /// <summary>
        /// Gets FROM clause of MDX query based on current grid's state.
        /// </summary>
        /// <param name="filterInfo">Object representing axis with filters.</param>
        /// <param name="cubeName">Name of cube.</param>
        protected virtual string GetFromClause(IMdxFilterInfo filterInfo, string cubeName)
        {
            string fromClause = "FROM " + "[" + cubeName + "]";

            var extendedFilterInfo = filterInfo as IMdxExtendedFilterInfo;
            // The filter-area subselect becomes the innermost one, and column/row subselects and
            // extended filter parts wrap around it in turn.
            fromClause = GetFilterFromClause(fromClause, filterInfo.FiltersFilter);
            if (filterInfo.ColumnsFilter != null && filterInfo.ColumnsFilter.FilterCollection.Count > 0)
            {
                // Columns and rows are combined into a single subselect when a columns filter
                // has entries; otherwise only rows are used.
                fromClause = GetFilterFromClause(fromClause, filterInfo.ColumnsFilter, filterInfo.RowsFilter);
            }
            else
            {
                fromClause = GetFilterFromClause(fromClause, filterInfo.RowsFilter);
            }

            if (extendedFilterInfo != null)
            {
                fromClause = GetExtendedFilterInfoFromClause(fromClause, extendedFilterInfo);
            }

            return fromClause;
        }

        protected virtual string GetExtendedFilterInfoFromClause(string fromClause, IMdxExtendedFilterInfo extendedFilterInfo)
        {
            if (extendedFilterInfo.FilterElements != null && extendedFilterInfo.FilterElements.Count > 0)
            {
                // Each filter part wraps the previous FROM, so the last part ends up outermost;
                // each subselect also repeats the WHERE slicer.
                foreach (var elem in extendedFilterInfo.FilterElements)
                {
                    StringBuilder builder = new StringBuilder();
                    builder.Insert(0, "FROM" + System.Environment.NewLine + "(" + System.Environment.NewLine + "SELECT" + System.Environment.NewLine);
                    builder.Append(elem.MdxExpression + " ON COLUMNS" + System.Environment.NewLine);
                    builder.Append(fromClause);
                    // The WHERE text is appended with no separating newline or space; it is empty
                    // when there are no slicers.
                    builder.Append(GetWhereClause(extendedFilterInfo));
                    builder.Append(")" + System.Environment.NewLine);
                    fromClause = builder.ToString();
                }
            }
            return fromClause;
        }

        protected virtual string GetFilterFromClause(string fromClause, IAxisFilterElement filterInfo1, IAxisFilterElement filterInfo2 = null)
        {
            // A missing or empty filter leaves the FROM clause unchanged, so no empty subselect is
            // produced.
            if (filterInfo1 == null || filterInfo1.FilterCollection.Count == 0)
                return fromClause;

            StringBuilder builder = new StringBuilder();
            builder.Append("FROM");
            builder.Append(System.Environment.NewLine);
            builder.Append("(");
            builder.Append(System.Environment.NewLine);
            builder.Append("SELECT");
            builder.Append(System.Environment.NewLine);
            builder.Append(filterInfo1.MdxExpression);
            builder.Append(" ON COLUMNS");
            // The second filter goes on ROWS only when it has at least one entry; otherwise the
            // subselect has only a COLUMNS axis.
            if(filterInfo2 != null && filterInfo2.FilterCollection.Count > 0)
            {
                builder.Append(System.Environment.NewLine);
                builder.Append(", ");
                builder.Append(filterInfo2.MdxExpression);
                builder.Append(" ON ROWS");
            }

            builder.Append(System.Environment.NewLine);
            builder.Append(fromClause);
            builder.Append(System.Environment.NewLine);
            builder.Append(")");

            return builder.ToString();
        }

        /// <summary>
        /// Gets WHERE clause of MDX query based on current grid's state.
        /// </summary>
        /// <param name="filterInfo">Object representing axis with filters.</param>
        protected virtual string GetWhereClause(IMdxFilterInfo filterInfo)
        {
            var mdxCollectionElement = new MdxElementCollectionElement();
            // The measure filter is used as a slicer only when it holds exactly one element, since
            // a WHERE tuple can contain one measure at most.
            if (filterInfo.MeasureFilter != null && filterInfo.MeasureFilter.SingleFilterElements.Count == 1)
                mdxCollectionElement.AddElement(filterInfo.MeasureFilter.SingleFilterElements[0]);

            if (filterInfo.FiltersFilter != null)
            {
                foreach (var singleFilterElement in filterInfo.FiltersFilter.SingleFilterElements)
                {
                    mdxCollectionElement.AddElement(singleFilterElement);
                }
            }

            if (mdxCollectionElement.CollectionElements.Count == 0)
            {
                return string.Empty;
            }

            // Parentheses are set after all adds, which overrides the braces set automatically for
            // more than one element, so the slicer forms a tuple.
            mdxCollectionElement.WrapExpressionWithBrackets = new string[] { "(", ")" };
            var mdxExpression = mdxCollectionElement.MdxExpression;
            return "WHERE " + mdxExpression;
        }
        #endregion
    }
}
