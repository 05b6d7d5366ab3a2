/*
 * Fills a spreadsheet template with data from a BaseDalnetixDataAdapter and writes the exported
 * workbook bytes to the given stream. Scalar placeholders are replaced first, then each grid
 * marker is expanded from a list of row dictionaries, and the finance-bonus table is expanded only
 * when both its marker and its data exist.
 */
using Welvolor.Templates;

using Dalnetix.Tools.Service.Contract;
using Dalnetix.Templates;
using Spring.Util;

namespace Dalnetix.GrossToNet.Notification
{
    public class ExcelRenderer : IRender
    {
        public void Render(ITemplate template, IDataAdapter data, System.IO.Stream stream)
        {
            // Only BaseDalnetixDataAdapter is supported; any other adapter fails the argument
            // check.
            var tmpData = data as BaseDalnetixDataAdapter;
            AssertUtils.ArgumentNotNull(tmpData, "Data adapter");
            tmpData.PrepareData();
            IExcelWorkbook excel = ExcelHelper.Open();

            // The template payload must be the raw workbook bytes; any other Data type fails the
            // cast.
            excel.Load((byte[])template.Data);

            excel.ReplacePlaceholders(tmpData.DataContext.OutputData);
            // Products and DistributorInstitutions are required keys: a missing key or a value
            // that is not a list of dictionaries throws here.
            excel.ReplaceItemPlaceholders((System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>>)tmpData.DataContext.OutputData["Products"], "[GRID_START_ITEMS]");
            excel.ReplaceItemPlaceholders((System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>>)tmpData.DataContext.OutputData["DistributorInstitutions"], "[GRID_START_DIST_INST]");

            // BulkActivity is optional, so its grid is only expanded when the key is present.
            if (tmpData.DataContext.OutputData.ContainsKey("BulkActivity"))
            {
                excel.ReplaceItemPlaceholders((System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>>)tmpData.DataContext.OutputData["BulkActivity"], "[GRID_START_BULK_ACTIVITY]");
            }

            if (excel.FindText("[GRID_START_FB_BY_ZC]") != null && tmpData.DataContext.OutputData.ContainsKey("FinBonusProVyhodnoceni"))
            {
                var dataTable = tmpData.DataContext.OutputData["FinBonusProVyhodnoceni"] as System.Data.DataTable;
                excel.ReplaceItemPlaceholdersByDataTable(dataTable, "[GRID_START_FB_BY_ZC]");
            }

            // The export happens after all replacements, and the whole byte array is written at
            // the stream's current position.
            var data2 = excel.Export();
            stream.Write(data2, 0, data2.Length);

        }
    }
}
