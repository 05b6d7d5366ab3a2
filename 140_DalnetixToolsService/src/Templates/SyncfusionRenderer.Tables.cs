using Syncfusion.DocIO.DLS;

namespace Dalnetix.Tools.Service.Templates
{
    public partial class SyncfusionRenderer
    {
        /// <summary>
        /// The same table step as ExportService.FillTemplate runs.
        /// </summary>
        private static void ProcessValuesValuesInTables(WordDocument document)
        {
            ExportService.ProcessValuesValuesInTables(document);
        }
    }
}
