/*
 * Adds a WPF attached property for Infragistics pie chart Slices. When the property changes, the
 * slice is put in a static list and its LayoutUpdated event is hooked. Whenever any registered
 * slice lays out, every slice in the list gets its Background bound to the Color path of its data
 * context. Unloaded and Loaded take slices out of the list and put them back.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Serilog;
using Infragistics.Controls.Charts;

namespace Dalnetix.CallCenter.Views
{
    public class PieChartAttachedProperties : DependencyObject
    {
        private static readonly ILogger Log = Serilog.Log.ForContext(typeof(PieChartAttachedProperties));

        public static readonly DependencyProperty BindSliceBackgroundProperty =
            DependencyProperty.RegisterAttached("BindSliceBackground", typeof(bool), typeof(PieChartAttachedProperties),
                new PropertyMetadata(false, OnBindSliceBackgroundChanged));

        public static bool GetBindSliceBackground(DependencyObject obj)
        {
            return (bool)obj.GetValue(BindSliceBackgroundProperty);
        }

        public static void SetBindSliceBackground(DependencyObject obj, bool value)
        {
            obj.SetValue(BindSliceBackgroundProperty, value);
        }

        /// <summary>
        /// Casts to Slice, so attaching the property to any other element throws. Removing each
        /// handler before adding it keeps one Loaded and one Unloaded subscription even if this
        /// callback runs again.
        /// </summary>
        private static void OnBindSliceBackgroundChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var slice = (Slice)o;
            slice.LayoutUpdated += slice_LayoutUpdated;
            Slices.Add(slice);
            slice.Loaded -= slice_Loaded;
            slice.Loaded += slice_Loaded;
            slice.Unloaded -= slice_Unloaded;
            slice.Unloaded += slice_Unloaded;
        }

        /// <summary>
        /// Removes every copy of the slice and unsubscribes LayoutUpdated once per copy. A slice
        /// that was added twice is removed and unhooked twice.
        /// </summary>
        private static void slice_Unloaded(object sender, RoutedEventArgs e)
        {
            var slice = (Slice)sender;
            while (Slices.Remove(slice))
                slice.LayoutUpdated -= slice_LayoutUpdated;
        }

        private static void slice_Loaded(object sender, RoutedEventArgs e)
        {
            var slice = (Slice)sender;
            // A slice still in the list is skipped, so reloading after an unload registers it only
            // once.
            if (Slices.Contains(slice)) return;
            slice.LayoutUpdated += slice_LayoutUpdated;
            Slices.Add(slice);
        }

        /// <summary>
        /// Static, so it is shared by every chart; slices leave it when unloaded and return when loaded.
        /// </summary>
        private static readonly List<Slice> Slices = new List<Slice>();

        private static void slice_LayoutUpdated(object sender, System.EventArgs e)
        {
            // A binding with no source resolves Color against each slice's DataContext.
            foreach (Slice slice in Slices)
            {
                var colorBinding = new Binding("Color");
                slice.SetBinding(Control.BackgroundProperty, colorBinding);
            }
            
            Log.Debug("LayoutUpdated");
        }
    }
}
