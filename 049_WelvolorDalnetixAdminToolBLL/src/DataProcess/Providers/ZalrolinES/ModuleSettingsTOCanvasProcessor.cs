/*
 * Validates and converts a spreadsheet of module settings whose rows hold canvas limits, promoted
 * and free products, and transfer-order templates. Initialize must run first, because it loads the
 * name-to-id lookups for periods, products and templates that both ValidateStructure and
 * TransformData read. ValidateStructure checks every column at a fixed position. TransformData
 * turns period, product and template names into their ids. Convert wraps each non-empty row as a
 * pending ExportRecord whose data is an XML item element with one attribute per cell.
 */
using Welvolor.Dalnetix.AdminTool.BLL.TransferOrders;
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using Welvolor.Dalnetix.AdminTool.VO.TransferOrders;
using Welvolor.SalesDataProcessor.Providers.Utils;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using Syncfusion.XlsIO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.ZalrolinES
{
    public class ModuleSettingsTOCanvasProcessor : BaseModuleSettingsProcessor
    {
        public const string Name = "Name";
        public const string Id = "Id";
        public const string PeriodId = "Period Id";
        public const string MinValorRealNeto = "Min Valor Real Neto";
        public const string MinBruto = "Min Bruto";
        public const string MinProfitability = "Min Profitability";
        public const string MinAmountOfPromoted = "Min Amount Of Promoted";
        public const string MaxAmountOfFree = "Max Amount Of Free";
        public const string MinAmountOfFree = "Min Amount Of Free";
        public const string MaxTotalFidel = "Max Total Fidel";
        public const string MaxPercentageFidel = "Max Percentage Fidel";
        public const string MaxPercentageByLine = "Max Percentage By Line";
        public const string IsMulti = "Is Multi";
        public const string IsExclusive = "Is Exclusive";
        public const string IsFromVirtualWarehouse = "Is From Virtual Warehouse";

        private const int PromoProductMaxCount = 6;
        private const string PromoProduct = "Promo Product {0}";
        private const int FreeProductMaxCount = 15;
        private const string FreeProduct = "Free Product {0}";
        private const string FreeProductExactAmount = "Free Product {0} Exact Amount";
        private const int ToTemplateMaxCount = 10;
        private const string ToTemplate = "To Template {0}";

        /// <summary>
        /// Name-to-id lookups filled by Initialize and keyed by the exact text a spreadsheet cell
        /// holds.
        /// </summary>
        private Dictionary<string, Guid> PeriodValues;
        private List<string> MinProfitabilityValues;
        private Dictionary<string, Guid> ProductValues;
        private Dictionary<string, Guid> TransferOrdersValues;

        public override void Initialize(ProcessFile file)
        {
            base.Initialize(file);
            // Period names map to ids through a stored procedure call.
            PeriodValues = ListIdAndNames<string, Guid>("proc_T3800_PERIOD_list_with_TYPE", "NAME_3800", "ID_3800", CommandType.StoredProcedure);
            MinProfitabilityValues = new List<string> { "1 V E R D E", "2 T U R Q U E S A", "3 L I M A", "4 A N I L", "5 C E L E S T E", "6 N A R A N J A", "7 M A R R O N", "8 R O J O" };
            // ToDictionary throws if two products share a name. The following Add throws if a
            // product already has an empty name; it maps a blank cell to Guid.Empty so blank cells
            // pass validation and lookup.
            ProductValues = ProductBO.listNameAndID().ToDictionary(x => x.ProductName, x => x.Id);
            ProductValues.Add("", Guid.Empty);
            // The same rule holds for templates: a repeated template name or an existing empty
            // name makes Initialize throw.
            TransferOrdersValues = TransferOrdersBO.Instance.ListTemplateCmbValues(false).ToDictionary(x => x.Name, x => x.Id);
            TransferOrdersValues.Add("", Guid.Empty);
        }

        public override ExportRecord Convert(object record)
        {
            var row = (Dictionary<string, object>)record;

            // A row whose cells are all null yields null instead of a record.
            if (row.Values.All(x => x == null))
            {
                return null;
            }

            return new ExportRecord
            {
                ProcessFileId = LocalFileId,
                Status = RecordStatus.Pending,
                ExternalId = row["id"].ToString(),
                Data = new XDocument(new XElement("item", row.Select(x => new XAttribute(x.Key, x.Value ?? ""))))
            };
        }

        /// <summary>
        /// Null stays null, product and template names become ids, the period name becomes its id,
        /// and any other column passes through unchanged. The lookups use the indexer, so a name
        /// missing from its map throws KeyNotFoundException; ValidateStructure checks the same
        /// maps.
        /// </summary>
        protected override object TransformData(string columnName, object o)
        {
            if (o == null)
            {
                return null;
            }

            // Each loop formats the numbered header and compares it with columnName, e.g. "Free
            // Product 3" matches on the third pass of the second loop. Exact-amount columns such
            // as "Free Product 3 Exact Amount" match none of the loops and fall through unchanged.
            for (int i = 1; i <= PromoProductMaxCount; i++)
            {
                if (String.Format(PromoProduct, i) == columnName)
                {
                    return ProductValues[o.ToString()];
                }
            }
            for (int i = 1; i <= FreeProductMaxCount; i++)
            {
                if (String.Format(FreeProduct, i) == columnName)
                {
                    return ProductValues[o.ToString()];
                }
            }
            for (int i = 1; i <= ToTemplateMaxCount; i++)
            {
                if (String.Format(ToTemplate, i) == columnName)
                {
                    return TransferOrdersValues[o.ToString()];
                }
            }
            if (columnName == PeriodId)
            {
                return PeriodValues[o.ToString()];
            }
            return o;
        }

        public override void ValidateStructure()
        {
            IWorksheet sheet = ExcelUtil.OpenSheet(LocalFile);

            // The order of the calls fixes the column positions: the fifteen named columns take 0
            // to 14, promo products 15 to 20, free products alternating with their exact amounts
            // 21 to 50, and templates 51 to 60.
            int c = 0;
            CheckColumn<string>(sheet, true, true, c++, Name);
            CheckColumn<int>(sheet, true, true, c++, Id);
            // The lambda accepts only names loaded into PeriodValues, so Initialize must have run
            // before this method.
            CheckColumn<string>(sheet, false, x => PeriodValues.Any(y => y.Key == x), c++, PeriodId);
            CheckColumn<decimal?>(sheet, false, c++, MinValorRealNeto);
            CheckColumn<decimal?>(sheet, false, c++, MinBruto);
            CheckColumn<string>(sheet, false, c++, MinProfitability);
            CheckColumn<int?>(sheet, false, c++, MinAmountOfPromoted);
            CheckColumn<int?>(sheet, false, c++, MaxAmountOfFree);
            CheckColumn<int?>(sheet, false, c++, MinAmountOfFree);
            CheckColumn<decimal?>(sheet, false, c++, MaxTotalFidel);
            CheckColumn<decimal?>(sheet, false, c++, MaxPercentageFidel);
            CheckColumn<decimal?>(sheet, false, c++, MaxPercentageByLine);
            CheckColumn<bool>(sheet, false, c++, IsMulti);
            CheckColumn<bool>(sheet, false, c++, IsExclusive);
            CheckColumn<bool>(sheet, false, c++, IsFromVirtualWarehouse);
            for (int i = 1; i <= PromoProductMaxCount; i++)
            {
                CheckColumn<string>(sheet, false, x => ProductValues.Any(y => y.Key == x), c++, PromoProduct, i);
            }
            for (int i = 1; i <= FreeProductMaxCount; i++)
            {
                // Each free product is followed immediately by its exact amount, e.g. Free Product
                // 2 sits at column 23 and its amount at 24.
                CheckColumn<string>(sheet, false, x => ProductValues.Any(y => y.Key == x), c++, FreeProduct, i);
                CheckColumn<int?>(sheet, false, c++, FreeProductExactAmount, i);
            }
            for (int i = 1; i <= ToTemplateMaxCount; i++)
            {
                CheckColumn<string>(sheet, false, x => TransferOrdersValues.Any(y => y.Key == x), c++, ToTemplate, i);
            }

            // Called once, after every column has been checked.
            CheckIfError();
        }
    }
}
