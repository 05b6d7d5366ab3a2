/*
 * Builds only the control's XAML content; it sets no data context, so its bindings use whatever
 * context the parent supplies.
 */
using System.Windows;
using System.Windows.Controls;
using Dalnetix.Consulting.Presentation;

namespace Dalnetix.Consulting.Views
{
    /// <summary>
    /// Interaction logic for PortofolioModificationControl.xaml
    /// </summary>
    public partial class PortofolioModificationControl : UserControl
    {
        public PortofolioModificationControl()
        {
            InitializeComponent();
        }
    }
}
