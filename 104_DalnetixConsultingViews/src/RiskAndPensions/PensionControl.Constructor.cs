using System.Windows;
using System.Windows.Controls;

namespace Dalnetix.Consulting.Views.RiskAndPensions
{
	/// <summary>
	/// Interaction logic for PensionControl.xaml
	/// </summary>
	public partial class PensionControl : UserControl
	{
		/// <summary>
		/// The pension figures come from the DataContext set by the parent control.
		/// </summary>
		public PensionControl()
		{
			InitializeComponent();
		}
	}
}
