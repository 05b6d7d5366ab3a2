/*
 * Discount view models whose items come from a parent discount and are priced from actual sales
 * over the discount's date range. The constructor reads the primary and secondary chain lists
 * once, and HandleParentsDistInst uses them to preselect a chain from the parent's institutions.
 * GetItems builds read-only items, and LoadSalesInternal fetches sales and writes amounts, lowered
 * prices and a default bonus from the parent's boundary tiers into them. Sort places items with an
 * amount first. The derived type loads its own detail and parent in FillViewModel, then runs
 * items, institutions, sales, profiles and summary in that order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using dalnetix.Client.Win.Base.UIControls;
using Dalnetix.Client.Win.GrossToNet.Helpers;
using Dalnetix.Client.Win.GrossToNet.Types.Q_FIN_BONUS_KOREKCE;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.Core.Dto;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Contract.Dto;
using Seltevan.Common.Utils;

namespace Dalnetix.Client.Win.GrossToNet.Types
{
    public class DiscountViewModelGLENSKN_RET_VYHOD : DiscountViewModelQ
    {
        public DiscountViewModelGLENSKN_RET_VYHOD()
        {
            // The chain lists come from the locally registered IG2NLocal service and serve only to
            // match the parent's first distributor institution to a chain.
            G2NLocal = Locator.Get<IG2NLocal>("G2NLocal");
            Chains = G2NLocal.ListChains();
            Chains2 = G2NLocal.ListSecondaryChain();
            DistributorsWithCheckbox = new DistributorWithCheckboxCollection();
        }

        /// <summary>
        /// The parent's institutions are copied into a new observable collection, and the first
        /// entry's DynFieldValue picks the chain: primary chains are checked first, then secondary
        /// ones, and a value in neither leaves both selections unchanged.
        /// </summary>
        protected override void HandleParentsDistInst()
        {
            if (Parent.DistributorInstitutions != null)
            {
                DistributorInstitutions = new ObservableCollection<G2NDiscountDistribInstDto>(Parent.DistributorInstitutions);
                var DistributorInst = Parent.DistributorInstitutions.FirstOrDefault();
                if (DistributorInst != null && Chains.Contains(DistributorInst.DynFieldValue))
                 SelectedChain = DistributorInst.DynFieldValue;
                else if (DistributorInst != null && Chains2.Contains(DistributorInst.DynFieldValue))
                    SelectedChain2 = DistributorInst.DynFieldValue;
            }
            // This runs even when the parent has no institutions, so in that case the checkbox
            // collection is loaded with null.
            DistributorsWithCheckbox.Load(Parent.DistributorInstitutions);
        }

        public override void GetItems(G2NDiscountDto obj)
        {
            var items = new ItemsChangeObservableCollection<DiscountItemViewModelBase>();
            if (obj.Items != null)
                foreach (G2NDiscountItemDto itemDto in obj.Items)
                {
                    // For a new discount (empty Id), an item with zero financial bonus is skipped
                    // only when the source has an empty Boundaries list; a null Boundaries gives
                    // null == 0, which is false, so such items are kept.
                    if(Id == Guid.Empty)
                        if (itemDto.FinancialBonus == 0)
                            if (obj.Boundaries?.Count == 0)
                                continue;

                    DiscountItemViewModelBase item = GetItem(itemDto);
                    if (Id == Guid.Empty)
                        item.Id = Guid.Empty; // v pripade, ze vychazime z predesleho slevoveho, nebo nekde hluboko v Remove doslo k zachreni hodnoty id (convert)

                    // Every loaded item is read-only, whatever GetItem set.
                    item.IsEditable = false;
                    items.Add(item);
                }
            Items = Sort(items);
        }

        internal override void LoadSales()
        {
            // Without a period nothing is fetched, and the items keep their current sales values.
            if (Period == null) return;
            LoadSalesInternal();
        }

        protected void LoadSalesInternal()
        {
            List<ProductWithPriceAndSalesDto> sales = null;

            // RunAsync gets two delegates: the first shows the busy message and fetches sales for
            // the parent and date range, and the second reads the list stored in the shared local
            // and applies it to the items.
            RunAsync(() =>
            {
                BusyMessage =
                    SharedStringsHelper.Text("G2N_RecalcRunning", "Probíhá přepočet dat...");
                SetBusy();

                sales = ServerProxy.Instance.GetActualSales(Parent.Id, ValidFrom, ValidTo);
            }, () =>
                {
                    decimal? defaultDiscount = null;
                    // A default bonus comes from the parent's boundary tiers only when tiers
                    // exist, and the tier with the highest MinAmount not above the sales total
                    // wins. E.g. tiers 0 → 2 and 10000 → 5 with 40 units at 300 (total 12000) give
                    // 5; if no tier qualifies, FirstOrDefault returns the default of the Bonus
                    // type.
                    if (Parent.Boundaries?.Count > 0)
                    {
                        var salesTotal = sales.Sum(x => (decimal)x.Sales * x.Price);
                        defaultDiscount = Parent.Boundaries.Where(b => b.MinAmount <= salesTotal).OrderByDescending(b => b.MinAmount)
                            .Select(b => b.Bonus).FirstOrDefault();
                    }

                    // Each item must be a DiscountItemViewModelQ, or the loop's cast throws.
                    foreach (DiscountItemViewModelQ item in Items)
                    {
                        // A sale matches on product, and on each item date only when that date is
                        // set; a null item date matches any sale date, and the first match is
                        // used.
                        var sale = sales.FirstOrDefault(x => x.ProductId == item.ProductId
                                                             && (item.ValidFrom != null ? item.ValidFrom == x.ValidFrom : true)
                                                             && (item.ValidTo != null ? item.ValidTo == x.ValidTo : true));
                        if (sale != null)
                        {
                            item.Sales = (decimal)sale.Sales;
                            item.Amount = sale.Sales;
                            item.LoweredPrice = sale.Price;
                            // Only items with sales above zero take the default bonus. FinBonus is
                            // overwritten only for items with an empty Id, so existing items keep
                            // theirs, while OriginalFinBonus is always refreshed.
                            if (defaultDiscount.HasValue && sale.Sales > 0)
                            {
                                if (item.Id == Guid.Empty)
                                    item.FinBonus = defaultDiscount.Value;

                                item.OriginalFinBonus = defaultDiscount.Value;
                            }
                        }
                        else
                        {
                            // With no matching sale the item is zeroed and falls back to its
                            // product price; FinBonus is reset only when a default bonus was
                            // found.
                            item.Amount = 0;
                            item.Sales = 0;
                            item.LoweredPrice = item.ProductPrice;
                            if (defaultDiscount.HasValue)
                                item.FinBonus = 0;
                        }
                    }
                
                    UiRaisePropertyChanged(nameof(Items));

                    BusyMessage = "";
                    SetIdle();
                });
        }

        protected override ItemsChangeObservableCollection<DiscountItemViewModelBase> Sort(ItemsChangeObservableCollection<DiscountItemViewModelBase> items)
        {
            var ordered = new ItemsChangeObservableCollection<DiscountItemViewModelBase>();
            // OrderByDescending on a bool puts true first, so items with an Amount above zero come
            // before the rest, and each group is ordered by product name; e.g. B(5), A(0), C(2)
            // becomes B, C, A.
            foreach (var item in items.OrderByDescending(i => i.Amount > 0).ThenBy(i => i.ProductName))
            {
                ordered.Add(item);
            }

            return ordered;
        }

        protected override IEnumerable<string> ValidatedColums => new[]
        {
            nameof(Parent),
            nameof(Period),
            nameof(Items)
        };
    }

    /// <summary>
    /// Variant that fills itself from the server detail, loads sales even without a period and
    /// validates only Parent.
    /// </summary>
    public class DiscountViewModelGLENSKP_SIERB_VYHOD : DiscountViewModelGLENSKN_RET_VYHOD
    {
        public DiscountViewModelGLENSKP_SIERB_VYHOD(): base()
        {
        }

        public override void FillViewModel(G2NDiscountDto discountDto)
        {
            // .Result blocks the calling thread until the detail is populated, and the populated
            // DTO replaces the argument for the rest of the method.
            discountDto = ServerProxy.Instance.PopulateDetail(discountDto).Result;
            // Owner org units are joined with commas; without them, UserOrgUnits keeps its
            // previous value.
            if (discountDto.OwnerOrgUnits != null)
                UserOrgUnits = string.Join(",", discountDto.OwnerOrgUnits.ToArray());
            Id = discountDto.Id;
            // The header-edit flag and the template are written to their fields rather than
            // through the properties, so no property setter logic runs for them.
            _editHeader = false;
            TypeId = discountDto.Type.Id;
            TypeKey = discountDto.Type.Key;
            StateId = discountDto.State.Id;
            StateName = discountDto.State.Name;
            TypeName = discountDto.Type.Name;
            User = discountDto.Owner;
            Date = discountDto.Date;
            Number = discountDto.Number;
            ApplianceDate = discountDto.ApplianceDate;
            DontDeleteMissingItems = discountDto.DontDeleteMissingItems;
            EndAllIntersectionsOnAction = discountDto.EndAllIntersectionsOnAction;
            _selectedTemplate = discountDto.Template;
            Bonus = discountDto.Bonus;
            Note = discountDto.Note;
            DistributorNumber = discountDto.DistributorNumber;
            Name = discountDto.Name;
            RequestedFrom = discountDto.RequestedFrom;
            RequestedTo = discountDto.RequestedTo;
            DisableCreatingTo = discountDto.DisableCreatingTO;
            IsViewHistoryUser = SecurityService.IsUserInRole("WinClient.GrossToNet.ViewHistory");
            RaisePropertyChanged("IsViewHistoryUser");
            ValidFrom = discountDto.ValidFrom;
            ValidTo = discountDto.ValidTo;
            Paid = discountDto.Paid;
            DistributorNumber = discountDto.DistributorNumber;
            // Id was set above, so GetItems can recognise a new discount by its empty Id and apply
            // its filtering and Id reset. Without a parent discount, Parent, the items and the
            // institutions are not reloaded here.
            if (discountDto.ParentDiscount.HasValue)
            {
                Parent = ServerProxy.Instance.GetDetail(discountDto.ParentDiscount.Value, false, true, false);
                // A new discount takes its dates, name and items from the parent, while a saved
                // one builds its items from its own DTO.
                if (discountDto.Id == Guid.Empty)
                {
                    //pro novy slevovy - nacitaj Polozky z parenta
                    ValidFrom = Parent.ValidFrom;
                    ValidTo = Parent.ValidTo;
                    Name = Parent.Name;
                    GetItems(Parent);
                    RaisePropertyChanged("Items");
                }
                else //pro slevovy v Ulozenem stavu
                {
                    GetItems(discountDto);
                    RaisePropertyChanged("Items");
                }

                HandleParentsDistInst();
            }

            // Items are loaded above, so sales and summary here run on the replaced item list.
            LoadSales();
            FillProfiles(discountDto);
            Summary.Recalculate(Items, Parent);
        }

        internal override void LoadSales()
        {
            // Unlike the base, sales load even when Period is null.
            LoadSalesInternal();
        }

        protected override IEnumerable<string> ValidatedColums => new[]
        {
            nameof(Parent)
        };
    }
}
