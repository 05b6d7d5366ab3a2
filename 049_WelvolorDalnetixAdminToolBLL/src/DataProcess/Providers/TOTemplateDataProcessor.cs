/*
 * Imports per-product transfer-order template settings from every worksheet of an Excel workbook.
 * The constructor loads known product IDs and templates once; ValidateStructure checks each
 * sheet's column layout, testing the ID columns against those lists. Read turns each row of each
 * sheet into a TOTemplateImport, and Convert wraps one as an XML ExportRecord marked imported.
 * ValidateStructure and Read each open the file on their own.
 */
using TelsaVio.Core.Values.StructureRelationship;
using System.Linq;
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using Welvolor.SalesDataProcessor.Providers.Utils;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.Finance;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;
using welvolor.dalnetix.Core.Objects.TransferOrders;
using System.Xml.Linq;
using System;
using System.Data;
using welvolor.dalnetix.Core.Values.TransferOrder;
using System.Collections;
using System.Collections.Generic;
using NHibernate.Type;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers {
    public class TOTemplateDataProcessor : BaseFileInputProvider{
        private const string ProductName = "ProductName";
        private const string ProductId = "ProductId";
        private const string TemplateName = "TemplateName";
        private const string TemplateId = "TemplateId";
        private const string Sorder = "Sorder";
        private const string DefaultDiscount = "DefaultDiscount";
        private const string MaxDiscount = "MaxDiscount";
        private const string Enabled = "Enabled";
        private const string Visible = "Visible";

        public TOTemplateDataProcessor() : base() {
            // Loaded at construction, so products or templates added later are not seen by this
            // instance's checks.
            Products = ProductBO.listNameAndID().Select(x => x.Id).Distinct().ToList();
            TOTemplate = TOtemplateBO.List();
        }

        private List<Guid> Products {
            get;
        }

        private List<TOtemplateVO> TOTemplate {
            get;
        }

        /// <summary>
        /// Columns are checked by position in this order, so each worksheet must have the same nine
        /// columns in the same sequence.
        /// </summary>
        public override void ValidateStructure() {
            foreach (var productsheet in ExcelUtil.Open(LocalFile).Worksheets) {
                int columnIndex = 0;
                CheckColumn<string>(productsheet, false, columnIndex++, ProductName);
                // The lambda parameter ProductId hides the constant, so inside the predicate it is
                // the cell text, which must parse as a GUID found in Products; TemplateId below
                // works the same way against TOTemplate.
                CheckColumn<string>(productsheet, true, ProductId => Products.Contains(new Guid(ProductId)), columnIndex++, ProductId);
                CheckColumn<string>(productsheet, false, columnIndex++, TemplateName);
                CheckColumn<string>(productsheet, true, TemplateId => TOTemplate.Select(x => x.Id).Contains(new Guid(TemplateId)), columnIndex++, TemplateId);
                CheckColumn<string>(productsheet, false, columnIndex++, Sorder);
                CheckColumn<string>(productsheet, false, columnIndex++, DefaultDiscount);
                CheckColumn<string>(productsheet, false, columnIndex++, MaxDiscount);
                CheckColumn<string>(productsheet, false, columnIndex++, Enabled);
                CheckColumn<string>(productsheet, false, columnIndex++, Visible);
            }

            CheckIfError();
        }

        public override IEnumerable<object> Read() {
            var excel = ExcelUtil.Open(LocalFile);
            foreach (var productsheet in excel.Worksheets) {
                // The workbook is opened only to list sheet names; each sheet's rows are then read
                // by name into a DataTable and yielded lazily, sheet by sheet.
                var products = ReadSheet(ExcelUtil.Read(LocalFile, productsheet.Name), productsheet.Name);
                foreach (object product in products) {
                    yield return product;
                }
            }
        }

        private IEnumerable<object> ReadSheet(DataTable sheet, string planName) {

            foreach (DataRow row in sheet.Rows) {
                // Each row gets a fresh Id, and the primary currency for the current moment is
                // looked up per row. Parsing throws on a malformed GUID or number; decimals use
                // the current culture, and only the text "1" counts as true for Enabled and
                // Visible, so "true" or "yes" read as false.
                var templeImport = new TOTemplateImport
                {
                    Id = Guid.NewGuid(),
                    Currency = CurrencyBO.getPrimaryCurrencyForDate(DateTime.Now).Abbreviation,
                    ProductId = new Guid(row[ProductId].ToString()),
                    ProductName = row[ProductName].ToString(),
                    TemplateId = new Guid(row[TemplateId].ToString()),
                    TemplateName = row[TemplateName].ToString(),
                    Sorder = int.Parse(row[Sorder].ToString()),
                    DefaultDiscount = decimal.Parse(row[DefaultDiscount].ToString()),
                    MaxDiscount = decimal.Parse(row[MaxDiscount].ToString()),
                    Enabled = row[Enabled].ToString() == "1" ? true : false,
                    Visible = row[Visible].ToString() == "1" ? true : false
                };

                yield return templeImport;
            }
        }

        public override ExportRecord Convert(object record) {
            // The XML carries IDs, currency, order, discounts, flags and TemplateType but not the
            // product or template names; element names reuse the column constants.
            var serialized = record as TOTemplateImport;
            var document = new XDocument(new XElement("item",
                new XElement("Id", serialized.Id),
                new XElement("Currency", serialized.Currency),
                new XElement(ProductId, serialized.ProductId),
                new XElement(TemplateId, serialized.TemplateId),
                new XElement(Sorder, serialized.Sorder),
                new XElement(DefaultDiscount, serialized.DefaultDiscount),
                new XElement(MaxDiscount, serialized.MaxDiscount),
                new XElement(Enabled, serialized.Enabled),
                new XElement(Visible, serialized.Visible),
                new XElement("TemplateType", serialized.TemplateType)
            ));

            // DalnetixId and ExternalId both come from the Id generated in ReadSheet, so each run
            // gives new identifiers for the same row.
            return new ExportRecord
            {
                BeType = (int)StructureRelationshipBeTypeVO.BusinessEntityTypeEnum.TO_INSTITUTION_CODE_TEMPLATE,
                Data = document,
                Status = RecordStatus.Imported,
                DalnetixId = serialized.Id,
                ProcessFileId = LocalFileId,
                ExternalId = serialized.Id.ToString()
            };
        }
        public override void GatherData()
        {
        }
    }

    /// <summary>
    /// One parsed worksheet row, as produced by ReadSheet and consumed by Convert.
    /// </summary>
    [Serializable]
    public class TOTemplateImport {
        public Guid Id { get; set; }
        public string ProductName { get; set; }
        public Guid ProductId { get; set; }
        public string TemplateName { get; set; }
        public Guid TemplateId { get; set; }
        public int Sorder { get; set; }
        public decimal DefaultDiscount { get; set; }
        public decimal MaxDiscount { get; set; }
        public bool Enabled { get; set; }
        public bool Visible { get; set; }
        public string Currency { get; set; }
        public Guid TemplateType { get; set; }
    }
}
