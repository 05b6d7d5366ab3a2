/*
 * Rebuilds the monthly pension summary from the shared MonthlySummary presentation instance and
 * hands its payment data to the view.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Dalnetix.Consulting.Presentation.PensionSummary;

namespace Dalnetix.Consulting.Views
{
	/// <summary>
	/// Interaction logic for MonthlySummary.xaml
	/// </summary>
	public partial class MonthlySummary
	{
		public MonthlySummary()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Clears and reloads the instance first, so the per-person list, the per-group list and
		/// the data context all read its freshly built MonthlyPayment.
		/// </summary>
		internal void Refresh()
		{
			Dalnetix.Consulting.Presentation.PensionSummary.MonthlySummary.Instance.Clear();
			Dalnetix.Consulting.Presentation.PensionSummary.MonthlySummary.Instance.LoadContracts();
			PerPerson.ItemsSource = Dalnetix.Consulting.Presentation.PensionSummary.MonthlySummary.Instance.MonthlyPayment.PaymentItemsPerPerson;
			PerGroup.ItemsSource = Dalnetix.Consulting.Presentation.PensionSummary.MonthlySummary.Instance.MonthlyPayment.PaymentItemsPerGroup;
			DataContext = Dalnetix.Consulting.Presentation.PensionSummary.MonthlySummary.Instance.MonthlyPayment;
		}
	}
}
