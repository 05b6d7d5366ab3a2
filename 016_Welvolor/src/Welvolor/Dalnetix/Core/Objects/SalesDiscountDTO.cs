/*
 * Bindable row for one sales discount: each property stores its value in a backing field and
 * raises PropertyChanged only when the new value differs, so bound views refresh on real edits
 * only. The DisplayNameLocAttribute on each shown property attaches a label key to it.
 * SalesDiscountBO fills instances from the discount value objects.
 */
using System;
using System.ComponentModel;
using welvolor.Common.Utils;
namespace welvolor.dalnetix.Core.Objects
{
    public class SalesDiscountDTO : INotifyPropertyChanged
    {
        private Guid _id;
        private DateTime _validFrom;
        private DateTime _validTo;
        private string _productGroupName;
        /// <summary>
        /// These four fields are nullable; assigning null when the field already holds null raises
        /// nothing.
        /// </summary>
        private string? _dynFieldName;
        private string? _dynFieldValue;
        private double? _percentage;
        private decimal? _price;

        public Guid Id
        {
            get => _id; 
            set
            {
                // Each setter compares before storing, so assigning the current value raises no
                // event.
                if (_id != value)
                {
                    _id = value;
                    RaisePropertyChanged(nameof(Id));
                }
            }
        }

        [DisplayNameLocAttribute("lblFrom")]
        public DateTime ValidFrom
        {
            get => _validFrom; 
            set
            {
                // DateTime equality compares ticks only, so assigning the same instant with a
                // different Kind neither stores it nor raises the event.
                if (_validFrom != value)
                {
                    _validFrom = value;
                    RaisePropertyChanged(nameof(ValidFrom));
                }
            }
        }

        [DisplayNameLocAttribute("lblTo")]
        public DateTime ValidTo
        {
            get => _validTo; 
            set
            {
                if (_validTo != value)
                {
                    _validTo = value;
                    RaisePropertyChanged(nameof(ValidTo));
                }
            }
        }

        [DisplayNameLocAttribute("lblProductGroup")]
        public string ProductGroupName
        {
            get => _productGroupName; 
            set
            {
                if (_productGroupName != value)
                {
                    _productGroupName = value;
                    RaisePropertyChanged(nameof(ProductGroupName));
                }
            }
        }

        [DisplayNameLocAttribute("lblProfileName")]
        public string? DynFieldName
        {
            get => _dynFieldName; 
            set
            {
                if (_dynFieldName != value)
                {
                    _dynFieldName = value;
                    RaisePropertyChanged(nameof(DynFieldName));
                }
            }
        }

        [DisplayNameLocAttribute("lblProfileValue")]
        public string? DynFieldValue
        {
            get => _dynFieldValue; 
            set
            {
                if (_dynFieldValue != value)
                {
                    _dynFieldValue = value;
                    RaisePropertyChanged(nameof(DynFieldValue));
                }
            }
        }

        [DisplayNameLocAttribute("TO_Discount_value")]
        public double? Percentage
        {
            get => _percentage; 
            set
            {
                // Nullable comparison treats null and null as equal, but NaN never equals itself,
                // so assigning NaN again raises the event each time.
                if (_percentage != value)
                {
                    _percentage = value;
                    RaisePropertyChanged(nameof(Percentage));
                }
            }
        }

        [DisplayNameLocAttribute("txtDiscount")]
        public decimal? Price
        {
            get => _price; 
            set
            {
                // Decimal equality ignores scale: 1.0 and 1.00 count as equal, so after assigning
                // 1.00 the field keeps 1.0 and no event fires.
                if (_price != value)
                {
                    _price = value;
                    RaisePropertyChanged(nameof(Price));
                }
            }
        }

        /// <summary>
        /// The field is set before this runs, so handlers that read the property see the new value;
        /// with no subscribers, the null-conditional call does nothing.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler? PropertyChanged;
    }
}
