/*
 * Control for one RiskChild; its private property casts DataContext, which throws if the context
 * holds another type.
 */
using System.Windows;
using System.Windows.Controls;
using Dalnetix.Consulting.Business.RisksAndPensions;

namespace Dalnetix.Consulting.Views.RiskAndPensions
{
	/// <summary>
	/// Interaction logic for RiskChildControl.xaml
	/// </summary>
	public partial class RiskChildControl : UserControl
	{

		public RiskChildControl()
		{
			this.InitializeComponent();
		}
		private RiskChild RiskChild { get { return (RiskChild)this.DataContext; } }
	}
}
