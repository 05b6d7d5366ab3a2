// Stand-in for Infragistics for WPF (Infragistics.Windows.Editors): the routed events shared by the
// value editors. An editor raises EditModeStarted when it takes keyboard focus and
// EditModeEnded when it loses it.
using System.Windows;

namespace Infragistics.Windows.Editors;

public static class ValueEditor
{
    public static readonly RoutedEvent EditModeStartedEvent =
        EventManager.RegisterRoutedEvent("EditModeStarted", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ValueEditor));

    public static readonly RoutedEvent EditModeEndedEvent =
        EventManager.RegisterRoutedEvent("EditModeEnded", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ValueEditor));

    internal static void RaiseEditMode(UIElement editor, bool started) =>
        editor.RaiseEvent(new RoutedEventArgs(started ? EditModeStartedEvent : EditModeEndedEvent, editor));
}
