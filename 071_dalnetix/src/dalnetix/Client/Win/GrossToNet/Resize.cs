using System.Windows;

namespace Dalnetix.Client.Win.GrossToNet
{
    /// <summary>
    /// Attached properties that let a cell editor size itself to its content: with
    /// AdjustWidthToContent set, a fixed width is dropped (the element measures to its content)
    /// and MinAdjustedWidth is kept as its smallest width.
    /// </summary>
    public static class Resize
    {
        public static readonly DependencyProperty AdjustWidthToContentProperty = DependencyProperty.RegisterAttached(
            "AdjustWidthToContent", typeof(bool), typeof(Resize), new PropertyMetadata(false, OnChanged));

        public static readonly DependencyProperty MinAdjustedWidthProperty = DependencyProperty.RegisterAttached(
            "MinAdjustedWidth", typeof(double), typeof(Resize), new PropertyMetadata(0d, OnChanged));

        public static bool GetAdjustWidthToContent(DependencyObject element) => (bool)element.GetValue(AdjustWidthToContentProperty);

        public static void SetAdjustWidthToContent(DependencyObject element, bool value) => element.SetValue(AdjustWidthToContentProperty, value);

        public static double GetMinAdjustedWidth(DependencyObject element) => (double)element.GetValue(MinAdjustedWidthProperty);

        public static void SetMinAdjustedWidth(DependencyObject element, double value) => element.SetValue(MinAdjustedWidthProperty, value);

        private static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not FrameworkElement element || !GetAdjustWidthToContent(element))
                return;

            // Auto width: the element takes the width its content asks for, but never less than
            // the minimum.
            element.Width = double.NaN;
            element.HorizontalAlignment = HorizontalAlignment.Left;
            element.MinWidth = GetMinAdjustedWidth(element);
        }
    }
}
