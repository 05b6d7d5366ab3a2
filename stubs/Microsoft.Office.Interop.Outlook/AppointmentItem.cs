// Stand-in for Outlook's AppointmentItem (Microsoft.Office.Interop.Outlook, not served): keeps what
// it is given; Save puts it into its calendar folder, Delete takes it out.
using System;

namespace Microsoft.Office.Interop.Outlook
{
    public class AppointmentItem
    {
        private readonly MAPIFolder _folder;

        internal AppointmentItem(MAPIFolder folder)
        {
            _folder = folder;
        }

        public string Subject { get; set; }
        public string Body { get; set; }
        public string Location { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public string Categories { get; set; }
        public string Resources { get; set; }
        public string BillingInformation { get; set; }
        public bool ReminderSet { get; set; }

        public void Save()
        {
            _folder.Items.Add(this);
        }

        public void Delete()
        {
            _folder.Items.Remove(this);
        }
    }
}
