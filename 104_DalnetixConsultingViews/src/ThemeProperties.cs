/*
 * Declares four attached properties for theme values: a Visibility for the selected tab and
 * brushes for the selected tab, the header background and the header foreground. Each is
 * registered with FrameworkPropertyMetadataOptions.Inherits, so a value set on an ancestor element
 * flows down the element tree to every descendant that sets no value of its own. Each property has
 * static Get and Set accessors, which XAML uses for attached property syntax.
 */
#region

using System.Windows;
using System.Windows.Media;

#endregion

namespace Dalnetix.Consulting.Views
{
    public static class ThemeProperties
    {
        #region SelectedTabVisibility

        /// <summary>
        /// Defaults to Visible when neither the element nor any ancestor sets it.
        /// </summary>
        public static readonly DependencyProperty SelectedTabVisibilityProperty =
            DependencyProperty.RegisterAttached("SelectedTabVisibility", typeof(Visibility), typeof(ThemeProperties),
                                                new FrameworkPropertyMetadata(Visibility.Visible,
                                                                              FrameworkPropertyMetadataOptions.
                                                                                  Inherits));

        /// <summary>
        /// Returns the value in effect for obj, which may be inherited from an ancestor. The cast
        /// relies on the registered Visibility type.
        /// </summary>
        public static Visibility GetSelectedTabVisibility(DependencyObject obj)
        {
            return (Visibility)obj.GetValue(SelectedTabVisibilityProperty);
        }

        public static void SetSelectedTabVisibility(DependencyObject obj, Visibility value)
        {
            // Setting the value on a container applies it to everything below that has no value of
            // its own.
            obj.SetValue(SelectedTabVisibilityProperty, value);
        }

        #endregion

        #region SelectedTabBrush

        /// <summary>
        /// Red is the default brush when no ancestor sets one.
        /// </summary>
        public static readonly DependencyProperty SelectedTabBrushProperty =
            DependencyProperty.RegisterAttached("SelectedTabBrush", typeof(Brush), typeof(ThemeProperties),
                                                new FrameworkPropertyMetadata(Brushes.Red,
                                                                              FrameworkPropertyMetadataOptions.
                                                                                  Inherits));

        public static Brush GetSelectedTabBrush(DependencyObject obj)
        {
            return (Brush)obj.GetValue(SelectedTabBrushProperty);
        }

        public static void SetSelectedTabBrush(DependencyObject obj, Brush value)
        {
            obj.SetValue(SelectedTabBrushProperty, value);
        }

        #endregion

        #region HeaderBackground

        /// <summary>
        /// Blue is the default header background when no ancestor sets one.
        /// </summary>
        public static readonly DependencyProperty HeaderBackgroundProperty =
            DependencyProperty.RegisterAttached("HeaderBackground", typeof(Brush), typeof(ThemeProperties),
                                                new FrameworkPropertyMetadata(Brushes.Blue,
                                                                              FrameworkPropertyMetadataOptions.
                                                                                  Inherits));

        public static Brush GetHeaderBackground(DependencyObject obj)
        {
            return (Brush)obj.GetValue(HeaderBackgroundProperty);
        }

        public static void SetHeaderBackground(DependencyObject obj, Brush value)
        {
            obj.SetValue(HeaderBackgroundProperty, value);
        }

        #endregion

        #region HeaderForeground

        /// <summary>
        /// Yellow is the default header foreground. Like the other brush defaults, it is a shared,
        /// frozen Brushes instance.
        /// </summary>
        public static readonly DependencyProperty HeaderForegroundProperty =
            DependencyProperty.RegisterAttached("HeaderForeground", typeof(Brush), typeof(ThemeProperties),
                                                new FrameworkPropertyMetadata(Brushes.Yellow,
                                                                              FrameworkPropertyMetadataOptions.
                                                                                  Inherits));

        public static Brush GetHeaderForeground(DependencyObject obj)
        {
            return (Brush)obj.GetValue(HeaderForegroundProperty);
        }

        public static void SetHeaderForeground(DependencyObject obj, Brush value)
        {
            obj.SetValue(HeaderForegroundProperty, value);
        }

        #endregion
    }
}
