using System.Windows.Controls;

namespace Dalnetix.WinClient.Base.Controls
{
    /// <summary>
    /// Lógica de interacción para FocusableAutocompleteTextBox.xaml
    /// </summary>
    public partial class FocusableAutocompleteTextBox : UserControl
    {
        /// <summary>
        /// Only loads the XAML; the control has no content or logic of its own.
        /// </summary>
        public FocusableAutocompleteTextBox()
        {
            InitializeComponent();
        }
    }
}
