/*
 * Shows a grid with one row per working day, where the user picks two from/to time windows and a
 * primary flag for the owner's contact hours, and saves them back through ContactHoursBO. The
 * constructor builds the grid's table, the time drop-down lists and the Save button; this must
 * come first, because loading fills the rows the table already holds. Setting Owner or calling
 * refreshData makes a new ContactHoursBO, copies its day details into the rows and resets row
 * states and the dirty flag. Grid edits set _isDirty, and SaveData copies the rows back into the
 * business object before calling save.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;
using Infragistics.Win.UltraWinToolbars;

using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.Core.ServiceLocator;

using dalnetix.Client.Win.SharedResources;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;


namespace TelsaVio.Client.Win.App.Controls
{
    public partial class ContactHoursEntryCTRL : AppBaseUserControl
    {
        private IValueObject _owner;
        /// <summary>
        /// Created anew by each refreshData with a non-null owner, filled into the grid by
        /// loadValuesIntoGrid, and changed by saveGridValues before saving.
        /// </summary>
        private ContactHoursBO _contactHours;
        /// <summary>
        /// Holds the table "Main", whose column names match the keys of the designer's grid band
        /// columns so the grid binds to them.
        /// </summary>
        private DataSet _scheduleDS = new DataSet();
        /// <summary>
        /// Four lists with the same items, one per time column.
        /// </summary>
        private ValueList _timeFrom1VL, _timeTo1VL, _timeFrom2VL, _timeTo2VL;

        /// <summary>
        /// Set by the grid update handlers, cleared by refreshData and by a successful save.
        /// </summary>
        private bool _isDirty;

        #region Public properties
        /// <summary>
        /// Hidden keeps the designer from writing the owner into InitializeComponent.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IValueObject Owner
        {
            get { return _owner; }
            set
            {
                _owner = value;
                // Each assignment reloads the grid and discards any unsaved edits.
                refreshData(_owner);
            }
        }
        
        public bool IsDirty
        {
            get { return _isDirty; }
        }
        #endregion
        
        #region Constructors
        /// <summary>
        /// InitializeComponent must run first, because initializeGrid works on the band columns it
        /// creates.
        /// </summary>
        public ContactHoursEntryCTRL():base()
        {
            InitializeComponent();

            InitializeComponents();
        }
        #endregion
        
        #region Public methods
        public void refreshData(IValueObject pOwner)
        {
            _owner = pOwner;
            // A null owner returns early, leaving the previous business object and row values in
            // place.
            if (_owner == null)
                return;
            _contactHours = new ContactHoursBO(pOwner);

            loadValuesIntoGrid();

            grdWpSchedule.Refresh();
            _isDirty = false;
        }
        
        /// <summary>
        /// Returns None when nothing changed, the prompt's answer when it is not Yes, OK after a
        /// successful save, and Abort when save fails; on Abort _isDirty stays true so a retry
        /// saves again. With pShowPrompt false, result stays Yes and the save goes ahead.
        /// </summary>
        public DialogResult SaveData(Boolean pShowPrompt)
        {
            DialogResult result = DialogResult.Yes;

            if (!_isDirty)
                return DialogResult.None;

            // print the confirm... dialog
            if (pShowPrompt)
            {
                result = StyledDialog.AskSave(
                    this,
                    dalnetix.Client.Win.SharedStrings.Resources.Strings.cmdSave,
                    LocalizeKey("confirmSaveContactHours", "Do you want the save changes in contact hours?")
                    );
            }

            if (result != DialogResult.Yes)
                return result;

            // The rows must be copied into the day details before save, or the business object
            // would persist its old values.
            saveGridValues();

            // Passes the session's current user values and impersonation flag.
            if (_contactHours.save(AppSession.Instance.CurrentUser.Values, AppSession.Instance.IsImpersonating))
            {
                _isDirty = false;
                return DialogResult.OK;
            }

            return DialogResult.Abort;
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Adding the table "Main" a second time to the same DataSet would throw, so this runs once
        /// per instance, from InitializeComponents.
        /// </summary>
        private void initializeGrid()
        {
            _scheduleDS.Tables.Add("Main");
            _scheduleDS.Tables[0].Columns.Add("cId", typeof(Int32));
            _scheduleDS.Tables[0].Columns.Add("cDay", typeof(String));
            _scheduleDS.Tables[0].Columns.Add("cFrom1", typeof(DateTime));
            _scheduleDS.Tables[0].Columns.Add("cTo1", typeof(DateTime));
            _scheduleDS.Tables[0].Columns.Add("cFrom2", typeof(DateTime));
            _scheduleDS.Tables[0].Columns.Add("cTo2", typeof(DateTime));
            _scheduleDS.Tables[0].Columns.Add("cPrimary", typeof(Boolean));

            // Enum.GetValues yields Sunday (0) through Saturday (6), so rows keep that order and
            // skip days the calendar service does not report as working days.
            foreach (DayOfWeek day in Enum.GetValues(typeof(DayOfWeek)))
            {
                if (Locator.Get<ICalendarService>("CalendarService").IsWorkingDay(day))
                {
                    DataRow dataRow = _scheduleDS.Tables[0].NewRow();
                    // cId keeps the day's number, which loadValuesIntoGrid and saveGridValues pass
                    // to getDayDetails; for example Monday gives cId 1, resource key "dayMo" and
                    // fallback caption "Monday".
                    dataRow["cId"] = (int)day;
                    String _resString = "day";
                    switch (day)
                    {
                        case DayOfWeek.Monday:   _resString += "Mo"; break;
                        case DayOfWeek.Tuesday:  _resString += "Tu"; break;
                        case DayOfWeek.Wednesday:_resString += "We"; break;
                        case DayOfWeek.Thursday: _resString += "Th"; break;
                        case DayOfWeek.Friday:   _resString += "Fr"; break;
                        case DayOfWeek.Saturday: _resString += "Sa"; break;
                        case DayOfWeek.Sunday:   _resString += "Su"; break;
                    }
                    dataRow["cDay"] = LocalizeKey(_resString, day.ToString());
                    // Starting at false keeps cPrimary from being DBNull, which the Boolean cast
                    // in saveGridValues needs for days that have no details.
                    dataRow["cPrimary"] = false;
                    _scheduleDS.Tables[0].Rows.Add(dataRow);
                }
            }
            grdWpSchedule.DataSource = _scheduleDS;

            // Creating ValueLists
            if (_timeFrom1VL == null) // do this only the first time
            {
                _timeFrom1VL = new ValueList();
                _timeTo1VL = new ValueList();
                _timeFrom2VL = new ValueList();
                _timeTo2VL = new ValueList();

                TimeRangeBO _timeRange = new TimeRangeBO();
                // Items run from 05:00 to 22:00 on 1 January 1900; loadValuesIntoGrid maps stored
                // times through the same range so the cell values match these items.
                _timeRange.TimeListStart = new DateTime(1900, 1, 1, 5, 0, 0);
                _timeRange.TimeListEnd = new DateTime(1900, 1, 1, 22, 0, 0);

                foreach (TimeRangeBO.TimeEntry time in _timeRange.TimeList(true))
                {
                    _timeFrom1VL.ValueListItems.Add(time.TimeValue, time.Caption);
                    _timeTo1VL.ValueListItems.Add(time.TimeValue, time.Caption);
                    _timeFrom2VL.ValueListItems.Add(time.TimeValue, time.Caption);
                    _timeTo2VL.ValueListItems.Add(time.TimeValue, time.Caption);
                }
                // Setting grid columns
                grdWpSchedule.DisplayLayout.Bands[0].Columns["cFrom1"].EditorControl = null;
                grdWpSchedule.DisplayLayout.Bands[0].Columns["cFrom1"].Format = "HH:mm";
                grdWpSchedule.DisplayLayout.Bands[0].Columns["cFrom1"].ValueList = _timeFrom1VL;
                grdWpSchedule.DisplayLayout.Bands[0].Columns["cTo1"].EditorControl = null;
                grdWpSchedule.DisplayLayout.Bands[0].Columns["cTo1"].Format = "HH:mm";
                grdWpSchedule.DisplayLayout.Bands[0].Columns["cTo1"].ValueList = _timeTo1VL;
                grdWpSchedule.DisplayLayout.Bands[0].Columns["cFrom2"].EditorControl = null;
                grdWpSchedule.DisplayLayout.Bands[0].Columns["cFrom2"].Format = "HH:mm";
                grdWpSchedule.DisplayLayout.Bands[0].Columns["cFrom2"].ValueList = _timeFrom2VL;
                grdWpSchedule.DisplayLayout.Bands[0].Columns["cTo2"].EditorControl = null;
                grdWpSchedule.DisplayLayout.Bands[0].Columns["cTo2"].Format = "HH:mm";
                grdWpSchedule.DisplayLayout.Bands[0].Columns["cTo2"].ValueList = _timeTo2VL;

                // DropDownList limits each time cell to the value list's items, shown as HH:mm.
                grdWpSchedule.DisplayLayout.Bands[0].Columns["cFrom1"].Style = ColumnStyle.DropDownList;
                grdWpSchedule.DisplayLayout.Bands[0].Columns["cFrom1"].Hidden = false;
                grdWpSchedule.DisplayLayout.Bands[0].Columns["cTo1"].Style = ColumnStyle.DropDownList;
                grdWpSchedule.DisplayLayout.Bands[0].Columns["cTo1"].Hidden = false;
                grdWpSchedule.DisplayLayout.Bands[0].Columns["cFrom2"].Style = ColumnStyle.DropDownList;
                grdWpSchedule.DisplayLayout.Bands[0].Columns["cFrom2"].Hidden = false;
                grdWpSchedule.DisplayLayout.Bands[0].Columns["cTo2"].Style = ColumnStyle.DropDownList;
                grdWpSchedule.DisplayLayout.Bands[0].Columns["cTo2"].Hidden = false;
            }

            // Localize the grid
            CommonGuiServices.localizeGrid(this, grdWpSchedule, grdWpSchedule.DisplayLayout.Bands[0]);
        }

        /// <summary>
        /// Days whose details are null keep their current row values, and a DateTime.MinValue time
        /// becomes an empty cell.
        /// </summary>
        private void loadValuesIntoGrid()
        {
            ContactHoursBO.DayDetails dayDetails;
            TimeRangeBO _timeRange = new TimeRangeBO();
            _timeRange.TimeListStart = new DateTime(1900, 1, 1, 5, 0, 0);
            _timeRange.TimeListEnd = new DateTime(1900, 1, 1, 22, 0, 0);

            foreach (DataRow row in _scheduleDS.Tables[0].Rows)
            {
                dayDetails = _contactHours.getDayDetails((int)row["cId"]);
                if (dayDetails != null)
                {
                    // The stored time is passed through getClosestTimeEntry against the
                    // 05:00–22:00 range, and the resulting entry's TimeValue goes into the cell,
                    // so it can match a drop-down item.
                    row["cFrom1"] = dayDetails.TimeFrom1 == DateTime.MinValue ? DBNull.Value : (object)_timeRange.getClosestTimeEntry(dayDetails.TimeFrom1, 1900).TimeValue;
                    row["cTo1"]   = dayDetails.TimeTo1 == DateTime.MinValue ? DBNull.Value : (object)_timeRange.getClosestTimeEntry(dayDetails.TimeTo1, 1900).TimeValue;
                    row["cFrom2"] = dayDetails.TimeFrom2 == DateTime.MinValue ? DBNull.Value : (object)_timeRange.getClosestTimeEntry(dayDetails.TimeFrom2, 1900).TimeValue;
                    row["cTo2"]   = dayDetails.TimeTo2 == DateTime.MinValue ? DBNull.Value : (object)_timeRange.getClosestTimeEntry(dayDetails.TimeTo2, 1900).TimeValue;
                    row["cPrimary"] = dayDetails.IsPrimary;
                }
            }
            // AcceptChanges marks every row Unchanged, so in saveGridValues only rows the user
            // edited afterwards count as Modified.
            _scheduleDS.Tables[0].AcceptChanges();
        }

        private void saveGridValues()
        {
            ContactHoursBO.DayDetails dayDetails;
            foreach (DataRow row in _scheduleDS.Tables[0].Rows)
            {
                // EndEdit commits any pending edit so that RowState shows it.
                row.EndEdit();
                dayDetails = _contactHours.getDayDetails((int)row["cId"]);
                if (dayDetails == null)
                    continue;
                // Changes in Details child objects are not propagated to the DayDetails object!
                if (row.RowState == DataRowState.Modified)
                {
                    dayDetails.HoursDetail1.SetDirty();
                    dayDetails.HoursDetail2.SetDirty();
                }
                else
                {
                    dayDetails.HoursDetail1.ResetDirty();
                    dayDetails.HoursDetail2.ResetDirty();
                }

                if (dayDetails != null)
                {
                    // DBNull becomes DateTime.MinValue, the reverse of loadValuesIntoGrid, so a
                    // cleared cell saves as no time.
                    dayDetails.TimeFrom1 = row["cFrom1"] == DBNull.Value ? DateTime.MinValue : (DateTime)row["cFrom1"];
                    dayDetails.TimeTo1 = row["cTo1"] == DBNull.Value ? DateTime.MinValue : (DateTime)row["cTo1"];
                    dayDetails.TimeFrom2 = row["cFrom2"] == DBNull.Value ? DateTime.MinValue : (DateTime)row["cFrom2"];
                    dayDetails.TimeTo2 = row["cTo2"] == DBNull.Value ? DateTime.MinValue : (DateTime)row["cTo2"];
                    dayDetails.IsPrimary = (Boolean)row["cPrimary"];
                }
            }
        }

        private void InitializeComponents()
        {
            // In design mode the grid setup and toolbar are skipped, so the designer never calls
            // the calendar service or the image list.
            if (IsDesignMode) return;

            initializeGrid();

            InitializeToolbarsManagers();
        }

        private void InitializeToolbarsManagers()
        {
            tbmMain.ImageListSmall = ImageListFRM.Instance.CommonImageListSmall;

            // Define SAVE
            UltraToolbar tbMain = tbmMain.Toolbars["tbMain"];
            // The button takes its image index from the shared small image list assigned just
            // above.
            ButtonTool bttnSave = addMenuItem(tbmMain, tbMain, "tbMain_Save", LocalizeKey("btnSave", "Save"), ImageListFRM.Instance.ilstGetIndexFromName("Save.png"));
            bttnSave.ToolClick += tbMain_Save_ToolClick;
        }

        private void tbMain_Save_ToolClick(object sender, ToolClickEventArgs e)
        {
            // Leaving edit mode first commits the cell being edited, which raises AfterCellUpdate
            // and sets _isDirty; without it SaveData could see no change and return None.
            grdWpSchedule.PerformAction(UltraGridAction.ExitEditMode);
            SaveData(true);
        }

        private void grdWpSchedule_AfterRowUpdate(object sender, RowEventArgs e)
        {
            _isDirty = true;
        }

        private void grdWpSchedule_AfterCellUpdate(object sender, CellEventArgs e)
        {
            _isDirty = true;  
        }

        /// <summary>
        /// Delete on a DateTime cell closes its drop-down and empties the value, which
        /// saveGridValues later turns into DateTime.MinValue.
        /// </summary>
        private void grdWpSchedule_KeyDown(object sender, KeyEventArgs e)
        {
            if (grdWpSchedule.ActiveCell != null)
            {
                // Shortkey DELETE on active cell
                if (e.KeyCode.Equals(Keys.Delete) && grdWpSchedule.ActiveCell.Column.DataType.Equals(typeof(DateTime)))
                {
                    grdWpSchedule.ActiveCell.DroppedDown = false;
                    grdWpSchedule.ActiveCell.Value = DBNull.Value;
                }
            }
        }
        #endregion
    }
}
