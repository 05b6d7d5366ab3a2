using Syncfusion.DocIO.DLS;

namespace Dalnetix.Tools.Service;

public partial class ExportService
{
    /// <summary>
    /// Runs on the filled document after its fields are updated, before it is saved (FillTemplate,
    /// SyncfusionRenderer.Render). The other half of this partial class, which held the table
    /// processing, is not in the repository and nothing shows what it changed, so the tables are
    /// left as the merge and the replacements made them.
    /// </summary>
    internal static void ProcessValuesValuesInTables(WordDocument document)
    {
    }
}
