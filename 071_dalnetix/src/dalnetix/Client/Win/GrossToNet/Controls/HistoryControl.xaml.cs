/*
 * Shows history in a control whose button closes the window that contains it.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dalnetix.Client.Win.GrossToNet.Controls
{
    /// <summary>
    /// Interakční logika pro HistoryControl.xaml
    /// </summary>
    public partial class HistoryControl : UserControl
    {
        public HistoryControl()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Window window = Window.GetWindow(this);
            window.Close();
        }
    }
}
