using System.Windows.Controls;

namespace Dalnetix.Consulting.Views.RiskAndPensions
{
    /// <summary>
    /// Логика взаимодействия для Risk1Control.xaml
    /// </summary>
    public partial class Risk1Control : UserControl
    {
        /// <summary>
        /// Loads the XAML layout. The control has no other code-behind logic.
        /// </summary>
        public Risk1Control()
        {
            InitializeComponent();
        }
    }
}
