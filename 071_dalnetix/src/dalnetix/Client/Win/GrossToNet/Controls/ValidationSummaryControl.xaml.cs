/*
 * Code-behind for a control that does nothing beyond loading its XAML layout in the constructor.
 */
using System.Windows;
using System.Windows.Controls;


namespace Dalnetix.Client.Win.GrossToNet.Controls
{
    /// <summary>
    /// Interaction logic for ValidationSummaryControl.xaml
    /// </summary>
    public partial class ValidationSummaryControl : UserControl
    {
        public ValidationSummaryControl()
        {
            InitializeComponent();
        }
    }
}
