/*
 * Reads an Excel sales sheet into a DataTable, requires a fixed set of column headers, and turns
 * each data row into a SalesInputRow by matching cells on column name. Representative ids and
 * names go into Info1 to Info4, and the pharmacy is described by its name, GeoUnit and Zone. The
 * pharmacy's place code is generated from those fields once every column of the row has been read.
 * Rows are yielded lazily, one per DataTable row.
 */
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Welvolor.SalesDataProcessor.Providers.Utils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;

namespace Welvolor.SalesDataProcessor.Providers.Providers.IR
{
    public class Obrobex : InputFileConverterProvider
    {
        public Obrobex()
        {
            ProcessAsReader = false;
        }

        /// <summary>
        /// As an iterator, the whole body only runs when the caller starts enumerating, including
        /// reading the workbook and checking the columns.
        /// </summary>
        public override IEnumerable<SalesInputRow> ReadSales(InputFileInfo fileInfo)
        {
            var dt = ExcelUtil.Read(fileInfo.DownloadPath);

            CheckRequiredColumns(dt, null,
                ["Date", "Pharmacy_Name", "Product_Name", "Med_ Rep ID", "Med_ Rep Name", "Pharma_Rep ID", "Pharma_Rep name", "GeoUnit", "Zone", "Qty"]);

            foreach (DataRow row in dt.Rows)
            {
                SalesInputRow salesInputRow = new SalesInputRow();
                foreach (DataColumn column in dt.Columns)
                {
                    // Empty cells are skipped, so the property keeps whatever value the new row
                    // gave it. A missing Qty therefore leaves quantity at 0.
                    if (row[column] == DBNull.Value)
                        continue;

                    switch (column.ColumnName)
                    {
                        case "Date":
                            salesInputRow.Date = ConvertCzechDate(row[column]);
                            break;
                        case "Pharmacy_Name":
                            salesInputRow.Pharmacy.PlaceName = (string)row[column];
                            break;
                        case "Product_Name":
                            salesInputRow.ProductName = (string)row[column];
                            break;
                        case "Qty":
                            // A cell whose text is empty counts as zero units.
                            if (row[column].ToString() == string.Empty)
                            {
                                salesInputRow.Quantity = 0;
                                break;
                            }
                            try
                            {
                                salesInputRow.Quantity = ConvertToInt(row[column]);
                            }
                            catch (FormatException)
                            {
                                // When ConvertToInt rejects the cell, the raw text is kept in
                                // Info5, parsed as a double and truncated toward zero, so '12.7'
                                // gives 12. If double.Parse also rejects the text, its
                                // FormatException escapes.
                                salesInputRow.Info5 = row[column].ToString();
                                salesInputRow.Quantity = (int)double.Parse(salesInputRow.Info5);
                            }
                            break;
                        case "GeoUnit":
                            salesInputRow.Pharmacy.PlaceCity = (string)row[column];
                            break;
                        case "Zone":
                            salesInputRow.Pharmacy.PlaceAddress = (string)row[column];
                            break;
                        case "Med_ Rep ID":
                            salesInputRow.Info1 = (string)row[column];
                            break;
                        case "Med_ Rep Name":
                            salesInputRow.Info2 = (string)row[column];
                            break;
                        case "Pharma_Rep ID":
                            salesInputRow.Info3 = (string)row[column];
                            break;
                        case "Pharma_Rep name":
                            salesInputRow.Info4 = (string)row[column];
                            break;
                        default:
                            break;
                    }
                }

                // The code is generated only after all columns are read, so it reflects this row's
                // name, city and zone.
                salesInputRow.Pharmacy.PlaceCode = salesInputRow.Pharmacy.GenerateUniquePlaceCode();

                yield return salesInputRow;
            }
        }
    }
}
