/*
 * Variants of the gross-to-net discount view model, plus one discount item view model, each
 * changing how a discount DTO is loaded into editable state by FillViewModel and written back by
 * CreateDto. Each override calls the base method first and then adjusts dates, distributor lists,
 * chain or template selection on top of the base result. Changes to the chain, to checked
 * distributors or to ValidFrom trigger RunCriticalPathValidation in the variants that wire them
 * up. The string indexer returns per-column errors for the columns named in ValidatedColums. The
 * item view model converts between a G2NDiscountItemDto and its fields and derives a percentage
 * bonus from them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections.ObjectModel;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.Client.Win.GrossToNet.Helpers;
using Dalnetix.Client.Win.GrossToNet.ViewModels;

namespace Dalnetix.Client.Win.GrossToNet.Types
{
    /// <summary>
    /// Variant that ties the discount's distributor entries to one selected chain: the chain is
    /// read from the first entry on load and written into every entry on save.
    /// </summary>
    public class DiscountViewModel2 : DiscountViewModel1
    {
        #region Properties
        private String _selectedChain;
        public String SelectedChain
        {
            get => _selectedChain;
            set
            {
                // Every assignment, including a repeated one, re-raises the notification and
                // reruns critical-path validation.
                _selectedChain = value;
                RaisePropertyChanged("SelectedChain");
                RunCriticalPathValidation();
            }
        }
        public DiscountViewModel2()
        {
            Chains = G2NLocal.ListChains();
            DistributorsWithCheckbox = new DistributorWithCheckboxCollection(); ;
            // Any change in the checkbox collection reruns critical-path validation, so ticking or
            // unticking a distributor revalidates the discount.
            DistributorsWithCheckbox.PropertyChanged += (sender, args) => RunCriticalPathValidation();
        }
        #endregion

        public override void FillViewModel(G2NDiscountDto discountDto)
        {
            base.FillViewModel(discountDto);
            // Missing dates default to today rather than staying null.
            ValidFrom = discountDto.ValidFrom ?? DateTime.Today;
            ValidTo = discountDto.ValidTo ?? DateTime.Today;
            if (discountDto.DistributorInstitutions != null)
            {
                DistributorInstitutions = new ObservableCollection<G2NDiscountDistribInstDto>(discountDto.DistributorInstitutions);
                var distr = discountDto.DistributorInstitutions.FirstOrDefault();
                // Only the first entry is consulted, because CreateDto writes the same chain value
                // into every entry.
                if (distr != null) SelectedChain = distr.DynFieldValue;
            }
            DistributorsWithCheckbox.Load(discountDto.DistributorInstitutions);
        }

        public override G2NDiscountDto CreateDto()
        {
            var disc = base.CreateDto();
            // Works on a copy of DistributorInstitutions, so the view model's own collection is
            // not modified.
            var distrs = DistributorInstitutions == null ? new List<G2NDiscountDistribInstDto>() : DistributorInstitutions.ToList();
            DistributorsWithCheckbox.Update(distrs);
            // Ensures a chosen chain is saved even when no distributor is ticked. For example,
            // zero entries with chain "X" produce one new entry whose DynFieldValue is "X". With
            // no chain and no entries, the list stays empty.
            if (distrs.Count == 0 && !string.IsNullOrEmpty(SelectedChain))
            {
                distrs.Add(new G2NDiscountDistribInstDto());
            }
            foreach (var d in distrs)
            {
                // Overwrites each entry's DynFieldValue with the selected chain; a null chain
                // clears it on every entry.
                d.DynFieldValue = SelectedChain;
            }
            disc.DistributorInstitutions = distrs;
            return disc;
        }

    }

    /// <summary>
    /// Variant whose only change is to preset the holding profile used for searching, taken from
    /// the module settings when the view model is created.
    /// </summary>
    public class DiscountViewModel3 : DiscountViewModel1
    {
        public DiscountViewModel3()
        {
            SearchHoldingProfileId = G2NLocal.GetG2NModuleSettings().HoldingsProfileId;
        }
    }

    /// <summary>
    /// Variant that edits requested dates and distributors through the checkbox collection without
    /// a chain.
    /// </summary>
    public class DiscountViewModel4 : DiscountViewModel1
    {
        public DiscountViewModel4()
        {
            DistributorsWithCheckbox = new DistributorWithCheckboxCollection(); ;
            DistributorsWithCheckbox.PropertyChanged += (sender, args) => RunCriticalPathValidation();
        }

        public override void FillViewModel(G2NDiscountDto discountDto)
        {
            base.FillViewModel(discountDto);
            // DateTime.MinValue is treated as "not set" and replaced with today.
            if (RequestedFrom == DateTime.MinValue)
            {
                RequestedFrom = DateTime.Today;
            }
            if (RequestedTo == DateTime.MinValue)
            {
                RequestedTo = DateTime.Today;
            }

            DistributorsWithCheckbox.Load(discountDto.DistributorInstitutions);
            // Rebuilds the distributor list from the parent list, filtered by IsDateValidInclusive
            // against today's date using ToValidFrom and ToValidTo, and sorted by Name.
            Distributors =
                    Dalnetix.TOrder.Service.Contract.ET.Distributors.ET.Parent
                        .IsDateValidInclusive(d => DateTime.Today, d => d.ToValidFrom, d => d.ToValidTo)
                    .OrderBy(d => d.Name)
                    .ToList();

            // Notifies bindings that Distributors has been replaced by a new list.
            RaisePropertyChanged("Distributors");
        }

        public override G2NDiscountDto CreateDto()
        {
            var disc = base.CreateDto();

            var distrs = DistributorInstitutions == null ? new List<G2NDiscountDistribInstDto>() : DistributorInstitutions.ToList();
            // The checkbox collection reconciles the copied list before it becomes the DTO's
            // distributor list.
            DistributorsWithCheckbox.Update(distrs);
            disc.DistributorInstitutions = distrs;

            return disc;
        }

    }

    /// <summary>
    /// Importable variant whose items can be loaded from a file, and whose templates and validity
    /// dates are guarded by its own validation.
    /// </summary>
    public class DiscountViewModel5 : DiscountViewModel1
    {
        #region constructor
        public DiscountViewModel5()
        {
            IsImportableType = true;
            // Turns off the intersection-check option for this variant.
            CheckIntersections_DisableIntersectionOption = true;
            ImportButtonTooltip = "Soubor musí obsahovat sloupce s názvy 'MIC' a 'FB'.";
        }
        #endregion

        #region overriden properties
        public override DateTime? ValidFrom
        {
            get { return base.ValidFrom; }
            set
            {
                // Equal values are ignored, so no notification or validation runs.
                if (ValidFrom == value) return;
                // A null is not stored; the notification still fires so a bound control reads back
                // the value that was kept.
                if (!value.HasValue)
                {
                    RaisePropertyChanged("ValidFrom");
                    return;
                }

                base.ValidFrom = value;
                RaisePropertyChanged("ValidFrom");

                // Only ValidFrom reruns critical-path validation; the ValidTo setter below does
                // not.
                this.RunCriticalPathValidation();
            }
        }

        public override void Import(byte[] data, Action<ImportResultDto> action)
        {
            // The DTO carries the current items so the import can be applied against what the user
            // already has.
            var discountDto = CreateDto();
            discountDto.Items = Items.Select(x => x.CreateDto()).ToList();

            // ret is shared by the two delegates: the first assigns it from the import call, and
            // the second clears the busy message and passes it to the callback.
            ImportResultDto ret = null;
            BusyMessage = "Probíhá import dat...";
            RunAsync(delegate
            {
                ret = G2NLocal.ImportDiscountItems(discountDto, data);
            }, delegate
            {
                BusyMessage = "";
                action(ret);
            });
        }

        public override DateTime? ValidTo
        {
            get { return base.ValidTo; }
            set
            {
                if (ValidTo == value) return;
                if (!value.HasValue)
                {
                    RaisePropertyChanged("ValidTo");
                    return;
                }

                base.ValidTo = value;
                RaisePropertyChanged("ValidTo");
            }
        }

        public override void FillViewModel(G2NDiscountDto discountDto)
        {
            base.FillViewModel(discountDto);

            // Both null and DateTime.MinValue count as unset and become today.
            if (ValidFrom == DateTime.MinValue || ValidFrom == null) ValidFrom = DateTime.Today;
            if (ValidTo == DateTime.MinValue || ValidTo == null) ValidTo = DateTime.Today;

            // Role checks are evaluated on every load, and the notifications let bound columns
            // show or hide cost and margin data.
            IsSuperUser = SecurityService.IsUserInRole("WinClient.GrossToNet.SuperUserView");
            CanViewCogs = SecurityService.IsUserInRole("WinClient.GrossToNet.ViewCostPrice");
            CanViewMargin = SecurityService.IsUserInRole("WinClient.GrossToNet.ViewMargin");
            RaisePropertyChanged("IsSuperUser");
            RaisePropertyChanged("CanViewCogs");
            RaisePropertyChanged("CanViewMargin");
        }

        public override G2NDiscountDto CreateDto()
        {
            var disc = base.CreateDto();
            // Dates are converted with ToUtcDate only when set; otherwise the values produced by
            // base.CreateDto are kept.
            if (ValidFrom.HasValue) disc.ValidFrom = ValidFrom.Value.ToUtcDate();
            if (ValidTo.HasValue) disc.ValidTo = ValidTo.Value.ToUtcDate();

            disc.DistributorInstitutions ??= [];

            // Replaces the distributor list with one built from the distributor view models,
            // discarding whatever base.CreateDto put there.
            disc.DistributorInstitutions =
                DistributorInstitutionViewModels.Select(x => x.CreateDto(true))
                .ToList();

            return disc;
        }
        #endregion

        #region ValidateCriticalPath
        protected override string ValidateCriticalPath()
        {
            var result = new StringBuilder();
            var templates = GetTemplates();

            // A selected template that is no longer offered is added back to the list so the
            // selection stays visible, and an error is reported for it.
            if (_selectedTemplate != null && !(templates.Any(t => t.Id == _selectedTemplate.Id)))
            {
                templates.Add(_selectedTemplate);
                result.AppendLine(dalnetix.Client.Win.SharedStrings.Resources.Strings.errG2NTemplateNotAvailable);
            }

            Templates = templates;

            // Null signals no critical-path error; otherwise the messages are returned one per
            // line.
            return result.Length > 0 ? result.ToString() : null;
        }
        #endregion

        #region Validation
        /// <summary>
        /// Union removes duplicates, so columns already validated by the base are not listed twice.
        /// </summary>
        protected override IEnumerable<string> ValidatedColums => base.ValidatedColums.Union(new string[] { "SelectedTemplate", "ValidFrom", "ValidTo", "Name" });

        public override string this[string columnName]
        {
            get
            {
                // An empty string means the column has no error.
                switch (columnName)
                {
                    case "Name":
                        if (!string.IsNullOrEmpty(Name))
                            break;
                        return dalnetix.Client.Win.SharedStrings.Resources.Strings.g2n_Validation_Name;
                    case "SelectedTemplate":
                        if (SelectedTemplate != null)
                            break;
                        return dalnetix.Client.Win.SharedStrings.Resources.Strings.g2n_Validation_SelectedTemplate;
                    case "ValidFrom":
                    case "ValidTo":
                        DateTime? validFrom = this.ValidFrom, validTo = this.ValidTo;
                        // Reports an error only when both dates are set and ValidFrom is later
                        // than ValidTo. For example, from the 10th to the 5th fails, while a
                        // missing date on either side passes.
                        if (((validFrom.HasValue & validTo.HasValue ? (validFrom.GetValueOrDefault() > validTo.GetValueOrDefault() ? 1 : 0) : 0) != 0))
                            return dalnetix.Client.Win.SharedStrings.Resources.Strings.g2n_Validation_ValidFromTo;
                        break;
                }
                return string.Empty;
            }
        }
        #endregion

        public override List<DiscountItemViewModelBase> ChangedItems
        {
            get
            {
                if (Items == null) return new List<DiscountItemViewModelBase>();
                // An item counts as changed when it has a positive estimated amount, a positive
                // financial bonus or a non-empty note; a null Items gives an empty list.
                return Items.Where(x => x.EstimatedAmount > 0 || x.FinBonus > 0 || !string.IsNullOrEmpty(x.Note)).ToList();
            }
        }

        internal override DiscountItemViewModelBase GetItem(G2NDiscountItemDto itemDto)
        {
            var item = DiscountItemViewModel1.Create(itemDto);
            // Items inherit the view model's current IsSuperUser flag at the moment they are
            // created.
            item.IsSuperUser = IsSuperUser;
            return item;
        }

        public override IEnumerable<G2NTemplateDto> Templates
        {
            get => base.Templates;
            set
            {
                if (base.Templates == value) return;
                base.Templates = value;
                RaisePropertyChanged("Templates");

                // When nothing is selected, the first template of a non-empty list is selected
                // automatically.
                if (SelectedTemplate == null && Templates != null && Templates.Count() > 0)
                {
                    SelectedTemplate = Templates.First();
                }

            }

        }
    }

    /// <summary>
    /// Chain-based variant that keeps the loading and saving of DiscountViewModel2 and adds Name,
    /// template and date-order validation.
    /// </summary>
    public class DiscountViewModel6 : DiscountViewModel2
    {
        public DiscountViewModel6()
        { }

        public override void FillViewModel(G2NDiscountDto discountDto)
        {
            base.FillViewModel(discountDto);
        }

        public override G2NDiscountDto CreateDto()
        {

            return base.CreateDto();
        }

        #region Validation
        protected override IEnumerable<string> ValidatedColums => base.ValidatedColums.Union(new string[] { "SelectedTemplate", "ValidFrom", "ValidTo", "Name" });

        public override string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "Name":
                        if (!string.IsNullOrEmpty(Name))
                            break;
                        return dalnetix.Client.Win.SharedStrings.Resources.Strings.g2n_Validation_Name;
                    case "SelectedTemplate":
                        if (SelectedTemplate != null)
                            break;
                        return dalnetix.Client.Win.SharedStrings.Resources.Strings.g2n_Validation_SelectedTemplate;
                    case "ValidFrom":
                    case "ValidTo":
                        DateTime? validFrom = this.ValidFrom, validTo = this.ValidTo;
                        if (((validFrom.HasValue & validTo.HasValue ? (validFrom.GetValueOrDefault() > validTo.GetValueOrDefault() ? 1 : 0) : 0) != 0))
                            return dalnetix.Client.Win.SharedStrings.Resources.Strings.g2n_Validation_ValidFromTo;
                        break;
                }
                return string.Empty;
            }
        }
        #endregion


    }

    /// <summary>
    /// Variant of the holding-profile view model that adds Name, template and date-order
    /// validation.
    /// </summary>
    public class DiscountViewModel7 : DiscountViewModel3
    {
        public DiscountViewModel7()
        {

        }
        #region Validation
        protected override IEnumerable<string> ValidatedColums => base.ValidatedColums.Union(new string[] { "SelectedTemplate", "ValidFrom", "ValidTo", "Name" });

        public override string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "Name":
                        if (!string.IsNullOrEmpty(Name))
                            break;
                        return dalnetix.Client.Win.SharedStrings.Resources.Strings.g2n_Validation_Name;
                    case "SelectedTemplate":
                        if (SelectedTemplate != null)
                            break;
                        return dalnetix.Client.Win.SharedStrings.Resources.Strings.g2n_Validation_SelectedTemplate;
                    case "ValidFrom":
                    case "ValidTo":
                        DateTime? validFrom = this.ValidFrom, validTo = this.ValidTo;
                        if (((validFrom.HasValue & validTo.HasValue ? (validFrom.GetValueOrDefault() > validTo.GetValueOrDefault() ? 1 : 0) : 0) != 0))
                            return dalnetix.Client.Win.SharedStrings.Resources.Strings.g2n_Validation_ValidFromTo;
                        break;
                }
                return string.Empty;
            }
        }
        #endregion
    }

    /// <summary>
    /// Editable discount line built from and written back to a G2NDiscountItemDto.
    /// </summary>
    public class DiscountItemViewModel8 : DiscountItemViewModel0
    {
        #region properties
        public bool IsImported { get; set; }

        public override decimal Gross
        {
            get => base.Gross;
            set
            {
                base.Gross = value;
                UiRaisePropertyChanged("Gross");
            }
        }

        public override decimal RealPrice
        {
            get => base.RealPrice;
            set
            {
                base.RealPrice = value;
                UiRaisePropertyChanged("RealPrice");
            }
        }

        /// <summary>
        /// Bonus as a percentage of LoweredPrice times Sales. For example, G2N 50, LoweredPrice 10
        /// and Sales 20 give 50 / 200 * 100 = 25. A product of zero or less yields 0, which also
        /// avoids division by zero.
        /// </summary>
        public override decimal FinBonusDleSD =>
            LoweredPrice * Sales <= 0
            ? 0
            : G2N / (LoweredPrice * Sales) * 100;
        #endregion

        public override G2NDiscountItemDto CreateDto()
        {
            var d = base.CreateDto();
            // The product DTO is rebuilt from the item's own fields instead of reusing the one it
            // was loaded from.
            d.Product = new Dalnetix.Product.Service.Contract.Dto.ProductDto
            {
                Id = ProductId,
                Sap = ProductSap,
                Name = ProductName,
                Sukl = ProductSUKL
            };

            return d;
        }

        public static DiscountItemViewModel8 Create(G2NDiscountItemDto obj)
        {
            // Requires obj.Product to be non-null. G2N is stored as an absolute value, and an item
            // is checked exactly when it has a non-empty Id.
            return new DiscountItemViewModel8
            {
                Id = obj.Id,
                ProductName = obj.Product.Name,
                ProductSap = obj.Product.Sap,
                ProductSUKL = obj.Product.Sukl,
                ProductPrice = obj.CenaVyrobce,
                ProductId = obj.Product.Id,
                Sales = obj.Sales,
                Amount = obj.Amount,
                FinBonus = obj.FinancialBonus,
                Note = obj.Note,
                LoweredPrice = obj.LoweredPrice,
                ValidFrom = obj.ValidFrom,
                ValidTo = obj.ValidTo,
                G2N = Math.Abs(obj.SalesData_G2N),
                BonusAbsolut = obj.BonusAbsolut,
                Checked = (obj.Id != Guid.Empty),
                CostPrice = obj.CostPrice,
                RealPrice = obj.RealPrice,
                Gross = obj.Gross,
                IsImported = obj.IsImported
            };
        }
    }
}
