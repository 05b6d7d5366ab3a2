// Stand-in for Infragistics for WPF (Infragistics.Controls.Editors.XamDateTimeEditor): a date
// picker whose Value is the picked date (null when none).
using System;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Controls.Editors;

public class XamDateTimeEditor : DatePicker
{
    public static readonly DependencyProperty ValueProperty =
        DependencyProperty.Register(nameof(Value), typeof(DateTime?), typeof(XamDateTimeEditor),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((DatePicker)d).SelectedDate = (DateTime?)e.NewValue));

    public DateTime? Value
    {
        get => (DateTime?)GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    protected override void OnSelectedDateChanged(System.Windows.Controls.SelectionChangedEventArgs e)
    {
        base.OnSelectedDateChanged(e);
        if (Value != SelectedDate)
        {
            Value = SelectedDate;
        }
    }
}
