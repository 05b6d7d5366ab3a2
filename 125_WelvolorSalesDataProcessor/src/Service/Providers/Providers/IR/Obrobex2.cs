/*
 * Reads an Irish workbook that has two sheets, "Sales MedicalRep" and "Sales PharmaRep". Each
 * sheet is loaded as a DataTable, and the two are parsed the same way. Only the field that takes
 * the rep name differs: Info2 for the medical sheet and Info4 for the pharma sheet. Place and
 * product codes are generated from the parsed names, because the sheets carry none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syncfusion.XlsIO;
using Welvolor.SalesDataProcessor.Providers.Providers;
using Welvolor.SalesDataProcessor.Providers.Utils;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using System.Data;
using System.IO;
using Welvolor.SalesDataProcessor.Providers;

namespace Welvolor.SalesDataProcessor.Service.Providers.Providers.IR
{
    public class Obrobex2: InputFileConverterProvider
    {
        public Obrobex2()
        {
            ProcessAsReader = false;
        }

        public override IEnumerable<SalesInputRow> ReadSales(InputFileInfo fileInfo)
        {
            // The engine and stream are disposed when the method returns. This works because both
            // sheets are already copied into DataTables, and ParseTable reads only those tables.
            using var excel = new ExcelEngine();
            using var stream = File.OpenRead(fileInfo.DownloadPath);

            var workbook = excel.Excel.Workbooks.Open(stream);

            var dtMedical = ExcelUtil.Read(workbook.Worksheets["Sales MedicalRep"]);
            var dtPharma= ExcelUtil.Read(workbook.Worksheets["Sales PharmaRep"]);

            // Union also removes rows that are equal under SalesInputRow's equality, so duplicates
            // across or within the sheets are dropped.
            return ParseTable(dtMedical,
                    (parsed,rep) => { parsed.Info2 = rep; })
                .Union(ParseTable(dtPharma,
                    (parsed,rep) => { parsed.Info4 = rep; }));
        }

        /// <summary>
        /// repNameAction decides where the "MRs" value goes, which lets one parser serve both
        /// sheets.
        /// </summary>
        private IEnumerable<SalesInputRow> ParseTable(DataTable dt, Action<SalesInputRow,string> repNameAction)
        {
            foreach (DataRow dr in dt.Rows)
            {
                var parsed = new SalesInputRow();
                foreach (DataColumn colId in dt.Columns)
                {
                    if (dr[colId] == DBNull.Value)
                    {
                        continue;
                    }
                    string name = colId.ColumnName;
                    switch (name)
                    {
                        case "Geo Unit":
                            // The geo unit is used as both the place name and the city.
                            parsed.Pharmacy.PlaceName = parsed.Pharmacy.PlaceCity = (string)dr[colId];
                            break;
                        case "Period":
                            // A value in the form "Month YYYY-MM" loses its "Month " prefix and is
                            // split on the hyphen into year and month. The date is then set to the
                            // first day of that month. Any other format throws here.
                            var spl = ((string)dr[colId]).Replace("Month ", string.Empty).Split('-');
                            parsed.Date = new DateTime(int.Parse(spl[0]), int.Parse(spl[1]), 1);
                            break;
                        case "Product Group":
                            parsed.ProductName =  (string)dr[colId];
                            break;
                        case "ACT(Box)":
                            parsed.Quantity = ConvertToInt(dr[colId]);
                            break;
                        case "MRs":
                            repNameAction(parsed,(string)dr[colId]);
                            break;
                        // Moves on to the next column, just as break would.
                        default:
                        continue;
                    }
                   
                }
                // Rows with zero quantity are dropped before codes are generated, so codes are
                // only built for rows that are returned.
                if (parsed.Quantity != 0)
                {
                    parsed.Pharmacy.PlaceCode = parsed.Pharmacy.GenerateUniquePlaceCode();
                    parsed.ProductCode = parsed.GenerateUniqueProductCode();
                    yield return parsed;
                }
            }
        }
    }
}
