using Dalnetix.Consulting.Presentation.Simulation;
using System.Windows.Controls;
using Dalnetix.Consulting.Presentation;

namespace Dalnetix.Consulting.Views
{
    public partial class BudgetAnalysis
    {
        private Budget budget = new Budget();


        public BudgetAnalysis()
        {
            InitializeComponent();
        }


        /// <summary>
        /// The chart has no data until this runs; the DataContext is set only after the data is
        /// built.
        /// </summary>
        public void Calculate()
        {
            budget.BuildHouseholdData();

            DataContext = budget;
        }


        public void ClearBudgetData()
        {
            budget.Clear();
        }


        /// <summary>
        /// Disposes the budget on unload and replaces it with a fresh instance for a reloaded
        /// view.
        /// </summary>
        private void UserControl_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            budget.Dispose();
            budget = new Budget();
        }

    }

}
