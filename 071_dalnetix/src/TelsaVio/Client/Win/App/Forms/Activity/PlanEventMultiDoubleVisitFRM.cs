/*
 * Runs a dialog where each grid row pairs a rep with a number of visits and, unless the
 * MultiDoubleVisitHideGeoUnits setting is on, one region per visit. Generate turns the rows into a
 * flat list of PlanEventMultiDoubleVisitData, exposed by RepDistrictList. The constructor builds a
 * one-table data set with one placeholder row and region columns cRegion1 to cRegionN, where N is
 * the MultiDoubleVisitMaxActivities setting. Only after the caller sets DataOwnerUser and
 * ScheduleDay and calls RefreshData do the rep and count drop-downs get their value lists. Grid
 * events then keep three kinds of state in step: each cell's Tag holds the index of the picked
 * list item, _countShowsColumns decides how many region columns show, and each row hides its own
 * cells past its visit count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win;
using welvolor.Common.Utils;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using TelsaVio.Client.Win.App.Objects;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

namespace TelsaVio.Client.Win.App.Forms.Activity
{
    public partial class PlanEventMultiDoubleVisitFRM : AppBaseForm
    {
        private ScheduleDayBO _dayBO = new ScheduleDayBO();
        /// <summary>
        /// Bound to the grid; its table has cRep at cell index 0, cVisitCount at 1 and
        /// cRegion1..cRegionN at 2..N+1, and several loops depend on that order.
        /// </summary>
        private DataSet _multiDoubleVisitDS = new DataSet("MultiDoubleVisit");
        /// <summary>
        /// Holds 1..N, where N is the maximum visit count; InitializeComponents rebuilds it from
        /// the module setting, so the ten values here are replaced before any column is made.
        /// </summary>
        private int[] _countVisits = new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
        /// <summary>
        /// Largest cVisitCount over all rows, never below 1; ShowRegionColumns shows this many
        /// region columns for the whole band.
        /// </summary>
        private int _countShowsColumns = 1;
        /// <summary>
        /// Receives dialog completions through selectQnr_DialogCompleted, which keeps only those
        /// whose token matches its own.
        /// </summary>
        private GuiRequestor.DialogListener _selectQnrDL = new GuiRequestor.DialogListener();
        /// <summary>
        /// UserVO reps loaded by RefreshData for the data owner; null until then, which leaves the
        /// rep drop-down empty.
        /// </summary>
        private ArrayList _reps;

        /// <summary>
        /// Column-level list for cRep (value UserVO, text DisplayName); _countVL below lists the
        /// counts from _countVisits.
        /// </summary>
        private ValueList _repsVL;
        private ValueList _countVL;
        //
        // we use one grid for all reps, so we have to activate/deactivate (EDO) this valuelist
        // on the actual rep
        private ValueList _regionsVL;
        /// <summary>
        /// Filled only by BuildRepDistricList when Generate is clicked, so it is meaningful only
        /// after the dialog closes with OK.
        /// </summary>
        private List<ScheduleGUIO.PlanEventMultiDoubleVisitData> _repDistrictList = new List<ScheduleGUIO.PlanEventMultiDoubleVisitData>();
        private ScheduleDayVO _scheduleDay;
        private UserBO _dataOwnerUser;
        /// <summary>
        /// DataOwnerUser is of UserVO type if only 1 user is allowed
        /// to be selected in a dialog list
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UserBO DataOwnerUser
        {
            get { return _dataOwnerUser; }
            set { _dataOwnerUser = value; }
        }

        /// <summary>
        /// Only checked for null in RefreshData; without it the grid gets no value lists.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ScheduleDayVO ScheduleDay
        {
            get { return _scheduleDay; }
            set { _scheduleDay = value; }
        }

        public List<ScheduleGUIO.PlanEventMultiDoubleVisitData> RepDistrictList
        {
            get { return _repDistrictList; }
        }

        /// <summary>
        /// The designer layout must exist before InitializeComponents, which replaces the grid's
        /// data source and adds the first row.
        /// </summary>
        public PlanEventMultiDoubleVisitFRM()
        {
            InitializeComponent();
            InitializeComponents();
            // delegate to receive callbacks
            _selectQnrDL.EventHandler = selectQnr_DialogCompleted;
        }

        /// <summary>
        /// Completions for other listeners are ignored by token; a matching one stores the called
        /// form's parameters and result and then unsubscribes, so it is handled once.
        /// </summary>
        private void selectQnr_DialogCompleted(object sender, GuiRequestor.DialogCompletedEventArgs e)
        {
            try
            {
                if (!e.Token.Equals(_selectQnrDL.Token)) return;
                _selectQnrDL.Parameters = e.Parameters;
                // captures the DialogResult of the called-form
                _selectQnrDL.DialogResult = e.DialogResult;

                GuiRequestor.Instance.OnDialogCompletedMessageHandler -= _selectQnrDL.EventHandler;
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Fires when an item is picked from a drop-down cell; the grid's data may not yet hold the
        /// new value, so the picked item is read from the value list.
        /// </summary>
        private void ultraGridDoubleVisit_CellListSelect(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
        {
            // The Tag keeps the picked item's index; checkCurrentRow treats a non-null cRep Tag as
            // a chosen rep, and BuildRepDistricList turns Tags back into list values.
            e.Cell.Tag = e.Cell.ValueListResolved.SelectedItemIndex;

            // Picking a rep reloads that row's region lists from the rep's geo units and clears
            // any regions chosen before.
            if (e.Cell.Column.Key.Equals("cRep"))
            {
                UserVO user = (UserVO)e.Cell.ValueListResolved.GetValue(e.Cell.ValueListResolved.SelectedItemIndex);
                initializeCellRegion(user, e.Cell.Row.Index);
                // Only the edited row matches, so this shows or hides region cells for that row
                // alone.
                foreach (Infragistics.Win.UltraWinGrid.UltraGridRow gridRow in ultraGridDoubleVisit.DisplayLayout.Rows)
                {
                    if (gridRow.Index == e.Cell.Row.Index)
                    {
                        ShowRegionColumns((int)gridRow.Cells["cVisitCount"].Value, e.Cell.Row.Index);
                    }
                }
            }
            else if (e.Cell.Column.Key.Equals("cVisitCount"))
            {
                int count = (int)e.Cell.ValueListResolved.GetValue(e.Cell.ValueListResolved.SelectedItemIndex);
                // The maximum is rebuilt using the newly picked count for the edited row. Example:
                // rows with counts 3 and 2, row 0 changed to 1: reset to 1, row 0 gives 1, row 1
                // gives 2, so two region columns stay shown.
                if (count != _countShowsColumns)
                {
                    _countShowsColumns = 1;
                    foreach (Infragistics.Win.UltraWinGrid.UltraGridRow gridRow in ultraGridDoubleVisit.DisplayLayout.Rows)
                    {
                        if (gridRow.Index != e.Cell.Row.Index)
                        {
                            if ((int)gridRow.Cells["cVisitCount"].Value > _countShowsColumns)
                            {
                                _countShowsColumns = (int)gridRow.Cells["cVisitCount"].Value;
                            }
                        }
                        else
                        {
                            if (_countShowsColumns < count) _countShowsColumns = count;
                        }
                    }
                }
                ShowRegionColumns(count, e.Cell.Row.Index);
            }
            else if (e.Cell.Column.Key.Equals("cRegion1"))
            {
                var cellTag = ultraGridDoubleVisit.DisplayLayout.Rows[e.Cell.Row.Index].Cells["cRegion1"].ValueList.SelectedItemIndex;

                int count = (int)ultraGridDoubleVisit.DisplayLayout.Rows[e.Cell.Row.Index].Cells["cVisitCount"].Value;
                ShowRegionColumns(count, e.Cell.Row.Index);
                // Once the first region is set, every later empty region cell of the row takes the
                // same region, so one choice can cover all visits.
                PreselectFirstRegion(e.Cell.Row.Index);
            }
            // Only the edited row is checked, so Generate reflects the last row touched, not the
            // whole grid.
            btnGenerate.Enabled = checkCurrentRow(e.Cell.Row.Index);
        }

        /// <summary>
        /// On Enter, leaves edit mode in the rep, count and non-final region cells; on the row's
        /// last region it may also append a new row.
        /// </summary>
        private void ultraGridDoubleVisit_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                if (e.KeyChar == '\r' && ultraGridDoubleVisit.ActiveRow != null
                    && ultraGridDoubleVisit.ActiveCell != null)
                {
                    int maxCount = (int)ultraGridDoubleVisit.DisplayLayout.Rows[ultraGridDoubleVisit.ActiveCell.Row.Index].Cells["cVisitCount"].Value;
                    if (ultraGridDoubleVisit.ActiveCell.Column.Key.Equals("cRep"))
                    {
                        ultraGridDoubleVisit.PerformAction(Infragistics.Win.UltraWinGrid.UltraGridAction.ExitEditMode);
                        return;
                    }
                    else if (ultraGridDoubleVisit.ActiveCell.Column.Key.Equals("cVisitCount"))
                    {
                        foreach (Infragistics.Win.UltraWinGrid.UltraGridRow gridRow in ultraGridDoubleVisit.DisplayLayout.Rows)
                        {
                            if (gridRow.Index == ultraGridDoubleVisit.ActiveCell.Row.Index)
                            {
                                ShowRegionColumns((int)gridRow.Cells["cVisitCount"].Value, ultraGridDoubleVisit.ActiveCell.Row.Index);
                            }
                        }
                        ultraGridDoubleVisit.PerformAction(Infragistics.Win.UltraWinGrid.UltraGridAction.ExitEditMode);
                        return;
                    }
                    else
                    {
                        // Cells.Count - 2 is the number of region columns, so this covers cRegion1
                        // up to the one before the last; any region below the row's count ends
                        // editing. Example: count 3, Enter in cRegion2 exits edit mode because 3 >
                        // 2.
                        for (int i = 1; i < ultraGridDoubleVisit.Rows[0].Cells.Count - 2; i++)
                        {
                            if (ultraGridDoubleVisit.ActiveCell.Column.Key.Equals("cRegion" + i.ToString()) && maxCount > i)
                            {
                                ultraGridDoubleVisit.PerformAction(Infragistics.Win.UltraWinGrid.UltraGridAction.ExitEditMode);
                                return;
                            }
                        }

                        // Enter on the row's final region of the last row adds a new blank row,
                        // but only if the current row passes checkCurrentRow.
                        if (ultraGridDoubleVisit.ActiveCell.Column.Key.Equals("cRegion" + maxCount.ToString())
                             &&
                            ultraGridDoubleVisit.ActiveCell.Row.Index == ultraGridDoubleVisit.Rows.Count - 1
                            && checkCurrentRow(ultraGridDoubleVisit.ActiveCell.Row.Index))
                        {
                            addNewMultiDoubleVisitRow();
                        }

                        if (ultraGridDoubleVisit.ActiveCell.Column.Key.Equals("cRegion" + maxCount.ToString()) && checkCurrentRow(ultraGridDoubleVisit.ActiveCell.Row.Index))
                        {
                            ultraGridDoubleVisit.PerformAction(Infragistics.Win.UltraWinGrid.UltraGridAction.ExitEditMode);
                        }
                    }
                }
                // Runs for every key, not only Enter, so Generate follows the active row as the
                // user types.
                btnGenerate.Enabled = checkCurrentRow(ultraGridDoubleVisit.ActiveCell.Row.Index);
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Replaces the grid's own delete prompt with a localized Yes/No question; No cancels the
        /// delete.
        /// </summary>
        private void ultraGridDoubleVisit_BeforeRowsDeleted(object sender, Infragistics.Win.UltraWinGrid.BeforeRowsDeletedEventArgs e)
        {
            try
            {
                e.DisplayPromptMsg = false;
                if (e.Rows.Length == 0) return;
                DialogResult result = welvolor.dalnetix.Client.Win.Base.Forms.Dialogs.AppMessageBox.Show(LocalizeKey("msgDelRowConfirm", "Are you sure that you want to delete selected row?"),
                        LocalizeKey("msgDelRowConfirmCaption", "Question"),
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question);
                if (result == DialogResult.No)
                {
                    e.Cancel = true;
                    return;
                }

                // Refreshes only column visibility (rowIndex -1), using the maximum as it was
                // before the delete.
                ShowRegionColumns(_countShowsColumns, -1);
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// After a delete, the maximum is recomputed from the rows left and the first row becomes
        /// active, so Generate reflects row 0.
        /// </summary>
        private void ultraGridDoubleVisit_AfterRowsDeleted(object sender, EventArgs e)
        {
            if (ultraGridDoubleVisit.DisplayLayout.Rows.Count != 0)
            {
                ultraGridDoubleVisit.DisplayLayout.Rows[0].Cells[0].Activate();
                SetCountShowsColumns();
                ShowRegionColumns(_countShowsColumns, -1);
                btnGenerate.Enabled = checkCurrentRow(ultraGridDoubleVisit.ActiveCell.Row.Index);
            }
            else
            {
                // The grid is never left empty: a fresh placeholder row is added and all region
                // columns are hidden again.
                addNewMultiDoubleVisitRow();
                setDefaultColumnVisibility();
            }
        }

        /// <summary>
        /// The list is built before closing, so a caller that sees OK can read RepDistrictList.
        /// </summary>
        private void btnGenerate_Click(object sender, EventArgs e)
        {
            BuildRepDistricList();

            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Example: rows with counts 2, 4 and 1 give 4; an empty grid gives 1.
        /// </summary>
        private int SetCountShowsColumns()
        {
            _countShowsColumns = 1;
            foreach (Infragistics.Win.UltraWinGrid.UltraGridRow gridRow in ultraGridDoubleVisit.DisplayLayout.Rows)
            {
                if ((int)gridRow.Cells["cVisitCount"].Value > _countShowsColumns)
                {
                    _countShowsColumns = (int)gridRow.Cells["cVisitCount"].Value;
                }
            }
            return _countShowsColumns;
        }

        /// <summary>
        /// A row is complete when every cell that has a resolved value list shows text equal to one
        /// of that list's item texts, and at least one such cell exists.
        /// </summary>
        private bool checkCurrentRow(int rowIndex)
        {
            // When geo units are hidden, region choice is not needed, so a row counts as
            // complete once a rep is picked.
            if (AppSession.Instance.GetModuleSetting<PlannerModuleSetting>().MultiDoubleVisitHideGeoUnits)
            {
                return ultraGridDoubleVisit.DisplayLayout.Rows[rowIndex].Cells["cRep"].Tag != null;
            }

            // this flag is used to identify when at least one region was selected
            bool isAnyRegionSelected = false;
            // Hidden region cells are checked too; PreselectFirstRegion filling every empty region
            // cell is what lets a row with fewer visits pass. The placeholder rep text matches no
            // rep, so a new row fails here.
            for (int i = 0; i < ultraGridDoubleVisit.DisplayLayout.Rows[rowIndex].Cells.Count; i++)
            {
                if (ultraGridDoubleVisit.DisplayLayout.Rows[rowIndex].Cells[i].ValueListResolved != null)
                {
                    // Get the text
                    String text = ultraGridDoubleVisit.DisplayLayout.Rows[rowIndex].Cells[i].Text;

                    //
                    // This flag is used to determine wether the current text is within the cell's ValueList
                    bool isValueInValueList = false;

                    // Iterate through the ValueListItems
                    for (int o = 0; o < ultraGridDoubleVisit.DisplayLayout.Rows[rowIndex].Cells[i].ValueListResolved.ItemCount; o++)
                    {
                        // Determine whether the text maches the current valuelistitem's value
                        // Grab the value using the .GetText() method
                        String valueListValue = ultraGridDoubleVisit.DisplayLayout.Rows[rowIndex].Cells[i].ValueListResolved.GetText(o);
                        if (text == valueListValue)
                        {
                            isValueInValueList = true;
                            break;
                        }
                    }

                    // If we got this far then either we found the matching valuelistitem, or we didn't.
                    // In either case we can use the flag we created earlier to determine if the value is in the list
                    if (!isValueInValueList)
                    {
                        return false;
                    }

                    isAnyRegionSelected = true;
                }
            }
            // False only if no cell of the row had a value list at all.
            return isAnyRegionSelected;
        }

        private void selectContactReport()
        {
            try
            {
                GuiRequestor.Instance.DemandCtrlDisplay(GuiRequestor.CtrlDisplayTypes.StdQnrSelector);
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Loads styles and localized texts, disables Generate until a row is complete, sizes
        /// _countVisits and builds the data set.
        /// </summary>
        private void InitializeComponents()
        {
            WinFormStyleHelper.Instance.LoadResources(this);
            localizeFormControls(this);
            Text = LocalizeKey("PlanEventMultiDoubleVisit_frmCaption",
                "Multiple plan event for double visits");

            btnGenerate.Enabled = false;

            // Example: a setting of 3 gives {1, 2, 3} and so columns cRegion1 to cRegion3; a
            // setting of 0 gives no region columns.
            _countVisits = new int[AppSession.Instance.GetModuleSetting<PlannerModuleSetting>().MultiDoubleVisitMaxActivities];
            for (int i = 0; i < AppSession.Instance.GetModuleSetting<PlannerModuleSetting>().MultiDoubleVisitMaxActivities; i++)
            {
                _countVisits[i] = i + 1;
            }

            // Any failure in building the data set or localizing the grid is discarded here, so
            // the form still opens.
            try
            {
                initializeMultiDoubleVisitDS();
                CommonGuiServices.localizeGrid(this, ultraGridDoubleVisit, 
                    ultraGridDoubleVisit.DisplayLayout.Bands[0]);
            }
            catch {}
        }

        /// <summary>
        /// One region column is made per entry of _countVisits, so _countVisits must be final
        /// before this runs.
        /// </summary>
        private void initializeMultiDoubleVisitDS()
        {
            try
            {
                _multiDoubleVisitDS = new DataSet("MultiDoubleVisit");
                _multiDoubleVisitDS.Tables.Add("Main");
                _multiDoubleVisitDS.Tables[0].Columns.Add("cRep", typeof(String));
                _multiDoubleVisitDS.Tables[0].Columns.Add("cVisitCount", typeof(int));

                foreach (int i in _countVisits)
                {
                    _multiDoubleVisitDS.Tables[0].Columns.Add("cRegion" + i.ToString(), typeof(String));
                }

                // Binding to the data set replaces the designer's UltraDataSource; the grid's
                // first band is the table "Main".
                ultraGridDoubleVisit.DataSource = _multiDoubleVisitDS;
                addNewMultiDoubleVisitRow();
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Hides every region column; ShowRegionColumns later shows those in use.
        /// </summary>
        private void setDefaultColumnVisibility()
        {
            foreach (int i in _countVisits)
            {
                ultraGridDoubleVisit.DisplayLayout.Bands[0].Columns["cRegion" + i.ToString()].Hidden = true;
            }
        }

        /// <summary>
        /// Called from RefreshData once the reps are known; region columns get no column-level list
        /// because each row's rep decides its regions.
        /// </summary>
        private void initializeGrid()
        {
            try
            {
                ultraGridDoubleVisit.DisplayLayout.Bands[0].Columns["cRep"].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;             
                ultraGridDoubleVisit.DisplayLayout.Bands[0].Columns["cVisitCount"].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
                foreach (int i in _countVisits)
                {
                    ultraGridDoubleVisit.DisplayLayout.Bands[0].Columns["cRegion" + i.ToString()].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
                }
                setDefaultColumnVisibility();
                _repsVL = new ValueList();
                _countVL = new ValueList();
                if (_reps != null)
                {
                    foreach (UserVO user in _reps)
                    {
                        // The item value is the UserVO itself, which CellListSelect and
                        // BuildRepDistricList cast back from the list.
                        _repsVL.ValueListItems.Add(user, user.DisplayName);
                    }
                }
                foreach (int i in _countVisits)
                {
                    _countVL.ValueListItems.Add(i, i.ToString());
                }

                ultraGridDoubleVisit.DisplayLayout.Bands[0].Columns["cRep"].ValueList = _repsVL;
                ultraGridDoubleVisit.DisplayLayout.Bands[0].Columns["cVisitCount"].ValueList = _countVL;

                // Puts focus on the first row's rep cell so the user can start choosing at once.
                if (ultraGridDoubleVisit.DisplayLayout.Rows.Count != 0)
                {
                    ultraGridDoubleVisit.DisplayLayout.Rows[0].Cells[0].Activate();
                    ultraGridDoubleVisit.DisplayLayout.Rows[0].Cells[0].Activated = true;
                    ultraGridDoubleVisit.DisplayLayout.Rows[0].Cells[0].Selected = true;
                }
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// New rows start with a localized placeholder rep text and a visit count of 1, so one
        /// region column applies.
        /// </summary>
        private void addNewMultiDoubleVisitRow()
        {
            try
            {
                DataTable dt = ((DataSet)ultraGridDoubleVisit.DataSource).Tables[0];

                DataRow newRow = _multiDoubleVisitDS.Tables[0].NewRow();
                newRow["cRep"] = LocalizeKey("txtSelectREP", "(select a REP ...)");
                newRow["cVisitCount"] = "1";
                _multiDoubleVisitDS.Tables[0].Rows.Add(newRow);
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Builds a new list from the rep's geo units for this row only, since each rep has
        /// different regions; item values are read back as GeoUnitVO by BuildRepDistricList.
        /// </summary>
        private void initializeCellRegion(UserVO user, int rowIndex)
        {
            UserBO userBO = new UserBO(user);
            PersonBO personBO = new PersonBO(userBO.Values.Person);
            ArrayList regions = personBO.Values.GeoUnits;
            _regionsVL = new ValueList();
            foreach (BEGeoUnitVO geoUnit in regions)
            {
                _regionsVL.ValueListItems.Add(geoUnit.GeoUnit, geoUnit.DisplayName);
            }

            // Clearing value and Tag for all N region cells drops the regions of a previous rep,
            // so a stale index is never turned into a geo unit.
            for (int n = 1; n < _countVisits.Length + 1; n++)
            {
                ultraGridDoubleVisit.DisplayLayout.Rows[rowIndex].Cells["cRegion" + n.ToString()].Value = "";
                ultraGridDoubleVisit.DisplayLayout.Rows[rowIndex].Cells["cRegion" + n.ToString()].Tag = null;
                ultraGridDoubleVisit.DisplayLayout.Rows[rowIndex].Cells["cRegion" + n.ToString()].ValueList = _regionsVL;
            }
        }

        /// <summary>
        /// Column visibility follows _countShowsColumns, not the count argument; the count only
        /// decides which cells of the given row are hidden.
        /// </summary>
        private void ShowRegionColumns(int count, int rowIndex)
        {
            if (AppSession.Instance.GetModuleSetting<PlannerModuleSetting>().MultiDoubleVisitHideGeoUnits)
            {
                return;
            }

            // Example: with _countShowsColumns 3 and N 5, cRegion1 to cRegion3 are shown and
            // cRegion4, cRegion5 hidden.
            for (int i = 1; i < _countVisits.Length + 1; i++)
            {
                if (i <= _countShowsColumns)
                {
                    ultraGridDoubleVisit.DisplayLayout.Bands[0].Columns["cRegion" + i.ToString()].Hidden = false;
                }
                else
                {
                    ultraGridDoubleVisit.DisplayLayout.Bands[0].Columns["cRegion" + i.ToString()].Hidden = true;
                }
            }

            // A rowIndex of -1 asks for column visibility only.
            if (rowIndex == -1)
                return;

            // Cell i holds cRegion(i-1), and cRegion1 at index 2 is never hidden. Example: count 2
            // keeps cell 3 (cRegion2) and hides cell 4 (cRegion3) and on.
            for (int i = 3; i < ultraGridDoubleVisit.DisplayLayout.Rows[0].Cells.Count; i++)
            {
                if (i - 1 > count)
                {
                    ultraGridDoubleVisit.DisplayLayout.Rows[rowIndex].Cells[i].Hidden = true;
                }
                else
                {
                    ultraGridDoubleVisit.DisplayLayout.Rows[rowIndex].Cells[i].Hidden = false;
                }
            }
        }

        /// <summary>
        /// Copies both text and Tag from cRegion1, so BuildRepDistricList later resolves the same
        /// geo unit; region cells that already have text are left alone.
        /// </summary>
        private void PreselectFirstRegion(int rowIndex)
        {
            for (int i = 2; i < _countVisits.Length + 1; i++)
            {
                if (ultraGridDoubleVisit.DisplayLayout.Rows[rowIndex].Cells["cRegion" + i.ToString()].Text == "")
                {
                    ultraGridDoubleVisit.DisplayLayout.Rows[rowIndex].Cells["cRegion" + i.ToString()].Value = ultraGridDoubleVisit.DisplayLayout.Rows[rowIndex].Cells["cRegion1"].Text;
                    ultraGridDoubleVisit.DisplayLayout.Rows[rowIndex].Cells["cRegion" + i.ToString()].Tag = ultraGridDoubleVisit.DisplayLayout.Rows[rowIndex].Cells["cRegion1"].Tag;
                }
            }
        }

        /// <summary>
        /// Joins the Ids of the org units with commas. Example: Ids 4 and 7 give "4,7"; an empty
        /// list gives "".
        /// </summary>
        private string MakeListFromArray(ArrayList pList)
        {
            string retValue = "";
            foreach (BEOrgUnitVO orgUnit in pList)
            {
                retValue += orgUnit.OrgUnit.Id.ToString() + ",";
            }

            return retValue.TrimEnd(',');
        }

        /// <summary>
        /// Walks the table rows and grid rows together by index, so the n-th data row is read
        /// through the n-th grid row.
        /// </summary>
        private void BuildRepDistricList()
        {
            _repDistrictList.Clear();
            int rowIndex = 0;
            foreach (DataRow row in _multiDoubleVisitDS.Tables[0].Rows)
            {
                // Rows with no picked rep (null Tag) add nothing to the result.
                if (row != null && ultraGridDoubleVisit.DisplayLayout.Rows[rowIndex].Cells["cRep"].Tag != null)
                {
                    // Rows without a picked rep are skipped; the Tag holds the rep's item index.
                    int cellIndexTag = Convert.ToInt32(ultraGridDoubleVisit.DisplayLayout.Rows[rowIndex].Cells["cRep"].Tag);
                    UserVO repUser = (UserVO)ultraGridDoubleVisit.DisplayLayout.Rows[rowIndex].Cells["cRep"].ValueListResolved.GetValue(cellIndexTag);
                    // Yields one entry per visit. Example: a rep with count 3 produces three
                    // entries, for cRegion1, cRegion2 and cRegion3.
                    for (int i = 1; i < (int)ultraGridDoubleVisit.DisplayLayout.Rows[rowIndex].Cells["cVisitCount"].Value + 1; i++)
                    {
                        // The region Tag is the index of the picked geo unit; a null Tag converts
                        // to 0, which reads the list's first item.
                        cellIndexTag = Convert.ToInt32(ultraGridDoubleVisit.DisplayLayout.Rows[rowIndex].Cells["cRegion" + i.ToString()].Tag);
                        ScheduleGUIO.PlanEventMultiDoubleVisitData plan = new ScheduleGUIO.PlanEventMultiDoubleVisitData(
                                ultraGridDoubleVisit.DisplayLayout.Rows[rowIndex].Cells["cRep"].Text,
                                repUser.Id,
                                ultraGridDoubleVisit.DisplayLayout.Rows[rowIndex].Cells["cRegion" + i.ToString()].Text,
                                ((GeoUnitVO)ultraGridDoubleVisit.DisplayLayout.Rows[rowIndex].Cells["cRegion" + i.ToString()].ValueListResolved.GetValue(cellIndexTag)).Id
                                );
                        _repDistrictList.Add(plan);
                    }
                }
                rowIndex++;
            }
        }

        /// <summary>
        /// Does nothing until both DataOwnerUser and ScheduleDay are set; then loads the owner's
        /// reps and builds the grid's drop-downs.
        /// </summary>
        public void RefreshData()
        {
            if (_dataOwnerUser == null || _scheduleDay == null) return;
            _reps = UserBO.listRepsForAM(
                    _dataOwnerUser.Values);
            initializeGrid();
        }

        /// <summary>
        /// Releases the designer container, which holds the UltraDataSource, before the base form
        /// is disposed.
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
