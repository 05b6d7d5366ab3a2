// Stand-in for Outlook's MAPIFolder (Microsoft.Office.Interop.Outlook, not served): a folder that
// keeps its items.
namespace Microsoft.Office.Interop.Outlook
{
    public class MAPIFolder
    {
        private readonly string _name;
        private bool _displayed;

        internal MAPIFolder(string name)
        {
            _name = name;
        }

        public Items Items { get; } = new Items();

        /// <summary>No Outlook window is here; the folder only notes that it was asked to show.</summary>
        public void Display()
        {
            _displayed = true;
        }
    }
}
