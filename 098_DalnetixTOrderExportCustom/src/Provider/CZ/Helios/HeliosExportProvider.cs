/*
 * Exports transfer orders to Helios through an EServerUtils connection and reads their state back
 * from Helios browse views. Export logs in, then per order sends a header and its item lines for
 * counted pieces, then a second header and lines for free pieces under the same number with an
 * "_f" suffix, and collects an OrderResult for each order. CheckStatus reads two browse views: the
 * first writes Helios state text into each recent order and changes its state, the second splits a
 * child order off partly covered orders. Document series, VAT and payment terms come from
 * per-FSM-type module settings and from dynamic values stored on the institution.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using PRIVONOR.Core;
using Welvolor.Notification;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Core.Dto;
using Dalnetix.Core.StateMachine;
using Dalnetix.Core.Values;
using Dalnetix.EnumerationTables;
using Dalnetix.ModuleSettings;
using Dalnetix.Product.Service.Contract;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Product.Service.Contract.ET;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.Security.Service.Contract.ET;
using Dalnetix.TOrder.Export.Contract;
using Dalnetix.TOrder.Export.Contract.Result;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.ET;
using Dalnetix.TOrder.Service.Notification;
using EServer.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Serilog;


namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.Helios
{
	public class HeliosExportProvider : BaseExportProvider, IHeliosExportProvider
	{

		
		/// <summary>
		/// Dynamic values are looked up by the profile ids below, keyed by institution id.
		/// </summary>
		protected readonly ISecurityService _securityService;
		protected readonly EServerUtils _eSu;
		protected readonly ISettingsProvider<HeliosModuleSettingDto> _heliosSettingsProvider;
		protected readonly IMaintainDynamicValuesService _maintainDynamicValuesService;
		protected readonly IMaintainDistributorService _maintainDistributorService;
		/// <summary>
		/// Text that a stored DIC value must contain to count as valid in IsDicValid; it is backed
		/// by _platneDicPhrase.
		/// </summary>
		public string PlatneDicPhrase
		{
			get => _platneDicPhrase;
			set => _platneDicPhrase = value;
		}
		/// <summary>
		/// Second phrase accepted by IsDicValid; it is skipped when null or empty.
		/// </summary>
		public string PlatneDicPhraseAlternative { get; set; }
		public string SaveOrderHeader_ExternalActionID { get; set; }
		public string SaveOrderItem_ExternalActionID { get; set; }
		/// <summary>
		/// When false, GetValidovanyDIC returns an empty DicDto, so IsDicValid is false and the
		/// non-payer series rule depends only on whether that series is configured.
		/// </summary>
		public bool ZohlednitValidovanyDIC { get; set; }
		/// <summary>
		/// Payment form sent in the header when the institution has no stored value under
		/// FormaUhradyProfileId.
		/// </summary>
		public string VychoziFormaUhrady { get; set; }
		/// <summary>
		/// Each profile id picks a dynamic value; setting one to Guid.Empty turns its lookup off
		/// and its default applies.
		/// </summary>
		public Guid FormaUhradyProfileId { get; set; } = new Guid("c086daf7-a69f-4926-a7b1-1b1f15489148");
		
		public Guid ValidovanyDICProfileId { get; set; } = new Guid("ed66bd13-8ae5-4c32-97bf-b618215b3203");
		public Guid LhutaSplatnostiProfileId { get; set; } = new Guid("d7cf8bc3-76ca-4bf8-b525-4221670b6d60");
        public Guid SlevaNaOrganizaciProfileId { get; set; } = new Guid("EB17AFC7-3410-4D9D-A9BF-3FAD99B647A1");
        public Guid RegistraceProfileId { get; set; } = new Guid("2c258c44-ea71-483c-b047-0135e5b3e022");
		/// <summary>
		/// State given to a split-off child order whose value reaches the FSM type's minimal split
		/// value.
		/// </summary>
		public Guid OdstepenaObjednavkaProPsaStateId { get; set; }
		/// <summary>
		/// State given to a split-off child order whose value is below that minimal value.
		/// </summary>
		public Guid OdstepenaObjednavkaEvidenceStateId { get; set; }
		/// <summary>
		/// State that marks an order as partly covered; CheckStatus moves orders into it and later
		/// splits orders that are in it.
		/// </summary>
		public Guid CastecneVykrytoStateID { get; set; }
		/// <summary>
		/// Transition id used to move an order into CastecneVykrytoStateID.
		/// </summary>
		public Guid ToCastecneVykrytoTransitionId { get; set; }
		protected string _platneDicPhrase = "Ano, zadané DIČ je platné";
		protected static readonly ILogger Log = Serilog.Log.ForContext<HeliosExportProvider>();
		/// <summary>
		/// When set, and the order has no DistribInstCode, the header customer code is the approved
		/// distributor customer code instead of Institution.Idno3.
		/// </summary>
		public bool UseDefaultHeliosZC { get; set; }
		/// <summary>
		/// Controls the delivery field in the header: "FREE" or empty when set, "0" when not.
		/// </summary>
		public bool FillDeliveryInHeader { get; set; }
		/// <summary>
		/// Stops CheckStatus after the state check, so no orders are split.
		/// </summary>
		public bool SkipOrderSplitting { get; set; }
		public bool UseProductForRadaDokladu { get; set; }
		public bool SendOrderByEmail { get; set; }
		public string SendOrderByEmail_Recepients { get; set; }
		public INotification Notification { get; set; }
		/// <summary>
		/// Print template used by TemplateParser to build the PDF attached to the notification
		/// email.
		/// </summary>
		public Guid EmailAttachmentPrintTemplateId { get; set; }
		public WinTemplateOrderParser TemplateParser { get; set; }
		/// <summary>
		/// When set, header dates start from today instead of the order date.
		/// </summary>
		public bool UseCurrentDate { get; set; }
		public string DateTimeFormat { get; set; } = "dd.MM.yyyy HH:mm:ss";
		/// <summary>
		/// Order numbers sent to and matched against Helios are cut to this many characters; a
		/// split-off child order keeps one fewer character and gets a "C" appended.
		/// </summary>
		public int OrderNumberLength { get; set; } = 18;
		/// <summary>
		/// Maps an order's template name to the name sent in the header; names with no entry are
		/// sent unchanged.
		/// </summary>
		public Dictionary<string, string> OrderTemplateAliases { get; set; } = new Dictionary<string, string>();

		public HeliosExportProvider(
			ISecurityService securityService,
			EServerUtils eSU,
			ISettingsProvider<HeliosModuleSettingDto> heliosSettingsProvider,
			IMaintainDynamicValuesService maintainDynamicValuesService,
			GenericOrderHandler orderHandler,
			IManageOrderService manageOrderService,
			IMaintainDistributorService maintainDistributorService
		)
		{
			this._securityService = securityService;
			this._eSu = eSU;
			this._heliosSettingsProvider = heliosSettingsProvider;
			this._maintainDynamicValuesService = maintainDynamicValuesService;
			// OrderHandler and OrderService are set here and used by CheckStatus for state actions
			// and saves.
			this.OrderHandler = orderHandler;
			this.OrderService = manageOrderService;
			this._maintainDistributorService = maintainDistributorService;
		}

		/// <summary>
		/// Syncs Helios state into the given orders in two passes over browse views, then splits
		/// partly covered orders unless SkipOrderSplitting is set; any exception stops the rest of
		/// the run and sends an email without a body.
		/// </summary>
		public override void CheckStatus(List<TransferOrderDto> orders)
		{
			var currentHour = DateTime.Now.Hour;
			// Runs are skipped between hours 0 and 4 inclusive, local time.
			if (currentHour >= 0 && currentHour <= 4)
			{
				Log.Information("V noci spim.");
				return;
			}
			// check login
			if (!_eSu.Login().Result)
			{
				Log.Error("Login do Heliosu se nezdaril.");
				return;
			}

			try
			{
				// get order state changes
				JObject resultHeaders = _eSu.GetBrowseParams(new Dictionary<string, JToken>
				{
					{"BrowseName", "hvw_PrehledObjednavekZCRM" },
					{"SelectedRows", "" },
					{"MaxPocet", "100000" }
				});

				JArray objHeaders = new JArray();
				var resBrowse = _eSu.HReturnResult("GetBrowse", resultHeaders, objHeaders).Result;
				JObject resultOrderStates = resBrowse.Item1;

				if (resBrowse.Item2 != ErrorStatus.OK)
				{
					var error = _eSu.HErrorString(resBrowse.Item2) + ": " + _eSu.HErrorMessage(resultOrderStates);
					Log.Error(error);
					if (!string.IsNullOrEmpty(error))
					{
						_eSu.SendEmailNotification("Kontrola stavů objednávek", error);
					}

				}
				else // OK
				{
					// Orders to check state changes
					List<dynamic> objOrderStates = EServerUtils.HReturnList(resultOrderStates);
					// Only orders dated within the last three months are matched against the first
					// view.
					List<TransferOrderDto> ordersToCheck = orders.Where(x => x.Date.Date >= DateTime.Today.AddMonths(-3)).ToList();
					foreach (TransferOrderDto order in ordersToCheck)
					{
						var orderNumber = GetOrderNumber(order);
						// Rows match when their Code contains the order number cut to
						// OrderNumberLength and at least one of Text2 or Text3 is non-empty.
						List<dynamic> stateOrders = objOrderStates.Where(x => x.Code.ToString().Contains(orderNumber) && (!string.IsNullOrEmpty(x.Text2.ToString()) || !string.IsNullOrEmpty(x.Text3.ToString()))).ToList();
						if (stateOrders.Count > 0)
						{
							var info = string.Join(" | ", stateOrders.Select(x => x.Text2.ToString()));
							string text = string.Join(" | ", stateOrders.Select(x => x.Text3.ToString()));
							// Note2 holds all Text2 values joined by " | ", a newline, then all
							// Text3 values joined the same way.
							order.Note2 = info + Environment.NewLine + text;
							if (order.Note2.Length > 512)
							{
								// Notes over 512 characters are cut to 510 characters plus "..",
								// which gives exactly 512.
								order.Note2 = order.Note2.Substring(0, 510) + "..";
							}
							// Order of checks: all rows "X" stops ordering; otherwise any "/"
							// moves an order that is not already partly covered into that state;
							// anything else only saves the order, which stores the new Note2.
							if (stateOrders.All(x => x.StavRezervace == "X"))
							{
								// whole to cancelled (all items cancelled)
								OrderHandler.PerformAction(order, ExportAction.StopOrdering, ExportAction.None);
							}
							else if(stateOrders.Any(x => x.StavRezervace == "/") && order.State.Id != CastecneVykrytoStateID)
							{
								// The transition must start from the order's current state and
								// have the configured ToCastecneVykrytoTransitionId.
								var changeStatetrans = OrderHandler.GetTransitions(ExportAction.ExportToDistributor).FirstOrDefault(x => x.StateFrom.Equals(order.State.Id) && x.Id == ToCastecneVykrytoTransitionId.ToString());
								OrderService.PerformAction(changeStatetrans.Id.ToString(), order);
							} 
							else
							{
								OrderHandler.SaveOrder(order);
							}
						}

					}

					Log.Information("Kontrola stavu TO z Heliosu se zdarila.");
				}


				if (SkipOrderSplitting)
				{
					return;
				}
				// Hledat objednavky ke spliteni A ulozit jako ODSTEPENA - zaklad je v tabulce hvw_NevykryteObjednavkyCRM
				resultHeaders = _eSu.GetBrowseParams(new Dictionary<string, JToken>
				{
					{"BrowseName", "hvw_NevykryteObjednavkyCRM" },
					{"SelectedRows", "" },
					{"MaxPocet", "100000" }
				});

				objHeaders = new JArray();
				resBrowse = _eSu.HReturnResult("GetBrowse", resultHeaders, objHeaders).Result;
				resultOrderStates = resBrowse.Item1;

				if (resBrowse.Item2 != ErrorStatus.OK)
				{
					var error = _eSu.HErrorString(resBrowse.Item2) + ": " + _eSu.HErrorMessage(resultOrderStates);
					Log.Error(error);
					if (!string.IsNullOrEmpty(error))
					{
						_eSu.SendEmailNotification("Kontrola itemu objednávek", error);
					}

				}
				else // OK
				{
					// Orders to check state changes

					List<dynamic> objOrderStates = EServerUtils.HReturnList(resultOrderStates);
					// Split candidates must be partly covered, have no parent order, belong to an
					// FSM type whose setting has ProvadetDeleniObjednavek, and be dated within the
					// last ten days.
					List<TransferOrderDto> ordersToCheck = orders.Where(x =>
					{
						if (x.State.Id == CastecneVykrytoStateID)
						{
							if (!x.ParentOrderId.HasValue)
							{
								if (_heliosSettingsProvider.Settings.FsmTypeSettingDictionary.Any(sett => sett.Key == x.FSMType.Key && sett.Value.ProvadetDeleniObjednavek))
								{
									return x.Date.Date >= DateTime.Today.AddDays(-10);
								}
							}
						}

						return false;
					}).ToList();
					Log.Information("Pro deleni budu kontrolovat {Count} objednavek", ordersToCheck.Count);
					foreach (TransferOrderDto order in ordersToCheck)
					{

						var info = _heliosSettingsProvider.Settings.FsmTypeSettingDictionary.FirstOrDefault(sett => sett.Key == order.FSMType.Key);

						// Production prices flagged true; used to value the split-off items.
						var orderItemsDeleni = ProductPrices.ET[
							new ProductPricesKey(
								ProductPriceTypes.ProductionPrice.Id,
								true)].ToList();

						// Rows of the second view are matched by field C containing the cut order
						// number.
						List<dynamic> stateOrders = objOrderStates.Where(x => x.C.ToString().Contains(GetOrderNumber(order))).ToList();
						if (stateOrders.Any())
						{
							// sloucit pocty/zdarma na item a priradit do dtoorderitemdto
							var orderItemsToRemainder = new List<TransferOrderItemDto>();
							foreach (TransferOrderItemDto orderItem in order.Items)
							{
								// Rows belong to an item when their P equals the product's Idno2.
								List<dynamic> soItem = stateOrders.Where(x => x.P == orderItem.Product.Idno2).ToList();
								if (soItem.Any())
								{

									// Rows whose C ends in "f" add their M to free pieces and the
									// rest add to counted pieces. Example: an item with Amount 10
									// and FreePieces 2, plus rows M=4 and M=1 (the latter ending
									// in "f"), gives a split item with 4 and 1 and leaves 6 and 1
									// on the parent.
									var freePieces = soItem.Where(x =>
											x.C.ToString().EndsWith("f"))
										.Sum(x => (int)x.M);
									var amountPieces = soItem.Where(x =>
											!x.C.ToString().EndsWith("f"))
										.Sum(x => (int)x.M);
									var itemToSplit = orderItem.DeepClone();
									itemToSplit.Amount = amountPieces;
									itemToSplit.FreePieces = freePieces;
									// An empty Id makes the cloned item save as a new line.
									itemToSplit.Id = Guid.Empty;
									// A production price applies only when the order date falls
									// within ValidFrom..ValidTo inclusive.
									var price = orderItemsDeleni.FirstOrDefault(x =>
									{
										if (x.ProductId == itemToSplit.Product.Id)
											if (x.ValidFrom <= order.Date.Date)
												return x.ValidTo >= order.Date.Date;

										return false;
									});
									// Only counted pieces are valued; free pieces add nothing.
									// Without a matching price, UnitPrice is used.
									itemToSplit.BruttoPrice = (price?.Price ?? itemToSplit.UnitPrice) * itemToSplit.Amount;
									orderItem.Amount -= amountPieces;
									orderItem.FreePieces -= freePieces;
									orderItemsToRemainder.Add(itemToSplit);
									Log.Information("Stepim z objednavky {OrderNumber} produkt {ProductName} s kusy {Pieces} a zdarma {FreePieces}", order.OrderNumber, orderItem.Product.Name, amountPieces, freePieces);
								}
							}

							var netto = orderItemsToRemainder.Sum(x => x.BruttoPrice);
							var belowLimit = false;
							// A split part below the FSM type's MinimalValueOfSplitPart is still
							// created, but it gets the evidence state instead of the one used for
							// sending.
							if (netto < info.Value.MinimalValueOfSplitPart)
							{
								Log.Information("Odstepena cast objednavky {OrderNumber} ma hodnotu {Netto}, limit je {NettoLimit} => rozdelim, ale nebudu posilat", order.OrderNumber, netto, info.Value.MinimalValueOfSplitPart);
								belowLimit = true;
							}

							// Parent lines left with no pieces are dropped before the parent is
							// stopped and saved.
							order.Items = order.Items.Where(x => x.FreePieces > 0 || x.Amount > 0).ToList();
							OrderHandler.PerformAction(order, ExportAction.StopOrdering, null, false);
							var remainderOrder = order.DeepClone();
							// The clone keeps the parent's data but gets an empty Id so it saves
							// as a new order, linked back through ParentOrderId.
							remainderOrder.Id = Guid.Empty;
							remainderOrder.Items = orderItemsToRemainder;
							remainderOrder.State = belowLimit ? new DramerexTypeDto(OdstepenaObjednavkaEvidenceStateId) : new DramerexTypeDto(OdstepenaObjednavkaProPsaStateId);
							remainderOrder.ParentOrderId = order.Id;
							// Example with OrderNumberLength 18: the first 17 characters of the
							// number followed by "C".
							remainderOrder.OrderNumber = remainderOrder.OrderNumber.Substring(0, OrderNumberLength - 1) + "C";
							remainderOrder.Note2 = string.Empty;
							remainderOrder.Date = DateTime.Now;
							OrderHandler.SaveOrder(remainderOrder, false);
							Log.Information("Ulozil jsem odstepenou objednavku {OrderNumber}", remainderOrder.OrderNumber);
						}
					}
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "Kontrola stavu TO upadla");
				_eSu.SendEmailNotification("Kontrola stavů objednávek", null);
			}
		}

		/// <summary>
		/// Blocks on the async export, then passes the results to the base handler.
		/// </summary>
		public override void Export(List<TransferOrderDto> orders)
		{
			List<OrderResult> results = ExportInternal(orders).Result;
			HandleResults(results);
		}

		/// <summary>
		/// Returns one result per order processed; if login fails, every order is Failed without
		/// being sent.
		/// </summary>
		protected virtual async Task<List<OrderResult>> ExportInternal(List<TransferOrderDto> orders)
		{
			List<OrderResult> retList = new List<OrderResult>();


			var allOK = true;
			// check login
			var isOK = await _eSu.Login();
			if (!isOK)
			{
				// Nothing is sent when login fails.
				return orders.Select(x => new OrderResult(x, OrderResultStatus.Failed)).ToList();
			}
			TransferOrderDto currentOrder = null;
			try
			{
				foreach (TransferOrderDto order in orders)
				{
					currentOrder = order;

					// Looked up once per order and reused for series choice and item VAT.
					DicDto validovanyDIC = GetValidovanyDIC(order);

					if (!_heliosSettingsProvider.Settings.FsmTypeSettingDictionary.ContainsKey(order.FSMType.Key))
					{
						Log.Error("FsmType {fsmType} is not in the MS dictionary - has to be set up", order.FSMType.Key);
						retList.Add(new OrderResult(order, OrderResultStatus.Failed));
					}
					else
					{
						// Orders with no counted pieces skip this block, so isOK stays true and
						// the result depends only on the free-pieces export.
						isOK = true;
						//HEADER
						// Nejprve exportovat položky, ktere maji nejake pocty...
						if (order.Items.Any(y => y.Amount > 0))
						{
							string radaDokladu = UrciRaduDokladu(order, false, validovanyDIC);
							isOK = ExportHeader(order, false, radaDokladu);

							if (isOK)
							{
								var slevaNaOrganizaci = GetSlevaNaOrganizaci(order);
								// ITEMS
								var orderItems = order.Items.Where(x => x.Amount > 0);
								foreach (TransferOrderItemDto orderItem in orderItems)
								{
									isOK &= await ExportItem(orderItem, order, false, validovanyDIC, radaDokladu, slevaNaOrganizaci);
								}
							}
						}

						// ... a nakonec položky za 0Kc
						allOK = await ExportOrderFreePieces(order, validovanyDIC);

						// posleme email
						if (isOK & allOK)
						{
							retList.Add(new OrderResult(order, OrderResultStatus.Exported));
							// je to OK, posleme TO
							if (SendOrderByEmail)
							{
								// Konstrukce vychozi zpravy
								var ev = (EmailNotificationEvent)Notification.GetEvent("TO_EMAIL_TO_HELIOS");
								ev.To = new List<EmailAddress>();
								// Recipients are separated by semicolons in
								// SendOrderByEmail_Recepients.
								foreach (string recepient in SendOrderByEmail_Recepients.Split(';'))
								{
									ev.To.Add(EmailAddress.Create(recepient));
								}

								// attachment
								var pdfBody = TemplateParser.PrintOrder(order, EmailAttachmentPrintTemplateId);
								var attach = new Welvolor.Notification.Dto.AttachmentDto { ContentType = "application/pdf", Data = pdfBody, Name = $"{order.OrderNumber}.pdf" };
								ev.Attachments = new List<Welvolor.Notification.Dto.AttachmentDto>();
								ev.Attachments.Add(attach);
								Notification.Notify(ev, order);
							}
						}
						else
						{
							retList.Add(new OrderResult(order, OrderResultStatus.Failed));
						}
					}
				}
			}
			catch (Exception e)
			{
				// Only the order being processed is marked Failed; later orders in the list get no
				// entry, and earlier entries are kept.
				Log.Error(e, "Unhandled export exception");
				_eSu.SendEmailNotification("Upadlo odesílání objednávky do Heliosu:" + currentOrder?.OrderNumber, e.ToString());
				retList.Add(new OrderResult(currentOrder, OrderResultStatus.Failed));
			}

			return retList;
		}

		/// <summary>
		/// Returns the institution's discount from its first dynamic value under
		/// SlevaNaOrganizaciProfileId, or 0 when the profile is off or no value exists; commas are
		/// replaced by dots before parsing.
		/// </summary>
		public decimal GetSlevaNaOrganizaci(TransferOrderDto order)
		{
			decimal hodnotaSlevy = 0;

			if (SlevaNaOrganizaciProfileId != Guid.Empty)
			{
				// This lookup uses the order's own institution, not the first institution of its
				// chain as the other lookups do.
				IList<DFItemValueDto> slevaNaOrganizaci = _maintainDynamicValuesService.GetValue(SlevaNaOrganizaciProfileId, order.Institution.Id);
				if (slevaNaOrganizaci is not null && slevaNaOrganizaci.Count > 0 && !string.IsNullOrEmpty(slevaNaOrganizaci[0].Value))
				{
					hodnotaSlevy = string.IsNullOrEmpty(slevaNaOrganizaci[0].Value) ? 0 : decimal.Parse(slevaNaOrganizaci[0].Value.Replace(",", "."));

				}
			}

			return hodnotaSlevy;
		}

		/// <summary>
		/// Sends the free-pieces document; returns true with nothing sent when no item has free
		/// pieces.
		/// </summary>
		public async Task<bool> ExportOrderFreePieces(TransferOrderDto order, DicDto validovanyDIC)
		{

			var isRabatOK = true;
			// Pokud jsou pocty 0 a zdarma, posilat s 0 cenou
			if (order.Items.Any(y => y.FreePieces > 0))
			{
				// Free-piece documents use the free-piece series pair and no institution discount.
				string radaDokladu = UrciRaduDokladu(order, true, validovanyDIC);

				isRabatOK = ExportHeader(order, true, radaDokladu);

				if (isRabatOK)
				{
					var orderItems = order.Items.Where(x => x.FreePieces > 0);
					foreach (TransferOrderItemDto orderItem in orderItems)
					{
						isRabatOK &= await ExportItem(orderItem, order, true, validovanyDIC, radaDokladu, 0);
					}
				}
			}

			return isRabatOK;
		}

		/// <summary>
		/// Builds DIC data from the dynamic values of the first institution in the order's
		/// institution chain, or of the order's institution when the chain is empty.
		/// </summary>
		public DicDto GetValidovanyDIC(TransferOrderDto order)
		{
			DicDto dic = new DicDto();



			if (!ZohlednitValidovanyDIC)
			{
				return dic;
			}
			IList<InstitutionDto> parentOrg = InstitutionChainProviders.ET[order.InstitutionId];
			Guid instituceId = parentOrg != null && parentOrg.Count > 0 ? parentOrg[0].Id : order.InstitutionId;

			if (ValidovanyDICProfileId != Guid.Empty)
			{
				IList<DFItemValueDto> validovanyDIC = _maintainDynamicValuesService.GetValue(ValidovanyDICProfileId, instituceId);
				if (validovanyDIC is not null && validovanyDIC.Count > 0 && !string.IsNullOrEmpty(validovanyDIC[0].Value))
				{
					dic.ValidovanyDic = validovanyDIC[0].Value;

				}
			}

			if (RegistraceProfileId != Guid.Empty)
			{
				IList<DFItemValueDto> registrace = _maintainDynamicValuesService.GetValue(RegistraceProfileId, instituceId);
				// Registrace is copied even when its value is empty, unlike the DIC value.
				if (registrace is not null && registrace.Count > 0)
				{
					dic.Registrace = registrace[0].Value;

				}
			}

			return dic;
		}


		/// <summary>
		/// Sends one order header through the configured external action and returns true only when
		/// Helios reports no error; returns false without sending when no customer code can be
		/// found.
		/// </summary>
		protected bool ExportHeader(TransferOrderDto order, bool isFreePieces, string radaDokladu, string orderId = null)
		{
			// Throws when the FSM type has no settings entry; ExportInternal checks this before
			// calling.
			var fsmTypeSettings = _heliosSettingsProvider.Settings.FsmTypeSettingDictionary[order.FSMType.Key];
			string sklad = fsmTypeSettings.Sklad;

			// Save Header
			var action = "RunExternalAction";
			JArray userObj = new JArray();
			JArray objHeader = new JArray();

			UserDto obj = _securityService.GetUser(order.Owner);
			IList<InstitutionDto> parentOrg = InstitutionChainProviders.ET[order.InstitutionId];
			Guid instituceId = parentOrg != null && parentOrg.Count > 0 ? parentOrg[0].Id : order.InstitutionId;
			string formaUhrady = null;
			if (FormaUhradyProfileId != Guid.Empty)
			{
				IList<DFItemValueDto> formaUhradySaved = _maintainDynamicValuesService.GetValue(FormaUhradyProfileId, instituceId);
				if (formaUhradySaved is not null && formaUhradySaved.Count > 0 && !string.IsNullOrEmpty(formaUhradySaved[0].Value))
				{
					formaUhrady = formaUhradySaved[0].Value;
				}
			}

			// Number of days added to the order date for the two later header dates; it stays 0
			// when the value is missing.
			var pocetDniDoDateOrder = 0;
			if (LhutaSplatnostiProfileId != Guid.Empty)
			{
				IList<DFItemValueDto> lhutaSplatnosti = _maintainDynamicValuesService.GetValue(LhutaSplatnostiProfileId, instituceId);
				if (lhutaSplatnosti is not null && lhutaSplatnosti.Count > 0 && !string.IsNullOrEmpty(lhutaSplatnosti[0].Value))
				{
					pocetDniDoDateOrder = string.IsNullOrEmpty(lhutaSplatnosti[0].Value) ? 0 : int.Parse(lhutaSplatnosti[0].Value);
				}
			}


			var htmlCode = "";
			// Customer code priority: the order's DistribInstCode, then the approved distributor
			// code when UseDefaultHeliosZC is set, otherwise the institution's Idno3.
			if (!string.IsNullOrEmpty(order.DistribInstCode))
			{
				htmlCode = order.DistribInstCode;
			}
			else if (UseDefaultHeliosZC)
			{
				var distribInstCode = _maintainDistributorService.GetCustomerCodes(new Guid("191781E6-9B6C-46B3-AB7D-2032FB959824"), order.Institution.Id, null, order.Date, null).Where(x => x.Approved).FirstOrDefault();
				if (distribInstCode != null)
				{
					htmlCode = distribInstCode.Code;
				}
			}
			else
			{
				htmlCode = order.Institution.Idno3?.ToString();
			}

			if (string.IsNullOrEmpty(htmlCode))
			{
			Log.Error("Saving order header {orderNumber} failed because of missing Institution identifier for Helios ", order.OrderNumber);
			return false;
				}
			// Parameters are positional, so the order of these Add calls decides which field each
			// value fills.
			userObj.Add(obj.CardNumber);
			// A given orderId replaces the cut order number; free-piece headers get "_f" in both
			// cases.
			userObj.Add((string.IsNullOrEmpty(orderId) ? GetOrderNumber(order) : orderId) + (isFreePieces ? "_f" : ""));
			var orderDate = UseCurrentDate ? DateTime.Today : order.Date;
			userObj.Add(orderDate.ToString(DateTimeFormat));
			// Example: with a stored value of "14", both dates are the order date plus 14 days.
			userObj.Add(orderDate.AddDays(pocetDniDoDateOrder).ToString(DateTimeFormat));
			userObj.Add(orderDate.AddDays(pocetDniDoDateOrder).ToString(DateTimeFormat));
			userObj.Add(order.Note);
			userObj.Add(htmlCode);
			var templateName = "";
			if (OrderTemplateAliases.TryGetValue(order.TemplateName, out var templateAlias))
			{
				templateName = templateAlias;
			}
			else
			{
				templateName = order.TemplateName;
			}
			userObj.Add(templateName);
			userObj.Add(formaUhrady ?? VychoziFormaUhrady);
			// With FillDeliveryInHeader set, "FREE" is sent when any item has a SalesDiscountId,
			// otherwise an empty string.
			userObj.Add(FillDeliveryInHeader ? order.Items.Any(x => x.SalesDiscountId.HasValue) ? "FREE" : "" : "0");
			userObj.Add("0");
			userObj.Add(radaDokladu);
			userObj.Add("9");
			userObj.Add(sklad);
			// 4DOPLNK
			userObj.Add("0");
			// 5DOPLNK2
			userObj.Add("0");
			// DOPLNUJ6
			userObj.Add("0");
			// DOPLNUJ7
			userObj.Add("0");
			// DOPLNUJ8
			userObj.Add("0");
			// DOPLNUJ9
			userObj.Add("0");
			// DOPLNUJ10
			userObj.Add("0");
			// DOPLNUJ11
			userObj.Add("0");
			userObj.Add("0");
			userObj.Add("0");
			var paramHeaders = _eSu.GetBrowseParams(new Dictionary<string, JToken>
			{
				{"ActionID", SaveOrderHeader_ExternalActionID },
				{"SelectedRows", "" },
				{"Parameters", userObj }
			});
			Log.Information("Saving order header {orderNumber} with parameters: exec sp_ImportOrder '" + string.Join("','", userObj.ToObject<string[]>() ?? Array.Empty<string>()) + "'", order.OrderNumber);
			var result = _eSu.HReturnResult(action, paramHeaders, objHeader).Result;
			JObject resultHdr = result.Item1;

			List<dynamic> actionResults = EServerUtils.HReturnList(resultHdr);
			// Set when any action result has severity "Err"; it alone makes the header fail.
			var mame_to_zadarmo = false;
			foreach (var actionResult in actionResults)
			{
				// Dump Result
				if (actionResult.Sev == "Err")
				{
					Log.Error(actionResult.Value.Msg.ToString());
					mame_to_zadarmo = true;
				}
				else
				{
					Log.Information(actionResult.Value.Msg.ToString());
				}
			}

			// Failure also covers a non-OK status or result JSON that contains " - Chyba".
			if (result.Item2 != ErrorStatus.OK || resultHdr.ToString().Contains(" - Chyba") || mame_to_zadarmo)
			{
				
				// The last part reads the first result's Msg field if present; missing levels give
				// null through the ?. chain.
				var error = "Saving order header " + order.OrderNumber + " failed with: " + Environment.NewLine + _eSu.HErrorString(result.Item2) + Environment.NewLine + _eSu.HErrorMessage(resultHdr) + Environment.NewLine + resultHdr["result"]?[0]?["fields"]?["Result"]?["fields"]?["Msg"]?.ToString();
				Log.Error(error);
				_eSu.SendEmailNotification("Upadlo odesílání objednávky do Heliosu:" + order?.OrderNumber, error);
				return false;
			}
			else
			{
				Log.Information("Saving order header {orderNumber} succeeded", order.OrderNumber);
			}

			return true;

		}


		/// <summary>
		/// Picks the document series from the FSM type settings. The non-payer variant is used when
		/// it is configured and either the DIC is not valid or it is valid with Registrace "1";
		/// otherwise the standard series is used. Free pieces use the KsZdarma pair. Example: an
		/// invalid DIC with RadaDokladuNeplatceDph set gives RadaDokladuNeplatceDph.
		/// </summary>
		public string UrciRaduDokladu(TransferOrderDto order, bool isFreePieces, DicDto validovanyDIC)
		{
			var fsmTypeSettings = _heliosSettingsProvider.Settings.FsmTypeSettingDictionary[order.FSMType.Key];
			string radaDokladu;
			if (isFreePieces)
			{
				if (!string.IsNullOrEmpty(fsmTypeSettings.RadaDokladuKsZdarmaNeplatceDph) && ((!IsDicValid(validovanyDIC) || IsDicValid(validovanyDIC) && validovanyDIC.Registrace == "1")))
				{
					radaDokladu = fsmTypeSettings.RadaDokladuKsZdarmaNeplatceDph;
				}
				else
				{
					radaDokladu = fsmTypeSettings.RadaDokladuKsZdarma;
				}
			}
			else
			{
				if (!string.IsNullOrEmpty(fsmTypeSettings.RadaDokladuNeplatceDph) && ((!IsDicValid(validovanyDIC) || IsDicValid(validovanyDIC) && validovanyDIC.Registrace == "1")))
				{
					radaDokladu = fsmTypeSettings.RadaDokladuNeplatceDph;
				}
				else
				{
					radaDokladu = fsmTypeSettings.RadaDokladu;
				}
			}

			return radaDokladu;
		}

		/// <summary>
		/// True when the stored DIC text contains PlatneDicPhrase or PlatneDicPhraseAlternative; a
		/// phrase that is empty is ignored.
		/// </summary>
		private bool IsDicValid(DicDto validovanyDIC) => !string.IsNullOrEmpty(validovanyDIC.ValidovanyDic) && 
                                                             ((!string.IsNullOrEmpty(PlatneDicPhrase) && validovanyDIC.ValidovanyDic.Contains(PlatneDicPhrase)) || (!string.IsNullOrEmpty(PlatneDicPhraseAlternative) && validovanyDIC.ValidovanyDic.Contains(PlatneDicPhraseAlternative)));

		/// <summary>
		/// Returns the product VAT as text, with 0 when the VAT is null or the DIC is valid; dots
		/// become commas, so 10.5 becomes "10,5".
		/// </summary>
		private string UrciDPH (decimal? productDph, DicDto validovanyDIC)
		{
			decimal hodnotaDPH = productDph ?? 0;
			if (IsDicValid(validovanyDIC))
            {
                hodnotaDPH = 0;
            }
			return hodnotaDPH.ToString().Replace(".", ",");
		}

		/// <summary>
		/// Sends one item line for the header already sent with the same order number and series;
		/// counted or free pieces are chosen by isFreePieces.
		/// </summary>
		public async Task<bool> ExportItem(TransferOrderItemDto item, TransferOrderDto order, bool isFreePieces, DicDto validovanyDIC, string radaDokladu, decimal slevaNaOrganizaci, string orderId = null)
		{
			var fsmTypeSettings = _heliosSettingsProvider.Settings.FsmTypeSettingDictionary[order.FSMType.Key];
			string sklad = fsmTypeSettings.Sklad;
			var action = "RunExternalAction";
			JArray userObj = new JArray();
			JArray usObj = new JArray();

			// Unlike the header, a given orderId is used here without the "_f" suffix.
			userObj.Add(!string.IsNullOrEmpty(orderId) ? orderId : GetOrderNumber(order) + (isFreePieces ? "_f" : ""));
			userObj.Add((item.Product).Idno2);
			userObj.Add((isFreePieces ? item.FreePieces : item.Amount).ToString().Replace(",", ".")); // Pocet ks
			// Combines the institution discount with the item discount when both are positive.
			// Example: 10 and 5 give (10+5)/(10*5)=0.3, so the unit price is multiplied by
			// (100-5*1.3)/100=0.935.
			var slevaNetto = slevaNaOrganizaci <= 0 || item.DiscountNoleg <= 0 ? 0 : (slevaNaOrganizaci + item.DiscountNoleg) / (slevaNaOrganizaci * item.DiscountNoleg);
			// Free pieces are priced at 0.01 per piece.
			userObj.Add((isFreePieces ? new decimal(0.01) : item.UnitPrice * (100 - item.DiscountNoleg * (1 + slevaNetto)) / 100).ToString(CultureInfo.InvariantCulture).Replace(",", ".")); // Cena za ks
			userObj.Add(UrciDPH (item.Product.Dph, validovanyDIC)); // DPH
			userObj.Add("Prazdny"); // Kod poukazu
			userObj.Add("0");
			userObj.Add(sklad);
			userObj.Add("9");

			userObj.Add(radaDokladu);



			var paramHeaders = _eSu.GetBrowseParams(new Dictionary<string, JToken>
			{
				{"ActionID", SaveOrderItem_ExternalActionID },
				{"SelectedRows", "" },
				{"Parameters", userObj }
			});
			Log.Information("Saving order item ({product}) for {orderNumber} with parameters: exec sp_ImportOrder '" + string.Join("','", userObj.ToObject<string[]>() ?? Array.Empty<string>()) + "'", item.Product.Name, order.OrderNumber);
			var result = await _eSu.HReturnResult(action, paramHeaders, usObj);
			JObject res = result.Item1;

			List<dynamic> actionResults = EServerUtils.HReturnList(res);
			foreach (var actionResult in actionResults)
			{
				// Dump Result
				if (actionResult.Sev == "Err")
				{
					Log.Error(actionResult.Value.Msg.ToString());
				}
				else
				{
					Log.Information(actionResult.Value.Msg.ToString());
				}
			}
			// Items fail on a non-OK status or an empty result list; results with severity "Err"
			// are only logged, unlike in ExportHeader.
			if (result.Item2 != ErrorStatus.OK || actionResults.Count == 0)
			{
				var error = $"Saving order item {item.Product?.Name ?? ""} ({item.Id}) failed with {_eSu.HErrorString(result.Item2) ?? ""} and {(_eSu.HErrorMessage(res)) ?? ""}";
				Log.Error(error);
				_eSu.SendEmailNotification("Upadlo odesílání itemu objednávky do Heliosu:" + order?.OrderNumber, error);
				return false;
			}
			else
			{
				Log.Information("Saving order item {orderItemId} succeeded", item.Id);
			}

			return true;
		}

		/// <summary>
		/// Cuts the order number to OrderNumberLength; shorter numbers are kept whole. Example: a
		/// 20-character number with length 18 keeps its first 18 characters.
		/// </summary>
		private string GetOrderNumber(TransferOrderDto order)
		{
			return order.OrderNumber[..(order.OrderNumber.Length >= OrderNumberLength ? OrderNumberLength : order.OrderNumber.Length)];
		}
	}
}
