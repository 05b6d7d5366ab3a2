/*
 * Two string arrays, geo and institutiontypes, either of which may be null or empty.
 */
namespace WebClient.Mobile.Queries.Institution
{
    public class InstSetEFilterQuery
    {
        public string[] geo { get; set; }
        public string[] institutiontypes { get; set; }
    }
}
