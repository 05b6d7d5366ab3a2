/*
 * Implements the planner form's toolbar actions, the loading of its owner list and several
 * scheduler commands. One click handler maps each tool key to a private action, and the print
 * action fills the selected Word template for each chosen activity with placeholder values and
 * tables taken from configured SQL queries. A change of filter or grid configuration is passed to
 * the activity list, the activity state grid is refreshed, and a new search runs if the event asks
 * for one. The assignable users are built off the click path, and the owner combo is then filled
 * from the result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using Dalnetix.Common.Service.Contract.Dto;
using System.Windows.Forms;
using Dalnetix.Common.Domain;
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.App.Controls.Activity;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using PlannerModuleSetting = welvolor.dalnetix.Core.Values.ModuleSettings.PlannerModuleSetting;
using welvolor.dalnetix.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;

namespace TelsaVio.Client.Win.App.Forms.Activity
{
    public partial class PlannerFRM : AppBaseForm, IObjectSelector
    {
        #region Toolbars
        private void tbmMain_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            // Column configuration tools are left to their own handling and return before the try
            // block.
            if (e.Tool.Key.StartsWith("tbColumnConfig"))
                return;
            try
            {
                // Each tool key is compared exactly, so a key that matches no branch does nothing.
                if (e.Tool.Key.Equals("tbMain_NewVisit"))
                {
                    addNewVisit();
                }
                else if (e.Tool.Key.Equals("tbMain_Edit"))
                {
                    showActivityDetail();
                }
                else if (e.Tool.Key.Equals("tbMain_NewMultiVisit"))
                {
                    addMultipleActivities();
                }
                else if (e.Tool.Key.Equals("tbMain_NewMultiDay"))
                {
                    addMultiDayActivity();
                }
                else if (e.Tool.Key.Equals("tbMain_NewMultiDoubleVisit"))
                {
                    addMultiDoubleVisit();
                }
                else if (e.Tool.Key.Equals("tbMain_ContactReport"))
                {
                    // When the Activity States tab is selected and its active row has a
                    // cActivityId cell, that row's activity is loaded. Otherwise the schedule
                    // opens its default contact report.
                    if (tabsMain.SelectedTab != null && tabsMain.SelectedTab.Key == "tabActivityStates" &&
                        grdActivityStates.ActiveRow != null && grdActivityStates.ActiveRow.Cells.Exists("cActivityId"))
                    {
                        // contact report for activity state in grid
                        var activity = new ActivityBO((Guid)grdActivityStates.ActiveRow.Cells["cActivityId"].Value);
                        activity.ensureLoaded();
                        // A loaded activity may have no state, so one is worked out from its
                        // values before the report is shown.
                        if (activity.Values.State == null)
                        {
                            activity.Values.State = ActivityStateBO.GetStateForActivity(activity.Values);
                        }
                        _schedule.ShowContactReport(activity.Values);
                    }
                    else
                    {
                        _schedule.ShowContactReport();

                    }

                }                
                else if (e.Tool.Key.Equals("tbMain_PersonDetail"))
                {
                    showPersonDetail();
                }
                else if (e.Tool.Key.Equals("tbMain_InstDetail"))
                {
                    showInstitutionDetail();
                }
                else if (e.Tool.Key.Equals("tbMain_Export"))
                {
                    exportToExcel();
                }
                else if (e.Tool.Key.Equals("tbMain_ExportSingleSheet"))
                {
                    exportToExcelSingleSheet();
                }
                else if (e.Tool.Key.Equals("tbMain_Refresh"))
                {
                    reloadVisibleDays();
                }
                else if (e.Tool.Key.Equals("tbMain_CloseDay"))
                {
                    closeDay();
                }
                else if (e.Tool.Key.Equals("tbMain_Print"))
                {
                    printToTemplates();
                }
                else if (e.Tool.Key.Equals("tbMain_PrintActivity"))
                {
                    printActivity();
                }
                else if (e.Tool.Key.Equals("tbSettings_OnlyTG"))
                {
                    // The setting is flipped first, and the change handler then gets the new
                    // value.
                    OnlyFromTG = !OnlyFromTG;
                    OnlyFromTG_CheckedChanged(OnlyFromTG);
                }
                else if (e.Tool.Key.Equals("tbMain_OutlookExport"))
                {
                    ExportToOutlook();
                }
                else if (e.Tool.Key.Equals("tbData_TMDetail"))
                {
                    ShowTMDetail();
                }
            }
            catch (Exception ex)
            {
                // Any exception from an action is shown as an error message and is not rethrown,
                // so the toolbar keeps working.
                AppSession.showErrorMessage(ex);
            }
        }

        private void printActivity()
        {
            PrintTemplateVO template = null;
            // The template comes from the item selected in the print template combo, read from the
            // item's DataValue.
            if (((ComboBoxTool) tbmMain.Tools["tbMain_cmbPrintTemplate"]).SelectedItem != null)
            {
                template =
                    ((ValueListItem) ((ComboBoxTool) tbmMain.Tools["tbMain_cmbPrintTemplate"]).SelectedItem).DataValue as
                        PrintTemplateVO;
            }

            // Printing needs both a template and at least one selected activity. If either is
            // missing, nothing happens.
            if (template == null || actlistMain.SelectedActivities == null || actlistMain.SelectedActivities.Count == 0)
            {
                return;
            }

            
            

            PrintTemplateSettingDto settings = AppSession.Instance.GetModuleSettingDto<PrintTemplateSettingDto>();

            List<PrintTemplateSettingDto.DatabaseQuery> queriesForPlannerActivity =
                new List<PrintTemplateSettingDto.DatabaseQuery>();
            List<PrintTemplateSettingDto.DatabaseQuery> queriesForActivity = new List<PrintTemplateSettingDto.DatabaseQuery>();

            if (settings.TemplatesToQueryAssignment.ContainsKey("PlannerActivity"))
            {
                // An assignment with no TemplateId applies to every template, and one with a
                // TemplateId applies only to the selected template. Scalar queries give
                // placeholder values, and Dataset queries give whole tables. Example: an entry
                // with a null TemplateId and a Scalar return type goes into the first list for any
                // template.
                queriesForPlannerActivity =
                    settings.TemplatesToQueryAssignment["PlannerActivity"].Where(i => !i.TemplateId.HasValue || i.TemplateId == template.Id).Select(i => i.DatabaseQuery).Where(i => i.DatabaseQueryReturnValue == PrintTemplateSettingDto.DatabaseQueryReturnValue.Scalar).ToList();
                queriesForActivity =
                    settings.TemplatesToQueryAssignment["PlannerActivity"].Where(i => !i.TemplateId.HasValue || i.TemplateId == template.Id).Select(i => i.DatabaseQuery).Where(i => i.DatabaseQueryReturnValue == PrintTemplateSettingDto.DatabaseQueryReturnValue.Dataset).ToList();
            }
            


            int exportedCnt = 0;
            string exportedFileName = null;
            // When the system info holds no export folder, the fixed drive root is used instead.
            var exportFolder = AppSession.Instance.SystemInfo.Values.ExportFolder ?? "D:\\";
            foreach (var selectedActivity in actlistMain.SelectedActivities)
            {
                try
                {

                    // The placeholders are read from the template data on each pass, and only
                    // these are kept further down.
                    var usedPlaceholders = AppSession.Instance.ExportService.GetPlaceholdersFromTemplate(template.Data);

                    var replaceDictionary = selectedActivity.BuildDictionaryForReplacements();
                    Dictionary<string, Tuple<Type, object>> parameters = new Dictionary<string, Tuple<Type, object>>();
                    // The activity id is given in two forms: a typed tuple for the scalar query
                    // runner and a plain object for the table runner.
                    Tuple<Type, object> activityIdParameter = new Tuple<Type, object>(typeof(Guid), selectedActivity.Values.Id);
                    parameters.Add("@ActivityId", activityIdParameter);
                    Dictionary<string, object> dataTableParameters = new Dictionary<string, object>()
                    {
                        {"@ActivityId", selectedActivity.Values.Id}
                    };

                    foreach (PrintTemplateSettingDto.DatabaseQuery q in queriesForPlannerActivity)
                    {
                        // ToDictionary throws if one query returns the same placeholder twice. The
                        // Add below also throws if the key already came from the activity or from
                        // an earlier query. The catch then reports the error and skips this
                        // activity.
                        var addToDictionary = AppSession.Instance.SQLRunnerDao.ToList<PlaceholderValue>(q.Sql, parameters).ToDictionary(v => v.Placeholder, v => v.FormatedValue());
                        foreach (var kvPair in addToDictionary)
                        {
                            replaceDictionary.Add(kvPair.Key, kvPair.Value);
                        }
                    }

                    // Filtering happens before the dataset tables are added. Example: if the
                    // template uses only A, a scalar value for B is dropped, but every table is
                    // still added under its query key.
                    replaceDictionary = replaceDictionary.Where(x => usedPlaceholders.Contains(x.Key)).ToDictionary(x => x.Key, x => x.Value);

                    foreach (PrintTemplateSettingDto.DatabaseQuery q in queriesForActivity)
                    {
                        var dataTable = AppSession.Instance.SQLRunnerDao.ExecuteDataTable(q.Sql, dataTableParameters);
                        // The table takes the query key as its name, and the same key is used for
                        // its dictionary entry.
                        dataTable.TableName = q.Key;
                        replaceDictionary.Add(q.Key, dataTable);
                    }


                    // A null or empty file name counts as not exported.
                    exportedFileName = WordUtil.Print(false, false, replaceDictionary, template, null, exportFolder, null, null, true,
                        selectedActivity.Values.ReferencedObject.Id);
                    if (!string.IsNullOrEmpty(exportedFileName))
                    {
                        exportedCnt++;
                    }
                }
                catch (Exception e)
                {
                    // An error for one activity is shown, and the loop goes on with the next one.
                    AppSession.showErrorMessage(e);
                }
            }

            // exportedFileName holds only the last pass's result. With one selected activity, the
            // file opens directly. With several, the prompt shows the success count: for example,
            // three selected and two exported shows 2.
            if (actlistMain.SelectedActivities.Count == 1 && !string.IsNullOrEmpty(exportedFileName))
            {
                ShellHelper.OpenFile(exportedFileName);
            }
            else if(exportedCnt >= 1)
            {
                var res = AppMessageBox.Show(string.Format(LocalizationHelper.Instance.getResString(this, "plannerActivitiesExportingToFolder",
                                        "All {0} activities had been exported to the folder. Do you want to open the export folder?"), exportedCnt), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (res == DialogResult.Yes)
                {
                    // The export folder is read again with the same fallback before it is opened.
                    exportFolder = AppSession.Instance.SystemInfo.Values.ExportFolder ?? "D:\\";
                    ShellHelper.OpenFile(exportFolder);
                }
            }
        }
        #endregion

        #region State Handling
        #region Filter/Config-Logic

        /// <summary>
        /// Configuration for filters and grids has changed.
        /// Initialize model and run new search (if requested).
        /// </summary>
        private async void SelectedConfigChanged(object sender, SelectedConfigChangedEventArgs e)
        {
            // The new config is set before the grid refresh and the search, so both use it. If
            // RunSearch is false, only the model and grid are updated.
            actlistMain.CurrentConfig = e.SelectedConfig;
            RefreshActivityStateGrid(null);
            if (!e.RunSearch)
                return;
            await actlistMain.RefreshData();
        }
        #endregion

        #region Vassals Handling
        private void LoadVassalUsersAsync()
        {
            // The first lambda builds and returns the item array, and the second lambda receives
            // that array.
            AsyncHelper.RunAsync(() =>
                                 {
                                     // Only the user's roles for the Windows client, common
                                     // section and assign-to-data-owner action decide which data
                                     // owners can be assigned.
                                     var assignableDataOwners = DataOwnersBO.ListDataOwnerUsersForRole(AppSession.Instance.DataOwnerUser.Roles.Where(p =>
                                             p.Definition.ApplicationType == ApplicationType.WinClient &&
                                             p.Definition.SectionType == SectionType.Common &&
                                             p.Definition.ActionType == ActionType.AssignToDataOwner).ToList(),
                                                     AppSession.Instance.DataOwnerUser.Values);

                                     // This query is deferred and runs at ToArray. A user counts
                                     // as current when ValidFrom is before today and ValidTo is
                                     // either DateTime.MaxValue, used as no end, or after today.
                                     // Current users are sorted by last name.
                                     var items =
                                         assignableDataOwners
                                         .Where(usr => usr.ValidFrom < DateTime.Today &&
                                                    (usr.ValidTo == DateTime.MaxValue || usr.ValidTo > DateTime.Today))
                                         .Select(usr => new { usr, item = new ValueListItem(usr, usr.DisplayName) })
                                         .OrderBy(a => a.usr.Person.LastName)
                                         .Select(a => a.item);


                                     var settings = AppSession.Instance.GetModuleSetting<PlannerModuleSetting>();
                                     if (!settings.HideDeactivatedUsersInPlannerVassals)
                                     {
                                         // Unless the setting hides them, users outside their
                                         // validity range are appended after the current users.
                                         // Each is shown as "~" plus the ValidTo short date plus
                                         // the display name, sorted by latest end date and then
                                         // last name. Union drops any item equal to one already
                                         // listed.
                                         items = items.Union(
                                                     assignableDataOwners
                                                     .Where(usr => usr.ValidFrom > DateTime.Today ||
                                                                usr.ValidTo < DateTime.Today)
                                                     .Select(usr => new
                                                                    {
                                                                        usr,
                                                                        name = string.Format("~{0} {1}", usr.ValidTo.ToShortDateString(), usr.DisplayName)
                                                                     })
                                                     .Select(a => new { a, item = new ValueListItem(a.usr, a.name) }).OrderByDescending(aut => aut.a.usr.ValidTo).ThenBy(aut => aut.a.usr.Person.LastName).Select(a => a.item));
                                     }

                                     if (_onlySubReps)
                                     {
                                         // With _onlySubReps set, the list above is discarded and
                                         // replaced by the subordinates valid today, sorted by
                                         // last name.
                                         items = TelsaVio.Core.Objects.UserBO.listSubordinatesInHistory(AppSession.Instance.DataOwnerUser.Values,DateTime.Today, DateTime.Today)
                                                                    .Select(x => new ValueListItem(x, x.DisplayName))
                                                                    .OrderBy(x => ((UserVO)x.DataValue).Person.LastName);
                                     }


                                     return items.ToArray();
                                 }, items =>
                                    {
                                        // The combo is cleared before the items are added, so a
                                        // reload does not add the same users twice.
                                        cmbPlannerOwner.Items.Clear();
                                        cmbPlannerOwner.Items.AddRange(items);
                                    });
        }


        #endregion
        #endregion

        #region Scheduler handling
        private void addNewVisit()
        {
            try
            {
                // Errors here are shown in place, so they do not reach the toolbar handler's
                // catch.
                _schedule.createNewVisit();
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        private void showActivityDetail()
        {
            try
            {
                // This uses the same tab and row test as the contact report. An activity from the
                // state grid opens the dialog meant for activities the user does not own.
                if (tabsMain.SelectedTab != null && tabsMain.SelectedTab.Key == "tabActivityStates" && grdActivityStates.ActiveRow != null && grdActivityStates.ActiveRow.Cells.Exists("cActivityId"))
                {
                    var activity = new ActivityBO((Guid)grdActivityStates.ActiveRow.Cells["cActivityId"].Value);
                    activity.ensureLoaded();
                    if (activity.Values.State == null)
                    {
                        activity.Values.State = ActivityStateBO.GetStateForActivity(activity.Values);
                    }
                    _schedule.displayGeneralActivityDialogForNotOwningActivity(activity.Values);
                }
                else
                {
                    // If the schedule has no active activity, nothing is opened.
                    if (_schedule.ActiveActivity == null)
                        return;
                    _schedule.displayGeneralActivityDialog(_schedule.ActiveActivity);
                }


            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        private void addMultiDoubleVisit()
        {
            try
            {
                // The busy indicator covers the multi double visit dialog.
                GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.ShowBusy);

                // The visible days are reloaded only when AddMultipleDoubleVisit reports true, so
                // a cancelled or failed add does not reload.
                if (_schedule.AddMultipleDoubleVisit(_schedule.SelectedScheduleDay))
                {
                    GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.ShowBusy);

                    reloadVisibleDays();
                }
                GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.HideBusy);

            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }
        #endregion
    }

}
