/*
 * Builds and maintains the planner form's toolbars and reacts to schedule events.
 * InitializeToolBars creates the main and settings toolbar tools according to the user's roles and
 * system settings. It then attaches the column-configuration toolbar, whose filtering switch
 * drives the grids. Activity, day and selection events from the schedule feed refreshActivity,
 * refreshData and refreshToolBar, which re-read the schedule's active activity and selected day to
 * enable or disable tools. Tool keys such as tbMain_Edit are shared between the methods that
 * create tools and those that enable them, with Exists checks wherever a tool may be absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using TelsaVio.Client.Win.App.Controls.Activity;
using TelsaVio.Client.Win.App.Controls.Planning;
using TelsaVio.Client.Win.App.Objects;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using dalnetix.Client.Win.Base.Controls;
using dalnetix.Client.Win.Base.Services;
using dalnetix.Client.Win.SharedResources;
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using welvolor.dalnetix.Core.Values.SearchConfig;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolbars;

namespace TelsaVio.Client.Win.App.Forms.Activity;

public partial class PlannerFRM : AppBaseForm, IObjectSelector
{
    /// <summary>
    /// Any exception inside the outer try is shown to the user and stops the remaining tools from
    /// being added. The column-configuration toolbar after the catch is still created.
    /// </summary>
    private void InitializeToolBars()
    {
        try
        {
            // The small image list is assigned before any tool is added, so the indexes returned
            // by ilstGetIndexFromName below refer to this list.
            tbmMain.ImageListSmall = ImageListFRM.Instance.CommonImageListSmall;
            var tb = tbmMain.Toolbars["tbMain"];

            // Close day is added only for users holding the CloseDay action in the Planner section
            // of HSManager. This is why refreshToolBar and setToolBarToReadOnlyMode check that it
            // exists before touching it.
            if (AppSession.Instance.DataOwnerUser.IsInRole(ApplicationType.HSManager, SectionType.Planner, ActionType.CloseDay))
                addMenuItem(tbmMain, tb, "tbMain_CloseDay", "Close day", ImageListFRM.Instance.ilstGetIndexFromName("Close_day.png"));

            addMenuItem(tbmMain, tb, "tbMain_NewVisit", "New Visit", ImageListFRM.Instance.ilstGetIndexFromName("Visit_new.png"));
            //To avoid to show blank toolbar button when there is no visibile ActivityType with ActivityDetailControlType None
            if (TelsaVio.Core.Objects.StaticLists.ActivityTypeSL.Instance.ListOfVisibleActivityTypesInPlanner(AppSession.Instance.DataOwnerUser).Any(x =>
                    x.ActivityDetailControl == ActivityTypeVO.ActivityDetailControlType.None ||
                    x.ActivityDetailControl == ActivityTypeVO.ActivityDetailControlType.PlannedVisit))
                addMenuItem(tbmMain, tb, "tbMain_NewMultiVisit", "Multi-Visit", ImageListFRM.Instance.ilstGetIndexFromName("Activity_multi.png"));
            addMenuItem(tbmMain, tb, "tbMain_NewMultiDay", "Multi-Day", ImageListFRM.Instance.ilstGetIndexFromName("Activity_multiDay.png"));
            // This inner try keeps a failure while reading the person type or the system setting
            // from aborting the rest of the toolbar; the error is shown and the following tools
            // are still added.
            try
            {
                if (AppSession.Instance.DataOwnerUser.Values.Person.Type.IsManager && AppSession.Instance.SystemInfo.Values.Show_Planner_MultiDoubleVisit)
                    addMenuItem(tbmMain, tb, "tbMain_NewMultiDoubleVisit", "Multi-Double Visit", ImageListFRM.Instance.ilstGetIndexFromName("Activity_double.png"));
            }
            catch (Exception e)
            {
                AppSession.showErrorMessage(e, "Error when try to add New Multi Double Visit tool in Tool Bar on ActivityListViewCTRL.");
            }
            addMenuItem(tbmMain, tb, "tbMain_Edit", "Edit", ImageListFRM.Instance.ilstGetIndexFromName("Edit.png"));
            addMenuItem(tbmMain, tb, "tbMain_ContactReport", "Contact Report", ImageListFRM.Instance.ilstGetIndexFromName("ContactReport.png"));
            addMenuItem(tbmMain, tb, "tbMain_PersonDetail", "Person Details", ImageListFRM.Instance.ilstGetIndexFromName("User.png"));
            addMenuItem(tbmMain, tb, "tbMain_InstDetail", "Institution Details", ImageListFRM.Instance.ilstGetIndexFromName("Institution.png"));
            if (AppSession.Instance.IsUserInRole(SectionType.Planner, ActionType.Export))
                addMenuItem(tbmMain, tb, "tbMain_Export", "Export", ImageListFRM.Instance.ilstGetIndexFromName("Export.png"));
            if (AppSession.Instance.IsUserInRole(SectionType.Planner, ActionType.ExportToSingleSheet))
                addMenuItem(tbmMain, tb, "tbMain_ExportSingleSheet", "Export All", ImageListFRM.Instance.ilstGetIndexFromName("Export.png"));

            // Print needs both the Planner print role and the system setting
            // Planner_ShowOnToolBar_Print.
            if (AppSession.Instance.IsUserInRole(SectionType.Planner, ActionType.Print) &&
                AppSession.Instance.SystemInfo.Values.Planner_ShowOnToolBar_Print)
                addMenuItem(tbmMain, tb, "tbMain_Print", "Print", ImageListFRM.Instance.ilstGetIndexFromName("print.png"));

            addMenuItem(tbmMain, tb, "tbMain_Refresh", "Refresh", ImageListFRM.Instance.ilstGetIndexFromName("Refresh.png"));

            // The template combo and the Print Activity button appear only if the user has
            // Activity print rights and at least one template matches their HSManager Activity
            // print roles. A null or empty template list adds neither.
            if (AppSession.Instance.IsUserInRole(SectionType.Activity, ActionType.Print))
            {
                var templates = PrintTemplateBO.FindTemplatesForRoles(AppSession.Instance.DataOwnerUser.Roles
                    .Where((p) => p.Definition.ActionType == ActionType.Print && p.Definition.SectionType == SectionType.Activity &&
                                  p.Definition.ApplicationType == ApplicationType.HSManager).ToList());

                if (templates != null && templates.Count > 0)
                {
                    var toolcmbPrintTemplate = new ComboBoxTool("tbMain_cmbPrintTemplate");
                    toolcmbPrintTemplate.SharedProps.Width = 150;
                    tbmMain.Tools.Add(toolcmbPrintTemplate);
                    tb.Tools.AddTool("tbMain_cmbPrintTemplate");

                    // Each template object is stored as the item's data value, with its Name as
                    // display text, so the selected combo item yields the PrintTemplateVO itself.
                    var lstVal = new ValueList();
                    foreach (var t in templates ?? Enumerable.Empty<PrintTemplateVO>()) lstVal.ValueListItems.Add(t, t.Name);
                    ((ComboBoxTool)tbmMain.Tools["tbMain_cmbPrintTemplate"]).ValueList = lstVal;

                    addMenuItem(tbmMain, tb, "tbMain_PrintActivity", "Print Activity", ImageListFRM.Instance.ilstGetIndexFromName("Print.png"))
                        .SharedProps.Enabled = templates.Count > 0;

                    tbmMain.Tools["tbMain_PrintActivity"].SharedProps.DisplayStyle = ToolDisplayStyle.ImageAndText;
                }
            }

            if (AppSession.Instance.IsUserInRole(SectionType.TerritoryManagement, ActionType.PlannerDetails))
                addMenuItem(tbmMain, tb, "tbData_TMDetail", "TM Detail",
                    ImageListFRM.Instance.ilstGetIndexFromName("TM_detail.png"));

            // tb is reused for the settings toolbar, so the Only TG state button and the Outlook
            // export button both go onto tbarSettings, not tbMain.
            tb = tbmMain.Toolbars["tbarSettings"];
            var stb = CommonGuiServices.addStateButton(tbmMain, tb, "tbSettings_OnlyTG", "Only TG",
                ImageListFRM.Instance.ilstGetIndexFromName("Filter.png"));
            // The Only TG button is set to checked only when the user has the Planner_UseOnlyTG
            // setting and its stored value is the string "1". Otherwise Checked is left as
            // addStateButton set it.
            if (AppSession.Instance.DataOwnerUser.UserSetting(UserSettingVO.KeyEnum.Planner_UseOnlyTG))
            {
                stb.Checked = AppSession.Instance.DataOwnerUser.GetUserSetting(UserSettingVO.KeyEnum.Planner_UseOnlyTG).Value == "1";
            }
            if (AppSession.Instance.SystemInfo.Values.Planner_OutlookExport &&
                AppSession.Instance.IsUserInRole(SectionType.Planner, ActionType.Export))
                addMenuItem(tbmMain, tb, "tbMain_OutlookExport", "Export to Outlook",
                    ImageListFRM.Instance.ilstGetIndexFromName("Export.png"));
        }
        catch (Exception e)
        {
            AppSession.showErrorMessage(e, "Error when try to add tools in Tool Bar on ActivityListViewCTRL.");
        }

        // Created outside the try, so it exists even if adding the other tools failed. It is
        // docked at column 0 of row 1, and its current configuration is handed to the activity
        // list.
        cfgToolbar = new ColumnConfigToolbar(tbmMain, SearchConfigVO.ConfigKey.ActivityList, false, true, grdReqList, null, null);
        cfgToolbar.DockedColumn = 0;
        cfgToolbar.DockedRow = 1;
        cfgToolbar.SelectedConfigChanged += SelectedConfigChanged;
        cfgToolbar.FilteringChanged += CfgToolbarOnFilteringChanged;

        actlistMain.CurrentConfig = cfgToolbar.CurrentConfig;
    }

    /// <summary>
    /// Turning filtering on enables row filtering on grdActivityStates. Turning it off also clears
    /// the column filters of every band, so rows hidden by earlier filters show again. The activity
    /// list receives the same on/off state.
    /// </summary>
    private void CfgToolbarOnFilteringChanged(object sender, CheckedEventArgs checkedEventArgs)
    {
        grdActivityStates.DisplayLayout.Override.AllowRowFiltering = checkedEventArgs.Checked ? DefaultableBoolean.True : DefaultableBoolean.False;
        if (!checkedEventArgs.Checked)
            foreach (var band in grdActivityStates.DisplayLayout.Bands)
                band.ColumnFilters.ClearAllFilters();
        actlistMain.SetFiltering(checkedEventArgs.Checked);
    }

    /// <summary>
    /// Adds the contract toolbar only for users with contract rights and docks it in row 1, the row
    /// also used by the column-configuration toolbar.
    /// </summary>
    public void InitializeControl(IObjectSelector obj)
    {
        if (AppSession.Instance.HasRightsForContracts())
        {
            tbmMain.Toolbars.AddRange(new[]{new ContractToolbar(tbmMain, obj)});
            tbmMain.Toolbars["tbContracts"].DockedRow = 1;
        }
    }

    /// <summary>
    /// Recomputes which main toolbar tools are enabled from the schedule's active activity and
    /// selected day. Does nothing when there is no schedule. Exceptions are shown rather than
    /// thrown, so a failure leaves the tools not yet reached unchanged.
    /// </summary>
    private void refreshToolBar()
    {
        try
        {
            if (Schedule == null)
                return;
            var actBO = new ActivityBO(Schedule.ActiveActivity);
            var tb = tbmMain.Toolbars["tbMain"];

            // In read-only mode only Contact Report and Person Details are recalculated, and the
            // other tools keep the state set by setToolBarToReadOnlyMode. Contact Report needs the
            // report to be allowed and no uncompleted report pending.
            if (IsInReadOnlyMode)
            {
                tb.Tools["tbMain_ContactReport"].SharedProps.Enabled = actBO.ContactReportAllowed && !actBO.HasUncompletedContactReport;
                tb.Tools["tbMain_PersonDetail"].SharedProps.Enabled = actBO.PersonDetailEnabled;
                return;
            }

            
            var day = Schedule.SelectedScheduleDay;

            // The suggested next action for the selected day decides Close day: it is enabled only
            // when that action is CloseDay.
            ScheduleDayBO.SuggestedNextAction todo = Schedule.getSuggestedNextAction(
                AppSession.Instance.SystemInfo.Values,
                AppSession.Instance.GetModuleSetting<OouModuleSetting>(),
                AppSession.Instance.StateMachine, day);

            if (tb.Tools.Exists("tbMain_CloseDay")) tb.Tools["tbMain_CloseDay"].SharedProps.Enabled = todo == ScheduleDayBO.SuggestedNextAction.CloseDay;


            // These four tools are added unconditionally in InitializeToolBars, so they are
            // indexed without an Exists check.
            tb.Tools["tbMain_Edit"].SharedProps.Enabled = true;
            tb.Tools["tbMain_ContactReport"].SharedProps.Enabled = true;
            tb.Tools["tbMain_PersonDetail"].SharedProps.Enabled = actBO.PersonDetailEnabled;
            tb.Tools["tbMain_InstDetail"].SharedProps.Enabled = true;
            if (tb.Tools.Exists("tbData_TMDetail"))
                tb.Tools["tbData_TMDetail"].SharedProps.Enabled = true;

            // Contact Report, just enabled above, is switched off again for a closed activity
            // whose report status is anything but Open, or for an activity in the future. Example:
            // a closed activity with status Open keeps the button enabled, while an unclosed
            // activity dated in the future disables it.
            var status = actBO.Values.ReportStatus;
            if (actBO.IsClosed && status != ActivityVO.ActivityReportStatus.Open)
                tb.Tools["tbMain_ContactReport"].SharedProps.Enabled = false;
            else if (actBO.IsInFuture)
                tb.Tools["tbMain_ContactReport"].SharedProps.Enabled = false;
        }
        catch (Exception e)
        {
            AppSession.showErrorMessage(e);
        }
    }

    /// <summary>
    /// Every toolbar modification is forwarded with its event arguments to saveToolbarPositions.
    /// </summary>
    private void tbmMain_ToolbarModified(object sender, ToolbarModifiedEventArgs e) =>
        saveToolbarPositions(tbmMain, e);

    /// <summary>
    /// With pEnable true the creating, editing and day-closing tools are disabled; with false they
    /// are enabled again. Refresh, Contact Report and the detail tools are enabled in both cases.
    /// Every lookup is guarded with Exists, so the method works whichever optional tools were
    /// added.
    /// </summary>
    private void setToolBarToReadOnlyMode(bool pEnable)
    {
        var tb = tbmMain.Toolbars["tbMain"];

        if (tb.Tools.Exists("tbMain_CloseDay")) tb.Tools["tbMain_CloseDay"].SharedProps.Enabled = !pEnable;
        if (tb.Tools.Exists("tbMain_Edit")) tb.Tools["tbMain_Edit"].SharedProps.Enabled = !pEnable;
        if (tb.Tools.Exists("tbMain_NewVisit")) tb.Tools["tbMain_NewVisit"].SharedProps.Enabled = !pEnable;
        if (tb.Tools.Exists("tbMain_NewMultiVisit")) tb.Tools["tbMain_NewMultiVisit"].SharedProps.Enabled = !pEnable;
        if (tb.Tools.Exists("tbMain_NewMultiDay")) tb.Tools["tbMain_NewMultiDay"].SharedProps.Enabled = !pEnable;
        if (tb.Tools.Exists("tbMain_NewMultiDoubleVisit")) tb.Tools["tbMain_NewMultiDoubleVisit"].SharedProps.Enabled = !pEnable;
        if (tb.Tools.Exists("tbMain_Refresh")) tb.Tools["tbMain_Refresh"].SharedProps.Enabled = true;

        if (tb.Tools.Exists("tbMain_ContactReport")) tb.Tools["tbMain_ContactReport"].SharedProps.Enabled = true;
        if (tb.Tools.Exists("tbMain_PersonDetail")) tb.Tools["tbMain_PersonDetail"].SharedProps.Enabled = true;
        if (tb.Tools.Exists("tbMain_InstDetail")) tb.Tools["tbMain_InstDetail"].SharedProps.Enabled = true;
        if (tb.Tools.Exists("tbData_TMDetail")) tb.Tools["tbData_TMDetail"].SharedProps.Enabled = true;
    }


    private void schedule_ActivityChanged(object sender, ScheduleGUIO.ActivityChangedEventArgs e) => refreshActivity(sender, e);

    /// <summary>
    /// The overviews, suggested next action, activity list and toolbar are refreshed synchronously
    /// in this order. The awaited map reload runs last.
    /// </summary>
    private async void refreshActivity(object sender, ScheduleGUIO.ActivityChangedEventArgs e)
    {
        // Guards against a missing schedule before any view is refreshed.
        if (_schedule == null) return; // no logging, sometimes called after ActivityChanged in ScheduleDay 

        dayOverviewMain.refreshData();

        updateSuggestedNextAction();

        actlistMain.refreshActivity(e.Activity);
        schMonthViewMain.refreshData();
        monthOverviewMain.refreshData();
        weekOverviewMain.refreshData();
        refreshToolBar();
        // The map is reloaded only while its tab is visible. LoadMap is not called when ReloadMap
        // returns null or no items.
        if (tabsMain.Tabs["tabMap"].Visible)
        {
            var source = ReloadMap();
            if (source != null && source.Any())
            {
                await mapViewer.LoadMap(source);
            }
        }
    }
    
    /// <summary>
    /// Day changes, day closing and schedule reloads all run refreshData, awaited inside async void
    /// handlers so the handler returns to the caller while the refresh continues.
    /// </summary>
    private async void schedule_DayChanged(object sender, ScheduleGUIO.DayChangedEventArgs e)
    {
        await refreshData();
    }
    /// <summary>
    /// Closing the vacation dialog only reloads the visible days, not the full refreshData path.
    /// </summary>
    private void  schedule_ScheduleDaysVacationClosed(object sender, EventArgs e)
    {
        reloadVisibleDays();
    }

    private async void schedule_DayClosed(object sender, ScheduleGUIO.DayClosedEventArgs e)
    {
        await refreshData();
    }

    private async void schedule_ScheduleDaysReloadedEvent(object sender, ScheduleGUIO.ScheduleDaysReloadedEventArgs e)
    {
        await refreshData();
    }

    private void schedule_AfterSelectedAppointmentsChanged(object sender, EventArgs e) =>
        refreshAfterSelectedAppointmentChanged(sender);


    /// <summary>
    /// Shares the null-schedule guard with refreshActivity. ForceCallBack from the event is passed
    /// through to the activity list before the toolbar is refreshed.
    /// </summary>
    private void schedule_SelectedActivitiesChanged(object sender, ScheduleGUIO.SelectedActivitiesChangedEventArgs e)
    {
        if (_schedule == null) return; // no logging, sometimes called after ActivityChanged in ScheduleDay 

        actlistMain.refreshAfterSelectedAppointmentChanged(e.ForceCallBack);

        refreshToolBar();
    }

    /// <summary>
    /// Each navigation direction is checked separately, and a direction not listed here causes no
    /// move. PreviousDay and NextDay move relative to the day carried by the event, while
    /// FirstOpenDay does not use it.
    /// </summary>
    private void dayOverviewMain_OnNavigateToDay(object sender, DayOverviewCTRL.NavigateToDayEventArgs e)
    {
        if (e.Direction.Equals(DayOverviewCTRL.NavigateToDayEventArgs.NavigateToDirection.PreviousDay))
            _schedule.moveToPreviusDay(e.ScheduleDay);
        if (e.Direction.Equals(DayOverviewCTRL.NavigateToDayEventArgs.NavigateToDirection.NextDay))
            _schedule.moveToNextDay(e.ScheduleDay);
        if (e.Direction.Equals(DayOverviewCTRL.NavigateToDayEventArgs.NavigateToDirection.FirstOpenDay))
            _schedule.moveToFirstOpenDay();
    }
}
