/*
 * One page of results, together with the total count and the count after filtering.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.Core.Dto
{
    public class PagedDataDto<T>
    {
        public PagedDataDto() {

        }
       

        public PagedDataDto(int totalItems)
        {
            TotalItems = totalItems;
        }

        public PagedDataDto(IEnumerable<T> source, int totalItems, int filterdItems) : this(source, totalItems) {
            TotalFilteredItems = filterdItems;
        }

        public PagedDataDto(IEnumerable<T> source, int totalItems)
        {
            // A null source becomes an empty list, so CurrentData is never null after this
            // constructor.
            if (source != null)
            {
                CurrentData = source;
            }
            else
            {
                CurrentData = new List<T>();
            }

            TotalItems = totalItems;
            // The filtered count defaults to the total; the three-argument constructor overwrites
            // it after chaining here.
            TotalFilteredItems = TotalItems;
        }

        /// <summary>
        /// Aktuálne dáta
        /// </summary>
        public IEnumerable<T> CurrentData { get; set; }

        /// <summary>
        /// Celkový pocet nájdených objektov
        /// </summary>
        public int TotalItems { get; set; }
        public int TotalFilteredItems { get; set; }

        public PagedDataDto<S> Convert<S>()
        {
            // OfType drops items that are not of type S, and TotalFilteredItems is reset to
            // TotalItems rather than copied.
            return new PagedDataDto<S>(CurrentData.OfType<S>(), TotalItems);
        }
    }
}
