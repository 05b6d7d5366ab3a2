/*
 * Holds one page of items with paging figures computed from the total count, page size and
 * zero-based page index. The caller passes in the items already cut out, and the constructor
 * copies them without checking their count against the page size.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.AspNetCore
{
    public class PagedList<T>
    {

        public List<T> Items { get; set; } = new List<T>();

        public PagedList(IEnumerable<T> subset, int index, int pageSize, int totalItemCount)
        {
            this.TotalItemCount = totalItemCount;
            this.PageSize = pageSize;
            this.PageIndex = index;
            if (this.TotalItemCount > 0)
            {
                if (this.PageSize > 0)
                {
                    // Example: 45 items at 10 per page give Ceiling(4.5) = 5 pages, and a page
                    // size of 0 counts as one page.
                    this.PageCount = (int)Math.Ceiling(totalItemCount / (double)this.PageSize);
                }
                else
                {
                    this.PageCount = 1;
                }
            }
            else
            {
                this.PageCount = 0;
            }
            // Validation runs after the properties are set, and index is not checked against
            // PageCount.
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException("index", index, "PageIndex cannot be below 0.");
            }
            if (pageSize < 0)
            {
                throw new ArgumentOutOfRangeException("pageSize", pageSize, "PageSize cannot be less than 0.");
            }
            Items.AddRange(subset);
        }

        public int PageCount { get; protected set; }

        public int TotalItemCount { get; protected set; }

        public int PageIndex { get; protected set; }

        public int PageNumber => PageIndex + 1;

        public int PageSize { get; protected set; }

        public bool HasPreviousPage => PageIndex > 0;

        public bool HasNextPage => PageIndex < PageCount - 1;

        public bool IsFirstPage => PageIndex <= 0;

        public bool IsLastPage => PageIndex >= (PageCount - 1);

        /// <summary>
        /// Example: index 2 with page size 10 gives item 21.
        /// </summary>
        public int FirstItemOnPage => (PageIndex * PageSize) + 1;

        public int LastItemOnPage
        {
            get
            {
                // Clamped to the total: index 4 of 45 items at 10 per page covers items 41 to 45.
                var last = FirstItemOnPage + PageSize - 1;
                if (last > TotalItemCount)
                {
                    last = TotalItemCount;
                }

                return last;
            }
        }

        /// <summary>
        /// Lets foreach walk the page through the enumerator pattern without implementing
        /// IEnumerable.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        public T this[int index] => Items[index];

        public int Count => Items.Count;
    }
}
