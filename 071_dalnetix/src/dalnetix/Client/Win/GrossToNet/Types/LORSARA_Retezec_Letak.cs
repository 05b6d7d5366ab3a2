/*
 * Defines a discount view model, a summary that totals its items, and an item type that maps to
 * and from the item dto. Filling the discount from a dto loads base data, checks two user roles,
 * loads profiles and then runs critical-path validation. That validation keeps the selected
 * template in the template list and may request template items. Any item change makes the summary
 * recompute its totals under a lock through RunAsync, and Refresh announces the new values. Adding
 * an item inserts a follow-on copy right after it, valid from the day after the original ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.Client.Win.GrossToNet.Types.G_SELLIN_BEZ_PODM;
using dalnetix.Client.Win.Base.UIControls;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using Dalnetix.Product.Service.Contract.Dto;

namespace Dalnetix.Client.Win.GrossToNet.Types
{
    /// <summary>
    /// Discount view model that creates its own summary and item types and turns on intersection
    /// checks.
    /// </summary>
    public class DiscountViewModelLORSARA_Retezec_Letak : DiscountViewModelG
    {
        /// <summary>Set while the view model is filled from the dto (see FillViewModel).</summary>
        protected bool Initializing { get; set; }

        public DiscountViewModelLORSARA_Retezec_Letak()
        {
            Summary = new SummaryViewModelLORSARA_Retezec_Letak();
            CheckIntersections = true;
        }

        public override void FillViewModel(G2NDiscountDto discountDto)
        {
            // Initializing stays true through the base fill and profile loading and is cleared
            // just before validation, so validation sees the fully filled model.
            Initializing = true;
            base.FillViewModel(discountDto);
            // Role checks run after the base fill. The notifications that follow let bound
            // controls re-read the permission-driven properties.
            CanChangeOwner = SecurityService.IsUserInRole("WinClient.GrossToNet.ChangeOwner");
            RaisePropertyChanged("CanChangeOwner");
            RaisePropertyChanged("ShowOwnerLabel");
            CanViewCogs = SecurityService.IsUserInRole("WinClient.GrossToNet.ViewCostPrice");
            RaisePropertyChanged("CanViewCogs");
            RaisePropertyChanged("Any_MtpPrice");
            FillProfiles(discountDto);
            Initializing = false;
            RunCriticalPathValidation();
        }

        /// <summary>
        /// Returns the base dto unchanged; this type adds no fields of its own.
        /// </summary>
        public override G2NDiscountDto CreateDto()
        {
            G2NDiscountDto dto = base.CreateDto();

            return dto;
        }

        public override bool EditHeader
        {
            get
            {
                return base.EditHeader;
            }
            set
            {
                // Every assignment of false requests template items before the base stores the
                // value, even when the header was already out of edit mode.
                if (value == false)
                {
                    GetTemplateItemsAsync();
                }
                base.EditHeader = value;
            }
        }

        public override bool ShowActualConditionsButton
        {
            get { return true; }
        }

        protected override string ValidateCriticalPath()
        {
            var result = new StringBuilder();

            var templates = GetTemplates();
            // If the selected template is no longer offered, it is added back so the selection can
            // still be shown, and an error line is recorded.
            if (_selectedTemplate != null && ! templates.Any(t => t.Id == _selectedTemplate.Id))
            {
                templates.Add(_selectedTemplate);
                result.AppendLine(dalnetix.Client.Win.SharedStrings.Resources.Strings.errG2NTemplateNotAvailable);
            }
            Templates = templates;

            // A dto is built only to inspect its state. Template items are requested when a
            // template and at least one distributor institution exist, both dates differ from
            // default(DateTime), and the discount Id is not Guid.Empty.
            var dto = CreateDto();
            if (dto.Template != null && dto.DistributorInstitutions.Count > 0)
            {
                if (ValidFrom != default(DateTime) && ValidTo != default(DateTime) && dto.Id != Guid.Empty)
                {
                    GetTemplateItemsAsync();
                }
            }

            // Returns null when no error was recorded, otherwise the collected lines.
            return result.Length > 0 ? result.ToString() : null;
        }

        internal override DiscountItemViewModelBase GetItem(G2NDiscountItemDto itemDto)
        {
            // New items take the discount's super-user and editable flags, so they match the
            // current permissions.
            var model = DiscountItemViewModelLORSARA_Retezec_Letak.Create(itemDto);
            model.IsSuperUser = IsSuperUser;
            model.IsEditable = IsEditable;
            return model;
        }

        private ItemsChangeObservableCollection<DiscountItemViewModelBase> _items;
        public override ItemsChangeObservableCollection<DiscountItemViewModelBase> Items
        {
            get { return _items; }
            set
            {
                // Returning on the same reference stops the handler from being attached twice to
                // one collection.
                if (_items == value)
                {
                    return;
                }

                _items = value;
                // Subscribing here means item edits later flow into Items_ItemChanged, and the
                // summary is recalculated right away for the new collection.
                _items.ItemChanged += Items_ItemChanged;
                RaisePropertyChanged("Any_MtpPrice");
                RaisePropertyChanged("Items");
                Summary.Recalculate(_items);
            }
        }

        private void Items_ItemChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any property change on any item recomputes every summary total from the whole
            // collection.
            Summary.Recalculate(_items);
        }

        public override void UninitializeData()
        {
            if (_items != null)
            {
                // The handler is detached before clearing, so the cleared items no longer feed the
                // summary.
                _items.ItemChanged -= Items_ItemChanged;
                ((System.Collections.ObjectModel.Collection<Dalnetix.Client.Win.GrossToNet.ViewModels.DiscountItemViewModelBase>)_items).Clear();
            }

            base.UninitializeData();
        }

        protected override void OnItemAddedPerformed(DiscountItemViewModelBase item)
        {
            // The cast throws for items of any other type. The copy is built by a dto round trip,
            // and the product name, price and SAP are then set from the source item.
            var dscItemModel = (DiscountItemViewModelLORSARA_Retezec_Letak) item;
            var o = DiscountItemViewModelLORSARA_Retezec_Letak.Create(dscItemModel.CreateDto());
            o.ProductName = dscItemModel.ProductName;
            o.ProductPrice = dscItemModel.ProductPrice;
            o.ProductSap = dscItemModel.ProductSap;
            // The copy starts the day after the source ends. For example, a source ending on the
            // 10th gives a copy starting on the 11th, and a source with no end gives a copy with
            // no start.
            o.ValidFrom = dscItemModel.ValidTo.HasValue ? dscItemModel.ValidTo.Value.AddDays(1) : (DateTime?)null;
            o.ValidTo = null;
            // Guid.Empty gives the copy no identity of its own, separate from the source.
            o.Id = Guid.Empty;
            // Inserts directly after the source item. If the source is not in Items, IndexOf gives
            // -1 and the copy goes to index 0.
            Items.Insert(Items.IndexOf(dscItemModel) + 1, o);
        }

        public override IEnumerable<G2NTemplateDto> Templates
        {
            get
            {
                return base.Templates;
            }
            set
            {
                // Assigning the same reference does nothing, so there is no notification and no
                // auto-selection.
                if (base.Templates == value)
                {
                    return;
                }
                base.Templates = value;
                RaisePropertyChanged("Templates");

                // When nothing is selected yet, the first template is chosen. An empty list leaves
                // the selection null.
                if (SelectedTemplate == null && Templates.Count() > 0)
                {
                    SelectedTemplate = Templates.First();
                }
            }
        }

        protected override IEnumerable<string> ValidatedColums
        {
            get
            {
                // Property names this discount type hands to the base validation.
                return new List<string>
                           {
                               "SelectedTemplate",
                               "ValidFrom",
                               "ValidTo",
								 "Name",
								"DistributorsWithCheckbox",
                               "SelectedChain"
                           };
            }
        }
    }

    /// <summary>
    /// Totals over the discount items that have a positive financial bonus.
    /// </summary>
    public class SummaryViewModelLORSARA_Retezec_Letak : SummaryViewModelBase
    {
        public List<SalesViewModel> SalesByDistributors { get; set; }

        public decimal MinulyGross { get; set; }
        public decimal AktualniGross { get; set; }

        public decimal MinulyG2N { get; set; }
        public decimal AktualniG2N { get; set; }

        public decimal AktualniNet { get; set; }

        public decimal CelkovyFBPerc { get; set; }

        /// <summary>
        /// Raises change notifications for all six totals at once, after a recalculation has set
        /// them without notifying.
        /// </summary>
        public void Refresh()
        {
            RaisePropertyChanged("MinulyGross");
            RaisePropertyChanged("AktualniGross");
            RaisePropertyChanged("MinulyG2N");
            RaisePropertyChanged("AktualniG2N");
            RaisePropertyChanged("AktualniNet");
            RaisePropertyChanged("CelkovyFBPerc");
        }

        /// <summary>
        /// Makes concurrent recalculations run one at a time, so each pass writes a complete set of
        /// totals.
        /// </summary>
        private object locker = new object();

        /// <summary>
        /// Only items with FinBonus &gt; 0 are counted, and the cast throws for items of other
        /// types. CelkovyFBPerc is total G2N divided by total NovyGross. For example, 150 / 1000
        /// gives 0.15, and a zero gross total gives 0 rather than a division by zero.
        /// </summary>
        public override void Recalculate(ItemsChangeObservableCollection<DiscountItemViewModelBase> items)
        {
            RunAsync(() => {
                             lock (locker)
                             {
                                 MinulyGross =
                                     items.Cast<DiscountItemViewModelLORSARA_Retezec_Letak>().Where(x => x.FinBonus > 0).Sum(i => i.GrossPreviousYear);
                                 AktualniGross =
                                     items.Cast<DiscountItemViewModelLORSARA_Retezec_Letak>().Where(x => x.FinBonus > 0).Sum(i => i.NovyGross);
                                 MinulyG2N =
                                     items.Cast<DiscountItemViewModelLORSARA_Retezec_Letak>().Where(x => x.FinBonus > 0).Sum(i => i.G2N_PreviousYear);
                                 AktualniG2N =
                                     items.Cast<DiscountItemViewModelLORSARA_Retezec_Letak>().Where(x => x.FinBonus > 0).Sum(i => i.G2N);
                                 AktualniNet =
                                     items.Cast<DiscountItemViewModelLORSARA_Retezec_Letak>().Where(x => x.FinBonus > 0).Sum(i => i.NovyNet);
                                 CelkovyFBPerc =
                                      items.Cast<DiscountItemViewModelLORSARA_Retezec_Letak>().Where(x => x.FinBonus > 0).Sum(i => i.NovyGross) == 0 ? 0 :
                                      items.Cast<DiscountItemViewModelLORSARA_Retezec_Letak>().Where(x => x.FinBonus > 0).Sum(i => i.G2N) /
                                      items.Cast<DiscountItemViewModelLORSARA_Retezec_Letak>().Where(x => x.FinBonus > 0).Sum(i => i.NovyGross);

                             }
                         }
            ,
            Refresh);
            
        }
    }

    /// <summary>
    /// Item variant that writes its own dto and has its own factory.
    /// </summary>
    public class DiscountItemViewModelGLENB_ZC_Letak : DiscountItemViewModelLORSARA_Retezec_Letak
    {
        public override G2NDiscountItemDto CreateDto()
        {
            // Dto fields are taken straight from the item's properties.
            G2NDiscountItemDto dto = new G2NDiscountItemDto()
            {
                Id = Id,
                Product = new ProductDto(ProductId),
                FinancialBonus = FinBonus,
                LoweredPrice = LoweredPrice,
                Sales = Sales,
                SalesPreviousYear = SalesPreviousYear,
                SalesAveragePrice = LoweredPrice,
                Gross = Gross,
                GrossPreviousYear = GrossPreviousYear,
                BonusAbsolut = BonusAbsolut,
                CostPrice = CostPrice,
                MtpPrice = MtpPrice,
                EstimatedAmount = EstimatedAmount
            };

            // Dates are converted with ToUtcDate only when set. A missing date leaves that dto
            // field at its initial value.
            if (ValidFrom.HasValue)
            {
                dto.ValidFrom = ValidFrom.Value.ToUtcDate();
            }

            if (ValidTo.HasValue)
            {
                dto.ValidTo = ValidTo.Value.ToUtcDate();
            }

            return dto;
        }

        /// <summary>
        /// Declared with new, so this hides the base Create. Calls made through the base type still
        /// build the base item. obj.Product must not be null, because its fields are read directly,
        /// and the dates are copied without conversion.
        /// </summary>
        public new static DiscountItemViewModelGLENB_ZC_Letak Create(G2NDiscountItemDto obj)
        {
            DiscountItemViewModelGLENB_ZC_Letak model = new DiscountItemViewModelGLENB_ZC_Letak
            {
                Id = obj.Id,
                ProductSap = obj.Product.Sap,
                ProductSUKL = obj.Product.Sukl,
                ProductName = obj.Product.Name,
                ProductPrice = obj.CenaVyrobce,
                ProductId = obj.Product.Id,
                Sales = obj.Sales,
                SalesPreviousYear = obj.SalesPreviousYear,
                GrossPreviousYear = obj.GrossPreviousYear,
                LoweredPrice = obj.LoweredPrice,
                Gross = obj.Gross,
                FinBonus = obj.FinancialBonus,
                ValidFrom = obj.ValidFrom,
                ValidTo = obj.ValidTo,
                BonusAbsolut = obj.BonusAbsolut,
                CostPrice = obj.CostPrice,
                MtpPrice = obj.MtpPrice,
                EstimatedAmount = obj.EstimatedAmount
            };
            return model;
        }
    }
}
