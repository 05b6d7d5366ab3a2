/*
 * Names a column and a direction to sort by.
 */
using System.Linq.Expressions;

namespace Dalnetix.Core.Dto
{
    public enum SortDirection
    {
        Ascending,
        Descending
    }
    public class SortingInfoDto
    {
        public string SortingColumn { get; set; }
        public SortDirection SortDirection { get; set; }

        public SortingInfoDto(string sortingColumn, SortDirection sortDirection)
        {
            this.SortingColumn = sortingColumn;
            this.SortDirection = sortDirection;
        }

        public SortingInfoDto() { }

        /// <summary>
        /// Copies both values into a new instance.
        /// </summary>
        public SortingInfoDto Clone()
        {
            return new SortingInfoDto(
                this.SortingColumn,
                this.SortDirection);
        }

        /// <summary>
        /// Returns a new instance on each call, with no column and Ascending, the enum's zero
        /// value.
        /// </summary>
        public static SortingInfoDto NoSorting
        {
           get { return new SortingInfoDto(); }
        }
    }
}
