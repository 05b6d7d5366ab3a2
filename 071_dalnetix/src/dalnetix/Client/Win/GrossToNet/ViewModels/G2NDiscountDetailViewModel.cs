/*
 * Detail-screen view model for a single gross-to-net discount, holding the Discount being edited
 * plus the lookup lists its form binds to. When ActionPerformed runs, the discount is fetched from
 * the server again and refilled. The server is then asked which actions are available and whether
 * the discount may be edited, and that editability is pushed down into Discount. A two-second
 * timer debounces calculation requests, and UninitializeData releases the discount before the base
 * class cleans up.
 */
using Welvolor.Dalnetix.Common;
using dalnetix.Client.Presentation.Shared;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.Product.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using TelsaVio.Client.Win.Base.Services;
using Dalnetix.WinClient.DataCheck.Business;
using Infragistics.Collections;
using ReactiveUI;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using welvolor.dalnetix.Client.Win.App.Objects;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Objects.G2NDiscount;
using dalnetix.Core.Values;

namespace Dalnetix.Client.Win.GrossToNet.ViewModels
{
    public class G2NDiscountDetailViewModel : BaseViewModel
    {
        private bool _isEditable;

        /// <summary>
        /// Checked by the timer handler, so no calculation starts while this flag is set.
        /// </summary>
        private bool _calculatorIsRunning = false;
        private IList<InstitutionSimpleDto> _searchedInstitutions;
        private IList<DramerexTypeDto> _discountTypes;
        private IList<DistributorDto> _distributors;
        private IList<DistribInstCodeDto> _distributorCodes;
        private IList<ActionViewModel> _availableActionButtons;
        private IList<G2NDiscountDto> _parents;

        protected IInstitutionSearchService InstitutionSearchService { get; set; }
        protected IMaintainDistributorService DistributorService { get; set; }
        protected Dalnetix.Product.Service.Contract.IProductSearchService ProductSearchService { get; set; }
        /// <summary>
        /// Wraps the _items field declared further down, which starts as an empty collection.
        /// </summary>
        public ObservableCollectionExtended<G2NDistributorInstitutionViewModel> Items { get => _items; set => _items = value; }

        public bool IsEditable
        {
            get
            {
                return _isEditable;
            }
            set
            {
                // Only a real change propagates; pushing it into Discount requires Discount to be
                // set at that moment.
                if (_isEditable != value)
                {
                    _isEditable = value;
                    RaisePropertyChanged(nameof(IsEditable));
                    Discount.IsEditable = value;
                }
            }
        }

        public IList<InstitutionSimpleDto> SearchedInstitutions
        {
            get => _searchedInstitutions;
            set => _searchedInstitutions = value;
        }

        public IList<DramerexTypeDto> DiscountTypes
        {
            get => _discountTypes;
            set
            {
                _discountTypes = value;
                RaisePropertyChanged(nameof(DiscountTypes));
            }
        }
        private ObservableCollectionExtended<G2NDistributorInstitutionViewModel> _items = new ObservableCollectionExtended<G2NDistributorInstitutionViewModel>();
        public IList<DistributorDto> Distributors
        {
            get => _distributors;
            set
            {
                _distributors = value;
                RaisePropertyChanged(nameof(Distributors));
            }
        }
        public IList<DistribInstCodeDto> DistributorCodes
        {
            get => _distributorCodes;
            set
            {
                _distributorCodes = value;
                RaisePropertyChanged(nameof(DistributorCodes));
            }
        }

        public IList<ActionViewModel> AvailableActionButtons
        {
            // Without a discount, a new empty list is returned on each read. With one, the list
            // last built by LoadActions is returned, which is null before the first load.
            get => Discount == null ? new List<ActionViewModel>() : _availableActionButtons;
        }

        private async Task LoadActions()
        {
            // The server decides both the available actions and the editability from the
            // discount's current DTO.
            var actions = await ServerProxy.Instance.GetAvailableActions(Discount.CreateDto());
            _availableActionButtons = actions.Actions.Select(a => new ActionViewModel { Action = a.Id, IsVirtual = a.IsVirtual, Text = a.Description }).ToList();
            RaisePropertyChanged(nameof(AvailableActionButtons));
            // Set after the buttons are published; the IsEditable setter also forwards the value
            // to Discount.
            IsEditable = actions.IsEditable;
        }

        public IList<G2NDiscountDto> Parents
        {
            get => _parents;
            set
            {
                _parents = value;
                RaisePropertyChanged(nameof(Parents));
            }
        }

        public G2NDiscountDetailViewModel()
        {
            // ActionPerformed runs OnActionPerformed with the DTO passed in by the view.
            this.ActionPerformed = ReactiveCommand.Create<G2NDiscountDto>(OnActionPerformed);
        }

        /// <summary>
        /// Interval of 2000 ms. System.Timers.Timer raises Elapsed on a thread-pool thread unless a
        /// synchronizing object is set.
        /// </summary>
        private readonly System.Timers.Timer _calculatorTimer = new System.Timers.Timer(2000);
        public ReactiveCommand<string, System.Reactive.Unit> CalculateCommand { get; set; }
        void CalculateCommand_Execute(string text)
        {
            // Stopping and starting again restarts the interval, so the timer elapses only after a
            // two-second pause following the last request.
            if (this._calculatorTimer.Enabled)
            {
                this._calculatorTimer.Stop();
            }

            this._calculatorTimer.Start();
        }
        public ReactiveCommand<G2NDiscountDto, System.Reactive.Unit> ActionPerformed { get; private set; }

        void calculatorTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // A tick that arrives during a running calculation is dropped, not queued.
            if (!this._calculatorIsRunning)
            {
                this.Calculate();
            }
        }



        internal void Calculate()
        {
        }

        public override void UninitializeData()
        {
            if (Discount != null)
            {
                // The discount is released first, then the base cleanup runs.
                Discount.UninitializeData();
            }
            base.UninitializeData();
        }

        public string ProductSearchString { get; set; }


        DiscountViewModelBase _discount;

        public DiscountViewModelBase Discount
        {
            get { return _discount; }
            set
            {
                // Reassigning the same instance raises no notification.
                if (_discount != value)
                {
                    _discount = value;
                    RaisePropertyChanged(nameof(Discount));
                }
            }
        }

        private async void OnActionPerformed(G2NDiscountDto dto)
        {
            // The detail is fetched again by id instead of using the passed DTO, so the screen
            // shows the server's state after the action.
            var detail = ServerProxy.Instance.GetDetail(dto.Id);

            // Header fields are filled before the items. Actions reload last because they are
            // computed from the refreshed discount.
            Discount.FillViewModel(detail);
            Discount.GetItems(detail);
            await LoadActions();
        }
    }
}
