/*
 * Keeps two date pickers and the DateFrom and DateTo properties in step both ways. A picker's
 * SelectedDateChanged writes its property, and that property's change callback writes the value
 * back into the picker, guarded by an equality check. Each callback then clamps the other end, so
 * a start later than the end drags the other end to the same day.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Dalnetix.Client.Win.GrossToNet
{
    /// <summary>
    /// Picks a date interval with two date pickers side by side (from, to). Both ends are
    /// dependency properties bound two way; a start after the end moves the other end with it,
    /// so the interval never turns negative.
    /// </summary>
    public class DateIntervalPicker : UserControl
    {
        /// <summary>
        /// Two way by default, so a bound source receives picker edits without naming the binding
        /// mode.
        /// </summary>
        public static readonly DependencyProperty DateFromProperty = DependencyProperty.Register(
            nameof(DateFrom), typeof(DateTime?), typeof(DateIntervalPicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnDateFromChanged));

        public static readonly DependencyProperty DateToProperty = DependencyProperty.Register(
            nameof(DateTo), typeof(DateTime?), typeof(DateIntervalPicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnDateToChanged));

        private readonly DatePicker _fromPicker;

        private readonly DatePicker _toPicker;

        public DateIntervalPicker()
        {
            _fromPicker = new DatePicker { MinWidth = 100 };
            _toPicker = new DatePicker { MinWidth = 100, Margin = new Thickness(5, 0, 0, 0) };

            // The write runs OnDateFromChanged, which finds the picker already holding the value
            // and leaves it alone, ending the round trip.
            _fromPicker.SelectedDateChanged += (s, e) => DateFrom = _fromPicker.SelectedDate;
            _toPicker.SelectedDateChanged += (s, e) => DateTo = _toPicker.SelectedDate;

            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(_fromPicker);
            panel.Children.Add(new TextBlock { Text = "-", Margin = new Thickness(5, 0, 0, 0), VerticalAlignment = VerticalAlignment.Center });
            panel.Children.Add(_toPicker);
            Content = panel;
        }

        public DateTime? DateFrom
        {
            get { return (DateTime?)GetValue(DateFromProperty); }
            set { SetValue(DateFromProperty, value); }
        }

        public DateTime? DateTo
        {
            get { return (DateTime?)GetValue(DateToProperty); }
            set { SetValue(DateToProperty, value); }
        }

        private static void OnDateFromChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var picker = (DateIntervalPicker)d;
            var from = (DateTime?)e.NewValue;
            // Only a value set from outside, such as through the binding, is copied into the
            // picker here.
            if (picker._fromPicker.SelectedDate != from)
                picker._fromPicker.SelectedDate = from;

            // Example: the end is day 10 and the start becomes day 15, so the end is set to day
            // 15. Its callback then sees a start that is not after the end and changes nothing. If
            // either end is null, nothing is clamped.
            if (from.HasValue && picker.DateTo.HasValue && picker.DateTo.Value < from.Value)
                picker.DateTo = from;
        }

        private static void OnDateToChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var picker = (DateIntervalPicker)d;
            var to = (DateTime?)e.NewValue;
            if (picker._toPicker.SelectedDate != to)
                picker._toPicker.SelectedDate = to;

            // This mirrors the start's rule: an end earlier than the start pulls the start down to
            // the end.
            if (to.HasValue && picker.DateFrom.HasValue && picker.DateFrom.Value > to.Value)
                picker.DateFrom = to;
        }
    }
}
