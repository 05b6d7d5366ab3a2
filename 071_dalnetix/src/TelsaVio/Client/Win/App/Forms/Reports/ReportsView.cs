/*
 * Builds a WPF list in code. Its items, shown by Caption, and its selection are bound by name to
 * the DataContext, so it works only once a ReportsViewModel is set there. The two-way selection
 * binding fills SelectedReport from the user's pick, and the open command then uses it.
 */
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace TelsaVio.Client.Win.App.Forms.Reports
{
    /// <summary>
    /// View of <see cref="ReportsViewModel"/>: the report list; double click or Enter opens the
    /// selected report.
    /// </summary>
    public class ReportsView : UserControl
    {
        private readonly ListBox lstReports;

        public ReportsView()
        {
            lstReports = new ListBox { DisplayMemberPath = nameof(ReportsViewModel.ReportItem.Caption) };
            lstReports.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(ReportsViewModel.Reports)));
            lstReports.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedItemProperty,
                new Binding(nameof(ReportsViewModel.SelectedReport)) { Mode = BindingMode.TwoWay });
            lstReports.MouseDoubleClick += (_, _) => OpenSelected();
            lstReports.KeyDown += (_, e) =>
            {
                if (e.Key == Key.Enter)
                {
                    OpenSelected();
                }
            };
            Content = lstReports;
        }

        private void OpenSelected()
        {
            // With any other DataContext, or none, nothing happens.
            if (DataContext is ReportsViewModel viewModel)
            {
                // Execute's returned sequence is subscribed to at once; the view ignores what it
                // yields.
                viewModel.OpenReportCommand.Execute().Subscribe();
            }
        }
    }
}
