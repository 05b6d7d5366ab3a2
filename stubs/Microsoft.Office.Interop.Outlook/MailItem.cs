// Stand-in for Outlook's MailItem (Microsoft.Office.Interop.Outlook, not served): keeps what it is
// given. SaveAs writes it as an unsent Outlook message (.msg, Unicode) through MsgKit: subject,
// plain-text body, importance, BCC recipients (Outlook's "a@x;b@y") and the attached files.
using System;
using MsgKit;
using MsgKit.Enums;

namespace Microsoft.Office.Interop.Outlook
{
    public class MailItem
    {
        public string BCC { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public OlBodyFormat BodyFormat { get; set; }
        public OlImportance Importance { get; set; }
        public Attachments Attachments { get; } = new Attachments();

        public void SaveAs(string Path, object Type)
        {
            using var email = new Email(new Sender("", ""), Subject ?? "", draft: true);
            foreach (var address in (BCC ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
                email.Recipients.AddBcc(address, address);
            email.BodyText = Body ?? "";
            email.Importance = (MessageImportance)(int)Importance;
            foreach (var source in Attachments.Sources)
                email.Attachments.Add(source.ToString());
            email.Save(Path);
        }
    }
}
