/*
 * A view model for a sell-in discount whose items carry financial bonuses. The constructor loads
 * the frequency list and the chain list from the locally resolved G2NLocal service. It also reruns
 * critical-path validation whenever the distributor checkbox collection changes. FillViewModel
 * loads the dates, the chain selection, the distributors and the frequency from a G2NDiscountDto,
 * and CreateDto writes them back. The same chain selection is stamped onto every distributor
 * institution. The string indexer supplies per-column validation messages.
 */
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.Core;
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.GrossToNet.Contract.ET;
using MR = dalnetix.Client.Win.SharedStrings.Resources;

namespace Dalnetix.Client.Win.GrossToNet.Types.G_SELLIN_BEZ_PODM;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using dalnetix.Client.Win.Base.UIControls;
using Helpers;
using Dalnetix.Common.Service.Contract.Dto;
using Core.Dto;

public class DiscountViewModelG : DiscountViewModelBase
{
    protected IG2NLocal G2NLocal
    {
        get;
        set;
    }

    public DiscountViewModelG()
    {
        Frequencies = G2NFrequencyTypes.ET.ToList();
        // G2NLocal must be resolved before ListChains is called on the next line. CreateDto later
        // reads the chain profile ids from this same service.
        G2NLocal = ServiceLocator.Locator.Get<IG2NLocal>("G2NLocal");
        Chains = G2NLocal.ListChains();

        DistributorsWithCheckbox = new DistributorWithCheckboxCollection();
        DistributorsWithCheckbox.PropertyChanged += (sender, args) => RunCriticalPathValidation();
    }

    public override bool ShowActualConditionsButton => true;

    internal override DiscountItemViewModelBase GetItem(G2NDiscountItemDto itemDto)
    {
        return DiscountItemViewModelG.Create(itemDto);
    }

    protected override ItemsChangeObservableCollection<DiscountItemViewModelBase> Sort(
            ItemsChangeObservableCollection<DiscountItemViewModelBase> items)
    {
        ItemsChangeObservableCollection<DiscountItemViewModelBase> sorted =
                new ItemsChangeObservableCollection<DiscountItemViewModelBase>();

        // A descending sort on a boolean puts true first, so items with a positive FinBonus lead.
        // Ties are then ordered by product name and finally by ValidFrom.
        foreach (DiscountItemViewModelBase item in items.OrderByDescending(i => i.FinBonus > 0)
                         .ThenBy(i => i.ProductName).ThenBy(i => i.ValidFrom))
            sorted.Add(item);

        return sorted;
    }

    public override void FillViewModel(G2NDiscountDto discountDto)
    {
        base.FillViewModel(discountDto);

        // Missing dates default to today, so the date setters never receive null from this path.
        ValidFrom = discountDto.ValidFrom ?? DateTime.Today;
        ValidTo = discountDto.ValidTo ?? DateTime.Today;
        if (discountDto.DistributorInstitutions != null)
        {
            this.DistributorInstitutions = new ObservableCollection<G2NDiscountDistribInstDto>(discountDto.DistributorInstitutions);
            // Only the first institution decides the chain. Its DynFieldValue is looked up in
            // Chains first and then in Chains2. If it matches neither list, no chain is selected.
            G2NDiscountDistribInstDto chainDistribInst = discountDto.DistributorInstitutions.FirstOrDefault();
            if (chainDistribInst != null)
            {
                if (this.Chains.Contains(chainDistribInst.DynFieldValue))
                {
                    this.SelectedChain = chainDistribInst.DynFieldValue;
                }
                else if (this.Chains2.Contains(chainDistribInst.DynFieldValue))
                {
                    this.SelectedChain2 = chainDistribInst.DynFieldValue;
                }
            }
        }

        DistributorsWithCheckbox.Load(discountDto.DistributorInstitutions);

        this.Frequency = discountDto.Frequency;

        this.DisableCreatingTo = discountDto.DisableCreatingTO;
    }

    /// <summary>
    /// Only items with a positive FinBonus count as changed. When Items is null, an empty list is
    /// returned.
    /// </summary>
    public override List<DiscountItemViewModelBase> ChangedItems => Items?.Where(x => x.FinBonus > 0).ToList() ??
                                                                   new List<DiscountItemViewModelBase>();

    protected override string ValidateCriticalPath()
    {
        var sb = new StringBuilder();
        if (SelectedChain != null || SelectedChain2 != null)
        {
            var templates = GetTemplates();
            // If the selected template is missing from the freshly fetched list, it is appended so
            // it stays selectable, and an error is reported. The method returns null when there
            // are no errors.
            if (_selectedTemplate != null && templates.All(t => t.Id != _selectedTemplate.Id))
            {
                templates.Add(_selectedTemplate);
                sb.AppendLine(MR.Strings.errG2NTemplateNotAvailable);
            }

            this.Templates = templates;
        }

        if (sb.Length > 0)
        {
            return sb.ToString();
        }

        return null;
    }

    public override G2NDiscountDto CreateDto()
    {
        var dto = base.CreateDto();
        if (this.ValidFrom.HasValue)
            dto.ValidFrom = this.ValidFrom.Value.ToUtcDate();
        if (this.ValidTo.HasValue)
            dto.ValidTo = this.ValidTo.Value.ToUtcDate();
        dto.Frequency = Frequency;
        dto.DisableCreatingTO = DisableCreatingTo;
        dto.Note = Note;
        dto.Name = Name;

        var institutions = this.DistributorInstitutions == null
                ? new List<G2NDiscountDistribInstDto>()
                : this.DistributorInstitutions.ToList( );
        DistributorsWithCheckbox.Update(institutions);
        // When there are no institutions but a chain is selected, a blank institution is added so
        // the chain value still reaches the DTO.
        if (institutions.Count == 0)
        {
            if (!string.IsNullOrEmpty(this.SelectedChain) || !string.IsNullOrEmpty(this.SelectedChain2))
            {
                institutions.Add(new G2NDiscountDistribInstDto());
            }
        }

        foreach (G2NDiscountDistribInstDto item in institutions)
        {
            // SelectedChain wins over SelectedChain2. Each chain gets the profile id from the
            // matching module setting.
            if (!string.IsNullOrEmpty(this.SelectedChain))
            {
                item.DynFieldValue = SelectedChain;
                item.DynFieldId = G2NLocal.GetG2NModuleSettings().Chains1ProfileId;
            }
            else if (!string.IsNullOrEmpty(this.SelectedChain2))
            {
                item.DynFieldValue = SelectedChain2;
                item.DynFieldId = G2NLocal.GetG2NModuleSettings().Chains2ProfileId;
            }
        }

        dto.DistributorInstitutions = institutions;

        return dto;
    }

    protected override IEnumerable<string> ValidatedColums
    {
        get
        {
            // Union merges these names into the base columns and drops any duplicates.
            return base.ValidatedColums.Union(
            [
                "ValidFrom",
                "ValidTo",
                "Frequency",
                "SelectedChain",
                "Name",
                "DistributorsWithCheckbox",
            ]);
        }
    }

    /// <summary>
    /// An empty string means the column is valid. The ValidFrom &gt; ValidTo comparison is false
    /// when either date is null. "Items" also fails when the list is empty, because All returns
    /// true on an empty sequence.
    /// </summary>
    public override string this[string columnName] => columnName switch
    {
        "Name" when (string.IsNullOrEmpty(Name)) => MR.Strings.g2n_Validation_Name,
        "SelectedTemplate" when SelectedTemplate == null => MR.Strings.g2n_Validation_SelectedTemplate,
        "ValidFrom" or "ValidTo" when ValidFrom > ValidTo => MR.Strings.g2n_Validation_ValidFromTo,
        "Items" when Items == null || Items.All(i => i.FinBonus == 0) =>
                    MR.Strings.g2n_Validation_Items_AnyFinBonus,
        "SelectedChain" when string.IsNullOrEmpty(SelectedChain) && string.IsNullOrEmpty(SelectedChain2) => MR.Strings.g2n_Validation_Chain,
        "DistributorsWithCheckbox" when !DistributorsWithCheckbox.Any(d => d.Checked) =>
                    MR.Strings.g2n_Validation_AtLeastOneDistributor,
        "Frequency" when Frequency == null => MR.Strings.g2n_Validation_Frequency,
        _ => String.Empty,
    };

    public override DateTime? ValidFrom
    {
        get => base.ValidFrom;
        set
        {
            if (ValidFrom == value)
                return;

            // A null date is never stored. Only the notification is raised, so the previous date
            // remains.
            if (value == null)
            {
                RaisePropertyChanged(nameof(ValidFrom));
                return;
            }

            // RequestedFrom follows ValidFrom while the two are equal or ValidFrom is unset. For
            // example, if both are day 1 and ValidFrom is set to day 5, RequestedFrom becomes day
            // 5. If RequestedFrom had been changed to day 3, it stays at day 3.
            if (this.RequestedFrom == this.ValidFrom || this.ValidFrom == null)
                this.RequestedFrom = value.Value;

            base.ValidFrom = value;
            RaisePropertyChanged(nameof(ValidFrom));

            // Unlike the ValidTo setter, this setter reruns critical-path validation.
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

            if (value == null)
            {
                RaisePropertyChanged(nameof(ValidTo));
                return;
            }

            // RequestedTo follows ValidTo under the same rule that RequestedFrom follows
            // ValidFrom.
            if (this.RequestedTo == this.ValidTo || this.ValidTo == null)
                this.RequestedTo = value.Value;

            base.ValidTo = value;
            RaisePropertyChanged(nameof(ValidTo));
        }
    }

    public override DramerexTypeDto Frequency
    {
        get => base.Frequency;
        set
        {
            // Setting the same frequency again raises no notification.
            if (base.Frequency == value)
            {
                return;
            }

            base.Frequency = value;
            RaisePropertyChanged(nameof(Frequency));
        }
    }

    protected override void OnItemAddedPerformed(DiscountItemViewModelBase item)
    {
        // The cast throws if the added item is not a DiscountItemViewModelG.
        var itemG = (DiscountItemViewModelG)item;
        // The new row is built by round-tripping the item through its DTO. The product display
        // fields are then copied separately.
        var newItemG = DiscountItemViewModelG.Create(itemG.CreateDto());
        newItemG.ProductName = itemG.ProductName;
        newItemG.ProductPrice = itemG.ProductPrice;
        newItemG.ProductSap = itemG.ProductSap;
        // The follow-up item starts the day after the original ends, so an end of day 10 gives a
        // start of day 11. If the original has no end date, the start is null.
        newItemG.ValidFrom = itemG.ValidTo?.AddDays(1);
        newItemG.ValidTo = null;
        newItemG.Id = Guid.Empty;

        // The copy is placed directly after the original row.
        Items.Insert(Items.IndexOf(itemG) + 1, newItemG);
    }
}
