/*
 * Handles the planner form's actions: opening person, institution or change-request forms for the
 * active activity, reloading and closing schedule days, exporting contact-report questionnaires to
 * Word templates, choosing whose planner is shown, and saving the target-group filter. Much of it
 * reads the active or selected activities of the shared schedule, and any exception in the detail
 * methods is shown by AppSession.showErrorMessage. Switching owner builds a new ScheduleGUIO and
 * hands it to every planner control, with work days set first. It then picks editable or read-only
 * mode from the signed-in data owner's roles and only then refreshes the data. The closing handler
 * detaches the schedule's event handlers from this form.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Printing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.App.Controls.Activity;
using TelsaVio.Client.Win.App.Controls.Planning;
using TelsaVio.Client.Win.App.Objects;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.Finance.Contract;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Client.Win.Base.Forms.ViewModel;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;
using welvolor.Common.Utils;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.Core;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.Core.Values;
using dalnetix.Client.Win.SharedStrings.Resources;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinSchedule.MonthViewMulti;
using Infragistics.Win.UltraWinTabControl;

namespace TelsaVio.Client.Win.App.Forms.Activity {
    public partial class PlannerFRM : AppBaseForm, welvolor.dalnetix.Client.Win.Base.Services.IObjectSelector {

        #region Grid events

        /// <summary>
        /// Picks one person for the active activity and opens the person detail form. Person
        /// visits, double visits with assessment and person service visits use getPersonValues.
        /// Other activities fall back to their person targets: two or more targets open a chooser
        /// dialog, and exactly one is taken directly. With no matching type and no person target,
        /// nothing opens.
        /// </summary>
        private void showPersonDetail() {
            try {
                // Ends any edit still open in the activity list before the active activity is
                // read.
                actlistMain.ExitEditMode();
                var selectedActivity = _schedule.ActiveActivity;
                if (selectedActivity == null) return;
                var selectedActivityBO = new ActivityBO(selectedActivity);
                // Loads the activity so that Values.Type and Values.Targets can be inspected
                // below.
                selectedActivityBO.ensureLoaded();
                PersonBO personToShow = null;
                if (selectedActivityBO.IsPersonVisit || selectedActivityBO.Values.Type.IsDoubleVisitWithAssessment ||
                    selectedActivityBO.Values.Type.IsServiceVisitPerson) {
                    personToShow = selectedActivityBO.getPersonValues();
                } else if (selectedActivityBO.Values.Targets != null) {
                    if (selectedActivityBO.Values.Targets.Any(t => t.Person != null)) {
                        // Example: two person targets show the chooser, while one person target
                        // skips it and goes to the else branch.
                        if (selectedActivityBO.Values.Targets.Where(t => t.Person != null).Count() > 1) {
                            var pers_inst_selector = new PersInstSelectorGridViewModel(
                                selectedActivityBO.Values.Targets.Where(t => t.Person != null).ToList());
                            ContractBO.TargetFromDatabaseInfo selected =
                                pers_inst_selector.DisplayDialog(Strings.capChoosePersonToDisplayFromList, null, true);
                            // A cancelled dialog, or a chosen target that is not a person, returns
                            // without opening any form.
                            if (selected != null &&
                                selected.TargetType == ContractBO.TargetFromDatabaseInfo.TargetTypeEnum.Person) {
                                personToShow = new PersonBO(new PersonVO(selected.Id));
                            } else return;
                        } else {
                            personToShow =
                                new PersonBO(
                                    new PersonVO(
                                        selectedActivityBO.Values.Targets.First(t => t.Person != null).Person.Id));
                        }

                        // Only persons taken from targets are loaded here with their workplace;
                        // the getPersonValues result is passed on as returned.
                        personToShow.findWithWorkplace(true);
                    }
                }

                if (personToShow != null) {
                    GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PersonDetailFRM, personToShow);
                }
            } catch (Exception ex) {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Opens the institution detail form for the active activity and follows the same pattern
        /// as showPersonDetail. Person visits and person service visits are the exception: for them
        /// the institution is the workplace institution of the visited person.
        /// </summary>
        private void showInstitutionDetail() {
            try {
                actlistMain.ExitEditMode();
                var selectedActivity = _schedule.ActiveActivity;
                if (selectedActivity == null) return;
                var selectedActivityBO = new ActivityBO(selectedActivity);
                selectedActivityBO.ensureLoaded();
                InstitutionBO institutionToShow = null;
                if (selectedActivityBO.IsInstitutionVisit || selectedActivityBO.Values.Type.IsServiceVisitInstitution) {
                    institutionToShow = selectedActivityBO.getInstitutionValues();
                } else if (selectedActivityBO.IsPersonVisit || selectedActivityBO.Values.Type.IsServiceVisitPerson) {
                    var workedWithPerson = selectedActivityBO.getPersonValues();
                    workedWithPerson.findWithWorkplace(true);
                    // Relies on the person having a workplace after findWithWorkplace; a missing
                    // one raises an exception, which the catch below reports.
                    institutionToShow = new InstitutionBO(workedWithPerson.Workplace.Values.Institution);
                    institutionToShow.ensureLoaded();
                } else if (selectedActivityBO.Values.Targets != null) {
                    if (selectedActivityBO.Values.Targets.Any(t => t.Institution != null)) {
                        // Two or more institution targets show the chooser; exactly one is used
                        // without asking.
                        if (selectedActivityBO.Values.Targets.Where(t => t.Institution != null).Count() > 1) {
                            var pers_inst_selector = new PersInstSelectorGridViewModel(
                                selectedActivityBO.Values.Targets.Where(t => t.Institution != null).ToList());
                            ContractBO.TargetFromDatabaseInfo selected =
                                pers_inst_selector.DisplayDialog(Strings.capChooseInstitutionToDisplayFromList, null,
                                    true);
                            // Cancelling, or choosing a non-institution target, leaves without
                            // showing anything.
                            if (selected != null &&
                                selected.TargetType == ContractBO.TargetFromDatabaseInfo.TargetTypeEnum.Institution) {
                                institutionToShow = new InstitutionBO(new InstitutionVO(selected.Id));
                                institutionToShow.ensureLoaded();
                            } else return;
                        } else {
                            institutionToShow =
                                new InstitutionBO(
                                    new InstitutionVO(
                                        selectedActivityBO.Values.Targets.First(t => t.Institution != null).Institution
                                            .Id));
                        }
                    }
                }

                if (institutionToShow != null) {
                    GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.InstitutionDetailFRM, institutionToShow);
                }
            } catch (Exception ex) {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Opens change-request forms for the visited person and/or institution of the active
        /// activity. The two checks are independent, so an activity matching both requests two
        /// forms. This method has no try/catch of its own, so exceptions reach its caller.
        /// </summary>
        private void ShowTMDetail() {
            var selectedActivity = _schedule.ActiveActivity;
            if (selectedActivity == null) return;
            var selectedActivityBO = new ActivityBO(selectedActivity);
            selectedActivityBO.ensureLoaded();
            if (selectedActivityBO.IsPersonVisit || selectedActivityBO.Values.Type.IsDoubleVisitWithAssessment ||
                selectedActivityBO.Values.Type.IsServiceVisitPerson) {
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PersonChangeRequestFRM,
                    selectedActivityBO.getPersonValues().Values);
            }

            if (selectedActivityBO.IsInstitutionVisit || selectedActivityBO.Values.Type.IsServiceVisitInstitution) {
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.InstitutionChangeRequestFRM,
                    selectedActivityBO.getInstitutionValues().Values);
            }
        }

        #endregion Grid events

        #region Schedule events

        private void reloadVisibleDays() {
            try {
                // Reloads only the days covered by the month view's visible months; see
                // getVisibleDateRange.
                _schedule.ReloadScheduleDaysInDateRange(getVisibleDateRange());
            } catch (Exception ex) {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Walks day by day from the first open schedule day up to the selected day and verifies
        /// each one. Only when all pass is the selected day closed. Example: first open day Monday,
        /// selected Wednesday: Monday, Tuesday and Wednesday are verified, then Wednesday is
        /// closed. If the selected day lies before the first open day, the loop does not run and
        /// the day is closed directly.
        /// </summary>
        private void closeDay() {
            // Filled by VerifyScheduleDay through ref with the text shown on failure.
            var validationMsg = "";
            var closestDaybefore = Schedule.GetScheduleDay(Schedule.GetFirstOpen().Values.Date);
            while (closestDaybefore.Values.Date <= _schedule.SelectedScheduleDay.Values.Date) {
                // The first day that fails shows its message and stops the method, so no day is
                // closed.
                if (!ScheduleGUIO.VerifyScheduleDay(closestDaybefore, true, ref validationMsg)) {
                    AppMessageBox.Show(validationMsg, Strings.msgValidationFailed);
                    return;
                }

                closestDaybefore = Schedule.GetScheduleDay(closestDaybefore.Values.Date.AddDays(1));
            }

            _schedule.CloseDay(_schedule.SelectedScheduleDay);
        }

        #endregion Schedule events

        #region FORM EVENTS

        /// <summary>
        /// Detaches every handler this form attached to the schedule. The schedule can be the
        /// session-wide AppSession.Instance.CurrentSchedule, so without this it would keep calling
        /// into a closed form.
        /// </summary>
        private void PlannerFRM_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
            _schedule.OnActivityChangedMessageHandler -= schedule_ActivityChanged;
            _schedule.OnDayChangedMessageHandler -= schedule_DayChanged;
            _schedule.OnDayClosedMessageHandler -= schedule_DayClosed;
            _schedule.OnScheduleDaysReloadedEvent -= schedule_ScheduleDaysReloadedEvent;
            _schedule.OnSelectedActivitiesChangedHandler -= schedule_SelectedActivitiesChanged;
            _schedule.AfterSelectedAppointmentChangedHandler -= schedule_AfterSelectedAppointmentsChanged;
            _schedule.OnScheduleDaysVacationClosedEvent -= schedule_ScheduleDaysVacationClosed;
        }

        private void panDayDetail_Resize(object sender, EventArgs e) {
        }

        /// <summary>
        /// A "view more" click on a day selects that date and switches to the day overview tab.
        /// </summary>
        private void ViewMoreActivityClick(object sender, ViewMoreActivityClickEventArgs e) {
            _schedule.SelectedDate = e.Day.Date;
            tabsMain.Tabs["tabDayOverView"].Selected = true;
        }

        #endregion FORM EVENTS

        #region week and month view events

        /// <summary>
        /// Builds the range from the first day of the earliest visible month to the last day of the
        /// latest one. Example: February and March of a non-leap year give the 1st of February to
        /// the 31st of March. With no visible months the range stays MaxValue to MinValue.
        /// </summary>
        private ScheduleGUIO.DateRange getVisibleDateRange() {
            var visibleMonths = schMonthViewMain.VisibleMonths;
            DateTime min, max;
            min = DateTime.MaxValue;
            max = DateTime.MinValue;
            foreach (VisibleMonth visibleMonth in visibleMonths) {
                if (min > new DateTime(visibleMonth.Month.Year.YearNumber, visibleMonth.Month.MonthNumber, 1))
                    min = new DateTime(visibleMonth.Month.Year.YearNumber, visibleMonth.Month.MonthNumber, 1);

                if (max < new DateTime(visibleMonth.Month.Year.YearNumber, visibleMonth.Month.MonthNumber,
                    visibleMonth.Month.DaysInMonth))
                    max = new DateTime(visibleMonth.Month.Year.YearNumber, visibleMonth.Month.MonthNumber,
                        visibleMonth.Month.DaysInMonth);
            }

            return new ScheduleGUIO.DateRange(min, max);
        }

        #endregion week and month view events

        #region print

        /// <summary>
        /// Exports the contact-report questionnaires of the chosen activities into Word files in
        /// the export folder. On the activity states tab, only the activity of the grid's active
        /// row is used, and only if its cActivityId cell exists and the activity loads. On any
        /// other tab, the activity list's selection is used.
        /// </summary>
        private void printToTemplates() {
            List<ActivityBO> selectedActivities;
            if (tabsMain.SelectedTab.Key == "tabActivityStates") {
                selectedActivities = new List<ActivityBO>();
                if (grdActivityStates.ActiveRow != null &&
                    ((KeyedSubObjectsCollectionBase) grdActivityStates.ActiveRow.Cells)
                        .Exists("cActivityId")) {
                    var selectedActivity =
                        new ActivityBO((Guid) grdActivityStates.ActiveRow.Cells["cActivityId"].Value);
                    if (selectedActivity.ensureLoaded()) selectedActivities.Add(selectedActivity);
                }
            } else {
                selectedActivities = actlistMain.SelectedActivities;
            }

            // An empty or null selection only shows a warning; nothing is exported.
            if (selectedActivities == null || selectedActivities.Count <= 0) {
                AppMessageBox.Show(LocalizationHelper.Instance.getResString(this,
                    "plannerNoSelectedActivities",
                    "Please, select some activities with contact report first."), "", MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return;
            }

            var availableStdQuestionnaires = new List<StdQuestionaireBO>();
            foreach (ActivityBO activity in selectedActivities) {
                // Builds a result whose owner is the activity, lets findByOwner fill it, then
                // wraps the found values in a new BO for the questionnaire.
                var stdQnrResult = new StdQnrResultBO(new StdQnrResultVO {
                    Owner = activity.Values
                });
                stdQnrResult.findByOwner(activity.Values);
                var stdQnrResultBo = new StdQnrResultBO(stdQnrResult.Values);
                var stdQuestionnaire = activity.getSTDQuestionaire();
                if (stdQuestionnaire != null) {
                    var stdQnrBo = new StdQuestionaireBO(stdQuestionnaire)
                    {
                        Result = stdQnrResultBo
                    };
                    // Only activities that have a standard questionnaire with non-null Questions
                    // are exported.
                    if (stdQnrBo.Questions != null) availableStdQuestionnaires.Add(stdQnrBo);
                }
            }

            int exportedStdQnrCount = 0;
            // Holds the path from the most recent Print call; when only one questionnaire is
            // exported, this is its file.
            string path = null;
            // Falls back to the D drive root when the system info has no export folder.
            var exportFolder = AppSession.Instance.SystemInfo.Values.ExportFolder ?? "D:\\";
            foreach (StdQuestionaireBO stdQnr in availableStdQuestionnaires) {
                try {
                    var replacements = StdQuestionaireBO.BuildDictionaryForReplacements(stdQnr,
                        new ActivityBO(stdQnr.Result.Values.Owner));
                    path = WordUtil.Print(
                        false, false, replacements, stdQnr.Values, null, exportFolder, null, null);
                    // Counts an export only when Print returned a non-empty path. A failing
                    // questionnaire is reported and the loop moves on to the next.
                    if (!string.IsNullOrEmpty(path)) exportedStdQnrCount++;
                } catch (Exception ex) {
                    AppSession.showErrorMessage(ex);
                }
            }

            // Example: one questionnaire with a path opens that file directly. Three
            // questionnaires with two exported ask once, naming the count 2, whether to open the
            // folder.
            if (availableStdQuestionnaires.Count == 1 && !string.IsNullOrEmpty(path)) {
                ShellHelper.OpenFile(path);
            } else if (exportedStdQnrCount >= 1) {
                if (AppMessageBox.Show(String.Format(LocalizationHelper.Instance.getResString(this,
                            "plannerExportingToFolder",
                            "All {0} contact reports had been exported into folder. Do you want to open the export folder?"),
                        exportedStdQnrCount), "", MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question) ==
                    System.Windows.Forms.DialogResult.Yes) {
                    exportFolder = AppSession.Instance.SystemInfo.Values.ExportFolder ?? "D:\\";
                    // Starts explorer from the Windows directory with the export folder as its
                    // argument.
                    var windir = Environment.GetEnvironmentVariable("WINDIR");
                    var prc = new System.Diagnostics.Process();
                    prc.StartInfo.FileName = windir + @"\explorer.exe";
                    prc.StartInfo.Arguments = exportFolder;
                    prc.Start();
                }
            } else if (availableStdQuestionnaires.Count == 0 || exportedStdQnrCount == 0) {
                AppMessageBox.Show(LocalizationHelper.Instance.getResString(this,
                    "plannerNoAvailableTemplates",
                    "There aren't any templates for selected activities and their contact reports."), "");
            }
        }

        #endregion print

        #region Planner Owner

        /// <summary>
        /// Finds the combo item whose UserVO has the given Id, ticks the owner box and selects that
        /// item. The box is ticked first because its CheckedChanged handler sets the combo's
        /// SelectedIndex to -1, which would otherwise clear the item chosen here. With no matching
        /// item, nothing changes.
        /// </summary>
        public void SetPlannerOwnerCombo(UserVO pUser) {
            foreach (ValueListItem item in cmbPlannerOwner.Items) {
                if ((item.DataValue as UserVO).Id == pUser.Id) {
                    chkPlannerOwner.Checked = true;
                    cmbPlannerOwner.SelectedItem = item;
                    break;
                }
            }
        }

        private async void cmbPlannerOwner_ValueChanged(object sender, EventArgs e) {
            // A null selection, as left by chkPlannerOwner_CheckedChanged, is ignored, so no
            // schedule is rebuilt for it.
            if (cmbPlannerOwner.SelectedItem == null) return;
            await SetOwner((UserVO) cmbPlannerOwner.SelectedItem.DataValue, setCombo: false);
        }

        /// <summary>
        /// Builds a new ScheduleGUIO for the user and binds it to all planner controls. It then
        /// sets editable or read-only mode and finally reloads the data. For another user's
        /// planner, editing is allowed only if the data owner has the PlannerForOther activity role
        /// and RoleBO confirms data ownership. In that case edits are created as activity update
        /// requests.
        /// </summary>
        private async Task SetOwner(UserVO pUser, bool setCombo) {
            ScheduleGUIO guio = new ScheduleGUIO(pUser, false);

            Schedule = guio;
            bindGUIOtoControls(guio);
            if (pUser.Id != AppSession.Instance.DataOwnerUser.Values.Id) {
                // Yields the first role matching Stener, Activity and PlannerForOther, or null
                // when the data owner has none.
                RoleVO possibleDataOwnerRole = AppSession.Instance.DataOwnerUser.Roles.Any(p =>
                    p.Definition.ApplicationType == ApplicationType.Stener &&
                    p.Definition.SectionType == SectionType.Activity &&
                    p.Definition.ActionType == ActionType.PlannerForOther)
                    ? AppSession.Instance.DataOwnerUser.Roles.First(p =>
                        p.Definition.ApplicationType == ApplicationType.Stener &&
                        p.Definition.SectionType == SectionType.Activity &&
                        p.Definition.ActionType == ActionType.PlannerForOther)
                    : null;

                // The ownership check takes the user selected in the combo, not pUser.
                if (possibleDataOwnerRole != null && RoleBO.IsUserADataOwnerForRole(possibleDataOwnerRole.Definition,
                        (UserVO) cmbPlannerOwner.SelectedItem.DataValue,
                        AppSession.Instance.DataOwnerUser.Values)) {
                    setGUItoReadOnlyMode(false);
                    IsInReadOnlyMode = false;
                    guio.IsReadOnly = false;
                    guio.CreateActivityUpdateRequests = true;
                    // Loads update requests for the whole date range, MinValue to MaxValue, of the
                    // new schedule.
                    guio.ReloadActivityURs(DateTime.MinValue, DateTime.MaxValue);
                    if (setCombo) {
                        // setCombo only matters in this branch; cmbPlannerOwner_ValueChanged
                        // passes false.
                        cmbPlannerOwner.Text = pUser.DisplayName;
                    }
                } else {
                    setGUItoReadOnlyMode(true);
                    IsInReadOnlyMode = true;

                    guio.IsReadOnly = true;
                    guio.CreateActivityUpdateRequests = false;
                }
            } else {
                // The data owner's own planner is always editable, and the week and month
                // overviews are re-enabled.
                IsInReadOnlyMode = false;
                weekOverviewMain.Enabled = true;
                monthOverviewMain.Enabled = true;
                setGUItoReadOnlyMode(false);
            }

            await refreshData();
        }

        private void bindGUIOtoControls(ScheduleGUIO pGUIO) {
            // Work days are set on the schedule before any control receives it.
            RegionEdit(ref pGUIO);
            actlistMain.Schedule = pGUIO;
            dayOverviewMain.Schedule = pGUIO;
            schMonthViewMain.Schedule = pGUIO;
            monthOverviewMain.Schedule = pGUIO;
            weekOverviewMain.Schedule = pGUIO;
            activityToolBar.Schedule = pGUIO;
        }

        /// <summary>
        /// Sets the first day of the week from the calendar service, marks every day as a work day,
        /// then marks the two days before the first day as non-working. Sunday gives Friday and
        /// Saturday off. Monday and SystemDefault give Saturday and Sunday off. Any other first day
        /// takes off the two DayOfWeekEnum values whose numbers are one and two below the
        /// FirstDayOfWeek value.
        /// </summary>
        private void RegionEdit(ref ScheduleGUIO pGUIO) {
            ICalendarService calendarServiceContractClient = ServiceLocator.Locator.Get<ICalendarService>("CalendarService");

            // Parses by name, so the service's result must print as a FirstDayOfWeek member name;
            // any other text makes Enum.Parse throw.
            var dayOfWeek = (FirstDayOfWeek)Enum.Parse(typeof(FirstDayOfWeek), calendarServiceContractClient.FirstWorkingDay().ToString());
            pGUIO.CalendarInfo.FirstDayOfWeek = dayOfWeek;
            // Resetting all days first leaves exactly the two days below marked as non-working.
            foreach (var selectable in pGUIO.CalendarInfo.DaysOfWeek) {
                selectable.IsWorkDay = true;
            }
            //disable weekends
            if (dayOfWeek == FirstDayOfWeek.Sunday) {
                pGUIO.CalendarInfo.DaysOfWeek[DayOfWeekEnum.Saturday].IsWorkDay = false;
                pGUIO.CalendarInfo.DaysOfWeek[DayOfWeekEnum.Friday].IsWorkDay = false;
            } else if (dayOfWeek == FirstDayOfWeek.Monday || dayOfWeek == FirstDayOfWeek.SystemDefault) {
                pGUIO.CalendarInfo.DaysOfWeek[DayOfWeekEnum.Saturday].IsWorkDay = false;
                pGUIO.CalendarInfo.DaysOfWeek[DayOfWeekEnum.Sunday].IsWorkDay = false;
            } else {
                var plus = (int) dayOfWeek;
                pGUIO.CalendarInfo.DaysOfWeek[(DayOfWeekEnum) (plus - 1)].IsWorkDay = false;
                pGUIO.CalendarInfo.DaysOfWeek[(DayOfWeekEnum) (plus - 2)].IsWorkDay = false;
            }
        }

        /// <summary>
        /// true makes the list, toolbars, overviews and month view read-only. The activity toolbar
        /// is disabled rather than switched into a mode.
        /// </summary>
        private void setGUItoReadOnlyMode(bool pEnable) {
            actlistMain.setGUItoReadOnlyMode(pEnable);
            setToolBarToReadOnlyMode(pEnable);
            activityToolBar.Enabled = !pEnable;
            weekOverviewMain.setGUItoReadOnlyMode(pEnable);
            monthOverviewMain.setGUItoReadOnlyMode(pEnable);
            schMonthViewMain.setGUItoReadOnlyMode(pEnable);
        }

        /// <summary>
        /// The combo is usable only while the box is ticked. Unticking returns to the session's
        /// current schedule in editable mode and refreshes. In both cases the combo selection is
        /// cleared, so ticking loads no other planner until a user is picked.
        /// </summary>
        private async void chkPlannerOwner_CheckedChanged(object sender, EventArgs e) {
            cmbPlannerOwner.Enabled = chkPlannerOwner.Checked;
            if (!chkPlannerOwner.Checked) {
                Schedule = (ScheduleGUIO) AppSession.Instance.CurrentSchedule;
                bindGUIOtoControls((ScheduleGUIO) AppSession.Instance.CurrentSchedule);
                IsInReadOnlyMode = false;
                weekOverviewMain.Enabled = true;
                monthOverviewMain.Enabled = true;
                setGUItoReadOnlyMode(false);
                await refreshData();
            }

            cmbPlannerOwner.SelectedIndex = -1;
        }

        public void switchPlannerToDataOwner() {
            // Unticking fires chkPlannerOwner_CheckedChanged, which restores the data owner's own
            // schedule; if the box was already unticked, nothing happens.
            chkPlannerOwner.Checked = false;
        }

        #endregion Planner Owner

        #region Activities tab events

        /// <summary>
        /// Applies the only-target-group filter to the activity list and stores it as "1" or "0" in
        /// the Planner_UseOnlyTG user setting. When actlistMain is null, nothing is filtered or
        /// saved.
        /// </summary>
        private void OnlyFromTG_CheckedChanged(bool isChecked) {
            if (actlistMain != null) {
                actlistMain.FilterOnlyInTG = isChecked;
                // When UserSetting returns true for the key, the stored setting is updated in
                // place.
                if (AppSession.Instance.DataOwnerUser.UserSetting(UserSettingVO.KeyEnum.Planner_UseOnlyTG)) {
                    var tgSetting =
                        AppSession.Instance.DataOwnerUser.GetUserSetting(
                            UserSettingVO.KeyEnum.Planner_UseOnlyTG);
                    tgSetting.Value = isChecked ? "1" : "0";
                    AppSession.Instance.DataOwnerUser.saveUserSetting(tgSetting,
                        AppSession.Instance.DataOwnerUser.Values);
                } else {
                    // Otherwise a new setting owned by the data owner is saved and also added to
                    // the in-memory UserSettings list.
                    var userSetting = new UserSettingVO();
                    userSetting.Value = isChecked ? "1" : "0";
                    userSetting.Key = UserSettingVO.KeyEnum.Planner_UseOnlyTG;
                    userSetting.OwnerId = AppSession.Instance.DataOwnerUser.Values.Id;
                    AppSession.Instance.DataOwnerUser.saveUserSetting(userSetting,
                        AppSession.Instance.DataOwnerUser.Values);
                    AppSession.Instance.DataOwnerUser.Values.UserSettings.Add(userSetting);
                }
            }
        }
        #endregion Activities tab events
    }
}
