/*
 * Edits a discount whose distributor rows also carry a set of selected chains, and validates the
 * header when editing ends. FillViewModel loads a DTO into the fields and the chain and
 * distributor checkbox lists, then fetches child discounts in the background. CreateDto writes the
 * chain selection back into every distributor row as one pipe-joined string, which is split apart
 * again on load. An added item row is copied into a follow-on row that starts the day after the
 * source ends.
 */
using Dalnetix.Client.Win.GrossToNet.Helpers;
using Dalnetix.Core.Dto;
using Dalnetix.GrossToNet.Contract.Dto;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Dalnetix.Client.Win.GrossToNet.Types
{
	public class DiscountViewModelGLENE_Retezec_Rust : DiscountViewModelLORSARA_Retezec_Letak
	{
		public DiscountViewModelGLENE_Retezec_Rust()
			: base()
		{
			this.ChainsWithCheckbox = new StringWithCheckboxCollection(this.Chains);
			// Any change to the distributor checkboxes runs the critical path validation again.
			this.DistributorsWithCheckbox.PropertyChanged += (sender, args) =>
			{
				RunCriticalPathValidation();
			};
		}

		public override bool EditHeader
		{
			get
			{
				return base.EditHeader;
			}
			set
			{
				// Validation runs when header editing is switched off, before the new value is
				// stored.
				if (value == false)
					RunCriticalPathValidation();

				base.EditHeader = value;
			}
		}

		internal override ViewModels.DiscountItemViewModelBase GetItem(G2NDiscountItemDto itemDto)
		{
			DiscountItemViewModelGLENE_Retezec_Rust item = DiscountItemViewModelGLENE_Retezec_Rust.Create(itemDto);
			item.IsSuperUser = IsSuperUser;
			item.IsEditable = this.IsEditable;
			return item;
		}

		protected override void OnItemAddedPerformed(ViewModels.DiscountItemViewModelBase item)
		{
			DiscountItemViewModelGLENE_Retezec_Rust itmem = (DiscountItemViewModelGLENE_Retezec_Rust)item;
			// CreateDto carries only the product id, so name, price and Sap are copied by hand.
			// The copy continues from the day after the source ends: a source ending on the 10th
			// gives one starting on the 11th. It has no end date and an empty Id, so it is saved
			// as a new row, and it is inserted just below the source.
			DiscountItemViewModelGLENE_Retezec_Rust newItmem = DiscountItemViewModelGLENE_Retezec_Rust.Create(itmem.CreateDto());

			newItmem.ProductName = itmem.ProductName;
			newItmem.ProductPrice = itmem.ProductPrice;
			newItmem.ProductSap = itmem.ProductSap;
			newItmem.ValidFrom = itmem.ValidTo == null ? null : (DateTime?)itmem.ValidTo.Value.AddDays(1);
			newItmem.ValidTo = null;
			newItmem.Id = System.Guid.Empty;

			this.Items.Insert(this.Items.IndexOf(itmem) + 1, newItmem);
		}

		public override G2NDiscountDto CreateDto()
		{
			var dto = base.CreateDto();
			dto.DisableCreatingTO = false;

			List<G2NDiscountDistribInstDto> distributorInstitutions =
				this.DistributorInstitutions == null ? new List<G2NDiscountDistribInstDto>() : this.DistributorInstitutions.ToList();

			this.DistributorsWithCheckbox.Update(distributorInstitutions);

			// If there is no distributor row but chains are selected, an empty row is added so the
			// chain selection still reaches the DTO.
			if (distributorInstitutions.Count == 0 && this.ChainsWithCheckbox.SelectedItems.Any())
				distributorInstitutions.Add(new G2NDiscountDistribInstDto());

			// Every row gets the same string; chains A and B give "A|B".
			foreach (G2NDiscountDistribInstDto distributorInstution in distributorInstitutions)
				distributorInstution.DynFieldValue = String.Join("|", this.ChainsWithCheckbox.SelectedItems);

			dto.DistributorInstitutions = distributorInstitutions;

			return dto;
		}

		public override void FillViewModel(G2NDiscountDto discountDto)
		{
			// Initializing stays true while the fields are filled and is cleared just before the
			// single validation run at the end.
			this.Initializing = true;
			this.pDisableTemplateItemLoading = discountDto.DontLoadTemplateItems;

			if (discountDto.OwnerOrgUnits != null)
				this.UserOrgUnits = String.Join(",", discountDto.OwnerOrgUnits.ToArray());

			this.Id = discountDto.Id;
			// A discount without an Id is new, so its header opens in edit mode. The field is set
			// directly, which bypasses the EditHeader setter and its validation.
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
			this.DontDeleteMissingItems = discountDto.DontDeleteMissingItems;
			this.EndAllIntersectionsOnAction = discountDto.EndAllIntersectionsOnAction;
			this.GetItems(discountDto);
			this._selectedTemplate = discountDto.Template;
			this.Bonus = discountDto.Bonus;
			this.Note = discountDto.Note;
			this.DistributorNumber = discountDto.DistributorNumber;
			this.Name = discountDto.Name;
			this.RequestedFrom = discountDto.RequestedFrom;
			this.RequestedTo = discountDto.RequestedTo;
			this.DisableCreatingTo = discountDto.DisableCreatingTO;
			this.IsViewHistoryUser = SecurityService.IsUserInRole("WinClient.GrossToNet.ViewHistory");
			this.RaisePropertyChanged("IsViewHistoryUser");
			this.CanCreateAssessment = G2NLocal.GetG2NModuleSettings().ParentChildTypePairs.Any(x => x.Value.Contains(discountDto.Type.Id)) && G2NLocal.GetG2NModuleSettings().ParentPossibleStates.Contains(discountDto.State.Id);
			this.ValidFrom = discountDto.ValidFrom ?? DateTime.Today;
			this.ValidTo = discountDto.ValidTo ?? DateTime.Today;
			this.Frequency = discountDto.Frequency;
			this.DisableCreatingTo = discountDto.DisableCreatingTO;
			this.CanChangeOwner = SecurityService.IsUserInRole("WinClient.GrossToNet.ChangeOwner");
			this.RaisePropertyChanged("ShowOwnerLabel");
			this.CanViewCogs = SecurityService.IsUserInRole("WinClient.GrossToNet.ViewCostPrice");
			this.RaisePropertyChanged("Any_MtpPrice");

			this.FillProfiles(discountDto);

			if (discountDto.DistributorInstitutions != null)
				this.DistributorInstitutions = new ObservableCollection<G2NDiscountDistribInstDto>(discountDto.DistributorInstitutions);

			var distributorInstitutions = discountDto.DistributorInstitutions ?? new List<G2NDiscountDistribInstDto>();
			// Chain names are read back by splitting each row's string on '|' and dropping
			// duplicates. Null rows and null strings are skipped.
			this.ChainsWithCheckbox.Load(distributorInstitutions.Where(x => x != null && x.DynFieldValue != null).SelectMany(x => x.DynFieldValue.Split('|')).Distinct());
			this.DistributorsWithCheckbox.Load(distributorInstitutions);

			this.Initializing = false;
			this.RunCriticalPathValidation();

			// Children are fetched in the background, leaving out this discount itself and any
			// discarded ones; the view is notified once the list is set.
			RunAsync(() =>
			{
				this.Children = ServerProxy.Instance.GetChildren(this.Id).Where((x) => x.Id != Id && x.State.Key != "G2N_DISCARDED").ToList();
			},
			() =>
			{
				this.RaisePropertyChanged("Children");
			});
		}

		protected override System.Collections.Generic.IEnumerable<string> ValidatedColums
		{
			get
			{
				return new System.Collections.Generic.List<string>() { "SelectedTemplate", "ValidFrom", "ValidTo", "Name", "Items" };
			}
		}

		public override DateTime? ValidFrom
		{
			get
			{
				return base.ValidFrom;
			}
			set
			{
				if (this.ValidFrom == value)
					return;

				// A null value is not stored; only the notification is raised, so bound controls
				// read the kept date again.
				if (value == null)
				{
					this.RaisePropertyChanged("ValidFrom");
					return;
				}
				// RequestedFrom follows ValidFrom while the two are equal or ValidFrom is still
				// empty. Once RequestedFrom holds a different date, it is left alone.
				if (RequestedFrom == ValidFrom || ValidFrom == null)
					RequestedFrom = value.Value;

				base.ValidFrom = value;
				base.RaisePropertyChanged("ValidFrom");
			}
		}
	}
}
