/*
 * Search text with an optional targetgroup flag.
 */
namespace WebClient.Mobile.Queries.Search
{
    public class QuickSearchQuery
    {
        public string search { get; set; }
        public bool? targetgroup { get; set; }
    }
}
