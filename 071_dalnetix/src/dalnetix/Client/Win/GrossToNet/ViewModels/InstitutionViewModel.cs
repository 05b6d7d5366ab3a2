/*
 * Bindable state for choosing an institution: a name, the selected institution with its customer
 * codes, an edit flag, and a date that starts at today and is visible by default.
 * InstitutionWithCustomerCodes is a plain data holder with no notifications.
 */
using dalnetix.Client.Presentation.Shared;
using System;
using System.Collections.Generic;

namespace Dalnetix.Client.Win.GrossToNet.ViewModels
{
    public class InstitutionViewModel : BaseViewModel
    {
        private string _name;

        private InstitutionWithCustomerCodes _selectedInstitution;

        private bool _isEditable;
        /// <summary>
        /// Plain auto-property with no change notification, separate from Date.
        /// </summary>
        public DateTime SearchDate { get; set; }

        public InstitutionViewModel()
        {
            // Sets the backing fields directly, so no change notifications fire during
            // construction.
            _date = DateTime.Today;
            _isDateVisible = true;
        }

        public string Name
        {
            get => _name;
            set
            {
                // Name, IsEditable and IsDateVisible notify only on a real change, while
                // SelectedInstitution and Date notify on every assignment.
                if (_name != value)
                {
                    _name = value;
                    RaisePropertyChanged(nameof(Name));
                }
            }
        }

        public InstitutionWithCustomerCodes SelectedInstitution
        {
            get => _selectedInstitution;
            set
            {
                _selectedInstitution = value;
                RaisePropertyChanged(nameof(SelectedInstitution));
            }
        }

        public bool IsEditable
        {
            get => _isEditable;
            set
            {
                if (_isEditable == value)
                {
                    return;
                }

                _isEditable = value;
                RaisePropertyChanged(nameof(IsEditable));
            }
        }

        private DateTime _date;
        public DateTime Date 
        { 
            get => _date;
            set
            {
                _date = value;
                RaisePropertyChanged(nameof(Date));
            }
        }

        private bool _isDateVisible;
        public bool IsDateVisible
        {
            get => _isDateVisible;
            set
            {
                if(_isDateVisible == value)
                {
                    return;
                }
                _isDateVisible = value;
                RaisePropertyChanged(nameof(IsDateVisible));
            }
        }
    }

    public class InstitutionWithCustomerCodes
    {
        public Guid InstitutionId { get; set; }

        public string InstitutionFullName { get; set; }

        public string InstitutionIco { get; set; }

        public string InstitutionDto { get; set; }

        public List<Dalnetix.TOrder.Service.Contract.Dto.DistribInstCodeDto> CustomerCodes { get; set; }
    }
}
