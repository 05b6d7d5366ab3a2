using dalnetix.Client.Presentation.Shared;
using Dalnetix.Client.Win.GrossToNet;
using Dalnetix.Core;
using Dalnetix.GrossToNet.Contract.Dto;
using TelsaVio.Client.Win.Base.Services;
using ReactiveUI;
using System;

using System.Collections.Generic;
using System.Linq;
using System.Reactive;

namespace welvolor.dalnetix.Client.Win.App.GrossToNet.ViewModels
{
    /// <summary>
    /// Loads unassessed discounts for a chosen period and sends the checked ones to the server to
    /// be finalised as new discounts.
    /// </summary>
    public class MultiAssessmentViewModel : BaseViewModel
    {
        public ReactiveCommand<Unit, Unit> LoadDiscountsCommand { get; private set; }

        public MultiAssessmentViewModel()
        {
            // Subtracting the day number and adding one gives the 1st, e.g. 17 March minus 17 days
            // plus one is 1 March.
            ValidFrom = DateTime.Today.AddDays(-DateTime.Today.Date.Day + 1); //first day of current month
            // Day zero of the month is the previous month's last day, so adding one month gives
            // this month's last day, e.g. 17 March gives 28 February, then 31 March.
            ValidTo = DateTime.Today.AddDays(-DateTime.Today.Date.Day).AddMonths(1); //last day of current month

            LoadDiscountsCommand = ReactiveCommand.Create(LoadDiscounts);
        }

        private bool _AllMarked = false;

        public DateTime ValidFrom { get; set; }
        public DateTime ValidTo { get; set; }
        public bool AllMarked
        {
            get { return _AllMarked; }
            set
            {
                _AllMarked = value;
                RaisePropertyChanged("MarkAllButtonCaption");
            }
        }

        public string MarkAllButtonCaption
        {
            get
            {
                // The caption is the reverse of the flag, so false shows the remove-all text and
                // true shows the select-all text.
                if (!AllMarked)
                {
                    return "Odebrat vše";
                }
                return "Vybrat vše";
            }
        }

        private List<MultiAssessmentItemViewModel> _items;
        public List<MultiAssessmentItemViewModel> Items
        {
            get { return _items; }
            set { _items = value; RaisePropertyChanged("Items"); }
        }

        public bool CanCreateAss
        {
            get
            {
                return _CanCreateAss; }
            set
            {
                _CanCreateAss = value;
                RaisePropertyChanged("CanCreateAss");
        } }
        private bool _CanCreateAss = true;

        /// <summary>
        /// The fetch runs in the first delegate and the result is published in the second, so Items
        /// is set only after the list is built.
        /// </summary>
        private void LoadDiscounts()
        {
            IList<MultiAssessmentItemViewModel> discounts = null;
            
            RunAsync(() =>
            {
                discounts = ServerProxy.Instance.GetUnassessedDiscounts(ValidFrom, ValidTo).Select(x => new MultiAssessmentItemViewModel(x, x.Name, x.GrossToNetEstimate)).ToList();
                foreach (var d in discounts)
                {
                    // Every loaded discount takes the period picked on screen, not its own dates.
                    d.Discount.ValidFrom = ValidFrom.ToUtcDate();
                    d.Discount.ValidTo = ValidTo.ToUtcDate();
                }
            },
            () =>
            {
                Items = discounts.OrderBy(x => x.DiscountName).ToList();
                CanCreateAss = true;
            });
        }

        /// <summary>
        /// Only checked items are sent; an empty selection still calls the server with an empty
        /// list.
        /// </summary>
        public bool CreateDiscounts()
        {
            List<G2NDiscountDto> discounts = new List<G2NDiscountDto>();
            
            foreach (var item in Items.Where(x => x.IsChecked).ToList())
            {
                // Each discount is reassigned to the current data owner user before it is sent.
                item.Discount.Owner = new Dalnetix.Security.Service.Contract.DTO.UserDto{ Id = AppSession.Instance.DataOwnerUser.Values.Id };
                // The empty Id marks each discount as new, not as an update to the loaded one.
                item.Discount.Id = Guid.Empty;
                discounts.Add(item.Discount);
            }

            return ServerProxy.Instance.FinishUnassessedDiscounts(discounts);
        }
    }

    public class MultiAssessmentItemViewModel : BaseViewModel
    {
        /// <summary>
        /// Nastavteni slevy, ktera vznikne pri finalizaci multi vyhodnoceni
        /// </summary>
        public G2NDiscountDto Discount { get; set; }

        private bool isChecked;
        public bool IsChecked
        {
            get
            {
                return isChecked;
            }
            set
            {
                isChecked = value;
                RaisePropertyChanged("IsChecked");
            }
        }

        /// <summary>
        /// Jméno slevy (slevové akce)
        /// </summary>
        public string DiscountName { get; set; }

        /// <summary>
        /// Hodnota g2n se kterou je sleva nastavena (nezjištěna), toto je hodnota ze které vychází nastavení ceny a tím i jestli bude vyhodnoceno
        /// </summary>
        public decimal Value { get; set; }

        public MultiAssessmentItemViewModel()
        { }
        /// <summary>
        /// New items start checked, so a fresh load selects every discount by default.
        /// </summary>
        public MultiAssessmentItemViewModel(G2NDiscountDto discount, string name, decimal value)
        {
            Discount = discount;
            DiscountName = name;
            Value = value;
            IsChecked = true;
        }
    }
}
