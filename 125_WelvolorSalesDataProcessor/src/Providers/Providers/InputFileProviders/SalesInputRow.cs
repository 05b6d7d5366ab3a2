/*
 * A sales line shared by the providers. Readers fill quantity, price, discount, the pharmacy and
 * nine free Info fields. ConvertToOutputFileRow copies these into a ParsedSales, then lets the
 * InputFileInfo resolve product and pharmacy. GetRawData gives a semicolon-joined text form, and
 * Clone builds a new row with the same values.
 */
using Welvolor.SalesDataProcessor.Domain;
using System;

namespace Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders
{
    public class SalesInputRow : InputRow
    {
        public int Quantity { get; set; }
        public decimal? Price { get; set; }
        public decimal? Discount { get; set; }
        public DistributorBranch DistributorBranch { get; set; }
        public string Info1 { get; set; }
        public string Info2 { get; set; }
        public string Info3 { get; set; }
        public string Info4 { get; set; }
        public string Info5 { get; set; }
        public string Info6 { get; set; }
        public string Info7 { get; set; }
        public string Info8 { get; set; }
        public string Info9 { get; set; }
        public string Batch { get; set; }
        public DateTime? ExpiryDate { get; set; }

        /// <summary>
        /// The RABAT flag lives in Info2, so any provider writing Info2 also decides IsRabat.
        /// Setting false clears Info2 to null, whatever it held.
        /// </summary>
        public bool IsRabat
        {
            get { return Info2 == "RABAT"; }
            set { Info2 = value ? "RABAT" : null; }
        }

        public override void Trim()
        {
            base.Trim();
            // Product fields are trimmed by the base call, and pharmacy fields by Pharmacy.Trim.
            Pharmacy.Trim();
        }

        public override string GetRawData()
        {
            // Nine fields. A null Price prints as an empty field, and Date uses the short-date
            // pattern of the current culture.
            return string.Format("{0};{1};{2};{3};{4};{5};{6};{7};{8:d}", ProductCode, ProductName, Pharmacy.PlaceCode, Pharmacy.PlaceName, Pharmacy.PlaceAddress,
                Pharmacy.PlaceCity, Quantity, Price, Date);
        }

        public override ParsedData ConvertToOutputFileRow(InputFileInfo fileInfo)
        {
            // Ico comes from the pharmacy's PlaceIco; every other value maps one to one onto a
            // same-named property.
            var result = new ParsedSales
            {
                Date = Date,
                Units = Quantity,
                Price = Price,
                ReportFile = fileInfo.ReportFile,
                Discount = Discount,
                DistributorBranch = DistributorBranch,
                PlaceCode = Pharmacy.PlaceCode,
                ProductCode = ProductCode,
                Info1 = Info1,
                Info2 = Info2,
                Info3 = Info3,
                Info4 = Info4,
                Info5 = Info5,
                ExpiryDate = ExpiryDate,
                Batch = Batch,
                Info6 = Info6,
                Info7 = Info7,
                Info8 = Info8,
                Info9 = Info9,
                Ico = Pharmacy.PlaceIco,
            };

            // The branch's distributor is put on the pharmacy before SetProduct and SetVdl are
            // called with this row.
            if (result.DistributorBranch != null)
            {
                Pharmacy.Distributor = result.DistributorBranch.Distributor;
            }

            fileInfo.SetProduct(result, this);

            fileInfo.SetVdl(result, this, fileInfo.Converter.AllowTrimLeadingZeros);

            return result;
        }

        /// <summary>
        /// Copies every property of this row into a new instance.
        /// </summary>
        public SalesInputRow Clone()
        {
            return new SalesInputRow
            {
                ProductCode = ProductCode,
                ProductName = ProductName,
                Date = Date,
                Pharmacy = Pharmacy,
                Quantity = Quantity,
                Price = Price,
                Discount = Discount,
                DistributorBranch = DistributorBranch,
                Info1 = Info1,
                Info2 = Info2,
                Info3 = Info3,
                Info4 = Info4,
                Info5 = Info5,
                Info6 = Info6,
                Info7 = Info7,
                Info8 = Info8,
                Info9 = Info9,
                ExpiryDate = ExpiryDate,
                Batch = Batch
            };
        }
    }
}
