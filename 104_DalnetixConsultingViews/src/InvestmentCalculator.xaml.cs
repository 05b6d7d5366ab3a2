/*
 * Declares the InvestmentCalculator user control in the Views namespace, with a parameterless
 * constructor that runs no code of its own.
 */
using System.Windows;
using System.Windows.Controls;
using dalnetix.Core.Values;
using Dalnetix.Consulting.Business.RisksAndPensions;

namespace Dalnetix.Consulting.Views
{
    /// <summary>
    /// Логика взаимодействия для InvestmentCalculator.xaml. 
    /// </summary>
    public partial class InvestmentCalculator : UserControl
    {
        public InvestmentCalculator()
        {
        }
    }
}
