/*
 * Fills the chart's and ring series' colour palettes from the control's resources, and Refresh
 * reloads the shared SavingAndInvestmentSummary data and rebinds to it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Dalnetix.Consulting.Presentation.SavingAndInvestmentSummary;
using Infragistics;
using Infragistics.Controls.Charts;
using Infragistics.Controls;

namespace Dalnetix.Consulting.Views
{
    /// <summary>
    /// Interaction logic for SavingAndInvestmentSummaryControl.xaml
    /// </summary>
    public partial class SavingAndInvestmentSummaryControl : UserControl
    {
        public SavingAndInvestmentSummaryControl()
        {
            InitializeComponent();

            // Clearing first leaves the chart with just these three resource brushes, in this
            // order.
            Chart.Brushes.Clear();
            Chart.Brushes.Add((Brush)Resources["Froglet.Green.Light"]);
            Chart.Brushes.Add((Brush)Resources["Portfolio.Optimum.Background"]);
            Chart.Brushes.Add((Brush)Resources["Portfolio.Offer.Background"]);

            // The new collection gets one brush per product group, in this order.
            RingSeriesCurrent.Brushes = new BrushCollection();
            RingSeriesCurrent.Brushes.Clear();
            RingSeriesCurrent.Brushes.Add((Brush)Resources["ProductGroup.Life"]);
            RingSeriesCurrent.Brushes.Add((Brush)Resources["ProductGroup.Pension"]);
            RingSeriesCurrent.Brushes.Add((Brush)Resources["ProductGroup.Saving"]);
            RingSeriesCurrent.Brushes.Add((Brush)Resources["ProductGroup.Investment"]);
            // All four ring series share this one collection, so a brush added here changes every
            // ring.
            RingSeriesOfferedDummy.Brushes = RingSeriesCurrentDummy.Brushes = RingSeriesOffered.Brushes = RingSeriesCurrent.Brushes;
        }

        public void Refresh()
        {
            // Nulling the context first makes assigning the same singleton below a real change, so
            // the bindings re-read the reloaded data.
            DataContext = null;

            SavingAndInvestmentSummary.Instance.Clear();
            SavingAndInvestmentSummary.Instance.LoadContracts(false);
            DataContext = SavingAndInvestmentSummary.Instance;
        }
    }
}
