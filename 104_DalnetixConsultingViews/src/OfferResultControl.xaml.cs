/*
 * Code-behind for the offer result view; it only loads its XAML.
 */
using System.Windows.Controls;
using Dalnetix.Consulting.Business.RisksAndPensions;
using Dalnetix.Consulting.Presentation;

namespace Dalnetix.Consulting.Views
{
	public partial class OfferResultControl
	{
		public OfferResultControl()
		{
			InitializeComponent();
		}
	}
}
