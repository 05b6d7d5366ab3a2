/*
 * Three decimal statistics, and IG2NService.SearchMinMaxAvg returns one per Guid key.
 */
namespace Dalnetix.GrossToNet.Contract.Dto
{
    public class MinMaxAvgDto
    {
        public decimal Min { get; set; }
        public decimal Max { get; set; }
        public decimal Avg { get; set; }
    }
}
