/*
 * Two optional int counts, last and next.
 */
namespace WebClient.Mobile.Queries.Tools
{
    public class SearchPeriodsQuery
    {
        public int? last { get; set; }
        public int? next { get; set; }
    }
}
