/*
 * Turns transfer orders into a single XML sales-order document, writes it to the export folder,
 * emails it, uploads it over SFTP and optionally to a second FTP server, and records a result per
 * order. Export can first split orders by stock and refresh item brands, then calls
 * ExportToFTPAndSendEmail, which takes the file and results from PrepareExportFile. ExportOrder
 * writes the file from ProduceContent. ProduceContent builds each order in its own fragment,
 * through exportSingleOrder, exportOrderHeader and exportOrderItem, once for the paid part and
 * once for the free part. An order that throws ArgumentNullException is left out and added to
 * FailedOrders. Lists and dictionaries keyed by template id choose the values each order gets, and
 * exportOrderHeader can read and save an institution's points balance while the XML is built.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Welvolor.Notification;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.EnumerationTables;
using Dalnetix.OrgStructure.Service.Contract.Dto;
using Dalnetix.TOrder.Export.Custom.Provider.ES;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.Common.Dao.Contract;
using Serilog;
using Dalnetix.TOrder.Export.Contract.Result;
using Dalnetix.TOrder.Export.Contract;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.TOrder.Dao.Contract;
using Newtonsoft.Json;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Product.Service.Contract.ET;
using Dalnetix.TOrder.Export.Custom;
using Dalnetix.Product.Service.Contract.Dto;

namespace Dalnetix.TOrder.Export.Custom.Provider.JdeEs
{
	/// <summary>
	/// Configured through its properties, most of them keyed by order template id. Lists are
	/// checked for null where they are used. ORDERTYPE_Dictionary, CRM_ORDER_TYPE_Dictionary,
	/// DynamicValuesService, SecurityService and ManageContactDetailService are used without null
	/// checks.
	/// </summary>
	public class FtpAndEmailJdeOracle : FtpAndEmailJde, IExportContentProducer
    {
        protected string FTP_Fault_Message { get; set; }
        protected string FTP_Fault_Subject { get; set; }
        protected string FTP_Fault_SendTo { get; set; }
        
        protected string ERROR_Email { get; set; }
        protected IMaintainDynamicValuesService DynamicValuesService { get; set; }
        
        protected IManageContactDetailService ManageContactDetailService { get; set; }
        /// <summary>
        /// Parsed with new Guid for every header, so it must hold a Guid string. Its dynamic value
        /// for the institution becomes SALES_ORDER_DISCOUNT.
        /// </summary>
        protected string SalesOrderDiscountProfileId { get; set; }
        public ISecurityService SecurityService { get; set; }
        private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<FtpAndEmailJdeOracle>();

        /// <summary>
        /// Put directly in front of the file name to form the SFTP path, with no separator added,
        /// so it needs its own trailing separator.
        /// </summary>
        public string NetworkFolderDramelix { get; set; }
        public string UsernameDramelix { get; set; }
        public string PasswordDramelix { get; set; }

        /// <summary>
        /// When true, Export passes to HandleResults only the results whose order has
        /// UseAdditionalExporterOnly set.
        /// </summary>
        public bool SkipHandlingResults { get; set; } = false;

        /// <summary>
        /// A null or empty host skips the secondary upload. A failed secondary upload is only
        /// logged as a warning.
        /// </summary>
        public string CalnenixFtpHost { get; set; }
        public string CalnenixFtpUser { get; set; }
        public string CalnenixFtpPassword { get; set; }
        public string CalnenixFtpFolder { get; set; }
        public bool CalnenixFtpUseSSL { get; set; }
        public bool CalnenixFtpUsePassive { get; set; }

        /// <summary>
        /// Template ids whose orders SplitOrders checks against stock. When it is null, SplitOrders
        /// returns the list unchanged even if PerformOrderSplitting is on.
        /// </summary>
        protected List<Guid> CheckStocksTemplateIds { get; set; }

		protected static readonly Guid ZalrolinBrandNoSub = new Guid("09AEE02E-4CA6-4890-9493-89256E771310");
		protected static readonly Guid ZalrolinBrandSub = new Guid("AC3C489B-86B6-448A-BEB3-2C5D8DA5B927");

		/// <summary>
		/// Makes Export run SplitOrders before anything is written.
		/// </summary>
		public bool PerformOrderSplitting { get; set; } = false;

		public bool SkipEmailing { get; set; } = false;

		/// <summary>
		/// Templates whose paid part emits an extra 100%-discount line for each item with Pieces2
		/// &gt; 0, and whose free part holds only items with free pieces.
		/// </summary>
		public List<Guid> Pieces2Templates { get; set; }

		/// <summary>
		/// Templates whose lines take their quantity from Pieces2 and always carry the item
		/// discount, in both parts.
		/// </summary>
		public List<Guid> Pieces2WithDiscountTemplates { get; set; }
		    
		public List<Guid> ATTR1ATTR2Templates { get; set; }
		public List<Guid> ADDITIONAL_DISC_PERCENTAGETemplates { get; set; }
		public List<Guid> ALLOCATION_REQUIREDTemplates { get; set; }
		public List<Guid> POINTS_REDEEMED_Templates { get; set; }
		/// <summary>
		/// The value for each template is either a literal written to ADDITIONAL_DISC_TYPE, or
		/// "read-profile-" followed by the Guid of a dynamic-value profile that is read for the
		/// institution.
		/// </summary>
		public Dictionary<Guid, string> ADDITIONAL_DISC_TYPETemplates { get; set; }
		public Dictionary<Guid, string> ANTICIPATED_DISCOUNT_FLAGTemplates { get; set; }
		/// <summary>
		/// Must contain every exported template id, because a missing id fails the order in
		/// exportOrderHeader. The mapped value is also compared against ORDERTYPES_ToUse_TONumber2.
		/// </summary>
		public Dictionary<Guid, string> ORDERTYPE_Dictionary { get; set; }
		public Dictionary<Guid, string> CRM_ORDER_TYPE_Dictionary { get; set; }
		/// <summary>
		/// Dynamic-value profile holding an institution's available points, which is read and
		/// updated for POINTS_REDEEMED_Templates.
		/// </summary>
		protected Guid Puntos_disponibles { get; set; }
		/// <summary>
		/// Templates in which items with a positive CashDiscount are exported with CashDiscount as
		/// unit price and quantity 1.
		/// </summary>
		public List<Guid> CashDiscountTemplates { get; set; }
		public List<string> ORDERTYPES_ToUse_TONumber2 { get; set; }
		/// <summary>
		/// Org unit names, compared by name. If the user on the first returned order state belongs
		/// to one of them, an order redeeming more points than are available is still exported.
		/// </summary>
		public List<string> OrgUnits_To_ForceExport_POINTS_REDEEMED { get; set; }

        public override void Export(List<TransferOrderDto> orders)
        {
            // Splitting runs first, so items that are short of stock are saved as a separate order
            // and removed from the order exported here.
            if (PerformOrderSplitting)
            {
                orders = this.SplitOrders(orders);
            }
			
            //set brand id for brand and substring
			foreach (TransferOrderDto o in orders)
			{
				foreach (TransferOrderItemDto item in o.Items)
				{
					// Replaces each item's Brand object with the Brands.ET entry that has the same
					// id.
					item.Product.Brand = Brands.ET[item.Product.Brand.Id];
				}
			}
			List<OrderResult> exported = ExportToFTPAndSendEmail(orders);
					
			// Normally every result is handled. Otherwise only results for orders flagged
			// UseAdditionalExporterOnly are handled, and only when at least one such order exists.
			if (!SkipHandlingResults)
			{
				HandleResults(exported);
			}
			else
			{
				if(exported.Any(x=>x.Order.UseAdditionalExporterOnly))
					HandleResults(exported.Where(x=>x.Order.UseAdditionalExporterOnly));
            }
        }

		/// <summary>
		/// Returns the path of the written file, or null when the input is empty or every order
		/// failed. The file is still written when all orders fail.
		/// </summary>
		protected override string ExportOrder(IEnumerable<TransferOrderDto> toList, int sequenceNumber)
		{
			if (toList == null)
			{
				throw new ArgumentNullException("toList");
			}
			if (!toList.Any())
			{
				return null;
			}
			DateTime exportTime = DateTime.Now;
			// Reset before ProduceContent, because ProduceContent appends each failed order to
			// this list.
			FailedOrders = new List<TransferOrderDto>();
			List<TransferOrderDto> orders = toList.ToList();
			// The name is ES_ARV_ELC_SO_ followed by the export time as ddMMyyyyHHmmss in
			// invariant culture, with an xml extension.
			string destinationFile = Path.Combine(ExportPath, Path.ChangeExtension("ES_ARV_ELC_SO_" + exportTime.ToString("ddMMyyyyHHmmss", CultureInfo.InvariantCulture), "xml"));
			string contentString = ProduceContent(orders, exportTime, sequenceNumber);
			using (var textWriter = File.CreateText(Path.Combine(ExportPath, destinationFile)))
			{
				textWriter.Write(contentString.ToString());
			}
			// The file counts as exported as long as at least one order did not fail. This is
			// decided by comparing counts with the input.
			if (FailedOrders.Count != orders.Count)
			{
				return destinationFile;
			}
			return null;
		}
     
		/// <summary>
		/// Writes one part of an order as a G_ORDER_HEADER with its lines. paidPieces is true for
		/// the paid part and false for the free part. orderPartNo goes into the document reference
		/// and controls the points handling in the header.
		/// </summary>
		private void exportSingleOrder(XmlWriter xw, TransferOrderDto order, bool paidPieces, int orderPartNo)
		{
			IList<TransferOrderItemDto> items = order.Items;
			if (Pieces2Templates != null && Pieces2Templates.Contains(order.TemplateId))
			{
				// For Pieces2 templates, the paid part takes items with an amount or with Pieces2,
				// and the free part takes items with free pieces.
				items = order.Items.Where(x =>
				{
					if((paidPieces && (x.Amount > 0 || (x.Pieces2 != null && x.Pieces2 > 0)))
					   || (!paidPieces && x.FreePieces > 0))
					{
						return true;
					}
                    return false;
				}).ToList();
			}
			else
			{
				// For other templates, the paid part takes items with an amount and the free part
				// takes items with free pieces or Pieces2. The cash-discount test does not look at
				// paidPieces, so an item that qualifies passes the filter in both parts.
				items = order.Items.Where(x =>
				{
					if (paidPieces && x.Amount > 0)
					{
						return true;
					}
					else if(x.CashDiscount > 0 && CashDiscountTemplates != null && CashDiscountTemplates.Contains(order.TemplateId))
					{
						return true;
					}
					else if(!paidPieces && (x.FreePieces > 0 || (x.Pieces2 != null && x.Pieces2 > 0)))
					{
						return true;
					}
					return false;
				}).ToList();
			}
			// totalLines is the number of lines the loop below emits, counting a separate
			// Pieces2 line on the paid part.
			int totalLines = items.Count;
			// Example for the paid part: item A has Amount 3 and Pieces2 1, item B has Amount 0
			// and Pieces2 2. That gives items.Count 2, but totalLines = 1 + 2 = 3: A's normal
			// line, A's Pieces2 line and B's Pieces2 line.
			if (Pieces2Templates != null && Pieces2Templates.Contains(order.TemplateId))
			{
				totalLines = items.Count(x => paidPieces ? x.Amount > 0 : x.FreePieces > 0)
				             + (paidPieces ? items.Count(x => x.Pieces2 != null && x.Pieces2.Value > 0) : 0);
			}
			// The header leaves G_ORDER_HEADER and LIST_ORDER_LINE open. The two WriteEndElement
			// calls at the end of this method close them.
			exportOrderHeader(xw, order, totalLines, orderPartNo);
			int itemsNo = 1;
			foreach (TransferOrderItemDto item in items)
			{
				// A Pieces2 item can emit two lines: its normal line, when it has an amount in
				// the paid part or free pieces in the free part, and a separate Pieces2 line that
				// gets a 100% discount on the paid part.
				if (Pieces2Templates != null 
				 && Pieces2Templates.Contains(order.TemplateId))
				{
					if (paidPieces ? item.Amount > 0 : item.FreePieces > 0)
					{
						exportOrderItem(xw, order, item, itemsNo++, paidPieces);
					}
					//now export two pieces with 100 % discounts
					if (paidPieces && item.Pieces2 != null)
					{
						if (item.Pieces2.Value > 0)
						{
							exportOrderItem(xw, order, item, itemsNo++, paidPieces, true);
						}
					}
				}
				else
				{
					// Templates without Pieces2 emit exactly one line per filtered item, which
					// matches totalLines = items.Count.
					exportOrderItem(xw, order, item, itemsNo++, paidPieces);
				}
			}
			// Closes LIST_ORDER_LINE first, then G_ORDER_HEADER.
			xw.WriteEndElement();
			xw.WriteEndElement();
		}

		/// <summary>
		/// Writes the header fields of one order part and opens LIST_ORDER_LINE for the caller. A
		/// missing template mapping or a points overdraft that is not allowed is mailed here and
		/// then thrown as ArgumentNullException, which ProduceContent turns into a failed order.
		/// </summary>
		protected void exportOrderHeader(XmlWriter xw, TransferOrderDto order, int totalLines, int orderPartNo)
		{
			xw.WriteStartElement("G_ORDER_HEADER");
			// A missing mapping is logged, mailed to ERROR_Email and thrown. Whatever the header
			// has written so far is discarded along with the order's fragment.
			if (!(ORDERTYPE_Dictionary.ContainsKey(order.TemplateId)))
			{
				string errMsg = $"Template Id:'{order.TemplateId}' template name:'{order.TemplateName}' for order number '{order.OrderNumber}' order id: '{order.Id}' not found in ORDERTYPE_Dictionary. Export cancelled." +
				                $" Please ask Administrator to configure ORDERTYPE_Dictionary property in 'APP_TOEXPORTER_LIVE' module settings,' ";
				Log.Error(errMsg);
				SendErrorMail(null, errMsg, "Export to Oracle - configuration error", ReplyTo, Sender, ERROR_Email);
				throw new ArgumentNullException("ORDERTYPE_Dictionary", errMsg);
			}
			xw.WriteElementString("ORDERTYPE", ORDERTYPE_Dictionary[order.TemplateId]);
			xw.WriteElementString("CURRENCY", "EUR");
			// Order types listed in ORDERTYPES_ToUse_TONumber2 use the distributor's order number
			// as the reference. Others use the order number plus the part number: order 7001 gives
			// 7001_0 for the paid part and 7001_1 for a free part written after it.
			if (ORDERTYPES_ToUse_TONumber2 != null && ORDERTYPES_ToUse_TONumber2.Any(x => x == ORDERTYPE_Dictionary[order.TemplateId]))
			{
				xw.WriteElementString("ORIG_SYS_DOCUMENT_REF", order.DistributorOrderNumber);
			}
			else
			{
				xw.WriteElementString("ORIG_SYS_DOCUMENT_REF", order.OrderNumber + "_" + orderPartNo.ToString());
			}
			xw.WriteElementString("ORDERED_DATE", order.Date.ToString("dd-MMM-yyyy HH:mm:ss", CultureInfo.InvariantCulture));
			// CUSTOMER_PO_NUMBER repeats the order date in the same format as ORDERED_DATE.
			xw.WriteElementString("CUSTOMER_PO_NUMBER", order.Date.ToString("dd-MMM-yyyy HH:mm:ss", CultureInfo.InvariantCulture));

			xw.WriteElementString("PAYMENT_TERM", mapPaymentDueDate(order.PaymentDueDate));
			xw.WriteElementString("SHIP_TO", order.Institution.Ico);
			xw.WriteElementString("UNIQUE_CUSTOMER_REFERENCE_NUMBER", order.Institution.Ico);

			IList<DFItemValueDto> discount;
			// new Guid throws FormatException for a malformed profile id. ProduceContent does not
			// catch that exception, so it propagates out of ProduceContent.
			discount = DynamicValuesService.GetValue(new Guid(SalesOrderDiscountProfileId), order.Institution.Id, null, null, null);
			// Only the first returned value is used, and no value gives an empty element.
			xw.WriteElementString("SALES_ORDER_DISCOUNT", (discount != null && discount.Count > 0 && discount[0].Value != null) ? discount[0].Value : "");
			xw.WriteElementString("CUSTOMER_NUMBER", order.Institution.Ico);
			xw.WriteElementString("TOTAL_NR_OF_LINES", totalLines.ToString());
			// The sales rep is the owner's personal number, replaced by a fixed constant for the
			// TO_CHANNEL_ICONG channel.
			string salesRepIld = SecurityService.GetUser(order.Owner).PersonalNo;
			if (order.Channel != null && order.Channel.Key == "TO_CHANNEL_ICONG")
			{
				salesRepIld = ZalrolinEsConstants.IconGroup.DummyPersonalNumber;
			}
			xw.WriteElementString("SALESREP_ID", salesRepIld);
			// SHIPMENT_PRIORITY is written only for exactly "Standard" or "High". Any other value
			// leaves the element out.
			if (order.Priority != null)
			{
				if (order.Priority == "Standard" || order.Priority == "High")
				{
					xw.WriteElementString("SHIPMENT_PRIORITY", order.Priority);
				}
			}
			// Same rule as the ORDERTYPE check: log, mail to ERROR_Email and throw, so the order
			// is marked as failed.
			if (!(CRM_ORDER_TYPE_Dictionary.ContainsKey(order.TemplateId)))
			{ 
				string errMsg = $"Template Id:'{order.TemplateId}' template name:'{order.TemplateName}' for order number '{order.OrderNumber}' order id: '{order.Id}' not found in CRM_ORDER_TYPE_Dictionary. Export cancelled." +
				                $" Please ask Administrator to configure CRM_ORDER_TYPE_Dictionary property in 'APP_TOEXPORTER_LIVE' module settings,' ";
				Log.Error(errMsg);
				SendErrorMail(null, errMsg, "Export to Oracle - configuration error", ReplyTo, Sender, ERROR_Email);
				throw new ArgumentNullException("ORDERTYPE_Dictionary", errMsg);
			}
			string crmType = CRM_ORDER_TYPE_Dictionary[order.TemplateId];
			xw.WriteElementString("CRM_ORDER_TYPE", crmType.ToString());
			// The distributor is fetched separately for each of these two elements. No distributor
			// gives empty values.
			xw.WriteElementString("WHOLESALER_SITE", order.DistributorId == null ? "" : DistributorService.GetDistributorSimple(order.DistributorId.Value).Idno3);
			// Yes only when the distributor's Idno2 equals TRANSDIRECT, ignoring case. A null
			// Idno2 gives No.
			xw.WriteElementString("TRANSDIRECT", order.DistributorId == null ? "" : DistributorService.GetDistributorSimple(order.DistributorId.Value).Idno2?.ToUpperInvariant() == "TRANSDIRECT" ? "Yes" : "No");
			xw.WriteElementString("COOPERATIVE_NR", order.DistribInstCode ?? "");
			// From here on, crmType is reused as a scratch string for the remaining fields.
			crmType = (ALLOCATION_REQUIREDTemplates != null && ALLOCATION_REQUIREDTemplates.Contains(order.TemplateId)) ? "Yes" : "No";
			xw.WriteElementString("ALLOCATION_REQUIRED", crmType.ToString());
			crmType = "";
			// Points templates write the redeemed points and their share of the ordered points.
			// For part 0 they also check for an overdraft and save the reduced balance.
			if (POINTS_REDEEMED_Templates != null && POINTS_REDEEMED_Templates.Contains(order.TemplateId))
			{
				IList<DFItemValueDto> points = DynamicValuesService.GetValue(Puntos_disponibles, order.Institution.Id, null, null, null);
				// A missing profile value counts as a balance of 0. A value that is not an
				// invariant-culture decimal throws FormatException.
				decimal available = (points == null || points.Count == 0) ? 0 : decimal.Parse(points[0].Value, CultureInfo.InvariantCulture);
				// PointsConfirmed is used unless it is zero, in which case PointsCalculated is
				// used.
				decimal ordered = order.PointsConfirmed == 0 ? order.PointsCalculated : order.PointsConfirmed;
				// Later parts of the same order read the balance after the first part reduced it.
				if (orderPartNo > 0 && points != null && points.Count > 0) available += ordered;
				Log.Information($"Puntos disponibles' profile:'{available}' order points: '{ordered}' for pharmacy Id:'{order.InstitutionId}' and order Id:'{order.Id}'");
				// Example with balance 100 and 30 ordered: part 0 writes 30 and 100.00 and saves
				// 70. Part 1 reads 70, adds the 30 back, writes the same 30 and 100.00, and saves
				// nothing.
				crmType = Math.Min(ordered, available).ToString(CultureInfo.InvariantCulture);
				xw.WriteElementString("POINTS_REDEEMED", crmType);
				// Example with balance 20 and 50 ordered: POINTS_REDEEMED is 20 and
				// POINTS_DISC_PERCENT is 20 / 50 * 100 = 40.00.
				decimal pointDiscountPercent = ordered == 0 ? 0 : (Math.Min(ordered, available) / ordered) * 100;
				crmType = pointDiscountPercent.ToString("N2", CultureInfo.InvariantCulture);
				xw.WriteElementString("POINTS_DISC_PERCENT", crmType.ToString());
				// The overdraft check runs only for part 0, so a second part never repeats the
				// mail. The mail is sent whether the export is then allowed or not.
				if (orderPartNo == 0 && available < ordered)
				{
					bool exportEnabled = false;
					string errMsg = $"Warning: Pharmacy Name:'{order.Institution?.Name}' NIF:'{order.Institution?.Ico}' Order number '{order.OrderNumber}' template name:'{order.TemplateName}' Points redeemed:'{ordered}' is more than available points:'{available}'." +
					                $"Order made by user:'{order.OwnerName}' (order id:'{order.Id}'). Please check the order.";

					var states = OrderService.GetTransferOrderStates(order.Id, SecurityService.CurrentUser.Login);
					// When no org-unit list is configured, the error is logged and the overdraft
					// is not allowed.
					if (OrgUnits_To_ForceExport_POINTS_REDEEMED == null)
					{
                        Log.Error("OrgUnits_To_ForceExport_POINTS_REDEEMED property of FtpAndEmailJdeOracle not initialized");
                    }
					else if(states.Count > 0 && OrgUnits_To_ForceExport_POINTS_REDEEMED.Any(x =>
						    states[0].UserOrgUnits.Any(o => o.Name == x)))
					{
						// The overdraft is allowed only if at least one state is returned and that
						// state's user belongs to a listed org unit.
						errMsg += $" Order state last changed by '{states[0].User.Name}' from '{string.Join(",", states[0].UserOrgUnits.Where(o => OrgUnits_To_ForceExport_POINTS_REDEEMED.Contains(o.Name)).Select(o=> o.Name).Distinct())}' - export enabled.";
                        exportEnabled = true;
					}
					else
					{
						errMsg += " Order export failed. To Enable export of the order, send the order to Enviado by a user from '" +
						          string.Join(",", OrgUnits_To_ForceExport_POINTS_REDEEMED) + "'.";
					}

					Log.Information(errMsg);
					SendErrorMail(null, errMsg, "Export to Oracle - points exceeding error", ReplyTo, Sender, ERROR_Email);
                    // The exception makes ProduceContent drop this order's fragment and add the
                    // order to FailedOrders.
                    if(!exportEnabled)
						throw new ArgumentNullException("Export to Oracle - points exceeding error", errMsg);
				}
				// The balance is saved only for part 0 and only when a profile value exists. An
				// allowed overdraft saves a negative balance, for example 20 - 50 = -30. The save
				// happens while the XML is built, before the file is written or uploaded.
				decimal newPoints = available - ordered;
				if (orderPartNo == 0 && points != null && points.Count > 0)
				{
					points[0].Value = newPoints.ToString(CultureInfo.InvariantCulture);
					Log.Information($"UPDATING 'Puntos disponibles' profile from '{available}' to '{newPoints}' (points were '{ordered}') for pharmacy Id:'{order.InstitutionId}'");
					DynamicValuesService.SaveValue(points[0]);
				}
			}
			else
			{
				// Templates without points get empty POINTS_REDEEMED and POINTS_DISC_PERCENT
				// elements.
				xw.WriteElementString("POINTS_REDEEMED", crmType);
				xw.WriteElementString("POINTS_DISC_PERCENT", crmType.ToString());
			}
			crmType =  order.Deffered ? "Yes" : "No";
			xw.WriteElementString("DEFERRED", crmType.ToString());
			// DEFERRED_DATE is the shipping date, or empty when there is none.
			crmType = (order.ShippingDate == null) ? "" : ((DateTime)order.ShippingDate).ToString("dd-MMM-yyyy HH:mm:ss", CultureInfo.InvariantCulture);
			xw.WriteElementString("DEFERRED_DATE", crmType.ToString());
			crmType = ANTICIPATED_DISCOUNT_FLAGTemplates != null && ANTICIPATED_DISCOUNT_FLAGTemplates.ContainsKey(order.TemplateId) ? ANTICIPATED_DISCOUNT_FLAGTemplates[order.TemplateId] : "";
			xw.WriteElementString("ANTICIPATED_DISCOUNT_FLAG", crmType.ToString());
			crmType = "No";
			xw.WriteElementString("NEGATIVE_ALLOWED", crmType.ToString());
			crmType = order.Institution.Name;
			xw.WriteElementString("CUSTOMER_NAME", crmType.ToString());
			crmType = order.Institution.SortName;
			xw.WriteElementString("ALTERNATIVE_NAME", crmType.ToString());
			crmType = order.Institution.Address.EmailWork;
			if (crmType == null)
				crmType = "";
			xw.WriteElementString("CUSTOMER_EMAIL_ADDRESS", crmType.ToString());
			crmType = order.Institution.Address.Line1;
			xw.WriteElementString("CUSTOMER_ADDRESS1", crmType.ToString());
			crmType = order.Institution.Address.Line2;
			if (crmType == null)
				crmType = "";
			xw.WriteElementString("CUSTOMER_ADDRESS2", crmType.ToString());
			crmType = order.Institution.Address.Line3;
			if (crmType == null)
				crmType = "";
			xw.WriteElementString("CUSTOMER_ADDRESS3", crmType.ToString());
			crmType = order.Institution.Address.City;
			xw.WriteElementString("CUSTOMER_ADDRESS4", crmType.ToString());
			// The parent geo unit's name fills both CUSTOMER_CITY and STATE_CODE. Only the name
			// Andorra gives the country AD; any other name, or none, gives ES. The country code
			// also fills COUNTY.
			crmType = ManageContactDetailService.GetParentGeounitName(order.Institution.Address.GeoUnit.Id);
			if (crmType == null)
				crmType = "";
			xw.WriteElementString("CUSTOMER_CITY", crmType.ToString());
			xw.WriteElementString("STATE_CODE", crmType.ToString());
			crmType = (crmType == "Andorra" ? "AD" : "ES");
			xw.WriteElementString("CUSTOMER_COUNTRY", crmType.ToString());
			xw.WriteElementString("COUNTY", crmType.ToString());
			crmType = order.Institution.Address.Zip;
			xw.WriteElementString("ZIP_CODE", crmType.ToString());
			crmType = order.Institution.SortName;
			xw.WriteElementString("LOCATION_NUMBER", crmType.ToString());
			crmType = order.Institution.Address.PhoneWork1;
			if (crmType == null)
				crmType = "";
			xw.WriteElementString("PHONE_NUMBER", crmType.ToString());
			// Left open on purpose: exportSingleOrder writes the lines into it and then closes it.
			xw.WriteStartElement("LIST_ORDER_LINE");
		}

        /// <summary>
        /// Matches the day count as an exact string. "30" gives EU-30 Days, while "31", " 30" or
        /// null give Immediate.
        /// </summary>
        protected string mapPaymentDueDate(string due)
        {
            if (due == "15")
            {
                return "EU-15 Days";
            }

            if (due == "30")
            {
                return "EU-30 Days";
            }

            if (due == "45")
            {
                return "EU-45 Days";
            }

            if (due == "60")
            {
                return "EU-60 Days";
            }

            if (due == "90")
            {
                return "EU-90 Days";
            }

            if (due == "120")
            {
                return "EU-120 Days";
            }

            if (due == "150")
            {
                return "EU-150 Days";
            }

            if (due == "180")
            {
                return "EU-180 Days";
            }

            return "Immediate";
        }

		/// <summary>
		/// Writes one G_ORDER_LINE. i is the running line number from exportSingleOrder, and
		/// pieces2 marks the extra 100%-discount line of a Pieces2 template.
		/// </summary>
		private void exportOrderItem(XmlWriter xw, TransferOrderDto order, TransferOrderItemDto item, int i, bool paidPieces, bool pieces2 = false)
        {
			xw.WriteStartElement("G_ORDER_LINE");
			xw.WriteElementString("LINE_NUMBER", i.ToString());
			xw.WriteElementString("REQUEST_DATE1", order.Date.ToString("dd-MMM-yyyy HH:mm:ss", CultureInfo.InvariantCulture));
			xw.WriteElementString("ORDER_QUANTITY_UOM", "EA");
			xw.WriteElementString("INVENTORY_ITEM", item.Product.Sap);
			xw.WriteElementString("ITEM_DESCRIPTION", item.Product.Name);

				xw.WriteElementString("UNIQUE_ITEM_REFERENCE_CODE", item.Product.Sukl);
				// Cash-discount lines send CashDiscount as the unit price with quantity 1. The
				// custom format drops trailing zeros and writes nothing for zero: 12.50 gives
				// 12.5, and 0 gives an empty element.
				if (item.CashDiscount > 0 && CashDiscountTemplates != null && CashDiscountTemplates.Contains(order.TemplateId))
				{
					xw.WriteStartElement("UNIT_SELLING_PRICE");
					xw.WriteValue(item.CashDiscount.ToString("#######.##", CultureInfo.InvariantCulture));
					xw.WriteEndElement();
					xw.WriteElementString("LINE_ORDERED_QUANTITY", 1.ToString());
				}
				else
				{
					xw.WriteStartElement("UNIT_SELLING_PRICE");
					xw.WriteValue(item.UnitPrice.ToString("#######.##", CultureInfo.InvariantCulture));
					xw.WriteEndElement();
					if (Pieces2Templates != null && Pieces2Templates.Contains(order.TemplateId))
					{
						// For Pieces2 templates, the extra line carries Pieces2. The normal line
						// carries Amount in the paid part or FreePieces in the free part.
						xw.WriteElementString("LINE_ORDERED_QUANTITY", pieces2 ? item.Pieces2.Value.ToString() : paidPieces ? item.Amount.ToString("#") : item.FreePieces.ToString("#"));
                    }
					else if (Pieces2WithDiscountTemplates != null && Pieces2WithDiscountTemplates.Contains(order.TemplateId))
					{
						// Pieces2WithDiscount templates send Pieces2 as the quantity in every
						// part.
						xw.WriteElementString("LINE_ORDERED_QUANTITY", item.Pieces2.Value.ToString());
					}
					else
					{
						// For other templates, paid lines send Amount, or CashDiscount when Amount
						// is not positive. Free lines send FreePieces plus Pieces2, so 2 + 1 gives
						// 3. The "#" format writes an empty element for 0.
						xw.WriteElementString("LINE_ORDERED_QUANTITY", paidPieces ? (item.Amount > 0 ? item.Amount : item.CashDiscount).ToString("#") : (item.FreePieces + ((item.Pieces2 != null) ? item.Pieces2.Value : 0)).ToString("#"));
					}
				}
				xw.WriteElementString("LINE_ORDERED_QUANTITY_UOM", "EA");
				xw.WriteStartElement("DISCOUNT_PERCENTAGE");
				// Pieces2WithDiscount templates always send the item discount. In other templates,
				// free lines get an empty DISCOUNT_PERCENTAGE and the extra Pieces2 line gets
				// 100.00. The format turns 15 into 15.00 and 0 into .00.
				if (Pieces2WithDiscountTemplates != null && Pieces2WithDiscountTemplates.Contains(order.TemplateId))
				{
					xw.WriteValue(item.Discount.ToString("#######.00", CultureInfo.InvariantCulture));
				}
				else if(paidPieces)
				{
					if (Pieces2Templates != null && Pieces2Templates.Contains(order.TemplateId))
					{
						xw.WriteValue(pieces2 ? "100.00" : item.Discount.ToString("#######.00", CultureInfo.InvariantCulture));
					}
					else
					{
						xw.WriteValue(item.Discount.ToString("#######.00", CultureInfo.InvariantCulture));
					}
				}
				xw.WriteEndElement();

            //attributess
            string context = "";
            string attr1 = "";
            string attr2 = "";
            {
	            // CONTEXT is the same fixed text on every line.
	            context = "ES Additional Details";
            }

            if (ADDITIONAL_DISC_PERCENTAGETemplates != null && ADDITIONAL_DISC_PERCENTAGETemplates.Contains(order.TemplateId))
            {
				// Formatted with N2 under the current thread culture, so its decimal separator can
				// differ from the invariant numbers used elsewhere in the document.
				attr1 = item.DiscountNoleg.ToString("N2");
            }

			if (ADDITIONAL_DISC_TYPETemplates != null && ADDITIONAL_DISC_TYPETemplates.ContainsKey(order.TemplateId))
			{
				string attr2Descriptor = ADDITIONAL_DISC_TYPETemplates[order.TemplateId];
				// A descriptor of read-profile- followed by a Guid reads that dynamic-value
				// profile for the institution and uses its first value, leaving the attribute
				// empty when there is none. Any other descriptor is written as it is.
				if (attr2Descriptor.StartsWith("read-profile-"))
				{
					string dfId = attr2Descriptor.Replace("read-profile-","");
					IList<DFItemValueDto> discount;
					discount = DynamicValuesService.GetValue(new Guid(dfId), order.Institution.Id, null, null, null);
					if (discount != null && discount.Count > 0 && discount[0].Value != null)
					{
						attr2 = discount[0].Value;
					}
				}
				else
				{
					attr2 = attr2Descriptor;
				}
					
			}
			xw.WriteElementString("CONTEXT", context);
			xw.WriteElementString("ADDITIONAL_DISC_PERCENTAGE", attr1);
			xw.WriteElementString("ADDITIONAL_DISC_TYPE", attr2);
			// ATTRIBUTE3 to ATTRIBUTE15 are always written empty, so every line has the same set
			// of elements.
			xw.WriteElementString("ATTRIBUTE3", "");
			xw.WriteElementString("ATTRIBUTE4", "");
			xw.WriteElementString("ATTRIBUTE5", "");
			xw.WriteElementString("ATTRIBUTE6", "");
			xw.WriteElementString("ATTRIBUTE7", "");
			xw.WriteElementString("ATTRIBUTE8", "");
			xw.WriteElementString("ATTRIBUTE9", "");
			xw.WriteElementString("ATTRIBUTE10", "");
			xw.WriteElementString("ATTRIBUTE11", "");
			xw.WriteElementString("ATTRIBUTE12", "");
			xw.WriteElementString("ATTRIBUTE13", "");
			xw.WriteElementString("ATTRIBUTE14", "");
			xw.WriteElementString("ATTRIBUTE15", "");

			xw.WriteEndElement();
		}
		/// <summary>
		/// Takes the file and the per-order results from PrepareExportFile and delivers the file.
		/// With no file, the results are returned untouched. An email failure only turns Exported
		/// results into Failed and delivery continues. An SFTP failure marks them with an FTP
		/// message and stops.
		/// </summary>
		public virtual List<OrderResult> ExportToFTPAndSendEmail(List<TransferOrderDto> orders)
        {
            string fileName;
            string remoteFilePath;

            List<OrderResult> result;
			
			var file = PrepareExportFile(orders, out result);

			if (!string.IsNullOrEmpty(file))
			{
				Log.Information("Sending file {0} by email to: {1}", file, SendTo);
				try
				{
					if (!SkipEmailing)
					{
						SendEmail(file, "");
					}
				}
				catch (Exception e)
				{
					Log.Error(e, "Sending file via email failed");
					// Only results that are still Exported are changed. The SFTP step below runs
					// either way.
					foreach (OrderResult orderResult in result.Where(r => r.Status == OrderResultStatus.Exported))
					{
						orderResult.Status = OrderResultStatus.Failed;
					}
				}
				Log.Information("Saving JDE {File} to FTP {Path} under {Login}", file, NetworkPath + NetworkFolderDramelix, UsernameDramelix);
                try
                {                
					// The secondary FTP upload sits inside this block, so it runs only after the
					// SFTP upload and its check have succeeded.
					using (var ftp = new SftpService(NetworkPath, NetworkPort, UsernameDramelix, PasswordDramelix, true))
                    {
                        fileName = Path.GetFileName(file);
                        // Plain concatenation, so NetworkFolderDramelix must end with a separator.
                        remoteFilePath = NetworkFolderDramelix + fileName;
                        ftp.UploadFile(remoteFilePath, file);

                        // Downloads the uploaded file again and compares it with the local file. A
                        // mismatch throws into the catch below, so the results are marked Failed.
                        VerifyCorrectUpload(file, (f) => ftp.DownloadFile(remoteFilePath, f));
                        Log.Information("Saving to primary FTP succeeded");

                        // Every result is recorded against the file name, including any already
                        // marked Failed by the email step.
                        foreach (OrderResult r in result)
                        {
                            SaveExporterFile(r.Order, fileName, true);
                        }

                        // Calnenix FTP
						if (!String.IsNullOrEmpty(CalnenixFtpHost))
						{
							Log.Information("Uploading to Calnenix FTP");

							var allogaftp = new FtpClient(CalnenixFtpHost, CalnenixFtpUser, CalnenixFtpPassword);

							try
							{

								allogaftp.Upload(CalnenixFtpFolder, file, CalnenixFtpUseSSL, CalnenixFtpUsePassive);

								// The check downloads CalnenixFtpFolder + "/" + file name. A
								// failure is logged as a warning and changes no result.
								VerifyCorrectUpload(file, (f) => allogaftp.Download(CalnenixFtpFolder + "/" + fileName, f, false, true));

								Log.Information("Saving to Calnenix FTP succeeded");
							}
							catch (Exception e)
							{
								Log.Warning(e, "Saving to Calnenix failed, not critical");
							}
						}
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e, "Saving file to FTP failed");
                    // Any failure in the SFTP upload, the verification or SaveExporterFile ends up
                    // here. Exported results become Failed with a fixed message, UseNote2 and
                    // FtpFailureDate are set, and one mail goes to FTP_Fault_SendTo.
                    foreach (OrderResult r in result.Where(r => r.Status == OrderResultStatus.Exported))
                    {
                        r.Status = OrderResultStatus.Failed;
                        r.Message = "Can't save order to FTP";
                        r.UseNote2 = true;
                        if (r.Order != null)
                        {
                            r.Order.FtpFailureDate = DateTime.Now;
                        }
                    }
                    Log.Information("Sending emails about non-functional FTP");
                    SendErrorMail(null, $"The connection to FTP failed at {DateTime.Now:dd-MMM-yyyy HH:mm:ss}", FTP_Fault_Subject, ReplyTo, Sender, FTP_Fault_SendTo);
                    return result;
                }
			}
            return result;
        }
		/// <summary>
		/// Downloads into a temporary file through the given delegate, then compares the length and
		/// then the bytes, throwing ApplicationException on a mismatch. Path.GetTempFileName
		/// creates the file empty, so a download that writes nothing shows up as a length mismatch
		/// when the source is not empty. The temporary file is deleted even when the check fails.
		/// </summary>
		private void VerifyCorrectUpload(string file, Action<string> downloadFile)
		{
			string tempFile = Path.GetTempFileName();

			try
			{
				downloadFile(tempFile);

				if (!File.Exists(tempFile)
					|| (new FileInfo(file)).Length != (new FileInfo(tempFile)).Length)
				{
                        Log.Warning("Source file size doesn't match the file downloaded from FTP");
                        throw new ApplicationException("File size mismatch");
                    }

                    if (!File.ReadAllBytes(file).SequenceEqual(File.ReadAllBytes(tempFile)))
                    {
                        Log.Warning("Source file content is not equal to the file downloaded from FTP");
                        throw new ApplicationException("Content mismatch");
                    }
                }
                finally
                {
                    File.Delete(tempFile);
                }
            }

        /// <summary>
        /// There is no try here, so a mail failure reaches the caller. In exportOrderHeader that
        /// happens before the intended ArgumentNullException.
        /// </summary>
        protected void SendErrorMail(string attachment, string body, string subject, string replyTo, string sender, string sendTo)
        {
            var mail = MailSender.BuildMessage(sender, sendTo, subject, replyTo, body, null, attachment);
            MailSender.SendEmail(mail);            
        }

		/// <summary>
		/// Returns the orders to export. Orders from CheckStocksTemplateIds templates lose their
		/// items that are short of stock; those items are saved as a new child order. Orders whose
		/// items are all short are moved to a no-stock state and dropped.
		/// </summary>
		protected List<TransferOrderDto> SplitOrders(List<TransferOrderDto> orders)
		{
			if (CheckStocksTemplateIds == null)
				return orders;
			
			var splittedOrders = new List<TransferOrderDto>();

			foreach (TransferOrderDto order in orders)
			{
				if (!CheckStocksTemplateIds.Contains(order.Template.Id))
				{
					splittedOrders.Add(order);
					continue;
				}

				var stocks = DistributorService.GetStock(
					order.DistributorId ?? Guid.Empty,
					order.Institution.Id,
					order.DistribInstCode,
					DateTime.Now,
					false
				);

				// An item is short when a stock entry for its product is smaller than Amount +
				// FreePieces, for example stock 4 against 3 + 2. A product with no stock entry
				// never counts as short.
				var bellowLimit = order.Items
                                       .Where(it => stocks.Any(stock => stock.ProductId == it.ProductId 
																		&& stock.Stock < (it.Amount + it.FreePieces)))
                                       .ToList();

				if (bellowLimit.Count == 0)
				{
					splittedOrders.Add(order);
					continue;
				}
				
				// When every item is short, the order goes through STATE_EXPORT_NO_STOCKS if that
				// action is available, and is left out of the returned list in either case.
				if (bellowLimit.Count == order.Items.Count)
				{
					// NOSTOCK
					var noStockAction = OrderService.GetAvailableActions(order.Id)
													.FirstOrDefault(x => x.Code == "STATE_EXPORT_NO_STOCKS");
					if (noStockAction != null)
					{
						OrderService.PerformAction(noStockAction.Id, order);
					}
					else
					{
						Log.Warning("No suitable transition for order id={0} when performing complete NoStock", order.Id);
					}
					continue;
				}

				// The clone is saved as a new order (empty Id) linked to the top parent. A first
				// split appends -LB01. A split of a split raises the last two digits, so -LB01
				// becomes -LB02; if the last two characters are not digits, 1 is appended instead.
				var splittedOrder = order.DeepClone();
				splittedOrder.ParentOrderId = order.ParentOrderId ?? order.Id;
				splittedOrder.Id = Guid.Empty;
				if(order.ParentOrderId == null)
					splittedOrder.OrderNumber = splittedOrder.OrderNumber + "-LB01";
                else
				{
					int n = 0;
					if (int.TryParse(splittedOrder.OrderNumber.Substring(splittedOrder.OrderNumber.Length - 2, 2), out n))
						splittedOrder.OrderNumber = splittedOrder.OrderNumber.Substring(0, splittedOrder.OrderNumber.Length - 2) + (n + 1).ToString().PadLeft(2, '0');
					else
                        splittedOrder.OrderNumber += "1";
                }

				// The clone holds only the short items and a fixed state before __SAVE__. It is
				// not added to the returned list, so it is not exported in this run.
				splittedOrder.Items = bellowLimit;
				splittedOrder.State = new Dalnetix.Common.Service.Contract.Dto.DramerexTypeDto(new Guid("bfe41629-7768-4c97-b0fa-bea8e9484dcb"));
				var saveAction = OrderService.GetAvailableActionsForTO(splittedOrder).FirstOrDefault(x => x.Code == "__SAVE__");
				if (saveAction != null)
				{
					OrderService.PerformAction(saveAction.Id, splittedOrder);
				}
				else
				{
					Log.Warning("No suitable SAVE transition for order id={0} when performing partial NoStock split", order.Id);
				}
				Log.Information("Splitted order saved with OrderNumber {0} and {1} items", splittedOrder.OrderNumber, splittedOrder.Items.Count);

				// The original keeps the remaining items, matched by item Id, and is exported.
				order.Items = order.Items.Where(x => !bellowLimit.Any(bellow => bellow.Id == x.Id))
										 .ToList();

                splittedOrders.Add(order);
			}

			return splittedOrders;
		}

		/// <summary>
		/// Builds the whole document in memory. FailedOrders must not be null, as ExportOrder
		/// ensures, because failed orders are appended to it.
		/// </summary>
		public string ProduceContent(List<TransferOrderDto> list, DateTime exportTime, int sequenceNumber)
		{
			var content = new StringBuilder();
			var documentSettings = new XmlWriterSettings
			{
				Indent = true,
				OmitXmlDeclaration = true
			};
			var orderWriterSettings = new XmlWriterSettings
			{
				Indent = true,
				OmitXmlDeclaration = true,
				ConformanceLevel = ConformanceLevel.Fragment
			};
			var orderReaderSettings = new XmlReaderSettings
			{
				ConformanceLevel = ConformanceLevel.Fragment
			};
			using (XmlWriter xw = XmlWriter.Create(content, documentSettings))
			{
				// Fixed envelope: the root, sequence number, receiver and sender ids, transaction
				// type, version and export time, then LIST_ORDER_HEADER holding every order part.
				xw.WriteStartElement("XX_SAMPLE_SALES_ORDER_XML");
				xw.WriteElementString("SEQUENCE_NUMBER", sequenceNumber.ToString());
				xw.WriteElementString("RECEIVER_ID", "APLORACLE");
				xw.WriteElementString("SENDER_ID", "ESDRAMELIX-CRM");
				xw.WriteElementString("TRANSACTION_TYPE", "SALESORDER");
				xw.WriteElementString("VERSION", "1");
				xw.WriteElementString("DATE", exportTime.ToString("dd-MMM-yyyy HH:mm:ss", CultureInfo.InvariantCulture));
				xw.WriteStartElement("LIST_ORDER_HEADER");
				foreach (TransferOrderDto order in list)
				{
					Log.Information($"Exporting order Id:'{order.Id}' OrderNumber:{order.OrderNumber} Template Name:'{order.TemplateName}' TemplateId:'{order.TemplateId}' Institution Id:'{order.InstitutionId}'");
					// Each order is written to its own fragment buffer and copied into the
					// document only if it completes, so an order that throws leaves no
					// half-written header behind.
					var orderContent = new StringBuilder();
					try
					{
						using (XmlWriter orderWriter = XmlWriter.Create(orderContent, orderWriterSettings))
						{
							// The paid part gets part number 0. The free part gets 1 only when a
							// paid part was written before it, otherwise 0.
							int orderPartNo = 0;
							if (Pieces2Templates != null && Pieces2Templates.Contains(order.TemplateId))
							{
								// For Pieces2 templates, a paid part is needed for any amount or
								// Pieces2, and a free part for any free pieces. An order with
								// neither writes nothing and is not counted as failed.
								if (order.Items.Any(x => x.Amount > 0 || (x.Pieces2 != null && x.Pieces2 > 0)))
								{
									exportSingleOrder(orderWriter, order, true, orderPartNo++);
								}
								if (order.Items.Any(x => x.FreePieces > 0))
								{
									exportSingleOrder(orderWriter, order, false, orderPartNo);
								}
							}
							else
							{
								// For other templates, a paid part is needed for any amount or
								// qualifying cash discount, and a free part for any free pieces or
								// Pieces2.
								if (order.Items.Any(x => x.Amount > 0 || (x.CashDiscount > 0 && CashDiscountTemplates != null && CashDiscountTemplates.Contains(order.TemplateId))))
								{
									exportSingleOrder(orderWriter, order, true, orderPartNo++);
								}
								if (order.Items.Any(x => x.FreePieces > 0 || (x.Pieces2 != null && x.Pieces2.Value > 0)))
								{
									exportSingleOrder(orderWriter, order, false, orderPartNo);
								}
							}
						}
						using (XmlReader orderReader = XmlReader.Create(new StringReader(orderContent.ToString()), orderReaderSettings))
						{
							// WriteNode copies the fragment's G_ORDER_HEADER elements into
							// LIST_ORDER_HEADER.
							xw.WriteNode(orderReader, false);
						}
					}
					catch (ArgumentNullException e)
					{
						// Only ArgumentNullException is handled here. Any other exception leaves
						// ProduceContent, and no document is returned.
						Log.Error(e.Message);
						FailedOrders.Add(order);
					}
				}
				xw.WriteEndElement();
				xw.WriteEndElement();
			}
			return content.ToString();
		}
	}
}
