/*
 * Keeps the discounts of one institution and offers a filtered view of them. The filter flag and
 * the date are inputs, and FilteredDiscountList is worked out again on each read from the current
 * list and fields. Changing either input also raises a change notice for the list, so bindings
 * read it again. GetDiscountList loads the list synchronously and sets the loading flag around the
 * call.
 */
using TelsaVio.Core.Values;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Linq;
using welvolor.dalnetix.Core.Objects;

namespace dalnetix.Client.Presentation.SalesData
{
    public class InstitutionSalesDataViewModel : ReactiveObject
    {
        private readonly InstitutionVO _institution;

        private bool _discountListLoading;
        /// <summary>
        /// Filtering is on by default and the date starts at today, so at first only discounts
        /// valid today appear.
        /// </summary>
        private bool _isDiscountListFiltered = true;

        private DateTime _discountFilterDate = DateTime.Today;
        private List<SalesDiscountDTO> _fullDiscountList = new List<SalesDiscountDTO>();

        public InstitutionSalesDataViewModel(InstitutionVO institution)
        {
            // A null institution is rejected here, because GetDiscountList reads its Id later.
            _institution = institution ?? throw new ArgumentNullException(nameof(institution));
        }

        /// <summary>
        /// When true, only discounts valid on <see cref="DiscountFilterDate"/> are shown.
        /// </summary>
        public bool IsDiscountListFiltered
        {
            get => _isDiscountListFiltered;
            set
            {
                if (_isDiscountListFiltered != value)
                {
                    _isDiscountListFiltered = value;
                    this.RaisePropertyChanged();
                    this.RaisePropertyChanged(nameof(FilteredDiscountList));
                }
            }
        }

        public DateTime DiscountFilterDate
        {
            get => _discountFilterDate;
            set
            {
                if (_discountFilterDate != value)
                {
                    _discountFilterDate = value;
                    this.RaisePropertyChanged();
                    this.RaisePropertyChanged(nameof(FilteredDiscountList));
                }
            }
        }

        public bool DiscountListLoading
        {
            get => _discountListLoading;
            set
            {
                if (_discountListLoading != value)
                {
                    _discountListLoading = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        public IEnumerable<SalesDiscountDTO> FilteredDiscountList
        {
            get
            {
                // The query is lazy and reads the fields each time it is enumerated. Both bounds
                // are inclusive: with ValidFrom 1 March and ValidTo 31 March, a filter date of 31
                // March shows the discount and 1 April hides it. When filtering is off, every
                // loaded discount passes.
                return _fullDiscountList.Where(d =>
                    !_isDiscountListFiltered ||
                    (d.ValidFrom <= DiscountFilterDate && d.ValidTo >= DiscountFilterDate));
            }
        }

        /// <summary>
        /// Both loading-flag changes happen within this one call. If ListForInstitution throws,
        /// DiscountListLoading stays true and the old list is kept.
        /// </summary>
        public void GetDiscountList()
        {
            DiscountListLoading = true;
            _fullDiscountList = SalesDiscountBO.ListForInstitution(_institution.Id);
            // Assigning the field raises no notice, so the filtered list is announced here by
            // hand.
            this.RaisePropertyChanged(nameof(FilteredDiscountList));
            DiscountListLoading = false;
        }
    }
}
