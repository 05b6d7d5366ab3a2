using System.Windows;
using System.Windows.Input;
using Dalnetix.Consulting.Business;
using Dalnetix.Consulting.Presentation;
using TelsaVio.Client.Win.Base.Services;

namespace Dalnetix.Consulting.Views
{
	/// <summary>
	/// Interaction logic for ModifyContractControl.xaml
	/// </summary>
	public partial class ModifyContractControl
	{
		/// <summary>
		/// Contract is never assigned in this file, so the reset handler relies on it being set
		/// elsewhere before use.
		/// </summary>
		private Presentation.Contract Contract { get; set; }

		public ModifyContractControl()
		{
			InitializeComponent();
		}

		private void ResetButton_Click(object sender, RoutedEventArgs e)
		{
			var contract = Contract;
			// reset contractVo and CoFields from SourceContract, which is where this control gets its default data from
			PortfolioService.Instance.DeleteContract(contract.ContractVo, AppSession.Instance.DataOwnerUser.Values);
			// The stored contract keeps its identity; only its value object is replaced by a fresh
			// clone of the source, and the fields are reloaded from the source afterwards so they
			// match it.
			var newContract = Presentation.Contract.CloneContract(contract.SourceContract, contract.Person, contract.ProductGroup, contract.VariantKey, contract.Household);
			contract.ContractVo = newContract.ContractVo;
			contract.LoadCoFieldsFromContract(contract.SourceContract);
		}
		private void MenuItem_Click(object sender, RoutedEventArgs e)
		{
			ProductSelector.OpenDialog();
		}
		private void UserControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// bugfix: supress triple-click of checkbox; force it only toggles once even when clicked by ctr
			e.Handled = true;
		}

		/// <summary>
		/// Marking the double click handled stops the checkbox from receiving it as an extra
		/// toggle.
		/// </summary>
		private void CheckCountContract_OnPreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// bugfix: supress triple-click of checkbox; force it only toggles once even when clicked by ctrl
			e.Handled = true;
		}
	}
}
