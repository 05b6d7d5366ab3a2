/*
 * Code-behind for the InvestmentCalculator user control in the RiskAndPensions views, whose
 * constructor only builds its markup-defined content.
 */
using System.Windows;
using System.Windows.Controls;
using dalnetix.Core.Values;
using dalnetix.Client.Presentation.Shared;
using Dalnetix.Consulting.Business.RisksAndPensions;

namespace Dalnetix.Consulting.Views.RiskAndPensions
{
    /// <summary>
    /// Логика взаимодействия для InvestmentCalculator.xaml. 
    /// </summary>
    public partial class InvestmentCalculator : UserControl
    {
        public InvestmentCalculator()
        {
            // InitializeComponent loads the generated XAML tree, and named elements stay null
            // until it has run.
            InitializeComponent();
        }
    }
}
