// Stand-in for Outlook's Application (Microsoft.Office.Interop.Outlook, not served). No Outlook runs
// here: the stand-in is an in-process mailbox that keeps the items it is given. These objects are
// not COM objects, so Marshal.ReleaseComObject refuses them.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Outlook
{
    public class Application
    {
        /// <summary>The mailbox's default folders, shared by every Application of the process.</summary>
        private static readonly Dictionary<OlDefaultFolders, MAPIFolder> DefaultFolders = new();

        /// <summary>
        /// A new, unsaved mail or appointment; a saved appointment goes into the default calendar.
        /// </summary>
        public object CreateItem(OlItemType itemType)
        {
            return itemType == OlItemType.olAppointmentItem
                ? new AppointmentItem(GetDefaultFolder(OlDefaultFolders.olFolderCalendar))
                : new MailItem();
        }

        public NameSpace GetNamespace(string type)
        {
            return new NameSpace(this, type);
        }

        internal MAPIFolder GetDefaultFolder(OlDefaultFolders folder)
        {
            lock (DefaultFolders)
            {
                if (!DefaultFolders.TryGetValue(folder, out var found))
                    DefaultFolders[folder] = found = new MAPIFolder(folder.ToString());
                return found;
            }
        }
    }
}
