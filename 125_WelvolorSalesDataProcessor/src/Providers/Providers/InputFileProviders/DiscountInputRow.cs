/*
 * A discount line read from an input file, carrying the amount, the discount and the source sheet
 * name. It is converted into a ParsedDiscount, and the InputFileInfo resolves its product and
 * pharmacy.
 */
using Welvolor.SalesDataProcessor.Domain;
using System;

namespace Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders
{
    public class DiscountInputRow : InputRow
    {
        public decimal Discount { get; set; }
        public int Amount { get; set; }
        public string SheetName { get; set; }

        public override string GetRawData()
        {
            // Semicolon-joined pharmacy fields, discount and date. Unlike the sales row, Date has
            // no short-date specifier here.
            return string.Format("{0};{1};{2};{3};{4};{5}", Pharmacy.PlaceCode, Pharmacy.PlaceName, Pharmacy.PlaceAddress, Pharmacy.PlaceCity, Discount, Date);
        }
        public override ParsedData ConvertToOutputFileRow(InputFileInfo fileInfo)
        {
            var row = new ParsedDiscount
            {
                Date = Date,
                PharmacyCode = Pharmacy.PlaceCode,
                Discount = Discount,
                Amount = Amount,
                ReportFile = fileInfo.ReportFile,
                SheetName = SheetName
            };

            fileInfo.SetProduct(row, this);

            // A row with no pharmacy gets PharmacyVdl 0 and never reaches SetVdl.
            if (Pharmacy.IsEmpty)
                row.PharmacyVdl = 0;
            else
                fileInfo.SetVdl(row, this, fileInfo.Converter.AllowTrimLeadingZeros);

            return row;
        }

        public override void Trim()
        {
            base.Trim();
            Pharmacy.Trim();
            SheetName = SheetName?.Trim();
        }
    }
}
