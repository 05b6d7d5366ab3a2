// Stand-in for the Outlook interop enumerations (Microsoft.Office.Interop.Outlook, not served): the
// values the callers name.
namespace Microsoft.Office.Interop.Outlook
{
    public enum OlItemType
    {
        olMailItem,
        olAppointmentItem,
    }

    public enum OlBodyFormat
    {
        olFormatPlain,
    }

    public enum OlImportance
    {
        olImportanceNormal = 1,
    }

    public enum OlSaveAsType
    {
        olMSGUnicode,
    }

    public enum OlDefaultFolders
    {
        olFolderCalendar,
    }
}
