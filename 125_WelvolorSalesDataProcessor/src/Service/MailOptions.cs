/*
 * Process-wide mutable POP3 settings, shared through one static instance that the mail helper
 * reads.
 */
namespace Welvolor.SalesDataProcessor.Service
{
    public class MailOptions
    {
        public static MailOptions Instance { get; } = new MailOptions();

        public string Server { get; set; }

        public int Port { get; set; }

        public int MaxMailsToFetch { get; set; }
    }
}
