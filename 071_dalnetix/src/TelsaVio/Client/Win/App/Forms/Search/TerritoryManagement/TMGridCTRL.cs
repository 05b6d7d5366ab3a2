/*
 * A user control that stacks a toolbar host, a multi-sort grid and its row counter. It builds
 * three toolbar groups of buttons and toggles and raises ToolClicked with the item key for each
 * click it forwards. Owners then use the public setters to change visibility, enabled state,
 * images and check state by key. Each setter and IsChecked silently ignores keys that have no
 * item. A picture viewer overlay is created on demand to cover the grid and is disposed when
 * hidden. UpdateCyclePlanToolbar shows or hides the whole cycle-plan group based on whether any of
 * its items are visible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Client.Win.App.Controls.Toolbars;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Controls;
using TelsaVio.Client.Win.Base.Services;

namespace TelsaVio.Client.Win.App.Forms.Search.TerritoryManagement
{
    /// <summary>
    /// Territory management grid: a multi-sort grid with its counter and the
    /// data, tools and cycle-plan toolbars.
    /// </summary>
    public class TMGridCTRL : AppBaseUserControl
    {
        // toolbar item keys
        public const string Save = "Save";
        /// <summary>
        /// These keys identify toolbar items and are the strings sent through ToolClicked, so
        /// owners compare against them.
        /// </summary>
        public const string ShowDetail = "tbData_ShowDetail";
        public const string ShowDynFields = "tbData_ShowDynFields";
        public const string TMDetail = "tbData_TMDetail";
        public const string MultiProfile = "tbData_MultiProfile";
        public const string PlanActivity = "tbData_PlanActivity";
        public const string MarkTopClients = "tbKPD_MarkAsTop1";
        public const string Print = "Print";
        public const string Export = "tbData_Export";
        public const string Report = "tbData_Report";
        public const string Grouping = "tbTools_Grouping";
        public const string Summaries = "tbData_Summaries";
        public const string ShowOnlyProposed = "tbCyclePlan_ShowOnlyProposedItems";
        public const string ApproveCyclePlan = "tbCyclePlan_ApproveCyclePlan";

        /// <summary>
        /// Group key shared by InitializeToolbars and UpdateCyclePlanToolbar.
        /// </summary>
        private const string CyclePlanToolbar = "tBarCyclePlan";
        /// <summary>
        /// Null while no picture is shown; ShowPicture and HidePicture use this to decide whether
        /// to act.
        /// </summary>
        private TelsaVio.Client.Win.Base.Controls.PictureViewerCTRL _picture;

        /// <summary>Raised for every toolbar action that is not handled inside the control itself.</summary>
        public event EventHandler<string> ToolClicked;

        public TMGridCTRL()
        {
            Grid = new SfMultiSortGrid
            {
                Dock = System.Windows.Forms.DockStyle.Fill,
                Font = new System.Drawing.Font("Segoe UI", 9f),
                AllowGrouping = true
            };
            Counter = new SfGridCounterCTRL { Dock = System.Windows.Forms.DockStyle.Bottom, Height = 20, AsociatedGrid = Grid };
            Toolbars = new WpfToolbarHost { Dock = System.Windows.Forms.DockStyle.Top };
            // WinForms docks later-added controls first, so the toolbar and counter take their
            // edges and the grid, added first, fills the space between them.
            Controls.Add(Grid);
            Controls.Add(Counter);
            Controls.Add(Toolbars);

            // At design time the child controls exist but no toolbar items or click handler are
            // set up.
            if (IsDesignMode) return;

            InitializeToolbars();
            // Subscribed after all items exist.
            Toolbars.ToolClick += Toolbars_ToolClick;
        }

        public SfMultiSortGrid Grid { get; }
        public SfGridCounterCTRL Counter { get; }
        public WpfToolbarHost Toolbars { get; }

        private void InitializeToolbars()
        {
            // Each caption comes from SharedStringsHelper.Text by key, with the English text as
            // the second argument; the three groups differ only in the last number: 0, 1 and 2.
            var data = Toolbars.AddGroup("tbarData", SharedStringsHelper.Text("tbarData", "Options"), 0, 0);
            var tools = Toolbars.AddGroup("tBarTools", SharedStringsHelper.Text("tBarTools", "Tools"), 0, 1);
            var cyclePlan = Toolbars.AddGroup(CyclePlanToolbar, SharedStringsHelper.Text(CyclePlanToolbar, "Cycle Plan"), 0, 2);

            // Save and Print pass their constant as both caption key and caption; other items use
            // a separate caption key such as toolShowDetail or reuse the item key.
            AddButton(data, Save, "toolSave", Save, "Save.png");
            AddButton(data, ShowDetail, "toolShowDetail", "Show Detail", "User.png");
            AddButton(data, ShowDynFields, "toolShowDynFields", "Profile", "Profil.png");
            AddButton(data, TMDetail, TMDetail, "TM Detail", "TM_detail.png");
            AddButton(data, MultiProfile, MultiProfile, "Multi-Profiles", "Profil_multi.png");
            AddButton(data, PlanActivity, PlanActivity, "Plan activity", "Visit_new.png");
            AddButton(data, MarkTopClients, MarkTopClients, "Target group editor", "TargetGroup.png");
            AddButton(data, Print, "toolPrint", Print, "Print.png");
            AddButton(data, Export, "toolExport", "Export", "Export.png");
            AddButton(data, Report, Report, "Report", "TM.png");

            tools.AddToggle(Grouping, SharedStringsHelper.Text(Grouping, "Group By"), "Group.png", ToolbarDisplay.ImageAndText);
            tools.AddToggle(Summaries, SharedStringsHelper.Text(Summaries, "Summaries"), "Sum.png", ToolbarDisplay.ImageAndText);

            // AddToggle and AddButton return the item, so the tooltip is set on the same
            // statement.
            cyclePlan.AddToggle(ShowOnlyProposed, SharedStringsHelper.Text(ShowOnlyProposed, "Show Only Proposed Items"), "Filter.png", ToolbarDisplay.ImageAndText)
                .ToolTip = SharedStringsHelper.Text("tbCyclePlan_ShowOnlyProposedItems_Tooltip", "Shows only rows in proposed items");
            AddButton(cyclePlan, ApproveCyclePlan, ApproveCyclePlan, "Approve Cycle Plan", "ApproveCyclePlan.png")
                .ToolTip = SharedStringsHelper.Text("tbCyclePlan_ApproveCyclePlan_Tooltip", "Set Approved Status for proposed items");
        }

        /// <summary>
        /// Returns the created item so callers can set further properties such as ToolTip.
        /// </summary>
        private static ToolbarItem AddButton(ToolbarGroup toolbar, string key, string captionKey, string caption, string image)
        {
            return toolbar.AddButton(key, SharedStringsHelper.Text(captionKey, caption), image, ToolbarDisplay.ImageAndText);
        }

        /// <summary>
        /// Looks the group up by key; if none exists, the null-conditional gives null, the
        /// comparison is false and the click is forwarded.
        /// </summary>
        private void Toolbars_ToolClick(object sender, ToolbarItemEventArgs e)
        {
            // items of the contracts toolbar are not forwarded
            if (Toolbars.Group("tbContracts")?.Items.Contains(e.Item) == true) return;

            // Only the item key is passed on, not the item itself.
            ToolClicked?.Invoke(this, e.Key);
        }

        // -- toolbar state ---------------

        public void SetToolVisible(string key, bool visible)
        {
            // The item is found by key across all groups, as with the other setters.
            var item = Toolbars.Item(key);
            if (item != null) item.IsVisible = visible;
        }

        public void SetToolEnabled(string key, bool enabled)
        {
            var item = Toolbars.Item(key);
            if (item != null) item.IsEnabled = enabled;
        }

        public void SetToolImage(string key, string image)
        {
            var item = Toolbars.Item(key);
            if (item != null) item.ImageName = image;
        }

        public bool IsChecked(string key)
        {
            var item = Toolbars.Item(key);
            // A key that belongs to a button, not a toggle, reports false.
            return item != null && item.Kind == ToolbarItemKind.Toggle && item.IsChecked;
        }

        public void SetChecked(string key, bool value)
        {
            var item = Toolbars.Item(key);
            // Check state is set only on toggles; buttons are left unchanged.
            if (item != null && item.Kind == ToolbarItemKind.Toggle) item.IsChecked = value;
        }

        /// <summary>Shows the client picture viewer over the grid.</summary>
        public void ShowPicture()
        {
            // A second call while the viewer is shown does nothing.
            if (_picture != null) return;
            _picture = new TelsaVio.Client.Win.Base.Controls.PictureViewerCTRL { Dock = System.Windows.Forms.DockStyle.Fill };
            Controls.Add(_picture);
            // Putting the viewer on top of the z-order makes the fill-docked viewer cover the
            // grid.
            _picture.BringToFront();
            _picture.autoShowPicture();
        }

        public void HidePicture()
        {
            if (_picture == null) return;
            // The viewer is removed and disposed, and the field is cleared so a later ShowPicture
            // builds a new one.
            Controls.Remove(_picture);
            _picture.Dispose();
            _picture = null;
        }

        /// <summary>Shows the cycle-plan toolbar only when at least one of its items is visible.</summary>
        public void UpdateCyclePlanToolbar()
        {
            var group = Toolbars.Group(CyclePlanToolbar);
            // If SetToolVisible hides both ShowOnlyProposed and ApproveCyclePlan, this call hides
            // the whole group; showing either one again makes the group visible on the next call.
            group.IsVisible = group.Items.Any(i => i.IsVisible);
        }
    }
}
