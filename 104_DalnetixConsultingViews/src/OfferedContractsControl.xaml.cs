/*
 * Code-behind that just loads the offered contracts XAML.
 */
using System.Windows.Controls;


namespace Dalnetix.Consulting.Views
{
	public partial class OfferedContractsControl
	{
		public OfferedContractsControl()
		{
			InitializeComponent();
		}
	}
}
