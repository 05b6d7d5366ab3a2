/*
 * Prepares the planner form after construction: it localizes captions, binds the session's current
 * schedule, wires the day, week, month and report events, and reloads schedule data when needed.
 * It then sets up the optional tabs (map, change requests, activity states, dashboard) from user
 * roles and module settings. Schedule is assigned before any step that reads it, because the
 * date-range reload and the activity-state query both depend on it. RefreshActivityStateGrid
 * shares actlistMain.CurrentConfig with that query, so the grid layout and the fetched data follow
 * the same configuration.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.App.Controls.Planning;
using TelsaVio.Client.Win.App.Objects;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Report;
using static TelsaVio.Core.Values.UpdateRequestVO;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinTabControl;
using welvolor.Common.Utils;
using welvolor.dalnetix.Client.Win.Base.Controls;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using dalnetix.Client.Win.Base.Controls.Report;
using dalnetix.Client.Win.SharedResources;

namespace TelsaVio.Client.Win.App.Forms.Activity
{
    public partial class PlannerFRM : AppBaseForm, IObjectSelector
    {
        private void CmbPlannerOwner_SelectionChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Initialize form components.
        /// </summary>
        public async Task InitializeComponents()
        {
            // Leaves early in the designer, so no session, resources or data calls run there.
            if (IsDesignMode)
                return;

            // ===== fetch resources =====
            Text = LocalizationHelper.Instance.getResString(this, "Planner_frmCaption", Text);

            // ===== localize Form Controls =====
            base.localizeFormControls(this);
            // Each tab caption falls back to its current designer text when no resource exists for
            // the key.
            tabsMain.Tabs["tabDayOverview"].Text = LocalizationHelper.Instance.getResString(this, "tabDayOverview", tabsMain.Tabs["tabDayOverview"].Text);
            tabsMain.Tabs["tabWeekView"].Text = LocalizationHelper.Instance.getResString(this, "tabWeekView", tabsMain.Tabs["tabWeekView"].Text);
            tabsMain.Tabs["tabMonthView"].Text = LocalizationHelper.Instance.getResString(this, "tabMonthView", tabsMain.Tabs["tabMonthView"].Text);
            tabsMain.Tabs["tabActivityStates"].Text = LocalizationHelper.Instance.getResString(this, "tabActivityStates", tabsMain.Tabs["tabActivityStates"].Text);
            lblPlanner.Text = LocalizationHelper.Instance.getResString(this, "lblPlanner", lblPlanner.Text);
            // Without the ViewMap role the map tab is hidden rather than removed, so code that
            // looks up tabsMain.Tabs["tabMap"] still finds it.
            if (AppSession.Instance.IsUserInRole(SectionType.Planner, ActionType.ViewMap))
            {
                tabsMain.Tabs["tabMap"].Text = SharedStringsHelper.Text("tabMap", "Map");
            }
            else
            {
                tabsMain.Tabs["tabMap"].Visible = false;
            }

            // The Schedule assigned here is the one that getVisibleDateRange, the activity-state
            // query and the report handler read later.
            Schedule = (ScheduleGUIO)AppSession.Instance.CurrentSchedule;
            bindGUIOtoControls((ScheduleGUIO)AppSession.Instance.CurrentSchedule);

            // Lets the day overview ask the form to navigate to a specific day.
            dayOverviewMain.OnNavigateToDayMessageHandler += new DayOverviewCTRL.NavigateToDayEventHandler(dayOverviewMain_OnNavigateToDay);

            InitializeToolBars();

            // check if selected days are loaded - reload
            weekOverviewMain.ViewMoreActivityClick += ViewMoreActivityClick;
            // Week and month views share one handler for their "view more" clicks.
            monthOverviewMain.ViewMoreActivityClick += ViewMoreActivityClick;

            WinFormStyleHelper.Instance.LoadResources(this);
            Icon = ImageListFRM.Instance.ilstGetIconFromName("Activity_list.png");

            // A full refresh is awaited only when the reload returns an empty collection. A
            // non-empty result skips it.
            if (Schedule.ReloadScheduleDaysInDateRange(getVisibleDateRange()).Count == 0)
            {
                await refreshData();
            }

            // Non-representative users get the owner combo visible but disabled, together with the
            // checkbox. Representatives see neither control.
            if (!AppSession.Instance.DataOwnerUser.Values.Person.Type.IsRepresentative)
            {
                cmbPlannerOwner.Visible = true;
                cmbPlannerOwner.Enabled = false;
                chkPlannerOwner.Visible = true;
                this.LoadVassalUsersAsync();

            }
            else
            {
                cmbPlannerOwner.Visible = false;
                chkPlannerOwner.Visible = false;

            }
            // The setting is read only when UserSetting reports it. Otherwise OnlyFromTG and the
            // list filter keep their current values.
            if (AppSession.Instance.DataOwnerUser.UserSetting(UserSettingVO.KeyEnum.Planner_UseOnlyTG))
            {
                // Only the exact string "1" gives true. Any other value, such as "true" or "0",
                // gives false.
                OnlyFromTG = AppSession.Instance.DataOwnerUser.GetUserSetting(UserSettingVO.KeyEnum.Planner_UseOnlyTG).Value == "1";
                this.actlistMain.FilterOnlyInTG = this.OnlyFromTG;
            }
            InitializeControl(this);
            this.Icon = ImageListFRM.GetIcon(ImageListFRM.Icons.Planner);

            if (AppSession.Instance.GetModuleSetting<PlannerModuleSetting>().ShowUpdateRequestsInPlanner)
            {

                // Keys are localized labels, so Add throws ArgumentException if two statuses
                // localize to the same text.
                Dictionary<string, UpdateRequestStatus> docFields = new Dictionary<string, UpdateRequestStatus>();
                docFields.Add(base.LocalizeKey("New", "New"), UpdateRequestStatus.New);
                docFields.Add(base.LocalizeKey("Submitted", "Submitted"), UpdateRequestStatus.Submitted);
                docFields.Add(base.LocalizeKey("Accepted", "Accepted"), UpdateRequestStatus.Accepted);
                docFields.Add(base.LocalizeKey("Rejected", "Rejected"), UpdateRequestStatus.Rejected);

                // The combo shows the pair's Key (the label), and the pair itself carries the
                // status value.
                this.cmbRequestState.DataSource = docFields.ToList<KeyValuePair<string, UpdateRequestStatus>>();
                this.cmbRequestState.DisplayMember = "Key";

                // A second list holding the same four pairs is assigned as the selected members.
                this.cmbRequestState.SelectedValueMembers = docFields.ToList<KeyValuePair<string, UpdateRequestStatus>>();

                this.cmbRequestState.RefreshData();

                // Gives the first day of the current month. For example, on the 17th it adds -17 +
                // 1 = -16 days, which lands on the 1st.
                this.dteReqDateFrom.DateTime = DateTime.Now.Date.AddDays(-DateTime.Now.Day + 1);

                this.tabsMain.Tabs["tabChangeRequests"].Visible = true;
            }
            else
            {
                this.tabsMain.Tabs["tabChangeRequests"].Visible = false;
            }

            // The activity-state tab is shown only if at least one activity type is used in the
            // state machine. In that case its data is queried for the schedule owner with the
            // list's current configuration.
            if (DramerexTypeSL<ActivityTypeVO, ActivityTypeSL>.Instance.List.Any(p => p.IsUsedInStateMachine))
            {
                DataSet dsActivityStates = await TelsaVio.Core.Objects.ActivityBO.getAllStateActiviesForUser(Schedule.CalOwner, actlistMain.CurrentConfig);
                RefreshActivityStateGrid(dsActivityStates);
                this.tabsMain.Tabs["tabActivityStates"].Visible = true;
            }
            else
            {
                this.tabsMain.Tabs["tabActivityStates"].Visible = false;
            }


            // A fixed role key with no interpolated values, naming the planner report-tab
            // permission the dropdown checks.
            rsReportWinDropDownCTRL1.ReportRoleDefinitionKey = $"ApplicationType.WinClient,SectionType.Planner,ActionType.ViewReportTab";
            rsReportWinDropDownCTRL1.CultureInfo = LocalizationHelper.Instance.Culture;
            rsReportWinDropDownCTRL1.ShowInNewWindowVisible = false;
            rsReportWinDropDownCTRL1.AutoRenderReport = true;

            // Subscribed before RefreshData, so a report rendered automatically during the refresh
            // is still handled.
            rsReportWinDropDownCTRL1.ShowReportEvent += rsReportWinDropDownControl1_OnShowReportEvent;            
            rsReportWinDropDownCTRL1.RefreshData();

            tabsMain.Tabs["tabDashboard"].Text = LocalizationHelper.Instance.getResString(this, "tabDashboard", tabsMain.Tabs["tabDashboard"].Text);
            // HasAnyReport is read after RefreshData. The dashboard tab needs both the role and at
            // least one report.
            tabsMain.Tabs["tabDashboard"].Visible = AppSession.Instance.IsUserInRole(SectionType.Planner, ActionType.ViewReportTab) && rsReportWinDropDownCTRL1.HasAnyReport;

            // The filter-image button is added on the left of the owner combo unless the module
            // setting hides it. Each call of this method adds another button.
            if (!AppSession.Instance.GetModuleSetting<PlannerModuleSetting>().Hide_ShowOnlySubRepsButton_InPlannerVassals)
            {
                EditorButton btn = new Infragistics.Win.UltraWinEditors.EditorButton();
                btn.Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName("Filter_gray.png");
                cmbPlannerOwner.ButtonsLeft.Add(btn);
            }
            // Saved toolbar positions are applied after InitializeToolBars has built the toolbars.
            base.loadToolbarPositions(tbmMain);
        }


        /// <summary>
        /// Enabled and Visible are always set together, so the dashboard panel is never shown while
        /// disabled or enabled while hidden.
        /// </summary>
        private void enableReportWinControl(bool enable)
        {
            this.dashBoardPanelCtrl.Enabled = enable;
            this.dashBoardPanelCtrl.Visible = enable;
        }

        /// <summary>
        /// Gets the current form value objects to display in RPT window and shows report.
        /// </summary>
        private async void rsReportWinDropDownControl1_OnShowReportEvent(object sender, EventArgs e)
        {

            // The report is taken from the dropdown's current selection, not from the event
            // arguments.
            RSReportVO report = rsReportWinDropDownCTRL1.SelectedReport;
            if (!rsReportWinDropDownCTRL1.ShowInNewWindow)
            {
                // The date is set before SetReport so the panel renders the report for the
                // schedule's selected day.
                this.dashBoardPanelCtrl.SelectedDate = Schedule.SelectedDate;
                await this.dashBoardPanelCtrl.SetReport(report);               
            }
            else
                GuiRequestor.Instance.DemandFormDisplay(TelsaVio.Client.Win.Base.Services.GuiRequestor.FormTypes.RSReportFRM, new object[] { report, LocalizationHelper.Instance.Culture });
        }

        /// <summary>
        /// With a null dataSet the current DataSource is kept and only the layout is reapplied.
        /// This lets the grid be re-laid out without a new query.
        /// </summary>
        private void RefreshActivityStateGrid(DataSet dataSet = null)
        {
            if (dataSet != null)
            {                
                this.grdActivityStates.DataSource = dataSet;
            }

            // Only the first band is configured, so the layout assumes a flat, single-band data
            // set.
            UltraGridBand band = this.grdActivityStates.DisplayLayout.Bands[0];

            // The saved configuration is applied first. The fixed Hidden settings below then
            // override it for the columns they name.
            GridConfig_new.applyConfig(band, this.actlistMain.CurrentConfig);

            // Hide columns by default
            if (band.Columns.Exists("cActivityId"))
            {
                // Identifier and type columns (cActivityId, cBEType, cTypeId, cPersonId) are
                // hidden. Descriptive columns are forced visible. Each check skips columns the
                // data set does not contain.
                band.Columns["cActivityId"].Hidden = true;
            }

            if (band.Columns.Exists("cBEType"))
            {
                band.Columns["cBEType"].Hidden = true;
            }

            if (band.Columns.Exists("NAME_0023_ACTTYPE"))
            {
                band.Columns["NAME_0023_ACTTYPE"].Hidden = false;
            }

            if (band.Columns.Exists("OWNER_NAME"))
            {
                band.Columns["OWNER_NAME"].Hidden = false;
            }

            if (band.Columns.Exists("DATEFROM_0200"))
            {
                band.Columns["DATEFROM_0200"].Hidden = false;
            }

            if (band.Columns.Exists("DATETO_0200"))
            {
                band.Columns["DATETO_0200"].Hidden = false;
            }

            if (band.Columns.Exists("cTypeId"))
            {
                band.Columns["cTypeId"].Hidden = true;
            }

            if (band.Columns.Exists("cPerson"))
            {
                band.Columns["cPerson"].Hidden = false;
            }

            if (band.Columns.Exists("cPersonId"))
            {
                band.Columns["cPersonId"].Hidden = true;
            }

            if (band.Columns.Exists("cInfo"))
            {
                band.Columns["cInfo"].Hidden = false;
            }

            if (band.Columns.Exists("cSpecialization"))
            {
                band.Columns["cSpecialization"].Hidden = false;
            }

            if (band.Columns.Exists("cDistrict"))
            {
                band.Columns["cDistrict"].Hidden = false;
            }

            if (band.Columns.Exists("cAddress"))
            {
                band.Columns["cAddress"].Hidden = false;
            }

            if (band.Columns.Exists("cRepName"))
            {
                band.Columns["cRepName"].Hidden = false;
            }

            // The grid's Name is overwritten on every call, just before localizeGrid receives the
            // grid.
            this.grdActivityStates.Name = "grdActivities";
            CommonGuiServices.localizeGrid(this, this.grdActivityStates, band);

            // Only columns that exist take a position, so missing ones leave no gaps. For example,
            // without DATEFROM_0200, NAME_0023_ACTTYPE gets 0 and DATETO_0200 gets 1. Columns not
            // listed keep whatever positions they already had.
            int visPos = 0;


            if (band.Columns.Exists("NAME_0023_ACTTYPE"))
            {
                band.Columns["NAME_0023_ACTTYPE"].Header.VisiblePosition = visPos++;
            }

            if (band.Columns.Exists("DATEFROM_0200"))
            {
                band.Columns["DATEFROM_0200"].Header.VisiblePosition = visPos++;
            }

            if (band.Columns.Exists("DATETO_0200"))
            {
                band.Columns["DATETO_0200"].Header.VisiblePosition = visPos++;
            }

            if (band.Columns.Exists("OWNER_NAME"))
            {
                band.Columns["OWNER_NAME"].Header.VisiblePosition = visPos++;
            }

            // cTimeRange, cTimeStart and cTimeEnd are ordered here, but their Hidden state is left
            // to the applied configuration.
            if (band.Columns.Exists("cTimeRange"))
            {
                band.Columns["cTimeRange"].Header.VisiblePosition = visPos++;
            }

            if (band.Columns.Exists("cTimeStart"))
            {
                band.Columns["cTimeStart"].Header.VisiblePosition = visPos++;
            }

            if (band.Columns.Exists("cTimeEnd"))
            {
                band.Columns["cTimeEnd"].Header.VisiblePosition = visPos++;
            }

            if (band.Columns.Exists("cPerson"))
            {
                band.Columns["cPerson"].Header.VisiblePosition = visPos++;
            }

            if (band.Columns.Exists("cRepName"))
            {
                band.Columns["cRepName"].Header.VisiblePosition = visPos++;
            }

            if (band.Columns.Exists("cInfo"))
            {
                band.Columns["cInfo"].Header.VisiblePosition = visPos++;
            }

            if (band.Columns.Exists("cAddress"))
            {
                band.Columns["cAddress"].Header.VisiblePosition = visPos++;
            }

            if (band.Columns.Exists("cSpecialization"))
            {
                band.Columns["cSpecialization"].Header.VisiblePosition = visPos++;
            }

            if (band.Columns.Exists("cDistrict"))
            {
                // cDistrict is the last ordered column and receives the highest assigned position.
                band.Columns["cDistrict"].Header.VisiblePosition = visPos++;
            }

        }
    }
}
