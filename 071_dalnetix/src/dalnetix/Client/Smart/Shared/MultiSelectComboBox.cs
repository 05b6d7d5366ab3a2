/*
 * A WPF drop-down of check boxes, built entirely in code: a toggle button whose IsChecked is bound
 * two-way to the IsOpen of a popup that lists one CheckBox per key of ItemsSource. Setting
 * ItemsSource rebuilds the boxes. Setting SelectedItems re-ticks them. Ticking a box rebuilds
 * SelectedItems from all ticked boxes and raises SelectionChanged. The _syncing flag keeps the two
 * paths apart: box changes made while re-ticking from SelectedItems are ignored, so they don't
 * rebuild the selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace dalnetix.Client.Smart.Shared
{
    /// <summary>
    /// Drop-down of check boxes for a multi-value field: ItemsSource holds the possible values (by
    /// their text), SelectedItems the ticked ones. The closed box shows the ticked texts joined by
    /// commas, or DefaultText when none is ticked. SelectionChanged fires after each tick or untick.
    /// </summary>
    public class MultiSelectComboBox : UserControl
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register(nameof(ItemsSource), typeof(Dictionary<string, object>), typeof(MultiSelectComboBox),
                new FrameworkPropertyMetadata(null, (d, e) => ((MultiSelectComboBox)d).BuildItems()));

        /// <summary>
        /// Two-way by default, so a binding receives each new dictionary the control assigns after
        /// a tick.
        /// </summary>
        public static readonly DependencyProperty SelectedItemsProperty =
            DependencyProperty.Register(nameof(SelectedItems), typeof(Dictionary<string, object>), typeof(MultiSelectComboBox),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    (d, e) => ((MultiSelectComboBox)d).SyncChecks()));

        public static readonly DependencyProperty DefaultTextProperty =
            DependencyProperty.Register(nameof(DefaultText), typeof(string), typeof(MultiSelectComboBox),
                new FrameworkPropertyMetadata(string.Empty, (d, e) => ((MultiSelectComboBox)d).UpdateText()));

        private readonly ToggleButton _toggle;
        private readonly TextBlock _text;
        private readonly StackPanel _items;
        private bool _syncing;

        public MultiSelectComboBox()
        {
            _text = new TextBlock { TextTrimming = TextTrimming.CharacterEllipsis };
            _toggle = new ToggleButton { Content = _text, HorizontalContentAlignment = HorizontalAlignment.Left };
            _items = new StackPanel();

            var popup = new Popup
            {
                Child = new Border
                {
                    BorderThickness = new Thickness(1),
                    BorderBrush = System.Windows.SystemColors.ActiveBorderBrush,
                    Background = System.Windows.SystemColors.WindowBrush,
                    Child = new ScrollViewer { Content = _items, MaxHeight = 300, VerticalScrollBarVisibility = ScrollBarVisibility.Auto }
                },
                PlacementTarget = _toggle,
                Placement = PlacementMode.Bottom,
                StaysOpen = false
            };
            // Clicking the toggle opens the popup. Because StaysOpen is false, a click outside
            // closes it, and the binding then unticks the toggle.
            popup.SetBinding(Popup.IsOpenProperty, new System.Windows.Data.Binding(nameof(ToggleButton.IsChecked)) { Source = _toggle, Mode = System.Windows.Data.BindingMode.TwoWay });
            // Recomputed on each opening, so the list is never narrower than the toggle, even
            // after resizing.
            popup.Opened += (_, _) => popup.MinWidth = _toggle.ActualWidth;

            var grid = new Grid();
            grid.Children.Add(_toggle);
            grid.Children.Add(popup);
            Content = grid;
            // SelectedItems is still null here, so this shows DefaultText, an empty string unless
            // it is set.
            UpdateText();
        }

        /// <summary>Raised after the user ticked or unticked a value.</summary>
        public event EventHandler SelectionChanged;

        public Dictionary<string, object> ItemsSource
        {
            get => (Dictionary<string, object>)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        /// <summary>The ticked values by their text; a new dictionary after every change.</summary>
        public Dictionary<string, object> SelectedItems
        {
            get => (Dictionary<string, object>)GetValue(SelectedItemsProperty);
            set => SetValue(SelectedItemsProperty, value);
        }

        /// <summary>Shown when nothing is ticked.</summary>
        public string DefaultText
        {
            get => (string)GetValue(DefaultTextProperty);
            set => SetValue(DefaultTextProperty, value);
        }

        private void BuildItems()
        {
            _items.Children.Clear();
            if (ItemsSource != null)
            {
                foreach (var pair in ItemsSource)
                {
                    // The key is both the caption and the Tag; SyncChecks and Check_Changed find
                    // the value through the Tag.
                    var check = new CheckBox { Content = pair.Key, Tag = pair.Key, Margin = new Thickness(4, 2, 4, 2) };
                    check.Checked += Check_Changed;
                    check.Unchecked += Check_Changed;
                    _items.Children.Add(check);
                }
            }

            // New boxes start unticked, so the current SelectedItems is applied to them at once.
            SyncChecks();
        }

        /// <summary>Ticks the boxes of the values in SelectedItems, without raising SelectionChanged.</summary>
        private void SyncChecks()
        {
            _syncing = true;
            try
            {
                foreach (CheckBox check in _items.Children.OfType<CheckBox>())
                {
                    // A SelectedItems key with no matching box ticks nothing, but UpdateText still
                    // lists it.
                    check.IsChecked = SelectedItems != null && SelectedItems.ContainsKey((string)check.Tag);
                }
            }
            finally
            {
                _syncing = false;
            }

            UpdateText();
        }

        private void Check_Changed(object sender, RoutedEventArgs e)
        {
            // Set while SyncChecks or this method assigns checks or SelectedItems; without it,
            // re-ticking would rebuild the selection and raise SelectionChanged.
            if (_syncing)
            {
                return;
            }

            // The selection keeps the order of ItemsSource, whatever order the boxes were ticked in.
            var selected = new Dictionary<string, object>();
            foreach (CheckBox check in _items.Children.OfType<CheckBox>().Where(c => c.IsChecked == true))
            {
                var key = (string)check.Tag;
                selected[key] = ItemsSource[key];
            }

            _syncing = true;
            try
            {
                // A new dictionary every time, so the dependency property always sees a change and
                // pushes it to bindings. Its callback runs SyncChecks, which re-ticks the same
                // boxes while the flag is set.
                SelectedItems = selected;
            }
            finally
            {
                _syncing = false;
            }

            UpdateText();
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        private void UpdateText()
        {
            // For example, SelectedItems {"North", "South"} shows "North, South"; a null or empty
            // dictionary shows DefaultText.
            _text.Text = SelectedItems is { Count: > 0 } ? string.Join(", ", SelectedItems.Keys) : DefaultText;
        }
    }
}
