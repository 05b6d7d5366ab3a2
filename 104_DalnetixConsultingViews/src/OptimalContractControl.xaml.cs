/*
 * Half a second after each DataContext change, a DispatcherTimer fires once and paints every
 * TextBlock in the control's visual tree white. The tick runs on the UI thread that owns the
 * timer, so it can touch the elements. TextBlocks created after that tick are not repainted.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace Dalnetix.Consulting.Views
{
    /// <summary>
    /// Interaction logic for OptimalContractControl.xaml
    /// </summary>
    public partial class OptimalContractControl : UserControl
    {
        private DispatcherTimer timer = new DispatcherTimer();

        public OptimalContractControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Lazy depth-first, pre-order walk that yields every descendant of type T, including
        /// matches nested inside other matches. A null root yields nothing.
        /// </summary>
        public static IEnumerable<T> FindVisualChildren<T>(DependencyObject depObj) where T : DependencyObject
        {
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    if (child != null && child is T)
                        yield return (T)child;

                    foreach (T childOfChild in FindVisualChildren<T>(child))
                        yield return childOfChild;
                }
            }
        }

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Every DataContext change restarts the countdown, so the repaint happens 0.5 seconds
            // after the latest change.
            timer.Interval = TimeSpan.FromSeconds(0.5);
            timer.Tick += timer_Tick;
            timer.Start();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // Stopping first makes the timer fire once per start.
            timer.Stop();
            RePaint();
        }

        private void RePaint()
        {
            foreach (var t in FindVisualChildren<TextBlock>(this))
                t.Foreground = Brushes.White;
        }
    }
}
