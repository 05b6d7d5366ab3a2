using System.Windows.Controls;
using Dalnetix.Consulting.Business;

namespace Dalnetix.Consulting.Views
{
	/// <summary>
	/// Interaction logic for OfferedVariantControl.xaml
	/// </summary>
	public partial class OfferedVariantControl
	{
		/// <summary>
		/// Layout and bindings are defined in the XAML only.
		/// </summary>
		public OfferedVariantControl()
		{
			InitializeComponent();
		}
	}
}
