/*
 * Records one timestamped entry with a type label and a string payload.
 */
namespace WebClient.Mobile.Models.Cache
{
    public class AuditEntry
    {
        public DateTime Date { get; set; }
        public string Type { get; set; }
        public string Data { get; set; }
    }
}
