// Stand-in for Outlook's Attachments collection (Microsoft.Office.Interop.Outlook, not served): keeps
// the sources it is given.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Outlook
{
    public class Attachments
    {
        private readonly List<object> _sources = new();

        public void Add(object Source, object Type, object Position, object DisplayName)
        {
            _sources.Add(Source);
        }
    }
}
