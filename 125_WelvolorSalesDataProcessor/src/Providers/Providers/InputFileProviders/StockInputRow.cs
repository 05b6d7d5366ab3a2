/*
 * A stock line for a distributor branch, holding to-market, in-market, out-market and stock counts
 * plus batch and expiry. It is converted into a ParsedStock.
 */
using Welvolor.SalesDataProcessor.Domain;
using System;

namespace Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders
{
    public class StockInputRow : InputRow
    {
        public string DistributorBranchCode { get; set; }

        public DistributorBranch DistributorBranch { get; set; }

        public int? ToMarket { get; set; }
        public int? InMarket { get; set; }
        public int? OutMarket { get; set; }
        public int? Stock { get; set; }
        public DateTime ExpiryDate { get; set; }
        public string Batch { get; set; }

        public override string GetRawData()
        {
            // Date and ExpiryDate use the short-date pattern, and null counts print as empty
            // fields.
            return $"{ProductCode};{ProductName};{ToMarket};{InMarket};{OutMarket};{Stock};{Date:d};{Batch};{ExpiryDate:d}";
        }

        public override ParsedData ConvertToOutputFileRow(InputFileInfo fileInfo)
        {
            // ExpiryDate cannot be null on this row, so DateTime.MinValue, its default when no
            // reader set it, stands for no expiry and becomes null in the output.
            var row = new ParsedStock
            {
                Date = Date,
                OutMarket = OutMarket,
                ToMarket = ToMarket,
                InMarket = InMarket,
                Stock = Stock,
                ReportFile = fileInfo.ReportFile,
                DistributorBranch = DistributorBranch,
                ExpiryDate = ExpiryDate == DateTime.MinValue ? null : ExpiryDate,
                Batch = Batch,
            };

            fileInfo.SetProduct(row, this);

            // The institution lookup only happens when the row names a pharmacy.
            if (!this.Pharmacy.IsEmpty)
                fileInfo.SetInstitutionId(row, this);

            return row;
        }

        public override void Trim()
        {
            base.Trim();

            Batch = Batch?.Trim();
        }
    }
}
