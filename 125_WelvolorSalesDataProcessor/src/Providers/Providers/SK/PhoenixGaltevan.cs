/*
 * Converts Phoenix sales records from a data reader into SalesInputRows, one per record. The
 * product name is built from two columns, and the place code is taken from PZS. Institutions are
 * resolved from that place code alone through SlovakCodeMapper. Each row's date is checked against
 * the report's sale period.
 */
using System;
using System.Data.Common;
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Welvolor.SalesDataProcessor.Service.Providers.Providers.SK;

namespace Welvolor.SalesDataProcessor.Providers.Providers.SK
{
    public class PhoenixGaltevan : InputFileConverterProvider
    {
        public override void CheckLine(InputFileInfo fileInfo, SalesInputRow row)
        {
            this.IsDateValid(fileInfo.ReportFile, row.Date);
            base.CheckLine(fileInfo, row);
        }

        public override InputRow ReadNextLine(DbDataReader reader)
        {
            var row = new SalesInputRow();
            // Every column is visited in order; DBNull values are skipped and unknown names are
            // ignored, so a record with no known columns still yields an empty row.
            for (int i = 0; i < reader.FieldCount; i++)
            {
                var value = reader.GetValue(i);
                if (value == DBNull.Value)
                {
                    continue;
                }

                switch (reader.GetName(i))
                {
                    case "ADC": // "registrační číslo" current workaround
                    case "SUKL":
                        // Whichever of ADC or SUKL comes first with a non-blank value wins; later
                        // ones are ignored.
                        if (!string.IsNullOrWhiteSpace(row.ProductCode)) continue;
                        row.ProductCode = (string)value;
                        continue;
                    // NAZ and DOP combine into "NAZ DOP" whatever their column order, because NAZ
                    // is put in front of an existing name and DOP after it. For example, NAZ "Abc"
                    // and DOP "10 mg" give "Abc 10 mg". An empty-string name is replaced rather
                    // than joined, so no stray space appears.
                    case "NAZ":
                        if (row.ProductName == null)
                        {
                            row.ProductName = (string)value;
                            continue;
                        }

                        if (row.ProductName != string.Empty)
                        {
                            row.ProductName = $"{value} {row.ProductName}";
                            continue;
                        }

                        row.ProductName = (string)value;
                        continue;
                    case "DOP":
                        if (row.ProductName == null)
                        {
                            row.ProductName = (string)value;
                            continue;
                        }

                        if (row.ProductName != string.Empty)
                        {
                            row.ProductName = row.ProductName + " " + (string)value;
                            continue;
                        }

                        row.ProductName = (string)value;
                        continue;
                    case "POCET":
                        // The value must be a boxed double, otherwise the cast throws; a
                        // fractional count is truncated toward zero.
                        row.Quantity = (int)(double)value;
                        continue;
                    case "DATUM":
                        // Native date values are used as they are; any other value must be a
                        // string and goes through ConvertCzechDate.
                        row.Date = value is DateTime ? (DateTime) value : ConvertCzechDate((string) value);
                        continue;
                    case "FIRMA":
                        row.Pharmacy.PlaceName = (string)value;
                        continue;
                    case "ULICA":
                        row.Pharmacy.PlaceAddress = (string)value;
                        continue;
                    case "MESTO":
                        row.Pharmacy.PlaceCity = (string)value;
                        continue;
                    case "PSC":
                        row.Pharmacy.PlacePostalCode = (string)value;
                        continue;
                    case "ICO":
                        row.Pharmacy.PlaceIco = (string)value;
                        continue;
                    case "PZS":
                        row.Pharmacy.PlaceCode = (string)value;
                        continue;
                }
            }

            return row;
        }

        /// <summary>
        /// Only the place code taken from PZS drives the lookup; the file type and date are not
        /// used.
        /// </summary>
        protected override Guid? GetMappedInstitutionId(TypeOfFile fileType, PharmacyConversion pharmacy, DateTime date)
        {
            return SlovakCodeMapper.GetInstitutionId(pharmacy.PlaceCode);
        }
    }
}
