/*
 * Paging request given either as a page index and size or as an offset.
 */
using System;

namespace Dalnetix.Core.Dto
{
    public class PagingInfoDto
    {
        public PagingInfoDto() { }

        public PagingInfoDto(int offset)
        {
            Offset = offset;
        }

        public PagingInfoDto(int index, int size)
        {
            PageIndex = index;
            PageSize = size;
        }

        public int PageIndex { get; set; }
        public int PageSize { get; set; }
        public virtual Int32 Offset { get; set; }

        /// <summary>
        /// One shared instance with page 0 and size int.MaxValue; its properties are settable, so
        /// any change to it is seen by every user.
        /// </summary>
        public static readonly PagingInfoDto NoPaging = new PagingInfoDto(0, int.MaxValue);
    }
}
