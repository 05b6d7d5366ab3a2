/*
 * Sets up the chart and ring-series palettes from this control's resources after
 * InitializeComponent, when the named elements exist. All four ring series share one brush
 * collection. Refresh reloads the PensionSummary singleton and rebinds the control to it.
 */
using System.Windows.Controls;
using System.Windows.Media;
using Dalnetix.Consulting.Presentation.PensionSummary;

namespace Dalnetix.Consulting.Views
{
    /// <summary>
    /// Interaction logic for PensionSummaryControl.xaml
    /// </summary>
    public partial class PensionSummaryControl : UserControl
    {
        public PensionSummaryControl()
        {
            InitializeComponent();

            Chart.Brushes.Clear();
            // The three chart brushes are used in the order they are added. The lookup uses this
            // control's resource dictionary, including merged dictionaries, but not parent or
            // application resources.
            Chart.Brushes.Add((Brush)this.Resources["Froglet.Green.Light"]);
            Chart.Brushes.Add((Brush)this.Resources["Portfolio.Optimum.Background"]);
            Chart.Brushes.Add((Brush)this.Resources["Portfolio.Offer.Background"]);
            
            RingSeriesCurrent.Brushes = new Infragistics.BrushCollection();
            RingSeriesCurrent.Brushes.Clear();
         
            RingSeriesCurrent.Brushes.Add((Brush)this.Resources["ProductGroup.Life"]);
            RingSeriesCurrent.Brushes.Add((Brush)this.Resources["ProductGroup.Pension"]);
            RingSeriesCurrent.Brushes.Add((Brush)this.Resources["ProductGroup.Saving"]);
            RingSeriesCurrent.Brushes.Add((Brush)this.Resources["ProductGroup.Investment"]);

            // All four series get the same collection instance, so changing it changes the colours
            // in every ring.
            RingSeriesOfferedDummy.Brushes = RingSeriesCurrentDummy.Brushes = RingSeriesOffered.Brushes = RingSeriesCurrent.Brushes;
        }

        public void Refresh()
        {
            // Assigning the same instance again would not count as a DataContext change. Setting
            // null first detaches the bindings, the data is cleared and reloaded with false, and
            // reattaching makes the bindings read the loaded state.
            DataContext = null;
            PensionSummary.Instance.Clear();
            PensionSummary.Instance.LoadContracts(false);
            DataContext = PensionSummary.Instance;
        }
    }
}
