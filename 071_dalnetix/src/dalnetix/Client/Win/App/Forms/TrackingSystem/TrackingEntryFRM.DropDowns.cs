/*
 * Builds and keeps up to date the lookup lists that drop down from grid cells, and handles the
 * form's diary actions and shutdown. createDropDown makes a hidden styled list control, and
 * createDropDownDataset gives it a one-table DataSet whose columns copy the names and types of the
 * chosen grid columns. applyDropDownColumnConfig copies the grid's header look onto the list.
 * After the user picks a list row, grdData_AfterCellListCloseUp copies that row into the active
 * grid row and calls updateDropDownDataset for every list in _dropdownDict, which rebuilds each
 * list's table from the current grid rows as a sorted set with no duplicates. The close and review
 * buttons change a diary's status and reload the periods, and the close button also writes an
 * audit record and can send an email.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using oaui = TelsaVio.Client.Win.Base.Services;

namespace dalnetix.Client.Win.App.Forms.TrackingSystem
{
    public partial class TrackingEntryFRM : oaui.AppBaseForm
    {
        #region Dynamic Object Creation
        /// <summary>
        /// Sets up a list control with fixed colors, borders and layout, hidden until the grid
        /// shows it. It is added to ultraTabPageControl1 so the control has a parent on the form.
        /// The name is built from the column key, so the key "CAR" gives "ultraDropDownCAR". The
        /// control has no data source when it is returned.
        /// </summary>
        private Infragistics.Win.UltraWinGrid.UltraDropDown createDropDown(string pColumnKey)
        {
            Infragistics.Win.UltraWinGrid.UltraDropDown dropDown = new Infragistics.Win.UltraWinGrid.UltraDropDown();
            this.ultraTabPageControl1.Controls.Add(dropDown);
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            dropDown.DisplayLayout.Appearance = appearance1;
            dropDown.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            dropDown.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance2.BorderColor = System.Drawing.SystemColors.Window;
            dropDown.DisplayLayout.GroupByBox.Appearance = appearance2;
            appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            dropDown.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
            dropDown.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance4.BackColor2 = System.Drawing.SystemColors.Control;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
            dropDown.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
            dropDown.DisplayLayout.MaxColScrollRegions = 1;
            dropDown.DisplayLayout.MaxRowScrollRegions = 1;
            appearance5.BackColor = System.Drawing.SystemColors.Window;
            appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
            dropDown.DisplayLayout.Override.ActiveCellAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.Highlight;
            appearance6.ForeColor = System.Drawing.SystemColors.HighlightText;
            dropDown.DisplayLayout.Override.ActiveRowAppearance = appearance6;
            dropDown.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            dropDown.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance7.BackColor = System.Drawing.SystemColors.Window;
            dropDown.DisplayLayout.Override.CardAreaAppearance = appearance7;
            appearance8.BorderColor = System.Drawing.Color.Silver;
            appearance8.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            dropDown.DisplayLayout.Override.CellAppearance = appearance8;
            dropDown.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            dropDown.DisplayLayout.Override.CellPadding = 0;
            appearance9.BackColor = System.Drawing.SystemColors.Control;
            appearance9.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance9.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance9.BorderColor = System.Drawing.SystemColors.Window;
            dropDown.DisplayLayout.Override.GroupByRowAppearance = appearance9;
            appearance10.TextHAlignAsString = "Left";
            dropDown.DisplayLayout.Override.HeaderAppearance = appearance10;
            dropDown.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            dropDown.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance11.BackColor = System.Drawing.SystemColors.Window;
            appearance11.BorderColor = System.Drawing.Color.Silver;
            dropDown.DisplayLayout.Override.RowAppearance = appearance11;
            dropDown.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance12.BackColor = System.Drawing.SystemColors.ControlLight;
            dropDown.DisplayLayout.Override.TemplateAddRowAppearance = appearance12;
            dropDown.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            dropDown.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            dropDown.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            dropDown.Location = new System.Drawing.Point(307, 144);
            dropDown.Name = "ultraDropDown" + pColumnKey;
            dropDown.Size = new System.Drawing.Size(424, 80);
            dropDown.TabIndex = 1;
            dropDown.Visible = false;
            return dropDown;
        }

        /// <summary>
        /// Each name must be a column key in band 0 of grdData, because the column's Key and
        /// DataType are read from it. The table is created with no name, so DataTableCollection.Add
        /// names it "Table1" in a new DataSet. updateDropDownDataset later gives that same name
        /// back to the table it rebuilds. The table starts with no rows.
        /// </summary>
        public DataSet createDropDownDataset(List<string> pDropDownColumns)
        {
            DataSet set = new DataSet();
            List<Infragistics.Win.UltraWinGrid.UltraGridColumn> columnList = new List<Infragistics.Win.UltraWinGrid.UltraGridColumn>(pDropDownColumns.Count);
            foreach (var columnName in pDropDownColumns)
            {
                columnList.Add(this.grdData.DisplayLayout.Bands[0].Columns[columnName]);
            }
            DataTable table = set.Tables.Add();
            foreach (var column in columnList)
            {
                table.Columns.Add(column.Key, column.DataType);
            }
            return set;
        }

        /// <summary>
        /// Rebuilds table 0 of the DataSet in place from the grid's current rows, and returns false
        /// without changes if there is no table. changedColumn is only checked: a name the table
        /// lacks gives false, and null skips the check. Because the same DataSet object is changed,
        /// any list bound to it sees the new rows without the ref value being set again.
        /// </summary>
        public bool updateDropDownDataset(ref DataSet dropDownDataSet, string changedColumn, List<string> pTimeColumns)
        {

            if (dropDownDataSet == null || dropDownDataSet.Tables.Count == 0)
            {
                return false;
            }
            if (changedColumn != null && !dropDownDataSet.Tables[0].Columns.Contains(changedColumn))
            {
                return false;
            }

            DataTable sourceTable = dropDownDataSet.Tables[0];
            sourceTable.Clear();

            // The clone has the same columns and no rows. It gets a unique name from a new Guid so
            // that adding it next to the table that is still named "Table1" cannot clash.
            DataTable sortedTable = sourceTable.Clone();
            sortedTable.TableName = Guid.NewGuid().ToString();
            dropDownDataSet.Tables.Add(sortedTable);

            // Get a DataRow[] that contains sorted rows.
            string sortString = "";

            // Joins every column name with commas, so columns A and B give "A,B". Select then
            // sorts by each column in turn.
            foreach (DataColumn dcColumn in sourceTable.Columns)
            {
                if (sortString.Length > 0) sortString += ",";
                sortString += dcColumn.ColumnName;
            }
            var ultraGridRows = this.grdData.DisplayLayout.Rows;
            // Copies each grid row into the table unless every one of the table's columns is
            // DBNull in that row. Columns the table lacks are never read.
            for (int i = 0; i < ultraGridRows.Count; i++)
            {
                var row = ultraGridRows[i];
                bool BlankRow = true;
                foreach (DataColumn dcColumn in sourceTable.Columns)
                {
                    if (row.Cells[dcColumn.ColumnName].Value != System.DBNull.Value)
                    {
                        BlankRow = false;
                        break;
                    }
                }
                if (!BlankRow)
                {
                    var dr = sourceTable.NewRow();
                    foreach (DataColumn dcColumn in sourceTable.Columns)
                    {
                        dr[dcColumn] = row.Cells[dcColumn.ColumnName].Value;
                    }
                    sourceTable.Rows.Add(dr);
                }

            }
            // Rows come out in sorted order, and a row is imported only if no row already in the
            // sorted table matches it. The first of each group of equal rows is the one kept.
            foreach (DataRow row in sourceTable.Select(null, sortString))
            {
                if (!DataTableContainsDataRow(sortedTable, row, pTimeColumns))
                {
                    sortedTable.ImportRow(row);
                }
            }


            // Once the unsorted table is removed, the sorted table takes the name "Table1". This
            // leaves the DataSet with one table again, under the same name it had before.
            dropDownDataSet.Tables.Remove(sourceTable);
            sortedTable.TableName = "Table1";
            return true;
        }

        /// <summary>
        /// Does a linear scan of the rows already kept and returns true at the first row where
        /// every column matches. For most columns the match is object.Equals on the boxed values,
        /// so two DBNull values count as equal.
        /// </summary>
        private bool DataTableContainsDataRow(DataTable sortedTable, DataRow sortedRow, List<String> pTimeColumns)
        {
            bool rowExists = false;
            bool colValueMatch = false;
            bool rowCompleteMatch = false;
            DataColumnCollection colList = sortedTable.Columns;
            for (int i = 0; i < sortedTable.Rows.Count; i++)
            {
                DataRow tableRow = sortedTable.Rows[i];
                rowCompleteMatch = true;
                for (int j = 0; j < colList.Count; j++)
                {
                    DataColumn tableColumn = colList[j];

                    colValueMatch = tableRow[tableColumn.ColumnName].Equals(sortedRow[tableColumn.ColumnName]);
                    if (!colValueMatch)
                    {
                        // In a DateTime column listed in pTimeColumns, only the time of day is
                        // compared. So 08:30 on one day matches 08:30 on any other day, and both
                        // rows collapse into one list entry. If either value is DBNull and the
                        // plain Equals already failed, the column does not match.
                        if (tableColumn.DataType == typeof(DateTime) && pTimeColumns.Contains(tableColumn.ColumnName))
                        {
                            if (tableRow[tableColumn.ColumnName] == System.DBNull.Value || sortedRow[tableColumn.ColumnName] == System.DBNull.Value)
                            {
                                colValueMatch = false;
                            }
                            else
                            {
                                var t1 = (DateTime)tableRow[tableColumn.ColumnName];
                                var t2 = (DateTime)sortedRow[tableColumn.ColumnName];
                                colValueMatch = (t1.TimeOfDay.Equals(t2.TimeOfDay));
                            }
                        }
                    }
                    if (!colValueMatch)
                    {
                        rowCompleteMatch = false;
                    }
                }
                if (rowCompleteMatch)
                {
                    rowExists = true;
                    break;
                }
            }
            return rowExists;
        }

        /// <summary>
        /// Matches each list column to the band 0 grid column with the same key, so every list
        /// column key must also exist in the grid. All columns are resized to fill the list's
        /// width.
        /// </summary>
        void applyDropDownColumnConfig(Infragistics.Win.UltraWinGrid.UltraDropDown dropDown, Infragistics.Win.UltraWinGrid.UltraGrid grid)
        {
            var ddBand = dropDown.DisplayLayout.Bands[0];
            var gridBand = grid.DisplayLayout.Bands[0];

            dropDown.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            foreach (var ddColumn in ddBand.Columns)
            {
                var column = gridBand.Columns[ddColumn.Key];
                // Disabled cells cannot be edited inside the list. Captions, tooltips, header
                // colors, fonts and Style are then copied so the list's headers look like the
                // grid's.
                ddColumn.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
                ddColumn.Header.ToolTipText = column.Header.ToolTipText;
                ddColumn.Header.Caption = column.Header.Caption;
                //Header Appearance
                ddColumn.Header.Appearance.BackColor = column.Header.Appearance.BackColor;
                ddColumn.Header.Appearance.BackColor2 = column.Header.Appearance.BackColor2;
                ddColumn.Header.Appearance.BackGradientStyle = column.Header.Appearance.BackGradientStyle;
                ddColumn.Header.Appearance.ForeColor = column.Header.Appearance.ForeColor;
                ddColumn.Header.Appearance.FontData.Name = column.Header.Appearance.FontData.Name;
                ddColumn.Header.Appearance.FontData.SizeInPoints = column.Header.Appearance.FontData.SizeInPoints;
                ddColumn.Header.Appearance.FontData.Bold = column.Header.Appearance.FontData.Bold;
                ddColumn.Header.Appearance.FontData.Italic = column.Header.Appearance.FontData.Italic;
                ddColumn.Style = column.Style;
            }
        }
        #endregion


        #region event handlers

        private void grdData_CellListSelect(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
        {
            // Sets the cell's list to its dropped-down state each time a list item is selected in
            // a grid cell.
            e.Cell.DroppedDown = true;
        }

        private void grdData_AfterCellListCloseUp(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
        {
            // Only columns with an entry in _dropdownDict are handled. If no list row is selected
            // when the list closes, nothing is changed.
            if (this._dropdownDict.ContainsKey(e.Cell.Column.Key))
            {
                var ddSelectedRow = this._dropdownDict[e.Cell.Column.Key].SelectedRow;
                if (ddSelectedRow == null)
                    return;
                var activeRow = this.grdData.ActiveRow;
                // _usingDropDownDataSet stays true while grid cells are set and the lists are
                // rebuilt, and goes back to false at the end.
                this._usingDropDownDataSet = true;
                // Copies every non-null cell of the chosen list row into the grid column with the
                // same key, so picking one entry can fill several grid cells at once. Each
                // assignment is wrapped on its own, so a value that one column rejects does not
                // stop the rest.
                foreach (var cell in ddSelectedRow.Cells)
                {
                    if (cell.Value != null)
                    {
                        try
                        {
                            activeRow.Cells[cell.Column.Key].Value = cell.Value;
                        }
                        catch (Exception)
                        {
                        }
                    }
                }

                // Every list is rebuilt, not only the one that closed, because the new grid values
                // can add entries to any list. The tracking fields whose value type is Time are
                // passed so that their values are matched by time of day. A list whose DataSource
                // is not a DataSet passes null and is skipped by the false result.
                foreach (var dictEntry in this._dropdownDict)
                {
                    var dataSet = dictEntry.Value.DataSource as DataSet;
                    updateDropDownDataset(ref dataSet, e.Cell.Column.Key, _trackingConfig.getTrackingFieldsByValueType(dalnetix.Core.Values.Tracking.TrackingConfigFieldVO.ValueTypeEnum.Time));
                }
                this._usingDropDownDataSet = false;
            }
        }

        private void GlobalEvents_Instance_OnTrackingDiaryChangedMessageHandler(object sender, welvolor.dalnetix.Client.Win.Base.Services.GlobalEvents.TrackingDiaryChangedEventArgs e)
        {
            // The work is queued on a thread-pool thread, so the event's sender is not held up.
            // From that thread InvokeRequired is true, and the reload is run on the UI thread
            // through Invoke. Any error is shown to the user and not passed back to the sender.
            ThreadPool.QueueUserWorkItem(new WaitCallback(delegate (object t)
            {
                try
                {
                    if (!this.InvokeRequired)
                        this.LoadDataAndRefreshParallel(e);
                    else
                    {
                        this.Invoke(new refreshGridAfterEDChangeDelegate(this.LoadDataAndRefreshParallel), e);
                    }
                }
                catch (Exception ex)
                {
                    oaui.AppSession.showErrorMessage(ex);
                }
            }));
        }
        /// <summary>
        /// Ignores the event arguments and reloads the whole form through loadDataAndRefresh.
        /// </summary>
        private void LoadDataAndRefreshParallel(welvolor.dalnetix.Client.Win.Base.Services.GlobalEvents.TrackingDiaryChangedEventArgs e)
        {
            loadDataAndRefresh();
        }

        /// <summary>
        /// Loads the diary's entries, copies its balances to the next diary, sets its status to
        /// Open and reloads the periods. There is no confirmation and no error handling here.
        /// </summary>
        private void cmdReviewDiary_Click(object sender, EventArgs e)
        {
            var diaryBO = new dalnetix.Core.Objects.Tracking.TrackingDiaryBO(this.SelectedDiary);
            diaryBO.loadEntries(true);
            diaryBO.copyBalancesToNextDiary(_trackingConfig, CurrentUserVO, true, false);
            diaryBO.updateStatus(dalnetix.Core.Values.Tracking.TrackingDiaryVO.DiaryStatus.Open, CurrentUserVO, oaui.AppSession.Instance.IsImpersonating);
            loadPeriods();
        }

        /// <summary>
        /// Closes the diary after the user confirms it in a Yes/No dialog. Any answer other than
        /// Yes returns before loadPeriods, so the form is not reloaded. After a Yes, the steps run
        /// in this order: load entries, copy balances, set status Completed, write the audit
        /// record, then send the optional email. An error at any step is shown to the user and
        /// loadPeriods still runs.
        /// </summary>
        private async void cmdCloseDiary_Click(object sender, EventArgs e)
        {
            var diaryBO = new dalnetix.Core.Objects.Tracking.TrackingDiaryBO(this.SelectedDiary);
            try
            {
                if (!welvolor.dalnetix.Client.Win.Base.Forms.Dialogs.AppMessageBox.Show(
                                string.Format(LocalizeKey("valmsgCompletionConfirm", "Do you really want to close diary for {0}? After closing the diary, it cannot be opened."), diaryBO.Values.Period.Title),
                                LocalizeKey("valCaptionConfirmComplete", "Confirm complete"),
                                MessageBoxButtons.YesNo,
                                MessageBoxIcon.Warning).Equals(DialogResult.Yes))
                    return;
                diaryBO.loadEntries(true);
                diaryBO.copyBalancesToNextDiary(_trackingConfig, CurrentUserVO, true, false);
                diaryBO.updateStatus(dalnetix.Core.Values.Tracking.TrackingDiaryVO.DiaryStatus.Completed, CurrentUserVO, oaui.AppSession.Instance.IsImpersonating);

                // The audit items record the period title, car caption, driver user name and diary
                // id, under the fixed keys shown.
                var audit = new welvolor.dalnetix.Core.Values.AuditVO
                {
                    Application = welvolor.dalnetix.Core.Values.ApplicationType.WinClient,
                    Section = welvolor.dalnetix.Core.Values.SectionType.TrackingDiary,
                    Action = welvolor.dalnetix.Core.Values.ActionType.NsrInserted,
                    Date = DateTime.Now,
                    Status = welvolor.dalnetix.Core.Values.AuditStatusType.Completed,
                    User = CurrentUserVO,
                    Items = new Dictionary<string, string>
                    {
                        { "TRACKINGDIARY_PERIOD_TITLE", diaryBO.Values.Period.Title },
                        { "TRACKINGDIARY_CAR", diaryBO.Values.Car.Caption },
                        { "TRACKINGDIARY_USER", SelectedCarAndDriver.User.UserName },
                        { "TRACKINGDIARY_ID", ((TelsaVio.Core.Values.BaseVO)diaryBO.Values).Id.ToString() }
                    }
                };
                await new welvolor.dalnetix.Core.Objects.AuditBO(audit).SaveAsync(true, CurrentUserVO);

                // The email is sent only when the tracking module setting
                // SendEmailAfterManualClose is on. The template name and the extra recipient lists
                // come from the same module setting.
                if (oaui.AppSession.Instance.GetModuleSetting<dalnetix.Core.Values.Tracking.TrackingDiaryModuleSetting>().SendEmailAfterManualClose)
                {
                    var driver = new TelsaVio.Core.Objects.UserBO(SelectedCarAndDriver.User).findAMForUser();
                    var amBO = new TelsaVio.Core.Objects.UserBO();
                    // In test mode the address found for the user is not used, and the test list
                    // of extra addresses is used in its place. Outside test mode the address found
                    // for the user comes first and the normal extra list follows.
                    var moveToAM = oaui.AppSession.Instance.IsTest
                        ? ""
                        : (amBO.find(driver) && amBO != null ? amBO.Values.Email : "");
                    var moveToUserTest = oaui.AppSession.Instance.IsTest
                        ? oaui.AppSession.Instance.GetModuleSetting<dalnetix.Core.Values.Tracking.TrackingDiaryModuleSetting>().SendEmailAfterManualClose_AdditionalEmails_Test
                        : oaui.AppSession.Instance.GetModuleSetting<dalnetix.Core.Values.Tracking.TrackingDiaryModuleSetting>().SendEmailAfterManualClose_AdditionalEmails;
                    // Joins the two parts with a comma only when both are non-empty, so address X
                    // and list "Y,Z" give "X,Y,Z". An empty list leaves the first part unchanged.
                    // That result is passed as one argument to SendEmail, and the driver's own
                    // email is passed in the list argument.
                    moveToAM += (!string.IsNullOrEmpty(moveToUserTest) ? ((string.IsNullOrEmpty(moveToAM) ? "" : ",") + moveToUserTest) : "");
                    await welvolor.dalnetix.Client.Win.Base.Services.EmailSender.SendEmail(oaui.AppSession.Instance.GetModuleSetting<dalnetix.Core.Values.Tracking.TrackingDiaryModuleSetting>().SendEmailAfterManualClose_TemplateName,
                        new
                        {
                            Diary = diaryBO.Values.Period,
                            User = SelectedCarAndDriver.User,
                            Car = SelectedCarAndDriver.Car
                        },
                        "noreply@mail.example",
                        moveToAM,
                        new List<string>
                        {
                         SelectedCarAndDriver.User.Email
                        });
                }
            }
            catch (Exception ex)
            {
                oaui.AppSession.showErrorMessage(ex);
            }

            loadPeriods();
        }

        private void TrackingEntryFRM_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Stops the timer and releases it, then unhooks the handlers this form added. The
            // GlobalEvents.Instance events are the key ones: the global events object would
            // otherwise keep a reference to the closed form and keep calling its handlers.
            timer.Tick -= timer_Tick;
            timer.Dispose();
            this.ultraCalcManager1.FormulaCircularityError -= this.calcManager_FormulaCircularityError;
            this.ultraCalcManager1.FormulaCalculationError -= this.calcManager_FormulaCalculationError;
            this.ultraCalcManager1.FormulaReferenceError -= this.calcManager_FormulaReferenceError;
            this.ultraCalcManager1.FormulaSyntaxError -= this.calcManager_FormulaSyntaxError;
            this.cboCar.ValueChanged -= this.cboCar_ValueChanged;
            this.cboPeriod.ValueChanged -= this.cboPeriod_ValueChanged;
            welvolor.dalnetix.Client.Win.Base.Services.GlobalEvents.Instance.OnTrackingDiaryChangedMessageHandler -= this.GlobalEvents_Instance_OnTrackingDiaryChangedMessageHandler;
            welvolor.dalnetix.Client.Win.Base.Services.GlobalEvents.Instance.DiaryReopened -= Instance_DiaryReopened;
        }

        #endregion


        private void grdData_AfterRowActivate(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Puts a planner navigation entry at the top of each list for a field with the
        /// NavigationByPlanner attribute. The entry is for the date in the active row's TRACK_DATE
        /// cell. It returns early if that cell is missing, cannot be parsed as a date, or the
        /// schedule has no navigation for the date.
        /// </summary>
        private void generatePlannerNaviagationToCombos()
        {
            var activeRow = this.grdData.ActiveRow;
            if (!activeRow.Cells.Exists("TRACK_DATE"))
                return;
            DateTime date = DateTime.MinValue;
            if (!DateTime.TryParse(activeRow.Cells["TRACK_DATE"].Value.ToString(), out date))
                return;
            var navigation = ((TelsaVio.Client.Win.App.Objects.ScheduleGUIO)(oaui.AppSession.Instance.CurrentSchedule)).getNavigationByActivities(date);
            if (navigation == string.Empty) return;
            foreach (var col in _trackingConfig.getAttributedFields(dalnetix.Core.Values.Tracking.TrackingConfigFieldVO.AttributesEnum.NavigationByPlanner))
            {
                if (_dropdownDict.ContainsKey(col.Key))
                {
                    var dataSource = _dropdownDict[col.Key].DataSource as System.Data.DataSet;
                    if (dataSource != null && dataSource.Tables.Count > 0)
                    {
                        // Deletes only the first earlier row tagged "PlannerAdded", so each list
                        // holds at most one planner entry when this runs each time.
                        foreach(Infragistics.Win.UltraWinGrid.UltraGridRow row in _dropdownDict[col.Key].Rows)
                        {
                            if (row.Tag != null && row.Tag.ToString() == "PlannerAdded")
                            {
                                ((System.Data.DataRowView)row.ListObject).Row.Delete();
                                break;
                            }
                        }

                        // The new row has only the navigation column set, and every other column
                        // stays at its default. Its index in the table is used to find the
                        // matching list row, which is then tagged "PlannerAdded" so the next call
                        // can delete it, and moved to position 0.
                        var dataRow = dataSource.Tables[0].NewRow();
                        foreach (System.Data.DataColumn dataColumn in dataSource.Tables[0].Columns)
                        {
                            if (dataColumn.ColumnName == col.Key)
                            {
                                dataRow[dataColumn] = navigation;
                            }
                        }
                        dataSource.Tables[0].Rows.Add(dataRow);
                        _dropdownDict[col.Key].Rows[dataSource.Tables[0].Rows.IndexOf(dataRow)].Tag = "PlannerAdded";
                        _dropdownDict[col.Key].Rows.Move(_dropdownDict[col.Key].Rows[dataSource.Tables[0].Rows.IndexOf(dataRow)],0);

                    }
                }
            }

        }
        #region present styling of grid rows related to active row selection

        private void grdData_AfterSelectChange(object sender, Infragistics.Win.UltraWinGrid.AfterSelectChangeEventArgs e)
        {
            enableToolsInTbarDefaults();
        }

        /// <summary>
        /// Acts only when the "any rows selected" state differs from the cached _toolbarIsVisible.
        /// When it differs, the cache is updated and every tool on the tbarDefaults toolbar is
        /// enabled if at least one row is selected and disabled if none is.
        /// </summary>
        private void enableToolsInTbarDefaults()
        {
            if (this._toolbarIsVisible != this.grdData.Selected.Rows.Count > 0)
            {
                this._toolbarIsVisible = this.grdData.Selected.Rows.Count > 0;
                foreach (var tool in tbmData.Toolbars["tbarDefaults"].Tools)
                {
                    tool.SharedProps.Enabled = this.grdData.Selected.Rows.Count > 0;
                }
            }
        }
        #endregion
    }
}
