/*
 * List settings that store the name mode as a string. A new instance defaults to PRINTNAME and to
 * the default sort direction value.
 */
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Service.Contract.Settings
{
    public class SearchListSettings
    {
        public SearchListSettings()
        {
            DefaultSorting = default(SortDirection);
            ListType = "PRINTNAME";
        }

        public bool IsDaysFromLastVisitSortingEnabled { get; set; }

        public string ListType { get; set; }

        public void SetByPrintName()
        {
            ListType = "PRINTNAME";
        }

        public void SetBySortName()
        {
            ListType = "SORTNAME";
        }

        public bool IsByPrintName()
        {
            // The comparison is ordinal and case-sensitive. Calling Equals on the literal means a
            // null ListType gives false instead of throwing.
            return "PRINTNAME".Equals(ListType);
        }

        public SortDirection DefaultSorting { get; set; }
        public SortDirection? DaysFromLastVisitSorting { get; set; }
    }
}
