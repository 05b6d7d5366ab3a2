/*
 * Code-behind that only loads the XAML-defined contract view.
 */
using System.Windows;
using System.Windows.Controls;
using Dalnetix.Consulting.Presentation;

namespace Dalnetix.Consulting.Views
{
	public partial class MetaContractControl
	{
		public MetaContractControl()
		{
			InitializeComponent();
		}
	}
}
