/*
 * Paging and filter parameters for list queries. The constructor validates them once, and
 * ToDictionary turns them into string key/value pairs. Values assigned later through the setters
 * are not checked.
 */
using System;
using System.Collections.Generic;

namespace Welvolor.PharmInfoSk.Model
{
    public class SearchModel
    {
        internal const int MaxPageSize = 1000;

        public SearchModel(int page = 1, int pageSize = 100, string? filter = null)
        {
            // Pages are 1-based, so page 0 throws before any property is set.
            if (page < 1)
                throw new ArgumentOutOfRangeException(nameof(page), page, "Minimal value is 1");
            Page = page;

            // The allowed size is 10 to MaxPageSize inclusive: 10 and 1000 pass, while 9 and 1001
            // throw.
            if (pageSize < 10)
                throw new ArgumentOutOfRangeException(nameof(pageSize), pageSize, "Minimal value is 10");
            if (pageSize > MaxPageSize)
                throw new ArgumentOutOfRangeException(nameof(pageSize), pageSize, "Maximal value is 1000");

            PageSize = pageSize;

            // A null filter leaves Filter null, but any non-null filter, even an empty one, needs
            // at least three characters.
            if (filter != null)
            {
                if (filter.Length < 3)
                    throw new ArgumentOutOfRangeException(nameof(filter), filter, "Filter must have at least 3 characters");
                Filter = filter;
            }
        }

        public int Page { get; set; }

        public int PageSize { get; set; }

        public string? Filter { get; set; }

        // ------------------------------------------------------------------------------------------

        internal Dictionary<string, string> ToDictionary()
        {
            var d = new Dictionary<string, string>
            {
                {"pageSize", PageSize.ToString()}
            };

            // if Page == 1 then we don't have to add this parameter because server set 1 as default
            if (Page != 1)
                d.Add("page", Page.ToString());

            // Null and empty filters are both left out of the parameters.
            if (!string.IsNullOrEmpty(Filter))
                d.Add("filter", Filter);

            return d;
        }
    }
}
