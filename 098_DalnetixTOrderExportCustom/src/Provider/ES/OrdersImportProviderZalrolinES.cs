/*
 * Reads the first worksheet of an Excel order file into a table and turns each data row into an
 * item of a transfer order. The accepted orders are later saved through the order service. Import
 * checks the mandatory headers first, then reads each row and resolves its product, distributor,
 * order template and institution. Rows that share a distributor, institution, order type and
 * distributor code are grouped into one order. Problems are collected as messages instead of
 * stopping the run, and orders are handed back only when no row failed. SaveOrders takes those
 * orders, and the state set on each one decides its save transition.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core;
using Dalnetix.EnumerationTables;
using Dalnetix.Product.Service.Contract;
using Dalnetix.Product.Service.Contract.ET;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.ET;
using Dalnetix.TOrder.Service.Contract.Imports;
using Serilog;
using Syncfusion.XlsIO;

namespace Dalnetix.TOrder.Export.Custom.Provider.ES
{
    public class OrdersImportProviderZalrolinES : IOrdersImportProvider
    {
        /// <summary>
        /// Header texts looked up in the table built from the first worksheet row; their presence
        /// decides which columns are read.
        /// </summary>
        private const string ColTipo = "TIPO DE PEDIDO";
        private const string ColDistrib = "DISTRIBUTOR";
        private const string ColDistrCode = "DISTRIBUTOR'S CODES";
        private const string ColInstId = "ID DE LA INSTITUCIÓN";
        private const string ColNationalCode = "NATIONAL CODE";
        private const string ColUnits = "UNITS";
        private const string ColDiscount = "% O";
        private const string ColFidelDiscount = "% FIDELIZACIÓN";
        private const string ColDiferido = "P. DIFERIDO";
        private const string ColNegativa = "P. NEGATIVA";
        private const string ColPlatforma = "TIPO PLATAFORMA";
        private const string ColFecha = "FECHA FIN";
        private const string ColCodGrupo = "CÓDIGO GRUPO";

        private readonly IManageOrderService _orderService;
        private readonly IInstitutionSearchService _institutionSearchService;
        private readonly ZalrolinEsHelper _helper;

        public OrdersImportProviderZalrolinES(IManageOrderService orderService, IInstitutionSearchService institutionSearchService, ZalrolinEsHelper helper)
        {
            _orderService = orderService;
            _institutionSearchService = institutionSearchService;
            _helper = helper;
        }

        public OrderImportResult Import(string filename)
        {
            DataTable table;
            using (var excelEngine = new ExcelEngine())
            {
                using (var fileStream = File.OpenRead(filename))
                {
                    var workbook = excelEngine.Excel.Workbooks.Open(fileStream, ExcelOpenType.Automatic);
                    var worksheet = workbook.Worksheets[0];
                    // Row 1 becomes the column headers, so table rows start at sheet row 2; each
                    // cell is read through ToString below and parsed again whatever type was
                    // detected here.
                    table = worksheet.ExportDataTable(1, 1, worksheet.Rows.Length, worksheet.Columns.Length, ExcelExportDataTableOptions.DetectColumnTypes);
                }
            }

            Log.Information("Loaded {Count} rows from {Filename}", table.Rows.Count, filename);

            var result = new OrderImportResult { ErrorMessages = new List<string>() };

            // Check mandatory columns
            var columns = new[] { ColTipo, ColDistrib, ColInstId, ColNationalCode, ColUnits, ColDiscount, ColFidelDiscount };
            foreach (var col in columns)
            {
                if (!table.Columns.Contains(col)) result.ErrorMessages.Add($"Mandatory column is missing {col}");
            }
            // If any mandatory header is missing, the import ends before any row is read and
            // returns only these messages, with IsValid not set here.
            if (result.ErrorMessages.Any()) return result;

            var orders = new List<TransferOrderDto>();

            // Starts at 1 and is raised before each row, so messages use sheet row numbers: the
            // first data row is reported as row 2, under the header on row 1.
            var rowNo = 1;
            foreach (DataRow row in table.Rows)
            {
                rowNo++;
                string productCode;
                string distributorName;
                string orderType;
                DistributorDto distributor;
                Guid institutionId;
                string distributorCode;
                decimal discount;
                decimal discountNoLeg;
                // Default values
                bool deferred = false, negativePlatform = false;
                string groupId = "", platform = "";
                int amount;
                DateTime endDate = default;

                try
                {
                    orderType = row[ColTipo].ToString();
                    distributorName = row[ColDistrib].ToString();
                    distributorCode = row[ColDistrCode].ToString();
                    productCode = row[ColNationalCode].ToString();
                    institutionId = Guid.Parse(row[ColInstId].ToString());
                    amount = int.Parse(row[ColUnits].ToString());
                    // The percent text loses its '%' and a decimal comma becomes a point before
                    // parsing, then the value is multiplied by 100; for example a cell read as
                    // '0,15' becomes 0.15 and is stored as 15.
                    discount = decimal.Parse(row[ColDiscount].ToString().Replace("%", "").Replace(",", ".").Trim(), NumberStyles.Any, CultureInfo.InvariantCulture) * 100;
                    discountNoLeg = decimal.Parse(row[ColFidelDiscount].ToString().Replace("%", "").Replace(",", ".").Trim(), NumberStyles.Any, CultureInfo.InvariantCulture) * 100;

                    // Optional columns keep their defaults when the header is absent or the cell
                    // is blank; a value that is present must parse as a bool or a date, or the
                    // whole row is reported and skipped.
                    if (row.Table.Columns.Contains(ColDiferido) && !string.IsNullOrWhiteSpace(row[ColDiferido].ToString())) deferred = bool.Parse(row[ColDiferido].ToString());
                    if (row.Table.Columns.Contains(ColNegativa) && !string.IsNullOrWhiteSpace(row[ColNegativa].ToString())) negativePlatform = bool.Parse(row[ColNegativa].ToString());
                    if (row.Table.Columns.Contains(ColPlatforma)) platform = row[ColPlatforma].ToString();
                    if (row.Table.Columns.Contains(ColFecha) && !string.IsNullOrWhiteSpace(row[ColFecha].ToString())) endDate = DateTime.Parse(row[ColFecha].ToString());
                    if (row.Table.Columns.Contains(ColCodGrupo)) groupId = row[ColCodGrupo].ToString();

                }
                catch (Exception ex)
                {
                    // Any read or parse failure in the block above, including a DISTRIBUTOR'S
                    // CODES column that is absent, skips only this row; the message carries the
                    // sheet row number.
                    result.ErrorMessages.Add($"Unable to read row no {rowNo} due to: {ex.Message}");
                    continue;
                }

                // The product is matched by its Sukl value against the in-memory product table,
                // and the distributor by exact name; the first match wins.
                var product = Products.ET.FirstOrDefault(p => p.Sukl == productCode);
                if (product == null)
                {
                    result.ErrorMessages.Add($"Unable to find product with National Code {productCode}");
                    continue;
                }

                distributor = Distributors.ET.FirstOrDefault(p => p.Name == distributorName);
                if (distributor == null)
                {
                    result.ErrorMessages.Add($"Unable to find distributor with Name {distributorName}");
                    continue;
                }

                // The order type text is mapped to a template through the import settings, which
                // are fetched again for each row.
                var templateId = _orderService.GetImportSettings().Idno1ToTemplateMapping.FirstOrDefault(m => m.Idno1 == orderType)?.ToTemplateId;

                if (templateId == null)
                {
                    result.ErrorMessages.Add($"No se encuentra el tipo de pedido: {orderType}");
                    continue;
                }

                // Rows with the same distributor, institution, order type and distributor code
                // share one order, so order-level values such as deferred, platform, end date and
                // group code come from the first row of each group.
                var order = orders.FirstOrDefault(x => x.DistributorId == distributor.Id && x.InstitutionId == institutionId && x.Imported_DistributorCode == orderType && x.DistribInstCode == distributorCode);
                if (order == null)
                {
                    order = new TransferOrderDto();
                    order.DistributorId = distributor.Id;
                    order.Imported_DistributorCode = orderType;

                    // Check if InstitutionId is valid
                    var institution = _institutionSearchService.Search(institutionId);
                    // When the institution is not found, the new order is dropped before it is
                    // added, so a later row with the same key searches and reports again.
                    if (institution == null)
                    {
                        result.ErrorMessages.Add($"Unable to find Institution with Id {institutionId} (Row: {rowNo})");
                        continue;
                    }

                    order.InstitutionId = institutionId;
                    order.Institution = institution;
                    order.DistribInstCode = distributorCode;
                    // The order date is today converted to UTC; the shipping date is set only when
                    // FECHA FIN held a date.
                    order.Date = DateTime.Today.ToUtcDate();
                    if (endDate != default) order.ShippingDate = endDate.ToUtcDate();
                    order.Deffered = deferred;
                    order.NegativePlatform = negativePlatform;
                    // Platform text is compared case-insensitively; any value other than
                    // INDIVIDUAL or GRUPAL leaves Platform at its default.
                    order.Platform = platform.ToUpperInvariant() switch
                    {
                        "INDIVIDUAL" => new DramerexTypeDto(new Guid("E3A11891-8F7F-4211-BBB1-49B7F9E0D26F")),
                        "GRUPAL" => new DramerexTypeDto(new Guid("70907050-9C75-4CA2-B2E6-EFEAD99075FB")),
                        _ => default,
                    };
                    order.ExternalId = groupId;
                    order.TemplateId = templateId.Value;
                    order.Template = _orderService.GetTemplate(templateId.Value);
                    order.Channel = new DramerexTypeDto(new Guid("26E5A729-1E8B-4CCD-97E7-6AC895C3F489"));
                    // The starting state depends on the negative platform flag, and SaveOrders
                    // later picks the save transition from whichever state is set here.
                    order.State = order.NegativePlatform ? new DramerexTypeDto(new Guid("bacb9e28-3102-42df-8544-efa80387fe73")) : new DramerexTypeDto(new Guid("CAB2C34B-37EB-48CA-9C57-97EE18753642"));
                    _helper.SetOwner(order);
                    order.Items = new List<TransferOrderItemDto>();
                    orders.Add(order);
                }

                // Items come from the order's template: the template's item object for this
                // product is filled with the row's amount and discounts and added, and products
                // outside the template are rejected.
                var item = order.Template.Items.FirstOrDefault(i => i.ProductId == product.Id);
                if (item == null)
                {
                    result.ErrorMessages.Add($"The product {product.Name} is not assigned to selected template {order.Template.Name}  (Row: {rowNo})");
                    continue;
                }
                item.Amount = amount;
                item.Discount = discount;
                item.DiscountNoleg = discountNoLeg;

                order.Items.Add(item);
            }

            // One failed row makes the whole import invalid, and Orders is then left unset, so
            // callers get the messages but no orders.
            result.IsValid = !result.ErrorMessages.Any();

            if (result.IsValid)
            {
                result.Orders = orders;
            }

            return result;
        }

        /// <summary>
        /// Runs on a worker thread. Each order is computed with the SummaryTOCalculation
        /// calculation before its save action is performed, and the method returns how many orders
        /// were processed.
        /// </summary>
        public async Task<int> SaveOrders(List<TransferOrderDto> orders, IProgress<int> progress)
        {
            var totalCount = orders.Count;

            return await Task.Run(() =>
            {
                var itemCounter = 0;
                // The save transition is chosen from each order's own state.
                var transitions = _orderService.GetValidTransitions();
                foreach (var item in orders)
                {
                    // The save transition must start from the order's current state and carry the
                    // description __SAVE__.
                    var transition = transitions.FirstOrDefault(t => t.StateFrom == item.State.Id && t.Description == "__SAVE__");
                    itemCounter++;
                    _orderService.Calculate(item, "SummaryTOCalculation");
                    _orderService.PerformAction(transition.Id, item, true);
                    // Progress is the whole percentage of orders done, e.g. 3 of 8 gives 300 / 8 =
                    // 37; an empty list never reaches this division.
                    progress?.Report(itemCounter * 100 / totalCount);
                }

                return itemCounter;
            });
        }
    }
}
