using System.Collections.Generic;

namespace Welvolor.PharmInfoSk.Model
{
    /// <summary>
    /// One page of a list call: the page's items and the total count over all pages.
    /// </summary>
    public class SearchResult<T>
    {
        public int Total { get; set; }
        public List<T> Items { get; set; }
    }
}
