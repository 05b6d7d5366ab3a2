// Stand-in for Outlook's Attachments collection (Microsoft.Office.Interop.Outlook, not served): keeps
// the sources (file paths) it is given, for the message to attach when it is saved.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Outlook
{
    public class Attachments
    {
        internal List<object> Sources { get; } = new();

        public void Add(object Source, object Type, object Position, object DisplayName)
        {
            Sources.Add(Source);
        }
    }
}
