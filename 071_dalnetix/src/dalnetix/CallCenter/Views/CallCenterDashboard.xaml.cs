/*
 * Hosts the call center dashboard, whose DataContext must be a DashboardViewModel. A five-second
 * timer and the refresh button both call its Refresh, and the timer runs only while the control is
 * loaded. A mouse press on the grid opens the missed-calls popup and pins it open for one second,
 * using a second timer, after which a click outside closes it. On Loaded the Metro chart theme
 * dictionaries are merged into the control's resources.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using Dalnetix.CallCenter.Views.Presentation;
using dalnetix.Client.Smart.Shared;

namespace Dalnetix.CallCenter.Views
{
    /// <summary>
    /// Lógica de interacción para CallCenterDashboard.xaml
    /// </summary>
    public partial class CallCenterDashboard : UserControl
    {
        DispatcherTimer _timer = new DispatcherTimer();
        DispatcherTimer _timerPop = new DispatcherTimer();        
        public CallCenterDashboard()
        {
            InitializeComponent();
            // Refreshes the view model every five seconds from construction onward. The timer is
            // stopped when the control is unloaded and started again when it is loaded.
            _timer.Interval = TimeSpan.FromSeconds(5);
            _timer.Tick += timer_Tick;
            _timer.Start();
            Loaded += (s, e) => _timer.Start();
            Unloaded += (s, e) => _timer.Stop();
        }

        /// <summary>
        /// Casts DataContext on every access, so a DataContext of another type throws
        /// InvalidCastException, and a null one makes the Refresh calls fail.
        /// </summary>
        DashboardViewModel ViewModel
        {
            get { return (DashboardViewModel) DataContext; }
        }

        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.Refresh();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            ViewModel.Refresh();
        }

        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            _timerPop.Interval = TimeSpan.FromSeconds(1);
            _timerPop.Tick += timerPop_Tick;
            _timerPop.Start();
            // StaysOpen true keeps the popup open for the first second; timerPop_Tick then sets it
            // false so that a click outside closes it.
            PopupMissed.StaysOpen = true;
            PopupMissed.IsOpen = true;
        }

        private void timerPop_Tick(object sender, EventArgs e)
        {
            // The handler is detached so that the next press, which attaches it again, leaves a
            // single subscription.
            _timerPop.Tick -= timerPop_Tick;
            _timerPop.Stop();
            PopupMissed.StaysOpen = false;
        }

        private void CallCenterDashboard_OnLoaded(object sender, RoutedEventArgs e)
        {
            const string uriString = "/Infragistics.Themes.MetroTheme;component/Metro.xamDataChart.xaml";
            var uri = new Uri(uriString, UriKind.RelativeOrAbsolute);



            ThemeResourceHelper.RemoveResourceDictionariesForControl(Resources, "xamDataChart");
            ThemeResourceHelper.RemoveResourceDictionariesForControl(Resources, "DataVisualization");

            Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = uri });
            // The second URI is the first with xamDataChart replaced, giving
            // /Infragistics.Themes.MetroTheme;component/Metro.DataVisualization.xaml as a relative
            // URI.
            Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri(uri.OriginalString.Replace("xamDataChart", "DataVisualization"), UriKind.Relative) });
        }
    }
}
