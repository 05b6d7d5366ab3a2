/*
 * Runs a planner window that mirrors one attached schedule object across several views: a day
 * overview, an activity list, month and week calendars, a monthly summary, a map, an
 * activity-state grid and a report dashboard. Assigning Schedule moves the form's event handlers
 * from the previous schedule to the new one. refreshData pushes the schedule's current state into
 * every view in a fixed order. updateSuggestedNextAction turns the schedule's suggested next step
 * for the selected day into a hint text and enables or disables the activity toolbar. The
 * add-activity helpers open the schedule's planning dialogs and report any exception as an error
 * message instead of letting it escape.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Client.Win.Base.Controls;
using TelsaVio.Core.Objects;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;
using TelsaVio.Client.Win.App.Controls.Activity;
using welvolor.dalnetix.Core.Objects.StaticLists;
using dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Objects;
using TelsaVio.Client.Win.App.Objects;
using TelsaVio.Core.Values.Report;
using dalnetix.Client.Win.Base.Controls.Report;
using TelsaVio.Client.Win.App.Controls.Planning;
using Infragistics.Win.UltraWinGrid;
using System.Threading.Tasks;

#pragma warning disable CS4014
namespace TelsaVio.Client.Win.App.Forms.Activity
{
  public partial class PlannerFRM : AppBaseForm, IObjectSelector
  {
    private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panDayDetail;
    private Infragistics.Win.Misc.UltraGroupBox grpNextAction;
    private Infragistics.Win.Misc.UltraLabel lblNextActionValue;
    private Infragistics.Win.Misc.UltraLabel lblNextAction;
    private TelsaVio.Client.Win.App.Controls.Planning.DayOverviewCTRL dayOverviewMain;
    private Infragistics.Win.UltraWinTabControl.UltraTabControl tabsMain;
    private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
    private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
    private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl3;
    private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl4;
    private TelsaVio.Client.Win.App.Controls.Planning.ScheduleMonthOverviewCTRL monthOverviewMain;
    private TelsaVio.Client.Win.App.Controls.Planning.ScheduleWeekOverviewCTRL weekOverviewMain;
    private TelsaVio.Client.Win.App.Controls.Activity.ActivityColorInfoCTRL activityColorInfoCTRL1;
    /// <summary>
    /// Component container that Dispose releases together with the form.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private Infragistics.Win.Misc.UltraLabel lblPlanner;
    private TelsaVio.Client.Win.App.Controls.Activity.ActivityListViewCTRL actlistMain;
    private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panMonthView;
    private System.Windows.Forms.PictureBox picNextAction;
    private TelsaVio.Client.Win.App.Controls.Planning.Schedule2MonthViewWithTodayCTRL schMonthViewMain;
    private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox1;
    private Infragistics.Win.Misc.UltraSplitter ultraSplitter1;
    private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panBody;
    private TelsaVio.Client.Win.App.Controls.Planning.ActivityCreateToolBarCTRL activityToolBar;
    private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbPlannerOwner;
    private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl6;
    private welvolor.dalnetix.Client.Win.App.Controls.Planning.ScheduleMonthSummaryCTRL scheduleMonthSummaryCTRL1;
    private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkPlannerOwner;
    private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager tbmMain;
    private welvolor.dalnetix.Client.Win.App.Controls.ColumnConfigToolbar cfgToolbar;
    private Infragistics.Win.Misc.UltraGroupBox grpActivityURs;
    private Infragistics.Win.Misc.UltraButton cmdConfirmURs;
    private Infragistics.Win.Misc.UltraButton cmdDiscardURs;
    private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkDisplayURs;
    private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl5;
    private Infragistics.Win.Misc.UltraButton btnReqSearch;
    private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor dteReqDateFrom;
    private Infragistics.Win.Misc.UltraLabel lblReqDateFrom;
    private welvolor.dalnetix.Client.Win.Base.Controls.MultiSelectComboCTRL cmbRequestState;
    private Infragistics.Win.Misc.UltraLabel lblRequestsStates;
    private System.Windows.Forms.Panel panReqDiff;
    private Infragistics.Win.UltraWinGrid.UltraGrid grdReqList;
    private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedTableLayoutPanelCTRL panURTop;
    private welvolor.dalnetix.Client.Win.App.Controls.UpdateRequestDiffXsltCTRL urDiff;
    private System.Windows.Forms.BindingSource activityURDisplayObjectBindingSource;
    private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedTableLayoutPanelCTRL tlpURButons;
    private Infragistics.Win.Misc.UltraButton btnURAccept;
    private Infragistics.Win.Misc.UltraButton btnURReject;
    private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _Panel2_Toolbars_Dock_Area_Left;
    private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _Panel2_Toolbars_Dock_Area_Right;
    private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _Panel2_Toolbars_Dock_Area_Top;
    private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl7;
    private welvolor.dalnetix.Client.Win.Base.Controls.MapViewerCTRL mapViewer;
    private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl8;
    private Infragistics.Win.UltraWinGrid.UltraGrid grdActivityStates;
    private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl9;
    private dalnetix.Client.Win.Base.Controls.Report.RSReportWinDropDownCTRL rsReportWinDropDownCTRL1;
    private dalnetix.Client.Win.Base.Controls.Report.DashBoardPanelCTRL dashBoardPanelCtrl;
    private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _Panel2_Toolbars_Dock_Area_Bottom;
    private Infragistics.Win.UltraWinToolTip.UltraToolTipManager ttManager;

    /// <summary>
    /// Backing field for Schedule; while it is null, refreshData and
    /// refreshAfterSelectedAppointmentChanged return without touching any control.
    /// </summary>
    private ScheduleGUIO _schedule = null;

    /// <summary>
    /// Hidden keeps the Windows Forms designer from writing this runtime-only value into the
    /// generated initialization code.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ScheduleGUIO Schedule
    {
      get
      { return _schedule; }
      set
      {
        // Detaches the form from the previously attached schedule so that schedule stops calling
        // this form's handlers once another one replaces it.
        if (_schedule != null && !_schedule.Equals(value))
        {
          _schedule.OnActivityChangedMessageHandler -= schedule_ActivityChanged;
          _schedule.OnDayChangedMessageHandler -= schedule_DayChanged;
          _schedule.OnDayClosedMessageHandler -= schedule_DayClosed;
          _schedule.OnScheduleDaysReloadedEvent -= schedule_ScheduleDaysReloadedEvent;
          _schedule.OnSelectedActivitiesChangedHandler -= schedule_SelectedActivitiesChanged;
          _schedule.AfterSelectedAppointmentChangedHandler -= schedule_AfterSelectedAppointmentsChanged;
          _schedule.OnScheduleDaysVacationClosedEvent -= schedule_ScheduleDaysVacationClosed;
        }
        _schedule = value;
        // Subscribes to the new schedule's activity, day, day-close, reload, selection and
        // vacation-close events; assigning null leaves the form detached.
        if (_schedule != null)
        {
          _schedule.OnActivityChangedMessageHandler += schedule_ActivityChanged;
          _schedule.OnDayChangedMessageHandler += schedule_DayChanged;
          _schedule.OnDayClosedMessageHandler += schedule_DayClosed;
          _schedule.OnScheduleDaysReloadedEvent += schedule_ScheduleDaysReloadedEvent;
          _schedule.OnSelectedActivitiesChangedHandler += schedule_SelectedActivitiesChanged;
          _schedule.AfterSelectedAppointmentChangedHandler += schedule_AfterSelectedAppointmentsChanged;
          _schedule.OnScheduleDaysVacationClosedEvent += schedule_ScheduleDaysVacationClosed;
        }
      }
    }

    /// <summary>
    /// Later steps run only after the awaited activity list refresh finishes, so the month views,
    /// toolbar and summary are redrawn after the list is current.
    /// </summary>
    private async Task refreshData()
    {
      if (_schedule == null) return;

      dayOverviewMain.refreshData();
      updateSuggestedNextAction();
      await actlistMain.RefreshData();
      schMonthViewMain.refreshData();
      monthOverviewMain.refreshData();
      weekOverviewMain.refreshData();
      refreshToolBar();
      scheduleMonthSummaryCTRL1.PopulateCalendarWithSummaries();
      // The map is rebuilt only while its tab is shown; a null or empty result clears the map
      // rather than keeping the previous day's markers.
      if (tabsMain.Tabs["tabMap"].Visible)
      {
        var mapData = ReloadMap();
        if (mapData != null && mapData.Any())
          await mapViewer.LoadMap(mapData);
        else
          await mapViewer.ClearMap();
      }

      // The state grid is reloaded only if at least one activity type takes part in the state
      // machine, using the calendar owner and the list's current column configuration.
      var dramerexTypeSl = DramerexTypeSL<ActivityTypeVO, TelsaVio.Core.Objects.StaticLists.ActivityTypeSL>.Instance;
      if (dramerexTypeSl.List.Any(p => p.IsUsedInStateMachine))
        RefreshActivityStateGrid(await ActivityBO.getAllStateActiviesForUser(Schedule.CalOwner, actlistMain.CurrentConfig));

      // The dashboard is refreshed only when it holds reports, and its date is set first so the
      // reports follow the day selected in the schedule.
      if (dashBoardPanelCtrl.Reports.Any())
      {
        dashBoardPanelCtrl.SelectedDate = _schedule.SelectedDate;
        await dashBoardPanelCtrl.RefreshData();
      }
    }

    /// <summary>Reloads the map.</summary>
    private List<MapViewerCTRL.ActivityMapData> ReloadMap()
    {
      // Returns null when the map tab is hidden; otherwise builds one marker per activity of the
      // selected day whose referenced object is an institution or a person with a workplace.
      // Activities referring to anything else are skipped.
      if (!tabsMain.Tabs["tabMap"].Visible) return null;

      var scheduleDayVo = _schedule.SelectedScheduleDay.Values;
      var activities = new List<MapViewerCTRL.ActivityMapData>();
      // Copies the activities into a list before iterating, so the loop works on that copy while
      // the loaded objects are filled in.
      foreach (var activityVo in scheduleDayVo.Activities.Cast<ActivityVO>().ToList())
      {
        // For an institution, the marker uses the company name and the institution's own address;
        // latitude comes from the location's Y and longitude from X, and both stay null when the
        // address has no location.
        if (activityVo.ReferencedObject is InstitutionVO instVo)
        {
          new InstitutionBO(instVo).ensureLoaded();
          activities.Add(new MapViewerCTRL.ActivityMapData
          {
            LabelName = instVo.CompanyName,
            AddressName = instVo.Address.SortName,
            Completed = activityVo.Completed,
            Type = MapViewerCTRL.ActivityMapDataClientType.Institution,
            Id = instVo.Id,
            RegionCode = AppSession.Instance.SystemInfo.Values.DataTeritory,
            Latitude = instVo.Address.Location?.Coordinate.Y,
            Longitude = instVo.Address.Location?.Coordinate.X
          });
        }
        else if (activityVo.ReferencedObject is PersonVO personVo)
        {
          // A workplace given on the activity takes precedence over the person's first workplace;
          // a person with neither gets no marker.
          var workplace = activityVo.ReferencedRelatedObject1 as WorkplaceVO ?? personVo.Workplaces.FirstOrDefault();
          if (workplace != null)
          {
            // Loads the workplace so its address and location can be read for the marker below.
            new WorkplaceBO(workplace).ensureLoaded(false, false, true, false);
            activities.Add(new MapViewerCTRL.ActivityMapData
            {
              LabelName = personVo.SortName,
              AddressName = workplace.Address.SortName,
              Completed = activityVo.Completed,
              Type = (MapViewerCTRL.ActivityMapDataClientType.Person),
              Id = personVo.Id,
              RegionCode = AppSession.Instance.SystemInfo.Values.DataTeritory,
              Latitude = workplace.Address.Location?.Coordinate.Y,
              Longitude = workplace.Address.Location?.Coordinate.X
            });
          }
        }
      }
      return activities;
    }

    /// <summary>
    /// Refreshes only the activity list and the toolbar after the selected appointment changes,
    /// which is far less work than a full refreshData.
    /// </summary>
    public void refreshAfterSelectedAppointmentChanged(object sender)
    {
      if (_schedule == null) return;
      actlistMain.refreshAfterSelectedAppointmentChanged(true);
      refreshToolBar();
    }


    /// <summary>
    /// When true, updateSuggestedNextAction shows the read-only message and disables the activity
    /// toolbar whatever the schedule suggests.
    /// </summary>
    private bool IsInReadOnlyMode { get; set; }
    /// <summary>
    /// Evaluates what suggestion for the next action should be given to the user
    /// </summary>
    private void updateSuggestedNextAction()
    {
      // The suggestion is computed from system settings, the module setting, the state machine and
      // the selected day before the read-only check is applied.
      var scheduleDayBO = _schedule.SelectedScheduleDay;
      var nextSuggestedAction =
        Schedule.getSuggestedNextAction(AppSession.Instance.SystemInfo.Values, AppSession.Instance.GetModuleSetting<welvolor.dalnetix.Core.Values.ModuleSettings.OouModuleSetting>(),
          AppSession.Instance.StateMachine, scheduleDayBO);
      // Read-only mode takes precedence and returns before the label is resized, so its height and
      // visibility stay as they were.
      if (IsInReadOnlyMode)
      {
        lblNextActionValue.Text = LocalizeKey("planIsInReadOnly", "Planner is in read only mode. No modifications allowed.");
        activityToolBar.Enabled=false;
        picNextAction.Visible = false;
        return;
      }
      // A holiday hides the text, shows the picture instead and disables the toolbar, so no
      // activities can be created on that day.
      if (nextSuggestedAction == ScheduleDayBO.SuggestedNextAction.holiday)
      {
        lblNextActionValue.Visible = false;
        picNextAction.Visible = true;
        activityToolBar.Enabled = false;
        return;
      }

      // Each handled suggestion sets its own localized text and enables the toolbar; a suggestion
      // not listed in this chain keeps the previous text and toolbar state.
      if (nextSuggestedAction == ScheduleDayBO.SuggestedNextAction.InFuture)
      {
        lblNextActionValue.Text = LocalizeKey("naFuture", "Plan the activities.");
        activityToolBar.Enabled = true;
      }
      else if (nextSuggestedAction == ScheduleDayBO.SuggestedNextAction.CloseDay)
      {
        lblNextActionValue.Text = LocalizeKey("naCloseDayCap", "Close the day.");
        activityToolBar.Enabled = true;
      }
      else if (nextSuggestedAction == ScheduleDayBO.SuggestedNextAction.AddActivity)
      {
        lblNextActionValue.Text = LocalizeKey("naEntActCap",
          "Enter activities for this day. You can also specily all-day activity here.");
        activityToolBar.Enabled = true;
      }
      else if (nextSuggestedAction == ScheduleDayBO.SuggestedNextAction.CompleteVisitReview)
      {
        lblNextActionValue.Text = LocalizeKey("naContRepCap",
          "Complete the review report on the visits where you haven't done it yet.");
        activityToolBar.Enabled = true;
      }
      else if (nextSuggestedAction == ScheduleDayBO.SuggestedNextAction.FinishStates)
      {
        lblNextActionValue.Text = LocalizeKey("naContRepFinishStates",
          "Check the states of activities. Some are not yet in final one.");
        activityToolBar.Enabled = true;
      }
      else if (nextSuggestedAction == ScheduleDayBO.SuggestedNextAction.ContainsMultidayActivityOutOfScope)
      {
        lblNextActionValue.Text = LocalizeKey("naMultiOutOfScope",
          "This day contains Multiday activity, which ends past this day");
        activityToolBar.Enabled = true;
      }
      // Every non-holiday, non-read-only path hides the picture and shows the text label.
      picNextAction.Visible = false;
      // Measures the text wrapped at the label's width, so a message that wraps to three lines
      // makes the label three line-heights tall; LineLimit counts only whole lines.
      var size = lblNextActionValue.CreateGraphics()
           .MeasureString(lblNextActionValue.Text, lblNextActionValue.Font, lblNextActionValue.Width,
             new StringFormat(StringFormatFlags.LineLimit));
      lblNextActionValue.Height = (int)size.Height;
      lblNextActionValue.Visible = true;
    }

    #region Properties and methods behind At a glance

    /// <summary>
    /// Opens the dialog for planning several activities at once; any exception is shown to the user
    /// and not rethrown.
    /// </summary>
    private void addMultipleActivities()
    {
      try
      {
        _schedule.displayPlanEventMultiDialog();
      }
      catch (Exception ex)
      {
        AppSession.showErrorMessage(ex);
      }
    }

    

    /// <summary>
    /// Opens the multi-day activity dialog, passing the attached schedule itself, and reports
    /// failures the same way.
    /// </summary>
    private void addMultiDayActivity()
    {
      try
      {
        _schedule.displayPlanMultiDayEventDialog(Schedule);
      }
      catch (Exception ex)
      {
        AppSession.showErrorMessage(ex);
      }
    }

    private bool _onlySubReps = false;
    bool OnlyFromTG { get; set; }
    #endregion

    /// <summary>
    /// Builds the controls; a Schedule has to be assigned afterwards before any refresh has an
    /// effect.
    /// </summary>
    public PlannerFRM()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Releases the component container only on an explicit dispose, and always lets the base form
    /// release its own resources.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

  }
}
#pragma warning restore CS4014
