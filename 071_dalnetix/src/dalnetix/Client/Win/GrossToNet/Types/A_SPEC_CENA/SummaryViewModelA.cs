/*
 * Holds the turnover totals of a discount, recomputed in the background from its items and
 * announced to bindings afterward.
 */
using System.Linq;
using dalnetix.Client.Win.Base.UIControls;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.Core.ServiceLocator;

namespace Dalnetix.Client.Win.GrossToNet.Types.A_SPEC_CENA
{
  public class SummaryViewModelA : SummaryViewModelBase
  {
    /// <summary>
    /// Serializes overlapping recalculations, since each item change starts a new one.
    /// </summary>
    private object locker = new object();
    public decimal TurnoverPrice { set; get; }
    public decimal TurnoverNet { set; get; }
    public decimal TurnoverG2N { set; get; }
    public decimal TurnoverG2NPercentage { set; get; }

    public decimal TurnoverPriceUsd { set; get; }
    public decimal TurnoverNetUsd { set; get; }
    public decimal TurnoverG2NUsd { set; get; }

    /// <summary>
    /// The totals are plain auto-properties that raise no notifications, so this announces all of
    /// them after a recalculation.
    /// </summary>
    public void Refresh()
    {
      RaisePropertyChanged("TurnoverPrice");
      RaisePropertyChanged("TurnoverNet");
      RaisePropertyChanged("TurnoverG2N");
      RaisePropertyChanged("TurnoverG2NPercentage");
      RaisePropertyChanged("TurnoverPriceUsd");
      RaisePropertyChanged("TurnoverNetUsd");
      RaisePropertyChanged("TurnoverG2NUsd");
    }

    internal void Recalculate(ItemsChangeObservableCollection<DiscountItemViewModelBase> items)
    {
      // Each item is cast to DiscountItemViewModelA, so the list must hold only that type; Refresh
      // runs as the follow-up.
      RunAsync(() =>
      {
        lock (locker)
        {
          var rate = GetRate();
          TurnoverPrice = items.Sum(i => ((DiscountItemViewModelA)i).TurnoverPrice);
          TurnoverNet = items.Sum(i => ((DiscountItemViewModelA)i).TurnoverNet);
          TurnoverG2N = items.Sum(i => ((DiscountItemViewModelA)i).TurnoverG2N);
          // The G2N share of price, or zero when price is zero; for example 200 of 1000 gives 0.2.
          TurnoverG2NPercentage = TurnoverPrice == 0m ? 0m : TurnoverG2N / TurnoverPrice;
          TurnoverPriceUsd = TurnoverPrice * rate;
          TurnoverNetUsd = TurnoverNet * rate;
          TurnoverG2NUsd = TurnoverG2N * rate;
        }
      }, Refresh);
    }
  }
}
