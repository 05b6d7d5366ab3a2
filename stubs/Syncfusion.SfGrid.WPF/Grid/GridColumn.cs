// Stand-in for Syncfusion's WPF grid (Syncfusion.UI.Xaml.Grid.GridColumn): a column bound to one value
// of the records by its mapping name, with caption, width, visibility, styles, per-column switches
// (left unset they follow the grid) and filter conditions. Each column kind builds the element that
// shows its cells and the editor that changes them.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Data;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Syncfusion.Data;

namespace Syncfusion.UI.Xaml.Grid;

public abstract class GridColumnBase : DependencyObject
{
    public static readonly DependencyProperty MappingNameProperty = Register(nameof(MappingName), typeof(string), null);
    public static readonly DependencyProperty HeaderTextProperty = Register(nameof(HeaderText), typeof(string), null);
    public static readonly DependencyProperty IsHiddenProperty = Register(nameof(IsHidden), typeof(bool), false);
    public static readonly DependencyProperty WidthProperty = Register(nameof(Width), typeof(double), double.NaN);
    public static readonly DependencyProperty TextAlignmentProperty = Register(nameof(TextAlignment), typeof(TextAlignment), TextAlignment.Left);
    public static readonly DependencyProperty AllowSortingProperty = Register(nameof(AllowSorting), typeof(bool), true);
    public static readonly DependencyProperty AllowEditingProperty = Register(nameof(AllowEditing), typeof(bool), false);
    public static readonly DependencyProperty CellStyleProperty = Register(nameof(CellStyle), typeof(Style), null);
    public static readonly DependencyProperty CellStyleSelectorProperty = Register(nameof(CellStyleSelector), typeof(StyleSelector), null);
    public static readonly DependencyProperty HeaderStyleProperty = Register(nameof(HeaderStyle), typeof(Style), null);
    public static readonly DependencyProperty ShowHeaderToolTipProperty = Register(nameof(ShowHeaderToolTip), typeof(bool), false);

    protected static DependencyProperty Register(string name, Type type, object defaultValue, Type owner = null)
    {
        return DependencyProperty.Register(name, type, owner ?? typeof(GridColumnBase),
            new PropertyMetadata(defaultValue, (d, e) => ((GridColumnBase)d).OnColumnPropertyChanged(e.Property)));
    }

    /// <summary>Name of the record's column or property the column shows.</summary>
    public string MappingName
    {
        get => (string)GetValue(MappingNameProperty);
        set => SetValue(MappingNameProperty, value);
    }

    public string HeaderText
    {
        get => (string)GetValue(HeaderTextProperty);
        set => SetValue(HeaderTextProperty, value);
    }

    public bool IsHidden
    {
        get => (bool)GetValue(IsHiddenProperty);
        set => SetValue(IsHiddenProperty, value);
    }

    /// <summary>Width in device independent units; NaN leaves it to the grid's column sizer.</summary>
    public double Width
    {
        get => (double)GetValue(WidthProperty);
        set => SetValue(WidthProperty, value);
    }

    public TextAlignment TextAlignment
    {
        get => (TextAlignment)GetValue(TextAlignmentProperty);
        set => SetValue(TextAlignmentProperty, value);
    }

    public bool AllowSorting
    {
        get => (bool)GetValue(AllowSortingProperty);
        set => SetValue(AllowSortingProperty, value);
    }

    public bool AllowEditing
    {
        get => (bool)GetValue(AllowEditingProperty);
        set => SetValue(AllowEditingProperty, value);
    }

    /// <summary>Style of the column's cells (target type <see cref="GridCell"/>).</summary>
    public Style CellStyle
    {
        get => (Style)GetValue(CellStyleProperty);
        set => SetValue(CellStyleProperty, value);
    }

    /// <summary>Picks a cell style per record; a null pick leaves the column's cell style.</summary>
    public StyleSelector CellStyleSelector
    {
        get => (StyleSelector)GetValue(CellStyleSelectorProperty);
        set => SetValue(CellStyleSelectorProperty, value);
    }

    /// <summary>Style of the column header (target type <see cref="GridHeaderCellControl"/>).</summary>
    public Style HeaderStyle
    {
        get => (Style)GetValue(HeaderStyleProperty);
        set => SetValue(HeaderStyleProperty, value);
    }

    public bool ShowHeaderToolTip
    {
        get => (bool)GetValue(ShowHeaderToolTipProperty);
        set => SetValue(ShowHeaderToolTipProperty, value);
    }

    /// <summary>Actual width the column is shown with.</summary>
    public double ActualWidth => Adapter?.ActualWidth ?? (double.IsNaN(Width) ? 0 : Width);

    /// <summary>The grid the column belongs to.</summary>
    internal SfDataGrid Owner { get; set; }

    /// <summary>The WPF data grid column that shows this column, while it belongs to a grid.</summary>
    internal ColumnAdapter Adapter { get; set; }

    /// <summary>A locally set switch, or the grid's when it is left unset.</summary>
    internal bool Effective(DependencyProperty property, bool gridValue)
    {
        return ReadLocalValue(property) == DependencyProperty.UnsetValue ? gridValue : (bool)GetValue(property);
    }

    protected virtual void OnColumnPropertyChanged(DependencyProperty property)
    {
        Owner?.OnColumnChanged((GridColumn)this, property);
    }
}

public abstract class GridColumn : GridColumnBase
{
    public static readonly DependencyProperty AllowFilteringProperty = Register(nameof(AllowFiltering), typeof(bool), false, typeof(GridColumn));
    public static readonly DependencyProperty AllowGroupingProperty = Register(nameof(AllowGrouping), typeof(bool), true, typeof(GridColumn));
    public static readonly DependencyProperty DisplayBindingProperty = Register(nameof(DisplayBinding), typeof(BindingBase), null, typeof(GridColumn));

    protected GridColumn()
    {
        FilterPredicates.CollectionChanged += FilterPredicates_CollectionChanged;
    }

    public bool AllowFiltering
    {
        get => (bool)GetValue(AllowFilteringProperty);
        set => SetValue(AllowFilteringProperty, value);
    }

    public bool AllowGrouping
    {
        get => (bool)GetValue(AllowGroupingProperty);
        set => SetValue(AllowGroupingProperty, value);
    }

    /// <summary>Binding of the shown text; by default the mapped value.</summary>
    public BindingBase DisplayBinding
    {
        get => (BindingBase)GetValue(DisplayBindingProperty);
        set => SetValue(DisplayBindingProperty, value);
    }

    /// <summary>Filter conditions of the column; a record is shown when its value meets them.</summary>
    public ObservableCollection<FilterPredicate> FilterPredicates { get; } = new();

    private void FilterPredicates_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        Owner?.OnFilterPredicatesChanged(this);
    }

    /// <summary>Binding path of the mapped value: an indexer for data rows, the property name otherwise.</summary>
    internal string BindingPath => Owner != null && Owner.IsDataTableSource ? "[" + MappingName + "]" : MappingName;

    /// <summary>Format the shown value takes when no display binding is given.</summary>
    protected virtual string DisplayFormat => null;

    /// <summary>Binding of the shown value.</summary>
    protected BindingBase CreateDisplayBinding()
    {
        if (DisplayBinding != null)
        {
            return DisplayBinding;
        }
        var binding = new Binding(BindingPath) { Mode = BindingMode.OneWay, ConverterCulture = CultureInfo.CurrentCulture };
        if (DisplayFormat != null)
        {
            binding.StringFormat = "{0:" + DisplayFormat + "}";
        }
        return binding;
    }

    /// <summary>Binding an editor writes through when the edit is committed.</summary>
    protected Binding CreateEditBinding()
    {
        // the grid writes the committed value itself, so the editor's binding stays out of the row's binding group
        return new Binding(BindingPath)
        {
            Mode = BindingMode.TwoWay,
            UpdateSourceTrigger = UpdateSourceTrigger.Explicit,
            ConverterCulture = CultureInfo.CurrentCulture,
            BindingGroupName = nameof(GridColumn)
        };
    }

    /// <summary>Element that shows the cell of a record.</summary>
    internal virtual FrameworkElement CreateDisplayElement(object dataItem)
    {
        var text = new TextBlock
        {
            Margin = new Thickness(3, 0, 3, 0),
            VerticalAlignment = VerticalAlignment.Center,
            TextTrimming = TextTrimming.CharacterEllipsis,
            TextAlignment = TextAlignment
        };
        BindingOperations.SetBinding(text, TextBlock.TextProperty, CreateDisplayBinding());
        return text;
    }

    /// <summary>Editor of the cell of a record; null for a column that does not edit.</summary>
    internal virtual FrameworkElement CreateEditElement(object dataItem)
    {
        var box = new TextBox { TextAlignment = TextAlignment, VerticalContentAlignment = VerticalAlignment.Center, BorderThickness = new Thickness(0) };
        box.SetBinding(TextBox.TextProperty, CreateEditBinding());
        return box;
    }

    /// <summary>The value the editor holds now.</summary>
    internal virtual object GetEditorValue(FrameworkElement editor)
    {
        return (editor as TextBox)?.Text;
    }

    /// <summary>Converts an edited value to what the record stores; throws when it cannot be converted.</summary>
    internal virtual object ConvertEditedValue(object value, object dataItem)
    {
        var type = ValueType(dataItem);
        if (type == null || value == null || type.IsInstanceOfType(value))
        {
            return value;
        }
        if (value is string text && string.IsNullOrWhiteSpace(text))
        {
            return null;
        }
        type = Nullable.GetUnderlyingType(type) ?? type;
        return type == typeof(Guid) ? Guid.Parse(Convert.ToString(value, CultureInfo.CurrentCulture)) : Convert.ChangeType(value, type, CultureInfo.CurrentCulture);
    }

    /// <summary>Type of the mapped value of a record, null when it is not known.</summary>
    internal Type ValueType(object dataItem)
    {
        if (dataItem is DataRowView view)
        {
            return view.DataView.Table?.Columns.Contains(MappingName) == true ? view.DataView.Table.Columns[MappingName].DataType : null;
        }
        return PropertyAccessProvider.Descriptor(dataItem, MappingName)?.PropertyType;
    }

    /// <summary>Selects the editor's content when editing starts.</summary>
    internal virtual void PrepareEditor(FrameworkElement editor)
    {
        if (editor is TextBox box)
        {
            box.Focus();
            box.SelectAll();
        }
        else
        {
            editor?.Focus();
        }
    }

    /// <summary>Writes the editor's value to the record.</summary>
    internal virtual void WriteValue(FrameworkElement editor, object dataItem, object value)
    {
        PropertyAccessProvider.Default.SetValue(dataItem, MappingName, value);
    }

    public override string ToString() => GetType().Name + " " + MappingName;
}

public class GridTextColumn : GridColumn
{
}

/// <summary>Column of numbers, shown right-aligned with the given number of decimals and edited within MinValue..MaxValue.</summary>
public class GridNumericColumn : GridColumn
{
    public GridNumericColumn()
    {
        TextAlignment = TextAlignment.Right;
    }

    public int NumberDecimalDigits { get; set; } = 2;

    public double MinValue { get; set; } = double.MinValue;

    public double MaxValue { get; set; } = double.MaxValue;

    protected override string DisplayFormat => "N" + NumberDecimalDigits;

    internal override object ConvertEditedValue(object value, object dataItem)
    {
        if (value is string text && string.IsNullOrWhiteSpace(text))
        {
            return null;
        }
        var number = Math.Round(Convert.ToDouble(value, CultureInfo.CurrentCulture), NumberDecimalDigits);
        number = Math.Max(MinValue, Math.Min(MaxValue, number));
        return base.ConvertEditedValue(number, dataItem);
    }
}

public class GridCurrencyColumn : GridNumericColumn
{
    protected override string DisplayFormat => "C" + NumberDecimalDigits;
}

public class GridPercentColumn : GridNumericColumn
{
    protected override string DisplayFormat => "P" + NumberDecimalDigits;
}

/// <summary>Column of dates shown in the given pattern and edited with a date picker.</summary>
public class GridDateTimeColumn : GridColumn
{
    public Syncfusion.Windows.Shared.DateTimePattern Pattern { get; set; } = Syncfusion.Windows.Shared.DateTimePattern.ShortDate;

    /// <summary>Whether clearing the editor stores a blank instead of keeping the date.</summary>
    public bool AllowNullValue { get; set; }

    protected override string DisplayFormat => Syncfusion.Windows.Shared.DateTimePatterns.Format(Pattern);

    internal override FrameworkElement CreateEditElement(object dataItem)
    {
        var picker = new DatePicker { BorderThickness = new Thickness(0) };
        picker.SetBinding(DatePicker.SelectedDateProperty, CreateEditBinding());
        return picker;
    }

    internal override object GetEditorValue(FrameworkElement editor)
    {
        return (editor as DatePicker)?.SelectedDate;
    }

    internal override object ConvertEditedValue(object value, object dataItem)
    {
        if (value == null && !AllowNullValue)
        {
            return PropertyAccessProvider.Default.GetValue(dataItem, MappingName);
        }
        return base.ConvertEditedValue(value, dataItem);
    }
}

/// <summary>Column whose value is picked from a list; shows the display member of the matching item.</summary>
public class GridComboBoxColumn : GridColumn
{
    public System.Collections.IEnumerable ItemsSource { get; set; }

    public string DisplayMemberPath { get; set; }

    public string SelectedValuePath { get; set; }

    public bool StaysOpenOnEdit { get; set; }

    internal override FrameworkElement CreateDisplayElement(object dataItem)
    {
        var text = (TextBlock)base.CreateDisplayElement(dataItem);
        if (DisplayBinding == null)
        {
            text.SetBinding(TextBlock.TextProperty, new Binding(BindingPath) { Mode = BindingMode.OneWay, Converter = new DisplayMemberConverter(this) });
        }
        return text;
    }

    internal override FrameworkElement CreateEditElement(object dataItem)
    {
        var combo = new ComboBox
        {
            ItemsSource = ItemsSource,
            DisplayMemberPath = DisplayMemberPath,
            SelectedValuePath = SelectedValuePath,
            IsEditable = false
        };
        combo.SetBinding(string.IsNullOrEmpty(SelectedValuePath) ? System.Windows.Controls.Primitives.Selector.SelectedItemProperty : System.Windows.Controls.Primitives.Selector.SelectedValueProperty, CreateEditBinding());
        return combo;
    }

    internal override void PrepareEditor(FrameworkElement editor)
    {
        base.PrepareEditor(editor);
        if (StaysOpenOnEdit && editor is ComboBox combo)
        {
            combo.IsDropDownOpen = true;
        }
    }

    internal override object GetEditorValue(FrameworkElement editor)
    {
        var combo = editor as ComboBox;
        return combo == null ? null : string.IsNullOrEmpty(SelectedValuePath) ? combo.SelectedItem : combo.SelectedValue;
    }

    /// <summary>Text of the list item whose value equals the cell value, or the value itself.</summary>
    private sealed class DisplayMemberConverter : IValueConverter
    {
        private readonly GridComboBoxColumn _column;

        public DisplayMemberConverter(GridComboBoxColumn column)
        {
            _column = column;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || value is DBNull || _column.ItemsSource == null)
            {
                return value is DBNull ? null : System.Convert.ToString(value, culture);
            }
            foreach (var item in _column.ItemsSource)
            {
                var itemValue = string.IsNullOrEmpty(_column.SelectedValuePath) ? item : PropertyAccessProvider.Default.GetValue(item, _column.SelectedValuePath);
                if (Equals(itemValue, value) || Equals(System.Convert.ToString(itemValue, culture), System.Convert.ToString(value, culture)))
                {
                    return System.Convert.ToString(string.IsNullOrEmpty(_column.DisplayMemberPath) ? item : PropertyAccessProvider.Default.GetValue(item, _column.DisplayMemberPath), culture);
                }
            }
            return System.Convert.ToString(value, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

/// <summary>Column whose cells are built from templates; the edit template (or the cell template) edits.</summary>
public class GridTemplateColumn : GridColumn
{
    public DataTemplate CellTemplate { get; set; }

    public DataTemplate EditTemplate { get; set; }

    internal override FrameworkElement CreateDisplayElement(object dataItem)
    {
        if (CellTemplate == null)
        {
            return base.CreateDisplayElement(dataItem);
        }
        var presenter = new ContentPresenter { ContentTemplate = CellTemplate };
        presenter.SetBinding(ContentPresenter.ContentProperty, new Binding());
        return presenter;
    }

    internal override FrameworkElement CreateEditElement(object dataItem)
    {
        var template = EditTemplate ?? CellTemplate;
        if (template == null)
        {
            return base.CreateEditElement(dataItem);
        }
        var presenter = new ContentPresenter { ContentTemplate = template };
        presenter.SetBinding(ContentPresenter.ContentProperty, new Binding());
        return presenter;
    }

    internal override object GetEditorValue(FrameworkElement editor)
    {
        return editor is ContentPresenter ? PropertyAccessProvider.Default.GetValue(editor.DataContext, MappingName) : base.GetEditorValue(editor);
    }

    internal override void WriteValue(FrameworkElement editor, object dataItem, object value)
    {
        // the template's own bindings have written the value already
        if (editor is not ContentPresenter)
        {
            base.WriteValue(editor, dataItem, value);
        }
    }
}

/// <summary>Column showing its values as links; a click asks the grid to navigate to the value.</summary>
public class GridHyperlinkColumn : GridTextColumn
{
    internal override FrameworkElement CreateDisplayElement(object dataItem)
    {
        var run = new System.Windows.Documents.Run();
        BindingOperations.SetBinding(run, System.Windows.Documents.Run.TextProperty, CreateDisplayBinding());
        var link = new System.Windows.Documents.Hyperlink(run);
        link.Click += (sender, e) => Owner?.RequestNavigate(this, link.DataContext, run.Text);
        return new TextBlock(link)
        {
            Margin = new Thickness(3, 0, 3, 0),
            VerticalAlignment = VerticalAlignment.Center,
            TextTrimming = TextTrimming.CharacterEllipsis,
            TextAlignment = TextAlignment
        };
    }
}

/// <summary>The grid's columns in display order.</summary>
public class Columns : ObservableCollection<GridColumn>
{
}
