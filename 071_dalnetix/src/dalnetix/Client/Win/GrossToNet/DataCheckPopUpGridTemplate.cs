using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Dalnetix.Client.Win.GrossToNet
{
    /// <summary>
    /// Grid cell editor of the stock groups: a button showing the chosen groups that opens a
    /// pop-up list with a check box for each group of <see cref="StockGroups"/>. Checking or
    /// unchecking a group adds it to or removes it from <see cref="SelectedValues"/>.
    /// </summary>
    public class DataCheckPopUpGridTemplate : UserControl
    {
        public static readonly DependencyProperty StockGroupsProperty = DependencyProperty.Register(
            nameof(StockGroups), typeof(IEnumerable), typeof(DataCheckPopUpGridTemplate),
            new PropertyMetadata(null, OnListChanged));

        public static readonly DependencyProperty SelectedValuesProperty = DependencyProperty.Register(
            nameof(SelectedValues), typeof(IList), typeof(DataCheckPopUpGridTemplate),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnListChanged));

        private readonly ToggleButton _button;

        private readonly Popup _popup;

        private readonly StackPanel _items;

        private bool _rebuilding;

        public DataCheckPopUpGridTemplate()
        {
            _button = new ToggleButton { HorizontalContentAlignment = HorizontalAlignment.Left };
            _items = new StackPanel();
            _popup = new Popup
            {
                PlacementTarget = _button,
                Placement = PlacementMode.Bottom,
                StaysOpen = false,
                Child = new Border
                {
                    BorderThickness = new Thickness(1),
                    BorderBrush = System.Windows.Media.Brushes.Gray,
                    Background = System.Windows.SystemColors.WindowBrush,
                    Child = new ScrollViewer { MaxHeight = 300, Content = _items }
                }
            };

            _button.Checked += (s, e) => _popup.IsOpen = true;
            _button.Unchecked += (s, e) => _popup.IsOpen = false;
            _popup.Closed += (s, e) => _button.IsChecked = false;

            var grid = new Grid();
            grid.Children.Add(_button);
            grid.Children.Add(_popup);
            Content = grid;
        }

        public IEnumerable StockGroups
        {
            get { return (IEnumerable)GetValue(StockGroupsProperty); }
            set { SetValue(StockGroupsProperty, value); }
        }

        public IList SelectedValues
        {
            get { return (IList)GetValue(SelectedValuesProperty); }
            set { SetValue(SelectedValuesProperty, value); }
        }

        private static void OnListChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DataCheckPopUpGridTemplate)d).Rebuild();
        }

        /// <summary>
        /// Lays out one check box per group, checked where the group is among the selected values.
        /// </summary>
        private void Rebuild()
        {
            _rebuilding = true;
            try
            {
                _items.Children.Clear();
                var selected = SelectedValues;
                foreach (var group in StockGroups?.Cast<object>() ?? Enumerable.Empty<object>())
                {
                    var box = new CheckBox
                    {
                        Content = group?.ToString(),
                        Tag = group,
                        Margin = new Thickness(4, 2, 4, 2),
                        IsChecked = selected != null && selected.Contains(group)
                    };
                    box.Checked += (s, e) => OnGroupToggled((CheckBox)s, true);
                    box.Unchecked += (s, e) => OnGroupToggled((CheckBox)s, false);
                    _items.Children.Add(box);
                }
                UpdateText();
            }
            finally
            {
                _rebuilding = false;
            }
        }

        private void OnGroupToggled(CheckBox box, bool isChecked)
        {
            if (_rebuilding)
                return;

            var list = SelectedValues;
            if (list == null || list.IsFixedSize || list.IsReadOnly)
            {
                // A missing or fixed list is replaced by a new one holding the same values.
                var copy = new List<object>();
                if (list != null)
                    copy.AddRange(list.Cast<object>());
                list = copy;
            }

            if (isChecked && !list.Contains(box.Tag))
                list.Add(box.Tag);
            else if (!isChecked)
                list.Remove(box.Tag);

            if (!ReferenceEquals(list, SelectedValues))
            {
                // A new list goes back through the two way binding.
                SetCurrentValue(SelectedValuesProperty, list);
            }
            else
            {
                // The bound list was changed in place: hand it back to the source all the same.
                GetBindingExpression(SelectedValuesProperty)?.UpdateSource();
                UpdateText();
            }
        }

        private void UpdateText()
        {
            var selected = SelectedValues;
            _button.Content = selected == null
                ? string.Empty
                : string.Join(", ", selected.Cast<object>().Select(x => x?.ToString()));
        }
    }
}
