/*
 * Builds the default look of a filter drop-down in code: a Grid holding a toggle button that shows
 * the header, and below it a popup that presents the items. The toggle's IsChecked and the popup's
 * IsOpen both bind two-way to the control's IsOpen. A click on the toggle, a close caused by
 * clicking elsewhere and a value set from code therefore all stay in step.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using SystemColors = System.Windows.SystemColors;

namespace welvolor.dalnetix.Client.Win.Base.Shared;

/// <summary>
/// A filter drop-down: a toggle button showing the header opens a popup that lists the items
/// (either ItemsSource or the child elements, e.g. a ListBox). IsOpen tells and sets whether
/// the popup is open; the popup closes when the user clicks elsewhere.
/// </summary>
public class FilterChip : HeaderedItemsControl
{
    /// <summary>
    /// BindsTwoWayByDefault lets a binding on IsOpen write back to its source without stating
    /// Mode=TwoWay, so a view-model flag learns when the popup has closed.
    /// </summary>
    public static readonly DependencyProperty IsOpenProperty =
        DependencyProperty.Register(nameof(IsOpen), typeof(bool), typeof(FilterChip),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    static FilterChip()
    {
        // Overriding the default template gives every FilterChip this look without a style; a
        // Template set by a style or on an instance still replaces it.
        TemplateProperty.OverrideMetadata(typeof(FilterChip), new FrameworkPropertyMetadata(CreateTemplate()));
    }

    public bool IsOpen
    {
        get => (bool)GetValue(IsOpenProperty);
        set => SetValue(IsOpenProperty, value);
    }

    private static ControlTemplate CreateTemplate()
    {
        var template = new ControlTemplate(typeof(FilterChip));

        var root = new FrameworkElementFactory(typeof(Grid));

        var toggle = new FrameworkElementFactory(typeof(ToggleButton), "PART_Toggle");
        toggle.SetBinding(ToggleButton.IsCheckedProperty, TemplatedParent(nameof(IsOpen), BindingMode.TwoWay));
        toggle.SetBinding(ContentControl.ContentProperty, TemplatedParent(nameof(Header), BindingMode.OneWay));
        toggle.SetBinding(ContentControl.ContentTemplateProperty, TemplatedParent(nameof(HeaderTemplate), BindingMode.OneWay));
        toggle.SetBinding(Control.HorizontalContentAlignmentProperty, TemplatedParent(nameof(HorizontalContentAlignment), BindingMode.OneWay));
        toggle.SetBinding(Control.VerticalContentAlignmentProperty, TemplatedParent(nameof(VerticalContentAlignment), BindingMode.OneWay));
        toggle.SetValue(Control.PaddingProperty, new Thickness(6, 2, 6, 2));
        root.AppendChild(toggle);

        var popup = new FrameworkElementFactory(typeof(Popup));
        popup.SetBinding(Popup.IsOpenProperty, TemplatedParent(nameof(IsOpen), BindingMode.TwoWay));
        // With StaysOpen false, a click outside closes the popup. That writes false through the
        // binding to IsOpen, which then unchecks the toggle.
        popup.SetValue(Popup.StaysOpenProperty, false);
        popup.SetValue(Popup.PlacementProperty, PlacementMode.Bottom);

        var border = new FrameworkElementFactory(typeof(Border));
        border.SetValue(Border.BackgroundProperty, SystemColors.WindowBrush);
        border.SetValue(Border.BorderBrushProperty, SystemColors.ActiveBorderBrush);
        border.SetValue(Border.BorderThicknessProperty, new Thickness(1));
        border.SetValue(Border.PaddingProperty, new Thickness(2));
        // HeaderedItemsControl lays out its items in this ItemsPresenter; without it the popup
        // would show only the border.
        border.AppendChild(new FrameworkElementFactory(typeof(ItemsPresenter)));
        popup.AppendChild(border);
        root.AppendChild(popup);

        template.VisualTree = root;
        return template;
    }

    /// <summary>
    /// Binds to the FilterChip the template is applied to. The paths come from nameof, so they
    /// follow a property rename.
    /// </summary>
    private static Binding TemplatedParent(string path, BindingMode mode) =>
        new(path) { RelativeSource = RelativeSource.TemplatedParent, Mode = mode };
}
