/*
 * A view model for a discount that holds one tender institution, a list of customer codes,
 * comments and owner profiles, and that builds, checks and reloads its item rows. FillViewModel
 * loads a G2NDiscountDto into the properties, and CreateDto turns them back into a dto.
 * GetTemplateItemsAsync sends that dto to the server and rebuilds Items from the detail it
 * returns. The initializing flag is set while FillViewModel runs. The Tender_ pair of properties
 * shares one G2NDiscountDistribInstDto, which CreateDto adds to the dto's distributor
 * institutions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.EnumerationTables;
using Dalnetix.Core.Dao;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using dalnetix.Client.Win.Base.UIControls;
using Seltevan.Common.Utils;
using Dalnetix.Core.Dto;
using System.Collections.ObjectModel;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Security.Service.Contract.DTO;

namespace Dalnetix.Client.Win.GrossToNet.Types.B_SNIZ_CENA
{
    /// <summary>
    /// Adds to DiscountViewModelB a single tender institution, its own row sorting and copying, and
    /// validation of the Name, SelectedTemplate, ValidFrom, ValidTo and User columns.
    /// </summary>
    public class DiscountViewModelACCB : DiscountViewModelB, Dalnetix.Client.Win.GrossToNet.ViewModels.IMultipleCustomersViewModel, Dalnetix.Client.Win.GrossToNet.ViewModels.IUniversalProfilesViewModel, Dalnetix.Client.Win.GrossToNet.ViewModels.ICommentsViewModel
    {
        public UserDto CurrentUser => SecurityService.CurrentUser;

        public DiscountViewModelACCB() : base()
        {
        }

        /// <summary>
        /// Backing store for both Tender_ properties; it stays null until an institution is chosen
        /// or loaded.
        /// </summary>
        private G2NDiscountDistribInstDto _Tender_SelectedDiscountDistribInst;
        public G2NDiscountDistribInstDto Tender_SelectedDiscountDistribInst
        {
            get { return _Tender_SelectedDiscountDistribInst; }
            set { _Tender_SelectedDiscountDistribInst = value; RaisePropertyChanged("Tender_SelectedDiscountDistribInst"); }
        }

        public InstitutionDto Tender_SelectedInstitution
        {
            get
            {
                // Returns null when no tender entry exists yet.
                return Tender_SelectedDiscountDistribInst?.Institution;
            }
            set
            {
                // The ids are compared null-safely, so choosing the same institution again, or
                // setting null when nothing is selected, changes nothing.
                if (Tender_SelectedDiscountDistribInst?.Institution?.Id != value?.Id)
                {
                    // The first choice creates the wrapper entry; later choices only swap its
                    // Institution.
                    if (Tender_SelectedDiscountDistribInst != null)
                        Tender_SelectedDiscountDistribInst.Institution = value;
                    else
                        Tender_SelectedDiscountDistribInst = new G2NDiscountDistribInstDto() { Institution = value };

                    RaisePropertyChanged(nameof(Tender_SelectedInstitution));
                    // Run to refresh Templates and Users after the change.
                    ValidateCriticalPath();
                }
            }
        }

        protected override string ValidateCriticalPath()
        {
            var result = new StringBuilder();

            // The current template is added back when the fresh list lacks it, so the selection
            // stays in Templates.
            var templates = GetTemplates();
            if (_selectedTemplate != null && !templates.Any(t => t.Id == _selectedTemplate.Id))
            {
                templates.Add(_selectedTemplate);
            }
            this.Templates = templates;

            var mds = Locator.Get<IMaintainDistributorService>("MaintainDistributorService");
            foreach (var di in this.DistributorInstitutionViewModels)
            {
                // Each customer code is resolved at its own ValidFrom, or at SearchDate when it
                // has none, and each code that can't be resolved adds one line to the message.
                var inst = mds.GetInstitutionForCode(di.Distributor.Id, di.CustomerCode, di.ValidFrom ?? this.SearchDate);

                if (inst == null)
                {
                    result.AppendFormat(dalnetix.Client.Win.SharedStrings.Resources.Strings.errG2NInstitutionNotFound, di.Distributor.Name, di.CustomerCode).AppendLine();
                }
            }

            // Users are refreshed only when both dates are set.
            if (ValidFrom.HasValue && ValidTo.HasValue)
            {
                this.Users = ManageOrgStructureService.ListActiveUsers(ValidFrom.Value, ValidTo.Value).OrderBy(x => x.Name).ToList();
            }

            // Returns null rather than an empty string when every code resolved.
            return result.Length > 0 ? result.ToString() : null;
        }

        protected override IEnumerable<string> ValidatedColums
        {
            get
            {
                return new[] { "SelectedTemplate", "ValidFrom", "ValidTo", "Name", "User" };
            }
        }

        public override string this[string columnName]
        {
            get
            {
                // ValidFrom and ValidTo share one case, so both fields show the same message.
                switch (columnName)
                {
                    case "Name":
                        if (string.IsNullOrEmpty(Name))
                            return dalnetix.Client.Win.SharedStrings.Resources.Strings.g2n_Validation_Name;
                        break;
                    case "SelectedTemplate":
                        if (SelectedTemplate == null)
                            return dalnetix.Client.Win.SharedStrings.Resources.Strings.g2n_Validation_SelectedTemplate;
                        break;
                    case "ValidFrom":
                    case "ValidTo":
                        // Missing dates are checked before their order, so a range with no ValidTo
                        // reports that it is missing and not that it is out of order.
                        if (ValidFrom == null)
                            return "Platnost Od musí být vyplněna";
                        if (ValidTo == null)
                            return "Platnost Do musí být vyplněna";
                        if (ValidFrom > ValidTo)
                            return dalnetix.Client.Win.SharedStrings.Resources.Strings.g2n_Validation_ValidFromTo;
                        break;
                    case "User":
                        if (User == null)
                            return "Je třeba vybrat vlastníka.";
                        break;
                }

                // An empty string means the column is valid, or that this switch doesn't check it.
                return string.Empty;
            }
        }

        public override void GetTemplateItemsAsync()
        {
            // With no template, Items is reset to an empty collection and the server isn't called.
            if (SelectedTemplate == null)
            {
                Items = new ItemsChangeObservableCollection<DiscountItemViewModelBase>();
                RaisePropertyChanged("Items");

                return;
            }

            RunAsync(
                async () =>
                {
                    await GetItemsInternal();
                },
                () =>
                {
                    RaisePropertyChanged("Items");
                });
        }

        private async System.Threading.Tasks.Task GetItemsInternal()
        {
            BusyMessage = SharedStringsHelper.Text("G2N_RecalcRunning", "Probíhá přepočet dat...");
            SetBusy();

            var dto = CreateDto();
            // The template is attached only for a saved discount that already has rows.
            if (this.Items.Any() && this.Id != Guid.Empty)
            {
                dto.Template = this.SelectedTemplate;
            }
            var d = await ServerProxy.Instance.PopulateDetail(dto);

            if (this.pDisableTemplateItemLoading)
            {
                // When template loading is disabled, the server rows are cut to products already
                // in Items; for example, if Items holds A and B and the server returns A, B and C,
                // only A and B are kept.
                d.Items = d.Items.Where(x => Items.Select(i => i.ProductId).ToList().Contains(x.Product.Id)).ToList();
            }
            GetItems(d);
            FillProfiles(d);

            BusyMessage = "";
            SetIdle();
        }

        protected override ItemsChangeObservableCollection<DiscountItemViewModelBase> Sort(ItemsChangeObservableCollection<DiscountItemViewModelBase> items)
        {
            var result = new ItemsChangeObservableCollection<DiscountItemViewModelBase>();
            // Descending on a bool puts tender-applicable rows first, and each group is then
            // ordered by product name.
            foreach (var item in items.OrderByDescending(i => i.IsTenderApplicable).ThenBy(i => i.ProductName))
            {
                result.Add(item);
            }
            return result;
        }

        internal override Dalnetix.Client.Win.GrossToNet.ViewModels.DiscountItemViewModelBase GetItem(Dalnetix.GrossToNet.Contract.Dto.G2NDiscountItemDto itemDto)
        {
            // Each row is built as the ACCB row type and given the parent's super-user flag.
            var res = DiscountItemViewModelACCB.Create(itemDto);
            res.IsSuperUser = this.IsSuperUser;
            return res;
        }

        protected override void OnItemAddedPerformed(DiscountItemViewModelBase item)
        {
            // The cast requires the row to be a DiscountItemViewModelACCB and throws an
            // InvalidCastException for any other row type.
            DiscountItemViewModelACCB vm = (DiscountItemViewModelACCB)item;
            // The copy is built from the source row's dto, and the display fields are then copied
            // one by one.
            DiscountItemViewModelACCB newVm = DiscountItemViewModelACCB.Create(vm.CreateDto());
            newVm.ProductName = vm.ProductName;
            newVm.ProductPrice = vm.ProductPrice;
            newVm.ProductSap = vm.ProductSap;
            newVm.CostPrice = vm.CostPrice;
            newVm.MtpPrice = vm.MtpPrice;
            newVm.FinBonus = vm.FinBonus;
            newVm.ExistujiciSnizenaCena = vm.ExistujiciSnizenaCena;
            // The new row's ExistujiciFinancniBonus is filled from ExistujiciFinancniBonus
            // of the source row.
            newVm.ExistujiciFinancniBonus = vm.ExistujiciFinancniBonus;
            newVm.IsTenderApplicable = vm.IsTenderApplicable;
            newVm.ConcurencyName = vm.ConcurencyName;
            newVm.ConcurencyPrice = vm.ConcurencyPrice;
            // The copy starts the day after the source ends: a source valid to day 10 gives a copy
            // from day 11, and it has no end. If the source has no end, the copy has no start.
            newVm.ValidFrom = vm.ValidTo?.AddDays(1);
            newVm.ValidTo = null;
            // Clearing the Id keeps the copy from carrying the source row's identity.
            newVm.Id = Guid.Empty;

            // Puts the copy directly below its source row.
            Items.Insert(Items.IndexOf(vm) + 1, newVm);
        }

        public override List<DiscountItemViewModelBase> ChangedItems
        {
            get
            {
                if (Items == null)
                {
                    return new List<DiscountItemViewModelBase>();
                }

                // A row counts as changed if any of these fields is set; a row whose only setting
                // is IsTenderApplicable counts as well.
                return Items.Where(x => x.EstimatedAmount > 0 || x.LoweredPrice > 0 ||
                    !string.IsNullOrEmpty(x.Note) || !string.IsNullOrEmpty(x.ConcurencyName) || x.ConcurencyPrice > 0 || x.IsTenderApplicable).ToList();
            }
        }

        public override G2NDiscountDto CreateDto()
        {
            G2NDiscountDto res = base.CreateDto();
            if (Tender_SelectedDiscountDistribInst != null)
            {
                // The tender entry is appended, and the filter below then removes any entry with
                // no institution, no code and no distributor id.
                res.DistributorInstitutions.Add(Tender_SelectedDiscountDistribInst);
            }
            res.DistributorInstitutions = res.DistributorInstitutions.Where(x => x.Institution != null || !string.IsNullOrEmpty(x.DistributorInstitutionCode) || x.DistributorId.HasValue).ToList();
            // Comments becomes null in the dto when the view model has none.
            res.Comments = Comments?.ToList();

            return res;
        }

        public override void FillViewModel(G2NDiscountDto discountDto)
        {
            // Stays true while properties are filled, until the reset after GetTemplateItemsAsync
            // is started.
            initializing = true;

            DistributorInstitutionViewModels.Clear();
            if (discountDto.DistributorInstitutions != null)
            {
                // Entries without an institution become customer-code rows, and only the first
                // entry with an institution becomes the tender selection. If there is no such
                // entry, the previous tender selection is kept.
                foreach (var x in discountDto.DistributorInstitutions.Where(x => x.Institution == null))
                {
                    DistributorInstitutionViewModels.Add(new CustomerCodeViewModel(x, SearchDate));
                }
                if (discountDto.DistributorInstitutions.Any(x => x.Institution != null))
                {
                    Tender_SelectedDiscountDistribInst = discountDto.DistributorInstitutions.FirstOrDefault(x => x.Institution != null);
                }
            }

            this.pDisableTemplateItemLoading = discountDto.DontLoadTemplateItems;
            if (discountDto.OwnerOrgUnits != null)
            {
                UserOrgUnits = string.Join(",", discountDto.OwnerOrgUnits.ToArray());
            }
            Id = discountDto.Id;
            // The header is editable only for an unsaved discount, that is, one with an empty Id.
            _editHeader = (Id == Guid.Empty);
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
            // Sets the backing field, not the SelectedTemplate property.
            _selectedTemplate = discountDto.Template;
            Bonus = discountDto.Bonus;
            Note = discountDto.Note;
            DistributorNumber = discountDto.DistributorNumber;
            Name = discountDto.Name;
            RequestedFrom = discountDto.RequestedFrom;
            RequestedTo = discountDto.RequestedTo;

            // A null date in the dto leaves the current ValidFrom or ValidTo as it was.
            if (discountDto.ValidFrom != null)
                ValidFrom = discountDto.ValidFrom.Value;

            if (discountDto.ValidTo != null)
                ValidTo = discountDto.ValidTo.Value;

            // Only distributors valid today, with both bounds inclusive, are listed, sorted by
            // name.
            Distributors = Dalnetix.TOrder.Service.Contract.ET.Distributors.ET.Parent.IsDateValidInclusive(d => DateTime.Today, d => d.ToValidFrom, d => d.ToValidTo).OrderBy(d => d.Name).ToList();
            RaisePropertyChanged("Distributors");

            // Each permission flag comes from one named role check.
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
            // The item load starts while initializing is still true.
            GetTemplateItemsAsync();

            initializing = false;

            FillProfiles(discountDto);
            // Comments are shown newest first, and a null list becomes an empty collection.
            Comments = discountDto.Comments != null ? new ObservableCollection<G2NDiscountCommentDto>(discountDto.Comments.OrderByDescending(x => x.Date).ToList()) : new ObservableCollection<G2NDiscountCommentDto>();
            RaisePropertyChanged("Comments");
        }
    }
}
