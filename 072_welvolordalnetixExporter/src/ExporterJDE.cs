/*
 * Builds one XML order envelope from a batch of transfer-order instances, validates it against an
 * XSD held in module settings, writes it to a file and moves the orders to new states. Export
 * reads the state keys and output directory, takes the next sequence number and fills institution
 * data, then calls ExportOrder, which builds the envelope in CreateOrderJDE, validates it as a
 * whole and writes it. CreateOrderJDE gives each order a main header and, for some template types,
 * a second free-goods or return header; orders that throw while being built are kept in
 * FailedOrders. Settings, schema and serializer sit in static fields shared by every instance,
 * while IsTestOrder and FailedOrders are per-instance state set during Export.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.TransferOrders;
using welvolor.dalnetix.Core.Values.TransferOrder;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Exporter
{
	public class ExporterJDE : IExport<TOtemplateInstanceVO>
	{
		/// <summary>
		/// Fixed values that CreateEnvelope copies into every envelope; DATE_FORMAT also formats
		/// the header dates.
		/// </summary>
		private const string RECEIVER_ID = "CYRORA";
		private const string SENDER_ID = "MADCRM";
		private const string TRANSACTION_TYPE = "SORDER";
		private const string VERSION = "V1.00";
		private const string TEST_INDICATOR = "TEST";
		private const string DATE_FORMAT = "yyMMdd";
		private const string TIME_FORMAT = "HHmmss";
		private const string UNIT_OF_MEASURE = "EA";

		private static TransferOrdersModuleSetting _ms;
		private static TransferOrdersModuleSetting MS
		{
			get 
			{
				// Loaded on first access and then kept in the static field, so later changes to
				// the settings are not seen by this process.
				if (_ms == null)
				{
					_ms = ModuleSettingBO.Load<TransferOrdersModuleSetting>();
				}

				return _ms; 
			}
		}

		private static XDocument _xsdSchemaJDE;
		private static XDocument XSDSchemaJDE
		{
			get
			{
				// The schema is fetched by setting key once; if the key is not found an exception
				// is thrown and nothing is cached, so the next access tries again.
				if (_xsdSchemaJDE == null)
				{
					var moduleSetting = new ModuleSettingBO();
					var result = moduleSetting.FindByKey("TRANSFERORDERS_EXPORT_JDE_SCHEMA");

					if (!result)
					{
						throw new Exception("Cannot read an XSD file from DB.");
					}

					_xsdSchemaJDE = moduleSetting.Values.Data;
				}

				return _xsdSchemaJDE;
			}
		}

		/// <summary>
		/// One serializer is shared by ExportOrderToFile and both ValidateOrder overloads, so the
		/// bytes that are validated match the bytes that are written.
		/// </summary>
		private static XmlSerializer s_serializer = new XmlSerializer(typeof(SE_XML_Envelope_type));

		/// <summary>
		/// Set by Export and read by CreateEnvelope; a test run fills TestIndicator_TPE, which also
		/// adds a suffix to the file name.
		/// </summary>
		private bool IsTestOrder { get; set; }

		/// <summary>
		/// Reset to a new list in CreateOrderJDE and filled by its catch block; Export then reads
		/// it to choose each order's next state.
		/// </summary>
		private List<TOtemplateInstanceVO> FailedOrders { get; set; }

		#region Methods

		/// <summary>
		/// exports TOs to xml
		/// </summary>
		/// <returns>full path to exported xml file</returns>
		private string ExportOrder(IEnumerable<TOtemplateInstanceVO> toList, string path, int sequenceNumber)
		{
			// An empty batch returns null, which Export takes as "no file" and leaves states and
			// the sequence number untouched. The whole envelope is validated before writing, so a
			// schema error throws and no file is created.
			if (toList == null)
			{
				throw new ArgumentNullException("toList");
			}

			if (!toList.Any())
			{
				return null;
			}

			var jdeOrders = CreateOrderJDE(toList, sequenceNumber);
			ValidateOrder(jdeOrders);

			return ExportOrderToFile(path, jdeOrders);
		}

		private static string ExportOrderToFile(string path, SE_XML_Envelope_type order)
		{
			// Mapping the empty prefix to the empty namespace stops XmlSerializer from adding its
			// default xsi and xsd namespace declarations to the root element.
			var ns = new XmlSerializerNamespaces();
			ns.Add(string.Empty, string.Empty);

			// Example: sequence 7, a yyMMdd date string D and time 93015 give "7_D_93015.xml", or
			// "7_D_93015_TEST.xml" in a test run.
			var filePath = Path.Combine(path, Path.ChangeExtension(GetNameForFile(order), "xml"));
			using (var writer = new XmlTextWriter(filePath, Encoding.UTF8))
			{
				s_serializer.Serialize(writer, order, ns);
				writer.Close();
			}

			return filePath;
		}

		private static void ValidateOrder(SE_XML_Envelope_type order)
		{
			var ns = new XmlSerializerNamespaces();
			ns.Add(string.Empty, string.Empty);

			// The envelope is serialized to memory with the same namespace setup as the file, and
			// the overload below validates those bytes.
			using (var stream = new MemoryStream())
			{
				s_serializer.Serialize(stream, order, ns);

				ValidateOrder(stream);
			}
		}

		/// <summary>
		/// Returns true on success; any failure comes back as an exception instead of false. The
		/// XSD is parsed again on each call, including the per-order checks made from
		/// ValidateActualOrder.
		/// </summary>
		private static bool ValidateOrder(Stream stream)
		{
			var schema = new XmlSchema();
			using (var schemaStream = new MemoryStream(Encoding.UTF8.GetBytes(XSDSchemaJDE.ToString())))
			using (var reader = XmlReader.Create(schemaStream))
			{
				// The handler throws on any event raised while reading the schema, warnings
				// included.
				schema = XmlSchema.Read(reader, (sender, args) =>
				{
					throw new Exception("Cannot read an XSD file.");
				});
			}

			var settingValidate = new XmlReaderSettings();
			settingValidate.Schemas.Add(schema);
			settingValidate.ValidationType = ValidationType.Schema;

			// Only errors throw; warnings pass without effect.
			settingValidate.ValidationEventHandler += (sender, args) =>
			{
				if (args.Severity == XmlSeverityType.Error)
				{
					throw new Exception("An Xml order is not valid. Validation error: " + args.Message);
				}
			};

			// The serializer leaves the stream positioned at its end, so it must be rewound before
			// it can be read.
			stream.Seek(0, SeekOrigin.Begin);
			using (var reader = XmlReader.Create(stream, settingValidate))
			{
				// Reading every node to the end is what drives the validation; the nodes
				// themselves are not used.
				while (reader.Read()) { }
			}

			return true;
		}

		private static string GetNameForFile(SE_XML_Envelope_type order)
		{
			// Value is the scaled long from GetNumericJDE; with 0 decimals a sequence of 7 gives
			// 7.
			var nameForFile = string.Join("_", order.SequenceNumber_EDBT.Value, order.Date_UPMJ, order.Time_TDAY.Value);

			if (!string.IsNullOrEmpty(order.TestIndicator_TPE))
			{
				nameForFile = string.Join("_", nameForFile, order.TestIndicator_TPE);
			}

			return nameForFile;
		}

		private SE_XML_Envelope_type CreateOrderJDE(IEnumerable<TOtemplateInstanceVO> toList, int sequenceNumber)
		{
			// Every order is loaded with its product values before the loop and outside the try,
			// so a loading failure here aborts the whole batch rather than marking one order as
			// failed.
			var tempsBO = GetProductsItems(toList);
			FailedOrders = new List<TOtemplateInstanceVO>();

			// The envelope array is sized from this count, but headerIter only advances for orders
			// that succeed, so slots belonging to failed orders stay at the end of the array
			// unused.
			var headerCount = GetHeaderCount(tempsBO.Values.ToList());
			var resultOrderEnvelope = CreateEnvelope(headerCount, sequenceNumber);

			var headerIter = 0;
			foreach (var item in toList)
			{
				try
				{
					var tempBO = tempsBO[item.Id];
					// TypeEnum is read below, so the FSM type is filled from the static list when
					// it has not been loaded.
					if (!tempBO.Values.TOtemplate.TOtemplateFSMType.IsLoaded)
					{
						tempBO.Values.TOtemplate.TOtemplateFSMType = welvolor.dalnetix.Core.Objects.StaticLists.TOTemplateFSMTypeSL.Instance.getItemById(tempBO.Values.TOtemplate.TOtemplateFSMType.Id);
					}

					// Only products with a positive ordered quantity become main detail lines; an
					// order with none throws so that the catch records it as failed.
					var toValues = tempBO.TOvaluesProducts.Where(q => q.Value > 0).ToList();
					if (toValues.Count == 0)
					{
						throw new Exception();
					}

					List<TOValueVO> discountOrReturnValues = null;
					var type = tempBO.Values.TOtemplate.TOtemplateFSMType.TypeEnum;
					var isReturn = (type == dalnetix.Core.Values.TransferOrder.TOtemplateFSMTypeVO.TOTempltateFSMType.ReturnChange);
					// Return orders build their second header from returned pieces, and all other
					// types build it from free pieces.
					if (isReturn)
					{
						discountOrReturnValues = tempBO.TOvaluesProducts.Where(q => q.ReturnPieces > 0).ToList();
					}
					else
					{
						discountOrReturnValues = tempBO.TOvaluesProducts.Where(q => q.FreePieces > 0).ToList();
					}

					// CreateHeader sizes OrderDetail to exactly toValues.Count, and the loop fills
					// every slot with line numbers starting at 1.
					var actorOrderHeader = CreateHeader(item, toValues.Count, false);
					for (int detailIter = 0; detailIter < toValues.Count; detailIter++)
					{
						actorOrderHeader.OrderDetail[detailIter] = CreateDetail(detailIter + 1, toValues[detailIter], tempBO.Values.TOtemplate, actorOrderHeader, false);
					}

					OrderHeader_type discountOrReturnOrderHeader = null;
					// The second header is added only for the types accepted by
					// IncludeDiscountOrReturn and only when at least one product has pieces of
					// that kind.
					if (IncludeDiscountOrReturn(type) && discountOrReturnValues != null && discountOrReturnValues.Count > 0)
					{
						discountOrReturnOrderHeader = CreateHeader(item, discountOrReturnValues.Count, true);
						for (int detailIter = 0; detailIter < discountOrReturnValues.Count; detailIter++)
						{
							discountOrReturnOrderHeader.OrderDetail[detailIter] = CreateDetail(detailIter + 1, discountOrReturnValues[detailIter], tempBO.Values.TOtemplate, discountOrReturnOrderHeader, true, isReturn);
						}
					}

					// Validating this order's headers in a temporary envelope means a schema error
					// throws inside the try and marks only this order as failed, not the batch.
					ValidateActualOrder(actorOrderHeader, discountOrReturnOrderHeader);

					// envelope assignment
					resultOrderEnvelope.OrderHeader[headerIter++] = actorOrderHeader;
					if (discountOrReturnOrderHeader != null)
					{
						resultOrderEnvelope.OrderHeader[headerIter++] = discountOrReturnOrderHeader;
					}
				}
				catch
				{
					// Any exception from the steps above ends up here, for example a missing
					// institution code, an unknown payment term or an invalid personal number.
					FailedOrders.Add(item);
				}
			}

			return resultOrderEnvelope;
		}

		private static bool IncludeDiscountOrReturn(welvolor.dalnetix.Core.Values.TransferOrder.TOtemplateFSMTypeVO.TOTempltateFSMType orderType)
		{
			// Types left out of this list, such as Mayorista or ContratoPromo, get only the main
			// header even when their products have free pieces.
			return orderType == dalnetix.Core.Values.TransferOrder.TOtemplateFSMTypeVO.TOTempltateFSMType.Attached
				|| orderType == dalnetix.Core.Values.TransferOrder.TOtemplateFSMTypeVO.TOTempltateFSMType.Transfer
				|| orderType == dalnetix.Core.Values.TransferOrder.TOtemplateFSMTypeVO.TOTempltateFSMType.ReturnChange
				|| orderType == dalnetix.Core.Values.TransferOrder.TOtemplateFSMTypeVO.TOTempltateFSMType.FidelizacionOla
				|| orderType == dalnetix.Core.Values.TransferOrder.TOtemplateFSMTypeVO.TOTempltateFSMType.Direct
				|| orderType == dalnetix.Core.Values.TransferOrder.TOtemplateFSMTypeVO.TOTempltateFSMType.Fidelizacion
				|| orderType == dalnetix.Core.Values.TransferOrder.TOtemplateFSMTypeVO.TOTempltateFSMType.GrupoComprasFidel
				|| orderType == dalnetix.Core.Values.TransferOrder.TOtemplateFSMTypeVO.TOTempltateFSMType.GrupoComprasFidelOla;
		}

		private void ValidateActualOrder(OrderHeader_type orderHeader, OrderHeader_type discountOrReturnHeader)
		{
			// Sequence 0 is used because this envelope is only validated and never written.
			var includeSF = discountOrReturnHeader != null;
			var orderEnvelope = CreateEnvelope(includeSF ? 2 : 1, 0);

			orderEnvelope.OrderHeader[0] = orderHeader;

			if (includeSF)
			{
				orderEnvelope.OrderHeader[1] = discountOrReturnHeader;
			}

			ValidateOrder(orderEnvelope);
		}

		private static Dictionary<Guid, TOtemplateInstanceBO> GetProductsItems(IEnumerable<TOtemplateInstanceVO> toList)
		{
			// Keyed by instance Id; a duplicate Id in the input makes Add throw, which stops the
			// whole batch.
			var tempsBO = new Dictionary<Guid, TOtemplateInstanceBO>();
			foreach (var item in toList)
			{
				var tempBO = new TOtemplateInstanceBO(item);
				tempBO.EnsureLoaded(true, true, true);

				tempBO.TOvaluesProducts = dalnetix.Core.Objects.TransferOrders.TOValueBO.GetProductItemsWithValuesForTOinstance(tempBO.Values, tempBO.Values.Date);

				tempsBO.Add(item.Id, tempBO);
			}

			return tempsBO;
		}

		private static int GetHeaderCount(List<TOtemplateInstanceBO> tempBO)
		{
			// Example: three orders, one of which has any free or returned pieces, give 3 + 1 = 4
			// header slots.
			var actorCount = tempBO.Count;
			var sfCountCount = tempBO
				.Where(q => q.TOvaluesProducts.Any(r => r.FreePieces > 0 || r.ReturnPieces > 0))
				.Count();

			return actorCount + sfCountCount;
		}

		#endregion

		#region Create elements

		private SE_XML_Envelope_type CreateEnvelope(int orderCount, int sequenceNumber)
		{
			// Time_TDAY is the HHmmss text parsed as an int, so 09:30:15 becomes 93015 with the
			// leading zero dropped. Date and time come from two separate clock reads.
			var envelope = new SE_XML_Envelope_type()
			{
				SequenceNumber_EDBT = GetNumericJDE(sequenceNumber),
				ReceiverID_SNIDE = RECEIVER_ID,
				SenderID_PNID = SENDER_ID,
				TransactionType_EDST = TRANSACTION_TYPE,
				Version_EDFT = VERSION,
				Date_UPMJ = DateTime.Today.ToString(DATE_FORMAT),
				Time_TDAY = GetNumericJDE(Convert.ToInt32(DateTime.Now.ToString(TIME_FORMAT))),
				TestIndicator_TPE = IsTestOrder ? TEST_INDICATOR : string.Empty,
				OrderHeader = new OrderHeader_type[orderCount]
			};

			return envelope;
		}

		private static OrderHeader_type CreateHeader(TOtemplateInstanceVO toTempIns, int productCount, bool discountOrReturn)
		{
			var orderHeader = new OrderHeader_type();

			// The order type is set first because CreateDetail later parses it back from the
			// header to decide on the discount.
			orderHeader.OrderType_DCTO = GetOrderType(toTempIns, discountOrReturn);

			orderHeader.CRMOrderRef_VR01 = toTempIns.TONumber;

			if (toTempIns.ParentInstance != null)
			{
				// Only the parent's TONumber is needed, so it is loaded without its related data.
				var parentTempIns = new TOtemplateInstanceBO(toTempIns.ParentInstance);
				parentTempIns.EnsureLoaded(false, false, false);

				orderHeader.ParentOrder_SERN_RORN = parentTempIns.Values.TONumber;
			}

			// 2021-12-07: changed to date - in format as normal date
			orderHeader.CustomerPO_VR02 = DateTime.Today.ToString(DATE_FORMAT);
			// Throws when the owner has no details or a personal number that is not numeric, which
			// marks the order as failed.
			orderHeader.SalesRep_CMC1 = GetNumericJDE(GetSalesRepNumber(toTempIns));
			orderHeader.DeliveryInstruction1_DEL1 = null;
			orderHeader.DeliveryInstruction2_DEL2 = null;

			orderHeader.OrderDate_PEFJ = toTempIns.CreatedDate.Date.ToString(DATE_FORMAT);
			
			// Export fills institution data before building, so a missing code here fails just
			// this order through the catch in CreateOrderJDE.
			if (string.IsNullOrEmpty(toTempIns.InstitutionICO))
			{
				throw new ArgumentNullException("InstitutionICO", "Institution NIF code is missing for order: '" + toTempIns.TONumber + "'");
			}
			orderHeader.ShipToTaxID_URRF_SHAN = toTempIns.InstitutionICO;

			if (toTempIns.TOtemplate.TOtemplateFSMType.TypeEnum == dalnetix.Core.Values.TransferOrder.TOtemplateFSMTypeVO.TOTempltateFSMType.Transfer
				|| toTempIns.TOtemplate.TOtemplateFSMType.TypeEnum == dalnetix.Core.Values.TransferOrder.TOtemplateFSMTypeVO.TOTempltateFSMType.Mayorista
				|| toTempIns.TOtemplate.TOtemplateFSMType.TypeEnum == dalnetix.Core.Values.TransferOrder.TOtemplateFSMTypeVO.TOTempltateFSMType.MayoristaOla)
			{
				// The distributor is set as bill-to only on the main header, never on the
				// free-goods header.
				if (!discountOrReturn)
				{
					orderHeader.BillToTaxID_CNID_AN8 = toTempIns.Distributor.Key;
				}
			}

			if (!string.IsNullOrEmpty(toTempIns.PaymentDueDate))
			{
				orderHeader.PaymentTerms_PTC = GetPaymentTerm(toTempIns);
			}

			orderHeader.TransportPriority_MOT = null;

			// Reason code and collect flag belong only to the return header of a ReturnChange
			// order; its main header gets neither.
			if (toTempIns.TOtemplate.TOtemplateFSMType.TypeEnum == dalnetix.Core.Values.TransferOrder.TOtemplateFSMTypeVO.TOTempltateFSMType.ReturnChange && discountOrReturn)
			{
				orderHeader.ReasonCode_RCD = GetReasonCode(toTempIns);
			}

			if (toTempIns.TOtemplate.TOtemplateFSMType.TypeEnum == dalnetix.Core.Values.TransferOrder.TOtemplateFSMTypeVO.TOTempltateFSMType.ReturnChange && discountOrReturn)
			{
				orderHeader.CollectFlag_FRTH = toTempIns.Collect ? "1": "0";
			}

			// The detail count and the array length both come from productCount, and the caller
			// fills every slot.
			orderHeader.NumberOfDetailLines_EDDL = GetNumericJDE(productCount);
			orderHeader.OrderDetail = new OrderDetail_type[productCount];

			return orderHeader;
		}

		private static OrderDetail_type CreateDetail(int seqNumber, TOValueVO toValue, TOtemplateVO toTemplate, OrderHeader_type header, bool discountOrReturn, bool isReturn = false)
		{
			var detail = new OrderDetail_type();

			detail.LineSequenceNumber_EDLN = GetNumericJDE(seqNumber, 3);
			detail.NationalCode_CITM = toValue.TOitem.Product.SUKL.ToString();
			detail.ItemDescription_DSC1 = ResizeText(toValue.TOitem.Product.ProductName, 30);
			// A quantity of 12 with five decimals becomes Value 1200000 with DEC "5"; return lines
			// carry a negative quantity.
			detail.QuantityOrdered_UORG = GetNumericJDE(GetItemsNumber(toValue, toTemplate, discountOrReturn, isReturn), 5);
			detail.UnitOfMeasure_UOM = UNIT_OF_MEASURE;

			if (isReturn)
			{
				detail.ReturnBasePrice_URAT = GetNumericJDE(toValue.Price, 2);
			}

			// Parsing fails for any code that is not an OrderType name, so the header's order type
			// must come from GetOrderType.
			var orderType = (OrderType)Enum.Parse(typeof(OrderType), header.OrderType_DCTO, false);
			if (orderType == OrderType.SF)
			{
				detail.TradedDiscount_TRDC = GetNumericJDE(0);
			}
			else
			{
				// A zero discount is written with 0 decimals; any other is scaled by two, so 15.5
				// becomes Value 1550 with DEC "2".
				detail.TradedDiscount_TRDC = toValue.Discount == 0 ? GetNumericJDE(toValue.Discount) : GetNumericJDE(toValue.Discount, 2);
			}

			return detail;
		}

		#endregion

		#region Get helpers

		private static Decimal? GetItemsNumber(TOValueVO toValue, TOtemplateVO toTemplate, bool discountOrReturn, bool isReturn = false)
		{
			// Example: a return line with 4 returned pieces gives -4, a free-goods line gives
			// FreePieces and a main line gives Value.
			return discountOrReturn
				? (isReturn ? -toValue.ReturnPieces : toValue.FreePieces)
				: toValue.Value;
		}

		private static string GetReasonCode(TOtemplateInstanceVO toTempIns)
		{
			// The motivation type is filled from the static list when not loaded; motivations
			// other than the four mapped ones throw.
			if (!toTempIns.MotivationType.IsLoaded)
			{
				toTempIns.MotivationType = welvolor.dalnetix.Core.Objects.StaticLists.TOTemplateInstanceMotivationTypeSL.Instance.getItemById(toTempIns.MotivationType.Id);
			}
			var type = toTempIns.MotivationType.TypeEnum;
			switch (type)
			{
				case dalnetix.Core.Values.TransferOrder.TOTemplateInstanceMotivationTypeVO.TOTemplateInstanceMotivationType.Compensation:
					return ReasonCode.CIC.ToString();
				case dalnetix.Core.Values.TransferOrder.TOTemplateInstanceMotivationTypeVO.TOTemplateInstanceMotivationType.Lowering:
					return ReasonCode.DIS.ToString();
				case dalnetix.Core.Values.TransferOrder.TOTemplateInstanceMotivationTypeVO.TOTemplateInstanceMotivationType.Error:
					return ReasonCode.WGD.ToString();
				case dalnetix.Core.Values.TransferOrder.TOTemplateInstanceMotivationTypeVO.TOTemplateInstanceMotivationType.Discard:
					return ReasonCode.CR.ToString();
			}

			throw new ArgumentOutOfRangeException(string.Format("Unknown MotivationType '{0}'", toTempIns.MotivationType.TypeEnum.ToString()));
		}

		private static string GetPaymentTerm(TOtemplateInstanceVO toTempIns)
		{
			// The order's due-date text is looked up among the configured key/value pairs, and a
			// miss is detected by a null Key.
			var jdePaymentConv = MS.JDEPaymentTermsType.FirstOrDefault(q => q.Key == (!string.IsNullOrEmpty(toTempIns.PaymentDueDate) ? toTempIns.PaymentDueDate.ToString() : null));
			if (jdePaymentConv.Key == null)
			{
				throw new ArgumentOutOfRangeException(string.Format("Unknown PaymentDueDate '{0}'", toTempIns.PaymentDueDate));
			}

			return jdePaymentConv.Value;
		}

		private static int GetSalesRepNumber(TOtemplateInstanceVO toTempIns)
		{
			// The UserBO call is made before Owner.Details is read, and its return value is not
			// used.
			new UserBO(toTempIns.Owner).findDeactivatedWithDetails();
			var details = toTempIns.Owner.Details;
			if (details == null)
			{
				throw new Exception("UserDetail is null.");
			}

			if (string.IsNullOrEmpty(details.PersonalNo))
			{
				throw new Exception("Personal No is null or empty.");
			}

			// Convert.ToInt32 throws for a personal number that is not numeric, which fails the
			// order.
			return Convert.ToInt32(details.PersonalNo);
		}

		private static string GetOrderType(TOtemplateInstanceVO toTempIns, bool discountOrReturn)
		{
			var type = toTempIns.TOtemplate.TOtemplateFSMType.TypeEnum;
			// Each listed type maps to SO or SW for the main header and SF for the free-goods
			// header; ReturnChange maps to SO and CO; types not listed throw.
			switch (type)
			{
				case dalnetix.Core.Values.TransferOrder.TOtemplateFSMTypeVO.TOTempltateFSMType.Direct:
				case dalnetix.Core.Values.TransferOrder.TOtemplateFSMTypeVO.TOTempltateFSMType.Fidelizacion:
				case dalnetix.Core.Values.TransferOrder.TOtemplateFSMTypeVO.TOTempltateFSMType.FidelizacionOla:
				case dalnetix.Core.Values.TransferOrder.TOtemplateFSMTypeVO.TOTempltateFSMType.GrupoComprasFidel:
				case dalnetix.Core.Values.TransferOrder.TOtemplateFSMTypeVO.TOTempltateFSMType.GrupoComprasFidelOla:
				case dalnetix.Core.Values.TransferOrder.TOtemplateFSMTypeVO.TOTempltateFSMType.ContratoPromo:
				case dalnetix.Core.Values.TransferOrder.TOtemplateFSMTypeVO.TOTempltateFSMType.ContratoPromoOla:
				case dalnetix.Core.Values.TransferOrder.TOtemplateFSMTypeVO.TOTempltateFSMType.EquipoInfo:
				case dalnetix.Core.Values.TransferOrder.TOtemplateFSMTypeVO.TOTempltateFSMType.EquipoInfoOla:
				case dalnetix.Core.Values.TransferOrder.TOtemplateFSMTypeVO.TOTempltateFSMType.GrupoCompras:
				case dalnetix.Core.Values.TransferOrder.TOtemplateFSMTypeVO.TOTempltateFSMType.Otros:
				case dalnetix.Core.Values.TransferOrder.TOtemplateFSMTypeVO.TOTempltateFSMType.OtrosOla:
					return (!discountOrReturn) ? OrderType.SO.ToString() : OrderType.SF.ToString();
				case dalnetix.Core.Values.TransferOrder.TOtemplateFSMTypeVO.TOTempltateFSMType.Transfer:
				case dalnetix.Core.Values.TransferOrder.TOtemplateFSMTypeVO.TOTempltateFSMType.Mayorista:
				case dalnetix.Core.Values.TransferOrder.TOtemplateFSMTypeVO.TOTempltateFSMType.MayoristaOla:
				case dalnetix.Core.Values.TransferOrder.TOtemplateFSMTypeVO.TOTempltateFSMType.NorvovanFid:
					return (!discountOrReturn) ? OrderType.SW.ToString() : OrderType.SF.ToString();
				case dalnetix.Core.Values.TransferOrder.TOtemplateFSMTypeVO.TOTempltateFSMType.Attached:
					{
						// An attached order takes its type from the root of its parent chain, and
						// only Direct or Transfer roots are accepted.
						if (toTempIns.ParentInstance == null)
						{
							throw new NullReferenceException("Template instance parent is null.");
						}

						var parentTempIns = GetBaseParentOrder(toTempIns);
						// The root is loaded with its template when the instance or its template
						// is not loaded yet, because the FSM type is read next.
						if (!parentTempIns.IsLoaded || (parentTempIns.TOtemplate != null && !parentTempIns.TOtemplate.IsLoaded))
						{
							var parentBO = new TOtemplateInstanceBO(parentTempIns);
							parentBO.EnsureLoaded(false, false, true);
						}

						if (!parentTempIns.TOtemplate.TOtemplateFSMType.IsLoaded)
						{
							parentTempIns.TOtemplate.TOtemplateFSMType = welvolor.dalnetix.Core.Objects.StaticLists.TOTemplateFSMTypeSL.Instance.getItemById(parentTempIns.TOtemplate.TOtemplateFSMType.Id);
						}

						switch (parentTempIns.TOtemplate.TOtemplateFSMType.TypeEnum)
						{
							case dalnetix.Core.Values.TransferOrder.TOtemplateFSMTypeVO.TOTempltateFSMType.Direct:
								return (!discountOrReturn) ? OrderType.SO.ToString() : OrderType.SF.ToString();
							case dalnetix.Core.Values.TransferOrder.TOtemplateFSMTypeVO.TOTempltateFSMType.Transfer:
								return (!discountOrReturn) ? OrderType.SW.ToString() : OrderType.SF.ToString();
						}

						throw new IndexOutOfRangeException("Unknown parent order type");
					}
				case dalnetix.Core.Values.TransferOrder.TOtemplateFSMTypeVO.TOTempltateFSMType.ReturnChange:
					return !discountOrReturn ? OrderType.SO.ToString() : OrderType.CO.ToString();
			}

			throw new IndexOutOfRangeException("Unknown order type");
		}

		private static TOtemplateInstanceVO GetBaseParentOrder(TOtemplateInstanceVO toTempIns)
		{
			// Each level is loaded before ParentInstance is read, and the recursion walks up to
			// the instance with no parent.
			if (!toTempIns.IsLoaded)
			{
				var parentBO = new TOtemplateInstanceBO(toTempIns);
				parentBO.EnsureLoaded(false, false, true);
			}

			if (toTempIns.ParentInstance != null)
			{
				return GetBaseParentOrder(toTempIns.ParentInstance);
			}

			return toTempIns;
		}

		#endregion

		#region Transformation helpers

		private static numericJDE_Type GetNumericJDE(decimal? value)
		{
			// Shorthand for whole numbers: the value is stored unscaled with DEC "0".
			return GetNumericJDE(value, 0);
		}

		private static numericJDE_Type GetNumericJDE(decimal? value, byte dec)
		{
			var numberJDE = new numericJDE_Type();
			// The value is multiplied by 10^dec and cast to long, which truncates extra digits:
			// 1.239 with dec 2 gives 123. A null value gives 0 with DEC "0".
			numberJDE.Value = value.HasValue ? (long)(value.Value * (decimal)Math.Pow(10, dec)) : 0L;
			numberJDE.DEC = value != null ? dec.ToString() : "0";

			return numberJDE;
		}

		private static string ResizeText(string text, int maxLength)
		{
			// Null or empty text is returned unchanged; a 35-character name with a maximum of 30
			// keeps its first 30 characters.
			if (string.IsNullOrEmpty(text))
			{
				return text;
			}
			if (text.Length < maxLength)
			{
				return text;
			}

			return text.Substring(0, maxLength);
		}

		//
		// sequence number
		//
		
		private static int GetNextSequenceNumber(UserVO owner)
		{
			// The counter is stored per owner under one key; with no stored value the first number
			// is 1, otherwise it is the stored value plus one.
			var ed = new ExtraDataVO();
			ed.Key = GetSeqNoKey();
			ed.Owner = owner;

			var extraBO = new ExtraDataBO();
			var found = extraBO.find(ed.Owner, ed.Key);
			if (!found)
			{
				return 1;
			}

			return Convert.ToInt32(extraBO.Values.Data) + 1;
		}

		private static void SetSequenceNumber(UserVO owner, int newSeqNo)
		{
			// Export calls this only after a file is written, so a run that produces no file
			// leaves the stored number as it was.
			var extraBO = new ExtraDataBO();
			extraBO.find(owner, GetSeqNoKey());
			extraBO.Values.Data = newSeqNo.ToString();
			extraBO.save(owner, false);
		}

		private static string GetSeqNoKey()
		{
			return "TO_SEQNO";
		}

		//
		// Set state
		//

		private static void SetNextOrderState(IEnumerable<TOtemplateInstanceVO> orders, string nextShift, UserVO changeUser, int? seqNo = null)
		{
			// The state is looked up by key and must exist; a null order list changes nothing.
			var nextShiftState = welvolor.dalnetix.Core.Objects.StaticLists.TOtemplateInstanceStateTypeSL.Instance.getItemByKey(nextShift);
			if (nextShiftState == null)
			{
				throw new NullReferenceException("State can not be null.");
			}

			var ordersToChange = orders ?? Enumerable.Empty<TOtemplateInstanceVO>();
			foreach (var order in ordersToChange)
			{
				var orderBO = new TOtemplateInstanceBO(order);

				if (seqNo != null)
				{
					// The sequence number is assigned to the order before ChangeState is called on
					// it.
					orderBO.Values.SequenceNumber = Convert.ToInt32(seqNo);
				}

				orderBO.ChangeState(nextShiftState, changeUser);
			}
		}

		#endregion

		#region IExport

		/// <summary>
		/// exports TOs to xml
		/// </summary>
		/// <returns>full path to exported xml file</returns>
		public string Export(IEnumerable<TOtemplateInstanceVO> objectsToExport, out IEnumerable<TOtemplateInstanceVO> failedOrders, bool test = false)
		{
			// Stored for CreateEnvelope, which reads it while building both the batch envelope and
			// each per-order validation envelope.
			IsTestOrder = test;
			// Until the batch runs, the out value is null, because the list from an earlier call on
			// this instance is cleared first. It is reassigned at the end only when a file is
			// written.
			FailedOrders = null;
			failedOrders = FailedOrders;

			var shiftFrom = MS.ExportItemsJDEShiftFrom;
			var shiftTo = MS.ExportItemsJDEShiftTo;
			var shiftError = MS.ExportItemsJDEShiftFailed;

			// Only the source and target state keys are checked here; the failed-state key is
			// checked by SetNextOrderState.
			if (string.IsNullOrEmpty(shiftFrom) || string.IsNullOrEmpty(shiftTo))
			{
				throw new ArgumentNullException("Exporting states are not initialized.");
			}

			// Without an output directory the method returns before any state or sequence change.
			var dir = CommonXlsServices.GetEncryptedDirectory();
			if (string.IsNullOrEmpty(dir))
			{
				return null;
			}

			// The number is reserved here but stored only after the file has been written.
			var seqNo = GetNextSequenceNumber(CommonXlsServices.GetDataOwner());

			// Institution data is filled before building, because CreateHeader requires
			// InstitutionICO on every order.
			foreach (var tOtemplateInstanceVO in objectsToExport)
			{
				var toBO = new TOtemplateInstanceBO(tOtemplateInstanceVO);
				toBO.PopulateInstitution(true, CommonXlsServices.GetDataOwner(), true);
			}

			string resultPath = null;
			try
			{
				resultPath = ExportOrder(objectsToExport, dir, seqNo);
			}
			catch
			{
				throw;
			}
			finally
			{
				// This runs in finally, so orders already caught as failed move to the failed
				// state even when building, validating or writing the envelope throws. The
				// exception itself is then passed on to the caller.
				SetNextOrderState(FailedOrders, shiftError, CommonXlsServices.GetDataOwner());
			}

			// A null path means the input was empty, so no state or sequence update follows.
			if (string.IsNullOrEmpty(resultPath))
			{
				return null;
			}

			// Every order not recorded as failed moves to the target state carrying this batch's
			// sequence number, and the number is then stored for the next run.
			SetNextOrderState(objectsToExport.Except(FailedOrders ?? Enumerable.Empty<TOtemplateInstanceVO>()), shiftTo, CommonXlsServices.GetDataOwner(), seqNo);
			SetSequenceNumber(CommonXlsServices.GetDataOwner(), seqNo);

			failedOrders = FailedOrders;
			return resultPath;
		}

		#endregion

		#region Enums

		/// <summary>
		/// Names are written as text into OrderType_DCTO and parsed back in CreateDetail, so
		/// renaming a member changes the output.
		/// </summary>
		private enum OrderType
		{
			SO,	// Standard order - V4200
			SF,	// Free goods/discount order - V4200
			SW, // Cyrora warehouse transfer - W0100 (DCTO="SW") Cyrora Warehouse Transfer (Validated)
			CO // Extended order - V4600
		}

		/// <summary>
		/// GetReasonCode writes the member name as text into ReasonCode_RCD.
		/// </summary>
		private enum ReasonCode
		{
			CIC, // CIC
			CR,	// Complaints Returns
			DIS, // Disposal
			ERP, // Repackaging
			OT,	// Other
			REC, // Possible Recall
			WDE, // Wrong Delivery
			WGD  // Wrong Goods Delivered
		}

		#endregion
	}
}
