/*
 * Reads each XML file in the share folder and builds one transfer order for every G_ORDER_HEADER.
 * It resolves the institution, owner, distributor, products and prices from services and
 * enumeration tables, then saves, verifies and moves each order into an approval state. The file
 * then goes to "copias" or "errores" next to it, and a copy of it is emailed. Orders are finished
 * here, so DoWork hands nothing on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Welvolor.Notification;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.Product.Service.Contract;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Product.Service.Contract.ET;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.TOrder.Export.Contract;
using Dalnetix.TOrder.Export.Custom.Middleware;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.ET;
using Serilog;

namespace Dalnetix.TOrder.Export.Custom.Middleware;

public class ZalrolinEsImporterJDE : IOrderWorker {
	private static readonly ILogger Log = Serilog.Log.ForContext<ZalrolinEsImporterJDE>();
	protected GenericOrderHandler OrderHandler { get; set; }

	protected string FileSharePath { get; set; }
	protected string DefaultOrderOwner { get; set; }
	protected IManageOrderService OrderService { get; set; }
	protected IInstitutionSearchService InstitutionSearchService { get; set; }
	protected ISecurityService SecurityService { get; set; }
	public string SendTo { get; set; }
	public string ReplyTo { get; set; }
	public string Sender { get; set; }
	public MailSender MailSender { get; set; }

	public int IntervalInMinutes => 30;

	/// <inheritdoc />
	public IEnumerable<TransferOrderDto> DoWork() {
		Log.Information("Establishing connection to {path}", FileSharePath);
		// GetFiles takes the list once, and only from the top level, so the moved copies in the
		// subfolders are not read again.
		foreach (string file in Directory.GetFiles(FileSharePath, "*.xml")) {
			Log.Information("Processing input file: " + file);
			bool wasOk = false;
			try {
				wasOk = ProcessFile(file);
			} catch (Exception ex) {
				Log.Error(ex, "Processing file: '" + file + "' failed");
				wasOk = false;
			} finally {
				// The move and the email happen whether or not processing succeeded. An existing
				// file with the same name is deleted first, so the newest copy wins. An exception
				// here leaves the loop, and later files wait for the next run.
				string targetFile =
					Path.Combine(Path.Combine(Path.GetDirectoryName(file), (wasOk ? "copias" : "errores")),
						Path.GetFileName(file));
				Directory.CreateDirectory(Path.GetDirectoryName(targetFile));
				if (File.Exists(targetFile)) File.Delete(targetFile);
				File.Move(file, targetFile);
				if (wasOk) {
					SendEmail(targetFile,
						"Please see attachment with Imported orders to folder COPIAS- VELNEVAN XML",
						"Velnevan - Transfer order Imported  to folder Copias");
				} else {
					SendEmail(targetFile,
						"Please see attachment with Imported orders to folder ERRORES - VELNEVAN XML WITH ERROR",
						"Velnevan - Transfer order Imported  to folder Errores");
				}
			}
		}
		return Array.Empty<TransferOrderDto>();
	}

	/// <summary>
	/// Returns false at the first bad order. Orders earlier in the same file are already saved and
	/// moved on by then, and the whole file still goes to "errores".
	/// </summary>
	private bool ProcessFile(string file) {
		XmlDocument xmlDoc = new XmlDocument();
		using (StreamReader sr = new StreamReader(file, Encoding.Default)) {
			xmlDoc.Load(sr);
		}

		// Both price lists are read once per file and shared by all its orders.
		IList<ProductPriceDto> sellPrices =
			ProductPrices.ET[new ProductPricesKey(ProductPriceTypes.ProductionPrice.Id, true)];
		IList<ProductPriceDto> costPrices =
			ProductPrices.ET[new ProductPricesKey(ProductPriceTypes.CostPrice.Id, true)];

		foreach (XmlElement xmlOrder in xmlDoc.SelectNodes(
			 "XX_SAMPLE_SALES_ORDER_XML//LIST_ORDER_HEADER//G_ORDER_HEADER")) {
			TransferOrderDto orderDto = new TransferOrderDto();
			orderDto.Items = new List<TransferOrderItemDto>();
			// A missing required node such as ORDERTYPE throws NullReferenceException. DoWork
			// catches it and files the XML under "errores".
			string orderType = xmlOrder.SelectSingleNode("ORDERTYPE").InnerText;
			// Each known order type maps to a fixed template. Any other value stops the file.
			if (orderType == "TRANSFER_VELNEVAN") {
				orderDto.TemplateId = new Guid("A6EED1FE-79A8-4E63-A6FA-9492103C7459");
			} else if (orderType == "DIRECT_VELNEVAN") {
				orderDto.TemplateId = new Guid("76687ADD-AA9B-415E-9AF2-7AFC4AFB70F0");
			} else {
				Log.Error("Unknown ORDERTYPE: {0}", orderType);
				return false;
			}

			orderDto.OrderNumber = xmlOrder.SelectSingleNode("ORIG_SYS_DOCUMENT_REF").InnerText;
			// The UTC time of the import is the order date, and it decides the template version
			// and which prices are valid.
			orderDto.Date = DateTime.UtcNow;
			orderDto.Template = OrderService.GetTemplate(orderDto.TemplateId, true, false, false, false, false,
				orderDto.Date);
			// For example, "EU-30 Days" becomes "30", which is stored as text.
			string paymentDueDateString =
				xmlOrder.SelectSingleNode("PAYMENT_TERM").InnerText.Replace("EU-", "").Replace(" Days", "");

			orderDto.PaymentDueDate = paymentDueDateString;

			// SHIP_TO is preferred. If both nodes are missing, InnerText throws.
			XmlNode wayOfDelivery = xmlOrder.SelectSingleNode("SHIP_TO") ??
				xmlOrder.SelectSingleNode("UNIQUE_CUSTOMER_REFERENCE_NUMBER");

			IList<InstitutionDto> foundInstitutions = InstitutionSearchService.GetInstitutions(wayOfDelivery.InnerText);
			// Exactly one institution must match. Zero or several stop the file.
			if (foundInstitutions == null || foundInstitutions.Count != 1) {
				Log.Error("Unable to find institution: {0}", wayOfDelivery.InnerText);
				return false;
			}

			orderDto.Institution = foundInstitutions[0];

			string salesRepId = xmlOrder.SelectSingleNode("SALESREP_ID").InnerText;
			UserDto user = SecurityService.GetUserByPersonalNo(salesRepId);
			if (user == null) {
				Log.Information("Unable to find user by personalNo: {0} - using default", salesRepId);
				// DefaultOrderOwner must be a GUID string, or the Guid constructor throws
				// FormatException.
				orderDto.Owner = new Guid(DefaultOrderOwner);
			} else {
				orderDto.Owner = user.Id;
			}

			XmlNode shippingPriority = xmlOrder.SelectSingleNode("SHIPMENT_PRIORITY");
			if (shippingPriority != null) {
				orderDto.Priority = shippingPriority.InnerText;
			}

			XmlNode distribInstitutionCode = xmlOrder.SelectSingleNode("COOP_NUMBER");
			if (distribInstitutionCode != null) {
				orderDto.DistribInstCode = distribInstitutionCode.InnerText;
			}

			XmlNode distributor = xmlOrder.SelectSingleNode("WHOLESALE_ID");
			if (distributor != null) {
				// WHOLESALE_ID is compared with the text form of SalesDataId. No match leaves
				// DistributorId null.
				orderDto.DistributorId = AbstractEnumerationTable<Distributors, DistributorDto>.ET
					.FirstOrDefault(x => x.SalesDataId.ToString() == distributor.InnerText)?.Id;
			}

			foreach (XmlElement xmlItem in xmlOrder.SelectNodes("LIST_ORDER_LINE//G_ORDER_LINE")) {
				TransferOrderItemDto itemDto = new TransferOrderItemDto();
				string prodSukl = xmlItem.SelectSingleNode("UNIQUE_ITEM_REFERENCE_CODE")?.InnerText;
				
				ProductDto product = AbstractEnumerationTable<Products, ProductDto>.ET
					.FirstOrDefault(x => x.Sukl == prodSukl);

				if (product == null) {
					Log.Error("Could not find the product with SUKL_0600 = {0}", prodSukl);
					return false;
				}

				itemDto.Product = product;
				// The item is linked to the template line for the same product, or has a null
				// ItemId if the template has no such line.
				TransferOrderItemDto existingItem =
					orderDto.Template.Items.FirstOrDefault(i => i.ProductId == product.Id);
				itemDto.ItemId = existingItem?.Id;
				// A price counts if the order date falls within ValidFrom..ValidTo, both ends
				// included. Without one the price is zero.
				itemDto.UnitPrice =
					sellPrices.FirstOrDefault(p => p.ProductId == product.Id && p.ValidFrom <= orderDto.Date && p.ValidTo >= orderDto.Date)
						?.Price ?? decimal.Zero;
				itemDto.CostPrice =
					costPrices.FirstOrDefault(p => p.ProductId == product.Id && p.ValidFrom <= orderDto.Date && p.ValidTo >= orderDto.Date)
						?.Price ?? decimal.Zero;

				// NumberStyles.Any with the invariant culture reads "1,200" as 1200. Text that
				// cannot be parsed leaves Amount unset and logs a quantity of 0.
				if (int.TryParse(xmlItem.SelectSingleNode("LINE_ORDERED_QUANTITY").InnerText, NumberStyles.Any,
					CultureInfo.InvariantCulture, out int quantity)) {
					itemDto.Amount = quantity;
				}

				if (decimal.TryParse(xmlItem.SelectSingleNode("DISCOUNT_PERCENTAGE").InnerText, NumberStyles.Any,
					CultureInfo.InvariantCulture, out decimal overDiscount)) {
					itemDto.Discount = overDiscount;
				}

				Log.Information("Product {0} added to the order with {1} pieces, {2} price, {3} discount", product.Name,
					quantity, itemDto.Price, overDiscount);

				orderDto.Items.Add(itemDto);
			}

			orderDto.State = new DramerexTypeDto {Id = new Guid("36EFB7D4-4888-4B64-8472-E62CC094F56F")};
			// The totals are calculated before saving. SaveOrder returns the stored order, whose
			// Id is then used by VerifyOrder.
			OrderService.Calculate(orderDto, "SummaryTOCalculation");
			orderDto = OrderHandler.SaveOrder(orderDto);
			// Verification picks the transition. Passing orders take TO_NEW_PEND_APPROV, which the
			// log calls Enviado. Failing ones take TO_PEND_DM_APPROV, which the log calls
			// Bloqueado.
			bool isTo = VerifyOrder(orderDto.Id);
			IEnumerable<ActionDto> availableActions = OrderService.GetAvailableActionsForTO(orderDto);
			if (isTo) {
				// If the action code is not available, .Id throws on null and the file goes to
				// "errores", while the saved order stays as it is.
				ActionResultDto sendResult = OrderService.PerformAction(
					availableActions.FirstOrDefault(x => x.Code == "TO_NEW_PEND_APPROV").Id, orderDto);

				// A result counts as failed only if it has error messages and is also invalid.
				if (sendResult.ErrorMessages != null && sendResult.ErrorMessages.Count > 0 && !sendResult.IsValid) {
					Log.Information("Transition to Enviado failed for order {0}", orderDto.OrderNumber);
					return false;
				}
			} else {
				ActionResultDto blockResult = OrderService.PerformAction(
					availableActions.FirstOrDefault(x => x.Code == "TO_PEND_DM_APPROV").Id, orderDto);

				if (blockResult.ErrorMessages != null && blockResult.ErrorMessages.Count > 0 && !blockResult.IsValid) {
					Log.Information("Transition to Bloqueado failed for order {0}", orderDto.OrderNumber);
					return false;
				}
			}
		}

		return true;
	}

	/// <summary>
	/// Reloads the saved order as a business object together with its product values and runs its
	/// checks. The message texts are thrown away, and only the pass or fail result is kept.
	/// </summary>
	private bool VerifyOrder(Guid id) {
		welvolor.dalnetix.Core.Objects.TransferOrders.TOtemplateInstanceBO tobo =
			new welvolor.dalnetix.Core.Objects.TransferOrders.TOtemplateInstanceBO(
				new welvolor.dalnetix.Core.Values.TransferOrder.TOtemplateInstanceVO(id));

		tobo.EnsureLoaded(true, true, true);
		tobo.TOvaluesProducts = welvolor.dalnetix.Core.Objects.TransferOrders.TOValueBO
			.GetProductItemsWithValuesForTOinstance(tobo.Values, tobo.Values.Date);
		tobo.StateShiftParameter = "";
		string msg, msgHtml;

		return tobo.Verify(out msg, out msgHtml);
	}

	/// <summary>
	/// Uses the injected MailSender instance with the configured sender, recipients and reply-to
	/// address.
	/// </summary>
	private void SendEmail(string attachment, string body, string subject) {
		var message = Welvolor.Notification.MailSender.BuildMessage(Sender, SendTo, subject, ReplyTo, body,
			null, attachment);
		MailSender.SendEmail(message);
	}
}
