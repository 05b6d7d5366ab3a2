/*
 * Shows at most one editor for a CoField taken from a Node<CoField> DataContext, choosing it by
 * read-only state, then the list flag, then the field type. Refresh hides every editor and reveals
 * one. It runs at construction, on each DataContext change and when the field reports a change to
 * IsReadOnly. The control subscribes to the field's PropertyChanged, moves that subscription when
 * the DataContext is replaced and removes it on unload. Giving focus to an editor marks the field
 * as selected.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using dalnetix.Client.Presentation.Shared;
using Dalnetix.Consulting.Presentation;

namespace Dalnetix.Consulting.Views;

public partial class ValueEditControl : UserControl
{
    #region -- Static methods & fields ---------------------------------------

    /// <summary>
    /// Walks up the visual tree one parent at a time and returns the nearest ancestor of type T, or
    /// null once the root is passed. The child itself is never tested.
    /// </summary>
    private static T FindParent<T>(DependencyObject child) where T : DependencyObject
    {
        DependencyObject parentObject = VisualTreeHelper.GetParent(child);

        if (parentObject == null)
            return null;

        if (parentObject is T parent)
            return parent;
        return FindParent<T>(parentObject);
    }

    #endregion

    #region -- Ctors ---------------------------------------------------------

    public ValueEditControl()
    {
        InitializeComponent();
        // If there is no Node<CoField> DataContext yet, nothing is subscribed here, and the
        // DataContext-changed handler subscribes later.
        if (CoField != null)
            CoField.PropertyChanged += CoField_PropertyChanged;
        Refresh();
    }

    #endregion

    #region -- Properties ----------------------------------------------------
    private CoField coField;
    /// <summary>
    /// Resolved lazily from the DataContext and cached. Stays null while the DataContext is not a
    /// Node&lt;CoField&gt;, and is re-read after the DataContext changes.
    /// </summary>
    private CoField CoField
    {
        get
        {
            // Once set, the cached field is returned even if the DataContext no longer matches, so
            // the DataContext handler must clear the backing field first.
            if (coField != null) return coField;
            if (DataContext is Node<CoField> node) coField = node.Value;
            return coField;
        }
    }
    #endregion

    #region -- Private methods -----------------------------------------------

    private void Refresh()
    {
        if (CoField == null) return;

        // Every editor is hidden first so that a change of field kind never leaves two visible. A
        // Type not listed in the switch leaves all of them hidden.
        MissingDisplay.Visibility = IntDisplay.Visibility = DoubleDisplay.Visibility = DateDisplay.Visibility = TextDisplay.Visibility = BlockDisplay.Visibility = DropDisplay.Visibility = Visibility.Collapsed;

        // Read-only takes precedence over both the list flag and the type, so such a field always
        // gets the blocking display.
        if (CoField.IsReadOnly)
        {
            BlockDisplay.Visibility = Visibility.Visible;
            return;
        }

        if (CoField.IsList)
        {
            DropDisplay.Visibility = Visibility.Visible;
            return;
        }

        switch (CoField.Type)
        {
            case CoField.FieldType.String:
                TextDisplay.Visibility = Visibility.Visible;
                // Only the field whose UpItemKey is DE_POZNAMKA gets wrapping and accepts Enter as
                // a new line.
                if (CoField.UpItemKey == "DE_POZNAMKA")
                {
                    TextDisplay.TextWrapping = TextWrapping.Wrap;
                    TextDisplay.AcceptsReturn = true;
                }
                break;
            case CoField.FieldType.DateTime:
                DateDisplay.Visibility = Visibility.Visible;
                break;
            case CoField.FieldType.Double:
                DoubleDisplay.Visibility = Visibility.Visible;
                break;
            case CoField.FieldType.Interger:
                IntDisplay.Visibility = Visibility.Visible;
                break;
            case CoField.FieldType.MissingCoValue:
                MissingDisplay.Visibility = Visibility.Visible;
                break;
        }
    }

    #endregion

    #region -- Event handlers ------------------------------------------------

    private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        // Unhook from the old field before clearing the cache, or the old field would keep calling
        // Refresh on this control.
        if (coField != null)
            coField.PropertyChanged -= CoField_PropertyChanged;
        coField = null;
        Refresh();
        // Reading CoField here resolves it again from the new DataContext.
        if (CoField != null)
            CoField.PropertyChanged += CoField_PropertyChanged;
    }

    private void CoField_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Only an IsReadOnly change triggers a new choice of editor.
        if (e.PropertyName != "IsReadOnly") return;
        Refresh();
    }

    private void IntDisplay_GotFocus(object sender, RoutedEventArgs e)
    {
        FindParent<TreeViewItem>(this);
        FindParent<TreeView>(this);

        // Focus on the editor is reported to the field by setting IsSelected.
        CoField.IsSelected = true;
    }

    private void UserControl_Unloaded(object sender, RoutedEventArgs e)
    {
        // Removing the handler on unload means the field no longer holds a reference to this
        // control through its PropertyChanged event.
        if (CoField != null)
            CoField.PropertyChanged -= CoField_PropertyChanged;
    }

    #endregion
}
