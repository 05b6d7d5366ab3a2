/*
 * View model for a transfer order detail form. It keeps one TransferOrderDto in Order. Its
 * bindable properties write straight into that order and raise change notifications.
 * RefreshAfterChange rebuilds the dependent lists: templates, distributors, codes, pharmacists,
 * bill-to institutions, attachments and history. Items lazily merges order items with template
 * items into a cached row collection that is rebuilt once _items is nulled. A background
 * CalculationLoop, started in InitializeData and stopped by StopCalculation or Dispose,
 * recalculates the order each time _needRecalc is signalled. ExecuteTransition stops that loop,
 * runs a state-machine action with confirmation retries, then saves attachments, reloads and
 * restarts the loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using welvolor.dalnetix.Client.Win.App.Services;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Objects.TransferOrders;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.TransferOrder;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.Core.Server;
using Dalnetix.Product.Service.Contract;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Product.Service.Contract.ET;
using Dalnetix.Templates;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.ET;
using Dalnetix.TransferOrder.Common;
using dalnetix.Client.Presentation.Shared;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using ReactiveUI;
using Serilog;
using WpfControls.Editors;

namespace Dalnetix.WinClient.Controls.TransferOrder.ViewModels
{
    public class OrderDetailViewModel : BaseViewModel, ISuggestionProvider, IDisposable, IAttachmentViewModel
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<OrderDetailViewModel>();
        /// <summary>
        /// Choices offered for SelectedSequenceLength. The setter narrows the chosen value to a
        /// byte, which all of these values fit.
        /// </summary>
        private List<int> _availableSequenceLengthOptions = new List<int> { 1, 2, 3, 4, 5 };

        #region Fields

        private TransferOrderDto _order;
        private IList<InstitutionDto> _searchedInstitutions;
        /// <summary>
        /// Snapshot of item quantities that the Items getter reapplies by product id after a
        /// rebuild. It is cleared after one use unless _keepPiecesOrderItemsForever is set, which
        /// InitializeData does for prefill values.
        /// </summary>
        private List<TransferOrderItemDto> _keepPiecesOrderItems;
        private bool _keepPiecesOrderItemsForever;
        private IList<TransferOrderTemplateDto> _templates;
        private IList<DistributorDto> _distributors;
        private IList<DistribInstCodeDto> _distributorCodes;
        private string _stockInfo_DistributionCenterName;
        private DateTime? _stockInfo_DataTime;
        private IList<string> _pharmacists;
        private IList<string> _pharmacistEmails;

        private IList<PrintTemplateDto> _printTemplates;
        private PrintTemplateDto _selectedPrintTemplate;
        private IList<ActionDto> _availableActions;
        private Infragistics.Collections.ObservableCollectionExtended<OrderItemViewModel> _items;
        private IList<DramerexTypeDto> _motivations;
        private IList<TransferOrderDto> _parents;
        private IList<DramerexTypeDto> _paymentTypes;
        private IList<string> _payDays;
        private List<TransferOrderStateExDto> _transferOrderStates = new List<TransferOrderStateExDto>();
        private List<TransferOrderChangeLogDto> _transferOrderHistory = new List<TransferOrderChangeLogDto>();
        private IList<DistribInstCodeDto> _secondDistributorCodes;
        private IList<string> _distributorEmails;
        private IList<InstitutionDto> _billToInstitutions;
        private string _productSearchString;
        /// <summary>
        /// While true, CalculateCommand_Execute drops recalculation requests. The loop sets it
        /// during a pass and SelectedTemplateId sets it while the template reloads. The loop's
        /// UI-thread callback clears it.
        /// </summary>
        private bool _calcPaused = false;
        /// <summary>
        /// This auto-reset pair gates CalculationLoop. _uiRefreshed starts signalled, so the first
        /// pass waits only for a request. Each later pass also waits until the UI thread has taken
        /// the previous result. Several Set calls before the loop waits count as one request.
        /// </summary>
        private readonly AutoResetEvent _needRecalc = new AutoResetEvent(false);
        private readonly AutoResetEvent _uiRefreshed = new AutoResetEvent(true);
        /// <summary>
        /// Replaced on every StartCalculation, so it always belongs to the most recently started
        /// loop.
        /// </summary>
        private CancellationTokenSource _calculateTokenSource;
        private Task _calculateTask;
        private IManageOrderService _orderService;
        private IChangeLogService _changeLogService;
        private IInstitutionSearchService _institutionSearchService;
        private IMaintainDistributorService _distributorService;
        private DalnetixBinaryTemplateManager _templateManager;
        private ICalculationManager _calculationManager;
        private IProductSearchService _productSearchService;
        private IMaintainDynamicValuesService _dynamicValuesService;
        private TOtemplateFSMTypeVO _fsmTypeFilterParameter;
        private ReactiveCommand<string, Unit> _calculateCommand;
        private ReactiveCommand<Unit, Unit> _browseInstitutionsCommand;
        /// <summary>
        /// Token-matched listener for the institution browse dialog. Its handler is attached on
        /// each browse and detached when the completion with the matching token arrives.
        /// </summary>
        private readonly GuiRequestor.DialogListener _browseItemsDL = new GuiRequestor.DialogListener();
        private ReactiveCommand<bool?, Unit> _doRefreshCommand;
        private ReactiveCommand<string, Unit> _followLinkCommand;
        private Infragistics.Collections.ObservableCollectionExtended<AttachmentViewModel> _attachments;
        #endregion

        /// <summary>
        /// Only the dialog handler and the clipboard command are wired here. The other commands and
        /// the calculation thread are created in InitializeData, and the service properties must be
        /// assigned before that call.
        /// </summary>
        public OrderDetailViewModel()
        {
            _browseItemsDL.EventExtHandler = browseItems_DialogCompletedExt;
            CopyToClipboardCommand = ReactiveCommand.Create(CopyToClipboard);
        }

        #region Properties

        public ReactiveCommand<Unit, Unit> CopyToClipboardCommand { get; set; }
        public IManageOrderService OrderService
        {
            get => _orderService;
            set => _orderService = value;
        }
        public IChangeLogService ChangeLogService
        {
            get => _changeLogService;
            set => _changeLogService = value;
        }

        public IInstitutionSearchService InstitutionSearchService
        {
            get => _institutionSearchService;
            set => _institutionSearchService = value;
        }

        public IMaintainDistributorService DistributorService
        {
            get => _distributorService;
            set => _distributorService = value;
        }
        protected DalnetixBinaryTemplateManager TemplateManager
        {
            get => _templateManager;
            set => _templateManager = value;
        }
        public ICalculationManager CalculationManager
        {
            get => _calculationManager;
            set => _calculationManager = value;
        }
        public IProductSearchService ProductSearchService
        {
            get => _productSearchService;
            set => _productSearchService = value;
        }
        public IMaintainDynamicValuesService DynamicValuesService
        {
            get => _dynamicValuesService;
            set => _dynamicValuesService = value;
        }

        private TOtemplateFSMTypeVO FsmTypeFilterParameter
        {
            get => _fsmTypeFilterParameter;
            set => _fsmTypeFilterParameter = value;
        }

        public TransferOrderDto Order
        {
            get => _order;
            set
            {
                // The stack trace is logged because Order is replaced from several places,
                // including the calculation thread after each pass.
                Log.Debug("Order property is about to be set, original Order id is - {OrderId}, new - {NewOrderId}, caller: {StackTrace}", _order?.Id, value?.Id,
                    new StackTrace());
                _order = value;
                RaisePropertyChanged(nameof(Order));
                // These capability flags are derived from Order's template, state and owner, so
                // every replacement of the order re-raises them.
                RaisePropertyChanged(nameof(CanShowImportItems));
                RaisePropertyChanged(nameof(CanShowExportImportItemsTemplate));
                RaisePropertyChanged(nameof(CanEditPiecesByStateRight));
                RaisePropertyChanged(nameof(CanShowSearchContracts));
            }
        }

        public bool Editable
        {
            get
            {
                // True when any cached action is an edit or save action. A save action can match
                // on its marker id or description, or on the localized Save caption that
                // AvailableActionButtons writes in. _availableActions is filled only by
                // RefreshAfterChange and by reading AvailableActionButtons, so this is false
                // before either runs.
                return _availableActions != null &&
                    _availableActions.Any(x => x.Description == "WinClient.TransferOrders.Edit" || x.Description == "__SAVE__" || x.Id == "__SAVE__"
                        || x.Description == dalnetix.Client.Win.SharedStrings.Resources.Strings.Save);
            }
        }

        public bool Printable
        {
            // Reads the same action cache as Editable, so it is stale until RefreshAfterChange or
            // AvailableActionButtons has run.
            get { return _availableActions != null && _availableActions.Any(x => x.Description == "WinClient.TransferOrders.Print"); }
        }

        public string ProductSearchString
        {
            get => _productSearchString;
            set
            {
                _productSearchString = value;
                RaisePropertyChanged(nameof(ProductSearchString), nameof(ProductSearchStringSet));
            }
        }

        /// <summary>
        /// Compares against the empty string only. A null search string therefore counts as set;
        /// InitializeData starts it at empty.
        /// </summary>
        public bool ProductSearchStringSet => _productSearchString != string.Empty;

        public bool HasProfitabilityRole => AppSession.Instance.IsUserInRole(SectionType.ORDER, ActionType.ViewProfitability);

        public InstitutionDto SelectedInstitution
        {
            get
            {
                if (Order == null)
                    return null;

                return Order.Institution;
            }
            set
            {
                // Null values and the same reference are ignored. Other values are copied into a
                // fresh InstitutionDto, whose type is resolved from the cached institution types
                // by InstitutionTypeId.
                if (Order == null || Order?.Institution == value || value == null)
                    return;

                // Distributor codes are fetched per distributor and institution, so switching to a
                // different institution clears the code. The first pick, made while
                // Order.Institution is null, keeps the existing code.
                if (Order.Institution != null && value.Id != Order.Institution.Id)
                {
                    DistribInstCode = null;
                }

                Order.Institution = new InstitutionDto
                {
                    Id = value.Id,
                    PrintName = value.PrintName,
                    Address = value.Address,
                    Ico = value.Ico,
                    Dic = value.Dic,
                    IBAN = value.IBAN,
                    Idno1 = value.Idno1,
                    Idno2 = value.Idno2,
                    Idno3 = value.Idno3,
                    InstitutionType = InstitutionTypes.ET[value.InstitutionTypeId],
                    Vdl = value.Vdl,
                    InstitutionTypeId = value.InstitutionTypeId
                };

                Order.InstitutionId = value.Id;


                // Special-offer profiles are looked up by institution id before the payment
                // defaults are preloaded, so the later recalculation sees the new institution's
                // discounts.
                Order.Institution.SpecialOffersItems = InstitutionSalesDiscountProfiles.ET[value.Id];
                OrderService.PreloadPayDay(Order);
                OrderService.PreloadPaymentType(Order);
                RaisePropertyChanged(nameof(SelectedPayDay));
                RaisePropertyChanged(nameof(SelectedPaymentType));
                // keepSelectedPharmacist is false, so RefreshAfterChange picks the pharmacist
                // automatically when exactly one exists and clears it otherwise.
                RefreshAfterChange(keepSelectedPharmacist: false);
                ReloadStocks();
                RaisePropertyChanged(nameof(SelectedInstitution));
                // Queues one background recalculation for the new institution, unless calculation
                // is currently paused.
                CalculateCommand_Execute("");
                RaisePropertyChanged(nameof(CanShowSearchContracts));
            }
        }

        public InstitutionDto SelectedBillToInstitution
        {
            get
            {
                if (Order == null)
                    return null;

                return Order.BillToInstitution;
            }
            set
            {
                // Same copy rules as SelectedInstitution. Only stock is reloaded because GetStock
                // takes BillToInstitutionId; the other lists stay as they are.
                if (Order == null || Order?.BillToInstitution == value || value == null)
                    return;


                Order.BillToInstitution = new InstitutionDto
                {
                    Id = value.Id,
                    PrintName = value.PrintName,
                    Address = value.Address,
                    Ico = value.Ico,
                    Dic = value.Dic,
                    IBAN = value.IBAN,
                    Idno1 = value.Idno1,
                    Idno2 = value.Idno2,
                    Idno3 = value.Idno3,
                    InstitutionType = InstitutionTypes.ET[value.InstitutionTypeId],
                    Vdl = value.Vdl,
                    InstitutionTypeId = value.InstitutionTypeId
                };
                Order.BillToInstitutionId = value.Id;
                RaisePropertyChanged(nameof(SelectedBillToInstitution));
                ReloadStocks();
            }
        }

        public Guid? SelectedDistributorId
        {
            get
            {
                if (Order == null)
                    return null;
                return Order.DistributorId;
            }
            set
            {
                if (Order == null)
                    return;
                // Clearing the code goes through the DistribInstCode setter, which already reloads
                // stock. RefreshAfterDistributorChange then picks the first customer code of the
                // new distributor, if there is one.
                Order.DistributorId = value;
                DistribInstCode = null;
                RefreshAfterDistributorChange();
            }
        }

        public Guid? SelectedSecondDistributorId
        {
            get
            {
                if (Order == null)
                    return null;
                return Order.SecondDistributorId;
            }
            set
            {
                if (Order == null)
                    return;
                Order.SecondDistributorId = value;
                RefreshAfterSecondDistributorChange();
            }
        }

        public Guid? SelectedTemplateId
        {
            // Guid.Empty in the order maps to null, so a blank template reads as no selection.
            get => Order != null && Order.TemplateId != Guid.Empty ? (Guid?) Order.TemplateId : null;
            set
            {
                if (Order == null)
                    return;

                if (value.HasValue)
                {
                    Order.TemplateId = value.Value;
                }
                else
                {
                    // Clearing the template also empties the items and returns without a refresh
                    // or a recalculation.
                    Order.TemplateId = Guid.Empty;
                    Order.Template = null;
                    Order.TemplateName = "";
                    _items = null;
                    Order.Items.Clear();
                    return;
                }
                // The full template for the order date is loaded. The cached rows and the order
                // items are then dropped so Items rebuilds from this template.
                Order.Template = OrderService.GetTemplate(Order.TemplateId, true, true, true, true, true, Order.Date);
                Order.TemplateName = Order.Template.Name;
                _items = null;
                Order.Items.Clear();
                // Calculation is paused while RefreshAfterChange runs, so the setters it calls do
                // not queue passes. One pass is then signalled directly. RefreshAfterChange can
                // call back into this setter when the template is missing from the list. With the
                // id now in Templates and dateChanged false, that inner call continues past the
                // template branch.
                _calcPaused = true;
                RaisePropertyChanged(nameof(Items));
                RaisePropertyChanged("Order.TemplateName");
                RefreshAfterChange();
                _calcPaused = false;
                _needRecalc.Set();
            }
        }

        public DateTime SelectedDate
        {
            get => Order != null ? Order.Date : DateTime.Now;
            set
            {
                if (Order == null)
                    return;

                Order.Date = value;
            }
        }

        public DateTime SelectedShippingDate
        {
            get
            {
                if (Order != null)
                {
                    // Reading the value writes the current time into a null ShippingDate, so a
                    // plain read changes the order.
                    if (Order.ShippingDate == null)
                        Order.ShippingDate = DateTime.Now;

                    return Order.ShippingDate.Value;
                }
                return DateTime.Now;
            }
            set
            {
                if (Order == null)
                    return;

                Order.ShippingDate = value;
            }
        }

        public string DistribInstCode
        {
            get => Order != null ? Order.DistribInstCode : string.Empty;
            set
            {
                if (Order == null)
                    return;

                Order.DistribInstCode = value;
                RaisePropertyChanged(nameof(DistribInstCode));

                // Stock and per-item detail depend on the distributor code, so both are reloaded
                // on every change, including setting the code to null.
                ReloadStocks();
                ReloadG2NDetails();
                // OrderItemViewModel derives from TransferOrderItemDto, so this list holds the
                // same row objects. Anything PreCalculate writes lands in the rows shown.
                Order.Items = Items.ToList<TransferOrderItemDto>();
                var template = OrderService.GetTemplate(Order.TemplateId);
                var stateStr = template?.FSMType?.Id;
                // The template is fetched again only to read the UI flag of its FSM type. A null
                // template or FSM type skips the pre-calculation.
                var runPreCalculate = template?.FSMType?.UiSettings.RunPreCalculateOnProductList;
                if (runPreCalculate == true)
                {
                    OrderService.PreCalculate(Order);
                }

                // The Items notification is posted to the main thread scheduler, so it does not
                // run inside this setter.
                System.Reactive.Concurrency.Scheduler.Schedule(RxApp.MainThreadScheduler, () =>
                {
                    RaisePropertyChanged(nameof(Items));
                });
            }
        }

        public string Note
        {
            get => Order != null ? Order.Note : string.Empty;
            set
            {
                if (Order == null)
                    return;

                Order.Note = value;
                RaisePropertyChanged(nameof(Note));
            }
        }

        public string Note2
        {
            get => Order != null ? Order.Note2 : string.Empty;
            set
            {
                if (Order == null)
                    return;

                Order.Note2 = value;
                RaisePropertyChanged(nameof(Note));
            }
        }

        public string DistributorEmail
        {
            get => Order != null ? Order.DistributorEmail : string.Empty;
            set
            {
                if (Order == null)
                    return;

                Order.DistributorEmail = value;
                RaisePropertyChanged(nameof(DistributorEmail));
            }
        }

        public string StockInfo_DistributionCenterName
        {
            get => _stockInfo_DistributionCenterName;
            set
            {
                _stockInfo_DistributionCenterName = value;
                RaisePropertyChanged(nameof(StockInfo_DistributionCenterName));
            }
        }
        
        public DateTime? StockInfo_DataTime
        {
            get => _stockInfo_DataTime;
            set
            {
                _stockInfo_DataTime = value;
                RaisePropertyChanged(nameof(StockInfo_DataTime));
            }
        }

        /// <summary>
        /// Requires at least one item and a non-default institution id. ExecuteTransition skips the
        /// service call when this is false and uses an invalid result instead.
        /// </summary>
        private bool IsOrderValid => Order != null && Order.Items != null && Order.Items.Count > 0 && Order.InstitutionId != default;

        /// <summary>
        /// False when the order, its profiles or the profile list is missing or empty.
        /// </summary>
        public bool ShowDetailProfiles => Order?.DetailProfiles?.Any() ?? false;

        public IList<InstitutionDto> SearchedInstitutions
        {
            get => _searchedInstitutions;
            set => _searchedInstitutions = value;
        }

        public IList<TransferOrderTemplateDto> Templates
        {
            get => _templates;
            set
            {
                _templates = value;
                RaisePropertyChanged(nameof(Templates));
            }
        }

        public IList<DistributorDto> Distributors
        {
            get => _distributors;
            set
            {
                _distributors = value;
                RaisePropertyChanged(nameof(Distributors));
            }
        }

        public IList<DistribInstCodeDto> DistributorCodes
        {
            get => _distributorCodes;
            set
            {
                _distributorCodes = value;
                RaisePropertyChanged(nameof(DistributorCodes));
            }
        }

        public IList<string> Pharmacists
        {
            get => _pharmacists;
            set
            {
                _pharmacists = value;
                RaisePropertyChanged(nameof(Pharmacists));
            }
        }

        public IList<string> PharmacistEmails
        {
            get => _pharmacistEmails;
            set
            {
                _pharmacistEmails = value;
                RaisePropertyChanged(nameof(PharmacistEmails));
            }
        }

        public IList<PrintTemplateDto> PrintTemplates
        {
            get => _printTemplates;
            set
            {
                _printTemplates = value;
                RaisePropertyChanged(nameof(PrintTemplates));
            }
        }

        public PrintTemplateDto SelectedPrintTemplate
        {
            get => _selectedPrintTemplate;
            set
            {
                _selectedPrintTemplate = value;
                RaisePropertyChanged(nameof(SelectedPrintTemplate));
            }
        }

        public IList<ActionDto> AvailableActionButtons
        {
            get
            {
                // Without an order or template the cache is not touched, and an empty list is
                // returned.
                if (Order == null || Order.Template == null)
                    return new List<ActionDto>();

                // The action cache is rebuilt on every read, so binding to this property also
                // refreshes what Editable and Printable see.
                _availableActions = new List<ActionDto>();

                foreach (var act in OrderService.GetAvailableActionsForTO(Order))
                {
                    // An action whose description is the save marker but whose id is not becomes a
                    // visible Save button with the localized caption. An action whose id is the
                    // marker is skipped. Example: for A (id X, description marker, virtual) and B
                    // (id marker), the cache holds A relabelled Save, and the result is [A].
                    if (act.Id != "__SAVE__" && act.Description == "__SAVE__")
                    {
                        act.IsVirtual = false;
                        act.Description = dalnetix.Client.Win.SharedStrings.Resources.Strings.Save;
                    }

                    if (act.Id == "__SAVE__") continue;
                    // Only the first action per id is kept. Virtual actions stay in the cache for
                    // Editable but are filtered out of the returned buttons.
                    if (!_availableActions.Any(x => x.Id == act.Id))
                        _availableActions.Add(act);
                }

                return _availableActions.Where(x => !x.IsVirtual).ToList();
            }
        }

        public Infragistics.Collections.ObservableCollectionExtended<OrderItemViewModel> Items
        {
            get
            {
                // Without a template an empty, uncached collection is returned, so the next read
                // tries again.
                if (Order == null || Order.Template == null)
                    return new Infragistics.Collections.ObservableCollectionExtended<OrderItemViewModel>();

                if (_items != null)
                    return _items;

                // Adds visible template items whose product the order does not already contain.
                // Order items always come first, so saved quantities win over template defaults.
                var mergedWithMissing = Order.Template.Items?.Where(x => Order.Items.All(y => y.ProductId != x.ProductId) && x.Visible) ?? new List<TransferOrderItemDto>();

                var merged = Order.Items.ToList();
                merged.AddRange(mergedWithMissing);

                // A dynamic template offers every product. Products are dropped when disabled only
                // if the module setting removes B2B-inactive products and the FSM type does not
                // override that with KeepB2BInactiveProducts.
                if (Order.Template.IsDynamic)
                {
                    // all new order items
                    var to_config = OrderService.GetModuleSetting().FSMtypes.FirstOrDefault(x => x.Id == Order.Template.FSMType.Id);
                    var removeB2BInactiveProducts = OrderService.GetModuleSetting().RemoveB2BInactiveProducts;
                    if (to_config != null && to_config.KeepB2BInactiveProducts)
                    {
                        removeB2BInactiveProducts = false;
                    }

                    foreach (var prod in Products.ET.Data.Where(x => (x.Enabled || !removeB2BInactiveProducts) && !merged.Any(y => y.ProductId == x.Id)).ToList())
                    {
                        // One price lookup per added product. The first production price, when any
                        // is returned, overwrites the product's own price. SortOrder int.MaxValue
                        // places these rows after template rows, sorted by name.
                        var prices = ProductSearchService.GetProductPrice(prod.Id, ProductPriceTypes.ProductionPrice.Id, false, null);
                        if (prices != null && prices.Count > 0)
                            prod.Price = prices[0].Price;
                        var newItem = new TransferOrderItemDto
                        {
                            Product = prod,
                            UnitPrice = prod.Price,
                            SortOrder = int.MaxValue,
                            IsEnabled = true
                        };

                        // For a product absent from the template the lookup yields null, and null
                        // != false is true, so it is added. A product listed as invisible gives
                        // false and is left out.
                        if (Order.Template.Items?.FirstOrDefault(i => i.ProductId == prod.Id)?.Visible != false)
                            merged.Add(newItem);
                    }
                }
                else if (Order.Template.IsLocked)
                {
                    // A locked template disables every merged item. The flags are set on the order
                    // and template DTOs themselves.
                    foreach (var item in merged)
                        item.IsEnabled = false;
                }

                // In read-only mode only rows with a value are shown, and the kept quantities are
                // not applied.
                if (!Editable)
                {
                    return _items = new Infragistics.Collections.ObservableCollectionExtended<OrderItemViewModel>(
                        merged.OrderBy(x => x.SortOrder).ThenBy(x => x.Product.Name).Select(x => new OrderItemViewModel(x)).Where(x => x.HasValue()).ToList());
                }

                _items = new Infragistics.Collections.ObservableCollectionExtended<OrderItemViewModel>(
                    merged.OrderBy(x => x.SortOrder).ThenBy(x => x.Product.Name).Select(x => new OrderItemViewModel(x)).ToList());


                // Kept quantities are copied onto matching rows by product id. Products no longer
                // among the rows are ignored.
                if (_keepPiecesOrderItems != null && Editable)
                {
                    foreach (var item in _keepPiecesOrderItems)
                    {
                        OrderItemViewModel ivm = _items.FirstOrDefault(x => x.ProductId == item.ProductId);

                        if (ivm != null)
                        {
                            ivm.Amount = item.Amount;
                            ivm.ReturnPieces = item.ReturnPieces;
                            ivm.ReturnPrice = item.ReturnPrice;
                            ivm.Discount = item.Discount;
                            ivm.FreePieces = item.FreePieces;
                            ivm.Pieces2 = item.Pieces2;
                            ivm.Pieces3 = item.Pieces3;
                        }
                    }

                    if (!_keepPiecesOrderItemsForever)
                    {
                        _keepPiecesOrderItems = null;
                    }
                }

                return _items;
            }
            set => _items = value;
        }

        public IList<DramerexTypeDto> Motivations
        {
            get => _motivations;
            set
            {
                _motivations = value;
                RaisePropertyChanged(nameof(Motivations));
            }
        }

        public IList<TransferOrderDto> Parents
        {
            get => _parents;
            set
            {
                _parents = value;
                RaisePropertyChanged(nameof(Parents));
            }
        }

        public IList<DramerexTypeDto> PaymentTypes
        {
            get => _paymentTypes;
            set
            {
                _paymentTypes = value;
                RaisePropertyChanged(nameof(PaymentTypes));
            }
        }

        public IList<string> PayDays
        {
            get => _payDays;
            set
            {
                _payDays = value;
                RaisePropertyChanged(nameof(PayDays));
            }
        }

        public string SelectedPayDay
        {
            get => Order != null ? Order.PaymentDueDate : null;
            set
            {
                if (Order == null)
                    return;
                Order.PaymentDueDate = value;
                RaisePropertyChanged(nameof(SelectedPayDay));
            }
        }

        public string SelectedPharmacist
        {
            get => Order != null ? Order.PharmacistName : null;
            set
            {
                if (Order == null)
                    return;
                Order.PharmacistName = value;
                RaisePropertyChanged(nameof(SelectedPharmacist));
            }
        }

        public string SelectedPharmacistEmail
        {
            get => Order != null ? Order.PharmacistEmail : null;
            set
            {
                if (Order == null)
                    return;
                Order.PharmacistEmail = value;
                RaisePropertyChanged(nameof(SelectedPharmacistEmail));
            }
        }

        public DramerexTypeDto SelectedPaymentType
        {
            get => Order != null ? Order.PaymentType : null;
            set
            {
                if (Order == null)
                    return;
                Order.PaymentType = value;
                RaisePropertyChanged(nameof(SelectedPaymentType));
            }
        }

        public string ExternalID
        {
            get => Order != null ? Order.ExternalId : null;
            set
            {
                if (Order == null)
                    return;
                Order.ExternalId = value;
                RaisePropertyChanged(nameof(ExternalID));
            }
        }

        public IList<DistribInstCodeDto> SecondDistributorCodes
        {
            get => _secondDistributorCodes;
            set
            {
                _secondDistributorCodes = value;
                RaisePropertyChanged(nameof(SecondDistributorCodes));
            }
        }

        public IList<string> DistributorEmails
        {
            get => _distributorEmails;
            set
            {
                _distributorEmails = value;
                RaisePropertyChanged(nameof(DistributorEmails));
            }
        }

        public IList<InstitutionDto> BillToInstitutions
        {
            get => _billToInstitutions;
            set
            {
                _billToInstitutions = value;
                RaisePropertyChanged(nameof(BillToInstitutions));
            }
        }

        public List<int> AvailableSequenceLengthOptions
        {
            get => _availableSequenceLengthOptions;
            set
            {
                _availableSequenceLengthOptions = value;
                RaisePropertyChanged(nameof(AvailableSequenceLengthOptions));
            }
        }

        public int? SelectedSequenceLength
        {
            get => Order?.SequenceLength;
            set
            {
                if (Order == null)
                    return;

                // The nullable int is narrowed to byte. Values from
                // AvailableSequenceLengthOptions, 1 to 5, fit.
                Order.SequenceLength = value == null ? null : (byte?) value.Value;
                RaisePropertyChanged(nameof(SelectedSequenceLength));
                RaisePropertyChanged(nameof(SequenceDisplay));
            }
        }

        /// <summary>
        /// The length can be changed only on an unsaved order or one that has no sequence number
        /// yet.
        /// </summary>
        public bool IsSequenceLengthEditable => Order != null && Editable && (Order.SequenceNumber == 0 || Order.Id == Guid.Empty);

        /// <summary>
        /// Example: SequenceNumber 2 and SequenceLength 5 give "2/5". A null length gives "2/".
        /// </summary>
        public string SequenceDisplay => Order.SequenceNumber + "/" + Order.SequenceLength;

        public List<TransferOrderStateExDto> TransferOrderStates
        {
            get => _transferOrderStates;
            set
            {
                _transferOrderStates = value;
                RaisePropertyChanged(nameof(TransferOrderStates));
            }
        }

        public List<TransferOrderChangeLogDto> TransferOrderHistory
        {
            get => _transferOrderHistory;
            set
            {
                _transferOrderHistory = value;
                RaisePropertyChanged(nameof(TransferOrderHistory));
            }
        }

        #endregion
        public override InitializeErrorInfo InitializeData(params object[] parameters)
        {
            // The commands are created here and not in the constructor. They exist only after
            // initialization.
            CalculateCommand = ReactiveCommand.Create<string>(CalculateCommand_Execute);
            BrowseInstitutionsCommand = ReactiveCommand.Create(BrowseInstituionsCommand_Execute);
            DoRefreshCommand = ReactiveCommand.Create<bool?>(DoRefreshCommand_Execute);
            FollowLinkCommand = ReactiveCommand.Create<string>(FollowLinkCommand_Execute);
            // The loop thread starts before Order is set. It stays blocked on _needRecalc and does
            // not touch Order until a request arrives.
            StartCalculation();
            // Parameters are matched by type, so their order does not matter. Only the first value
            // of each type is used.
            FsmTypeFilterParameter = parameters.OfType<TOtemplateFSMTypeVO>().FirstOrDefault();
            TOtemplateInstanceBO templateInstanceBO = parameters.OfType<TOtemplateInstanceBO>().FirstOrDefault();
            TOtemplateInstanceVO templateInstanceVO = parameters.OfType<TOtemplateInstanceVO>().FirstOrDefault() ?? templateInstanceBO?.Values;
            if (templateInstanceVO != null)
            {
                if (!templateInstanceVO.IsNew)
                {
                    // An existing order is loaded along with its full template for the order date.
                    Order = OrderService.GetOrder(templateInstanceVO.Id, true, true);
                    Order.Template = OrderService.GetTemplate(Order.TemplateId, true, true, true, true, true, Order.Date);
                }
                else if (templateInstanceBO != null)
                {
                    // A new order is built from the template instance. For a clone, the source
                    // order's items are deep-copied with empty ids so they are saved as new rows.
                    Order = TransferOrderHelper.CreateDto(templateInstanceBO);

                    if (templateInstanceVO.IsClonned)
                    {
                        TransferOrderDto clonnedOrder = OrderService.GetOrder(templateInstanceVO.CloneFrom.Id, true, false);
                        foreach (var item in clonnedOrder.Items)
                        {
                            var newItem = item.DeepClone();
                            newItem.Id = Guid.Empty;
                            Order.Items.Add(newItem);
                        }

                        Order.Institution.SpecialOffersItems = clonnedOrder.Institution.SpecialOffersItems;
                    }
                    else if (Order.Institution != null)
                    {
                        Order.Institution.SpecialOffersItems = InstitutionSalesDiscountProfiles.ET[Order.Institution.Id];
                    }
                }

                // Totals are computed synchronously here, so the first display has them without
                // waiting for the background loop.
                CalculationManager.GetCalculator("SummaryTOCalculation").Calculate(Order);
            }
            else
            {
                // Without a template instance a blank order is created. Its template and initial
                // state may come from a string dictionary under the keys TO_TEMPLATE and
                // TO_INIT_STATE, parsed as Guids.
                Order = new TransferOrderDto
                {
                    Date = DateTime.Now,
                    Items = new List<TransferOrderItemDto>(),
                    Owner = AppSession.Instance.DataOwnerUser.Values.Id,
                };
                System.Collections.Generic.Dictionary<string, string> sDictionary = parameters.OfType<System.Collections.Generic.Dictionary<string, string>>().FirstOrDefault();
                if (sDictionary != null && sDictionary.ContainsKey("TO_TEMPLATE"))
                {
                    Order.Template = OrderService.GetTemplate(new Guid(sDictionary["TO_TEMPLATE"]), true, true, true, true, true, Order.Date);
                }
                if (sDictionary != null && sDictionary.ContainsKey("TO_INIT_STATE"))
                {
                    Order.State = new DramerexTypeDto(new Guid(sDictionary["TO_INIT_STATE"]));
                }
            }

            Motivations = Dalnetix.TOrder.Service.Contract.ET.Motivations.ET.Data.ToList();
            PaymentTypes = OrderPaymentTypes.ET.Data.ToList();
            if (AppSession.Instance.DataOwnerUser.Values.Person.Type != null)
            {
                // Payment due dates are offered for the owner's person type, plus entries with an
                // empty key, which apply to every type.
                PayDays = AppSession.Instance.GetModuleSetting<TransferOrdersModuleSetting>().AvailablePaymentDueDateByPersonType
                    .Where(p => p.Key == AppSession.Instance.DataOwnerUser.Values.Person.Type.TypeKey || p.Key == "")
                    .Select(p => p.Value)
                    .ToList();
            }

            if (templateInstanceBO?.PrefillValues != null)
            {
                // Prefilled quantities are kept permanently, so every rebuild of Items reapplies
                // them.
                _keepPiecesOrderItemsForever = true;
                _keepPiecesOrderItems = new SampleData.TransferOrderItemsCollection();
                foreach (KeyValuePair<ProductVO, int> kp in templateInstanceBO.PrefillValues)
                {
                    _keepPiecesOrderItems.Add(new TransferOrderItemDto { Product = new Dalnetix.Product.Service.Contract.Dto.ProductDto(kp.Key.Id), Amount = kp.Value });
                }
            }

            // For a clone, keepPieces snapshots the copied items before the template reload clears
            // Order.Items. dateChanged forces that reload through SelectedTemplateId. An existing
            // snapshot, such as prefill values, is not replaced.
            RefreshAfterChange((templateInstanceVO != null && templateInstanceVO.IsClonned) ? true : false, (templateInstanceVO != null && templateInstanceVO.IsClonned) ? true : false, true);
            RaisePropertyChanged(nameof(SelectedInstitution));
            RaisePropertyChanged("Order.TemplateId");
            ProductSearchString = string.Empty;
            return new InitializeErrorInfo();
        }

        public void RaiseItemsChanged()
        {
            // Posts the notification to the UI thread, so this can be called from any thread.
            System.Reactive.Concurrency.Scheduler.Schedule(RxApp.MainThreadScheduler, () =>
            {
                RaisePropertyChanged(nameof(Items));
            });
        }

        internal void RefreshAfterChange(bool dateChanged = false, bool keepPieces = false, bool keepSelectedPharmacist = true)
        {
            DateTime date = Order != null ? Order.Date : DateTime.Today;
            // The snapshot is taken only when none is pending, so it survives the template reloads
            // below until Items consumes it.
            if (keepPieces && Order.Items != null && _keepPiecesOrderItems == null)
            {
                _keepPiecesOrderItems = Order.Items.Select(x => x.DeepClone()).ToList();
            }

            // Only templates valid on the order's date are listed. They can be narrowed further to
            // the FSM type passed at initialization and, when the module setting asks for it, to
            // the saved order's own FSM type.
            var templates = OrderService.GetTemplates(date.Date, null, false, false, true, false, false, false, false);
            if (FsmTypeFilterParameter != null)
            {
                templates = templates.Where(x => x.FSMTypeKey == FsmTypeFilterParameter.TypeKey).ToList();
            }

            if (AppSession.Instance.GetModuleSetting<TransferOrdersModuleSetting>().FilterTemplatesComboBySelectedTO && (Order.FSMType != null && Order.Id != Guid.Empty))
            {
                templates = templates.Where(x => x.FSMTypeKey == Order.FSMType?.Key).ToList();
            }
            this.Templates = templates;
            if (this.Templates.Count > 0)
            {
                // When no template is chosen or the current one is no longer offered, the first
                // one is selected. The SelectedTemplateId setter re-enters this method and does
                // the rest, so this call returns.
                if (Order.TemplateId == Guid.Empty || (Order.TemplateId != Guid.Empty && !this.Templates.Any(x => x.Id == Order.TemplateId)))
                {
                    Order.Template = this.Templates[0];
                    SelectedTemplateId = this.Templates[0].Id;
                    return;
                }
                else if (dateChanged)
                {
                    // On a date change the same template is selected again. This reloads it for
                    // the new date and rebuilds items through the setter's own refresh.
                    SelectedTemplateId = Order.Template.Id;
                    return;
                }
            }
            else if (SelectedTemplateId != null)
            {
                // With no template available, the selection is cleared. The setter returns without
                // refreshing, so none of the lists below are rebuilt.
                SelectedTemplateId = null;
                return;
            }

            // Distributors whose validity range includes the order date, with both bounds
            // inclusive.
            var distrCollection = Dalnetix.TOrder.Service.Contract.ET.Distributors.ET.Data.IsDateValidInclusive(
                    c => date,
                    d => d.ToValidFrom,
                    x => x.ToValidTo);

            if (Order?.Template != null)
            {
                var ot = AppSession.Instance.TransferOrderTemplates.FirstOrDefault(x => x.Id == Order.Template.Id);
                // When the template restricts distributors, selections outside the list are
                // cleared through their setters, which run their own refresh. The offered list is
                // narrowed the same way.
                if (ot != null && ot.AllowedDistributorsId.Count > 0)
                {
                    // previously selected distributor not allowed for newly selected template
                    if (SelectedDistributorId != null && !ot.AllowedDistributorsId.Contains(SelectedDistributorId.Value)) SelectedDistributorId = null;

                    if (SelectedSecondDistributorId != null && !ot.AllowedDistributorsId.Contains(SelectedSecondDistributorId.Value)) SelectedSecondDistributorId = null;

                    distrCollection = distrCollection.Where(x => ot.AllowedDistributorsId.Contains(x.Id));
                }
            }


            Distributors = distrCollection.OrderBy(x => x.Name).ToList();

            if (Order?.Institution != null)
            {
                var detail = OrderService.GetInstitutionDetail(Order.Institution.Id, Order.Date, true);
                if (detail != null)
                {
                    Pharmacists = detail.Pharmacists;
                    PharmacistEmails = detail.PharmacistEmails;
                    if (!keepSelectedPharmacist)
                    {
                        // A single pharmacist is picked automatically. With none or several, the
                        // field is cleared so the user must choose.
                        SelectedPharmacist = Pharmacists.Count == 1 ? Pharmacists[0] : null;
                    }
                }
                // An FSM type can fix the bill-to choices. That list always ends with a "(none)"
                // entry, so it has at least two entries and never triggers the single-candidate
                // auto-selection below.
                var explicitBillToInstitutions = Order.Template != null ? OrderService.GetModuleSetting().FSMtypes.FirstOrDefault(x => x.Id == Order.Template.FSMType.Id)
                ?.UiSettings?.ExplicitListOfBillToInstitutions : new List<Guid>();
                if (explicitBillToInstitutions?.Count > 0)
                {
                    this.BillToInstitutions = new List<InstitutionDto>();
                    foreach (var id in explicitBillToInstitutions)
                        this.BillToInstitutions.Add(InstitutionSearchService.Search(id));

                    this.BillToInstitutions.Add(new InstitutionDto { PrintName = "(none)" });


                }
                else
                {
                    // Otherwise candidates are searched by the current bill-to name for the
                    // selected institution.
                    this.BillToInstitutions = OrderService.GetBillToInstitutions(Order.BillToInstitution?.Name, SelectedInstitution?.Id ?? Guid.Empty, new PagingInfoDto(), new SortingInfoDto()).CurrentData.ToList();
                }

                if (Order.BillToInstitution == null)
                {
                    // An empty bill-to is filled only when exactly one candidate exists. Payment
                    // defaults are then preloaded for it.
                    if (BillToInstitutions.Count == 1)
                    {
                        Order.BillToInstitution = BillToInstitutions[0];
                        OrderService.PreloadPayDay(Order);
                        OrderService.PreloadPaymentType(Order);
                        RaisePropertyChanged(nameof(SelectedPayDay));
                        RaisePropertyChanged(nameof(SelectedPaymentType));
                    }
                }

                if (Order.Template != null && Order.Template.FSMType != null)
                {
                    // Detail profiles come from the bill-to institution when the FSM type asks for
                    // it and one is set, otherwise from the ordering institution.
                    var showBillToInstutionProfiles = OrderService.GetModuleSetting().FSMtypes.FirstOrDefault(x => x.Id == Order.Template.FSMType.Id)
                ?.UiSettings?.ShowBillToInstutionProfiles;
                    if (showBillToInstutionProfiles == true && Order.BillToInstitution != null)
                    {
                        Order.DetailProfiles = OrderService.LoadOrderDetailProfiles(Order.Template.FSMType.Id, Order.BillToInstitution.Id);
                    }
                    else
                    {
                        Order.DetailProfiles = OrderService.LoadOrderDetailProfiles(Order.Template.FSMType.Id, Order.Institution.Id);
                    }
                    RaisePropertyChanged(nameof(ShowDetailProfiles));
                }
            }

            if (Order != null)
            {
                // Actions are reloaded before attachments are built, so the Editable flag passed
                // to each attachment reflects the current state.
                _availableActions = OrderService.GetAvailableActionsForTO(Order);
                Order.State.RaisePropertyChanged("Name");
                Order.RaisePropertyChanged(nameof(TransferOrderDto.OrderNumber));
            }

            if (Order.Attachments == null)
            {
                Order.Attachments = new List<AttachmentDto>();
            }

            // Deleted attachments are hidden. The rest are listed newest first.
            Attachments = new Infragistics.Collections.ObservableCollectionExtended<AttachmentViewModel>(Order.Attachments.Where(x => x.Status != AttachmentStatus.Deleted).OrderByDescending(x => x.Added).Select(
                 x => new AttachmentViewModel(x, Editable)).ToList());


            // A sole distributor is auto-selected only for an unsaved order without one. The
            // setter then runs the distributor refresh itself.
            if (Distributors != null && Distributors.Count == 1 && Order.DistributorId == null &&
                    Order.Id == Guid.Empty)
            {
                SelectedDistributorId = Distributors[0].Id;
            }
            else
            {
                RefreshAfterDistributorChange();
            }

            RefreshAfterSecondDistributorChange();
            ReloadTemplates();
            RaisePropertyChanged(nameof(Items));
            RaisePropertyChanged(nameof(AvailableActionButtons));
            RaisePropertyChanged(nameof(Editable));
            RaisePropertyChanged(nameof(Printable));

            // History is fetched synchronously on the calling thread. The state log below is
            // loaded through RunAsync.
            TransferOrderHistory = AsyncHelpers.RunSync(() => OrderService.ListChanges(Order.Id, Order.Template?.FSMTypeKey, CancellationToken.None));

            ReloadOrderStatesLog();
        }

        internal void ReloadTemplates()
        {
            if (Order.Template != null)
            {
                PrintTemplates = OrderService.GetPrintTemplateList(Order.Template.Id);
            }
        }

        internal void RefreshAfterDistributorChange()
        {
            if (Order != null && Order.Institution != null)
            {
                // Nothing is reloaded until both an institution and a distributor are set.
                if (Order.DistributorId.HasValue)
                {
                    DistributorCodes = DistributorService.GetCustomerCodes(
                        Order.DistributorId, Order.Institution.Id, null, null, null, true);
                    // The first customer code is used only when the order has no code yet, so a
                    // code the user chose is kept.
                    if (DistributorCodes.Count > 0 && string.IsNullOrEmpty(Order.DistribInstCode))
                    {
                        DistribInstCode = DistributorCodes[0].Code;
                    }

                    ReloadStocks();
                    // true tells ReloadSpecialOffers to drop sales discounts that the new
                    // distributor no longer offers.
                    ReloadSpecialOffers(true);
                    ReloadEmails();
                    ReloadG2NDetails();
                }
            }
        }

        internal void RefreshAfterSecondDistributorChange()
        {
            if (Order != null && Order.Institution != null)
            {
                // Runs even when no second distributor is chosen; a null id is passed to the
                // service.
                SecondDistributorCodes = DistributorService.GetCustomerCodes(
                    Order.SecondDistributorId, Order.Institution.Id, null, null, null, false);
            }
        }

        internal void ReloadSpecialOffers(bool distributorChanged = false)
        {
            // Offers depend on distributor and institution, so nothing happens until both are set.
            if (Order.DistributorId is null || Order.Institution is null)
            {
                return;
            }

            var filter = new SpecialOffersSearchFilterDto
            {
                Date = Order.Date,
                TemplateId = Order.TemplateId,
                DistributorId = Order.DistributorId.Value,
                Profiles = InstitutionSalesDiscountProfiles.ET[Order.InstitutionId],
                InstitutionId = Order.InstitutionId
            };

            // Order.Items is replaced with DTO copies of the rows before the per-row offer
            // queries.
            Order.Items = Items.Select(x => x.CreateDto()).ToList();
            // One filter object is reused, with the product and row swapped in for each service
            // call. That is one request per row.
            foreach (var item in Items)
            {
                item.SpecialOffers?.Clear();
                filter.ProductId = item.ProductId;
                filter.Item = item;
                ((TransferOrderItemDto)item).SpecialOffers = OrderService.GetSpecialOffers(filter);
                item.SpecialOffers = new Infragistics.Collections.ObservableCollectionExtended<SpecialOfferDetailDto>(((TransferOrderItemDto)item).SpecialOffers.ToList());
                item.HasSpecialOffer = item.SpecialOffers != null && item.SpecialOffers.Count > 0;
                item.CalculatorMessage = filter.Item.CalculatorMessage;
                // Only after a distributor change: a selected discount whose id is missing from
                // the new offers is cleared.
                if (distributorChanged && item.SalesDiscountId != null &&
                    (item.SpecialOffers == null || !item.SpecialOffers.Any(x => x.Id == item.SalesDiscountId.Value)))
                {
                    item.SalesDiscountId = null;
                }
            }
            RaisePropertyChanged(nameof(Items));
        }

        private void ReloadEmails()
        {
            // Only called from RefreshAfterDistributorChange after DistributorId has been checked
            // to have a value.
            var emails = OrderService.GetDistributorEmails(SelectedDistributorId.Value);
            DistributorEmails = emails;
        }

        internal void ReloadG2NDetails()
        {
            var moduleSettings = AppSession.Instance.GetModuleSetting<TransferOrdersModuleSetting>();
            // Runs only when the module setting allows it and the order has both a distributor and
            // a distributor code.
            if (moduleSettings.AllowLoadG2NDetailsForItems)
            {
                if (Order.DistributorId.HasValue && !string.IsNullOrEmpty(Order.DistribInstCode))
                {
                    TransferOrderDto ord = new TransferOrderDto();
                    RunAsync(() =>
                    {
                        ord = ServerProxy.Instance.GetDetail(Order);
                    },
                    () =>
                    {
                        // The fetched financial bonus and lowered price are copied onto order
                        // items with the same product id.
                        foreach (var itemDto in ord.Items)
                        {
                            var src = Order.Items.Where(x => x.ProductId == itemDto.ProductId).Select(x => x).FirstOrDefault();
                            src.FinancialBonus = itemDto.FinancialBonus;
                            src.LoweredPrice = itemDto.LoweredPrice;
                        }
                    });
                }
            }
        }

        internal void ReloadOrderStatesLog()
        {
            List<TransferOrderStateExDto> states = null;
            // The state list is assigned in the completion callback, which raises the change
            // notification.
            RunAsync(() => { states = OrderService.GetTransferOrderStates(Order.Id, null); }, () => { TransferOrderStates = states; });
        }

        internal void ReloadStocks()
        {

            // Old stock figures are cleared first, so any early return below leaves rows blank
            // rather than stale.
            foreach (OrderItemViewModel ivm in Items)
            {
                ivm.StockInfo = null;
                ivm.StockInfoMoreDistributorsFound = false;
            }
            StockInfo_DistributionCenterName = dalnetix.Client.Win.SharedStrings.Resources.Strings.lblStockInfoNotAvailable;
            StockInfo_DataTime = null;

            TransferOrdersModuleSetting moduleSettings = AppSession.Instance.GetModuleSetting<TransferOrdersModuleSetting>();
            // Stock needs a distributor unless the module setting allows loading without one. It
            // also needs an institution and an order state listed in StockInfo_DisplayInStates.
            if (Order.DistributorId == null
                && !moduleSettings.StockInfo_LoadWithoudDistributor)
                return;

            if (Order.Institution == null) return;


            if (!moduleSettings.StockInfo_DisplayInStates.Contains(Order.State.Id)) return;

            // An empty list means no restriction. Otherwise an entry must match the template and
            // either the distributor or a null value, which accepts any distributor. Example:
            // {(T1, D1), (T2, null)}: T1 with D2 stops here, while T2 with any distributor
            // continues.
            if (moduleSettings.StockInfo_DisplayForTemplatesAndDistibutor.Any() &&
                !moduleSettings.StockInfo_DisplayForTemplatesAndDistibutor.Any(x => x.Key == Order.Template.Id &&
                                                                                    ((x.Value != null &&
                                                                                      x.Value == Order.DistributorId)
                                                                                     || (x.Value == null))))
                return;

            bool allowStockInfoWithoutDistributorCode =
                OrderService.GetModuleSetting().AllowStockInfoWithoutDistributorCode;

            // A distributor code is required unless the module setting allows stock without one.
            if (Order.DistribInstCode != null || allowStockInfoWithoutDistributorCode)
            {
                try
                {
                    List<StockInfoDto> Stocks = null;
                    RunAsync(() =>
                        {
                            Stocks = ServerProxy.Instance.GetStock(Order.DistributorId, Order.Institution.Id,
                                Order.DistribInstCode,
                                Order.Date, false, Order.Template.Id, Order.BillToInstitutionId, Order.Template?.FSMTypeKey);
                        },
                        () =>
                        {
                            #region callback

                            // No result, or stock from more than one distributor, cannot be shown
                            // per row. Every row is flagged instead, and the figures stay blank.
                            if (Stocks == null || Stocks.GroupBy(x => x.DistributorId).Count() > 1)
                            {
                                foreach (OrderItemViewModel ivm in Items)
                                {
                                    ivm.StockInfoMoreDistributorsFound = true;
                                }

                                return;
                            }

                            // The header takes its date and distribution centre name from the
                            // first stock entry.
                            StockInfoDto distribStock = Stocks?.FirstOrDefault();
                            if (distribStock != null)
                            {
                                StockInfo_DataTime = distribStock.Date;
                                StockInfo_DistributionCenterName =
                                Dalnetix.TOrder.Service.Contract.ET.Distributors.ET[distribStock.DistributorId]?.Name;
                            }

                            foreach (OrderItemViewModel ivm in Items)
                            {
                                StockInfoDto itemStock = Stocks?.FirstOrDefault(x => x.ProductId == ivm.ProductId);
                                // A product missing from the result shows zero stock, but its
                                // Stock is set to null.
                                if (itemStock == null)
                                {
                                    ivm.StockInfo = 0;
                                    ivm.BackupStockInfo = 0;
                                    ivm.Stock = null;
                                }
                                else
                                {
                                    ivm.StockInfo = itemStock.Stock;
                                    ivm.BackupStockInfo = itemStock.BackupStock;
                                    ivm.Stock = itemStock.Stock;
                                }
                            }

                            #endregion
                        });
                }
                catch
                {
                    // If the call throws, rows are left without stock figures.
                    foreach (OrderItemViewModel ivm in Items)
                    {
                        ivm.StockInfo = null;
                        ivm.BackupStockInfo = null;
                    }
                }
            }
        }

        internal void SearchInstitutions(string searchPattern)
        {
            RunAsync(() =>
            {
                IEnumerable<InstitutionSimpleDto> result =
                    InstitutionSearchService.Search(new InstitutionSearchFilterDto { Name = searchPattern }, new PagingInfoDto(), new SortingInfoDto(), true)
                        .CurrentData;
                // Only the search fields are mapped into each InstitutionDto. The setter raises no
                // notification, so the completion callback does.
                SearchedInstitutions = result.Select(x => new InstitutionDto { Id = x.Id, PrintName = x.PrintName, Address = x.Address, InstitutionType = x.InstitutionType, InstitutionTypeId = x.InstitutionTypeId }).ToList();
            }, () => { RaisePropertyChanged(nameof(SearchedInstitutions)); });
        }

        internal void Print()
        {
            if (SelectedPrintTemplate == null)
            {
                return;
            }

            // Only rows with a value are sent, as DTO copies.
            Order.Items = Items.Where(x => x.HasValue()).Select(x => x.CreateDto()).ToList();

            byte[] fileData = OrderService.Print(Order, SelectedPrintTemplate.Id);
            string dir = CommonGuiServices.getEncryptedDirectory();
            // The file is named after the order number, or a timestamp down to seconds when there
            // is none. ChangeExtension replaces any existing extension: "A.B" becomes "A.xlsx".
            string filename = Order.OrderNumber ?? DateTime.Now.ToString("yyyyMMddHHmmss");
            string localFilename = System.IO.Path.ChangeExtension(filename, "xlsx");
            string tempFilePath = System.IO.Path.Combine(dir, localFilename);

            File.WriteAllBytes(tempFilePath, fileData);
            CommonGuiServices.SaveToHiddenFolder(tempFilePath);
            CommonGuiServices.OpenFile(tempFilePath);
        }

        internal void ExecuteTransition(string actionId, Action<ActionResultDto> action)
        {
            ActionResultDto actionResult = null;
            bool interrupt = false;

            RunAsync(() =>
            {
                try
                {
                    Log.Debug("Action perform started, Order id is - {OrderId}", Order.Id);
                    // The loop is stopped so it cannot replace Order while the action runs. It is
                    // restarted in the callback.
                    StopCalculation();
                    Order.Items = Items.Where(x => x.HasValue()).Select(x => x.CreateDto()).ToList();
                    // Both dates are converted to UTC before sending. A missing shipping date
                    // stays null.
                    Order.Date = Order.Date.ToUtcDate();
                    if (Order.ShippingDate.HasValue)
                        Order.ShippingDate = Order.ShippingDate.Value.ToUtcDate();

                    string confirmedSecondTime = null;
                    // The service is called again as long as it answers with a confirmation
                    // result. An invalid order gets a local invalid result without calling the
                    // service.
                    while (actionResult == null || actionResult.Result == StateMachineActionResult.ConfirmSelectPath ||
                           actionResult.Result == StateMachineActionResult.Confirm)
                    {
                        actionResult = IsOrderValid
                        ? OrderService.PerformAction(actionId, Order, true, null, confirmedSecondTime, null, null)
                        : new ActionResultDto
                        {
                            IsValid = false
                        };

                        // A discard confirmation asks the user. On approval the request is
                        // repeated with the CONFIRM_DISCARD marker passed as confirmation.
                        if ((actionResult.Result == StateMachineActionResult.Confirm ||
                            actionResult.Result == StateMachineActionResult.ConfirmSelectPath) && actionResult.Actions.Count > 0 && actionResult.Actions[0].Key == "CONFIRM_DISCARD")
                        {
                            if (!StyledDialog.ConfirmDestructive(null,
                                    dalnetix.Client.Win.SharedStrings.Resources.Strings.MSG_Warning,
                                    dalnetix.Client.Win.SharedStrings.Resources.Strings.msgSureDiscard,
                                    dalnetix.Client.Win.SharedStrings.Resources.Strings
                                        .dlgDiscard))
                            {
                                // Declining the discard prompt leaves the loop. The callback then
                                // hands the last result to the caller without refreshing and
                                // restarts the loop.
                                interrupt = true;
                                break;
                            }
                            confirmedSecondTime = "CONFIRM_DISCARD";
                        }
                    }

                    Log.Debug("Action perform - after service call, Order id is - {OrderId}", actionResult.Order?.Id);
                }
                catch (Exception e)
                {
                    Log.Error("Failed to execute transition\n" + e);
                    //let UI thread handle it too as it might be asynccommand
                    throw;
                }
            }, () =>
            {
                #region callback

                if (interrupt)
                {
                    action(actionResult);
                    StartCalculation();
                    return;
                }
                // Attachment changes are saved and the order is reloaded only for a valid result
                // without error messages. The caller's action and the restart always follow.
                if (actionResult != null)
                {
                    if (actionResult.ErrorMessages == null || actionResult.ErrorMessages.Count == 0)
                    {
                        if (actionResult.IsValid)
                        {
                            foreach (AttachmentViewModel att in Attachments)
                            {
                                // Deleted attachments that were stored are unlinked from the order
                                // and their binary data is removed.
                                if (att.BinaryDataId.HasValue && att.IsDeleted)
                                {
                                    OrderService.DeleteAttachment(att.BinaryDataId.Value, new FileInfoDto
                                    {
                                        RelatedId = actionResult.Order.Id,
                                        Id = att.BinaryDataId.Value
                                    });

                                    new UserProfileServices().DeleteBinaryData(att.BinaryDataId.Value, AppSession.Instance.CurrentUserName);
                                }
                                else if (att.IsNewOrModified)
                                {
                                    // New or changed attachments are linked to the saved order and
                                    // their file is uploaded. A failed upload marks the result
                                    // invalid and adds a message naming the attachment.
                                    OrderService.SaveAttachment(att.BinaryDataId, att.Name, null, new FileInfoDto
                                    {
                                        RelatedId = actionResult.Order.Id,
                                        Id = att.BinaryDataId
                                    }, AttachmentStatus.New);

                                    if (!new UserProfileServices().UploadBinaryData(att.BinaryDataId.Value, att.FileName))
                                    {
                                        actionResult = actionResult ?? new ActionResultDto();
                                        actionResult.IsValid = false;
                                        actionResult.ErrorMessages = actionResult.ErrorMessages ?? new List<string>();
                                        actionResult.ErrorMessages.Add("Přílohu " + att.Name + " se nepodařilo nahrát na server.");
                                    }
                                }
                            }
                            // The reloaded order gets the current attachment list only when
                            // something was added, changed or deleted.
                            if (Attachments.Any(x => x.IsDeleted || x.IsNewOrModified))
                            {
                                actionResult.Order.Attachments = Attachments.Where(x => !x.IsDeleted).Select(x => new AttachmentDto { Added = x.Added, BinaryDataId = x.BinaryDataId, Name = x.Name }).ToList();
                            }


                            // The cached rows are dropped so Items rebuilds from the order
                            // returned by the server. Totals and the full template are loaded
                            // before the refresh.
                            _items = null;
                            Order = actionResult.Order;
                            CalculationManager.GetCalculator("SummaryTOCalculation").Calculate(Order);
                            Order.Template = OrderService.GetTemplate(Order.TemplateId, true, true, true, true, true, Order.Date);
                            RefreshAfterChange(false, false, true);
                            ReloadSpecialOffers();
                        }
                    }
                }

                action(actionResult);
                StartCalculation();

                #endregion
            });
        }

        #region suggestion provider

        public IEnumerable GetSuggestions(object dataContext, string filter)
        {
            // Suggestions are full institutions matched by name, for the bound auto-complete
            // editor.
            return InstitutionSearchService.SearchFullInstitutions(
                new InstitutionSearchFilterDto { Name = filter }, new PagingInfoDto(), new SortingInfoDto(), true).CurrentData.ToList();
        }

        #endregion

        #region commands

        public ReactiveCommand<string, Unit> CalculateCommand
        {
            get => _calculateCommand;
            private set => _calculateCommand = value;
        }

        public ReactiveCommand<Unit, Unit> BrowseInstitutionsCommand
        {
            get => _browseInstitutionsCommand;
            private set => _browseInstitutionsCommand = value;
        }

        public ReactiveCommand<bool?, Unit> DoRefreshCommand
        {
            get => _doRefreshCommand;
            private set => _doRefreshCommand = value;
        }

        public ReactiveCommand<string, Unit> FollowLinkCommand
        {
            get => _followLinkCommand;
            private set => _followLinkCommand = value;
        }

        void BrowseInstituionsCommand_Execute()
        {
            try
            {
                // A new token per browse lets the completion handler ignore results from earlier
                // dialogs.
                _browseItemsDL.NewToken();
                GuiRequestor.Instance.OnDialogCompletedExtMessageHandler += _browseItemsDL.EventExtHandler;
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.DialogBrowseInstitution, true, _browseItemsDL.Token, "Institution", GuiRequestor.DialogCompletedNotifyType.DialogCompletedExt);
            }
            catch (Exception e)
            {
                AppSession.showErrorMessage(e);
            }
        }

        /// <summary>
        /// A null argument counts as false. The refresh runs as a date change, so the current
        /// template is reloaded.
        /// </summary>
        void DoRefreshCommand_Execute(bool? keepPieces = false)
        {
            RefreshAfterChange(dateChanged: true, keepPieces: keepPieces.HasValue ? keepPieces.Value : false, keepSelectedPharmacist: true);
        }

        void browseItems_DialogCompletedExt(object sender, GuiRequestor.DialogCompletedEventArgs e)
        {
            try
            {
                // Completions for other dialogs are ignored, and the handler stays attached for
                // them.
                if (!e.Token.Equals(_browseItemsDL.Token)) return;

                _browseItemsDL.Parameters = e.Parameters;
                _browseItemsDL.DialogResult = e.DialogResult;
                if (e.DialogResult.Equals(System.Windows.Forms.DialogResult.OK))
                {
                    if (e.Parameters.Length > 0)
                    {
                        ArrayList sel = (ArrayList)e.Parameters[0];
                        // Only the first selected entry is used, and only when it is an
                        // InstitutionBO. The institution is fetched again and assigned through
                        // SelectedInstitution, so the full refresh and recalculation run.
                        if (sel.Count > 0 && sel[0] is InstitutionBO instBO)
                        {
                            SelectedInstitution = InstitutionSearchService.Search(instBO.Values.Id);
                        }
                    }
                }
                // Detached after the matching completion, so every browse adds and removes exactly
                // one subscription.
                GuiRequestor.Instance.OnDialogCompletedExtMessageHandler -= _browseItemsDL.EventExtHandler;
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }

        }

        void FollowLinkCommand_Execute(string obj)
        {
            // With UseShellExecute the string is opened by its default handler, for example a web
            // address in the browser.
            var process = new Process()
            {
                StartInfo = new ProcessStartInfo()
                {
                    FileName = obj,
                    UseShellExecute = true
                }
            };

            process.Start();
        }

        /// <summary>
        /// The text is ignored. The call only signals the loop, and is dropped while calculation is
        /// paused.
        /// </summary>
        void CalculateCommand_Execute(string text)
        {
            if (!_calcPaused) _needRecalc.Set();
        }
        #endregion
        private void CalculationLoop()
        {
            //NOTE important to create new Unit Of work as backgound thread gets the same uow as UI thread !
            IUnitOfWorkScope.Instance.Begin();
            while (true)
            {
                // Cancellation is checked before and after the waits. StopCalculation sets both
                // events, so a blocked thread wakes and exits here.
                if (_calculateTokenSource.Token.IsCancellationRequested) return;
                _uiRefreshed.WaitOne();
                _needRecalc.WaitOne();
                if (_calculateTokenSource.Token.IsCancellationRequested) return;
                try
                {
                    // With no template the thread ends. The finally block still posts the UI
                    // refresh, and later requests go unprocessed until StartCalculation runs
                    // again.
                    if (Order.Template == null)
                    {
                        // for some reason (eg. be MO) calculation was started, but template is missing
                        return;
                    }
                    _calcPaused = true;
                    // The row objects themselves become the order's items. The first calculator's
                    // result is then passed to the summary calculator, and each result replaces
                    // Order.
                    Order.Items = Items.ToList<TransferOrderItemDto>();
                    Order.SendingFromWinClient = true;
                    try
                    {
                        Log.Debug("Before first calc, Order id - {OrderId}", _order?.Id);
                        Order = CalculationManager.Calculator.Calculate(Order);
                        Log.Debug("Before second calc, Order id - {OrderId}", _order?.Id);
                        Order = CalculationManager.GetCalculator("SummaryTOCalculation").Calculate(Order);
                        Log.Debug("After second calc, Order id - {OrderId}", _order?.Id);
                    }
                    catch (Spring.Transaction.CannotCreateTransactionException e)
                    {
                        Log.Error(e, "Transaction conflict detected, waiting before retry");
                        System.Threading.Thread.Sleep(100);
                        // continue still runs the finally block. The next pass starts only after
                        // another recalculation request.
                        continue;
                    }
                    Console.WriteLine("kalkulator bezi jak krava");
                }
                catch (Exception exc)
                {
                    // Errors are shown on the UI thread, and the loop keeps running.
                    System.Reactive.Concurrency.Scheduler.Schedule(RxApp.MainThreadScheduler, () =>
                    {
                        AppSession.showErrorMessage(exc);
                    });
                }
                finally
                {
                    if (Order.Items.Any(x => x.IsAddedByCalculator))
                    {
                        // Rows the calculator added are merged on the UI thread. A row with the
                        // same product is replaced in place, otherwise the row is appended. The
                        // flag is cleared so a later pass does not merge it twice.
                        System.Reactive.Concurrency.Scheduler.Schedule(RxApp.MainThreadScheduler, () =>
                        {
                            foreach (var item in Order.Items.Where(x => x.IsAddedByCalculator))
                            {
                                var alreadyExistent = Items.FirstOrDefault(x => x.ProductId == item.ProductId);
                                if (alreadyExistent != null)
                                {
                                    var indexOf = Items.IndexOf(alreadyExistent);
                                    Items.RemoveAt(indexOf);
                                    Items.Insert(indexOf, new OrderItemViewModel(item));
                                }
                                else
                                {
                                    _items.Add(new OrderItemViewModel(item));
                                }

                                item.IsAddedByCalculator = false;
                            }
                        });
                    }

                    // _uiRefreshed and the unpause are set only after the UI has raised Items, so
                    // the next pass cannot start before the result is shown.
                    System.Reactive.Concurrency.Scheduler.Schedule(RxApp.MainThreadScheduler, () =>
                    {
                        RaisePropertyChanged(nameof(Items));
                        _uiRefreshed.Set();
                        _calcPaused = false;
                    });
                }
                if (_calculateTokenSource.Token.IsCancellationRequested) break;
            }
        }
        private void StartCalculation()
        {
            // A token that is already cancelled keeps StartNew from running the loop at all, so
            // each start needs a fresh source.
            _calculateTokenSource = new CancellationTokenSource();
            _calculateTask = Task.Factory.StartNew(CalculationLoop, _calculateTokenSource.Token);
        }
        /// <summary>
        /// Cancels the loop and sets _needRecalc and _uiRefreshed so a thread blocked in WaitOne
        /// wakes up, sees the cancellation and exits. Wait then joins it.
        /// </summary>
        private void StopCalculation()
        {
            try
            {
                _calculateTokenSource.Cancel();
                _uiRefreshed.Set();
                _needRecalc.Set();
                // Blocks until the loop thread returns. A calculation already in progress finishes
                // first, because cancellation is only checked around the waits.
                _calculateTask.Wait();
            }
            catch (AggregateException)
            {
                // we wanted to throw away working thread
            }
            catch (OperationCanceledException)
            { }
        }

        public void Dispose()
        {
            // Stops the calculation thread.
            StopCalculation();
        }

        public void TemplateChanged()
        {
            // Re-raises the import flags for callers that change the template without replacing
            // Order.
            RaisePropertyChanged(nameof(CanShowImportItems));
            RaisePropertyChanged(nameof(CanShowExportImportItemsTemplate));
        }

        public bool CanShowImportItems
        {
            get
            {
                if (Order?.Template != null && Order.State != null)
                {
                    // Needs a template, a state, an owner, a configured import provider and an FSM
                    // type listed for import. The state machine must then grant ImportItems to the
                    // owner in the current state.
                    if (Order.Owner != Guid.Empty && !string.IsNullOrEmpty(AppSession.Instance.GetModuleSetting<TransferOrdersModuleSetting>().ImportItemsProvider) && AppSession.Instance.GetModuleSetting<TransferOrdersModuleSetting>().ImportItemsFsmTypes.Contains(Order.Template.FSMType.Id))
                    {
                        return AppSession.Instance.StateMachine.GetRightsForSectionAndState(SectionType.ORDER, new TypeVO(Order.State.Id), new UserVO(Order.Owner), AppSession.Instance.DataOwnerUser.Values).Any(r => (int)r.Definition.ActionType == (int)ActionType.ImportItems);
                    }
                }
                return false;
            }
        }

        public bool CanShowExportImportItemsTemplate
        {
            get
            {
                if (Order?.Template != null && Order.State != null)
                {
                    // Same conditions as CanShowImportItems, except that the required right is
                    // ItemImportExport.
                    if (Order.Owner != Guid.Empty && !string.IsNullOrEmpty(AppSession.Instance.GetModuleSetting<TransferOrdersModuleSetting>().ImportItemsProvider) && AppSession.Instance.GetModuleSetting<TransferOrdersModuleSetting>().ImportItemsFsmTypes.Contains(Order.Template.FSMType.Id))
                    {
                        return AppSession.Instance.StateMachine.GetRightsForSectionAndState(SectionType.ORDER, new TypeVO(Order.State.Id), new UserVO(Order.Owner), AppSession.Instance.DataOwnerUser.Values).Any(r => (int)r.Definition.ActionType == (int)ActionType.ItemImportExport);
                    }
                }
                return false;
            }
        }

        public bool CanShowSearchContracts
        {
            get
            {
                // True when an institution is selected and the user has rights for contracts.
                return SelectedInstitution != null && AppSession.Instance.HasRightsForContracts();
            }
        }

        public string ImportItems(string filename)
        {
            // The provider is resolved by the configured name. Row objects are passed as items, so
            // the import can write into the displayed rows.
            var importProvider = Dalnetix.Core.ServiceLocator.Locator.Get<IItemsImportProvider>(AppSession.Instance.GetModuleSetting<TransferOrdersModuleSetting>().ImportItemsProvider);
            Order.Items = Items.ToList<TransferOrderItemDto>();
            var importResult = importProvider.Import(Order, filename);
            if (!importResult.IsValid)
            {
                // On failure the error messages come back joined by new lines. Null means success.
                return string.Join(Environment.NewLine, importResult.ErrorMessages);
            }

            return null;
        }

        public bool CanEditPiecesByStateRight
        {
            get
            {
                if (Order?.Template != null && Order.State != null)
                {
                    // Only an owner is required here. The EditAmount right is checked for the
                    // owner in the current state.
                    if (Order.Owner != Guid.Empty)
                    {

                        return AppSession.Instance.StateMachine.GetRightsForSectionAndState(SectionType.ORDER, new TypeVO(Order.State.Id), new UserVO(Order.Owner), AppSession.Instance.DataOwnerUser.Values).Any(r => (int)r.Definition.ActionType == (int)ActionType.EditAmount);
                    }
                }

                return false;
            }
        }

        public Infragistics.Collections.ObservableCollectionExtended<AttachmentViewModel> Attachments
        {
            get => _attachments;
            set { _attachments = value; RaisePropertyChanged(nameof(Attachments)); }
        }

        public bool ExportTemplateForImportItems()
        {
            var importProvider = Dalnetix.Core.ServiceLocator.Locator.Get<IItemsImportProvider>(AppSession.Instance.GetModuleSetting<TransferOrdersModuleSetting>().ImportItemsProvider);
            // The file is named like the print output. Rows are sent as DTO copies, and the file
            // is opened only when the provider reports success.
            var filename = Order.OrderNumber ?? DateTime.Now.ToString("yyyyMMddHHmmss");
            var localFilename = System.IO.Path.ChangeExtension(filename, "xlsx");
            var dir = CommonGuiServices.getEncryptedDirectory();
            string tempFilePath = System.IO.Path.Combine(dir, localFilename);
            Order.Items = Items.Select(x => x.CreateDto()).ToList();

            if (importProvider.ExportImportTemplate(Order, tempFilePath))
            {
                CommonGuiServices.OpenFile(tempFilePath);
                return true;
            }
            return false;
        }

        public void SearchContracts()
        {
            if (SelectedInstitution == null)
                return;

            try
            {
                // Opens the contract search dialog for the selected institution. Errors are shown,
                // not thrown.
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.OrderSearchContracts, true, null, new InstitutionVO(SelectedInstitution.Id));
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        public void CopyToClipboard()
        {
            // Copies an empty string when the order has no number yet.
            Clipboard.SetText(Order.OrderNumber ?? "");
        }
    }
}
