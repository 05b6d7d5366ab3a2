/*
 * Keeps one shared portfolio for the current person and product group and rebuilds it lazily. Each
 * Refresh, including the one made when the product group changes, restarts a 0.75-second
 * dispatcher timer at system-idle priority, so a burst of calls yields a single reload. On the
 * tick the timer is stopped, the portfolio contracts are reloaded, and a new VirtualContract is
 * built for the person and group, its fields are loaded and bindings are told that VirtualContract
 * changed. Cleanup only empties the contract list.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using TelsaVio.Core.Values;
using ReactiveUI;
using welvolor.dalnetix.Core.Values;
using dalnetix.Client.Presentation.Shared;
using Dalnetix.Consulting.Business;



namespace Dalnetix.Consulting.Presentation
{
    public class Portfolio : ContractRepository
    {
        VirtualContract virtualContract;
        /// <summary>
        /// The shared instance is created when the type is first used and is returned by Instance.
        /// </summary>
        private static Portfolio instance = new Portfolio();
        public static Portfolio Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Used only as a debounce: it is started by Refresh and stops itself on its first tick.
        /// </summary>
        DispatcherTimer timer = new DispatcherTimer(DispatcherPriority.SystemIdle);

        HouseholdMember _person;

        public Portfolio()
        {
            timer.Interval = TimeSpan.FromSeconds(0.75);
            timer.Tick += new EventHandler(timer_Tick);
        }

        #region Instance Properties and Methods

        void timer_Tick(object sender, EventArgs e)
        {
            // Stopping first makes each restart produce exactly one reload instead of one every
            // 0.75 seconds.
            timer.Stop();
            RefreshInternal();
        }


        public override void Refresh()
        {
            if (ProductGroup != null) // Do not try to refresh when the productGroup attribute is null (At startup for example)
            {
                // Stop then Start resets the interval; for example, calls at 0 s and 0.5 s give
                // one reload near 1.25 s.
                timer.Stop();
                timer.Start();
            }
        }

        void RefreshInternal()
        {
            LoadPortfolioContracts();

            // A new instance replaces the old one on each reload, built with no household.
            virtualContract = new VirtualContract(Person, ProductGroup, null);
            virtualContract.LoadCoFields();
            // Raised after the field is replaced so bindings read the new contract.
            RaisePropertyChanged("VirtualContract");
        }


        protected override void OnProductGroupChanged()
        {
            base.OnProductGroupChanged();
            Refresh();
        }


        public virtual void Cleanup()
        {
            Contracts.Clear();
        }
        #endregion
        public VirtualContract VirtualContract
        {
            get
            {
                return virtualContract;
            }
        }


        public override HouseholdMember Person
        {
            get
            {
                return _person;
            }
            set
            {
                // Assigning an equal person returns early without notification.
                if (Equals(_person, value))
                {
                    return;
                }
                this.RaiseAndSetIfChanged(ref _person, value);
                RaisePropertyChanged(nameof(Person));
            }
        }
    }
}
