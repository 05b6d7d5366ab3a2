/*
 * Exposes the control's data context as a typed OfferedContracts property.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Dalnetix.Consulting.Business;
using Dalnetix.Consulting.Presentation;

namespace Dalnetix.Consulting.Views
{
	/// <summary>
	/// Interaction logic for OfferedVariantsControl.xaml
	/// </summary>
	public partial class OfferedVariantsControl
	{
		public OfferedVariantsControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The getter's cast throws if DataContext holds any other type, and the setter skips
		/// assignment when the value compares equal.
		/// </summary>
		public OfferedContracts OfferedContracts
		{
			get { return (OfferedContracts) DataContext; }
			set
			{
				if (value != OfferedContracts) DataContext = value;
			}
		}
	}
}
