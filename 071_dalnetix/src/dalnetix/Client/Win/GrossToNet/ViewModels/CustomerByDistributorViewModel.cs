/*
 * Backs a distributor-and-customer-code picker. It loads the top-level distributors once, at
 * construction, and looks up a chain name when a code with an institution is selected. Setters
 * raise PropertyChanged under the property's name, most of them only when the value actually
 * changes. The chain lookup uses the Date current at selection time. Changing Date afterwards does
 * not refresh ChainName, so Date must be set before Selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using dalnetix.Client.Presentation.Shared;
using Dalnetix.Client.Win.GrossToNet.Provider;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using TelsaVio.Core.Values;

namespace Dalnetix.Client.Win.GrossToNet.ViewModels
{
    public class CustomerByDistributorViewModel : BaseViewModel
    {
        private readonly IEnumerable<DistributorDto> _distributors;
        private DistributorDto _distributor;
        private string _customerNumber;
        private string _chainName;
        private DistribInstCodeDto _selected;
        private bool _isEditable;
        private DateTime _date;
        private bool _isDateVisible;
        /// <summary>
        /// Used only by the Selected setter to look up the chain name.
        /// </summary>
        private readonly InstitutionByCodeProvider provider = new InstitutionByCodeProvider();

        public CustomerByDistributorViewModel()
        {
            // Defaults to today's date with the date shown.
            _date = DateTime.Today;
            _isDateVisible = true;
            IMaintainDistributorService service = Locator.Get<IMaintainDistributorService>("MaintainDistributorService");
            // Keeps only distributors with no parent, sorted by name. ToList materializes them, so
            // the service is queried once and the same list is reused for every binding.
            _distributors = service.GetAllDistributors().Where(d => d.Parent == null).OrderBy(d => d.Name).ToList();
        }

        public IEnumerable<DistributorDto> Distributors
        {
            get { return _distributors; }
        }

        public DistributorDto Distributor
        {
            get { return _distributor; }
            set
            {
                if (value != _distributor)
                {
                    _distributor = value;
                    RaisePropertyChanged("Distributor");
                }
            }
        }

        public string CustomerNumber
        {
            get { return _customerNumber; }
            set
            {
                if (_customerNumber != value)
                {
                    _customerNumber = value;
                    RaisePropertyChanged("CustomerNumber");
                }
            }
        }

        public string ChainName
        {
            get { return _chainName; }
            set
            {
                if (_chainName != value)
                {
                    _chainName = value;
                    RaisePropertyChanged("ChainName");
                }
            }
        }

        public DistribInstCodeDto Selected
        {
            get { return _selected; }
            set
            {
                // Re-assigning the current value returns early, which also skips the chain lookup.
                if (_selected == value) return;

                _selected = value;
                // ChainName is replaced only when the new selection has an Institution. Clearing
                // the selection, or picking a code without one, leaves the previous ChainName in
                // place.
                if (Selected != null && Selected.Institution != null)
                {
                    // The lookup sends the selection's distributor id and code along with the
                    // current Date.
                    ChainName = provider.GetChain(Selected.DistributorId, Selected.Code, Date);
                }
                // Because of this order, the ChainName change notification fires before the one
                // for Selected.
                RaisePropertyChanged("Selected");
            }
        }

        public bool IsEditable
        {
            get { return _isEditable; }
            set
            {
                if (_isEditable == value) return;

                _isEditable = value;
                RaisePropertyChanged("IsEditable");
            }
        }

        public DateTime Date
        {
            get { return _date; }
            set
            {
                _date = value;
                RaisePropertyChanged("Date");
            }
        }

        public bool IsDateVisible
        {
            get { return _isDateVisible; }
            set
            {
                if (_isDateVisible == value) return;

                _isDateVisible = value;
                RaisePropertyChanged("IsDateVisible");
            }
        }
    }
}
