/*
 * Fills a toolbar with one large-image button per visible activity type and reacts to clicks by
 * opening the schedule's activity dialog for the selected date. The activity-type array is loaded
 * once at construction and then serves both for building buttons and for matching a clicked tool
 * key back to its type. A separate state-machine toolbar shares the same toolbars manager; its
 * shift requests turn into a new activity on the selected date. Pressing a button and moving more
 * than five pixels starts a copy drag carrying that tool. The host must set Schedule before any
 * click or state shift.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using welvolor.Common.Utils;
using welvolor.dalnetix.Client.Win.App.Controls;
using dalnetix.Client.Win.Base.Services;
using TelsaVio.Client.Win.Base.Services;
using dalnetix.Client.Win.SharedResources;
using TelsaVio.Config;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using TelsaVio.Client.Win.App.Objects;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinToolbars;
using welvolor.dalnetix.Client.Win.App.Controls.Planning;
using Infragistics.Win.UltraWinSchedule;

using TelsaVio.Client.Win.Base.Services;

namespace TelsaVio.Client.Win.App.Controls.Planning
{
    public partial class ActivityCreateToolBarCTRL : Base.Services.AppBaseUserControl
    {
        /// <summary>
        /// Snapshot of activity types loaded in InitializeComponents; the click handler looks up
        /// tool keys here.
        /// </summary>
        ActivityTypeVO[] _arrActType;

        /// <summary>
        /// Hidden from designer serialization, so the host has to assign it in code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ScheduleGUIO Schedule { get; set; }

        public ActivityCreateToolBarCTRL() : base()
        {
            // The designer setup creates tbmMain and the dock areas, so it must run before the
            // runtime setup that uses them.
            InitializeComponent();
            InitializeComponents();
        }

        Point _mouseDown;
        StateMachineToolbar _activityStateToolbar;

        void InitializeComponents()
        {
            // In the designer, no session data is loaded and no handlers are wired.
            if (IsDesignMode)
            {
                return;
            }

            try
            {
                _arrActType = ActivityTypeSL.Instance.ListOfVisibleActivityTypesInPlanner(AppSession.Instance.DataOwnerUser).ToArray();

                tbmMain.ImageListLarge = ImageListFRM.Instance.CommonImageListLarge; 
                PopulateToolBarWithActivities();

                _AppBaseUserControl_Toolbars_Dock_Area_Top.MouseMove += new MouseEventHandler(_AppBaseUserControl_Toolbars_Dock_Area_Top_MouseMove);
                _AppBaseUserControl_Toolbars_Dock_Area_Top.MouseDown += new MouseEventHandler(_AppBaseUserControl_Toolbars_Dock_Area_Top_MouseDown);

                // The null check keeps a repeat call from creating a second state toolbar or
                // subscribing twice.
                if (_activityStateToolbar == null)
                {
                    _activityStateToolbar = new StateMachineToolbar(welvolor.dalnetix.Core.Values.SectionType.Activity, tbmMain, null);
                    _activityStateToolbar.StateShiftRequested += _activityStateToolbar_StateShiftRequested;
                }
                // The continuation runs on the captured UI context, and the state toolbar is
                // hidden when the refresh produced no tools.
                _activityStateToolbar.RefreshAsync().ContinueWith(task => { _activityStateToolbar.Visible = _activityStateToolbar.Tools.Count > 0; }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());

            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }

        }

        void _activityStateToolbar_StateShiftRequested(object sender, StateShiftRequestedEventArgs e)
        {
            // The new activity starts and ends on the schedule's selected date.
            var activity = new ActivityVO();
            activity.DateFrom = Schedule.SelectedDate;
            activity.DateTo = Schedule.SelectedDate;
            AppSession.Instance.StateMachine.ExecuteStateShift(new ActivityBO(activity), e.Shift);
        }

        void PopulateToolBarWithActivities()
        {
            UltraToolbar rootToolbar = tbmMain.Toolbars["tbMain"];

            foreach (ActivityTypeVO tpActivity in _arrActType)
            {
                // Types used in the state machine get no button here.
                if (!tpActivity.IsUsedInStateMachine)
                {
                    // The detail icon is used only when the detail is loaded; otherwise the image
                    // is looked up by the type key.
                    if (tpActivity.ActivityDetail == null || !tpActivity.ActivityDetail.IsLoaded)
                    {
                        addMenuItem(tbmMain, rootToolbar, tpActivity.TypeKey, tpActivity.DisplayName(ClientWinCFG.AppCulture), false, ImageListFRM.Instance.ilstLargeGetImageFromName(tpActivity.TypeKey));
                    }
                    else
                    {
                        addMenuItem(tbmMain, rootToolbar, tpActivity.TypeKey, tpActivity.DisplayName(ClientWinCFG.AppCulture), false, tpActivity.ActivityDetail.LargeIcon);
                    }
                }
            }
        }

        void ClearAllActivitiesFromToolbar()
        {
            UltraToolbar rootToolbar = tbmMain.Toolbars["tbMain"];

            ComboBoxTool roleCombo = null;
            // The role combo, if present, is put back after clearing, so only activity buttons are
            // removed.
            if (rootToolbar.Tools.Exists("tbMain_RoleCombo"))
            {
                roleCombo = rootToolbar.Tools["tbMain_RoleCombo"] as ComboBoxTool;
            }

            rootToolbar.Tools.Clear();

            if (roleCombo != null)
            {
                rootToolbar.Tools.Add(roleCombo);
            }
        }

        void tbmMain_ToolClick(object sender, ToolClickEventArgs e)
        {
            // Tools whose key contains "_FSM_" are ignored here, so the lookup below never sees
            // them.
            if (e.Tool.Key.Contains("_FSM_"))
            {
                return;
            }

            try
            {
                // First throws when no type has this key; the catch shows the error instead of
                // crashing.
                ActivityTypeVO tpActivity = _arrActType.First(p => p.TypeKey == e.Tool.Key);
                Appointment apt = new Appointment(Schedule.SelectedDate, Schedule.SelectedDate);
                
                Schedule.displayGeneralActivityDialog(apt, tpActivity);
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        private void tbmMain_ToolbarModified(object sender, ToolbarModifiedEventArgs e)
        {
            if (e.ToolbarChangeType == ToolbarChangeType.VisibleChanged)
            {
                // If this change left no toolbar visible, the toolbar just hidden is shown again,
                // so at least one always stays visible.
                if (!tbmMain.Toolbars.Any(tlb => tlb.Visible))
                {
                    e.Toolbar.Visible = true;
                }
            }
        }

        private void tbmMain_ToolValueChanged(object sender, ToolEventArgs e)
        {
        }

        private void _AppBaseUserControl_Toolbars_Dock_Area_Top_MouseMove(object sender, MouseEventArgs e)
        {
            // The location is converted to screen coordinates before hit testing against the
            // manager.
            UIElement el = tbmMain.UIElementFromPoint(_AppBaseUserControl_Toolbars_Dock_Area_Top.PointToScreen(e.Location));
            if (el != null)
            {
                ButtonToolUIElement btn = el.GetAncestor(typeof(ButtonToolUIElement)) as ButtonToolUIElement;

                if (btn != null)
                {
                    if (btn.IsMouseDown)
                    {
                        // Straight-line distance from the press point, e.g. down at (10,10) and
                        // now at (13,14) gives 5, so no drag; (14,14) gives about 5.66 and starts
                        // one.
                        if (Math.Sqrt(Math.Pow(e.Location.X - _mouseDown.X, 2) + Math.Pow(e.Location.Y - _mouseDown.Y, 2)) > 5)
                        {
                            DoDragDrop(btn.Tool, DragDropEffects.Copy);
                        }
                    }
                }
            }
        }

        private void _AppBaseUserControl_Toolbars_Dock_Area_Top_MouseDown(object sender, MouseEventArgs e)
        {
            // Press point kept as the origin for the drag threshold.
            _mouseDown = e.Location;
        }
    }
}
