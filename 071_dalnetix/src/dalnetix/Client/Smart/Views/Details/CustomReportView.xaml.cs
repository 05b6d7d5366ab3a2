/*
 * Code-behind for a custom report view that reads its BaseReportViewModel from the DataContext.
 * Selections in multi-select combos are copied into the model: chosen report columns go to
 * SelectedColumns, and chosen parameter values go to each CustomReportParameter's Values as their
 * keys. Whenever the model raises a change for Data, the grid's fields are rebuilt from
 * SelectedColumns. A parameter combo restores its previous selection when it is initialized.
 */
using dalnetix.Client.Presentation.Details;
using dalnetix.Client.Presentation.Details.Model;
using Infragistics.Controls.Editors;
using Infragistics.Windows.DataPresenter;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SelectionChangedEventArgs = Infragistics.Controls.Editors.SelectionChangedEventArgs;

namespace dalnetix.Client.Smart.Views.Details;
public partial class CustomReportView : UserControl
{
    public CustomReportView()
    {
        InitializeComponent();
    }
    /// <summary>
    /// The cast throws if the DataContext is some other type, and yields null when there is no
    /// DataContext.
    /// </summary>
    private BaseReportViewModel ViewModel => (BaseReportViewModel)DataContext;
    private void SelectedColumnsCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var senderCombo = (Shared.MultiSelectXamComboEditor)sender;
        ViewModel.SelectedColumns
                    = senderCombo.SelectedItems.Cast<KeyValuePair<string, string>>()
                                              .ToList();
    }

    private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (ViewModel == null)
            return;

        // A handler is added each time a non-null model is set.
        ViewModel.PropertyChanged += (s, ee) =>
        {
            if (ee.PropertyName == nameof(ViewModel.Data))
            {
                // Columns follow SelectedColumns as it stands when Data changes, not when the
                // selection changes.
                UpdateGridFields();
            }
        };
    }
    private void UpdateGridFields()
    {
        DataGridFields.Fields.Clear();

        foreach (var kvp in ViewModel.SelectedColumns)
        {
            // The column's display text serves as both the field name and its label.
            DataGridFields.Fields.Add(new Field(kvp.Value, kvp.Value));
        }
    }

    private void PossibleValues_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var senderCombo = (Shared.MultiSelectXamComboEditor)sender;
        ((CustomReportParameter)senderCombo.DataContext).Values
                    = senderCombo.SelectedItems.Cast<KeyValuePair<object, string>>()
                                               .Select(kvp => kvp.Key).ToList();
    }

    private void CustomParameterComboInitialized(object sender, EventArgs e)
    {
        var combo = (Shared.MultiSelectXamComboEditor)sender;
        var item = (CustomReportParameter)combo.DataContext;
        if (item.Values?.Any() ?? false)
        {
            // Only previously stored values are reselected, and a null or empty list leaves the
            // combo unselected.
            combo.SelectItems(item.Values);
        }
    }
}
