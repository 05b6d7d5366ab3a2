/*
 * Drives the tracking-diary grid: it auto-fills selected rows from a car profile default, saves
 * each edited cell into the diary's entry and value objects, and reshapes loaded DataTable columns
 * to typed columns. Edits flow from a grid cell through convertTrackingValueToString into
 * TrackingDiaryBO saves, then, for expense-related fields, into a restarted timer and a background
 * expense-diary update. The flag _changingCellValue is shared by every handler that writes a cell,
 * so grdData_AfterCellUpdate ignores writes made by code. The flag _dontLoadPeriod couples the
 * period and car combos, and _nonCalculatedValueHasChanged controls when CALC-only edits are
 * saved. Rows for non-working days and holidays are grayed when shown and skipped during
 * auto-fill.
 */
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.Core.ServiceLocator;
using dalnetix.Core.Objects.Tracking;
using dalnetix.Core.Values.Tracking;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Client.Win.App.Objects;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using Infragistics.Win.CalcEngine;
using Infragistics.Win.UltraWinCalcManager;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;


namespace dalnetix.Client.Win.App.Forms.TrackingSystem
{
    public partial class TrackingEntryFRM : AppBaseForm
    {
        #region Special methods
        /// <summary>
        /// Fills the field's column in every selected row with the car's profile default. The user
        /// is asked once about overwriting, and only if some selected cell already has a non-empty
        /// value. Rows can be cut off by the optional rule that limits filling to closed days. A
        /// single summary message reports how many cells changed.
        /// </summary>
        private void fillWithDefaultValues(TrackingConfigFieldVO field)
        {
            int intUpdatedCount = 0;
            bool overwrite = false;
            bool shouldOverWrite = false;

            // The loop variable is a row despite its name; the scan stops at the first selected
            // row whose cell is neither null nor "".
            foreach (UltraGridRow cell in grdData.Selected.Rows)
            {
                if (cell.Cells[field.Key].Value != null && cell.Cells[field.Key].Value.ToString() != "")
                {
                    overwrite = true;
                    break;
                }
            }

            // Answering No, or no conflict at all, leaves shouldOverWrite false, so later only
            // values that are still null get filled.
            if (overwrite && AppMessageBox.Show(LocalizeKey("TD_AutoFillOverwrite", "There are already some values in cells you want to fill. Would you like to overwrite those values?"), LocalizeKey("TD_AutoFillOverwriteHead", "Overwrite values?"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                shouldOverWrite = true;
            }

            string defNumValue = "";
            // The car's own profile value wins over the profile item's DefaultValue; if both are
            // empty or the lookup returns null, defNumValue stays "".
            var defNumValueObj = UserProfileValueBO.GetValueForTargetAndItemKey(
                    field.DefaultProfileKey,
                    UserProfileGroupTypeVO.GroupTypeEnum.Car,
                    SelectedCarAndDriver.Car.Id,
                    null,
                    null);

            if (defNumValueObj != null && defNumValueObj.Value != "")
            {
                defNumValue = defNumValueObj.Value;
            }
            else if (defNumValueObj != null && defNumValueObj.UPItem != null && defNumValueObj.UPItem.DefaultValue != "")
            {
                defNumValue = defNumValueObj.UPItem.DefaultValue;
            }

            bool restrictForOpenDays = false;
            DateTime firstOpenDay = DateTime.MinValue;

            // Same precedence as above; only the exact string "1" turns the restriction on, and
            // any other non-empty value turns it off.
            var openDaysRestrictionValueObj = UserProfileValueBO.GetValueForTargetAndItemKey(
                    "DEFAULT_ROUTE_ONLY_CLOSED_DAYS",
                    UserProfileGroupTypeVO.GroupTypeEnum.Car,
                    SelectedCarAndDriver.Car.Id,
                    null,
                    null);

            if (openDaysRestrictionValueObj != null && openDaysRestrictionValueObj.Value != "")
            {
                restrictForOpenDays = openDaysRestrictionValueObj.Value == "1";
            }
            else if (openDaysRestrictionValueObj != null && openDaysRestrictionValueObj.UPItem != null && openDaysRestrictionValueObj.UPItem.DefaultValue != "")
            {
                restrictForOpenDays = openDaysRestrictionValueObj.UPItem.DefaultValue == "1";
            }

            if (restrictForOpenDays)
            {
                //GET FIRST OPEN DAY FROM SCHEDULE
                try
                {
                    // The cutoff is the day before the first open day. For example, if the first
                    // open day is day 10, the cutoff is day 9, and an entry dated day 10 or later
                    // ends the fill. Any exception here, including a failed cast or a missing open
                    // day, turns the restriction off instead of failing.
                    firstOpenDay = (AppSession.Instance.CurrentSchedule as ScheduleGUIO).GetFirstOpen().Values.Date.AddDays(-1);
                }        
                catch (Exception ex)
                {
                    //THIS MEANS SCHEDULE IS NOT AVAILABLE, OR NOT LOADED PROPERLY OR THERE IS NO OPEN DATA IN CURRENT SCHEDULE/DIARY
                    //NO NEED TO ANNOY USER WITH A MESSAGE BUT NOT GOING TO ALLOW THIS
                    restrictForOpenDays = false;
                }
            }

            foreach (UltraGridRow gridRow in grdData.Selected.Rows)
            {
                // The ID_3052 cell is cast directly to Guid as the entry key, so that column must
                // be present and hold a Guid.
                Guid entryKey = (Guid)gridRow.Cells["ID_3052"].Value;
                var currentDiary = SelectedDiary;
                var trackEntryVO = TrackingDiaryBO.getTrackingEntryVO(currentDiary, entryKey);
                var trackValueVO = TrackingDiaryBO.getTrackingValueVO(currentDiary, trackEntryVO, field.Key);

                if (trackEntryVO != null && trackValueVO != null && (trackValueVO.Value == null || shouldOverWrite))
                {
                    // This is return, not continue: the first row past the cutoff leaves the
                    // method, so the remaining selected rows are not visited and no summary
                    // message is shown.
                    if (restrictForOpenDays && trackEntryVO.Date > firstOpenDay)
                    {
                        //OPT.62910 - ROUTES SHOULD NOT BE SUBSTITUTED AFTER FIRST OPEN DAY
                        return;
                    }

                    string idToUse = defNumValue;

                    // A DBNull day-of-week leaves the whole method. A day the calendar service
                    // reports as non-working skips only this row. Parse or lookup failures are
                    // swallowed, and the row is then filled as usual.
                    if (gridRow.Cells.Exists("TRACK_DAYOFWEEK"))
                    {
                        UltraGridCell dayOfWeekCell = gridRow.Cells["TRACK_DAYOFWEEK"];
                        try
                        {
                            if (dayOfWeekCell.Value.Equals(DBNull.Value))
                                return;

                            int dayIndex = int.Parse(dayOfWeekCell.Value.ToString());
                            var svc = Locator.Get<ICalendarService>("CalendarService");
                            if (!svc.IsWorkingDay((DayOfWeek)dayIndex))
                                continue;
                        }
                        catch (Exception ex)
                        {

                        }
                    }

                    // Same pattern for holidays: DBNull ends the method, "True" skips the row, and
                    // a value bool.Parse rejects is ignored so the row is still filled.
                    if (gridRow.Cells.Exists("TRACK_DAYISHOLIDAY"))
                    {
                        UltraGridCell isHolidayCell = gridRow.Cells["TRACK_DAYISHOLIDAY"];
                        if (isHolidayCell.Value.Equals(DBNull.Value))
                            return;

                        try
                        {
                            if (bool.Parse(isHolidayCell.Value.ToString()))
                                continue;
                        }
                        catch (Exception ex)
                        {

                        }
                    }

                    // idToUse is a string, so for Time it is re-parsed into HH:mm when possible;
                    // other types pass through unchanged, and an empty default stays "".
                    string strToUse = convertTrackingValueToString(idToUse, field.ValueType);

                    // For navigation sort-key fields, the profile id wraps the schedule's activity
                    // navigation on both sides. With id "A", separator "-" and activities "B", the
                    // result is "A-B-A". With no id the activities are used alone, and with
                    // neither the row is skipped.
                    if (field.IsAttributed(TrackingConfigFieldVO.AttributesEnum.NavigationSortKey))
                    {
                        string activityNavStr = (AppSession.Instance.CurrentSchedule as ScheduleGUIO).getNavigationByActivities(trackEntryVO.Date, restrictForOpenDays);
                        if (idToUse == "" && activityNavStr == "")
                        {
                            continue;
                        }
                        else if (idToUse != "")
                        {
                            strToUse = idToUse + AppSession.Instance.GetModuleSetting<TrackingDiaryModuleSetting>().NavigationFormatForTrackingDiarySeparator + activityNavStr + AppSession.Instance.GetModuleSetting<TrackingDiaryModuleSetting>().NavigationFormatForTrackingDiarySeparator + idToUse;
                        }
                        else
                        {
                            strToUse = activityNavStr;
                        }
                    }

                    // Only a non-empty value that differs from the stored one is written. A new
                    // entry is saved before its value so the value is stored after the entry it
                    // belongs to.
                    if (strToUse != trackValueVO.Value && strToUse != "")
                    {
                        trackValueVO.Value = strToUse;

                        if (trackEntryVO.IsNew)
                        {
                            TrackingDiaryBO.saveTrackingEntryVO(trackEntryVO, AppSession.Instance.CurrentUser.Values);
                        }

                        TrackingDiaryBO.saveTrackingValueVO(trackValueVO, AppSession.Instance.CurrentUser.Values);

                        // The flag is raised around the grid write so grdData_AfterCellUpdate
                        // returns at once and does not save the same value a second time.
                        _changingCellValue = true;
                        gridRow.Cells[field.Key].Value = strToUse;
                        _changingCellValue = false;
                        intUpdatedCount++;
                    }
                }
            }

            if (intUpdatedCount > 0)
            {
                AppMessageBox.Show(string.Format(LocalizeKey("TD_AutoFillInfo", "{0} cells have been changed using autofill."), intUpdatedCount),
                    LocalizeKey("TD_AutoFillInfoHead", "Cells changed"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);

            }
            else
            {
                AppMessageBox.Show(LocalizeKey("TD_AutoFillInfoNoChange", "No cell have been changed. Check your profile settings."),
                    LocalizeKey("TD_AutoFillInfoNoChangeHead", "Cells haven't been changed"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);

            }
        }
        #endregion

        /// <summary>
        /// Commits the active row's pending edit to the grid's data before the reload, so the typed
        /// value goes through the normal update path instead of being discarded by
        /// loadDataAndRefresh.
        /// </summary>
        private void ToolClickRefresh()
        {
            if (grdData.ActiveRow != null)
            {
                grdData.ActiveRow.Update();
            }

            loadDataAndRefresh();
        }

        #region Events
        /// <summary>
        /// Saves a user edit into the diary. It exits early for non-data rows, writes made by code,
        /// columns without a field tag, and CALC fields that do not keep their value. Editing is
        /// allowed with the edit role, or for one's own car while the diary is Open, or for a
        /// supervisor while it is ApprovedAsWaiting.
        /// </summary>
        private void grdData_AfterCellUpdate(object sender, CellEventArgs e)
        {
            //if cell is not save-able return
            if (!e.Cell.Row.IsDataRow || _changingCellValue)
                return;

            string fieldKey = e.Cell.Column.Key;
            var field = e.Cell.Column.Tag as TrackingConfigFieldVO;
            if (field == null)
                return;
            if (field.TrackingFieldType == TrackingConfigFieldVO.TrackingFieldTypeEnum.CALC && !field.SaveCalcValue)
                return;

            //if user doesn't have permissions to change return
            Guid entryKey = (Guid)e.Cell.Row.Cells["ID_3052"].Value;
            var currentDiary = SelectedDiary;
            if (!IsInRoleTrackingSystemEdit)
            {
                if (!(EditingOwnCar && currentDiary.Status == TrackingDiaryVO.DiaryStatus.Open))
                {
                    if (!(IsInRoleTrackingSystemSupervisor && currentDiary.Status == TrackingDiaryVO.DiaryStatus.ApprovedAsWaiting))
                    {
                        return;
                    }
                }
            }
            var trackEntryVO = TrackingDiaryBO.getTrackingEntryVO(currentDiary, entryKey);
            var trackValueVO = TrackingDiaryBO.getTrackingValueVO(currentDiary, trackEntryVO, fieldKey);

            if (trackEntryVO != null && trackValueVO != null)
            {
                // A Time cell keeps only the time typed by the user, placed on the entry's own
                // date. For example, 08:30 entered on an entry for day D becomes D 08:30:00. The
                // flag stops the nested AfterCellUpdate that this write raises.
                if (field.ValueType == TrackingConfigFieldVO.ValueTypeEnum.Time)
                {
                    if (e.Cell.Value != DBNull.Value)
                    {
                        var dateTime = (DateTime)e.Cell.Value;
                        var entryDateTime = currentDiary.EntryDictionary[entryKey].Date;
                        _changingCellValue = true;
                        e.Cell.Value = new DateTime(entryDateTime.Year, entryDateTime.Month, entryDateTime.Day, dateTime.Hour, dateTime.Minute, dateTime.Second);
                        _changingCellValue = false;
                    }
                }
                // Conversion happens after the date fix-up, so Time values are stored as HH:mm
                // strings.
                string strToUse = convertTrackingValueToString(e.Cell.Value, field.ValueType);

                //if value is not changed return
                if (strToUse == trackValueVO.Value)
                    return;

                trackValueVO.Value = strToUse;

                // Any non-CALC edit sets the flag, and this code never clears it. While it is
                // still false, a CALC-only change is saved only when the selected car's user is
                // the data-owner user.
                if (field.TrackingFieldType != TrackingConfigFieldVO.TrackingFieldTypeEnum.CALC)
                    _nonCalculatedValueHasChanged = true;

                if (!_nonCalculatedValueHasChanged)
                {
                    if (!SelectedCarAndDriver.User.Id.Equals(AppSession.Instance.DataOwnerUser.Values.Id))
                    {
                        return;
                    }
                }

                //ostale vrijednosti u redu snimamo
                if (trackEntryVO.IsNew)
                {
                    TrackingDiaryBO.saveTrackingEntryVO(trackEntryVO, AppSession.Instance.CurrentUser.Values);
                }

                TrackingDiaryBO.saveTrackingValueVO(trackValueVO, AppSession.Instance.CurrentUser.Values);

                // Wheat marks cells whose value has been saved in this session.
                e.Cell.Appearance.BackColor = System.Drawing.Color.Wheat;

                //update all dropdowns for those tasks which are confirmed to make it faster next time
                if (!_usingDropDownDataSet)
                {
                    // Each dropdown's DataSet is passed by reference together with the edited
                    // field key and all Time fields. A dropdown bound to anything other than a
                    // DataSet is passed as null.
                    foreach (KeyValuePair<string, UltraDropDown> item in _dropdownDict)
                    {
                        DataSet valueList = null;
                        if (item.Value.DataSource is DataSet)
                            valueList = (DataSet)item.Value.DataSource;

                        updateDropDownDataset(ref valueList, fieldKey, _trackingConfig.getTrackingFieldsByValueType(TrackingConfigFieldVO.ValueTypeEnum.Time));
                    }
                }

                // Editing a field that feeds the km calculation pushes the balances into the next
                // diary through copyBalancesToNextDiary.
                if (_trackingConfig.getKmCalculatingFields().Any(x => x.Key == field.Key))
                {
                    new TrackingDiaryBO(currentDiary).copyBalancesToNextDiary(_trackingConfig, AppSession.Instance.DataOwnerUser.Values, true, false);
                }

                // Recomputed CALC cells in the same row may hold new values that never passed
                // through this handler. Those that are new, non-null and set to keep their value
                // are saved here and marked like edited cells.
                foreach (UltraGridCell cell in e.Cell.Row.Cells)
                {
                    var cellColumnField = cell.Column.Tag as TrackingConfigFieldVO;
                    if (cellColumnField != null)
                    {
                        var cellColumnTrackValueVO = TrackingDiaryBO.getTrackingValueVO(currentDiary, trackEntryVO, cell.Column.Key);

                        //ako je ovo process promjena bez spremanja, ali podatak i dalje treba spremiti
                        if (cellColumnTrackValueVO != null && cellColumnTrackValueVO.IsNew && cellColumnTrackValueVO.Value != null && cellColumnField.TrackingFieldType == TrackingConfigFieldVO.TrackingFieldTypeEnum.CALC && cellColumnField.SaveCalcValue)
                        {
                            TrackingDiaryBO.saveTrackingValueVO(cellColumnTrackValueVO, AppSession.Instance.CurrentUser.Values);
                            cell.Appearance.BackColor = System.Drawing.Color.Wheat;
                        }
                    }
                }

                // Only these expense-related keys schedule an expense-diary update; every other
                // field skips it.
                switch (fieldKey)
                {
                    case "TF_PRIVATEKM":
                    case "TF_BREAKFAST":
                    case "TF_STRAVENKA":
                    case "TF_BUSINESSKM":
                    case "TF_WHFROM":
                    case "TF_DINNER":
                    case "TF_WHTO":
                    case "CALC_TRAVELEXPENSES":
                    case "TF_LUNCH":
                    case "TF_PRACDOBA":
                        UpdateExpenseDiary();

                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Stopping and then starting resets the countdown, so a burst of edits yields one tick
        /// after the last edit instead of one per edit.
        /// </summary>
        private void UpdateExpenseDiary()
        {
            timer.Stop();
            timer.Start();
        }

        /// <summary>
        /// Runs on a thread-pool task, and the lock keeps overlapping updates from running
        /// together. ExpenseDiaryContentChanged is raised once per diary returned by UpdateDiary,
        /// on the task's thread rather than the UI thread.
        /// </summary>
        private void UpdateExpenseDiaryInternal()
        {
            Task.Factory.StartNew(() =>
            {
                lock (updateExpenseDiaryLock)
                {
                    var trackingDiaryModuleSetting = AppSession.Instance.GetModuleSetting<ExpenseDiaryModuleSetting>();
                    foreach (var diaryBO in TrackingDiaryBO.UpdateDiary(SelectedCarAndDriver, 
                        AppSession.Instance.IsImpersonating, 
                        trackingDiaryModuleSetting.CopyValuesFromTrackingDiarySetting,
                        _trackingConfig,
                        AppSession.Instance.SystemInfo.Values.ED_DefaultPaymentType,
                        CurrentUserVO, 
                        SelectedDiary.Period.DateStart, 
                        SelectedDiary.Period.DateEnd, 
                        SelectedDiary, 
                        SelectedPeriod))
                    {
                        GlobalEvents.OnExpenseDiaryContentChanged(this, new ExpenseDiaryEventArgs(diaryBO.Values));
                    }
                }
            });
        }
        #endregion

        #region Form events
        #region CalcManager

        /// <summary>
        /// All four calc-manager error handlers do the same thing: they wrap the engine's display
        /// text in an ApplicationException and show it with the event args.
        /// </summary>
        private void calcManager_FormulaReferenceError(object sender, FormulaCalculationErrorEventArgs e)
        {
            AppSession.showErrorMessage(new ApplicationException(e.ErrorDisplayText), e);
        }

        private void calcManager_FormulaCalculationError(object sender, FormulaCalculationErrorEventArgs e)
        {
            AppSession.showErrorMessage(new ApplicationException(e.ErrorDisplayText), e);
        }

        private void calcManager_FormulaCircularityError(object sender, FormulaCircularityErrorEventArgs e)
        {
            AppSession.showErrorMessage(new ApplicationException(e.ErrorDisplayText), e);
        }

        private void calcManager_FormulaSyntaxError(object sender, FormulaSyntaxErrorEventArgs e)
        {
            AppSession.showErrorMessage(new ApplicationException(e.ErrorDisplayText), e);
        }

        #endregion CalcManager

        #region BottomPanel
        /// <summary>
        /// Produces "Title (start - end)" with short dates in the current culture; a null period
        /// yields "".
        /// </summary>
        private string GetCurrentPeriodText(TrackingPeriodVO pSelectedPeriod)
        {
            if (pSelectedPeriod == null)
                return "";

            return string.Format("{0} ({1} - {2})", pSelectedPeriod.Title, pSelectedPeriod.DateStart.ToShortDateString(),
                pSelectedPeriod.DateEnd.ToShortDateString());
        }

        /// <summary>
        /// Looks up the key "TrackingPeriodStatus" followed by the status name, for example
        /// TrackingPeriodStatusOpen, and falls back to the bare status name.
        /// </summary>
        private string GetCurrentPeriodStatusText(TrackingDiaryVO pSelectedPeriod)
        {
            if (pSelectedPeriod == null)
                return "";

            return LocalizeKey(string.Format("TrackingPeriodStatus{0}", pSelectedPeriod.Status), pSelectedPeriod.Status.ToString());
        }

        /// <summary>
        /// The flag is raised while loadCars runs, so any cboCar_ValueChanged raised by reloading
        /// the car list skips its refresh, and refreshData then runs once.
        /// </summary>
        private void cboPeriod_ValueChanged(object sender, EventArgs e)
        {
            if (!_dontLoadPeriod)
            {
                _dontLoadPeriod = true;
                loadCars();
                _dontLoadPeriod = false;
                refreshData();
            }
        }

        private void cboCar_ValueChanged(object sender, EventArgs e)
        {
            if (!_dontLoadPeriod)
            {
                refreshData();
            }
        }

        #endregion

        #region Upper part of the form
        #region grdData

        /// <summary>
        /// Grays rows for non-working days and holidays, using the same checks as auto-fill. A
        /// DBNull day-of-week returns before the holiday check, and parse or service failures leave
        /// the row uncolored.
        /// </summary>
        private void grdData_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            if (e.Row.Cells.Exists("TRACK_DAYOFWEEK"))
            {
                UltraGridCell dayOfWeekCell = e.Row.Cells["TRACK_DAYOFWEEK"];
                try
                {
                    if (dayOfWeekCell.Value.Equals(DBNull.Value))
                        return;

                    int dayIndex = int.Parse(dayOfWeekCell.Value.ToString());
                    var svc = Locator.Get<ICalendarService>("CalendarService");
                    if (!svc.IsWorkingDay((DayOfWeek)dayIndex))
                        e.Row.Appearance.BackColor = System.Drawing.Color.LightGray;
                }
                catch (Exception ex)
                {

                }
            }

            if (e.Row.Cells.Exists("TRACK_DAYISHOLIDAY"))
            {
                UltraGridCell isHolidayCell = e.Row.Cells["TRACK_DAYISHOLIDAY"];
                if (isHolidayCell.Value.Equals(DBNull.Value))
                    return;

                try
                {
                    if (bool.Parse(isHolidayCell.Value.ToString()))
                        e.Row.Appearance.BackColor = System.Drawing.Color.LightGray;
                }
                catch (Exception ex)
                {

                }
            }
        }

        #endregion
        #endregion //Upper part of the form
        #endregion //Form events
        #region Public methods

        /// <summary>
        /// Method will transform DataTable into UltraWinGrid-grokable DataTable - not the sql/sp one
        /// Method will try to convert column types to the ones specified in the XML mainly because SQL will generate the most generalized types
        /// ex. System.Decimal for everything which requires calculation and for descriptions, IDs etc, but only if it's able to resolve type
        /// </summary>
        /// <param name="dt">This param will contain the DataTable when method exits</param>
        /// <returns>true is all the columns were successfully converted to the type, otherwise false</returns>
        public static bool ChangeColumnTypes(DataTable dt, TrackingConfigBO trackingConfig)
        {
            bool success = true;
            // The loop runs backwards because each conversion appends a new column at the end and
            // removes the old one. Going backwards never revisits the appended columns and never
            // skips a column that has shifted down into the current index.
            for (int i = dt.Columns.Count - 1; i >= 0; i--)
            {
                DataColumn dataColumn = dt.Columns[i];
                TrackingConfigFieldVO field = trackingConfig.getFieldByKey(dataColumn.ColumnName);
                // CALC fields and columns with no matching field keep their SQL types.
                if (field != null && field.TrackingFieldType != TrackingConfigFieldVO.TrackingFieldTypeEnum.CALC)
                {
                    bool tmpSuccess = true;
                    switch (field.ValueType)
                    {
                        // The mapping is WholeNumber to int, Double to decimal, DecimalNumber to
                        // double, Date and Time to DateTime, Bool to bool, and List to string.
                        case TrackingConfigFieldVO.ValueTypeEnum.WholeNumber:
                            tmpSuccess = changeColumnType(dataColumn, typeof(int));
                            break;
                        case TrackingConfigFieldVO.ValueTypeEnum.Double:
                            tmpSuccess = changeColumnType(dataColumn, typeof(decimal));
                            break;
                        case TrackingConfigFieldVO.ValueTypeEnum.Date:
                            tmpSuccess = changeColumnType(dataColumn, typeof(DateTime));
                            break;
                        case TrackingConfigFieldVO.ValueTypeEnum.DecimalNumber:
                            tmpSuccess = changeColumnType(dataColumn, typeof(double));
                            break;
                        case TrackingConfigFieldVO.ValueTypeEnum.Time:
                            tmpSuccess = changeColumnType(dataColumn, typeof(DateTime));
                            break;
                        case TrackingConfigFieldVO.ValueTypeEnum.Bool:
                            tmpSuccess = changeColumnType(dataColumn, typeof(bool));
                            break;
                        case TrackingConfigFieldVO.ValueTypeEnum.List:
                            tmpSuccess = changeColumnType(dataColumn, typeof(string));
                            break;
                        default:
                            break;
                    }
                    if (!tmpSuccess)
                        success = false;
                }
            }
            return success;
        }

        private static bool changeColumnType(DataColumn dc, Type type)
        {
            //rename the original column
            string origName = dc.ColumnName;
            // The old column is renamed first so that the typed replacement can take the original
            // name; the replacement is added last, so the converted column moves to the end of the
            // table.
            dc.ColumnName = "DELETED_" + origName;
            
            DataColumn newColumn = dc.Table.Columns.Add(origName, type);

            bool success = true;
            foreach (DataRow dr1 in dc.Table.Rows)
            {
                try
                {
                    // For DateTime targets, dots become colons, so "08.30" is read as "08:30".
                    if (type.Equals(typeof(DateTime)) && dr1[dc].ToString().Contains('.'))
                        dr1[dc] = dr1[dc].ToString().Replace('.', ':');

                    // Strings aimed at double or decimal are parsed with the invariant culture, so
                    // "1.5" becomes 1.5; everything else goes through Convert.ChangeType with the
                    // invariant culture.
                    if (dr1[dc] == DBNull.Value)
                        dr1[newColumn] = DBNull.Value;
                    else if (dr1[dc] is string && type.Equals(typeof(double)))
                        dr1[newColumn] = double.Parse((string)dr1[dc], NumberStyles.Float, CultureInfo.InvariantCulture);
                    else if (dr1[dc] is string && type.Equals(typeof(decimal)))
                        dr1[newColumn] = decimal.Parse((string)dr1[dc], NumberStyles.Float, CultureInfo.InvariantCulture);
                    else
                        dr1[newColumn] = Convert.ChangeType(dr1[dc], type, CultureInfo.InvariantCulture);
                }
                catch
                {
                    try
                    {
                        // The fallback retries with the current culture. If that fails too, the
                        // cell becomes DBNull and the method reports false, but the remaining rows
                        // are still converted.
                        dr1[newColumn] = Convert.ChangeType(dr1[dc], type);
                    }
                    catch
                    {
                        success = false;
                        dr1[newColumn] = DBNull.Value;
                    }
                }
            }

            dc.Table.Columns.Remove(dc);

            return success;
        }

        #endregion

        /// <summary>
        /// Statistics are rebuilt only when the Statistics tab becomes active, not on every data
        /// change.
        /// </summary>
        private void ultraTabControl1_ActiveTabChanged(object sender, ActiveTabChangedEventArgs e)
        {
            if (ultraTabControl1.ActiveTab.Key == "Statistics")
            {
                refreshStatistics();
            }
        }

        /// <summary>
        /// updateTRACKValuesInConfig runs first so that the main-group fields handed to the control
        /// carry current values.
        /// </summary>
        private void refreshStatistics()
        {
            updateTRACKValuesInConfig();
            trackingStatisticsControlsCTRL1.Fields = _trackingConfig.getFieldsByGroup(TrackingConfigFieldVO.GroupEnum.main);
            trackingStatisticsControlsCTRL1.RefreshData();
        }

        /// <summary>
        /// Enter opens edit mode on the active cell. If a cell is already being edited, Enter moves
        /// to the same column in the next row and edits there. On the last row it tries to append a
        /// row and leaves edit mode if that fails.
        /// </summary>
        private void grdData_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r' && grdData.ActiveCell != null)
            {
                if (!grdData.ActiveCell.IsInEditMode)
                {
                    grdData.PerformAction(Infragistics.Win.UltraWinGrid.UltraGridAction.EnterEditMode);
                    e.Handled = true;
                    return;
                }

                if (grdData.ActiveRow.HasNextSibling())
                {
                    UltraGridRow row = grdData.ActiveRow.GetSibling(Infragistics.Win.UltraWinGrid.SiblingRow.Next);

                    grdData.ActiveCell = row.Cells[grdData.ActiveCell.Column.Key];
                    
                    grdData.PerformAction(Infragistics.Win.UltraWinGrid.UltraGridAction.EnterEditMode);

                    e.Handled = true;
                    return;
                }

                if (!grdData.PerformAction(Infragistics.Win.UltraWinGrid.UltraGridAction.AppendRow))
                {
                    grdData.PerformAction(Infragistics.Win.UltraWinGrid.UltraGridAction.ExitEditMode);
                }
            }
        }

        /// <summary>
        /// When an HH:mm mask is committed with the minutes left blank, such as "08:__", the value
        /// is rewritten to "08:00". Cancelling the error then stops the grid's own error handling
        /// for that case.
        /// </summary>
        private void grdData_Error(object sender, ErrorEventArgs e)
        {
            if (e.ErrorType == Infragistics.Win.UltraWinGrid.ErrorType.Data
                && e.DataErrorInfo.Source == Infragistics.Win.UltraWinGrid.DataErrorSource.CellUpdate
                && e.DataErrorInfo.Cell.Column.DataType == typeof(DateTime)
                && e.DataErrorInfo.Cell.Column.Format == "HH:mm"
                && e.DataErrorInfo.InvalidValue != null
                && e.DataErrorInfo.InvalidValue.ToString().EndsWith(":__"))
            {
                e.DataErrorInfo.Cell.Value = e.DataErrorInfo.InvalidValue.ToString().Replace(":__", ":00");
                e.Cancel = true;
                return;
            }
        }

        #region HELPERS

        /// <summary>
        /// Normalises a cell value to the stored string form; null and DBNull both give null.
        /// </summary>
        private string convertTrackingValueToString(object pTrackingValue, TrackingConfigFieldVO.ValueTypeEnum pValueType)
        {
            if (pTrackingValue == null || pTrackingValue == DBNull.Value)
            {
                return null;
            }

            string strValue = pTrackingValue.ToString();
            switch (pValueType)
            {
                // A DateTime is formatted as invariant HH:mm. Any other value is parsed with the
                // current culture and formatted the same way, and if it cannot be parsed the raw
                // text is kept.
                case TrackingConfigFieldVO.ValueTypeEnum.Time:
                    if (pTrackingValue is DateTime)
                    {
                        strValue = ((DateTime)pTrackingValue).ToString("HH:mm", CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        DateTime dt;
                        if (DateTime.TryParse(pTrackingValue.ToString(), out dt))
                        {
                            strValue = dt.ToString("HH:mm", CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            strValue = pTrackingValue.ToString();
                        }
                    }
                    break;

                case TrackingConfigFieldVO.ValueTypeEnum.Date:
                    // Dates are stored as yyyy-MM-dd; non-DateTime input keeps its ToString text.
                    strValue = pTrackingValue is DateTime ? ((DateTime)pTrackingValue).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : strValue;
                    break;

                case TrackingConfigFieldVO.ValueTypeEnum.DecimalNumber:
                    // Numbers are written with the invariant culture, so 3.5 is stored as "3.5"
                    // whatever the UI culture. DecimalNumber expects a double and Double expects a
                    // decimal, matching the column types set in ChangeColumnTypes.
                    strValue = pTrackingValue is double ? ((double)pTrackingValue).ToString(CultureInfo.InvariantCulture) : strValue;
                    break;

                case TrackingConfigFieldVO.ValueTypeEnum.Double:
                    strValue = pTrackingValue is decimal ? ((decimal)pTrackingValue).ToString(CultureInfo.InvariantCulture) : strValue;
                    break;
            }
            return strValue;
        }

        /// <summary>
        /// Only Time fields get an export format (HH:mm); every other type returns "".
        /// </summary>
        private string getExportNumberFormatForField(TrackingConfigFieldVO.ValueTypeEnum pValueType)
        {
            string result = "";
            if (pValueType == TrackingConfigFieldVO.ValueTypeEnum.Time)
                result = "HH:mm";
            return result;
        }

        #endregion



    }
}
