/*
 * Wraps one link between a distributor's institution code and an institution, with an optional
 * separate bill-to distributor and code. The dto constructor copies a stored link in and turns the
 * distributor ids into distributor objects. CreateDto writes the edited values back out, and Clone
 * copies only the search date, codes, distributors and selections. The institution and bill-to
 * display strings are computed on each read and raise no notifications of their own.
 */
using System;
using System.Reactive;
using dalnetix.Client.Presentation.Shared;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.ET;
using ReactiveUI;
using SharedStrings = dalnetix.Client.Win.SharedStrings;

namespace Dalnetix.Client.Win.GrossToNet.ViewModels
{
    public class CustomerCodeViewModel : BaseViewModel
    {
        private DistribInstCodeDto _selected;
        private DistribInstCodeDto _selectedBillTo;
        private DistributorDto _distributor;
        private DateTime? _validFrom;
        private DateTime? _validTo;

        public Guid G2NDiscountDistribInst { get; set; }

        public DateTime SearchDate { get; set; }

        public string CustomerCode { get; set; }


        public string CustomerCodeBillTo { get; set; }

        public DistributorDto Distributor
        {
            get => _distributor;
            set
            {
                _distributor = value;
                RaisePropertyChanged();
            }
        }

        public DistributorDto BillToDistributor { get; set; }


        public DateTime? ValidFrom
        {
            get => _validFrom;
            set
            {
                _validFrom = value;
                RaisePropertyChanged();
                // ValidFromORToSet is computed from both dates, so each date setter announces it
                // too; without this, a binding on it would keep a stale value.
                RaisePropertyChanged("ValidFromORToSet");
            }
        }

        public DateTime? SelectedDate { get; set; }

        public Guid Id { get; set; }

        public DateTime? ValidTo
        {
            get => _validTo;
            set
            {
                _validTo = value;
                RaisePropertyChanged();
                RaisePropertyChanged("ValidFromORToSet");
            }
        }

        public string SelectedHolding { get; set; }

        public bool UsedInFinBonus { get; set; }

        public bool ValidFromORToSet => ValidFrom.HasValue || ValidTo.HasValue;

        public DistribInstCodeDto Selected
        {
            get => _selected;
            set
            {
                // An assignment equal to the current value raises no notification.
                if (_selected == value)
                    return;

                _selected = value;
                RaisePropertyChanged();
            }
        }

        public DistribInstCodeDto SelectedBillTo
        {
            get => _selectedBillTo;
            set
            {
                if (_selectedBillTo == value)
                    return;

                _selectedBillTo = value;
                RaisePropertyChanged();
            }
        }

        public CustomerCodeViewModel()
        {
        }

        public CustomerCodeViewModel(G2NDiscountDistribInstDto dto, DateTime date)
        {
            Id = dto.Id;
            SearchDate = date;
            CustomerCode = dto.DistributorInstitutionCode;
            // A null id leaves Distributor null, and DistributorName then shows the
            // all-distributors text.
            Distributor = dto.DistributorId != null
                ? Distributors.ET.FindById(dto.DistributorId.Value)
                : null;
            BillToDistributor = dto.BillToDistributorId != null
                ? Distributors.ET.FindById(dto.BillToDistributorId.Value)
                : null;

            // Selected is assigned again below, so after construction it holds only the
            // institution and its id, not dto.CodeDto.
            Selected = dto.CodeDto;
            SelectedBillTo = dto.BillToCodeDto;
            CustomerCodeBillTo = dto.BillToDistributorInstitutionCode;
            ValidFrom = dto.ValidFrom;
            ValidTo = dto.ValidTo;


            // InstitutionId comes from the same source as Institution: dto.Institution.Id if set,
            // else the code's institution id, else Guid.Empty. For example, with no direct
            // institution and a CodeDto whose institution is null, Institution is null and
            // InstitutionId is Guid.Empty.
            Selected = new DistribInstCodeDto
            {
                // Instituce je ve Vazbách plněna přímo nebo se dosazuje pro Lokální úhrady z tabulky DistribInstCode
                Institution = dto.Institution ?? dto.CodeDto?.Institution,
                InstitutionId = dto.Institution != null
                    ? dto.Institution.Id
                    : dto.CodeDto?.Institution != null
                        ? dto.CodeDto?.Institution?.Id
                        : Guid.Empty
            };

            UsedInFinBonus = dto.UsedInFinBonus;
        }
        /// <summary>
        /// Builds a fresh dto from the current fields. With fillInstitutionProperty true, Selected
        /// must be non-null, because its Institution is read without a null check.
        /// </summary>
        public G2NDiscountDistribInstDto CreateDto(bool fillInstitutionProperty = false)
        {
            var dto = new G2NDiscountDistribInstDto { Id = this.Id };
            dto.DistributorId = this.Distributor?.Id;
            dto.DistributorInstitutionCode = this.CustomerCode;
            dto.BillToDistributorInstitutionCode = this.CustomerCodeBillTo;
            dto.BillToDistributorId = this.BillToDistributor != null ? BillToDistributor.Id : null;
            dto.UsedInFinBonus = UsedInFinBonus;
            if (fillInstitutionProperty)
            {
                dto.Institution = Selected.Institution;
            }

            // A date is copied only when it is set, so a missing date leaves the new dto's default
            // for that property.
            if (this.ValidFrom.HasValue)
                dto.ValidFrom = this.ValidFrom;

            if (this.ValidTo.HasValue)
                dto.ValidTo = this.ValidTo;

            return dto;
        }

        /// <summary>
        /// The copy gets Guid.Empty as its Id, no validity dates and UsedInFinBonus false, because
        /// only the listed members are carried over.
        /// </summary>
        public CustomerCodeViewModel Clone()
        {
            return new CustomerCodeViewModel
            {
                SearchDate = this.SearchDate,
                CustomerCode = this.CustomerCode,
                Distributor = this.Distributor,
                BillToDistributor = this.BillToDistributor,
                Selected = this.Selected,
                SelectedBillTo = this.SelectedBillTo,
                CustomerCodeBillTo = this.CustomerCodeBillTo,
            };
        }

        /// <summary>
        /// PrintName is preferred and Name is the fallback; these institution properties yield null
        /// when Selected or its institution is missing.
        /// </summary>
        public string InstitutionName => Selected?.Institution?.PrintName ?? Selected?.Institution?.Name;
        public string InstitutionAddress => Selected?.Institution?.Address?.PrintName;
        public string InstitutionTypeName => Selected?.Institution?.InstitutionTypeName;
        public string InstitutionIdno2 => Selected?.Institution?.Idno2;
        public string DistributorName => Distributor != null ? Distributor.Name : SharedStrings.Resources.Strings.AllDistributors;

        /// <summary>
        /// Falls back to the own distributor and code unless both a bill-to distributor and a
        /// bill-to code exist; a null Distributor is shown as all distributors.
        /// </summary>
        public string BillToDisplayDistributor => "Bill To: " + (BillToDistributor != null && SelectedBillTo != null
                   ? BillToDistributor.Name + ": " + CustomerCodeBillTo
                   : DistributorName + ": " + CustomerCode);

        /// <summary>
        /// The bill-to institution is used only when both a bill-to distributor and a bill-to code
        /// exist, and its Institution and Address are then read without null checks. Otherwise
        /// Selected is used, and with no Selected the result is " ()".
        /// </summary>
        public string BillToDisplayInstitution => " (" + (BillToDistributor != null && SelectedBillTo != null
            ? SelectedBillTo.Institution.Name + ", " + SelectedBillTo.Institution.Address.PrintName
            : Selected != null
                ? Selected?.Institution?.Name + ", " + Selected?.Institution?.Address?.PrintName
                : "") + ")";
    }
}
