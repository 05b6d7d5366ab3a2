/*
 * Imports stock minimums per product and distributor from an Excel sheet, and builds a template
 * prefilled with current stock. Initialize must run first, because it caches the product and
 * distributor name-to-id maps that ValidateStructure and Read use. ValidateStructure checks
 * columns by position and type. Read turns each row into a WholeSalerStockMinVO, marked Update
 * when a stored record has the same product, distributor and validity dates, otherwise Create.
 * Convert wraps each record in an ExportRecord with audit fields, while ProvideData and
 * GetExcelColumns give the template's rows and column layout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Welvolor.Dalnetix.AdminTool.VO;
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using Welvolor.Dalnetix.AdminTool.VO.DistributorStock;
using Welvolor.SalesDataProcessor.Providers.Utils;
using Dalnetix.Core;
using BeTypes = Dalnetix.Common.Domain.BeTypes;
using Dalnetix.TOrder.Service.Contract;
using TelsaVio.Core.Objects;
using welvolor.dalnetix.Core.Objects;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers
{
    public class DistributorStockMinimumProvider : BaseFileInputProvider
    {
        /// <summary>
        /// Read matches sheet headers against these constants exactly and case-sensitively,
        /// including the spaces in "Valid From" and "Valid To".
        /// </summary>
        public const string Product = "Product";
        public const string ProductCode = "ProductCode";
        public const string Distributor = "Distributor";
        public const string Stock = "Stock";
        public const string Min = "Min";
        public const string AlertLevel = "AlertLevel";
        public const string From = "Valid From";
        public const string To = "Valid To";
        public const string MinToUnlock = "MinToUnlock";

        /// <summary>
        /// Both maps are keyed by name, and ToDictionary throws during Initialize if two products
        /// or two distributors share a name.
        /// </summary>
        private Dictionary<string, Guid> ProductValues;
        private Dictionary<string, Guid> DistributorValues;

        public override void Initialize(ProcessFile file)
        {
            base.Initialize(file);

            ProductValues = ProductBO.listNameAndID().ToDictionary(x => x.ProductName, x => x.Id);
            DistributorValues = DistributorBO.List().ToDictionary(x => x.Name, x => x.Id);
        }

        public override void ValidateStructure()
        {
            var v = ExcelUtil.OpenSheet(LocalFile);

            // c is the zero-based column index, and the bare c++ lines skip ProductCode and Stock.
            // The result is Product=0, Distributor=2, Min=4, AlertLevel=5, From=6 and To=7,
            // matching the order in GetExcelColumns.
            int c = 0;

            // Product names are found by a linear scan of the keys, distributor names by
            // ContainsKey. Both accept only exact matches.
            this.CheckColumn<string>(v, true, x => ProductValues.Any(y => y.Key == x), c++, Product);
            c++;
            this.CheckColumn<string>(v, true, x => DistributorValues.ContainsKey(x), c++, Distributor);
            c++;
            this.CheckColumn<int>(v, true, c++, Min);
            this.CheckColumn<int>(v, true, c++, AlertLevel);
            this.CheckColumn<DateTime>(v, true, c++, From);
            this.CheckColumn<DateTime>(v, true, c, To);

            CheckIfError();
        }

        public override IEnumerable<object> Read()
        {
            DataTable excelTable = ExcelUtil.Read(LocalFile);

            // All stored minimums are loaded once, and each row is matched against them in memory.
            var values = WholeSalerStockMinBO.ListAll();

            int rowNumber = 1;

            foreach (DataRow row in excelTable.Rows)
            {
                WholeSalerStockMinVO entity = new WholeSalerStockMinVO();

                foreach (DataColumn col in row.Table.Columns)
                {
                    // Headers not listed here, such as ProductCode and Stock, are ignored.
                    // MinToUnlock is parsed when the sheet has it, although GetExcelColumns does
                    // not emit that column.
                    switch (col.ColumnName)
                    {
                        case Product:
                            var pro = row[col].ToString();
                            // The indexer throws KeyNotFoundException for an unknown name. This
                            // relies on ValidateStructure having checked the names against the
                            // same dictionary.
                            entity.ProductId = ProductValues[row[col].ToString()];
                            break;
                        case Distributor:
                            string d = row[col].ToString();
                            entity.DistributorId = DistributorValues[row[col].ToString()];
                            break;
                        case Min:
                            // int.Parse uses the current culture and throws on empty or
                            // non-numeric text.
                            entity.Min = int.Parse(row[col].ToString());
                            break;
                        case AlertLevel:
                            entity.AlertLevel = int.Parse(row[col].ToString());
                            break;
                        case MinToUnlock:
                            entity.MinToUnlock = int.Parse(row[col].ToString());
                            break;
                        case From:
                            entity.ValidFrom = DateTime.Parse(row[col].ToString());
                            break;
                        case To:
                            entity.ValidTo = DateTime.Parse(row[col].ToString());
                            break;
                    }
                }

                int rn = rowNumber++;

                // A row matches a stored record only when both dates are equal and the product and
                // distributor ids agree. A stored record with a null Product or Distributor never
                // matches. Example: same product and distributor but a different Valid To yields a
                // new Create record rather than an update.
                var existingEntity = values.FirstOrDefault(x => x.ValidFrom == entity.ValidFrom && x.ValidTo == entity.ValidTo && x.Product?.Id == entity.ProductId && x.Distributor?.Id == entity.DistributorId);

                if (existingEntity != null)
                {
                    // Copying the stored id and creation audit fields turns the row into an update
                    // of that record.
                    entity.Id = existingEntity.Id;
                    entity.AddDate = existingEntity.CreatedDate;
                    entity.AddUser = existingEntity.CreatedUser;
                }

                yield return new RecordObject(entity, existingEntity == null ? RecordType.Create : RecordType.Update);
            }
        }

        /// <summary>
        /// The RecordType set in Read decides both the export status and whether creation audit
        /// fields are filled in.
        /// </summary>
        public override ExportRecord Convert(object record)
        {
            var entity = record as RecordObject;

            ExportRecord<WholeSalerStockMinVO> exportRecord = new ExportRecord<WholeSalerStockMinVO>();

            exportRecord.Object = entity?.Object as WholeSalerStockMinVO ?? new WholeSalerStockMinVO();
            exportRecord.ProcessFileId = this.LocalFileId;
            exportRecord.BeType = (int)BeTypes.WholesalerStockMin;
            // New records carry the default Guid in both DalnetixId and ExternalId.
            exportRecord.DalnetixId = exportRecord.Object.Id;
            exportRecord.ExternalId = exportRecord.Object.Id.ToString();
            exportRecord.Status = entity.Record == RecordType.Create ? RecordStatus.Insert : RecordStatus.Update;

            if (entity.Record == RecordType.Create)
            {
                // Only new records get AddUser and AddDate here. Updates keep the values copied
                // from the stored record in Read. Both kinds get fresh Change fields below.
                exportRecord.Object.AddUser = "Distributor Stock Minimum Provider Import";
                exportRecord.Object.AddDate = DateTime.Now;
            }

            exportRecord.Object.ChangeDate = DateTime.Now;
            exportRecord.Object.ChangeUser = "Distributor Stock Minimum Provider Import";

            return exportRecord;
        }

        public override void GatherData()
        {

        }

        public override IEnumerable ProvideData()
        {
            // Only distributors whose Key is exactly one of these two values appear in the
            // template.
            var dists = DistributorBO.ListAT(true).Where(x => x.Key == "632293" || x.Key == "632292").ToList();
            var pros = ProductBO.ListActive();

            var stockService = ServiceLocator.Locator.Get<IMaintainDistributorService>("MaintainDistributorService");

            List<global::Dalnetix.TOrder.Service.Contract.Dto.StockInfoDto> stockInfoDtos = new List<global::Dalnetix.TOrder.Service.Contract.Dto.StockInfoDto>();

            // Stock is fetched once per distinct distributor id, as of the current time.
            foreach (var dist in dists.Select(x => x.Id).Distinct())
            {
                stockInfoDtos.AddRange(stockService.GetStock(dist, default, null, DateTime.Now, false, default, default, null));
            }

            var values = new List<object>();

            foreach (var pro in pros)
            {
                foreach (var dis in dists)
                {
                    // For each product and distributor pair, the entry with the latest Date wins,
                    // and pairs with no entry get a null Stock. The output has one row per pair,
                    // so 3 products and 2 distributors give 6 rows.
                    var dto = stockInfoDtos.Where(x => x.ProductId == pro.Id && x.DistributorId == dis.Id).OrderByDescending(x => x.Date).FirstOrDefault();

                    values.Add(new { Product = pro.DisplayName, SUKL = pro.SUKL, Distributor = dis.Name, Stock = dto?.Stock });
                }
            }

            return values;
        }


        /// <summary>
        /// The order of this list matters, because ValidateStructure checks uploaded columns by
        /// position in this sequence. The product hints list DisplayName values, while validation
        /// accepts the names from ProductBO.listNameAndID.
        /// </summary>
        public override List<ExcelColumn> GetExcelColumns()
        {
            return new List<ExcelColumn>()
            {
                new ExcelColumn() {ColumnName = Product,IsMandatory = true, ValuesHelper = ProductBO.ListActive().Select(x=>x.DisplayName).ToList() },
                new ExcelColumn() {ColumnName = ProductCode,IsMandatory = false},
                new ExcelColumn() {ColumnName = Distributor,IsMandatory = true,ValuesHelper =  DistributorBO.ListAT(true).Select(x=>x.Name).ToList()},
                new ExcelColumn() {ColumnName = Stock,IsMandatory = false},
                new ExcelColumn() {ColumnName = Min,Example = "10",IsMandatory = true},
                new ExcelColumn() {ColumnName = AlertLevel,Example = "10",IsMandatory = false},
                new ExcelColumn() {ColumnName = From,IsMandatory = true,Example = DateTime.Now.ToShortDateString()},
                new ExcelColumn() {ColumnName = To,IsMandatory = true,Example = DateTime.Now.ToShortDateString()},
            };
        }
    }
}
