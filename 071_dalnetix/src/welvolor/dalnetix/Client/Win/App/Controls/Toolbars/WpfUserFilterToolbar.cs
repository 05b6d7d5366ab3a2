/*
 * Builds a filter strip inside a toolbar group: a label, a combo of saved user filters headed by a
 * "(none)" entry, and buttons to save and delete filters. Choosing a combo entry sets
 * CurrentFilter and raises OnFilterChangedMessageHandler. Saving asks for a name in a dialog
 * placed near the cursor, raises OnSaveRequestMessageHandler, saves CurrentFilter and updates the
 * combo. Deleting removes CurrentFilter from storage and from the combo. General edit mode lets
 * general filters be overwritten and deleted, and reloads the combo with that flag passed to
 * LoadFilters.
 */
using welvolor.dalnetix.Client.Win.Base.Services;
using dalnetix.Client.Win.SharedStrings.Resources;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Client.Win.Base.Services.UserFilter;
using static TelsaVio.Client.Win.Base.Services.UserFilterToolbar;
using System;
using System.Linq;
using System.Windows.Forms;
using WpfWindowStartupLocation = System.Windows.WindowStartupLocation;

namespace welvolor.dalnetix.Client.Win.App.Controls.Toolbars
{
    /// <summary>
    /// The user filter strip as <see cref="WpfToolbarHost"/> items: a filter combo with buttons to save
    /// and delete filters.
    /// </summary>
    public class WpfUserFilterToolbar
    {
        /// <summary>
        /// Every item the strip adds carries this prefix, which is what Remove matches on, so other
        /// items in the shared group stay.
        /// </summary>
        public const string KeyPrefix = "UFT_";
        private readonly ToolbarGroup _group;
        private readonly FilterType _filterType;
        private readonly ToolbarItem _combo;
        private readonly ToolbarItem _saveTool;
        private readonly ToolbarItem _deleteTool;
        private bool _generalEditMode;
        /// <summary>
        /// True while FillCombo rebuilds the combo, so the selection changes it causes neither
        /// touch CurrentFilter nor raise a filter change.
        /// </summary>
        private bool _filling;
        public WpfUserFilterToolbar(ToolbarGroup group, FilterType type)
        {
            _group = group;
            _filterType = type;
            group.AddLabel(KeyPrefix + "Filter_Label", SharedStringsHelper.Text("filter", "Filter:"));
            _combo = group.AddCombo(KeyPrefix + "FilterCombo", 140d);
            FillCombo();
            _saveTool = group.AddButton(KeyPrefix + "FilterSave", SharedStringsHelper.Text(KeyPrefix + "FilterSave", SharedStringsHelper.Text("saveNewFilter", "Save new Filter")), "Save.png", ToolbarDisplay.ImageOnly);
            _deleteTool = group.AddButton(KeyPrefix + "FilterDelete", SharedStringsHelper.Text(KeyPrefix + "FilterDelete", SharedStringsHelper.Text("deleteFilter", "Delete Filter")), "Delete.png", ToolbarDisplay.ImageOnly);
            // Starts disabled because the combo starts on "(none)"; Combo_SelectionChanged enables
            // it for a deletable filter.
            _deleteTool.IsEnabled = false;
            _combo.SelectionChanged += Combo_SelectionChanged;
            _saveTool.Click += SaveTool_Click;
            _deleteTool.Click += DeleteTool_Click;
        }
        /// <summary>
        /// The filter selected in the combo.
        /// </summary>
        public BaseUserFilter CurrentFilter { get; set; }
        public event EventHandler<SaveRequestEventArgs> OnSaveRequestMessageHandler;
        public event EventHandler OnFilterChangedMessageHandler;
        public void SetSelectedDefault()
        {
            // After FillCombo, index 0 is the "(none)" entry, so this selects no filter.
            if (_combo.ComboItems.Count > 0) _combo.SelectedComboItem = _combo.ComboItems[0];
        }
        public void setGeneralEditMode()
        {
            // Reloading after setting the flag passes it to LoadFilters and leaves the combo on
            // "(none)" without raising a filter change.
            _generalEditMode = true;
            FillCombo();
        }
        /// <summary>
        /// Removes the strip items from the group.
        /// </summary>
        public void Remove()
        {
            _combo.SelectionChanged -= Combo_SelectionChanged;
            _saveTool.Click -= SaveTool_Click;
            _deleteTool.Click -= DeleteTool_Click;
            // Handlers are detached first so that removing the items runs none of them.
            _group.RemoveAll(i => i.Key.StartsWith(KeyPrefix));
        }
        private void FillCombo()
        {
            _filling = true;
            try
            {
                _combo.ComboItems.Clear();
                // The null value lets a selection mean no filter, since the cast in
                // Combo_SelectionChanged then yields null.
                _combo.ComboItems.Add(new ToolbarComboItem(null, SharedStringsHelper.Text("FilterNoneSelected", "(none)"), false));
                foreach (var filter in LoadFilters(_filterType, _generalEditMode))
                    _combo.ComboItems.Add(new ToolbarComboItem(filter, filter.Name, filter.IsGeneral));
                _combo.SelectedComboItem = _combo.ComboItems[0];
            }
            finally
            {
                _filling = false;
            }
        }
        /// <summary>
        /// Matches by name only, over general and personal filters alike; if both kinds share a
        /// name, the first in the combo wins.
        /// </summary>
        private BaseUserFilter FindFilter(string name) => _combo.ComboItems.Select(i => i.Value).OfType<BaseUserFilter>().FirstOrDefault(f => f.Name == name);
        /// <summary>
        /// Selection changes announce the new filter.
        /// </summary>
        private void Combo_SelectionChanged(object sender, EventArgs e)
        {
            if (_filling) return;
            var filter = _combo.SelectedValue as BaseUserFilter;
            // A personal filter can be deleted in any mode, a general one only in general edit
            // mode; "(none)" always disables the button.
            _deleteTool.IsEnabled = filter != null && (_generalEditMode || !filter.IsGeneral);
            CurrentFilter = filter;
            OnFilterChangedMessageHandler?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>
        /// Save button; the event lets the owner fill the filter from its current filter condition
        /// before saving.
        /// </summary>
        private void SaveTool_Click(object sender, EventArgs e)
        {
            var dialog = new UserFilterName { WindowStartupLocation = WpfWindowStartupLocation.Manual };
            using (var graphics = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
            {
                // Cursor coordinates are device pixels while WPF places windows in 96-dpi units;
                // at 144 dpi the scale is 1.5, so cursor X 900 gives Left 600 − 50 = 550.
                var scale = graphics.DpiX / 96d;
                dialog.Left = System.Windows.Forms.Cursor.Position.X / scale - 50;
                dialog.Top = System.Windows.Forms.Cursor.Position.Y / scale + 16;
            }
            if (dialog.ShowDialog() != true) return;
            var name = dialog.FilterName;
            var existing = FindFilter(name);
            if (existing != null)
            {
                // Outside general edit mode a general filter is read only, so its name is refused
                // rather than overwritten.
                if (existing.IsGeneral && !_generalEditMode)
                {
                    MessageDialog.Show(Strings.msg_readonly, name, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                if (MessageDialog.Show(Strings.msg_Overwrite + " \"" + name + "\"?", name, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                    return;
            }
            // Holds the existing filter, or null for a new name, before the save request so its
            // handler can fill or supply the filter to save.
            CurrentFilter = existing;
            OnSaveRequestMessageHandler?.Invoke(this, new SaveRequestEventArgs(name, false));
            if (_generalEditMode) CurrentFilter.IsGeneral = true;
            try
            {
                // If saving throws, the error is shown and the combo is left as it was.
                CurrentFilter.save();
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
                return;
            }
            if (existing == null)
            {
                var item = new ToolbarComboItem(CurrentFilter, CurrentFilter.Name, false);
                _combo.ComboItems.Add(item);
                _combo.SelectedComboItem = item;
            }
            else
            {
                // For an overwrite the entry is found by its text, given the filter as its value
                // and selected.
                var item = _combo.ComboItems.FirstOrDefault(i => i.Text == name);
                if (item != null)
                {
                    item.Value = existing;
                    _combo.SelectedComboItem = item;
                }
            }
        }
        /// <summary>
        /// Delete button.
        /// </summary>
        private void DeleteTool_Click(object sender, EventArgs e)
        {
            if (CurrentFilter == null) return;
            if (CurrentFilter.IsGeneral && !_generalEditMode)
            {
                MessageDialog.Show(Strings.msg_deleteGeneral);
                return;
            }
            if (MessageDialog.Show(Strings.msg_delete + " \"" + CurrentFilter.Name + "\"?", CurrentFilter.Name, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                return;
            // General and personal filters are deleted through different calls.
            if (CurrentFilter.IsGeneral) CurrentFilter.deleteGeneral();
            else CurrentFilter.delete();
            // Matching on both name and general flag removes the right entry when a general and a
            // personal filter share a name.
            _combo.ComboItems.Remove(_combo.ComboItems.FirstOrDefault(i => i.Value is BaseUserFilter f && f.Name == CurrentFilter.Name && f.IsGeneral == CurrentFilter.IsGeneral));
            _combo.SelectedComboItem = _combo.ComboItems[0];
            CurrentFilter = null;
        }
    }
}
