/*
 * Keeps the editable state of one gross-to-net discount of this type and moves it between the
 * screen and the server DTOs. FillViewModel loads a discount DTO together with its distributor
 * institutions, comments and role flags. CreateDto writes the state back, and Import sends the
 * state with an uploaded file. Changing the template, or leaving header edit mode, reloads the
 * items from the server through GetTemplateItems and GetItems. Changes to the items recalculate
 * the summary. _updateRunning is shared state: while a load is running, the collection-change
 * handler and critical-path validation both do nothing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Data;

using welvolor.Common.Utils;
using welvolor.dalnetix.Client.Win.Base.Services;
using dalnetix.Client.Win.Base.UIControls;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.Client.Win.GrossToNet.Types.B_SNIZ_CENA;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.EnumerationTables;
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.ET;

namespace Dalnetix.Client.Win.GrossToNet.Types
{    
    using Resources = dalnetix.Client.Win.SharedStrings.Resources.Strings;

    /// <summary>
    /// View model for one discount with distributor institutions, comments and per-product items.
    /// It adds its own template handling, validation and role flags to DiscountViewModelB.
    /// </summary>
    public class DiscountViewModel1 : DiscountViewModelB, IMultipleCustomersViewModel, ICommentsViewModel
    {
        public UserDto CurrentUser => SecurityService.CurrentUser;
        /// <summary>
        /// Wires up the summary, the institution collection handler and the date limit. Users
        /// without the past-days role cannot pick a date before today.
        /// </summary>
        public DiscountViewModel1()
            : base()
        {
            Summary = new SummaryViewModel1();
        
            // Any add, remove or clear on the initial institution collection goes to
            // OnDistributorInstitutionViewModelsChanged, which drops the template when the list
            // becomes empty.
            DistributorInstitutionViewModels.CollectionChanged += (sender, args) => OnDistributorInstitutionViewModelsChanged();

            //Ve vychozim stavu testovat vzajemne vylouceni podminek
            CheckIntersections = true;

            //Jedná se o importovatelný typ
            IsImportableType = true;

            //Nedovolit uživateli měnit nastavení checkIntersections. Pokud se vypne, může se na serveru poté ukládat dokonce špatná hodnota.
            //To však u tohoto typu není možné, protože nelze na třídě volat OnCheckIntersectionsChanged(), proto ho dočasně vypínáme.
            CheckIntersections_DisableIntersectionOption = true;

            if (!SecurityService.IsUserInRole("WinClient.GrossToNet.ToPastDaysEnabled"))
                MinDate = DateTime.Today;

            // The import file must contain these two column headings; the tooltip shows them to
            // the user before upload.
            ImportButtonTooltip = "Soubor musí obsahovat sloupce s názvy 'MIC', 'Nabídnutá cena Kč'.";

            SearchHoldingProfileId = null;
            SearchChain1ProfileId = null;
            SearchChain2ProfileId = null;

            // WPF bindings take SyncLock before reading this collection, so it can be changed from
            // the background work started by RunAsync without cross-thread collection errors.
            SyncLock = new object();
            System.Windows.Data.BindingOperations.EnableCollectionSynchronization(DistributorInstitutionViewModels, SyncLock);

        }

        /// <summary>
        /// True only while FillViewModel runs. The setters and collection events it triggers then
        /// skip validation and template clearing until everything is loaded.
        /// </summary>
        protected bool _updateRunning = false;
        /// <summary>
        /// Copied from the DTO's DontLoadTemplateItems flag. When set, a template reload keeps only
        /// the products already in Items instead of taking every product the server returns.
        /// </summary>
        private bool _dontCallPopulateView;
        private Dictionary<Guid, string> _evaluatedDiscounts;
        private bool _asmApprove = false;
        private bool _bumApprove = false;
        private string _evaluatedDiscountNames = "";

        /// <summary>
        /// Leaving edit mode (false) starts a template item reload before the base setter stores
        /// the value, so header changes are reflected in the items.
        /// </summary>
        public override bool EditHeader
        {
            get { return base.EditHeader; }
            set
            {
                if (!value)
                    GetTemplateItemsAsync();

                base.EditHeader = value;
            }
        }

        public string EvaluatedDiscountNames
        {
            get { return _evaluatedDiscountNames; }
            set
            {
                _evaluatedDiscountNames = value;
                RaisePropertyChanged("EvaluatedDiscountNames");
            }
        }

        public Dictionary<Guid, string> EvaluatedDiscounts
        {
            get { return _evaluatedDiscounts; }
            set
            {
                _evaluatedDiscounts = value;
                RaisePropertyChanged("EvaluatedDiscounts");
            }
        }

        /// <summary>
        /// Starts from the base DTO and adds this type's fields. Dates are converted with ToUtcDate
        /// only when set; a missing date leaves the base value untouched. Comments stay null when
        /// the collection is null.
        /// </summary>
        public override G2NDiscountDto CreateDto()
        {
            var discountDto = base.CreateDto();

            discountDto.Paid = Paid;

            if (ValidFrom.HasValue)
                discountDto.ValidFrom = ValidFrom.Value.ToUtcDate();

            if (ValidTo.HasValue)
                discountDto.ValidTo = ValidTo.Value.ToUtcDate();

            discountDto.DistributorNumber = DistributorNumber;
            discountDto.DistributorInstitutions = DistributorInstitutionViewModels.Select(x => x.CreateDto(false)).ToList();
            discountDto.Comments = Comments?.ToList();

            return discountDto;
        }

        /// <summary>
        /// Both flags are true for an empty Items list, because All holds on an empty sequence;
        /// Items_ItemChanged raises them again after each item edit.
        /// </summary>
        public bool AllBellowMax1 => Items.All(x => x.FinBonus <= x.MaxBonus1_Calculated);
        public bool AllBellowMax2 => Items.All(x => x.FinBonus <= x.MaxBonus2_Calculated);

        public bool Any_ExistujiciGlobalneSnizenaCena => Items.Any(x => x.ExistujiciGlobalneSnizenaCena != decimal.Zero);
        public bool Any_ExistujiciFinancniBonus => Items.Any(x => x.ExistujiciFinancniBonus != decimal.Zero);

        /// <summary>
        /// Only items with a non-zero FinBonus or LoweredPrice count as changed. A null Items list
        /// gives an empty list, never null.
        /// </summary>
        public override List<DiscountItemViewModelBase> ChangedItems =>
            Items?.Where(x => x.FinBonus != decimal.Zero || x.LoweredPrice != decimal.Zero).ToList() ?? new List<DiscountItemViewModelBase>();

        /// <summary>
        /// Writes the backing field directly and skips the work when the same reference is
        /// assigned. Any real change reloads the items for the new template.
        /// </summary>
        public override G2NTemplateDto SelectedTemplate
        {
            get { return base.SelectedTemplate; }
            set
            {
                if (_selectedTemplate == value)
                    return;

                _selectedTemplate = value;

                RaisePropertyChanged("SelectedTemplate");

                GetTemplateItemsAsync();
            }
        }

        /// <summary>
        /// A null template clears Items to an empty collection at once. Otherwise the server work
        /// runs through RunAsync, and the completion callback refreshes bindings and validates.
        /// </summary>
        public override void GetTemplateItemsAsync()
        {
            if (SelectedTemplate == null)
            {
                Items = new ItemsChangeObservableCollection<DiscountItemViewModelBase>();
                RaisePropertyChanged("Items");

                return;
            }

            RunAsync(async () =>
            {
                await GetTemplateItems();
            }, () =>
            {
                RaisePropertyChanged("Items");
                RunCriticalPathValidation();		// Rucne zapnuti validace. Jinak by se neprovedla, protoze se nenadstavi parametr IsChanged.
            });
        }

        /// <summary>
        /// For a saved discount (non-empty Id) that already has items, the stored detail is fetched
        /// from the server and given the newly selected template. New or empty discounts send their
        /// current screen state instead. PopulateDetail then returns the items and the evaluated
        /// discounts.
        /// </summary>
        private async Task GetTemplateItems()
        {
            var discDto = CreateDto();

            if (Items.Any() && Id != Guid.Empty)
            {
                discDto = ServerProxy.Instance.GetDetail(Id, false, false, true);
                discDto.Template = SelectedTemplate;
            }

            var p = await ServerProxy.Instance.PopulateDetail(discDto);

            if(_dontCallPopulateView)
                p.Items = p.Items.Where(x => Items.Select(i => i.ProductId).ToList().Contains(x.Product.Id)).ToList();

            EvaluatedDiscounts = p.EvaluatedDiscounts;
            // Joins the dictionary values in enumeration order, for example values "A" and "B"
            // give "A, B". A null dictionary gives an empty string.
            EvaluatedDiscountNames = string.Join(", ", p.EvaluatedDiscounts?.Select(x => x.Value) ?? Array.Empty<string>());

            GetItems(p);
        }

        /// <summary>
        /// Order matters here: _updateRunning is raised first, so the ValidFrom setter's validation
        /// and the institution collection events below do nothing. It is lowered only after all
        /// fields and role flags are set, and then one validation runs over the complete state.
        /// </summary>
        public override void FillViewModel(G2NDiscountDto discountDto)
        {
            _updateRunning = true;

            _dontCallPopulateView = discountDto.DontLoadTemplateItems;

            base.FillViewModel(discountDto);

            // The default period is the previous calendar month. Example: today 15 March gives
            // ValidFrom 1 February (15 March, minus 14 days, minus one month) and ValidTo 28 or 29
            // February (15 March minus 15 days).
            if (ValidFrom == null)
                ValidFrom = DateTime.Today.AddDays(-DateTime.Today.Day + 1).AddMonths(-1);
            if (ValidTo == null)
                ValidTo = DateTime.Today.AddDays(-DateTime.Today.Day);


            // Lists only distributors whose validity range includes today, sorted by name.
            Distributors = EnumerationTables.AbstractEnumerationTable<Distributors, DistributorDto>.ET.Parent
                .IsDateValidInclusive(d => DateTime.Today, d => d.ToValidFrom, d => d.ToValidTo)
                .OrderBy(d => d.Name)
                .ToList();
            RaisePropertyChanged("Distributors");

            // Clear and Add fire CollectionChanged, but the handler returns at once while
            // _updateRunning is true.
            DistributorInstitutionViewModels.Clear();
            if(discountDto.DistributorInstitutions != null)
            foreach (var stiDto in discountDto.DistributorInstitutions)
                DistributorInstitutionViewModels.Add(new CustomerCodeViewModel(stiDto, Date));

            // Comments are shown newest first. A null list in the DTO becomes an empty collection,
            // so bindings never see null.
            Comments = discountDto.Comments != null ?
                new ObservableCollection<G2NDiscountCommentDto>(discountDto.Comments.OrderByDescending(x => x.Date).ToList()) :
                new ObservableCollection<G2NDiscountCommentDto>();

            RaisePropertyChanged("Comments");

            // Role checks are read again on every load and raised explicitly, because IsSuperUser,
            // CanViewCogs and CanViewMargin are set here without their own notification.
            IsSuperUser = SecurityService.IsUserInRole("WinClient.GrossToNet.SuperUserView");
            CanViewCogs = SecurityService.IsUserInRole("WinClient.GrossToNet.ViewCostPrice");
            CanViewMargin = SecurityService.IsUserInRole("WinClient.GrossToNet.ViewMargin");
            AsmApprove = SecurityService.IsUserInRole("WinClient.GrossToNet.AsmApprove");
            BumApprove = SecurityService.IsUserInRole("WinClient.GrossToNet.BumApprove");
            RaisePropertyChanged("IsSuperUser");
            RaisePropertyChanged("CanViewCogs");
            RaisePropertyChanged("CanViewMargin");
            RaisePropertyChanged("AsmApprove");
            RaisePropertyChanged("BumApprove");

            _updateRunning = false;

            RunCriticalPathValidation();
        }

        public bool AsmApprove
        {
            get { return _asmApprove; }
            set
            {
                if (_asmApprove == value)
                    return;

                _asmApprove = value;
                RaisePropertyChanged("AsmApprove");
            }
        }
        public bool BumApprove
        {
            get { return _bumApprove; }
            set
            {
                if (_bumApprove == value)
                    return;

                _bumApprove = value;
                RaisePropertyChanged("BumApprove");
            }
        }

        private decimal _paid = 0;

        public override DateTime MinDate
        {
            get { return base.MinDate; }
            set
            {
                if (base.MinDate == value)
                    return;

                base.MinDate = value;
                RaisePropertyChanged("MinDate");
            }
        }

        /// <summary>
        /// Runs validation after each institution change made by the user. Validation rebuilds
        /// Templates for the new set of institutions.
        /// </summary>
        protected void OnDistributorInstitutionViewModelsChanged()
        {
            if (_updateRunning)
                return;

            //Jestlize je nastavena sablona a neni prirazen distributor ani pobocka, je prazdny seznam eshopu -> zrusit vybranou sablonu
            if (SelectedTemplate != null && !DistributorInstitutionViewModels.Any())
            {
                SelectedTemplate = null;
                Templates = null;
            }

            RunCriticalPathValidation();
        }

        /// <summary>
        /// Rebuilds the template list on each validation. A selected template that is no longer
        /// offered is added back to the list, so the selection stays visible, and an error is
        /// reported. Assigning Templates may auto-select the first entry (see the Templates
        /// setter), which reloads the items. It returns null when there is no error.
        /// </summary>
        protected override string ValidateCriticalPath()
        {
            if (_updateRunning)
                return null;

            StringBuilder sb = new StringBuilder();

            var templates = GetTemplates();

            if (_selectedTemplate != null && !templates.Any(t => t.Id == _selectedTemplate.Id))
            {
                templates.Add(_selectedTemplate);

                sb.AppendLine(Resources.errG2NTemplateNotAvailable);
            }

            Templates = templates;

            return sb.Length > 0 ? sb.ToString() : null;
        }

        /// <summary>
        /// Compares by reference, so only a new list instance raises a change. With no current
        /// selection, the first template is chosen, and that triggers an item reload through
        /// SelectedTemplate.
        /// </summary>
        public override IEnumerable<G2NTemplateDto> Templates
        {
            get { return base.Templates; }
            set
            {
                if (base.Templates == value)
                    return;

                base.Templates = value;

                RaisePropertyChanged("Templates");

                if (SelectedTemplate == null && Templates != null && Templates.Count() > 0)
                    SelectedTemplate = Templates.First();
            }
        }

        /// <summary>
        /// Unlike ValidTo, a change of ValidFrom runs critical-path validation, since the template
        /// list may depend on the start date.
        /// </summary>
        public override DateTime? ValidFrom
        {
            get { return base.ValidFrom; }
            set
            {
                if (ValidFrom == value)
                    return;

                base.ValidFrom = value;

                RaisePropertyChanged("ValidFrom");
                RunCriticalPathValidation();
            }
        }
        public override DateTime? ValidTo
        {
            get { return base.ValidTo; }
            set
            {
                if (ValidTo == value)
                    return;

                base.ValidTo = value;
                RaisePropertyChanged("ValidTo");
            }
        }

        public decimal Paid
        {
            get { return _paid; }
            set
            {
                if (_paid == value)
                    return;

                _paid = value;
                RaisePropertyChanged("Paid");
            }
        }

        /// <summary>
        /// Adds this type's four properties to the set of columns the base validation checks
        /// through the indexer below.
        /// </summary>
        protected override IEnumerable<string> ValidatedColums => base.ValidatedColums.Union(new[] { "SelectedTemplate", "ValidFrom", "ValidTo", "Name" });
        /// <summary>
        /// Per-property validation message; an empty string means the value is valid. The past-date
        /// rule applies only to unsaved discounts (Id empty); a null ValidFrom compares false and
        /// passes. The from/to order is checked only when both dates are set, for example from 10
        /// May to 5 May fails.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "Name":
                        if (string.IsNullOrEmpty(Name))
                            return Resources.g2n_Validation_Name;
                        break;
                    case "SelectedTemplate":
                        if (SelectedTemplate == null)
                            return Resources.g2n_Validation_SelectedTemplate;
                        break;
                    case "ValidFrom":
                        if (Id == Guid.Empty && ValidFrom < DateTime.Today)
                            return "Nelze zadávat podmínky do minulosti.";
                        break;
                    case "ValidTo":
                        if (ValidFrom.HasValue && ValidTo.HasValue && ValidFrom > ValidTo)
                            return Resources.g2n_Validation_ValidFromTo;
                        break;
                }

                return String.Empty;
            }
        }

        /// <summary>
        /// Builds a new collection from the DTO items. For an unsaved discount, items whose
        /// FinBonusDleSD is positive start out checked. The collection is then sorted and assigned
        /// through the Items setter.
        /// </summary>
        public override void GetItems(G2NDiscountDto obj)
        {
            ItemsChangeObservableCollection<DiscountItemViewModelBase> items = new ItemsChangeObservableCollection<DiscountItemViewModelBase>();

            if (obj.Items != null)
            {
                foreach (G2NDiscountItemDto item in obj.Items)
                {
                    DiscountItemViewModelBase newItem = GetItem(item);

                    if (obj.Id == Guid.Empty && newItem.FinBonusDleSD > 0)
                    {
                        newItem.Checked = true;
                    }

                    items.Add(newItem);
                }
            }

            Items = Sort(items);
        }

        /// <summary>
        /// Puts items with a positive G2NKorekce first, because true sorts before false in
        /// descending order, then sorts by product name. For example, A (0), B (5) and C (2) become
        /// B, C, A.
        /// </summary>
        protected override ItemsChangeObservableCollection<DiscountItemViewModelBase> Sort(ItemsChangeObservableCollection<DiscountItemViewModelBase> items)
        {
            ItemsChangeObservableCollection<DiscountItemViewModelBase> sortedItems = new ItemsChangeObservableCollection<DiscountItemViewModelBase>();

            foreach (DiscountItemViewModelBase item in items.OrderByDescending(i => i.G2NKorekce > 0).ThenBy(i => i.ProductName))
            {
                sortedItems.Add(item);
            }
            return sortedItems;
        }
        /// <summary>
        /// Copies the view model's current IsSuperUser onto each new item at creation; items
        /// created before the flag changes keep the old value.
        /// </summary>
        internal override DiscountItemViewModelBase GetItem(G2NDiscountItemDto itemDto)
        {
            var item = DiscountItemViewModel1.Create(itemDto);
            item.IsSuperUser = IsSuperUser;

            return item;
        }


        private ItemsChangeObservableCollection<DiscountItemViewModelBase> _items;
        /// <summary>
        /// The setter subscribes to ItemChanged on the assigned collection and recalculates the
        /// summary at once, so totals match the new items without waiting for an edit.
        /// </summary>
        public override ItemsChangeObservableCollection<DiscountItemViewModelBase> Items
        {
            get => _items;
            set
            {
                if (_items == value)
                    return;

                _items = value;
                _items.ItemChanged += Items_ItemChanged;

                RaisePropertyChanged("Items");
                RaisePropertyChanged("Any_ExistujiciGlobalneSnizenaCena");
                RaisePropertyChanged("Any_ExistujiciFinancniBonus");

                Summary.Recalculate(_items);
            }
        }

        private void Items_ItemChanged(object sender, PropertyChangedEventArgs e)
        {
            Summary.Recalculate(_items);

            RaisePropertyChanged("AllBellowMax1");
            RaisePropertyChanged("AllBellowMax2");
        }

        /// <summary>
        /// Detaches the item handler and empties the list before the base cleanup, so the
        /// collection no longer calls back into this view model.
        /// </summary>
        public override void UninitializeData()
        {
            if (_items != null)
            {
                _items.ItemChanged -= Items_ItemChanged;
                _items.Clear();
            }

            base.UninitializeData();
        }

        private RangeObservableCollection<CustomerCodeViewModel> _DistributorInstitutionViewModels = new RangeObservableCollection<CustomerCodeViewModel>();
        /// <summary>
        /// The constructor's CollectionChanged handler and binding synchronization are attached to
        /// the initial instance; a collection assigned here has neither.
        /// </summary>
        public RangeObservableCollection<CustomerCodeViewModel> DistributorInstitutionViewModels
        {
            get
            {
                return _DistributorInstitutionViewModels;
            }
            set
            {
                _DistributorInstitutionViewModels = value;
                RaisePropertyChanged("DistributorInstitutionViewModels");
            }
        }

        /// <summary>
        /// Falls back to DateTime.MinValue while no start date is chosen.
        /// </summary>
        public DateTime SearchDate => ValidFrom ?? DateTime.MinValue;

        /// <summary>
        /// The DTO, including all current items, is built on the calling thread before RunAsync.
        /// The import call runs in the background; the completion callback clears the busy message
        /// and hands the result to the caller's action.
        /// </summary>
        public override void Import(byte[] data, Action<ImportResultDto> action)
        {
            var disc = CreateDto();
            disc.Items = Items.Select(x => x.CreateDto()).ToList();

            ImportResultDto ret = null;

            BusyMessage = "Probíhá import dat...";
            RunAsync(() =>
            {
                ret = G2NLocal.ImportDiscountItems(disc, data);
            }, () =>
            {
                BusyMessage = "";
                action(ret);
            });
        }

        /// <summary>
        /// The cast throws InvalidCastException for items that are not DiscountItemViewModelB. The
        /// copy starts the day after the source ends (ValidTo 31 May gives ValidFrom 1 June; null
        /// stays null), is open-ended and has an empty Id. It is inserted right after the source;
        /// if the source is not in Items, IndexOf returns -1 and the copy goes first.
        /// </summary>
        protected override void OnItemAddedPerformed(DiscountItemViewModelBase item)
        {
            var itemConverted = (DiscountItemViewModelB)item;

            var newItem = DiscountItemViewModel1.Create(itemConverted.CreateDto());
            newItem.ProductName = itemConverted.ProductName;
            newItem.ProductPrice = itemConverted.ProductPrice;
            newItem.ProductSap = itemConverted.ProductSap;
            newItem.CostPrice = itemConverted.CostPrice;
            newItem.MaxBonus1_Calculated = itemConverted.MaxBonus1_Calculated;
            newItem.MaxBonus2_Calculated = itemConverted.MaxBonus2_Calculated;
            newItem.MaxBonus1 = itemConverted.MaxBonus1;
            newItem.MaxBonus2 = itemConverted.MaxBonus2;
            newItem.ValidFrom = itemConverted.ValidTo?.AddDays(1);
            newItem.ValidTo = null;

            newItem.Id = Guid.Empty;

            Items.Insert(Items.IndexOf(itemConverted) + 1, newItem);
        }
    }
}
