/*
 * Gives any element an attached On property naming another element; when On is set to a non-null
 * target, a handler on the element's Loaded event moves keyboard focus to that target. The handler
 * keeps the target that was current when the value was set.
 */
using System.Windows;
using Input = System.Windows.Input;


namespace Dalnetix.WinClient.Controls.TransferOrder.Helpers
{
    public static class KeyboardFocus
    {
        public static readonly DependencyProperty OnProperty =
            DependencyProperty.RegisterAttached("On", typeof(FrameworkElement), typeof(KeyboardFocus), new PropertyMetadata(new PropertyChangedCallback(OnSetCallback)));

        public static void SetOn(UIElement element, FrameworkElement value)
        {
            element.SetValue(OnProperty, value);
        }

        public static FrameworkElement GetOn(UIElement element)
        {
            return (FrameworkElement)element.GetValue(OnProperty);
        }

        private static void OnSetCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            FrameworkElement frameworkElement = (FrameworkElement)dependencyObject;
            var frameworkElementTarget = GetOn(frameworkElement);
            if (frameworkElementTarget == null)
                return;

            // Each non-null assignment adds another Loaded handler. A null value returns early and
            // adds none, and it does not remove handlers added earlier.
            frameworkElement.Loaded += (s, e) => Input.Keyboard.Focus(frameworkElementTarget);
        }
    }
}
