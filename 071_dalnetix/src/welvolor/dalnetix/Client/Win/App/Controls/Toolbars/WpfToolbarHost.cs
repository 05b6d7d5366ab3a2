using welvolor.dalnetix.Client.Win.Base.Services;
using TelsaVio.Client.Win.Base.Services;
using Serilog;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

namespace welvolor.dalnetix.Client.Win.App.Controls.Toolbars
{
    /// <summary>
    /// WinForms container housing a WPF <see cref="Groups">toolbar tray</see>. Clicks on the buttons of
    /// its groups are passed on through <see cref="ToolClick"/>.
    /// </summary>
    [ToolboxItem(true)]
    public class WpfToolbarHost : UserControl
    {
        private readonly ElementHost _host;
        private readonly ToolbarTrayView _view;
        private string _settingsPath;

        public WpfToolbarHost()
        {
            _host = new ElementHost { Dock = DockStyle.Fill };
            Controls.Add(_host);
            Height = 64;
            // In the designer no WPF view is built, so _view stays null and Groups falls back to
            // an empty collection.
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime) return;
            _view = new ToolbarTrayView();
            // The WinForms control has no autosize link to WPF content, so each tray size change
            // recomputes Height.
            _view.Tray.SizeChanged += delegate (object _, SizeChangedEventArgs _) { FitHeight(); };
            // Only layout changes made by the user are persisted, never programmatic ones.
            _view.LayoutChangedByUser += delegate { SavePositions(); };
            _host.Child = _view;
        }
        /// <summary>
        /// Raised when a toolbar button is clicked.
        /// </summary>
        public event EventHandler<ToolbarItemEventArgs> ToolClick;
        /// <summary>
        /// Live toolbar groups of the WPF tray view.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ObservableCollection<ToolbarGroup> Groups => _view?.Groups ?? new ObservableCollection<ToolbarGroup>();
        /// <summary>
        /// Appends a group at the given band position; events of its buttons bubble up through <see cref="ToolClick"/>.
        /// </summary>
        public ToolbarGroup AddGroup(string key, string caption, int band, int bandIndex)
        {
            var group = new ToolbarGroup(key, caption) { Band = band, BandIndex = bandIndex };
            // Each group forwards its clicks, so callers can listen once on the host instead of
            // per group.
            group.ItemClick += delegate (object _, ToolbarItemEventArgs e) { ToolClick?.Invoke(this, e); };
            Groups.Add(group);
            return group;
        }
        /// <summary>
        /// The group with the given key, or null.
        /// </summary>
        public ToolbarGroup Group(string key) => Groups.FirstOrDefault(g => g.Key == key);
        /// <summary>
        /// The item with the given key in any group, or null.
        /// </summary>
        public ToolbarItem Item(string key) => Groups.SelectMany(g => g.Items).FirstOrDefault(i => i.Key == key);
        /// <summary>
        /// Restores band rows and visibility of the groups from the user settings, stored under
        /// Forms\&lt;owner&gt; or Controls\&lt;owner&gt;.
        /// </summary>
        public void LoadPositions(string ownerName, bool isControl = false)
        {
            // The path is kept for SavePositions, which does nothing until LoadPositions has run
            // once.
            _settingsPath = (isControl ? "Controls" : "Forms") + "\\" + ownerName;
            try
            {
                var setting = AppSession.Instance.WinClientUserSetting;
                foreach (var group in Groups)
                {
                    // Missing or unparsable values leave the group's current band, index or
                    // visibility unchanged.
                    if (int.TryParse(setting.GetWinClientUserSetting(Setting(group, "DockedRow")), out var band)) group.Band = band;
                    if (int.TryParse(setting.GetWinClientUserSetting(Setting(group, "DockedColumn")), out var index)) group.BandIndex = index;
                    if (bool.TryParse(setting.GetWinClientUserSetting(Setting(group, "Visible")), out var visible)) group.IsHiddenByUser = !visible;
                }
                // If the user hid every group that could be shown, the first visible one is
                // unhidden so the tray never ends up empty.
                if (Groups.Any(g => g.IsVisible) && !Groups.Any(g => g.IsShown))
                    Groups.First(g => g.IsVisible).IsHiddenByUser = false;
            }
            catch (Exception ex)
            {
                Log.Warning(ex, "Toolbar positions of {Owner} could not be loaded", _settingsPath);
            }
        }
        /// <summary>
        /// Persists band rows and visibility of the groups to the user settings.
        /// </summary>
        public void SavePositions()
        {
            if (_settingsPath == null) return;
            try
            {
                var setting = AppSession.Instance.WinClientUserSetting;
                foreach (var group in Groups)
                {
                    setting.UpdateWinClientUserSetting(Setting(group, "DockedRow"), group.Band.ToString());
                    setting.UpdateWinClientUserSetting(Setting(group, "DockedColumn"), group.BandIndex.ToString());
                    setting.UpdateWinClientUserSetting(Setting(group, "Visible"), (!group.IsHiddenByUser).ToString());
                }
                // The updates are written in one step for the current user.
                setting.SaveDirty(AppSession.Instance.CurrentUser.Values);
            }
            catch (Exception ex)
            {
                Log.Warning(ex, "Toolbar positions of {Owner} could not be saved", _settingsPath);
            }
        }
        /// <summary>
        /// Example: owner "Forms\Orders" and group "tbData_FSM" give
        /// "Forms\Orders\tbData_FSM.DockedRow".
        /// </summary>
        private string Setting(ToolbarGroup group, string property) => $"{_settingsPath}\\{group.Key}.{property}";

        /// <summary>
        /// Fits the WinForms height to the WPF tray extent.
        /// </summary>
        private void FitHeight()
        {
            // WPF heights are device-independent units. With a 144 DPI monitor the factor is 1.5,
            // so a 40 unit tray needs 60 pixels.
            var device = PresentationSource.FromVisual(_view)?.CompositionTarget?.TransformToDevice.M22 ?? DeviceDpi / 96d;
            var height = (int)Math.Ceiling(_view.Tray.ActualHeight * device);
            // A zero height during layout is ignored so the host does not collapse.
            if (height > 0 && height != Height) Height = height;
        }

        private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<WpfToolbarHost>();
    }
}
