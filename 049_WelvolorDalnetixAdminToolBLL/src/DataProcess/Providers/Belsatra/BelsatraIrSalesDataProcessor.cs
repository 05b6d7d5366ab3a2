/*
 * Imports sales plan quantities from three fixed worksheets of an Excel file and emits one XML
 * insert record per row. The constructor loads all lookups up front: monthly periods, product
 * groups keyed by lowercase name, institutions grouped by zip, and sales plan types keyed by
 * display name. ValidateStructure checks each sheet's columns against those lookups. Read then
 * streams rows sheet by sheet through ReadSheet, which resolves each row to ids. Convert turns
 * each resolved record into an ExportRecord.
 */
using welvolor.salesDataProcessor.providers.Message;
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using Welvolor.SalesDataProcessor.Providers.Utils;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.Finance;
using TelsaVio.Core.Values;
using Syncfusion.XlsIO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using TypeVO = TelsaVio.Core.Values.TypeVO;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Belsatra
{
    /// <summary>
    /// Holds one worksheet row after every text value has been resolved to an id; Amount is the
    /// quantity rounded to a whole number.
    /// </summary>
    [Serializable]
    public class BelsatraIrImportSP
    {
        public Guid Id { get; set; }

        public string Currency { get; set; }

        public int Amount { get; set; }

        public Guid PeriodId { get; set; }

        public Guid ProductGroupId { get; set; }

        public Guid InstitutionId { get; set; }

        public Guid TypeId { get; set; }
    }

    public class BelsatraIrSalesDataProcessor : BaseFileInputProvider
    {
        private const string Brand = "Brand";

        private const string CustomerName = "CustomerName";

        private const string Year = "Year";

        private const string Month = "Month";

        private const string CustomerCode = "CustomerCode";

        private const string ProductGroup = "ProductGroup";

        private const string Qty = "qty";

        /// <summary>
        /// Each name is both a sheet to open and a key into SalesPlanTypes in ReadSheet, so a name
        /// with no matching type display name throws KeyNotFoundException there.
        /// </summary>
        private readonly string[] _sheetNames = new[]
        {
            "Normal",
            "Festival",
            "Priority"
        };
        
        public BelsatraIrSalesDataProcessor()
        {
            // Only periods whose type key is MONTH are kept, so ReadSheet matches a row to the
            // month that contains its date.
            Periods = PeriodBO.listPeriods().Where(p => p.PeriodType.TypeKey == "MONTH").ToList();
            // Names are lowercased for case-insensitive lookup; two groups differing only in case
            // would make ToDictionary throw at construction.
            ProductGroups = ProductGroupBO.List().ToDictionary(k => k.Name.ToLower(), v => v);
            // Institutions whose zip is empty after trimming spaces and dashes are dropped; the
            // rest are keyed by Zip exactly as stored.
            var institutions = InstitutionBO.SearchAT("", "", "", null, null, null, null, null)
                .Where(x => !string.IsNullOrEmpty(x.Address?.Zip?.Trim().Trim('-')));
            // A lookup allows several institutions per zip; ValidateSheet accepts a customer code
            // only when it maps to exactly one.
            Institutions = institutions.ToLookup(k => k.Address.Zip, v => (InstitutionVO)v);

            SalesPlanTypes = TelsaVio.Core.Objects.TypeBO.List(TypeVO.TypeGroup.SalesPlanType)
                .ToDictionary(k => k.DisplayName, v => v);
        }

        private List<PeriodVO> Periods { get; }

        private ILookup<string, InstitutionVO> Institutions { get; }

        private Dictionary<string, ProductGroupVO> ProductGroups { get; }

        private Dictionary<string, TypeVO> SalesPlanTypes { get; }

        public override void ValidateStructure()
        {
            foreach (var sheetName in _sheetNames)
            {
                ValidateSheet(ExcelUtil.OpenSheet(LocalFile, sheetName));
            }
        }

        /// <summary>
        /// Columns are checked by position, with i advancing once per check, so Qty ends up at
        /// index 6, the index ReadSheet reads it from.
        /// </summary>
        private void ValidateSheet(IWorksheet worksheet)
        {
            var i = 0;

            CheckColumn<string>(worksheet, false, i++, Brand);
            CheckColumn<string>(worksheet, false, i++, CustomerName);
            CheckColumn<int>(worksheet, true, year => year > 0, i++, Year);
            CheckColumn<int>(worksheet, true, month => month is >= 1 and <= 12, i++, Month);

            // An unknown code yields an empty group from the lookup, so Count is 0 and the check
            // fails rather than throwing.
            CheckColumn<string>(worksheet, true, posCode => Institutions[posCode].Count() == 1, i++, CustomerCode);
            CheckColumn<string>(worksheet, true, productGroup => ProductGroups.ContainsKey(productGroup.ToLower()),
                i++, ProductGroup);

            CheckColumnNumber(worksheet, true, i, Qty);
        }

        public override IEnumerable<object> Read()
        {
            foreach (var sheetName in _sheetNames)
            {
                foreach (var record in ReadSheet(ExcelUtil.Read(LocalFile, sheetName), sheetName))
                {
                    yield return record;
                }
            }
        }

        private IEnumerable<object> ReadSheet(DataTable sheet, string planName)
        {
            var spType = SalesPlanTypes[planName];
            foreach (DataRow row in sheet.Rows)
            {
                var impSp = new BelsatraIrImportSP();

                impSp.Id = Guid.NewGuid();
                // Day 15 gives a date inside the month, which the containing monthly period is
                // then found from.
                var date = new DateTime(int.Parse(row[Year].ToString()), int.Parse(row[Month].ToString()), 15);
                // First throws InvalidOperationException if no monthly period covers the date.
                impSp.PeriodId = Periods
                    .First(p => p.DateFrom <= date && p.DateTo >= date).Id;
                impSp.TypeId = spType.Id;

                impSp.ProductGroupId = ProductGroups[row[ProductGroup].ToString().ToLower()].Id;

                impSp.InstitutionId = Institutions[row[CustomerCode].ToString()].First().Id;
                // Commas become dots so both decimal separators parse under the invariant culture;
                // for example "12,5" becomes 12.5, and Math.Round rounds that midpoint to even,
                // giving 12.
                string QtyValue = row[6].ToString().Replace(",", ".");
                impSp.Amount = (int)Math.Round(decimal.Parse(QtyValue, CultureInfo.InvariantCulture));
                impSp.Currency = CurrencyBO.getPrimaryCurrencyForDate(date).Abbreviation;

                yield return impSp;
            }
        }

        public override ExportRecord Convert(object record)
        {
            // A record of any other type makes sp null, and the first property access throws
            // NullReferenceException.
            var sp = record as BelsatraIrImportSP;
            var document = new XDocument(
                new XElement("plan",
                    new XElement("Id", sp.Id),
                    new XElement("Currency", sp.Currency),
                    new XElement("Amount", sp.Amount),
                    new XElement("PeriodId", sp.PeriodId),
                    new XElement("ProductGroupId", sp.ProductGroupId),
                    new XElement("InstitutionId", sp.InstitutionId),
                    new XElement("TypeId", sp.TypeId)
                )
            );

            // The generated Id serves as DalnetixId and, as text, as ExternalId.
            return new ExportRecord
            {
                BeType = BeType.BE_NAOSIMPORT_SP,
                Data = document,
                Status = RecordStatus.Insert,
                DalnetixId = sp.Id,
                ProcessFileId = LocalFileId,
                ExternalId = sp.Id.ToString()
            };
        }

        public override void GatherData()
        {
        }
    }
}
