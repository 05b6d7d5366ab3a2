/*
 * Pairs a total item count with result data carried as a single string named DataTable.
 */
namespace Dalnetix.GrossToNet.Contract.Dto
{
    public class SearchResultDto
    {
        public int TotalItems { get; set; }

        public string DataTable { get; set; }
    }
}
