/*
 * Builds one JDE sales-order XML envelope from a batch of transfer orders, checks it against a
 * schema from settings, and writes it under ExportPath as a file named from the sequence number,
 * date and time. Export reads the next sequence number from org-structure extra data, calls
 * ExportOrder, and stores that number back only when a file path comes out. CreateOrderJDE turns
 * each order into a main header plus, for some template types, a second discount or return header.
 * It validates each order in its own small envelope, so a bad order goes into the shared
 * FailedOrders list without stopping the rest. PrepareExportFile gives orders and their parents
 * distributor order numbers first, then maps the failed list to a per-order status.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.ModuleSettings;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.TOrder.Export.Contract;
using Dalnetix.TOrder.Export.Contract.Result;
using Dalnetix.TOrder.Export.Custom.Provider.ES;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.TOrder.Service.Contract.ET;
using Serilog;

namespace Dalnetix.TOrder.Export.Custom.Provider.JdeEs
{
    /// <summary>
    /// Abstract provider: the service and settings properties below are not assigned in this class,
    /// so they must be set before Export runs.
    /// </summary>
    public abstract class JdeEs : BaseExportProvider
    {
        private const string RECEIVER_ID = "CYRORA";
        private const string SENDER_ID = "MADCRM";
        private const string TRANSACTION_TYPE = "SORDER";
        private const string VERSION = "V1.00";
        private const string TEST_INDICATOR = "TEST";
        /// <summary>
        /// Two-digit year, month and day with no separators, used for the envelope date, customer
        /// PO, order date, voucher date and deferred delivery limit.
        /// </summary>
        private const string DATE_FORMAT = "yyMMdd";
        /// <summary>
        /// CreateEnvelope turns this text into an integer, so leading zeros are lost: 09:05:07
        /// gives "090507" and then 90507.
        /// </summary>
        private const string TIME_FORMAT = "HHmmss";
        private const string UNIT_OF_MEASURE = "EA";
        /// <summary>
        /// Key under which the last used sequence number is kept as extra data of the
        /// SequenceOwnerId entity.
        /// </summary>
        protected const string SeqNoKey = "TO_SEQNO";
        private static readonly ILogger Log = Serilog.Log.ForContext<JdeEs>();
        /// <summary>
        /// Built once and shared, because building an XmlSerializer for a type is costly;
        /// SerializeOrder reuses it for the batch envelope and for every per-order check.
        /// </summary>
        private static readonly XmlSerializer s_serializer = new XmlSerializer(typeof(SE_XML_Envelope_type));

        /// <summary>
        /// Can be updated via ModuleSettings xml file from attribute - "providers".
        /// </summary>
        public bool IsTest { get; set; }
        protected IMaintainDistributorService DistributorService { get; set; }
        /// <summary>
        /// Can be updated via ModuleSettings xml file from attribute - "providers"
        /// </summary>
        public string ExportPath { get; set; }
        /// <summary>
        /// Org-structure entity whose extra data holds the export sequence counter read by
        /// GetNextSequenceNumber and written by SetSequenceNumber.
        /// </summary>
        public Guid SequenceOwnerId { get; set; }

        private bool IsTestOrder { get; set; }

        protected ISettingsProvider<WinTOModuleSettingDto> SettingsProvider { get; set; }
        protected ISettingsProvider<TOImportSettingDto> ImportSettingsProvider { get; set; }
        protected ISettingsProvider<ValidationSchema> ValidationSchemaProvider { get; set; }

        protected IManageOrgStructureService OrgStructureService { get; set; }
        /// <summary>
        /// When true, each header carries the order's DistribInstCode as DistributorCode.
        /// </summary>
        public bool IncludeDistributorCode { get; set; }
        public IExportProvider AdditionalExportProvider { get; set; }

        /// <summary>
        /// Replaced with a new list at the start of each CreateOrderJDE run and filled with orders
        /// that could not be turned into headers; Export reads it after ExportOrder returns.
        /// </summary>
        protected List<TransferOrderDto> FailedOrders { get; set; }

        /// <summary>
        /// Returns the written file path, or null when nothing was written. The out list holds the
        /// whole batch when ExportPath is empty or any step throws; otherwise it holds only the
        /// orders CreateOrderJDE rejected.
        /// </summary>
        public virtual string Export(List<TransferOrderDto> objectsToExport, out List<TransferOrderDto> failedOrders)
        {
            // FailedOrders is assigned here before the path check. When ExportPath is empty,
            // nothing is exported and every order in the batch counts as failed.
            failedOrders = FailedOrders;
            if (string.IsNullOrEmpty(ExportPath))
            {
                failedOrders = objectsToExport?.ToList() ?? new List<TransferOrderDto>();
                return null;
            }

            // The number is read before building so it can go into the envelope and the file name.
            // It is only stored after success, so a failed or empty run uses the same number again
            // next time.
            int sequenceNumber = GetNextSequenceNumber();

            string filePath;
            try
            {
                filePath = ExportOrder(objectsToExport, sequenceNumber);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "{0}: Export failed", Name);
                // The file holds all orders or none, so one exception during building, validation
                // or writing marks every order in the batch as failed, even those whose headers
                // were built.
                failedOrders = objectsToExport.ToList();
                return null;
            }

            // Alter set of FailedOrders property in case dome orders were rejected.
            failedOrders = FailedOrders;

            // ExportOrder returns null for an empty batch; the sequence number is then not used
            // up.
            if (string.IsNullOrEmpty(filePath))
            {
                return null;
            }
            // Sets the counter to the number just written into the file, so the next
            // GetNextSequenceNumber returns one more.
            SetSequenceNumber(sequenceNumber);
            return filePath;
        }

        /// <summary>
        /// Numbers are assigned before Export because CreateHeader writes the order's
        /// DistributorOrderNumber as the CRM reference and the parent's number as the parent
        /// reference.
        /// </summary>
        protected string PrepareExportFile(List<TransferOrderDto> orders, out List<OrderResult> results)
        {
            if (orders != null)
            {
                foreach (var order in orders)
                {
                    CreateAndSaveToDistrbutorOrderNumber(order);
                    if (order.ParentOrderId != null)
                    {
                        var parentOrder = OrderService.GetOrder(order.ParentOrderId.Value, false, false);
                        CreateAndSaveToDistrbutorOrderNumber(parentOrder);
                    }
                }
            }
            var path = Export(orders, out var failedOrders);
            // Each input order is matched by Id against the failed list. For a batch of A and B
            // where only B was rejected, A gets Exported and B gets Failed.
            results = orders.Select(o => new OrderResult
            {
                Order = o,
                Status = failedOrders.Any(fo => fo.Id == o.Id)
                    ? OrderResultStatus.Failed
                    : OrderResultStatus.Exported,
            }).ToList();
            return path;
        }

        /// <summary>
        /// Existing numbers are kept, so exporting the same order again reuses its number. Only a
        /// null number gets a new integer from OrderService for the order's Id.
        /// </summary>
        protected void CreateAndSaveToDistrbutorOrderNumber(TransferOrderDto order)
        {
            if (order.DistributorOrderNumber == null)
            {
                long orderNumber = OrderService.GetNextIntegerDistributorOrderNumber(order.Id);
                order.DistributorOrderNumber = orderNumber.ToString();
                Log.Information($"Created and saved distributor order number = {order.DistributorOrderNumber} for " +
                                $"order Id:'{order.Id}' Template Name:'{order.TemplateName}' TemplateId:'{order.TemplateId}' " +
                                $"Fsm Key:'{order.FSMType.Key}' Fsm Type Id:'{order.FSMType.Id}'");
            }
        }

        /// <summary>
        /// The flag chooses which of the two exporter file fields gets the path; ExportOrder always
        /// passes false, so the XML path goes into ExporterFile2.
        /// </summary>
        protected void SaveExporterFile(TransferOrderDto order, string filename, bool OracleXml)
        {
            if (OracleXml)
            {
                order.ExporterFile1 = filename;
            }
            else
            {
                order.ExporterFile2 = filename;
            }
            // new DateTime() is DateTime.MinValue, which resets the stored FTP failure date to the
            // default value.
            order.FtpFailureDate = new DateTime();
        }
        /// <summary>
        /// Empty override: no status is queried or changed after export.
        /// </summary>
        public override void CheckStatus(List<TransferOrderDto> orders)
        {
        }

        /// <summary>
        /// Shallow copy: reference members such as Institution, FSMType, Owner and DetailProfiles
        /// are shared with the source, while AvailableActions gets a new list. Id and Template are
        /// not among the copied members. With cloneItems true, Items must not be null, and each
        /// item is copied through the item Clone.
        /// </summary>
        protected static TransferOrderDto Clone(TransferOrderDto order, bool cloneItems = true)
        {
            var result = new TransferOrderDto
            {
                Institution = order.Institution,
                InstitutionId = order.InstitutionId,
                BillToInstitution = order.BillToInstitution,
                BillToInstitutionId = order.BillToInstitutionId,
                Date = order.Date,
                DistributorEmail = order.DistributorEmail,
                DistributorId = order.DistributorId,
                DistributorName = order.DistributorName,
                FSMType = order.FSMType,
                IsEditable = order.IsEditable,
                IsValid = order.IsValid,
                State = order.State,
                Note = order.Note,
                Owner = order.Owner,
                OwnerName = order.OwnerName,
                Name = order.Name,
                ParentOrderId = order.ParentOrderId,
                TemplateId = order.TemplateId,
                TemplateName = order.TemplateName,
                TotalPrice = order.TotalPrice,
                Type = order.Type,
                WhTransId = order.WhTransId,
                AvailableActions = order.AvailableActions?.ToList(),
                DistribInstCode = order.DistribInstCode,
                OrderNumber = order.OrderNumber,
                ShippingDate = order.ShippingDate,
                SecondDistributorId = order.SecondDistributorId,
                SecondDistribInstCode = order.SecondDistribInstCode,
                PharmacistName = order.PharmacistName,
                DistributorOrderNumber = order.DistributorOrderNumber,
                PaymentDueDate = order.PaymentDueDate,
                Profitability = order.Profitability,
                Note2 = order.Note2,
                PromoPackageId = order.PromoPackageId,
                Promoted = order.Promoted,
                Priority = order.Priority,
                Imported_DistributorCode = order.Imported_DistributorCode,
                Imported_PharmacySoftware = order.Imported_PharmacySoftware,
                DeliveryStatus = order.DeliveryStatus,
                PaymentType = order.PaymentType,
                Deffered = order.Deffered,
                DetailProfiles = order.DetailProfiles,
                PointsCalculated = order.PointsCalculated,
                PointsConfirmed = order.PointsConfirmed,
                PointsNotAvailable = order.PointsNotAvailable,
                PointsExpired = order.PointsExpired,
                PointsRedeemed = order.PointsRedeemed,
                PointsNotAvailableDate = order.PointsNotAvailableDate,
                PointsExpiredDate = order.PointsExpiredDate,
                Items = cloneItems ? order.Items.Select(Clone).ToList() : new List<TransferOrderItemDto>()
            };
            return result;
        }

        /// <summary>
        /// Copies an item's values into a new DTO; Product is shared and AvailableRatios gets a new
        /// list. VoucherDate and Voucher are not among the copied members.
        /// </summary>
        private static TransferOrderItemDto Clone(TransferOrderItemDto item)
        {
            var newItem = new TransferOrderItemDto
            {
                Amount = item.Amount,
                AvailableRatios = item.AvailableRatios?.ToList(),
                AvgPrice = item.AvgPrice,
                CashDiscount = item.CashDiscount,
                Currency = item.Currency,
                Discount = item.Discount,
                DiscountNoleg = item.DiscountNoleg,
                FreePieces = item.FreePieces,
                IsValid = item.IsValid,
                Price = item.Price,
                Product = item.Product,
                ReturnPieces = item.ReturnPieces,
                TotalPieces = item.TotalPieces,
                Type = item.Type,
                Group = item.Group,
                ReturnPrice = item.ReturnPrice,
                UnitPrice = item.UnitPrice,
                ItemId = item.ItemId,
                SalesDiscountId = item.SalesDiscountId,
                DistributorActionCode = item.DistributorActionCode,
                Pieces2 = item.Pieces2,
                Pieces3 = item.Pieces3,
                Pieces4 = item.Pieces4
            };

            return newItem;
        }

        #region Export

        /// <summary>
        /// Throws on a null batch and returns null on an empty one. It serializes once, validates
        /// the whole envelope, writes the file, then stores the path on every order in the batch,
        /// including orders CreateOrderJDE put into FailedOrders.
        /// </summary>
        protected virtual string ExportOrder(IEnumerable<TransferOrderDto> toList, int sequenceNumber)
        {
            if (toList == null) throw new ArgumentNullException("toList");

            // Materializes the batch once so that the Any check and the loops below do not
            // enumerate the source several times.
            var enumerable = toList as List<TransferOrderDto> ?? toList.ToList();

            if (!enumerable.Any())
            {
                return null;
            }

            var order = CreateOrderJDE(enumerable, sequenceNumber);
            // The generated name has no dot, so ChangeExtension appends ".xml": sequence 42, time
            // 90507 gives "42_<date>_90507.xml".
            var filePath = Path.Combine(ExportPath, Path.ChangeExtension(GetNameForFile(order), "xml"));
            // One in-memory stream serves both steps; validation reads it to the end, so
            // ExportOrderToFile has to rewind it before copying.
            using (var stream = SerializeOrder(order))
            {
                ValidateOrder(stream);
                ExportOrderToFile(filePath, stream);
            }
            foreach (var toTempIns in enumerable)
            {
                SaveExporterFile(toTempIns, filePath, false);
            }
            return filePath;
        }

        /// <summary>
        /// Mapping the empty prefix to the empty namespace stops XmlSerializer from adding its
        /// default xsi and xsd declarations, and q1 is bound to the integration namespace. The
        /// stream is returned rewound to position 0, and the caller must dispose it.
        /// </summary>
        private static Stream SerializeOrder(SE_XML_Envelope_type order)
        {
            var xmlSerializationNamespaces = new XmlSerializerNamespaces();
            xmlSerializationNamespaces.Add(string.Empty, string.Empty);
            xmlSerializationNamespaces.Add("q1", "http://cyrora.com/integration");
            var stream = new MemoryStream();
            s_serializer.Serialize(stream, order, xmlSerializationNamespaces);
            stream.Seek(0, SeekOrigin.Begin);
            return stream;
        }

        private static void ExportOrderToFile(string fileName, Stream order)
        {
            // Rewinds because ValidateOrder has already read this stream to its end.
            order.Seek(0, SeekOrigin.Begin);
            using (var destinationStream = System.IO.File.OpenWrite(fileName))
            {
                order.CopyTo(destinationStream);
            }
        }

        /// <summary>
        /// Used for single-order envelopes: serializes into a temporary stream that is disposed
        /// after the check.
        /// </summary>
        private void ValidateOrder(SE_XML_Envelope_type order)
        {
            using (var stream = SerializeOrder(order))
            {
                ValidateOrder(stream);
            }
        }

        /// <summary>
        /// Validates against the schema held by ValidationSchemaProvider. Warnings are ignored. The
        /// first error throws from inside the handler, which stops the read loop and passes the
        /// exception up to the caller.
        /// </summary>
        private void ValidateOrder(Stream stream)
        {
            var settings = new XmlReaderSettings();
            settings.Schemas.Add(ValidationSchemaProvider.Settings.Schema);
            settings.ValidationType = ValidationType.Schema;
            settings.ValidationEventHandler += (sender, args) =>
            {
                switch (args.Severity)
                {
                    case XmlSeverityType.Warning:
                        break;
                    case XmlSeverityType.Error:
                        throw new Exception("An Xml order is not valid. Validation error: " + args.Message);
                }
            };
            using (var reader = XmlReader.Create(stream, settings))
            {
                // ReSharper disable once EmptyEmbeddedStatement
                while (reader.Read()) ;
            }
        }

        /// <summary>
        /// Joins sequence number, date text and numeric time with underscores, then adds "_TEST"
        /// when the envelope has a test indicator. For example, 42 and time 90507 give
        /// "42_&lt;date&gt;_90507", or "42_&lt;date&gt;_90507_TEST" in test mode.
        /// </summary>
        private static string GetNameForFile(SE_XML_Envelope_type order)
        {
            var name = string.Join("_", new[] { order.SequenceNumber_EDBT.Value.ToString(), order.Date_UPMJ, order.Time_TDAY.Value.ToString() });
            return string.IsNullOrEmpty(order.TestIndicator_TPE) ? name : string.Join("_", new[] { name, order.TestIndicator_TPE });
        }

        /// <summary>
        /// The member name is written as text into OrderType_DCTO by GetOrderType, and CreateDetail
        /// parses it back to spot SF headers.
        /// </summary>
        private enum OrderType
        {
            SO, SF, SW, CO
        }

        /// <summary>
        /// GetReasonCode only ever returns CIC, DIS, WGD or CR from this set.
        /// </summary>
        private enum ReasonCode
        {
            CIC,
            CR,
            DIS,
            ERP,
            OT,
            REC,
            WDE,
            WGD
        }

        /// <summary>
        /// Every order is handled inside its own try block. Any exception, such as a missing item,
        /// NIF, employee or payment term, or a schema error, logs the order, adds it to
        /// FailedOrders, and leaves it out of the envelope. Headers are filled in order through
        /// resultCounter.
        /// </summary>
        private SE_XML_Envelope_type CreateOrderJDE(IEnumerable<TransferOrderDto> toList, int sequenceNumber)
        {
            FailedOrders = new List<TransferOrderDto>();
            // Array size is one header per order plus one per order having any item with free or
            // return pieces; slots that failed or skipped orders would have taken stay null at the
            // end of the array.
            int orderCount = GetHeaderCount(toList);
            var result = CreateEnvelope(orderCount, sequenceNumber);
            int resultCounter = 0;

            foreach (var to in toList)
            {
                try
                {
                    // Only lines with a positive Amount go into the main header, sorted by
                    // Product.Sukl so line numbers follow the national code. An order with no such
                    // line is rejected.
                    var items = to.Items.Where(q => q.Amount > 0).OrderBy(q => q.Product.Sukl).ToList();
                    if (items.Count == 0)
                    {
                        throw new NullReferenceException("Order must have at least one item");
                    }

                    if (to.Template == null)
                    {
                        // Loads the template on demand because the template type drives header
                        // type, extra header and several field rules below.
                        to.Template = OrderService.GetTemplate(to.TemplateId, true);
                    }

                    bool isReturn = to.Template.GetSpanishFsmType() == SpanishFsmType.ReturnChange;
                    // Uses all items, not only those with a positive Amount. Return orders pick
                    // lines by ReturnPieces and others by FreePieces; for example, amounts 3 and 0
                    // with free pieces 1 and 2 give one main line and two discount lines.
                    var discountedItems = to.Items.Where(q => (isReturn ? q.ReturnPieces : q.FreePieces) > 0)
                        .OrderBy(q => q.Product.Sukl)
                        .ToList();

                    var orderHeader = CreateHeader(to, items.Count, false);
                    for (int i = 0; i < items.Count; i++)
                    {
                        orderHeader.OrderDetail[i] = CreateDetail(i + 1, items[i], orderHeader, false);
                    }

                    OrderHeader_type discountOrReturnHeader = null;
                    var templateType = to.Template.GetSpanishFsmType();
                    // A second header is only built for the template types listed in
                    // IncludeDiscountOrReturn; any other type never gets one, even with free
                    // pieces.
                    if (IncludeDiscountOrReturn(templateType) && discountedItems != null && discountedItems.Count > 0)
                    {
                        discountOrReturnHeader = CreateHeader(to, discountedItems.Count, true);
                        for (int i = 0; i < discountedItems.Count; i++)
                        {
                            discountOrReturnHeader.OrderDetail[i] = CreateDetail(i + 1, discountedItems[i], discountOrReturnHeader, true, isReturn);
                        }
                    }

                    // Checked on its own before being added, so a schema error rejects only this
                    // order instead of the whole file.
                    ValidateActualOrder(orderHeader, discountOrReturnHeader);

                    // Only orders that passed every step get the batch sequence number.
                    to.SequenceNumber = sequenceNumber;
                    result.OrderHeader[resultCounter++] = orderHeader;
                    if (discountOrReturnHeader != null)
                    {
                        result.OrderHeader[resultCounter++] = discountOrReturnHeader;
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Can't create JDE export for order id: '{0}'", to.Id);
                    FailedOrders.Add(to);
                }
            }
            return result;
        }

        /// <summary>
        /// Template types whose free or returned pieces are exported as a separate SF or CO header;
        /// Mayorista and the other types not listed here never get one.
        /// </summary>
        private static bool IncludeDiscountOrReturn(SpanishFsmType orderType)
        {
            return orderType == SpanishFsmType.Direct ||
                                   orderType == SpanishFsmType.Transfer ||
                                   orderType == SpanishFsmType.ReturnChange ||
                                   orderType == SpanishFsmType.Attached ||
                                   orderType == SpanishFsmType.GrupoComprasFidel ||
                                   orderType == SpanishFsmType.GrupoComprasFidelOla ||
                                   orderType == SpanishFsmType.Fidelizacion ||
                                   orderType == SpanishFsmType.FidelizacionOla ||
                                   orderType == SpanishFsmType.Transfer_Abd ||
                                   orderType == SpanishFsmType.Transfer_Esp_Abd ||
                                   orderType == SpanishFsmType.Transfer_Ene16 ||
                                   orderType == SpanishFsmType.Transfer_Otros16 ||
                                   orderType == SpanishFsmType.Transfer_Campana ||
                                   orderType == SpanishFsmType.Transfer_CampanaFix ||
                                   orderType == SpanishFsmType.Transfer_Velnevan;
        }

        /// <summary>
        /// Wraps the order's one or two headers in a throwaway envelope with sequence 0 and runs it
        /// through the schema; a schema error throws to CreateOrderJDE.
        /// </summary>
        private void ValidateActualOrder(OrderHeader_type orderHeader, OrderHeader_type discountOrReturnHeader)
        {
            var hasDiscountOrReturnHeader = discountOrReturnHeader != null;
            var envelope = CreateEnvelope(hasDiscountOrReturnHeader ? 2 : 1, 0);
            envelope.OrderHeader[0] = orderHeader;
            if (hasDiscountOrReturnHeader)
            {
                envelope.OrderHeader[1] = discountOrReturnHeader;
            }
            ValidateOrder(envelope);
        }

        /// <summary>
        /// Upper bound for the header array. For example, three orders with one having free pieces
        /// gives 4 slots. The count ignores Amount and template type.
        /// </summary>
        private static int GetHeaderCount(IEnumerable<TransferOrderDto> orders)
        {
            return orders.Count() + orders.Count(o => o.Items.Any(r => r.FreePieces > 0 || r.ReturnPieces > 0));
        }

        /// <summary>
        /// Date comes from DateTime.Today and time from DateTime.Now at the moment of creation. The
        /// test indicator is "TEST" when either test flag is set and empty otherwise, which also
        /// decides the "_TEST" file-name suffix.
        /// </summary>
        private SE_XML_Envelope_type CreateEnvelope(int orderCount, int sequenceNumber)
        {
            var result = new SE_XML_Envelope_type
            {
                SequenceNumber_EDBT = GetNumericJDE(sequenceNumber),
                ReceiverID_SNIDE = RECEIVER_ID,
                SenderID_PNID = SENDER_ID,
                TransactionType_EDST = TRANSACTION_TYPE,
                Version_EDFT = VERSION,
                Date_UPMJ = DateTime.Today.ToString(DATE_FORMAT),
                Time_TDAY = GetNumericJDE(Convert.ToInt32(DateTime.Now.ToString(TIME_FORMAT))),
                TestIndicator_TPE = (IsTest || IsTestOrder) ? TEST_INDICATOR : string.Empty,
                OrderHeader = new OrderHeader_type[orderCount]

            };
            return result;
        }

        /// <summary>
        /// Builds one header for the order's main lines, or for its discount or return lines when
        /// discountOrReturn is true. It throws when the institution NIF (Ico) is missing, when
        /// Platform is set and the distributor lacks Idno4 or Idno5, or when the sales rep, payment
        /// term or order type cannot be resolved.
        /// </summary>
        private OrderHeader_type CreateHeader(TransferOrderDto toTempIns, int productCount, bool discountOrReturn)
        {
            var result = new OrderHeader_type
            {
                OrderType_DCTO = GetOrderType(toTempIns, discountOrReturn),
                CRMOrderRef_VR01 = toTempIns.DistributorOrderNumber,
                CustomerPO_VR02 = DateTime.Today.ToString(DATE_FORMAT),
                SalesRep_CMC1 = GetNumericJDE(GetSalesRepNumber(toTempIns)),
                DeliveryInstruction1_DEL1 = null,
                DeliveryInstruction2_DEL2 = null,
                OrderDate_PEFJ = toTempIns.Date.Date.ToString(DATE_FORMAT)
            };

            if (toTempIns.ParentOrderId.HasValue)
            {
                // Reads the parent from the service so the header carries the parent's distributor
                // order number.
                var parentOrder = OrderService.GetOrder(toTempIns.ParentOrderId.Value, false, false);
                result.ParentOrder_SERN_RORN = parentOrder.DistributorOrderNumber;
            }

            if (string.IsNullOrEmpty(toTempIns.Institution.Ico))
            {
                throw new ArgumentNullException("Institution.Ico", $"Institution NIF code is missing for order: '{toTempIns.OrderNumber}'");
            }

            result.ShipToTaxID_URRF_SHAN = toTempIns.Institution.Ico;

            var templateType = toTempIns.Template.GetSpanishFsmType();
            DistributorDto distr = null;
            if (templateType == SpanishFsmType.Transfer || templateType == SpanishFsmType.Mayorista
                || templateType == SpanishFsmType.MayoristaOla
                || templateType == SpanishFsmType.Transfer_Abd
                || templateType == SpanishFsmType.Transfer_Esp_Abd
                || templateType == SpanishFsmType.Transfer_Ene16
                || templateType == SpanishFsmType.Transfer_Otros16
                || templateType == SpanishFsmType.Transfer_Campana
                || templateType == SpanishFsmType.Transfer_CampanaFix
                || templateType == SpanishFsmType.Transfer_Velnevan
                || templateType == SpanishFsmType.TF_Velnevan
                || templateType == SpanishFsmType.Transfer_Puntos
                )
            {
                // we need distributor code in export for order types SupplierToPharmacy and Wholesaler
                if (!discountOrReturn)
                {
                    // Only the main header of these template types gets the distributor key as
                    // bill-to. DistributorId must have a value here, and distr stays null for
                    // every other case.
                    distr = Distributors.ET[toTempIns.DistributorId.Value];
                    result.BillToTaxID_CNID_AN8 = distr.Key;
                }
            }

            // Payment terms are looked up only when PaymentDueDate is set; otherwise the field
            // stays unset.
            if (!string.IsNullOrEmpty(toTempIns.PaymentDueDate))
            {
                result.PaymentTerms_PTC = GetPaymentTerm(toTempIns);
            }
            result.TransportPriority_MOT = null;

            // Reason code for returns
            if (toTempIns.Template.GetSpanishFsmType() == SpanishFsmType.ReturnChange & discountOrReturn)
            {
                result.ReasonCode_RCD = GetReasonCode(toTempIns);
            }

            if (toTempIns.Template.GetSpanishFsmType() == SpanishFsmType.ReturnChange & discountOrReturn)
            {
                result.CollectFlag_FRTH = toTempIns.IsCollected ? "1" : "0";
            }

            // productCount sizes both the declared line count and the detail array, which the
            // caller fills one slot per line.
            result.NumberOfDetailLines_EDDL = GetNumericJDE(productCount);

            if (IncludeDistributorCode)
            {
                result.DistributorCode = toTempIns.DistribInstCode;
            }

            result.OrderDetail = new OrderDetail_type[productCount];
            result.Tipo_de_pedido = toTempIns.Deffered ? "diferido" : "normal"; //Deffered order
            // Null unless the distributor branch above ran, that is, on the main header of the
            // listed template types.
            result.Nombre_ped_Diferido = distr?.Idno1; //Deffered order
            result.Fecha_de_entrega_limite = toTempIns.Deffered ? toTempIns.ShippingDate?.Date.ToString(DATE_FORMAT) : ""; //Deffered order

            if (toTempIns.Platform != null)
            {
                if (toTempIns.DistributorId.HasValue)
                {
                    if (String.IsNullOrEmpty(Distributors.ET[toTempIns.DistributorId.Value].Idno4) || String.IsNullOrEmpty(Distributors.ET[toTempIns.DistributorId.Value].Idno5))
                    {
                        throw new ArgumentNullException("Distributor.Idno4", $"Distributor's Idno4 and Idno5 is mandatory - order: '{toTempIns.OrderNumber}'");
                    }
                }
            }
            // TO_PLATF_INDIV gives "77E", "No" and empty NIF; TO_PLATF_GRUP gives "77E", "71E" and
            // the order's ExternalId; any other or no platform gives "No", "No" and empty.
            result.Posibilidad_de_superar_las_cantidades = (toTempIns.Platform?.Key) == "TO_PLATF_INDIV" || (toTempIns.Platform?.Key) == "TO_PLATF_GRUP" ? "77E" : "No";
            result.Distintos_puntos_de_entrega = (toTempIns.Platform?.Key) == "TO_PLATF_GRUP" ? "71E" : "No"; //Platform Grupo - Optional 71E
            result.NiF_del_Grupo = (toTempIns.Platform?.Key) == "TO_PLATF_GRUP" ? toTempIns.ExternalId : ""; //Platform Grupo - Optional 71E - Required
            result.Pharmacist_name = toTempIns.PharmacistName;

            return result;
        }

        /// <summary>
        /// Quantities carry 5 implied decimals and discounts 2: quantity 3 becomes Value 300000
        /// with DEC "5", and discount 12.5 becomes 1250 with DEC "2". The description is cut to 30
        /// characters.
        /// </summary>
        private static OrderDetail_type CreateDetail(int seqNumber, TransferOrderItemDto toValue, OrderHeader_type header, bool discountOrReturn, bool isReturn = false)
        {
            var result = new OrderDetail_type
            {
                LineSequenceNumber_EDLN = GetNumericJDE(seqNumber, 3),
                NationalCode_CITM = toValue.Product.Sukl.ToString(),
                ItemDescription_DSC1 = ResizeText(toValue.Product.Name, 30),
                QuantityOrdered_UORG = GetNumericJDE(GetItemsNumber(toValue, discountOrReturn, isReturn), 5),
                UnitOfMeasure_UOM = UNIT_OF_MEASURE,
            };

            // SF headers always carry a zero traded discount; other headers use the item discount.
            // Parsing throws if OrderType_DCTO is not an OrderType name.
            if ((OrderType)Enum.Parse(typeof(OrderType), header.OrderType_DCTO) == OrderType.SF)
            {
                result.TradedDiscount_TRDC = GetNumericJDE(0);
            }
            else
            {
                result.TradedDiscount_TRDC = toValue.Discount != 0 ? GetNumericJDE(toValue.Discount, 2) : GetNumericJDE(0);
            }

            // Attached order
            result.Voucher_date = toValue.VoucherDate?.ToString(DATE_FORMAT);
            result.Voucher_number = toValue.Voucher;

            if (isReturn)
            {
                // Return lines carry the item price as the return base price with 2 implied
                // decimals.
                result.ReturnBasePrice_URAT = GetNumericJDE(toValue.Price, 2);
            }

            return result;
        }

        private static decimal? GetItemsNumber(TransferOrderItemDto toValue, bool discountOrReturn, bool isReturn = false)
        {
            // Main lines use Amount, discount lines FreePieces, and return lines the negated
            // ReturnPieces; for example, 4 returned pieces become -4.
            return discountOrReturn ? (isReturn ? -toValue.ReturnPieces : toValue.FreePieces) : toValue.Amount;
        }

        private static string GetReasonCode(TransferOrderDto toTempIns)
        {
            switch (toTempIns.GetSpanishMotivationType())
            {
                case SpanishMotivationType.Compensation:
                    return ReasonCode.CIC.ToString();
                case SpanishMotivationType.Lowering:
                    return ReasonCode.DIS.ToString();
                case SpanishMotivationType.Error:
                    return ReasonCode.WGD.ToString();
                case SpanishMotivationType.Discard:
                    return ReasonCode.CR.ToString();
                default:
                    // Any other motivation type throws, which makes CreateOrderJDE reject the
                    // order.
                    throw new ArgumentOutOfRangeException($"Unknown MotivationType '{toTempIns.GetSpanishMotivationType()}'");
            }
        }

        /// <summary>
        /// A distributor-specific code from the import settings wins when one exists for the
        /// order's DistributorId. Otherwise the code is looked up in JDEPaymentTermsType by
        /// PaymentDueDate, and an entry with a null Key counts as no match and throws.
        /// </summary>
        protected string GetPaymentTerm(TransferOrderDto toTempIns)
        {
            // Retrieves payment code from module settings(DistributorOraclePaymentCodes) if exists. Use old mapping if key haven't exist
            if (toTempIns.DistributorId.HasValue && ImportSettingsProvider?.Settings.DistributorOraclePaymentCodes != null && ImportSettingsProvider.Settings.DistributorOraclePaymentCodes.ContainsKey(toTempIns.DistributorId.Value))
            {
                return ImportSettingsProvider.Settings.DistributorOraclePaymentCodes[toTempIns.DistributorId.Value];
            }

            var payment = SettingsProvider.Settings.JDEPaymentTermsType.FirstOrDefault(q =>
                    q.Key == (!string.IsNullOrEmpty(toTempIns.PaymentDueDate) ? toTempIns.PaymentDueDate : null));

            if (payment.Key == null)
            {
                throw new ArgumentOutOfRangeException($"Unknown PaymentDueDate '{toTempIns.PaymentDueDate}'");
            }

            return payment.Value;
        }

        /// <summary>
        /// The sales rep number is the order owner's PersonalNo as an integer, so a non-numeric
        /// value throws a FormatException. Orders in channel TO_CHANNEL_ICONG use a fixed dummy
        /// personal number instead.
        /// </summary>
        private int GetSalesRepNumber(TransferOrderDto toTempIns)
        {
            var employee = OrgStructureService.GetEmployee(toTempIns.Owner, null, null, true);

            if (employee == null)
                throw new Exception("Employee is null.");
            if (string.IsNullOrEmpty(employee.PersonalNo))
                throw new Exception("Personal No is null or empty.");

            var personalNo = employee.PersonalNo;
            if (toTempIns.Channel != null && toTempIns.Channel.Key == "TO_CHANNEL_ICONG")
            {
                personalNo = ZalrolinEsConstants.IconGroup.DummyPersonalNumber;
            }

            return Convert.ToInt32(personalNo);
        }


        /// <summary>
        /// Main headers give SO for direct-style types and SW for transfer or wholesaler types.
        /// Their extra header gives SF, and ReturnChange gives SO or CO. Attached orders take the
        /// mapping of their parent's type, which must be Direct or Transfer. Any other type throws.
        /// </summary>
        private string GetOrderType(TransferOrderDto toTempIns, bool discountOrReturn)
        {
            var templateType = toTempIns.Template.GetSpanishFsmType();
            switch (templateType)
            {
                case SpanishFsmType.Direct:
                case SpanishFsmType.ContratoPromo:
                case SpanishFsmType.ContratoPromoOla:
                case SpanishFsmType.EquipoInfo:
                case SpanishFsmType.EquipoInfoOla:
                case SpanishFsmType.Fidelizacion:
                case SpanishFsmType.FidelizacionOla:
                case SpanishFsmType.GrupoComprasFidel:
                case SpanishFsmType.GrupoComprasFidelOla:
                case SpanishFsmType.GrupoCompras:
                case SpanishFsmType.Otros:
                case SpanishFsmType.OtrosOla:
                case SpanishFsmType.AndAUR:
                    return !discountOrReturn ? OrderType.SO.ToString() : OrderType.SF.ToString();
                case SpanishFsmType.Transfer:
                case SpanishFsmType.Mayorista:
                case SpanishFsmType.MayoristaOla:
                case SpanishFsmType.FarmanovaFid:
                case SpanishFsmType.Transfer_Abd:
                case SpanishFsmType.Transfer_Esp_Abd:
                case SpanishFsmType.Transfer_Ene16:
                case SpanishFsmType.Transfer_Otros16:
                case SpanishFsmType.Transfer_Campana:
                case SpanishFsmType.Transfer_CampanaFix:
                case SpanishFsmType.Transfer_Velnevan:
                case SpanishFsmType.TF_Velnevan:
                case SpanishFsmType.Transfer_Puntos:
                    return discountOrReturn ? OrderType.SF.ToString() : OrderType.SW.ToString();
                case SpanishFsmType.Attached:
                    if (toTempIns.ParentOrderId == null)
                    {
                        throw new NullReferenceException("Template instance parent is null.");
                    }
                    var parentOrderType = GetBaseParentOrder(toTempIns).Template.GetSpanishFsmType();
                    switch(parentOrderType)
                    {
                        case SpanishFsmType.Direct:
                            return !discountOrReturn ? OrderType.SO.ToString() : OrderType.SF.ToString();
                        case SpanishFsmType.Transfer:
                            return discountOrReturn ? OrderType.SF.ToString() : OrderType.SW.ToString();
                        default:
                            throw new IndexOutOfRangeException("Unknown parent order type");
                    }
                case SpanishFsmType.ReturnChange:
                    return !discountOrReturn ? OrderType.SO.ToString() : OrderType.CO.ToString();
                default:
                    throw new IndexOutOfRangeException("Unknown order type");
            }
        }

        /// <summary>
        /// Goes up only one level: returns the direct parent from the service, or the order itself
        /// when there is no parent.
        /// </summary>
        private TransferOrderDto GetBaseParentOrder(TransferOrderDto toTempIns)
        {
            if (toTempIns.ParentOrderId != null)
            {
                return OrderService.GetOrder(toTempIns.ParentOrderId.Value, false, false);
            }
            else
            {
                return toTempIns;
            }
        }

        /// <summary>
        /// Scales by 10 to the power dec and casts to long, which cuts toward zero: 12.345 with dec
        /// 2 becomes 1234.5 and then 1234. A null value gives Value 0 and DEC "0".
        /// </summary>
        private static numericJDE_Type GetNumericJDE(decimal? value, byte dec = 0)
        {
            var result = new numericJDE_Type
            {
                Value = (long)((value * (decimal)Math.Pow(10, dec)) ?? 0m),
                DEC = value != null ? dec.ToString() : "0"
            };

            return result;
        }

        private static string ResizeText(string text, int maxLength)
        {
            if (string.IsNullOrEmpty(text)) return text;
            // Text of maxLength or longer is cut to exactly maxLength characters; null or empty
            // text is returned unchanged.
            return text.Length >= maxLength ? text.Substring(0, maxLength) : text;
        }


        #endregion

        /// <summary>
        /// Returns the stored last number plus one, or 1 when nothing is stored; a stored "41"
        /// gives 42. A non-numeric stored value throws, and Export calls this outside its try
        /// block.
        /// </summary>
        protected int GetNextSequenceNumber()
        {
            var seqStr = OrgStructureService.GetExtraData(SequenceOwnerId, SeqNoKey);
            if (string.IsNullOrEmpty(seqStr))
            {
                return 1;
            }

            var number = Convert.ToInt32(seqStr) + 1;
            return number;
        }

        /// <summary>
        /// Writes the number as text under SeqNoKey; Export calls this only after a file has been
        /// written.
        /// </summary>
        protected void SetSequenceNumber(int newSeqNo)
        {
            OrgStructureService.SetExtraData(SequenceOwnerId, SeqNoKey, newSeqNo.ToString());
        }
    }
}
