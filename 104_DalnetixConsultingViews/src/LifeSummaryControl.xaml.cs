/*
 * Shows the LifeSummary singleton in a chart that is turned upright by a rotation. Refresh reloads
 * the singleton's contracts before handing it back as the data context.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Dalnetix.Consulting.Business;
using Dalnetix.Consulting.Presentation.LifeSummary;
using Infragistics.Controls.Charts;

namespace Dalnetix.Consulting.Views
{
	/// <summary>
	/// Interaction logic for LifeSummaryControl.xaml
	/// </summary>
	public partial class LifeSummaryControl
	{
		public LifeSummaryControl()
		{
			InitializeComponent();
			// Replaces the chart's default palette with three theme brushes, used in this order.
			Chart.Brushes.Clear();
			Chart.Brushes.Add((Brush)Resources["Froglet.Green.Light"]);
			Chart.Brushes.Add((Brush)Resources["Portfolio.Optimum.Background"]);
			Chart.Brushes.Add((Brush)Resources["Portfolio.Offer.Background"]);
		}
		public void Refresh()
		{

			// Clearing first makes the reassignment of the same instance count as a change, so
			// bindings read the reloaded data.
			DataContext = null;
			LifeSummary.Instance.LoadContracts(false);
			DataContext = LifeSummary.Instance;

		}
		private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			// Rebuilt on every size change using the chart's current actual height and width.
			Chart.LayoutTransform =
				new RotateTransform(
					-90,
					Chart.ActualHeight,
					Chart.ActualWidth
				);
		}
	}
}
