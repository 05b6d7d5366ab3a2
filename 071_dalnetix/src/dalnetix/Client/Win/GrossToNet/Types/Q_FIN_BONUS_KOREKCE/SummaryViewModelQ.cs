/*
 * Keeps the summary row of a discount grid. It sums new gross, new net, correction and G2N over
 * the items, and works out expected gross and net from the parent discount's items. Recalculate
 * computes all of it inside RunAsync under a lock and hands Refresh to RunAsync along with the
 * work. Refresh raises PropertyChanged for each total, because these auto-properties raise nothing
 * when set.
 */
using dalnetix.Client.Win.Base.UIControls;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.GrossToNet.Contract.Dto;
using System.Linq;
using System.Reactive.Linq;

namespace Dalnetix.Client.Win.GrossToNet.Types.Q_FIN_BONUS_KOREKCE
{
    /// <summary> 
    ///     Summární řádek
    /// </summary>
    public class SummaryViewModelQ : SummaryViewModelBase
    {
        #region Properties

        /// <summary>
        /// Nová cena Grossu
        /// </summary>
        public decimal NovyGross { get; set; }

        /// <summary>
        /// Nová cena Netta
        /// </summary>
        public decimal NovyNet { get; set; }

        /// <summary>
        /// Rozdíl v Netech
        /// </summary>
        public decimal Delta { get; set; }

        /// <summary>
        /// Procentuální rozdíl v Netech
        /// </summary>
        public decimal DeltaPerc { get; set; }

        /// <summary>
        /// Ocekavana cena Grossu
        /// </summary>
        public decimal OcekavanyGross { get; set; }

        /// <summary>
        /// Ocekavana cena Netta
        /// </summary>
        public decimal OcekavanyNet { get; set; }

        /// <summary>
        /// Ocekavana rozdíl v Netech
        /// </summary>
        public decimal OcekavanyDelta { get; set; }

        /// <summary>
        /// Ocekavana procentuální rozdíl v Netech
        /// </summary>
        public decimal OcekavanyDeltaPerc { get; set; }

        /// <summary>
        /// Korekce
        /// </summary>
        public decimal Korekce { get; set; }

        /// <summary>
        /// G2N podle SD
        /// </summary>
        public decimal G2NBySD { get; set; }

        #endregion

        /// <summary>
        /// Serializes Recalculate passes so two overlapping runs cannot interleave their writes to
        /// the totals.
        /// </summary>
        object locker = new object();

        #region Methods

        /// <summary>
        /// Notifies bindings of all ten totals at once. A new total must be added here as well, or
        /// the view will not show it.
        /// </summary>
        public void Refresh()
        {
            RaisePropertyChanged(nameof(NovyGross));
            RaisePropertyChanged(nameof(NovyNet));
            RaisePropertyChanged(nameof(Delta));
            RaisePropertyChanged(nameof(DeltaPerc));
            RaisePropertyChanged(nameof(Korekce));
            RaisePropertyChanged(nameof(G2NBySD));
            RaisePropertyChanged(nameof(OcekavanyGross));
            RaisePropertyChanged(nameof(OcekavanyNet));
            RaisePropertyChanged(nameof(OcekavanyDelta));
            RaisePropertyChanged(nameof(OcekavanyDeltaPerc));
        }

        /// <summary>
        /// Every item must be a DiscountItemViewModelQ, otherwise Cast throws InvalidCastException
        /// while summing.
        /// </summary>
        public override void Recalculate(ItemsChangeObservableCollection<DiscountItemViewModelBase> items, G2NDiscountDto parent)
        {
            RunAsync(() =>
            {
                lock (locker)
                {

                    NovyGross = items.Cast<DiscountItemViewModelQ>().Sum(i => i.NovyGross);
                    NovyNet = items.Cast<DiscountItemViewModelQ>().Sum(i => i.NovyNet);
                    // Delta is a plain difference and DeltaPerc is a ratio, not a percent: gross
                    // 1000 and net 900 give Delta -100 and DeltaPerc -0.1. A zero gross yields 0
                    // instead of dividing by zero.
                    Delta = NovyNet - NovyGross;
                    DeltaPerc = NovyGross != 0 ? Delta / NovyGross : 0;
                    Korekce = items.Cast<DiscountItemViewModelQ>().Sum(i => i.Korekce);
                    // Item G2N values are negated before summing, so an item G2N of 50 contributes
                    // -50.
                    G2NBySD = items.Cast<DiscountItemViewModelQ>().Sum(i => -i.G2N);

                    // With no parent, the expected totals keep whatever the previous pass left in
                    // them.
                    if (parent != null)
                    {
                        // A positive EstimatedAmount is used as it is. Otherwise the line is
                        // Amount times LoweredPrice, for example 10 × 50 = 500.
                        OcekavanyGross = parent.Items.Sum(x => x.EstimatedAmount > 0 ? x.EstimatedAmount : x.Amount * x.LoweredPrice);
                        // The financial bonus is taken as a percent off the computed price only:
                        // 500 with a bonus of 4 gives 480. An EstimatedAmount of 300 stays 300
                        // with no bonus applied.
                        OcekavanyNet = parent.Items.Sum(x => x.EstimatedAmount > 0 ? x.EstimatedAmount : x.Amount * x.LoweredPrice * (1 - x.FinancialBonus / 100));
                        OcekavanyDelta = OcekavanyNet - OcekavanyGross;
                        // Uses the same ratio rule as DeltaPerc: an expected gross of 500 and
                        // expected net of 480 give -20 and -0.04.
                        OcekavanyDeltaPerc = OcekavanyGross != 0 ? OcekavanyDelta / OcekavanyGross : 0;
                    }

                }
            },
            Refresh);
        }

        #endregion
    }
}
