using System;
using System.IO;
using Dalnetix.TOrder.Service.Contract.Dto;
using Syncfusion.XlsIO;

namespace Dalnetix.TOrder.Export.Custom.Provider.ExcelExporters
{
    /// <summary>
    /// Writes a transfer order into a copy of an Excel template for the supplier: the order header
    /// into the first rows and one row per item below the last row the template uses.
    /// </summary>
    public class ZalrolinTOExcelExporter
    {
        /// <summary>
        /// Folder the filled workbooks are written to; the temporary folder when not set.
        /// </summary>
        public string OutputFolder { get; set; }

        /// <summary>
        /// Fills the template at templatePath with the order and returns the path of the written
        /// workbook, named after the order number.
        /// </summary>
        public string Export(TransferOrderDto order, string templatePath)
        {
            using var engine = new ExcelEngine();
            IWorkbook workbook;
            using (var template = File.OpenRead(templatePath))
            {
                workbook = engine.Excel.Workbooks.Open(template);
            }

            var sheet = workbook.Worksheets[0];
            sheet[1, 2].Text = order.OrderNumber;
            sheet[2, 2].DateTime = order.Date;
            sheet[3, 2].Text = order.Institution?.Name;
            sheet[4, 2].Text = order.DistribInstCode;

            var row = Math.Max(sheet.UsedRange.LastRow, 5) + 1;
            foreach (var item in order.Items)
            {
                sheet[row, 1].Text = item.Product.Sukl;
                sheet[row, 2].Text = item.Product.Name;
                sheet[row, 3].Number = (double)item.Amount;
                sheet[row, 4].Number = (double)item.FreePieces;
                row++;
            }

            var path = Path.Combine(string.IsNullOrEmpty(OutputFolder) ? Path.GetTempPath() : OutputFolder,
                $"{order.OrderNumber ?? order.Id.ToString()}_{DateTime.Now:yyyyMMddHHmmss}.xlsx");
            workbook.SaveAs(path);
            workbook.Close();
            return path;
        }
    }
}
