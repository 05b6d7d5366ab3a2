// Stand-in for Outlook's MailItem (Microsoft.Office.Interop.Outlook, not served): keeps what it is
// given. No Outlook is here to write a .msg file, so SaveAs keeps the path and format only.
namespace Microsoft.Office.Interop.Outlook
{
    public class MailItem
    {
        private string _savedPath;
        private object _savedType;

        public string BCC { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public OlBodyFormat BodyFormat { get; set; }
        public OlImportance Importance { get; set; }
        public Attachments Attachments { get; } = new Attachments();

        public void SaveAs(string Path, object Type)
        {
            _savedPath = Path;
            _savedType = Type;
        }
    }
}
