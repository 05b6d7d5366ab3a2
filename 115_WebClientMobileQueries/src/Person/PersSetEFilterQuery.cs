/*
 * Geo and persontypes string arrays, either of which may be null.
 */
namespace WebClient.Mobile.Queries.Person
{
    public class PersSetEFilterQuery
    {
        public string[] geo { get; set; }
        public string[] persontypes { get; set; }
    }
}
