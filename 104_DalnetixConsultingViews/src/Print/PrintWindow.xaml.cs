/*
 * Window that uses a PrintModel as its data context, closes with a true dialog result when its
 * button is clicked, and is passed to IconHelper.RemoveIcon once its native source exists.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Controls.Primitives;
using Dalnetix.Consulting.Presentation.Print;

namespace Dalnetix.Consulting.Views.Print
{
	/// <summary>
	/// Interaction logic for PrintWindow.xaml
	/// </summary>
	public partial class PrintWindow : Window
	{
		public PrintWindow()
		{
			InitializeComponent();
		}

		public PrintModel Model
		{
			// The cast throws if DataContext holds another type; a null context gives null.
			get { return (PrintModel)this.DataContext; }
			set { this.DataContext = value; }
		}

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			this.DialogResult = true;
			this.Close();
		}

		protected override void OnSourceInitialized(EventArgs e)
		{
			base.OnSourceInitialized(e);
			IconHelper.RemoveIcon(this);
		}
	}
}
