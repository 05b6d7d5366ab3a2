// Stand-in for WpfControls (AutoCompleteTextBox library): a text box (template part PART_Editor)
// that asks its Provider for suggestions as the user types, lists them in a popup
// (PART_Selector) and sets SelectedItem to the one picked.
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;

namespace WpfControls.Editors;

public class AutoCompleteTextBox : Control
{
    public static readonly DependencyProperty SelectedItemProperty =
        DependencyProperty.Register(nameof(SelectedItem), typeof(object), typeof(AutoCompleteTextBox),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedItemChanged));

    public static readonly DependencyProperty TextProperty =
        DependencyProperty.Register(nameof(Text), typeof(string), typeof(AutoCompleteTextBox),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    public static readonly DependencyProperty ProviderProperty =
        DependencyProperty.Register(nameof(Provider), typeof(ISuggestionProvider), typeof(AutoCompleteTextBox));

    private TextBox? _editor;
    private Popup? _popup;
    private ListBox? _selector;
    private bool _settingText;

    public AutoCompleteTextBox()
    {
        Template = CreateDefaultTemplate();
    }

    public object? SelectedItem
    {
        get => GetValue(SelectedItemProperty);
        set => SetValue(SelectedItemProperty, value);
    }

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    public ISuggestionProvider? Provider
    {
        get => (ISuggestionProvider?)GetValue(ProviderProperty);
        set => SetValue(ProviderProperty, value);
    }

    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();

        if (_editor != null)
        {
            _editor.TextChanged -= Editor_TextChanged;
        }
        if (_selector != null)
        {
            _selector.PreviewMouseUp -= Selector_PreviewMouseUp;
            _selector.KeyDown -= Selector_KeyDown;
        }

        _editor = GetTemplateChild("PART_Editor") as TextBox;
        _popup = GetTemplateChild("PART_Popup") as Popup;
        _selector = GetTemplateChild("PART_Selector") as ListBox;

        if (_editor != null)
        {
            _editor.TextChanged += Editor_TextChanged;
        }
        if (_selector != null)
        {
            _selector.PreviewMouseUp += Selector_PreviewMouseUp;
            _selector.KeyDown += Selector_KeyDown;
        }
    }

    private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var box = (AutoCompleteTextBox)d;
        box._settingText = true;
        box.Text = e.NewValue?.ToString() ?? string.Empty;
        box._settingText = false;
    }

    private void Editor_TextChanged(object sender, TextChangedEventArgs e)
    {
        if (_settingText || _selector == null || _popup == null)
        {
            return;
        }

        // Typing drops the earlier pick until a suggestion is chosen again.
        if (SelectedItem != null && SelectedItem.ToString() != Text)
        {
            _settingText = true;
            SelectedItem = null;
            _settingText = false;
        }

        IEnumerable? suggestions = string.IsNullOrWhiteSpace(Text) ? null : Provider?.GetSuggestions(DataContext, Text);
        _selector.ItemsSource = suggestions;
        _popup.IsOpen = suggestions != null && _selector.HasItems;
    }

    private void Selector_PreviewMouseUp(object sender, MouseButtonEventArgs e) => Pick();

    private void Selector_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Enter)
        {
            Pick();
        }
        else if (e.Key == Key.Escape && _popup != null)
        {
            _popup.IsOpen = false;
        }
    }

    private void Pick()
    {
        if (_selector?.SelectedItem == null)
        {
            return;
        }

        SelectedItem = _selector.SelectedItem;
        if (_popup != null)
        {
            _popup.IsOpen = false;
        }
        _editor?.Focus();
    }

    private static ControlTemplate CreateDefaultTemplate()
    {
        var root = new FrameworkElementFactory(typeof(Grid));

        var editor = new FrameworkElementFactory(typeof(TextBox), "PART_Editor");
        editor.SetBinding(TextBox.TextProperty, new Binding(nameof(Text))
        {
            RelativeSource = RelativeSource.TemplatedParent,
            Mode = BindingMode.TwoWay,
            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
        });
        root.AppendChild(editor);

        var popup = new FrameworkElementFactory(typeof(Popup), "PART_Popup");
        popup.SetValue(Popup.StaysOpenProperty, false);
        popup.SetValue(Popup.PlacementProperty, PlacementMode.Bottom);
        var selector = new FrameworkElementFactory(typeof(ListBox), "PART_Selector");
        selector.SetValue(FrameworkElement.MaxHeightProperty, 300.0);
        popup.AppendChild(selector);
        root.AppendChild(popup);

        return new ControlTemplate(typeof(AutoCompleteTextBox)) { VisualTree = root };
    }
}
