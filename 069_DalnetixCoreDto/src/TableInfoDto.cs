/*
 * Table query combining a search phrase, paging and a sort list.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.Core.Dto
{
    public class TableInfoDto
    {
        /// <summary>
        /// Ensures paging and sorting start non-null; paging starts at all zeros, not as NoPaging.
        /// </summary>
        public TableInfoDto() 
        {
            SortingInfo = new List<SortingInfoDto>();
            PagingInfo = new PagingInfoDto();
        }

        public String SearchPhrase { get; set; }
        public PagingInfoDto PagingInfo { get; set; }
        public List<SortingInfoDto> SortingInfo { get; set; }
    }
}
