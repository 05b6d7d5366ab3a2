/*
 * Dialog that asks for a filter name. FilterName reads and writes the text box, and either button
 * closes the window.
 */
using System.Windows;
using System.Windows.Controls;

namespace welvolor.dalnetix.Client.Win.Base.Services
{
    /// <summary>
    /// Interaction logic for UserFilterName.xaml
    /// </summary>
    public partial class UserFilterName : Window
    {
        public UserFilterName()
        {
            InitializeComponent();
        }

        public string FilterName
        {
            get { return this.TxtName.Text; }
            set { this.TxtName.Text = value; }
        }

        private void ButtonClick(object sender, RoutedEventArgs e)
        {
            // DialogResult is true only for the default button, so any other button counts as a
            // cancel.
            this.DialogResult = ((Button)sender).IsDefault;

            this.Close();
        }
    }
}
