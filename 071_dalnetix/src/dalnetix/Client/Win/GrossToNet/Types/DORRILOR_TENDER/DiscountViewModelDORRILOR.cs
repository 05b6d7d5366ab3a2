/*
 * Edits one tender-style discount in the desktop client. FillViewModel copies a G2NDiscountDto
 * into bindable properties and role flags, and CreateDto builds a DTO back from the edited state.
 * GetTemplateItemsAsync sends that DTO to ServerProxy.Instance.PopulateDetail and reloads the
 * returned items as DiscountItemViewModelACCB rows. Those rows sort with tender-applicable ones
 * first. Adding a row inserts a follow-up copy right after it, and the indexer supplies per-column
 * validation messages for the columns named in ValidatedColums.
 */
using dalnetix.Client.Win.Base.UIControls;
using Dalnetix.Client.Win.GrossToNet.Types.B_SNIZ_CENA;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.Core.Dao;
using Dalnetix.EnumerationTables;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.ET;
using Seltevan.Common.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Dalnetix.Client.Win.GrossToNet.Types.DORRILOR_TENDER
{
    /// <summary>
    /// Besides the inherited discount editing, this also serves as the view model for multiple
    /// customers, universal profiles and comments through the three interfaces.
    /// </summary>
    public class DiscountViewModelDORRILOR : DiscountViewModelB, IMultipleCustomersViewModel, IUniversalProfilesViewModel, ICommentsViewModel
    {
        public UserDto CurrentUser => SecurityService.CurrentUser;

        public DiscountViewModelDORRILOR()
        {
            Summary = new SummaryViewModelB();
            CheckIntersections = true;
            // The holding and chain profile ids are read from the module settings here, at
            // construction.
            SearchHoldingProfileId = G2NLocal.GetG2NModuleSettings().HoldingsProfileId;
            SearchChain1ProfileId = G2NLocal.GetG2NModuleSettings().Chains1ProfileId;
            SearchChain2ProfileId = G2NLocal.GetG2NModuleSettings().Chains2ProfileId;
            // Only distributors whose ToValidFrom..ToValidTo range includes today, with both ends
            // inclusive, are offered, sorted by name. The change is raised by hand so the bound
            // list picks up the new collection.
            Distributors = AbstractEnumerationTable<Distributors, DistributorDto>.ET.Parent.IsDateValidInclusive(d => DateTime.Today, d => d.ToValidFrom, d => d.ToValidTo).OrderBy(d => d.Name).ToList();
			RaisePropertyChanged("Distributors");
		}

        public override G2NDiscountDto CreateDto()
        {
            // The base fills the common fields. The distributor institutions are then rebuilt from
            // the current row view models, so removed rows don't survive into the DTO. Comments
            // become null when the Comments collection is null.
            var dto = base.CreateDto();
            if (dto.DistributorInstitutions == null)
            {
                dto.DistributorInstitutions = new List<G2NDiscountDistribInstDto>();
            }
            dto.DistributorInstitutions =
                DistributorInstitutionViewModels
                    .Select(x => x.CreateDto(true))
                    .ToList();

            dto.Comments = Comments?.ToList();
			return dto;
        }

        public override void FillViewModel(G2NDiscountDto discountDto)
        {
            // initializing stays true until template items have been requested, and FillProfiles
            // runs only after it is cleared again.
            initializing = true;
            // The rows are cleared first so that reloading another DTO doesn't append to the
            // previous discount's institutions. Each row is built with the current SearchDate.
            DistributorInstitutionViewModels.Clear();
            if (discountDto.DistributorInstitutions != null)
            {
                foreach (var item in discountDto.DistributorInstitutions)
                {
                    DistributorInstitutionViewModels.Add(new CustomerCodeViewModel(item, SearchDate));
                }
            }
            pDisableTemplateItemLoading = discountDto.DontLoadTemplateItems;
            if (discountDto.OwnerOrgUnits != null)
            {
                UserOrgUnits = string.Join(",", discountDto.OwnerOrgUnits.ToArray());
            }

            Id = discountDto.Id;
            // The header is editable only for a discount that has not been saved yet, which is one
            // whose Id is still empty.
            _editHeader = Id == Guid.Empty;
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
			GetItems(discountDto);
            // This writes the backing field rather than SelectedTemplate, so whatever that
            // property's setter does is skipped while loading.
            _selectedTemplate = discountDto.Template;
            Bonus = discountDto.Bonus;
            Note = discountDto.Note;
            DistributorNumber = discountDto.DistributorNumber;
            Name = discountDto.Name;
            RequestedFrom = discountDto.RequestedFrom;
            RequestedTo = discountDto.RequestedTo;
            // A missing ValidFrom or ValidTo in the DTO leaves the value the view model already
            // had, instead of clearing it.
            if (discountDto.ValidFrom.HasValue)
            {
                ValidFrom = discountDto.ValidFrom.Value;
            }
            if (discountDto.ValidTo.HasValue)
            {
                ValidTo = discountDto.ValidTo.Value;
            }

            Distributors = AbstractEnumerationTable<Distributors, DistributorDto>.ET.Parent.IsDateValidInclusive(d => DateTime.Today, d => d.ToValidFrom, d => d.ToValidTo).OrderBy(d => d.Name).ToList();
			RaisePropertyChanged("Distributors");

			// The role flags are recomputed on every fill, and each one is raised so that bound
			// controls re-evaluate their visibility.
			IsSuperUser = SecurityService.IsUserInRole("WinClient.GrossToNet.SuperUserView");
            CanViewCogs = SecurityService.IsUserInRole("WinClient.GrossToNet.ViewCostPrice");
            CanViewAuctionPrice = SecurityService.IsUserInRole("WinClient.GrossToNet.ViewAuctionPrice");
            CanChangeOwner = SecurityService.IsUserInRole("WinClient.GrossToNet.ChangeOwner");
            IsViewHistoryUser = SecurityService.IsUserInRole("WinClient.GrossToNet.ViewHistory");

            RaisePropertyChanged("IsSuperUser");
            RaisePropertyChanged("CanViewAuctionPrice");
            RaisePropertyChanged("CanChangeOwner");
            RaisePropertyChanged("ShowOwnerLabel");
            RaisePropertyChanged("IsViewHistoryUser");

            // This only starts loading the template items. When a template is set, the work runs
            // through RunAsync, so the method can return before Items is refreshed.
            GetTemplateItemsAsync();

            initializing = false;
			FillProfiles(discountDto);

            // Comments are shown newest first. A DTO without comments yields an empty collection
            // rather than null.
            Comments = discountDto.Comments != null ? new ObservableCollection<G2NDiscountCommentDto>(discountDto.Comments.OrderByDescending(x => x.Date).ToList()) : new ObservableCollection<G2NDiscountCommentDto>();
            RaisePropertyChanged("Comments");
		}

        /// <summary>
        /// The StringBuilder gathers no messages here. The method's effect is to refresh the
        /// Templates and Users lists: the selected template is added back when GetTemplates no
        /// longer returns it, so the binding can still show it, and Users is limited to users
        /// active over the whole validity range.
        /// </summary>
        protected override string ValidateCriticalPath()
        {
            var sb = new StringBuilder();
            if (DistributorInstitutionViewModels.Any())
            {
                var templates = GetTemplates();
                if (_selectedTemplate != null && !templates.Any(t => t.Id == _selectedTemplate.Id))
                {
                    templates.Add(_selectedTemplate);
                }
                Templates = templates;
            }
            if (ValidFrom.HasValue && ValidTo.HasValue)
            {
                Users = ManageOrgStructureService.ListActiveUsers(ValidFrom.Value, ValidTo.Value).OrderBy(x => x.Name).ToList();
            }

            return sb.Length > 0 ? sb.ToString() : null;
        }

        /// <summary>
        /// These are the property names that the indexer below is asked to check.
        /// </summary>
        protected override IEnumerable<string> ValidatedColums
        {
            get
            {
                return new[] { "SelectedTemplate", "ValidFrom", "ValidTo", "Name", "User" };
            }
        }

        /// <summary>
        /// The indexer returns a message for an invalid column and string.Empty otherwise.
        /// ValidFrom and ValidTo share one check in a fixed order: From missing, To missing, then
        /// order. For example, From on day 10 and To on day 5 passes the first two checks and fails
        /// on the range message.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "Name":
                        if (string.IsNullOrEmpty(Name))
                        {
                            return dalnetix.Client.Win.SharedStrings.Resources.Strings.g2n_Validation_Name;
                        }
                        break;
                    case "SelectedTemplate":
                        if (SelectedTemplate == null)
                        {
                            return dalnetix.Client.Win.SharedStrings.Resources.Strings.g2n_Validation_SelectedTemplate;
                        }
                        break;
                    case "ValidFrom":
                    case "ValidTo":
                        if (!ValidFrom.HasValue)
                        {
                            return "Platnost Od musí být vyplněna";
                        }

                        if (!ValidTo.HasValue)
                        {
                            return "Platnost Do musí být vyplněna";
                        }

                        if (ValidFrom > ValidTo)
                        {
                            return dalnetix.Client.Win.SharedStrings.Resources.Strings.g2n_Validation_ValidFromTo;
                        }
                        break;
                    case "User":
                        if (User == null)
                        {
                            return "Je třeba vybrat vlastníka.";
                        }
                        break;
                }
                return string.Empty;
            }
        }

        public override void GetTemplateItemsAsync()
        {
            // Without a template, Items is replaced synchronously by an empty collection and
            // nothing is sent to the server.
            if (SelectedTemplate == null)
            {
                Items = new ItemsChangeObservableCollection<DiscountItemViewModelBase>();
                RaisePropertyChanged("Items");
                return;
            }

            RunAsync(async () =>
            {
                await GetItemsInternal();
            },
               () =>
               {
                   RaisePropertyChanged("Items");
               });
        }

        private async Task GetItemsInternal()
        {
            // The busy state is set before the server call and cleared only after the items and
            // profiles have been reapplied.
            BusyMessage = SharedStringsHelper.Text("G2N_RecalcRunning", "Probíhá přepočet dat...");
            SetBusy();
            var dto = CreateDto();

            // The selected template is put on the request only for a saved discount that already
            // has items.
            if (Items.Any() && Id != Guid.Empty)
            {
                dto.Template = SelectedTemplate;
            }

            var discountDto = await ServerProxy.Instance.PopulateDetail(dto);
            // When template loading is disabled, the server's items are cut down to products
            // already on screen. For example, if the current rows hold products A and B and the
            // server returns A, B and C, C is dropped.
            if (pDisableTemplateItemLoading)
            {
                discountDto.Items = discountDto.Items.Where(x => Items.Select(i => i.ProductId).ToList().Contains(x.Product.Id)).ToList();
            }
            GetItems(discountDto);
            FillProfiles(discountDto);

            BusyMessage = "";
            SetIdle();
        }

		
        /// <summary>
        /// A new collection is returned and the input is left unchanged. The descending sort on a
        /// bool puts true first, and the rows are then ordered by product name.
        /// </summary>
        protected override ItemsChangeObservableCollection<DiscountItemViewModelBase> Sort(ItemsChangeObservableCollection<DiscountItemViewModelBase> items)
        {
			ItemsChangeObservableCollection<DiscountItemViewModelBase> sorted = new ItemsChangeObservableCollection<DiscountItemViewModelBase>();
			
			foreach (var item in items.OrderByDescending(i => i.IsTenderApplicable).ThenBy(i => i.ProductName))
			{
				sorted.Add(item);
			}
			return sorted;
        }

		internal override DiscountItemViewModelBase GetItem(G2NDiscountItemDto itemDto)
        {
            // Every row is an ACCB item and inherits the discount's current IsSuperUser flag.
            var ret = DiscountItemViewModelACCB.Create(itemDto);
            ret.IsSuperUser = IsSuperUser;

            return ret;
        }

        protected override void OnItemAddedPerformed(DiscountItemViewModelBase item)
        {
            // The added item must be a DiscountItemViewModelACCB, as GetItem produces; any other
            // type makes this cast throw.
            DiscountItemViewModelACCB accbItem = (DiscountItemViewModelACCB)item;

            // Creating the copy from the DTO is followed by copying the display and pricing fields
            // one by one onto the new object.
            DiscountItemViewModelACCB duplicateItem = DiscountItemViewModelACCB.Create(accbItem.CreateDto());
            duplicateItem.ProductName = accbItem.ProductName;
            duplicateItem.ProductPrice = accbItem.ProductPrice;
            duplicateItem.ProductSap = accbItem.ProductSap;
            duplicateItem.CostPrice = accbItem.CostPrice;
            duplicateItem.MtpPrice = accbItem.MtpPrice;
            duplicateItem.FinBonus = accbItem.FinBonus;
            duplicateItem.ExistujiciSnizenaCena = accbItem.ExistujiciSnizenaCena;
            // ExistujiciFinancniBonus is taken from the source's ExistujiciFinancniBonus.
            duplicateItem.ExistujiciFinancniBonus = accbItem.ExistujiciFinancniBonus;
            duplicateItem.IsTenderApplicable = accbItem.IsTenderApplicable;
            duplicateItem.ConcurencyName = accbItem.ConcurencyName;
            duplicateItem.ConcurencyPrice = accbItem.ConcurencyPrice;
            // The copy continues where the source ends: a source ending on day 15 gives a copy
            // valid from day 16 with no end. A source without ValidTo gives a copy without
            // ValidFrom.
            duplicateItem.ValidFrom = accbItem.ValidTo?.AddDays(1);
            duplicateItem.ValidTo = null;
            // An empty Id marks the copy as a new item rather than another reference to the source
            // row.
            duplicateItem.Id = Guid.Empty;

            // The copy is placed immediately after the source row.
            Items.Insert(Items.IndexOf(accbItem) + 1, duplicateItem);
        }

        /// <summary>
        /// A row counts as changed when any one of these user-editable values is set. A null Items
        /// yields an empty list rather than null.
        /// </summary>
        public override List<DiscountItemViewModelBase> ChangedItems => Items?.Where(x => x.EstimatedAmount > 0 || x.LoweredPrice > 0 || !string.IsNullOrEmpty(x.Note) || !string.IsNullOrEmpty(x.ConcurencyName) || x.ConcurencyPrice > 0 || x.IsTenderApplicable).ToList() ?? new List<DiscountItemViewModelBase>();
    }
}
