/*
 * View model for a bulk evaluation discount whose items each belong to a distributor institution.
 * It defaults the period to the current month and keeps a checkbox list of distributors in step
 * with the institutions. Template items are loaded for saved discounts and whenever header editing
 * ends. Validation requires a name, a selected template, an ordered period, a nonzero absolute
 * bonus on some item and at least one checked distributor. Any distributor checkbox change reruns
 * the critical-path check, which refreshes the template list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using dalnetix.Client.Win.Base.UIControls;
using Dalnetix.Client.Win.GrossToNet.Helpers;
using Dalnetix.Client.Win.GrossToNet.Types.ImportBase;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using Dalnetix.GrossToNet.Contract.Dto;

using SharedStrings = dalnetix.Client.Win.SharedStrings.Resources.Strings;

namespace Dalnetix.Client.Win.GrossToNet.Types
{
    public class DiscountViewModelACC_DNS_HromadneVyhodnoceni : DiscountViewModelBase
    {
        public DiscountViewModelACC_DNS_HromadneVyhodnoceni()
        {
            DistributorsWithCheckbox = new DistributorWithCheckboxCollection();
            DistributorsWithCheckbox.PropertyChanged += (sender, args) => RunCriticalPathValidation();
        }

        public override G2NDiscountDto CreateDto()
        {
            var ret = base.CreateDto();

            // Period dates are converted with ToUtcDate, and only when set.
            if (ValidFrom.HasValue)
            {
                ret.ValidFrom = ValidFrom.Value.ToUtcDate();
            }
            if (ValidTo.HasValue)
            {
                ret.ValidTo = ValidTo.Value.ToUtcDate();
            }

            ret.Frequency = Frequency;
            ret.Note = Note;
            ret.Name = Name;

            var institutions = DistributorInstitutions == null ? new List<G2NDiscountDistribInstDto>() : DistributorInstitutions.ToList();
            // The checkbox state is applied to the copied list before it is stored in the DTO.
            DistributorsWithCheckbox.Update(institutions);
            ret.DistributorInstitutions = institutions;

            return ret;
        }

        public override void FillViewModel(G2NDiscountDto discountDto)
        {
            base.FillViewModel(discountDto);
            // Both dates are assigned on every fill. Missing ones default to the current month: on
            // 15 March, ValidFrom is 1 March and ValidTo is 1 April minus one day, 31 March.
            ValidFrom = discountDto.ValidFrom ?? DateTime.Today.AddDays(-DateTime.Today.Day + 1);
            ValidTo = discountDto.ValidTo ?? DateTime.Today.AddDays(-DateTime.Today.Day + 1).AddMonths(1).AddDays(-1);

            if (discountDto.DistributorInstitutions != null)
            {
                DistributorInstitutions = new ObservableCollection<G2NDiscountDistribInstDto>(discountDto.DistributorInstitutions);
            }

            DistributorsWithCheckbox.Load(discountDto.DistributorInstitutions);

            // Template items are fetched here only for a saved discount; a new one gets them when
            // header editing ends.
            if (Id != Guid.Empty)
            {
                GetTemplateItemsAsync();
            }
        }

        public override bool EditHeader
        {
            get => base.EditHeader;
            set
            {
                // Leaving edit mode loads the template items before the base setter runs. Setting
                // false again reloads them even if editing had already ended.
                if (!value)
                {
                    GetTemplateItemsAsync();
                }

                base.EditHeader = value;
            }
        }


        protected override string ValidateCriticalPath()
        {
            var sb = new System.Text.StringBuilder();

            // Povolit ulozeni sablony i v pripade, ze v sablone nejsou zbozove polozky, nutne k tomu ale vlozit aktualne vybranou sablonu manualne
            var templates = GetTemplates();
            if (_selectedTemplate != null && !templates.Any(t => t.Id == _selectedTemplate.Id))
            {
                templates.Add(_selectedTemplate);
            }

            // Templates is replaced on every validation run. Nothing is appended to sb, so the
            // method returns null.
            Templates = templates;
            
            if (sb.Length > 0)
                return sb.ToString();

            return null;
        }

        public override void GetItems(G2NDiscountDto obj)
        {
            ItemsChangeObservableCollection<DiscountItemViewModelBase> items = new ItemsChangeObservableCollection<DiscountItemViewModelBase>();

            if (obj.Items != null)
            {
                foreach (var objItem in obj.Items)
                {
                    // Items without a distributor institution code are dropped, so each listed
                    // item belongs to an institution.
                    if (!String.IsNullOrEmpty(objItem.DistributorInstitutionCode))
                    {
                        DiscountItemViewModelBase item = GetItem(objItem);
                        items.Add(item);
                    }
                }
            }

            Items = Sort(items);
        }

        internal override DiscountItemViewModelBase GetItem(G2NDiscountItemDto itemDto)
        {
            var ret = DiscountItemViewModelACC_DNS_HromadneVyhodnoceni.Create(itemDto);

            ret.IsSuperUser = IsSuperUser;
            return ret;
        }

        public override List<DiscountItemViewModelBase> ChangedItems
        {
            get
            {
                if (Items == null)
                {
                    return new List<DiscountItemViewModelBase>();
                }

                // Only items with a negative absolute bonus and no institution code are left out.
                return Items.Where(x => x.BonusAbsolut >= 0 || !string.IsNullOrEmpty(x.DistributorInstitutionCode)).ToList();
            }
        }

        protected override IEnumerable<string> ValidatedColums
        {
            // Union adds these four columns to the base list without duplicates.
            get { return base.ValidatedColums.Union(new[] { "ValidFrom", "ValidTo", "Name", "DistributorsWithCheckbox" }); }
        }

        public override string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "Name":
                    {
                        if (String.IsNullOrEmpty(Name))
                        {
                            return SharedStrings.g2n_Validation_Name;
                        }
                    }
                        break;

                    case "SelectedTemplate":
                    {
                        if (SelectedTemplate == null)
                        {
                            return SharedStrings.g2n_Validation_SelectedTemplate;
                        }
                    }
                        break;

                    // Either date column runs the same check, which passes while one of the dates
                    // is unset.
                    case "ValidFrom" or "ValidTo":
                    {
                        if (ValidFrom.HasValue && ValidTo.HasValue && ValidFrom > ValidTo)
                        {
                            return SharedStrings.g2n_Validation_ValidFromTo;
                        }
                    }
                        break;

                    case "Items":
                    {
                        // An empty item list fails too, since All is true when there are no
                        // elements.
                        if (Items == null || Items.All(i => i.BonusAbsolut == 0))
                        {
                            return SharedStrings.g2n_Validation_Items_BonusAbsolutAny;
                        }
                    }
                        break;

                    case "DistributorsWithCheckbox":
                    {
                        if (!DistributorsWithCheckbox.Any(d => d.Checked))
                        {
                            return SharedStrings.g2n_Validation_AtLeastOneDistributor;
                        }
                    }
                        break;
                }

                // Columns without a rule, and rules that pass, report an empty string.
                return string.Empty;
            }
        }
    }
}
