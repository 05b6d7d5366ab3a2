/*
 * Backs the editing screen for a discount that has a set of distributor institutions, a validity
 * range, a billing frequency and a list of item rows. FillViewModel loads a DTO while
 * _updateRunning blocks the institution-change handler, then sets default dates and frequency, the
 * distributor list, role flags and, in the background, child discounts. Later changes to the
 * institutions reload template items or clear the template, then rerun critical-path validation,
 * which rebuilds Templates. Changes to any row recalculate Summary through the ItemChanged
 * subscription. The indexer reports per-column validation messages, CreateDto writes the state
 * back with UTC dates, and UninitializeData detaches the handlers.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;
using System.Text;
using System.Windows.Data;
using welvolor.dalnetix.Client.Win.Base.Services;
using dalnetix.Client.Win.Base.UIControls;
using dalnetix.Client.Win.SharedStrings.Resources;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.GrossToNet.Contract.ET;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using ReactiveUI;
using DistributorsTable = Dalnetix.TOrder.Service.Contract.ET.Distributors;

namespace Dalnetix.Client.Win.GrossToNet.Types.D_FIN_BONUS
{

    /// <summary>
    /// Adds distributor-institution handling, per-row validity checks and row cloning on top of
    /// DiscountViewModelBase.
    /// </summary>
    public class DiscountViewModelD : DiscountViewModelBase, IMultipleCustomersViewModel
    {
        private readonly IMaintainDistributorService _distributorService;
        public object SyncLock { get; set; }
        public IList<DistributorDto> Distributors { get; private set; }
        /// <summary>
        /// The constructor subscribes to CollectionChanged on the instance created here.
        /// </summary>
        private RangeObservableCollection<CustomerCodeViewModel> _DistributorInstitutionViewModels = new RangeObservableCollection<CustomerCodeViewModel>();
        /// <summary>
        /// The handler is kept in a field so that UninitializeData can detach the same delegate
        /// instance it attached.
        /// </summary>
        private readonly NotifyCollectionChangedEventHandler _distributorInstitutionsChangedHandler;
        /// <summary>
        /// Set for the whole of FillViewModel, so that the Clear and AddRange calls it makes on the
        /// institutions do not trigger template reloads or validation.
        /// </summary>
        private bool _updateRunning;
        /// <summary>
        /// Backs SearchDate; it is fed from ValidFrom by the subscription set up in the
        /// constructor.
        /// </summary>
        private readonly ObservableAsPropertyHelper<DateTime> _searchDate;
        private ItemsChangeObservableCollection<DiscountItemViewModelBase> _items;
        public DiscountViewModelD()
        {
            _distributorService = ServiceLocator.Locator.Get<IMaintainDistributorService>("MaintainDistributorService");
            ShowActualActionsAvailable = true;
            this.Summary = new SummaryViewModelD();
            Frequencies = G2NFrequencyTypes.ET.ToList();
            // The lambda ignores sender and args; any kind of collection change takes the same
            // path.
            _distributorInstitutionsChangedHandler = (sender, args) => OnDistributorInstitutionViewModelsChanged();
            DistributorInstitutionViewModels.CollectionChanged += _distributorInstitutionsChangedHandler;

            CheckIntersections = true;
            SearchHoldingProfileId = G2NLocal.GetG2NModuleSettings().HoldingsProfileId;
            SearchChain1ProfileId = G2NLocal.GetG2NModuleSettings().Chains1ProfileId;
            SearchChain2ProfileId = G2NLocal.GetG2NModuleSettings().Chains2ProfileId;

            SyncLock = new object();
            // Lets the institutions collection be changed off the UI thread, with WPF bindings
            // taking SyncLock while they read it.
            BindingOperations.EnableCollectionSynchronization(DistributorInstitutionViewModels, SyncLock);

            // Null ValidFrom values are filtered out, so clearing ValidFrom leaves Date and
            // SearchDate at their last values.
            var searchDateT = this.WhenAnyValue(x => x.ValidFrom).Where(x => x != null);
            // Each non-null ValidFrom is copied into Date on the main thread, and critical-path
            // validation is then rerun.
            searchDateT.ObserveOn(RxApp.MainThreadScheduler).Subscribe((validFrom) =>
            {
                Date = validFrom.Value;
                RunCriticalPathValidation();
            });
            // Because nulls are already filtered out, the fallback to MinValue is never reached;
            // until the first non-null ValidFrom arrives, SearchDate is default(DateTime).
            _searchDate = searchDateT.Select(x => x ?? DateTime.MinValue).ToProperty(this, x => x.SearchDate);
        }

        public override bool ShowActualConditionsButton => true;

        public static DiscountViewModelD Create(G2NDiscountDto dto)
        {
            DiscountViewModelD vm = new DiscountViewModelD();
            vm.FillViewModel(dto);
            return vm;
        }

        public override void FillViewModel(G2NDiscountDto discountDto)
        {
            _updateRunning = true;
            this.DistributorInstitutionViewModels.Clear();

            if (discountDto.DistributorInstitutions != null)
            {
                // SearchDate here still reflects the ValidFrom held before base.FillViewModel
                // below loads the DTO's dates.
                this.DistributorInstitutionViewModels.AddRange(
                    discountDto.DistributorInstitutions.Select((x) =>
                        new CustomerCodeViewModel(x, this.SearchDate)
                    ));
            }

            base.FillViewModel(discountDto);

            // Assigning ValidFrom fires the constructor subscription, which updates Date and
            // reruns validation.
            if (ValidFrom == null)
            {
                ValidFrom = DateTime.Today;
            }

            if (ValidTo == null)
            {
                // Defaults to the last day of the month 36 months ahead. Adding 37 months to the
                // first day of the current month and then subtracting one day lands on the last day
                // of the month 36 months later.
                ValidTo = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(37).AddDays(-1);
            }

            // When the DTO has no frequency, the quarterly entry is used if the lookup contains
            // it; otherwise Frequency stays null.
            this.Frequency = discountDto.Frequency;
            if (Frequency == null)
            {
                if (Frequencies.Any(x => x.Key == "G2N_FREQ_QUARTER"))
                {
                    Frequency = Frequencies.FirstOrDefault(x => x.Key == "G2N_FREQ_QUARTER");
                }
            }

            // Template items are requested after the base fill, so they are loaded against the
            // values just set.
            this.GetTemplateItemsAsync();


            // Keeps the distributors whose validity range includes today, with both ends counted,
            // sorted by name; the list is taken once, at load time.
            this.Distributors =
                DistributorsTable.ET.Parent.IsDateValidInclusive(
                    (d) => DateTime.Today,
                    (d) => d.ToValidFrom,
                    (d) => d.ToValidTo).OrderBy(d => d.Name).ToList();
            // The setter is private and does not notify, so bindings are told here.
            this.RaisePropertyChanged(nameof(Distributors));

            this.IsSuperUser = SecurityService.IsUserInRole("WinClient.GrossToNet.SuperUserView");
            var view = SecurityService.IsUserInRole("WinClient.GrossToNet.ViewCostPrice");
            CanViewCogs = view
                ;
            var change = SecurityService.IsUserInRole("WinClient.GrossToNet.ChangeOwner");
            CanChangeOwner = change;
            // ShowOwnerLabel is raised together with the role flags so that bindings re-read it.
            this.RaisePropertyChanged(nameof(IsSuperUser), nameof(CanViewCogs), nameof(CanChangeOwner),
                nameof(ShowOwnerLabel));

            this.FillProfiles(discountDto);

            // The first delegate fetches the child discounts, leaving out this discount itself and
            // discarded ones; the second raises the notification for Children.
            this.RunAsync(() =>
                {
                    Children = ServerProxy.Instance.GetChildren(Id)
                        .Where(x => x.Id != Id && x.State.Key != "G2N_DISCARDED").ToList();
                },
                () =>
                {
                    this.RaisePropertyChanged(nameof(Children));
                });

            // The flag is cleared once RunAsync has been started, so loading the children may
            // still be in progress at this point.
            _updateRunning = false;
        }

        public SummaryViewModelD Summary { get; protected set; }

        /// <summary>
        /// Item rows are created as DiscountItemViewModelD and take the current IsSuperUser value
        /// at the moment they are created.
        /// </summary>
        internal override DiscountItemViewModelBase GetItem(G2NDiscountItemDto itemDto)
        {
            var item = DiscountItemViewModelD.Create(itemDto);
            item.IsSuperUser = IsSuperUser;
            return item;
        }

        public DateTime SearchDate => _searchDate.Value;

        public override DateTime RequestedFrom
        {
            get => base.RequestedFrom;
            set
            {
                // The early return keeps an unchanged value from touching ValidFrom.
                if (this.RequestedFrom == value)
                    return;

                // AE00014930 - Request Modal Validation Rule - Not Being Followed
                // if the request range is equal to the ValidFrom, keep it that way
                // even if DAO did not send the initial value.
                if (RequestedFrom == ValidFrom || ValidFrom == null)
                {
                    // The comparison uses the old RequestedFrom, before base is updated below. For
                    // example, if both were day X and the value becomes Y, ValidFrom also becomes
                    // Y; if ValidFrom had been set on its own to Z, it stays Z.
                    ValidFrom = value;
                }

                // Assigned only after the comparison above, which needs the previous value.
                base.RequestedFrom = value;
                this.RaisePropertyChanged(nameof(RequestedFrom));
            }
        }

        public override DateTime RequestedTo
        {
            get => base.RequestedTo;
            set
            {
                if (RequestedTo == value) return;

                // AE00014930 - Request Modal Validation Rule - Not Being Followed
                // if the request range is equal to the ValidTo, keep it that way
                // even if DAO did not send the initial value.
                if (RequestedTo == ValidTo || ValidTo == null)
                {
                    // As with RequestedFrom, ValidTo follows RequestedTo only while the two
                    // matched before this change, or while ValidTo is null.
                    ValidTo = value;
                }

                base.RequestedTo = value;
                this.RaisePropertyChanged(nameof(RequestedTo));
            }
        }

        public override DateTime? ValidTo
        {
            get => base.ValidTo;
            set
            {
                if (!object.Equals(ValidTo, value))
                {
                    // A null value is not stored; the notification alone makes bindings re-read
                    // the previous value, so ValidTo cannot be cleared through this setter.
                    if (value == null)
                    {
                        this.RaisePropertyChanged(nameof(ValidTo));
                    }
                    else
                    {
                        base.ValidTo = value;
                        this.RaisePropertyChanged(nameof(ValidTo));
                    }
                }
            }
        }
        public override DramerexTypeDto Frequency
        {
            get => base.Frequency;
            set
            {
                if (base.Frequency == value) return;

                base.Frequency = value;
                this.RaisePropertyChanged(nameof(Frequency));
            }
        }

        /// <summary>
        /// Adds these properties to the columns that the base class validates.
        /// </summary>
        protected override IEnumerable<string> ValidatedColums => base.ValidatedColums.Union(
            new[] { nameof(SelectedTemplate), nameof(ValidFrom), nameof(ValidTo), nameof(RequestedFrom), nameof(RequestedTo), nameof(Name) });

        /// <summary>
        /// Returns the first failing message for the column, or an empty string when the column is
        /// valid.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case nameof(Name):
                        {
                            if (string.IsNullOrEmpty(Name)) return Strings.g2n_Validation_Name;
                        }
                        break;
                    case nameof(SelectedTemplate):
                        {
                            if (SelectedTemplate == null) return Strings.g2n_Validation_SelectedTemplate;
                        }
                        break;
                    case nameof(ValidFrom):  // pass thru
                    case nameof(ValidTo):
                        {
                            // The range is flagged only when both ends are set and start is after
                            // end.
                            if (ValidFrom != null && ValidTo != null && ValidFrom > ValidTo)
                            {
                                return Strings.g2n_Validation_ValidFromTo;
                            }
                        }
                        break;
                    // Checks run in order and the first failure returns. Items reads through the
                    // getter, so outside edit mode only filled rows are checked.
                    case nameof(Items):
                        if (Items == null) return Strings.g2n_Validation_Items;
                        // All returns true on an empty collection, so having no rows also produces
                        // this message.
                        if (Items.All(
                            (i) => i.FinBonus == 0 || i.EstimatedAmount == 0)) return Strings.g2n_Validation_Items_FinBonusEstim;
                        if (Items.Any(
                            (i) => i.FinBonus > 100)) return Strings.g2n_Validation_Items_FinBonusOver100;
                        if (Items.Any(
                            (i) => i.EstimatedAmount < 0)) return Strings.g2n_Validation_NegativeEstim;
                        // Rows that share a ProductId are compared pairwise, in both orders, and
                        // any pair whose ranges AreDateRangesIntersecting accepts fails
                        // validation.
                        if (Items.GroupBy(x => x.ProductId).Any(grp => grp.Count() > 1))
                        {
                            foreach (var v in Items.GroupBy(x => x.ProductId).Where(grp => grp.Count() > 1))
                            {
                                for (int i = 0; i < v.Count(); i++)
                                {
                                    for (int j = 0; j < v.Count(); j++)
                                    {
                                        if (i != j)
                                        {
                                            var first = v.ToList()[i];
                                            var second = v.ToList()[j];
                                            if (
                                                AreDateRangesIntersecting(first.ValidFrom, first.ValidTo, second.ValidFrom, second.ValidTo))
                                            {
                                                return Strings.g2n_Validation_ValidationCrossing;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // The comparisons evaluate to false when the header ValidFrom or ValidTo
                        // is null, so a missing header bound never flags a row.
                        var result = Items.Any(x =>

                            (x.ValidFrom != null && x.ValidFrom < ValidFrom) || (x.ValidTo != null && x.ValidTo > ValidTo)
                        );
                        if (result) return Strings.g2n_Validation_Items_ValidityOverlap;
                        // Lists each row that has exactly one of FinBonus or EstimatedAmount
                        // filled, one line per product. For example, FinBonus 5 with
                        // EstimatedAmount 0 yields the message followed by that row's ProductName;
                        // if no row matches, the empty join counts as valid.
                        return string.Join(Environment.NewLine, Items.Where(i => ((i.FinBonus == 0 && i.EstimatedAmount != 0) || (i.FinBonus != 0 && i.EstimatedAmount == 0)))
                            .Select((i) => Strings.g2n_Validation_Items_AnyFilled + " " + i.ProductName));
                }

                return string.Empty;
            }
        }
        public override G2NDiscountDto CreateDto()
        {
            var result = base.CreateDto();
            result.RequestedFrom = RequestedFrom.ToUtcDate();
            result.RequestedTo = RequestedTo.ToUtcDate();
            // A null ValidFrom or ValidTo is left at whatever base.CreateDto produced.
            if (ValidFrom.HasValue)
                result.ValidFrom = ValidFrom.Value.ToUtcDate();
            if (ValidTo.HasValue)
                result.ValidTo = ValidTo.Value.ToUtcDate();
            // Every institution is written back through CreateDto(false).
            result.DistributorInstitutions = this.DistributorInstitutionViewModels.Select(x => x.CreateDto(false))
                .ToList();
            result.Frequency = Frequency;
            return result;
        }

        public override List<DiscountItemViewModelBase> ChangedItems
        {
            get
            {
                // Reads through the Items getter, so outside edit mode only filled rows are
                // considered.
                if (Items == null) { return new List<DiscountItemViewModelBase>(); }
                return Items.Where(x =>
                       x.RecalcRequested
                    || x.EstimatedAmount > 0
                    || x.FinBonus > 0m
                    || !string.IsNullOrEmpty(x.Note)
                ).ToList();
            }
        }
        #region Items, Sorting
        protected override ItemsChangeObservableCollection<DiscountItemViewModelBase> Sort(
            ItemsChangeObservableCollection<DiscountItemViewModelBase> items)
        {
            var result = new ItemsChangeObservableCollection<DiscountItemViewModelBase>() { };
            // OrderByDescending on a boolean puts filled rows (true) first; within each group,
            // rows are ordered by product name and then by ValidFrom.
            foreach (var item in items.OrderByDescending(i => i.EstimatedAmount > 0 || i.FinBonus > 0).ThenBy(i => i.ProductName)
                .ThenBy(i => i.ValidFrom))
            {
                result.Add(item);
            }

            return result;
        }
        #endregion

        public RangeObservableCollection<CustomerCodeViewModel> DistributorInstitutionViewModels
        {
            get => _DistributorInstitutionViewModels;
            set
            {
                _DistributorInstitutionViewModels = value;
                this.RaisePropertyChanged(nameof(DistributorInstitutionViewModels));
            }
        }
        public override ItemsChangeObservableCollection<DiscountItemViewModelBase> Items
        {
            get
            {
                //if view state is edit then show all items else show only filled item
                if (IsEditable || _items == null)
                    return _items;
                // Outside edit mode a new collection is built on every read, so changes made to it
                // do not reach _items.
                ItemsChangeObservableCollection<DiscountItemViewModelBase> resultSearch = new ItemsChangeObservableCollection<DiscountItemViewModelBase>() { };
                foreach (var item in _items.Where(x => x.EstimatedAmount > 0 || x.FinBonus > 0))
                {
                    resultSearch.Add(item);
                }
                return resultSearch;
            }

            set
            {
                if (_items == value) return;
                _items = value;
                // Rows changing inside the new collection are what drive Summary recalculation.
                _items.ItemChanged += Items_ItemChanged;
                this.RaisePropertyChanged(nameof(Items));
                this.RaisePropertyChanged(nameof(Any_ExistujiciFinancniBonus));
                this.RaisePropertyChanged(nameof(Any_ExistujiciSnizenaCena));
                this.RaisePropertyChanged(nameof(Any_MtpPrice));
                this.RaisePropertyChanged(nameof(Any_MinMaxAvg));
                // Summary is computed from all rows in _items, whatever the editable state.
                this.Summary.Recalculate(_items);
            }
        }
        /// <summary>
        /// Any property change on any row recalculates the whole summary.
        /// </summary>
        private void Items_ItemChanged(object sender, PropertyChangedEventArgs e)
        {
            this.Summary.Recalculate(_items);
        }
        public override void UninitializeData()
        {
            if (_items != null)
            {
                // Detaches the row handler before the rows are cleared, so clearing does not
                // trigger a recalculation.
                _items.ItemChanged -= Items_ItemChanged;
                _items.Clear();
            }
            DistributorInstitutionViewModels.CollectionChanged -= _distributorInstitutionsChangedHandler;
            base.UninitializeData();
        }

        public override bool DisplayBillTo => true;

        protected void OnDistributorInstitutionViewModelsChanged()
        {
            // Returns early during FillViewModel and whenever
            // IsUpdating_DistributorInstitutionViewModels is set.
            if (_updateRunning || IsUpdating_DistributorInstitutionViewModels) return;

            // With a template selected and at least one institution, the template's items are
            // reloaded for the new set.
            if (this.SelectedTemplate != null)
            {
                if (DistributorInstitutionViewModels.Any())
                {
                    GetTemplateItemsAsync();
                }
            }

            // SelectedTemplate is read again here; if the last institution was removed, the
            // template selection and the Templates list are both cleared.
            if (this.SelectedTemplate != null)
            {
                if (!DistributorInstitutionViewModels.Any())
                {
                    SelectedTemplate = null;
                    Templates = null;
                }
            }
            RunCriticalPathValidation();
        }

        /// <summary>
        /// Its main effect is to refresh Templates; sb carries the message, and a null return means
        /// there is no message.
        /// </summary>
        protected override string ValidateCriticalPath()
        {
            var sb = new StringBuilder();

            //validate Distributors and Templates
            if (DistributorInstitutionViewModels.Any())
            {
                var templates = GetTemplates();
                // The current selection is added back when GetTemplates no longer returns it, so
                // the selection stays among the choices.
                if (_selectedTemplate != null)
                {
                    if (!templates.Any(t => t.Id == _selectedTemplate.Id)) templates.Add(_selectedTemplate);
                }
                Templates = templates;
            }

            return sb.Length > 0 ? sb.ToString() : null;
        }

        /// <summary>
        /// Duplicates a row through a DTO round trip and inserts the copy directly after the
        /// original as the next validity period.
        /// </summary>
        protected override void OnItemAddedPerformed(DiscountItemViewModelBase item)
        {
            var itemExisting = (DiscountItemViewModelD)item;
            var dto = itemExisting.CreateDto();
            var itemClone = DiscountItemViewModelD.Create(dto);
            itemClone.IsInitialized();
            // The field changes on the clone are made inside the scope returned by
            // DelayChangeNotifications.
            using (itemClone.DelayChangeNotifications())
            {
                // must regenrate the id so the copy can be pointed to the UI
                itemClone.Id = Guid.Empty;
                // the missing data which should not overwrite the DTO
                itemClone.Sales30Days = itemExisting.Sales30Days;
                // These values are copied across directly; the existing comment above notes they
                // are not carried by the DTO.
                itemClone.Sales90Days = itemExisting.Sales90Days;
                itemClone.Sales180Days = itemExisting.Sales180Days;
                itemClone.ProductName = itemExisting.ProductName;
                itemClone.ProductPrice = itemExisting.ProductPrice;
                itemClone.ProductSap = itemExisting.ProductSap;
                // The copy starts the day after the original ends; for example, if the original
                // ends on day D, the copy runs from D+1 with no end date. If the original has no
                // end, the copy's start is null.
                itemClone.ValidFrom = itemExisting.ValidTo?.AddDays(1);
                itemClone.ValidTo = null;
                itemClone.DiscountViewModel = this;
                this.Items.Insert(this.Items.IndexOf(itemExisting) + 1, itemClone);
            }
        }

        /// <summary>
        /// When true, OnDistributorInstitutionViewModelsChanged returns without doing anything.
        /// </summary>
        public bool IsUpdating_DistributorInstitutionViewModels { get; set; }

        /// <summary>
        /// True when any row has a nonzero ExistujiciSnizenaCena that exceeds its ProductPrice.
        /// </summary>
        public bool Any_ExistujiciSnizenaCena => Items.Any((x) => x.ExistujiciSnizenaCena !=0m && x.ExistujiciSnizenaCena > x.ProductPrice);

        /// <summary>
        /// True when any row has a nonzero ExistujiciFinancniBonus.
        /// </summary>
        public bool Any_ExistujiciFinancniBonus => Items.Any((x) => x.ExistujiciFinancniBonus != 0m);
    }
}
