/*
 * Builds one MdxCalculatedMembersCache when the provider is constructed and returns that same
 * instance on every request. The nested static builder scans the column, row, filter and measure
 * lists in that order. Each item that is an ICalculatedItemViewModel is registered with its
 * member's unique name, which serves as both the unique name and the query alias, together with
 * the member's expression. The cache ignores an alias it already holds, so a member found in more
 * than one list keeps the expression from the list scanned first.
 */
using System.Collections.Generic;

namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Class providing information about calculated members placed in data sources passed upon construction.
    /// </summary>
    public class MdxCalculatedMembersCacheProvider : IMdxCalculatedMembersCacheProvider
    {
        MdxCalculatedMembersCache _membersCache;

        /// <summary>
        /// Creates new instance of <see cref="Infragistics.Olap.Xmla.MdxCalculatedMembersCacheProvider"/>
        /// </summary>
        /// <param name="columns">Columns of data source.</param>
        /// <param name="rows">Rows of data source.</param>
        /// <param name="filters">Filters of data source.</param>
        /// <param name="measures">Measures of data source.</param>
        public MdxCalculatedMembersCacheProvider(IList<IAreaItemViewModel> columns, IList<IAreaItemViewModel> rows, IList<IAreaItemViewModel> filters, IList<IAreaItemViewModel> measures)
        {
            // The cache is filled once here, so later changes to the passed lists do not reach it.
            _membersCache = MdxCalculatedMembersCacheBuilder.CreateCalculatedMembersCache(columns, rows, filters, measures);
        }

        /// <summary>
        /// Gets calculated members cache.
        /// </summary>
        public MdxCalculatedMembersCache GetCalculatedMembersCache()
        {
            return _membersCache;
        }

        #region Private static methods

        private static class MdxCalculatedMembersCacheBuilder
        {
            #region Public methods

            /// <summary>
            /// Scanning is order-sensitive: columns are scanned first, then rows, filters and
            /// measures, and that order decides whose expression wins for a duplicated alias.
            /// </summary>
            public static MdxCalculatedMembersCache CreateCalculatedMembersCache(IList<IAreaItemViewModel> columns, IList<IAreaItemViewModel> rows, IList<IAreaItemViewModel> filters, IList<IAreaItemViewModel> measures)
            {
                var cache = new MdxCalculatedMembersCache();
                ExtractCalculatedMembers(columns, cache);
                ExtractCalculatedMembers(rows, cache);
                ExtractCalculatedMembers(filters, cache);
                ExtractCalculatedMembers(measures, cache);
                return cache;
            }

            #endregion

            #region Private static methods

            /// <summary>
            /// The list must not be null, because foreach would throw on it. Items that are not
            /// ICalculatedItemViewModel are skipped, so a list without calculated items adds
            /// nothing.
            /// </summary>
            static void ExtractCalculatedMembers(IList<IAreaItemViewModel> areaItemsCollection, MdxCalculatedMembersCache calculatedMembersCache)
            {
                foreach (var areaItemViewModel in areaItemsCollection)
                {
                    var item = areaItemViewModel as ICalculatedItemViewModel;
                    if (item != null)
                    {
                        var calculatedMember = item.Member;
                        // The unique name is passed as the alias as well, so the WITH clause
                        // declares the member as "MEMBER <uniqueName> AS" followed by its
                        // expression.
                        calculatedMembersCache.AddMember(calculatedMember.UniqueName, calculatedMember.UniqueName, calculatedMember.Expression);
                    }
                }
            }

            #endregion
        }

        #endregion
    }
}
