/*
 * Code-behind for a dynamic field editor that shows field groups, field values with per-type
 * templates, and save, delete and history actions. UI events go to the DynamicFieldViewModel taken
 * from DataContext: group selection, search reset, multi-value selection, saves and deletes.
 * Closing is vetoed while the view model is dirty, unless the user confirms losing changes.
 * CreateWinformsWrapper lets a WinForms form host the view for a given business object.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Forms.Integration;
using System.Windows.Media;
using Brush = System.Windows.Media.Brush;
using Brushes = System.Windows.Media.Brushes;
using TelsaVio.Core.Objects; 
using dalnetix.Client.Presentation.Details;
using dalnetix.Client.Presentation.Details.Model;
using dalnetix.Client.Smart.Shared;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using dalnetix.Client.Win.SharedStrings.Resources;
using welvolor.dalnetix.Shared;

namespace dalnetix.Client.Smart.Views.Details;

public partial class DynamicFieldView : UserControl, IClosing
{
    public DynamicFieldView()
    {
        InitializeComponent();
        WpfStyleHelper.ApplyColorTheme(this,
            "/dalnetix.Client.Win.Wpf;component/Themes/AppTheme", false);
    }

    private DynamicFieldViewModel ViewModel => (DynamicFieldViewModel)this.DataContext;

    private void Group_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
    {
        // The new value is cast directly, so the group list must hold only DynGroupModel items; a
        // null selection passes through as null.
        ViewModel.SelectedGroup = (DynGroupModel)e.NewValue;
    }

    private void ClearSearch_Click(object sender, RoutedEventArgs e)
    {
        // Clears the search text and puts focus back in the box, so a new search can be typed at
        // once.
        this.ViewModel.SearchTextTyping = string.Empty;
        this.SearchBox.Focus();
    }

    public void OnClosing(object sender, CancelEventArgs e)
    {
        // Closing goes ahead when nothing is dirty or the user answers Yes; any other answer sets
        // Cancel and keeps the view open.
        if (this.ViewModel.IsDirty &&
            AppMessageBox.Show(Strings.msgChangesLost, this.ViewModel.Title, MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
            e.Cancel = true;
    }

    private void MultiValue_SelectionChanged(object sender, EventArgs e)
    {
        var box = (MultiSelectComboBox)sender;
        if (box.DataContext is DynItemModel item)
        {
            // Stores the box's SelectedItems collection itself as the item's value.
            item.Value = box.SelectedItems;
        }
    }

    private void Save_Click(object sender, RoutedEventArgs e)
    {
        this.ViewModel.Save();
    }

    private void Group_Selected(object sender, RoutedEventArgs e)
    {
        _ = ((FrameworkElement)sender).DataContext;
    }

    private void DatePicker_Loaded(object sender, RoutedEventArgs e)
    {
        if (sender is DatePicker datePicker)
        {
            // The watermark sits inside the DatePicker's text box template, so the text box is
            // found first and then its PART_Watermark part. If either lookup fails, the default
            // watermark stays. Trailing colons are trimmed from the shared label.
            var textBox = this.FindVisualChild<DatePickerTextBox>(datePicker);
            if (textBox == null) return;
            var content = textBox.Template.FindName("PART_Watermark", textBox) as ContentControl;
            if (content != null)
                content.Content = Strings.lblSelectDate.TrimEnd(':');
        }
    }

    /// <summary>
    /// Depth-first search that tests each child before searching its subtree and returns the first
    /// match; null input or no match gives null.
    /// </summary>
    private T? FindVisualChild<T>(DependencyObject? depencencyObject) where T: DependencyObject
    {
        if (depencencyObject != null)
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depencencyObject); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(depencencyObject, i);

                if (child is T t) return t;

                T? childOfChild = FindVisualChild<T>(child);

                if (childOfChild != null)
                    return childOfChild;
            }
        }

        return null;
    }

    public static ElementHost CreateWinformsWrapper(IBusinessObject bo)
    {
        var view = new DynamicFieldView();
        view.ViewModel.InitializeData(bo);
        // The name gets a new GUID, so several hosts on one form do not clash.
        return new ElementHost
        {
            Child = view,
            Dock = System.Windows.Forms.DockStyle.Fill,
            Location = new System.Drawing.Point(0, 0),
            Name = "hp_" + Guid.NewGuid()
        };
    }

    private void History_Click(object sender, RoutedEventArgs e)
    {
        var button = (Button)sender;
        // Only buttons on a field item have a history to show; other buttons do nothing.
        if (button.DataContext is not DynItemModel)
            return;

        // Build history content
        var textBlock = new TextBlock
        {
            TextWrapping = TextWrapping.Wrap,
            MaxWidth = 520,
            FontFamily = this.FontFamily,
            FontSize = 12,
            Foreground = button.TryFindResource("App.TextPrimary") as Brush ?? Brushes.Black
        };

        textBlock.SetBinding(TextBlock.TextProperty, new Binding("History"));

        // The Border carries the button's DataContext, so the TextBlock binding to History
        // resolves against the field item.
        var border = new Border
        {
            DataContext = button.DataContext,
            Child = new ScrollViewer
            {
                Content = textBlock,
                MaxHeight = 360,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto
            },
            Padding = new Thickness(12, 10, 12, 10),
            CornerRadius = new CornerRadius(8),
            BorderThickness = new Thickness(1),
            Background = button.TryFindResource("App.CardBackground") as Brush ?? Brushes.White,
            BorderBrush = button.TryFindResource("App.Divider") as Brush ?? Brushes.LightGray
        };

        // StaysOpen false closes the popup on a click outside it; AllowsTransparency lets the
        // rounded corners show.
        var popup = new System.Windows.Controls.Primitives.Popup
        {
            Child = border,
            PlacementTarget = button,
            Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom,
            StaysOpen = false,
            AllowsTransparency = true,
            IsOpen = true
        };
    }

    private void deleteValue_click(object sender, RoutedEventArgs e)
    {
        if (AppMessageBox.Show(Strings.DeleteValueConfirmationQuestion,
                Strings.capConfirmation, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
        {
            // The row's DynItemModel is read from the button only after the user answers Yes.
            var dynItemModel = (DynItemModel)((Button)sender).DataContext;
            ViewModel.Delete(dynItemModel);
        }
    }
}
