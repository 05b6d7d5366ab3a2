/*
 * A view model for a correction discount that is bound to a parent discount. FillViewModel loads
 * the parent and its sibling discounts, and it lists as choices only periods the siblings have not
 * already used. Choosing a Period copies its dates into ValidFrom and ValidTo and drops items
 * outside that range. It then starts two background loads: actual sales per item and sales volumes
 * per distributor institution code. Any item change recalculates Summary, and ApplyDeltaCommand
 * spreads Delta over the items in proportion to their G2N.
 */
using dalnetix.Client.Win.Base.UIControls;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.EnumerationTables;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.ET;
using Seltevan.Common.Utils;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reactive;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.Client.Win.Environments;

namespace Dalnetix.Client.Win.GrossToNet.Types.Q_FIN_BONUS_KOREKCE;

using Resources = dalnetix.Client.Win.SharedStrings.Resources;

public class DiscountViewModelQ : DiscountViewModelBase, IUniversalProfilesViewModel
{
    private decimal _deltaSet;
    private G2NDiscountDto _parent;
    private decimal _partialG2N;
    private decimal _paid;
    private PeriodDto _period;
    private string _evaluatedDiscountNames = "";
    private ObservableCollection<LinkItem> _evaluatedDiscounts;
    private List<PeriodDto> _periods;
    private ItemsChangeObservableCollection<DiscountItemViewModelBase> _items;
    public DiscountViewModelQ()
    {
        Summary = new SummaryViewModelQ();
        // k is Delta divided by the sum of G2N, so the corrections add up to Delta. For example,
        // Delta 30 with item G2N values 100 and 200 gives k = 0.1, so the corrections are 10 and
        // 20. When the sum is zero, k is 0 and every correction is set to 0, so there is no
        // division by zero.
        ApplyDeltaCommand = ReactiveCommand.Create(() =>
        {
            var sumG2N = Items.Sum(x => x.G2N);
            var k = sumG2N != 0
                ? _deltaSet / Items.Sum(x => x.G2N)
                : 0;

            foreach (var item in Items)
            {
                item.G2NKorekce = k * item.G2N;
            }
        });
    }


    public ReactiveCommand<Unit, Unit> ApplyDeltaCommand { get; private set; }

    /// <summary>
    /// The setter raises no notification; Items_ItemChanged raises "Delta" instead.
    /// </summary>
    public decimal Delta
    {
        get => _deltaSet;
        set => _deltaSet = value;
    }

    /// <summary>
    /// The list starts empty so SelectedParentsInstitutionCode can query it before the first load
    /// finishes.
    /// </summary>
    private List<DistributorCodeAndSalesDto> _parentsInstitutionCodes = new List<DistributorCodeAndSalesDto>();
    private ObservableCollection<CustomerCodeViewModel> _DistributorInstitutionViewModels = new ObservableCollection<CustomerCodeViewModel>();


    /// <summary>
    /// Sales per institution code are fetched in the background. The completion callback adds a
    /// zero-volume entry for each parent distributor institution the server did not return,
    /// matching on both code and distributor id. It then builds display text with the distributor
    /// name and the volume in N2 format, and sorts by volume descending, then by code. Without a
    /// Period nothing is loaded.
    /// </summary>
    protected virtual void ReloadVolumesForInstitutionCodes()
    {
        if (Period == null)
            return;

        List<DistributorCodeAndSalesDto> sales = null;
        RunAsync(() => sales = ServerProxy.Instance.GetActualSalesPerInsitutionCodeForDiscount(Parent, ValidFrom, ValidTo, false), () =>
        {
            if (Parent.DistributorInstitutions != null)
            foreach (var distrInst in Parent.DistributorInstitutions)
            {
                if (!sales.Any(x => x.DistributorCode == distrInst.DistributorInstitutionCode && x.DistributorId == distrInst.DistributorId))
                {
                    sales.Add(new DistributorCodeAndSalesDto() { DistributorCode = distrInst.DistributorInstitutionCode, DistributorId = distrInst.DistributorId.Value });
                }
            }
            foreach (var l in sales)
            {
                if (l.DistributorId.HasValue)
                    l.DisplayText = AbstractEnumerationTable<Distributors, DistributorDto>.ET[l.DistributorId.Value].Name + ": " + l.DistributorCode + " (" + l.Volume.ToString("N2") + "Kč )";
            }
            ParentsInstitutionCodes = sales.OrderByDescending(x => x.Volume).ThenBy(x => x.DistributorCode).ToList();
        });
    }

    /// <summary>
    /// Date is stored as DateTime.MinValue converted by ToUtcDate. ParentDiscount is null when no
    /// parent is set.
    /// </summary>
    public override G2NDiscountDto CreateDto()
    {
        var dto = base.CreateDto();
        dto.Date = DateTime.MinValue.ToUtcDate();
        dto.Paid = Paid;
        dto.ValidFrom = ValidFrom;
        dto.ValidTo = ValidTo;
        dto.ParentDiscount = Parent?.Id;
        dto.Period = Period;
        dto.DistributorNumber = DistributorNumber;
        return dto;
    }

    /// <summary>
    /// Validation returns the message of the first matching case. Parent, Period and
    /// DistributorNumber fail only when missing. Items fails when it is null or empty, or when
    /// every item has zero Amount, FinBonus and BonusAbsolut. Any other column returns an empty
    /// string, which means valid.
    /// </summary>
    public override string this[string columnName]
    {
        get
        {
            switch (columnName)
            {
                case nameof(Parent) when  Parent==null:
                    return Resources.Strings.g2n_Validation_Parent;
                case nameof(Period) when Period == null:
                    return Resources.Strings.g2n_Validation_Period;
                case nameof(DistributorNumber) when string.IsNullOrEmpty(DistributorNumber):
                    return Resources.Strings.g2n_Validation_DistributorNumber;

                case nameof(Items):
                    // at least one item must have Fin. Bonus non empty or Amount
                    if (Items == null || Items.Count == 0 || Items.All(i => i.Amount == 0 && i.FinBonus == 0 && i.BonusAbsolut == 0))
                        return "Alespoň jedna položka podmínky musí být vyplněna.";

                    break;
            }
            return string.Empty;
        }
    }


    /// <summary>
    /// Unlike most properties here, this one raises no change notification.
    /// </summary>
    public decimal PartialG2N
    {
        get => _partialG2N;
        set => _partialG2N = value;
    }

    public decimal Paid
    {
        get => _paid;
        set
        {
            if (_paid == value)
                return;

            _paid = value;
            RaisePropertyChanged(nameof(Paid));
        }
    }

    /// <summary>
    /// Assigning the same reference does nothing. A null period sets both dates to null, and a
    /// lifted comparison with null is false, so every item is kept. Otherwise an item is dropped
    /// when its own start is after the period end or its own end is before the period start. For
    /// example, with a period of 1–31 Jan, an item valid 1–28 Feb is removed. Open-ended items are
    /// always kept.
    /// </summary>
    public PeriodDto Period
    {
        get => _period;
        set
        {
            if (_period == value)
                return;

            _period = value;
            RaisePropertyChanged(nameof(Period));

            ValidFrom = Period?.DateFrom;
            ValidTo = Period?.DateTo;

            var newListItems = new ItemsChangeObservableCollection<DiscountItemViewModelBase>();
            foreach (var item in Items)
            {
                if (item.ValidFrom.HasValue && item.ValidFrom.Value > ValidTo)
                    continue;
                if (item.ValidTo.HasValue && item.ValidTo.Value < ValidFrom)
                    continue;

                newListItems.Add(item);
            }
            // Assigning a new collection goes through the Items setter, which subscribes
            // ItemChanged and recalculates Summary.
            Items = newListItems;

            // Both loads run asynchronously and read the new ValidFrom and ValidTo.
            LoadSales();
            ReloadVolumesForInstitutionCodes();
        }
    }

    public string EvaluatedDiscountNames
    {
        get => _evaluatedDiscountNames;
        set
        {
            _evaluatedDiscountNames = value;
            RaisePropertyChanged(nameof(EvaluatedDiscountNames));
        }
    }

    public ObservableCollection<LinkItem> EvaluatedDiscounts
    {
        get => _evaluatedDiscounts;
        set
        {
            _evaluatedDiscounts = value;
            RaisePropertyChanged(nameof(EvaluatedDiscounts));
        }
    }

    /// <summary>
    /// SelectedParentsInstitutionCode is derived from this list, so it is re-notified here to
    /// rebind the selection.
    /// </summary>
    public List<DistributorCodeAndSalesDto> ParentsInstitutionCodes
    {
        get => _parentsInstitutionCodes;
        set
        {
            _parentsInstitutionCodes = value;
            UiRaisePropertyChanged(nameof(ParentsInstitutionCodes));
            UiRaisePropertyChanged(nameof(SelectedParentsInstitutionCode));
        }
    }


    /// <summary>
    /// Only the start date triggers RunCriticalPathValidation; ValidTo does not.
    /// </summary>
    public override DateTime? ValidFrom
    {
        get => base.ValidFrom;
        set
        {
            if (ValidFrom == value)
                return;

            base.ValidFrom = value;
            RaisePropertyChanged(nameof(ValidFrom));
            RunCriticalPathValidation();
        }
    }
    public override DateTime? ValidTo
    {
        get => base.ValidTo;
        set
        {
            if (ValidTo == value)
                return;

            base.ValidTo = value;
            RaisePropertyChanged(nameof(ValidTo));
        }
    }

    /// <summary>
    /// The EvaluatedDiscounts list is replaced by a single link to the parent. The link shows its
    /// name, its state and its dates as dd.MM.yy, keyed by the parent Id. FillViewModel may later
    /// overwrite it with the DTO's own list.
    /// </summary>
    public G2NDiscountDto Parent
    {
        get => _parent;
        set
        {
            if (_parent == value)
                return;

            _parent = value;
            RaisePropertyChanged(nameof(Parent));
            EvaluatedDiscounts = new ObservableCollection<LinkItem>(
                new[] { new LinkItem($"{Parent.Name}, {Parent.State.Name} ({Parent.ValidFrom?.ToString("dd.MM.yy")}-{Parent.ValidTo?.ToString("dd.MM.yy")})", Parent.Id.ToString()) });
        }
    }

    public override void FillViewModel(G2NDiscountDto discountDto)
    {
        // Result blocks the calling thread until the detail is populated.
        discountDto = ServerProxy.Instance.PopulateDetail(discountDto).Result;
        base.FillViewModel(discountDto);

        ValidFrom = discountDto.ValidFrom;
        ValidTo = discountDto.ValidTo;
        Paid = discountDto.Paid;
        DistributorNumber = discountDto.DistributorNumber;

        if (discountDto.ParentDiscount != null)
        {
            Parent = ServerProxy.Instance.GetDetail(discountDto.ParentDiscount.Value, true);
            // Siblings are the parent's other children, excluding this discount and any in the
            // G2N_DISCARDED state. They drive the period filter below.
            this.Siblings = ServerProxy.Instance.GetChildren(Parent.Id).Where(x => x.Id != this.Id && x.State.Key != "G2N_DISCARDED").ToList();
            RaisePropertyChanged(nameof(Siblings));
            Summary.Recalculate(_items, _parent);

            // For a new discount, items are copied from the parent in the background.
            // OriginalFinBonus can only be filled once they arrive, so it is done in the
            // completion callback. For an existing discount it is done directly below.
            if (discountDto.Id == Guid.Empty)
            {
                RunAsync(() => GetItems(Parent), () =>
                {
                    FillOriginalFinBonus();
                    RaisePropertyChanged(nameof(Items));
                });
                Name = Parent.Name;
            }

            HandleParentsDistInst();

            if (Parent.Frequency != null)
            {
                // A period qualifies when it has the parent frequency's type (the key without its
                // G2N_FREQ_ prefix), overlaps the parent's validity, has already ended, and is not
                // used by a sibling. For example, for a parent valid all year and a monthly
                // frequency, a June period is excluded until 30 June has passed.
                Periods = AbstractEnumerationTable<Periods, PeriodDto>
                            .ET
                            .FindByTypeKey(Parent.Frequency.Key.Replace("G2N_FREQ_", ""))
                            .Where(x => x.DateFrom <= Parent.ValidTo && x.DateTo >= Parent.ValidFrom && x.DateTo <= DateTime.Today)
                            .Where(x => !Siblings.Any(sib => sib.Period?.Id == x.Id))
                            .OrderBy(x => x.DateFrom)
                            .ToList();
            }

            if (discountDto.Id != Guid.Empty)
                FillOriginalFinBonus();
        }
        CanViewCogs = SecurityService.IsUserInRole("WinClient.GrossToNet.ViewCostPrice");
        RaisePropertyChanged(nameof(CanViewCogs));
        // The backing field is set directly, bypassing the Period setter. The loaded items are
        // therefore not trimmed, no sales reload starts from here, and no Period notification is
        // raised.
        _period = discountDto.Period;

        FillProfiles(discountDto);

        if (discountDto.EvaluatedDiscounts != null)
        {
            // These entries replace the single parent link created by the Parent setter.
            EvaluatedDiscounts = new ObservableCollection<LinkItem>(
                discountDto.EvaluatedDiscounts.Select(x => new LinkItem(x.Value, x.Key.ToString())));
            EvaluatedDiscountNames = String.Join(", ", discountDto.EvaluatedDiscounts?.Select(x => x.Value) ?? Array.Empty<string>());
        }
        ReloadVolumesForInstitutionCodes();
        Summary.Recalculate(_items, _parent);
    }

    /// <summary>
    /// For each parent item that AreDateRangesIntersecting selects against this discount's
    /// ValidFrom and ValidTo, the first item with the same product is chosen. Where the parent item
    /// has a bound, the item's bound must equal it. The parent's FinancialBonus is copied into that
    /// item's OriginalFinBonus, and parent items with no match are ignored.
    /// </summary>
    private void FillOriginalFinBonus()
    {
        foreach (var parentItem in Parent.Items.AreDateRangesIntersecting(x => x.ValidFrom, x => x.ValidTo, ValidFrom, ValidTo))
        {
            var diff = Items.FirstOrDefault(x => x.ProductId == parentItem.Product.Id
                                                 && (!parentItem.ValidFrom.HasValue || x.ValidFrom == parentItem.ValidFrom)
                                                 && (!parentItem.ValidTo.HasValue || x.ValidTo == parentItem.ValidTo));
            if (diff != null)
                diff.OriginalFinBonus = parentItem.FinancialBonus;
        }
    }

    protected virtual void HandleParentsDistInst()
    {
        // The collection is cleared and refilled in place, so bindings to the existing instance
        // see the changes.
        DistributorInstitutionViewModels.Clear();
        if (Parent.DistributorInstitutions != null)
        {
            foreach (var distrInst in Parent.DistributorInstitutions)
            {
                DistributorInstitutionViewModels.Add(new CustomerCodeViewModel(distrInst, Date));
            }
        }
    }

    /// <summary>
    /// The busy message and busy state are set on the background side and reset only in the
    /// completion callback. An item matches a sales row by product, and each bound the item has
    /// must equal the row's. On a match, both Sales and Amount get the sold quantity and
    /// LoweredPrice gets the row price. Without a match, both quantities become 0 and LoweredPrice
    /// falls back to ProductPrice. The casts rely on GetItem producing DiscountItemViewModelQ
    /// instances.
    /// </summary>
    internal virtual void LoadSales()
    {
        if (Period == null)
            return;

        List<ProductWithPriceAndSalesDto> sales = null;
        RunAsync(() =>
        {
            this.BusyMessage = SharedStringsHelper.Text("G2N_RecalcRunning", "Probíhá přepočet dat...");

            this.SetBusy();
            sales = ServerProxy.Instance.GetActualSales(Parent.Id, ValidFrom, ValidTo);
        }, () =>
        {
            foreach (var item in Items)
            {
                var row = sales.FirstOrDefault(x => x.ProductId == item.ProductId
                                                    && (!item.ValidFrom.HasValue || item.ValidFrom == x.ValidFrom)
                                                    && (!item.ValidTo.HasValue || item.ValidTo == x.ValidTo));
                if (row != null)
                {
                    ((DiscountItemViewModelQ)item).Sales = row.Sales;
                    ((DiscountItemViewModelQ)item).Amount = row.Sales;
                    ((DiscountItemViewModelQ)item).LoweredPrice = row.Price;
                }
                else
                {
                    ((DiscountItemViewModelQ)item).Amount = 0;
                    ((DiscountItemViewModelQ)item).Sales = 0;
                    ((DiscountItemViewModelQ)item).LoweredPrice = ((DiscountItemViewModelQ)item).ProductPrice;
                }
            }

            UiRaisePropertyChanged(nameof(Items));

            this.BusyMessage = "";
            this.SetIdle();
        }
);
    }

    protected override IEnumerable<string> ValidatedColums
    {
        // Union merges these three columns into the base list and drops duplicates.
        get { return base.ValidatedColums.Union(new[] { nameof(Parent), nameof(Period), nameof(DistributorNumber) }); }
    }

    /// <summary>
    /// The selection is looked up from DistributorNumber. The setter ignores null, so clearing the
    /// selection keeps the current number.
    /// </summary>
    public virtual DistributorCodeAndSalesDto SelectedParentsInstitutionCode
    {
        get
        {
            return ParentsInstitutionCodes.FirstOrDefault(x => x.DistributorCode == this.DistributorNumber);
        }
        set
        {
            if (value != null)
                DistributorNumber = value.DistributorCode;
        }
    }

    /// <summary>
    /// Only DistributorNumber itself is notified, not SelectedParentsInstitutionCode.
    /// </summary>
    public override string DistributorNumber { get => base.DistributorNumber; set { base.DistributorNumber = value; UiRaisePropertyChanged(nameof(DistributorNumber)); } }
    public List<G2NDiscountDto> Siblings { get; private set; }

    public List<PeriodDto> Periods
    {
        get { return _periods; }
        set
        {
            _periods = value;
            UiRaisePropertyChanged(nameof(Periods));
            UiRaisePropertyChanged(nameof(AnyPeriods));
        }
    }

    public bool AnyPeriods
    {
        // This is false for a null or empty list; the Periods setter re-notifies it.
        get { return _periods != null && _periods.Count > 0; }
    }

    public override ItemsChangeObservableCollection<DiscountItemViewModelBase> Items
    {
        get { return _items; }
        set
        {
            // The same instance is ignored, which prevents subscribing the handler twice to one
            // collection.
            if (ReferenceEquals(_items, value))
                return;
            _items = value;
            _items.ItemChanged += Items_ItemChanged;
            RaisePropertyChanged(nameof(Items));

            Summary.Recalculate(_items, _parent);
        }
    }

    /// <summary>
    /// Any change to any item property recalculates Summary and notifies Delta.
    /// </summary>
    private void Items_ItemChanged(object sender, PropertyChangedEventArgs e)
    {
        Summary.Recalculate(_items, _parent);
        RaisePropertyChanged("Delta");
    }

    /// <summary>
    /// The handler is detached and the items cleared before the base teardown runs.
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

    /// <summary>
    /// Every item view model is created read-only. For a new discount (Id is Guid.Empty), items
    /// with zero FinancialBonus are skipped and each copied item's Id is reset to Guid.Empty. The
    /// result passes through Sort and is assigned through the Items setter.
    /// </summary>
    public override void GetItems(G2NDiscountDto obj)
    {
        var itemsTo = new ItemsChangeObservableCollection<DiscountItemViewModelBase>();
        if (obj.Items != null)
        {
            foreach (var item in obj.Items)
            {
                if (Id == Guid.Empty && item.FinancialBonus == 0)
                    continue;

                var itemVm = GetItem(item);
                if (Id == Guid.Empty)
                    itemVm.Id = Guid.Empty;
                itemVm.IsEditable = false;
                itemsTo.Add(itemVm);
            }
        }
        Items = Sort(itemsTo);
    }

    internal override DiscountItemViewModelBase GetItem(G2NDiscountItemDto itemDto)
    {
        // Each item gets the view model's IsSuperUser value at creation time.
        var itemVm = DiscountItemViewModelQ.Create(itemDto);
        itemVm.IsSuperUser = IsSuperUser;
        return itemVm;
    }

    public ObservableCollection<CustomerCodeViewModel> DistributorInstitutionViewModels
    {
        get => _DistributorInstitutionViewModels;
        set
        {
            this._DistributorInstitutionViewModels = value;
            RaisePropertyChanged(nameof(DistributorInstitutionViewModels));
        }
    }
}
