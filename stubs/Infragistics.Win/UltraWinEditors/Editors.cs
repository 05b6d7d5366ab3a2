// Stand-in for Infragistics.Win.UltraWinEditors (Infragistics Windows Forms editors): text, combo,
// date, numeric, check, option set (radio buttons), picture and track-bar editors on the nearest
// Windows Forms control. Each keeps the value and items a screen gives, shows the value as its text and raises
// ValueChanged / SelectionChanged when they change.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    public enum NumericType { Integer, Double }

    /// <summary>A text-box editor with edit buttons on its sides.</summary>
    public abstract class EditorButtonControlBase : TextBox, UltraControlBase, ISupportInitialize
    {
        public string StyleSetName { get; set; }
        /// <summary>
        /// The appearance, display style, flat, theme, border and null-text settings here are only
        /// stored in this stub, which draws as a plain TextBox, unlike Infragistics, which renders
        /// the editor by them; setting BorderStyle here leaves the TextBox's own border as it is.
        /// </summary>
        public Appearance Appearance { get; set; } = new Appearance();
        /// <summary>
        /// Buttons added to ButtonsLeft or ButtonsRight are kept but never drawn in this stub,
        /// unlike Infragistics, which shows them beside the text.
        /// </summary>
        public EditorButtonsCollection ButtonsLeft { get; } = new EditorButtonsCollection();
        public EditorButtonsCollection ButtonsRight { get; } = new EditorButtonsCollection();
        public EmbeddableElementDisplayStyle DisplayStyle { get; set; }
        public DefaultableBoolean UseFlatMode { get; set; }
        public DefaultableBoolean UseOsThemes { get; set; }
        public bool UseAppStyling { get; set; } = true;
        public bool AlwaysInEditMode { get; set; }
        public new UIElementBorderStyle BorderStyle { get; set; }
        public string NullText { get; set; }

        public event EventHandler ValueChanged;
        /// <summary>
        /// Never raised in this stub, since it draws no buttons; in Infragistics it fires when the
        /// user clicks a button in ButtonsLeft or ButtonsRight.
        /// </summary>
        public event EditorButtonEventHandler EditorButtonClick;
        public event BeforeEditorButtonDropDownEventHandler BeforeEditorButtonDropDown;
        public event EditorButtonEventHandler AfterEditorButtonCloseUp;

        protected void OnValueChanged() => ValueChanged?.Invoke(this, EventArgs.Empty);

        /// <summary>Raised before a drop-down button opens; false when a listener cancelled it.</summary>
        protected bool OnBeforeEditorButtonDropDown(DropDownEditorButton button)
        {
            var e = new BeforeEditorButtonDropDownEventArgs(button);
            BeforeEditorButtonDropDown?.Invoke(this, e);
            return !e.Cancel;
        }

        protected void OnAfterEditorButtonCloseUp(EditorButton button) =>
            AfterEditorButtonCloseUp?.Invoke(this, new EditorButtonEventArgs(button));

        public void BeginInit() { }
        public void EndInit() { }
    }

    public abstract class TextEditorControlBase : EditorButtonControlBase
    {
        public bool Nullable { get; set; }
        public bool ShowOverflowIndicator { get; set; }
        public ScrollBars Scrollbars { get => ScrollBars; set => ScrollBars = value; }
        public Appearance NullTextAppearance { get; set; } = new Appearance();

        /// <summary>The editor's text as its value.</summary>
        public object Value
        {
            get => Text;
            set => Text = value?.ToString() ?? string.Empty;
        }

        public event EventHandler AfterEnterEditMode;

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            OnValueChanged();
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            AfterEnterEditMode?.Invoke(this, EventArgs.Empty);
        }
    }

    public class UltraTextEditor : TextEditorControlBase
    {
    }

    /// <summary>A drop-down list of value/text items; the selected item's text is shown.</summary>
    public class UltraComboEditor : TextEditorControlBase
    {
        private readonly ValueList _valueList = new ValueList();
        private object _dataSource;
        private int _updating;

        public ValueList ValueList => _valueList;
        public ValueListItemsCollection Items => _valueList.ValueListItems;
        public string DisplayMember { get; set; }
        public string ValueMember { get; set; }
        /// <summary>
        /// Kept but not applied in this stub: the text stays freely editable whatever the style,
        /// unlike Infragistics, where DropDownList allows only items from the list.
        /// </summary>
        public DropDownStyle DropDownStyle { get; set; }
        public bool AutoComplete { get; set; }
        public Infragistics.Win.AutoCompleteMode AutoCompleteMode { get; set; }
        public AutoSuggestFilterMode AutoSuggestFilterMode { get; set; }
        public object[] MRUList { get; set; }
        public int MaxDropDownItems { get; set; }
        public int DropDownListWidth { get; set; }
        public Appearance ItemAppearance { get; set; } = new Appearance();
        public bool FlatMode { get; set; }
        public bool Nullable { get; set; } = true;

        public event CancelEventHandler BeforeDropDown;
        /// <summary>
        /// BeforeExitEditMode and SelectionChangeCommitted are never raised in this stub, unlike
        /// Infragistics, which raises them when editing ends and when the user commits a pick from
        /// the list.
        /// </summary>
        public event BeforeExitEditModeEventHandler BeforeExitEditMode;
        public event EventHandler SelectionChangeCommitted;
        public event EventHandler SelectionChanged;

        /// <summary>Fills the items from the list: ValueMember gives each value, DisplayMember its text.</summary>
        public object DataSource
        {
            get => _dataSource;
            set
            {
                _dataSource = value;
                Items.Clear();
                if (value == null) return;
                var list = ListBindingHelper.GetList(value) as IEnumerable;
                if (list == null) return;
                var props = ListBindingHelper.GetListItemProperties(value);
                var valueProp = string.IsNullOrEmpty(ValueMember) ? null : props.Find(ValueMember, true);
                var displayProp = string.IsNullOrEmpty(DisplayMember) ? null : props.Find(DisplayMember, true);
                foreach (var item in list)
                {
                    var dataValue = valueProp != null ? valueProp.GetValue(item) : item;
                    var text = displayProp != null ? Convert.ToString(displayProp.GetValue(item)) : item?.ToString();
                    Items.Add(new ValueListItem(dataValue, text) { ListObject = item });
                }
            }
        }

        public int SelectedIndex
        {
            get => _valueList.SelectedItemIndex;
            set
            {
                if (value < -1 || value >= Items.Count) throw new ArgumentOutOfRangeException(nameof(value));
                if (_valueList.SelectedItemIndex == value) return;
                _valueList.SelectedItemIndex = value;
                Text = value < 0 ? string.Empty : Items[value].DisplayText ?? Items[value].DataValue?.ToString();
                if (_updating == 0)
                {
                    SelectionChanged?.Invoke(this, EventArgs.Empty);
                    OnValueChanged();
                }
            }
        }

        public ValueListItem SelectedItem
        {
            get => _valueList.SelectedItem;
            set => SelectedIndex = value == null ? -1 : Items.IndexOf(value);
        }

        /// <summary>The selected item's data value; setting it selects the item holding the value.</summary>
        public new object Value
        {
            get => SelectedItem != null ? SelectedItem.DataValue : (string.IsNullOrEmpty(Text) ? null : Text);
            set
            {
                var item = Items.FirstOrDefault(i => Equals(i.DataValue, value));
                if (item != null) SelectedItem = item;
                else
                {
                    SelectedIndex = -1;
                    Text = value?.ToString() ?? string.Empty;
                }
            }
        }

        public bool IsItemInList() => Items.Any(i => string.Equals(i.DisplayText, Text, StringComparison.CurrentCultureIgnoreCase));

        public void ResetItems() => Items.Clear();

        public void BeginUpdate() => _updating++;

        public void EndUpdate() => _updating = Math.Max(0, _updating - 1);

        /// <summary>Raises BeforeDropDown; the stand-in shows no list.</summary>
        public void DropDown() => BeforeDropDown?.Invoke(this, new CancelEventArgs());
    }

    /// <summary>A date editor; the value is a DateTime or null.</summary>
    public class UltraDateTimeEditor : EditorButtonControlBase
    {
        private object _value;

        public DateTime MinDate { get; set; } = DateTime.MinValue;
        public DateTime MaxDate { get; set; } = DateTime.MaxValue;
        public string FormatString { get; set; }
        public string MaskInput { get; set; }
        public IFormatProvider FormatProvider { get; set; }
        public bool Nullable { get; set; } = true;
        public ButtonDisplayStyle DropDownButtonDisplayStyle { get; set; }
        public ButtonDisplayStyle SpinButtonDisplayStyle { get; set; }

        /// <summary>
        /// Never raised in this stub, which shows no calendar drop-down, unlike Infragistics, which
        /// raises it after the drop-down closes.
        /// </summary>
        public event EventHandler AfterCloseUp;

        public object Value
        {
            get => _value;
            set
            {
                if (value is string s) value = string.IsNullOrEmpty(s) ? null : DateTime.Parse(s, FormatProvider ?? CultureInfo.CurrentCulture);
                if (value is DBNull) value = null;
                if (Equals(_value, value)) return;
                _value = value;
                Text = value is DateTime d ? d.ToString(string.IsNullOrEmpty(FormatString) ? "d" : FormatString, FormatProvider) : string.Empty;
                OnValueChanged();
            }
        }

        /// <summary>The value as a date; DateTime.MinValue when empty.</summary>
        public DateTime DateTime
        {
            get => _value is DateTime d ? d : DateTime.MinValue;
            set => Value = value;
        }
    }

    /// <summary>A number editor; the value is a number of <see cref="NumericType"/> or null.</summary>
    public abstract class UltraNumericEditorBase : EditorButtonControlBase
    {
        private object _value;

        public NumericType NumericType { get; set; }
        public object MinValue { get; set; }
        public object MaxValue { get; set; }
        public string FormatString { get; set; }
        public string MaskInput { get; set; }
        public Infragistics.Win.UltraWinMaskedEdit.MaskMode MaskDisplayMode { get; set; }
        public bool Nullable { get; set; }
        public char PromptChar { get; set; } = '_';
        public object SpinIncrement { get; set; } = 1;
        public ButtonDisplayStyle SpinButtonDisplayStyle { get; set; }

        public object Value
        {
            get => _value ?? (Nullable ? null : (object)0);
            set
            {
                if (value is DBNull || (value is string s && string.IsNullOrWhiteSpace(s))) value = null;
                if (value != null)
                    value = NumericType switch
                    {
                        NumericType.Integer => Convert.ToInt32(value, CultureInfo.CurrentCulture),
                        _ => (object)Convert.ToDouble(value, CultureInfo.CurrentCulture),
                    };
                if (Equals(_value, value)) return;
                _value = value;
                Text = value is IFormattable f ? f.ToString(FormatString, CultureInfo.CurrentCulture) : string.Empty;
                OnValueChanged();
            }
        }
    }

    public class UltraNumericEditor : UltraNumericEditorBase
    {
    }

    public abstract class UltraToggleEditorBase : CheckBox, UltraControlBase
    {
        public string StyleSetName { get; set; }
        public new Appearance Appearance { get; set; } = new Appearance();
        public Appearance CheckedAppearance { get; set; } = new Appearance();
        public Color BackColorInternal { get; set; }
        public GlyphInfoBase GlyphInfo { get; set; }
        public UIElementButtonStyle ButtonStyle { get; set; }

        /// <summary>Draws the box flat (CheckBox.FlatStyle Flat) while set.</summary>
        public bool FlatMode
        {
            get => FlatStyle == FlatStyle.Flat;
            set => FlatStyle = value ? FlatStyle.Flat : FlatStyle.Standard;
        }
    }

    public class UltraCheckEditor : UltraToggleEditorBase
    {
    }

    /// <summary>
    /// A set of options of which one is checked, shown as a radio button an item (one under the
    /// other from ItemOrigin); checking a button checks its item. Whenever the application is idle
    /// the buttons follow the items and the checked one.
    /// </summary>
    public class UltraOptionSet : Control, UltraControlBase, ISupportInitialize
    {
        private int _checkedIndex = -1;
        private bool _syncing;

        private void ShowItems()
        {
            _syncing = true;
            try
            {
                if (!Controls.Cast<Control>().Select(c => c.Tag).SequenceEqual(Items))
                {
                    foreach (var old in Controls.Cast<Control>().ToList()) old.Dispose();
                    int y = ItemOrigin.Y;
                    foreach (var item in Items)
                    {
                        var button = new RadioButton { Tag = item, AutoSize = true, Location = new Point(ItemOrigin.X, y), Text = item.ToString() };
                        button.CheckedChanged += (s, e) => { if (!_syncing && button.Checked) CheckedItem = item; };
                        Controls.Add(button);
                        y += button.PreferredSize.Height + ItemSpacingVertical;
                    }
                }
                foreach (RadioButton button in Controls)
                {
                    if (button.Text != button.Tag.ToString()) button.Text = button.Tag.ToString();
                    if (button.Checked != (button.Tag == CheckedItem)) button.Checked = button.Tag == CheckedItem;
                }
            }
            finally { _syncing = false; }
        }

        public UltraOptionSet() { IdleRefresh.Follow(this, ShowItems); }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            ShowItems();
        }

        public string StyleSetName { get; set; }
        public ValueListItemsCollection Items { get; } = new ValueListItemsCollection();
        public Point ItemOrigin { get; set; }
        /// <summary>
        /// Kept but not used in this stub, which always stacks the buttons one under another;
        /// Infragistics uses it to space items laid out side by side.
        /// </summary>
        public int ItemSpacingHorizontal { get; set; }
        public int ItemSpacingVertical { get; set; }

        public event EventHandler ValueChanged;

        public int CheckedIndex
        {
            get => _checkedIndex;
            set
            {
                if (_checkedIndex == value) return;
                _checkedIndex = value;
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public ValueListItem CheckedItem
        {
            get => _checkedIndex >= 0 && _checkedIndex < Items.Count ? Items[_checkedIndex] : null;
            set => CheckedIndex = value == null ? -1 : Items.IndexOf(value);
        }

        public object Value
        {
            get => CheckedItem?.DataValue;
            set => CheckedItem = Items.FirstOrDefault(i => Equals(i.DataValue, value));
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class UltraPictureBox : PictureBox, UltraControlBase
    {
        /// <summary>The image to show: an Image, or anything else (then nothing is shown).</summary>
        public new object Image
        {
            get => base.Image;
            set => base.Image = value as Image;
        }

        public string StyleSetName { get; set; }
        public Appearance Appearance { get; set; } = new Appearance();
        public Color BackColorInternal { get; set; }
        public Color BorderShadowColor { get; set; }
    }

    public class UltraTrackBar : TrackBar, UltraControlBase
    {
        public string StyleSetName { get; set; }
        public int MaxValue { get => Maximum; set => Maximum = value; }
    }

    public class EditorButton
    {
        public EditorButton() { }
        public EditorButton(string key) { Key = key; }
        public string Key { get; set; }
        public string Text { get; set; }
        public object Tag { get; set; }
        public bool Enabled { get; set; } = true;
        public Appearance Appearance { get; set; } = new Appearance();
        /// <summary>
        /// Never raised in this stub, which draws no buttons; in Infragistics it fires when this
        /// button is clicked.
        /// </summary>
        public event EventHandler Click;
    }

    public class DropDownEditorButton : EditorButton
    {
        public DropDownEditorButton() { }
        public DropDownEditorButton(string key) : base(key) { }
        /// <summary>The control shown when the button drops down.</summary>
        public Control Control { get; set; }
    }

    public class EditorButtonsCollection : IEnumerable<EditorButton>
    {
        private readonly List<EditorButton> _items = new List<EditorButton>();

        public int Count => _items.Count;
        public EditorButton this[int index] => _items[index];
        public EditorButton this[string key] => _items.First(b => b.Key == key);
        public EditorButton GetItem(int index) => _items[index];
        public EditorButton Add(EditorButton button) { _items.Add(button); return button; }
        public EditorButton Add(string key) => Add(new EditorButton(key));
        public IEnumerator<EditorButton> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class EditorButtonUIElement : UIElement
    {
    }

    public class EditorButtonEventArgs : EventArgs
    {
        public EditorButtonEventArgs(EditorButton button) { Button = button; }
        public EditorButton Button { get; }
    }
    public delegate void EditorButtonEventHandler(object sender, EditorButtonEventArgs e);

    public class BeforeEditorButtonDropDownEventArgs : CancelEventArgs
    {
        public BeforeEditorButtonDropDownEventArgs(DropDownEditorButton button) { Button = button; }
        public DropDownEditorButton Button { get; }
    }
    public delegate void BeforeEditorButtonDropDownEventHandler(object sender, BeforeEditorButtonDropDownEventArgs e);
}

namespace Infragistics.Win.UltraWinEditors.UltraWinCalc
{
    public enum CalculatorDropDownStyle { Standard }

    public class CalculatorButton
    {
        private readonly int _action;

        public CalculatorButton() { }
        /// <summary>A button for one of the calculator's actions, given by number.</summary>
        public CalculatorButton(int action) { _action = action; }

        public string Key { get; set; }
        public string Text { get; set; }
        public Keys KeyCodeValue { get; set; }
        public Keys KeyCodeAlternateValue { get; set; }
    }

    /// <summary>A number editor with a calculator drop-down.</summary>
    public class UltraCalculatorDropDown : Infragistics.Win.UltraWinEditors.UltraNumericEditorBase
    {
        public List<CalculatorButton> Buttons { get; } = new List<CalculatorButton>();
        public CalculatorDropDownStyle CalculatorDropDownStyle { get; set; }
    }
}
