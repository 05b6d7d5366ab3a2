/*
 * Holds one page of search results: the rows, the total count for paging, and the offsets per form
 * type used when each type is paged on its own.
 */
using System;
using System.Collections.Generic;

namespace PRIVONOR.Eforms.Contract.Queries
{
    /// <summary>
    /// A page of form rows with the filters that were applied.
    /// </summary>
    public class SearchFormsResult
    {
        public SearchFormsResult()
        {
            // Items starts as an empty list, so a search with no matches returns no rows rather
            // than null.
            Items = new List<SearchFormListItem>();
        }

        public List<SearchFormListItem> Items { get; set; }

        public IList<Guid> StateFilter { get; set; }

        public IList<Guid> TemplateFilter { get; set; }

        public int TotalCount { get; set; }

        public int PageSize { get; set; }

        public int PageIndex { get; set; }

        public List<ContractTypePageIndex> PageIndexByTypes { get; set; }
    }
}
