// Stand-in for Outlook's NameSpace (Microsoft.Office.Interop.Outlook, not served): the mailbox's
// folders.
namespace Microsoft.Office.Interop.Outlook
{
    public class NameSpace
    {
        private readonly Application _application;
        private readonly string _type;

        internal NameSpace(Application application, string type)
        {
            _application = application;
            _type = type;
        }

        public MAPIFolder GetDefaultFolder(OlDefaultFolders folderType)
        {
            return _application.GetDefaultFolder(folderType);
        }

        /// <summary>A folder for the shared calendar or folder at <paramref name="path"/>; it keeps the path.</summary>
        public MAPIFolder OpenSharedFolder(string path)
        {
            return new MAPIFolder(path);
        }
    }
}
