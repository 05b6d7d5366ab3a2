// Stand-in for Syncfusion.DocIO.FormatType and Syncfusion.DocIO.DLS.BreakType (Syncfusion Essential DocIO).
namespace Syncfusion.DocIO
{
    /// <summary>Documents are read and written as Word 2007+ (docx) packages whatever the type says.</summary>
    public enum FormatType
    {
        Automatic,
        Docx,
        Doc
    }
}

namespace Syncfusion.DocIO.DLS
{
    public enum BreakType
    {
        LineBreak
    }
}
