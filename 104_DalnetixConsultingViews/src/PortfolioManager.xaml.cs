/*
 * Code-behind for a user control bound to the shared Portfolio.Instance; its Loaded and Unloaded
 * handlers are empty.
 */
using System.Windows;
using System.Windows.Controls;
using Dalnetix.Consulting.Presentation;

namespace Dalnetix.Consulting.Views
{
    /// <summary>
    /// Interaction logic for PortfolioManager.xaml
    /// </summary>
    public partial class PortfolioManager : UserControl
    {
        public PortfolioManager()
        {
            InitializeComponent();

            // This is set after InitializeComponent so the XAML elements exist, and every instance
            // of this control binds to the same Portfolio object.
            DataContext = Portfolio.Instance;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
