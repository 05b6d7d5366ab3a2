/*
 * Builds a one-sheet Excel workbook with Syncfusion XlsIO listing, for the given order Ids, each
 * product line that carries a voucher together with its delivery records, and saves it to a
 * timestamped .xlsx file. Export loads each order, then its product values, then the active
 * delivery records matching those values, and writes one row per delivery, or one row with the
 * delivery columns blank when a voucher has none. It returns the saved file's path, or null when
 * no Ids are given or no row is written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dalnetix.Core.Dao;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.TOrder.Dao.Contract.Domain;
using TelsaVio.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Objects.TransferOrders;
using welvolor.dalnetix.Core.Values.TransferOrder;
using Syncfusion.XlsIO;

namespace welvolor.dalnetix.Client.Win.App.Forms.TransferOrders
{
    public class VoucherHistoryExporter
    {
        /// <summary>
        /// Resolved once in the constructor and reused for every order's delivery query.
        /// </summary>
        private readonly IHibernateDaoSupportImpl _dao;

        public VoucherHistoryExporter()
        {
            _dao = Locator.Get<IHibernateDaoSupportImpl>("HibernateDaoSupportImpl");
        }

        public string Export(List<Guid> orderIds)
        {
            if (orderIds == null || !orderIds.Any())
            {
                return null;
            }

            using (var workbook = new ExcelEngine())
            {
                var excel = workbook.Excel;
                var book = excel.Workbooks.Create(new[] {"Trazabilidad 148"});
                var sheet = book.Worksheets[0];
                // Headers sit in row 4 and data starts at row 5; the counter also tells afterwards
                // whether anything was written.
                var row = 5;
                sheet["D1"].Text = "TRAZABILIDAD";
                sheet["A4"].Text = "Date of fedicom order";
                sheet["B4"].Text = "Time of fedicom order";
                sheet["C4"].Text = "Sofware of pharmacy";
                sheet["D4"].Text = "ARTICULO";
                sheet["E4"].Text = "DESCRIPCION";
                sheet["F4"].Text = "LOTE";
                sheet["G4"].Text = "FECHA";
                sheet["H4"].Text = "TIPO";
                sheet["I4"].Text = "CONCEPTO";
                sheet["J4"].Text = "DESCRIPCION";
                sheet["K4"].Text = "DEVOLUCION";
                sheet["L4"].Text = "PROCEDENCIA";
                sheet["M4"].Text = "MOTIVO";
                sheet["N4"].Text = "ALBORIGEN";
                sheet["O4"].Text = "PEDIDO";
                sheet["P4"].Text = "ALBARAN";
                sheet["Q4"].Text = "DESTINATARIO";
                sheet["R4"].Text = "POBLACION";
                sheet["S4"].Text = "DP";
                sheet["T4"].Text = "NIF";
                sheet["U4"].Text = "CANTIDAD";
                sheet["V4"].Text = "Numero de Vale send by fedicom v3 or other path";
                foreach (var oid in orderIds)
                {
                    var order = new TOtemplateInstanceBO(new TOtemplateInstanceVO(oid));
                   // An order that fails to load is skipped without stopping the export.
                   if (!order.EnsureLoaded(false, true, true))
                   {
                       continue;
                   }
                   // Product values are fetched for the order's own date, and the returned list
                   // replaces the order's TOvaluesProducts.
                   order.TOvaluesProducts = TOValueBO.GetProductItemsWithValuesForTOinstance(order.Values
                       , order.Values.Date, false,0, null);
                   // Only product lines with a non-empty Voucher become rows.
                   var vouchers = order.TOvaluesProducts.Where(p => !string.IsNullOrEmpty(p.Voucher)).ToList();
                   if(!vouchers.Any())
                   {
                       continue;
                   }
                   var valueIds = vouchers.Select(v => v.Id).ToList();
                   // One query per order: delivery records are matched to the voucher lines by Id
                   // here, then split per voucher below.
                   var details = _dao.GetActive<ToValueDelivery>().Where(d => valueIds.Contains(d.Id)).ToList();
                   foreach (var voucher in vouchers)
                   {
                       var vdetails = details.Where(d => d.Id == voucher.Id).ToList();
                       // A voucher without deliveries still gets one row, because the null
                       // placeholder makes the inner loop run once with the delivery columns left
                       // empty. Example: two vouchers with 3 and 0 deliveries give 4 rows.
                       if (!vdetails.Any())
                       {
                           vdetails.Add(null);
                       }
                       foreach(var vdetail in vdetails)
                       {
                            // Indexes are 1-based, so column 1 is A; the order's date and its time
                            // go into separate cells.
                            sheet[row, 1].DateTime = order.Values.Date.Date;
                            sheet[row, 2].Text = order.Values.Date.ToString("HH:mm");
                            sheet[row, 3].Text = order.Values.Imported_PharmacySoftware;
                            sheet[row, 4].Text=voucher.Product.SAP;
                            sheet[row, 5].Text=voucher.Product.ProductName;
                            if (vdetail != null)
                            {
                                sheet[row, 7].DateTime=vdetail.Date;
                                sheet[row, 8].Text="SALIDA";
                                sheet[row, 11].Text=vdetail.ReturnNumber;
                                sheet[row, 12].Text = vdetail.OriginName;
                                sheet[row, 13].Text=vdetail.Reason;
                                sheet[row, 14].Text=vdetail.Alborigen;
                            }
                            sheet[row, 17].Text=order.Values.InstitutionName;
                            sheet[row,18].Text=order.Values.Institution.Address.City;
                            sheet[row, 19].Text=order.Values.Institution.Address.Zip;
                            sheet[row, 20].Text = order.Values.Institution.Ico;
                            // Cast to double because XlsIO number cells take doubles, keeping the
                            // quantity numeric in the sheet.
                            sheet[row, 21].Number=(double)voucher.Value;
                            sheet[row, 22].Text=voucher.Voucher;
                            row++;
                       }
                   }
                }
                // Still 5 means no order produced a row, so no file is created.
                if(row==5)
                {
                    return null;
                }

                // Autofits columns A through U once all rows are written.
                for (var i = 1; i < 22; i++)
                {
                    sheet.AutofitColumn(i);
                }

                // The title is written after autofit, so its text does not widen column G.
                sheet["G2"].Text = $"TRAZABILIDAD ZALROLIN {System.DateTime.Today:dd/MM/yyyy}";
                sheet["G2"].CellStyle.Font.Size = 18;
                string fileName = GetExportFilename();
                // The stream is disposed when the enclosing workbook using block ends, after
                // SaveAs has run.
                using var fileStream = File.OpenWrite(fileName);
                book.Version = ExcelVersion.Xlsx;
                book.SaveAs(fileStream);
                return fileName;
            }
        }

        private static string GetExportFilename()
        {
            // A null folder raises IOException, which Export does not catch, so no file is saved
            // and the exception reaches the caller.
            var folder = CommonGuiServices.getEncryptedDirectory();
            if (folder == null)
            {
                throw new IOException("Can't get export directory");
            }
            // The name carries the current time down to hundredths of a second, keeping successive
            // exports apart.
            var filename = $"TRAZABILIDAD-{System.DateTime.Now:ddMMyyyyHHmmssff}.xlsx";
            var fileWithPath = Path.Combine(folder, filename);
            return fileWithPath;
        }
    }
}
