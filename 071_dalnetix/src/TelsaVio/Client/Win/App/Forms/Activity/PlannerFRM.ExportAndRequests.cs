/*
 * Exports planner activities to Excel or Outlook, supplies the person or institution behind the
 * active calendar activity to an object selector, and runs the update-request list. The Excel and
 * Outlook paths choose their date range or target control from the selected tab key of tabsMain.
 * The request search fills activityURDisplayObjectBindingSource and activates the first row, which
 * raises the row-activation handler, so the accept and reject buttons are set from that row. The
 * accept, reject and double-click handlers all act on the binding source's Current item, save the
 * status, then refresh that item.
 */
using welvolor.dalnetix.Client.Win.App.Forms.Activity;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using Dalnetix.Common.Service.Contract.Dto;
using dalnetix.Client.Win.SharedResources;
using dalnetix.Core.Objects.Warehouse;
using dalnetix.Core.Values;
using TelsaVio.Client.Win.App.Controls.Activity;
using TelsaVio.Client.Win.App.Controls.Planning;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using WebClient.Mobile.Queries;

namespace TelsaVio.Client.Win.App.Forms.Activity
{
    public partial class PlannerFRM : AppBaseForm, IObjectSelector
    {
        private void exportToExcelSingleSheet()
        {
            var uservo = new List<UserVO>();
            var plannerExportSelectorFRM = new PlannerExportSelectorFRM();

            // Only combo entries whose DataValue is a UserVO become selectable users; any other
            // entries are skipped.
            foreach (var item in cmbPlannerOwner.Items)
            {
                if (item.DataValue is UserVO)
                {
                    uservo.Add(item.DataValue as UserVO);
                }
            }
            // First day of the previous month: on day 15 of a month, AddDays(-14) gives day 1 of
            // that month and AddMonths(-1) moves it back one month.
            plannerExportSelectorFRM.DateFrom = DateTime.Today.Date.AddDays(-DateTime.Today.Date.Day + 1).AddMonths(-1);
            // Last day of the previous month: on day 15, AddDays(-15) lands on the final day of
            // the month before, whatever its length.
            plannerExportSelectorFRM.DateTo = DateTime.Today.Date.AddDays(-DateTime.Today.Date.Day);
            plannerExportSelectorFRM.AllowedUsersList = uservo;
            // The export runs only when the dialog closes with OK; cancelling exports nothing.
            if (plannerExportSelectorFRM.ShowDialog() == DialogResult.OK)
            {
                actlistMain.ExportToExcelSingleSheet(plannerExportSelectorFRM.DateFrom, plannerExportSelectorFRM.DateTo, plannerExportSelectorFRM.SelectedUsers);
            }
        }

        private void exportToExcel()
        {
            // With ExtendedExport on, the range follows the visible tab and the selected users;
            // otherwise the activity list's plain export is used.
            if (AppSession.Instance.GetModuleSetting<PlannerModuleSetting>().ExtendedExport)
            {
                DateTime startDate;
                DateTime endDate;
                switch (tabsMain.SelectedTab.Key)
                {
                    case "tabDayOverview":
                        startDate = Schedule.SelectedDate;
                        endDate = startDate;
                        break;

                    case "tabWeekView":
                        // DayOfWeek counts Sunday as 0 and Monday as 1, so Monday minus the day
                        // steps back to Monday: from a Wednesday (3) it adds -2. From a Sunday it
                        // would add +1 and reach the next Monday, which is why Sunday is replaced
                        // by six days back.
                        startDate = Schedule.SelectedDate.AddDays(DayOfWeek.Monday - Schedule.SelectedDate.DayOfWeek);
                        if (Schedule.SelectedDate.DayOfWeek == DayOfWeek.Sunday)
                            startDate = Schedule.SelectedDate.AddDays(-6);

                        // The week runs Monday through Sunday, seven days inclusive.
                        endDate = startDate.AddDays(6);
                        break;

                    case "tabMonthView":
                        startDate = new DateTime(Schedule.SelectedDate.Year, Schedule.SelectedDate.Month, 1);
                        // Adding one month to the 1st and stepping back a day gives the month's
                        // last day, for 28 to 31 day months alike.
                        endDate = startDate.AddMonths(1).AddDays(-1);
                        break;

                    default:
                        // For any other tab the range starts at the current time, time of day
                        // included, and ends seven days later.
                        startDate = DateTime.Now;
                        endDate = DateTime.Now.AddDays(7);
                        break;
                }



                var selectedUsers = new List<UserVO>();
                // Unchecked means only the data-owner user is exported; checked takes every UserVO
                // listed in the owner combo.
                if (!chkPlannerOwner.Checked)
                {
                    selectedUsers.Add(AppSession.Instance.DataOwnerUser.Values);
                }
                else
                {
                    foreach (var item in cmbPlannerOwner.Items)
                    {
                        if (item.DataValue is UserVO)
                        {
                            selectedUsers.Add(item.DataValue as UserVO);
                        }
                    }
                }

                actlistMain.ExportToExcel(startDate, endDate, selectedUsers);
            }
            else
            {
                actlistMain.exportToExcel();
            }
        }

        private void ExportToOutlook()
        {
            // The busy indicator stays up for the whole export; a tab key outside the three cases
            // exports nothing but still shows and hides it.
            GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.ShowBusy);
            switch (tabsMain.SelectedTab.Key)
            {
                case "tabDayOverview":
                    actlistMain.exportToOutLook();
                    break;

                case "tabWeekView":
                    weekOverviewMain.exportToOutLook();
                    break;

                case "tabMonthView":
                    monthOverviewMain.exportToOutLook();
                    break;
            }
            GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.HideBusy);
        }

        public object ObjectSelectorValue
        {
            get
            {
                // No active activity means there is nothing to select, so null is returned.
                var activeActivity = _schedule.ActiveActivity;
                if (activeActivity == null)
                    return null;

                var act = new ActivityBO(activeActivity);
                // The activity is loaded before its visit flags and type are read.
                act.ensureLoaded();
                // Person-type visits are tested first, so an activity matching both groups yields
                // the person values.
                if (act.IsPersonVisit || act.Values.Type.IsDoubleVisitWithAssessment || act.Values.Type.IsServiceVisitPerson)
                {
                    return act.getPersonValues().Values;
                }
                else if(act.IsInstitutionVisit || act.Values.Type.IsServiceVisitInstitution)
                {
                    return act.getInstitutionValues().Values;
                }

                // Activities of any other type give null, the same as having no activity.
                return null;
            }
        }

        public void ScrollToTop()
        {
            actlistMain.ScrollToTop();
        }

        private void chkDisplayURs_CheckedChanged(object sender, EventArgs e)
        {
            // The calendar's appointments are cleared and the visible date range reloaded so the
            // calendar is rebuilt under the new display setting.
            Schedule.DisplayURsChanges = chkDisplayURs.Checked;
            Schedule.CalendarInfo.Appointments.Clear();
            Schedule.ReloadScheduleDaysInDateRange(getVisibleDateRange());
        }


        private void cmdConfirmURs_Click(object sender, EventArgs e)
        {
            foreach (var ur in Schedule.ActivityURs)
            {
                // Only requests still New are accepted; requests already in another state are
                // neither changed nor saved.
                if (ur.Values.Status == UpdateRequestVO.UpdateRequestStatus.New)
                {
                    ur.Values.Status = UpdateRequestVO.UpdateRequestStatus.Accepted;
                    // Each request is saved on its own, under the current user.
                    ur.saveStatus(AppSession.Instance.CurrentUser.Values, false);
                }
            }
        }

        private void cmdDiscardURs_Click(object sender, EventArgs e)
        {
            foreach (var ur in Schedule.ActivityURs)
            {
                // Same walk as confirming, but New requests become Rejected.
                if (ur.Values.Status == UpdateRequestVO.UpdateRequestStatus.New)
                {
                    ur.Values.Status = UpdateRequestVO.UpdateRequestStatus.Rejected;
                    ur.saveStatus(AppSession.Instance.CurrentUser.Values, false);
                }
            }
        }

        private void btnReqSearch_Click(object sender, EventArgs e)
        {
            var urs = new List<ActivityURDisplayObject>();
            // The search filters by the statuses ticked in cmbRequestState, the from-date, the
            // calendar owner and the activity update-request type only.
            foreach (var ur in UpdateRequestBO.findAllForDateStatusesAndUser(cmbRequestState.SelectedValueMembers.Cast<KeyValuePair<string, UpdateRequestVO.UpdateRequestStatus>>().Select(p => p.Value).ToList(), dteReqDateFrom.DateTime, Schedule.CalOwner, new List<UpdateRequestTypeVO>() { UpdateRequestTypeSL.GetActivityUpdateRequest() }, false))
            {
                var actUr = new ActivityUpdateRequestBO(ur);
                // Related objects are loaded before the display object is built from the request.
                actUr.loadRelatedObjects();
                urs.Add(new ActivityURDisplayObject(actUr));
            }

            // Rows are grouped by owner name, then by activity owner name, with the latest visit
            // first inside each group.
            urs = urs.OrderBy(p => p.OwnerName).ThenBy(p => p.ActivityOwnerName).ThenByDescending(p => p.VisitDate).ToList();


            activityURDisplayObjectBindingSource.DataSource = urs;
            // Passing false tells the binding that only the list contents changed, not its schema.
            activityURDisplayObjectBindingSource.ResetBindings(false);

            if (urs.Count > 0)
            {
                // Activating the first row raises AfterRowActivate, so the diff and buttons show
                // for that row at once; an empty result leaves the grid with no active row.
                grdReqList.ActiveRow = grdReqList.Rows[0];
            }
        }

        private void grdReqList_AfterRowActivate(object sender, EventArgs e)
        {
            HandleSelectionChanged();

        }

        private void grdReqList_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
        {
            HandleSelectionChanged();
        }

        private void HandleSelectionChanged()
        {
            if (activityURDisplayObjectBindingSource.Current == null)
            {
                return;
            }

            var urDisplay = activityURDisplayObjectBindingSource.Current as ActivityURDisplayObject;
            if (urDisplay != null)
            {
                var urObject = urDisplay.UR;
                // The diff control shows the request's data and note for the selected row.
                urDiff.loadData(urObject.Values.Data, "updateRequestDiff", urObject.Values.Note);

                // default - acceptable only for UR-Owner
                btnURAccept.Visible = false;
                btnURReject.Visible = false;

                // The request's owner may act on it only while it is New, which moves it to
                // Accepted or Rejected.
                if (urObject.Values.Owner.Id.Equals(AppSession.Instance.DataOwnerUser.Values.Id))
                {
                    btnURAccept.Visible = (urObject.Values.Status == UpdateRequestVO.UpdateRequestStatus.New);
                    btnURReject.Visible = (urObject.Values.Status == UpdateRequestVO.UpdateRequestStatus.New);
                }

                // Looks for the data-owner user's role that allows accepting update requests in
                // the tasks section.
                var urRoleVO = AppSession.Instance.DataOwnerUser.Roles.FirstOrDefault(p =>
                               p.Definition.ApplicationType == ApplicationType.MotionalityService &&
                               p.Definition.SectionType == SectionType.Tasks &&
                               p.Definition.ActionType == ActionType.AcceptUpdateRequest);

                if (urRoleVO != null)
                {
                    if (urObject.Values.ReferencedRelatedObject1 != null)
                    {
                        // This second step applies only when the request's first referenced object
                        // is the data-owner user.
                        if (urObject.Values.ReferencedRelatedObject1.Id.Equals(AppSession.Instance.DataOwnerUser.Values.Id))
                        {
                            if (AppSession.Instance.DataOwnerUser.IsInRole(ApplicationType.MotionalityService, SectionType.Tasks, ActionType.AcceptUpdateRequest) &&
                                RoleBO.IsUserADataOwnerForRole(urRoleVO.Definition, urObject.Values.ReferencedRelatedObject1 as UserVO, AppSession.Instance.DataOwnerUser.Values))
                            {
                                // Here the buttons show only for Accepted requests, replacing the
                                // owner result above, so a New request ends with hidden buttons on
                                // this path.
                                btnURAccept.Visible =
                                    (urObject.Values.Status == UpdateRequestVO.UpdateRequestStatus.Accepted);
                                btnURReject.Visible =
                                    (urObject.Values.Status == UpdateRequestVO.UpdateRequestStatus.Accepted);
                            }
                        }
                    }
                }
            }
        }

        private void btnURAccept_Click(object sender, EventArgs e)
        {
            if (activityURDisplayObjectBindingSource.Current == null)
            {
                return;
            }

            var urDisplay = activityURDisplayObjectBindingSource.Current as ActivityURDisplayObject;
            if (urDisplay != null)
            {
                var urObject = urDisplay.UR;
                // Accept moves New to Accepted and Accepted to COMPLETED; any other status is left
                // as it is.
                if (urObject.Values.Status == UpdateRequestVO.UpdateRequestStatus.New)
                {
                    urObject.Values.Status = UpdateRequestVO.UpdateRequestStatus.Accepted;
                }
                else if (urObject.Values.Status == UpdateRequestVO.UpdateRequestStatus.Accepted)
                {
                    urObject.Values.Status = UpdateRequestVO.UpdateRequestStatus.COMPLETED;
                }
                // saveStatus runs whatever the outcome above, under the current user.
                urObject.saveStatus(AppSession.Instance.CurrentUser.Values, false);
            }

            // The grid row is refreshed, and both buttons stay hidden until another selection
            // change sets them again.
            activityURDisplayObjectBindingSource.ResetCurrentItem();
            btnURAccept.Visible = btnURReject.Visible = false;
        }

        private void btnURReject_Click(object sender, EventArgs e)
        {
            if (activityURDisplayObjectBindingSource.Current == null)
            {
                return;
            }

            var urDisplay = activityURDisplayObjectBindingSource.Current as ActivityURDisplayObject;
            if (urDisplay != null)
            {
                var urObject = urDisplay.UR;
                if (urObject.Values.Status == UpdateRequestVO.UpdateRequestStatus.New ||
                    urObject.Values.Status == UpdateRequestVO.UpdateRequestStatus.Accepted)
                {
                    // Both New and Accepted requests can be rejected; requests in any other state
                    // keep their status.
                    urObject.Values.Status = UpdateRequestVO.UpdateRequestStatus.Rejected;
                }
                urObject.saveStatus(AppSession.Instance.CurrentUser.Values, false);
            }

            activityURDisplayObjectBindingSource.ResetCurrentItem();
            btnURAccept.Visible = btnURReject.Visible = false;
        }

        private void grdReqList_DoubleClick(object sender, EventArgs e)
        {
            if (activityURDisplayObjectBindingSource.Current == null)
            {
                return;
            }

            var urDisplay = activityURDisplayObjectBindingSource.Current as ActivityURDisplayObject;
            if (urDisplay != null)
            {
                var urObject = urDisplay.UR;
                // The updated object's values point back to their request before the dialog is
                // opened with them.
                urObject.UpdatedBO.Values.UpdateRequest = urObject;

                // Only New requests open the activity dialog; a double-click on any other request
                // only refreshes the row.
                if (urObject.Values.Status == UpdateRequestVO.UpdateRequestStatus.New)
                {
                    Schedule.displayGeneralActivityDialog(urObject.UpdatedBO.Values);
                }
            }

            activityURDisplayObjectBindingSource.ResetCurrentItem();
        }

        public void SelectTab(string tabKey)
        {
            // A key that matches no tab gives null to SelectedTab.
            tabsMain.SelectedTab = tabsMain.Tabs.Cast<UltraTab>().FirstOrDefault(p => p.Key == tabKey);
        }

        private void grdActivityStates_DoubleClick(object sender, EventArgs e)
        {

        }

        private void cmbPlannerOwner_EditorButtonClick(object sender, EditorButtonEventArgs e)
        {
            // Each click toggles between showing only sub-representatives and the full list.
            _onlySubReps = !_onlySubReps;

            // Button-Bild aktualisieren
            if (cmbPlannerOwner.ButtonsLeft.Count > 0)
            {
                // The coloured filter icon marks the active filter, the grey one the unfiltered
                // list.
                cmbPlannerOwner.ButtonsLeft[0].Appearance.Image = _onlySubReps
                    ? ImageListFRM.Instance.ilstGetImageFromName("Filter.png")
                    : ImageListFRM.Instance.ilstGetImageFromName("Filter_gray.png");
            }

            // The owner list is reloaded so the combo reflects the new filter.
            LoadVassalUsersAsync();
        }
    }
}
