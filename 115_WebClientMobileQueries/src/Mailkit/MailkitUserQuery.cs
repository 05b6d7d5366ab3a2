/*
 * Four upper-case string fields, EMAIL, DATE, AUTH and CUSTOM1; DATE is kept as raw text, not as a
 * DateTime.
 */
namespace WebClient.Mobile.Queries.Mailkit
{
    public class MailkitUserQuery
    {
        public string EMAIL { get; set; }
        public string DATE { get; set; }
        public string AUTH { get; set; }
        public string CUSTOM1 { get; set; }
    }
}
