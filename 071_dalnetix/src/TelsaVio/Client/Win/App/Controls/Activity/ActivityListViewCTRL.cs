/*
 * Shows the activities of one schedule day in an editable Infragistics grid and writes user edits
 * back to the schedule. RefreshData loads the selected day's planner data set into _ds, normalises
 * its columns, binds it, applies the search configuration and appends a placeholder row whose
 * activity id is Guid.Empty; the user edits that row to create a new activity. Edit and list
 * events fill the person, institution, rep, district and address cells from lookup drop-downs.
 * grdActivities_AfterRowUpdate then turns the row into an ActivityVO through updateActivityData
 * and reloads the grid. Selection and active-row changes are passed to the ScheduleGUIO, with
 * _fireActivityChanged stopping programmatic selection from being reported back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using Infragistics.Win;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.App.Objects;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Config;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.SearchConfig;
using dalnetix.Client.Win.Base.Services;
using dalnetix.Client.Win.SharedStrings.Resources;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;

namespace TelsaVio.Client.Win.App.Controls.Activity
{
    public partial class ActivityListViewCTRL : AppBaseUserControl
    {
        /// <summary>
        /// Schedule whose selected day, active activity and selected activities the control reads,
        /// and to which it reports changes. Most handlers use it without a null check, so it must
        /// be set before the grid is used; RefreshData returns early while it is null.
        /// </summary>
        ScheduleGUIO _schedule;
        /// <summary>
        /// Column-wide value list for cTypeId, rebuilt on every initializeGrid call.
        /// populateRowWithActivity and RefreshData append any type found in the data that the
        /// planner list lacks, so existing rows can still show a caption for it.
        /// </summary>
        Infragistics.Win.ValueList _actTypesVL;
        /// <summary>
        /// Holds the planner's selectable types without those later additions. ensureNewActivityRow
        /// gives it only to the placeholder row's type cell, so a new activity can only be given a
        /// selectable type.
        /// </summary>
        Infragistics.Win.ValueList _cellActTypesVL;
        /// <summary>
        /// Built on the first initializeGrid call and then kept across refreshes. Its keys are
        /// boxed byte values of TimeRangeBO types, which compare equal to the byte values stored in
        /// cTimeRange.
        /// </summary>
        Infragistics.Win.ValueList _timeRangeVL;
        /// <summary>
        /// The start and end lists are built together, and only while this one is null, so
        /// _timeEndVL is set whenever this is. Both lists hold the same TimeRangeBO time entries.
        /// </summary>
        Infragistics.Win.ValueList _timeStartVL;
        Infragistics.Win.ValueList _timeEndVL;  

        /// <summary>
        /// Data set with the empty "Main" schema that initializeActivitiesDS binds at construction.
        /// After RefreshData the grid is bound to _ds instead. grdActivities_DragDrop adds its rows
        /// to this data set's table.
        /// </summary>
        DataSet _activitiesDS = new DataSet("Activities");
        /// <summary>
        /// Results of the person lookup shown by cePerson, replaced each time a first letter is
        /// typed or the list is opened; its key is Workpl_Id, which is cePerson's value member.
        /// </summary>
        DataSet _personsDS = new DataSet("Persons");
        /// <summary>
        /// Results of the institution lookup shown by ceInstitution, keyed on Inst_Id, which is
        /// ceInstitution's value member.
        /// </summary>
        DataSet _institutionDS = new DataSet("Institutions");
        /// <summary>
        /// Raw rep list from listRepsForAM. bindRepNamesDropDown copies its rows into
        /// ultraDataSource1, and ultraDataSource1 is what ceRep displays.
        /// </summary>
        DataSet _repsDS = new DataSet("Reps");
        /// <summary>
        /// Day currently shown. RefreshData replaces it with SelectedScheduleDay each time, and
        /// other methods read its read-only flag, its date and its activities by id from it.
        /// </summary>
        ScheduleDayBO _dayBO = new ScheduleDayBO();
        /// <summary>
        /// Planner data set returned by LoadActivitiesPlannerAsync and bound to the grid;
        /// ensureNewActivityRow adds the placeholder row to its first table.
        /// </summary>
        DataSet _ds = new DataSet();
        /// <summary>
        /// Cleared while the control itself moves the active row or the selection, so
        /// grdActivities_AfterSelectChange does not report those moves back to the schedule. Each
        /// path that clears it sets it back to true afterwards.
        /// </summary>
        bool _fireActivityChanged = true;
        /// <summary>
        /// Set by Enter in grdActivities_KeyPress just before the row is committed.
        /// updateActivityData passes it once to getActivity and resets it, so only that one save
        /// asks for a new activity.
        /// </summary>
        private bool _newRequested = false;

        /// <summary>
        /// Key of an optional configured column that holds a percentage duration.
        /// updateRowProperties gives it a value list per row, and updateActivityData copies its
        /// value onto the activity.
        /// </summary>
        private const string percentageDuration = "PERCENTAGE_DURATION_0200";
        /// <summary>
        /// Key of an optional configured column that ApplyGridConfig formats with the general
        /// date-time pattern "g".
        /// </summary>
        private const string QnrDateCompletedColumn = "DATECOMPLETED_0301";

        /// <summary>
        /// Plain accessor with no side effects. Setting it does not reload the grid; RefreshData
        /// has to run before the new schedule's day is shown.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ScheduleGUIO Schedule
        {
            get
            {
                return _schedule;
            }
            set
            {
                _schedule = value;
            }
        }
        /// <summary>
        /// Builds new ActivityBO wrappers for the selected rows by looking up each row's
        /// cActivityId in the schedule's selected day. Returns null when nothing is selected. Rows
        /// whose id is null, DBNull or an empty string are skipped, and so are rows whose activity
        /// the day does not know, so the list can be shorter than the selection or empty.
        /// </summary>
        public List<ActivityBO> SelectedActivities
        {
            get
            {
                List<ActivityBO> selectedActivities = new List<ActivityBO>(grdActivities.Selected.Rows.Count);

                if (grdActivities.Selected.Rows.Count
 == 0)
                    return null;

                // Loads the day's activities before getActivity looks them up by id.
                this._schedule.SelectedScheduleDay.loadActivities();
                foreach (UltraGridRow selectedRow in grdActivities.Selected.Rows)
                {
                    UltraGridCell selectedCel = selectedRow.Cells["cActivityId"];
                    // Protects the Guid cast below by skipping blank and DBNull ids. The
                    // placeholder's Guid.Empty passes this test and is kept only if getActivity
                    // returns an activity for it.
                    if (selectedCel.Value != null && selectedCel.Value != DBNull.Value && !selectedCel.Value.Equals(""))
                    {
                        // Get the acticity from the grid
                        ActivityVO activityVO = _schedule.SelectedScheduleDay.getActivity((Guid)selectedCel.Value, false);
                        if (activityVO != null)
                        {
                            selectedActivities.Add(new ActivityBO(activityVO));
                        }
                    }
                }
                if (selectedActivities == null || grdActivities.Selected.Rows.Count
 == 0)
                    return null;

                return selectedActivities;
            }
        }

        /// <summary>
        /// Set through setGUItoReadOnlyMode. When true, the edit, drag, key and list handlers
        /// return at once, and grdActivities_BeforeRowsDeleted cancels deletion silently. It is
        /// separate from _dayBO.IsReadOnly, which controls cell activation and whether a
        /// placeholder row is added.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Raised around the programmatic pRow.Update in updateRowProperties. While it is set,
        /// grdActivities_AfterRowUpdate ignores the update instead of saving the row and reloading.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsGridBeingUpdated { get; set; }

        /// <summary>
        /// Returns the grid itself, so outside code can change its layout or selection without
        /// going through this control's IsReadOnly checks.
        /// </summary>
        public UltraGrid MainGrid
        {
            get
            {
                return grdActivities;
            }
        }

        /// <summary>
        /// Passed to the person and institution letter lookups as their filter flag.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool FilterOnlyInTG { get; set; }

        private SearchConfigVO _currentConfig;

        /// <summary>
        /// Setting a non-null configuration reapplies column visibility, formats and order at once
        /// through ApplyGridConfig; setting null only stores it. RefreshData and both Excel exports
        /// pass this value to the planner load.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SearchConfigVO CurrentConfig
        {
            get { return _currentConfig; }
            set
            {
                _currentConfig = value;
                if (value != null)
                {
                    ApplyGridConfig();
                }
            }
        }

        /// <summary>
        /// IsReadOnly is set before InitializeComponent. InitializeComponents has to run after
        /// InitializeComponent because it reads the band columns and drop-downs that the designer
        /// code creates.
        /// </summary>
        public ActivityListViewCTRL()
        {
            IsReadOnly = false;
            InitializeComponent();
            InitializeComponents();
        }

             /// <summary> 
             /// Clean up any resources being used.
             /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Exports the grid as it is currently shown, through the inherited single-argument
        /// ExportToExcel. The date-range overloads below reload data instead.
        /// </summary>
        public void exportToExcel()
        {
            ExportToExcel(this.grdActivities);
        }

        /// <summary>
        /// Localizes the headers, then places the leading columns in this order: type, time range,
        /// start, end, person, rep, info, address, specialization, district. The counter assigns
        /// positions from 0 upward. Any exception, for example from a column the band lacks, is
        /// shown through AppSession.showErrorMessage.
        /// </summary>
        private void updateGridColumnsOrder()
        {
            try
            {
                CommonGuiServices.localizeGrid(this, this.grdActivities, this.grdActivities.DisplayLayout.Bands[0]);
                int i = 0;
                this.grdActivities.DisplayLayout.Bands[0].Columns["cTypeId"].Header.VisiblePosition = i++;
                this.grdActivities.DisplayLayout.Bands[0].Columns["cTimeRange"].Header.VisiblePosition = i++;
                this.grdActivities.DisplayLayout.Bands[0].Columns["cTimeStart"].Header.VisiblePosition = i++;
                this.grdActivities.DisplayLayout.Bands[0].Columns["cTimeEnd"].Header.VisiblePosition = i++;
                this.grdActivities.DisplayLayout.Bands[0].Columns["cPerson"].Header.VisiblePosition = i++;
                this.grdActivities.DisplayLayout.Bands[0].Columns["cRepName"].Header.VisiblePosition = i++;
                this.grdActivities.DisplayLayout.Bands[0].Columns["cInfo"].Header.VisiblePosition = i++;
                this.grdActivities.DisplayLayout.Bands[0].Columns["cAddress"].Header.VisiblePosition = i++;
                this.grdActivities.DisplayLayout.Bands[0].Columns["cSpecialization"].Header.VisiblePosition = i++;
                this.grdActivities.DisplayLayout.Bands[0].Columns["cDistrict"].Header.VisiblePosition = i++;
                // Auto-sizing for this band is measured over all of its rows, not only the visible
                // ones.
                this.grdActivities.DisplayLayout.Bands[0].Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;

            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Builds the empty "Main" table with the column keys that the designer band and the
        /// planner data use, and binds it, so the band has its columns before any data arrives. It
        /// then asks ensureNewActivityRow for a placeholder row.
        /// </summary>
        private void initializeActivitiesDS()
        {
            try
            {
                _activitiesDS = new DataSet("Activities");
                _activitiesDS.Tables.Add("Main");
                _activitiesDS.Tables[0].Columns.Add("cActivityId", typeof(System.Guid));
                _activitiesDS.Tables[0].Columns.Add("cBEType", typeof(int));
                _activitiesDS.Tables[0].Columns.Add("cTypeId", typeof(Guid));
                _activitiesDS.Tables[0].Columns.Add("cTimeRange", typeof(byte));
                _activitiesDS.Tables[0].Columns.Add("cTimeStart", typeof(DateTime));
                _activitiesDS.Tables[0].Columns.Add("cTimeEnd", typeof(DateTime));
                _activitiesDS.Tables[0].Columns.Add("cPersonId", typeof(Guid));
                _activitiesDS.Tables[0].Columns.Add("cPerson", typeof(string));
                _activitiesDS.Tables[0].Columns.Add("cRepId", typeof(Guid));
                _activitiesDS.Tables[0].Columns.Add("cRepName", typeof(string));
                _activitiesDS.Tables[0].Columns.Add("cInfo", typeof(string));
                _activitiesDS.Tables[0].Columns.Add("cDistrictId", typeof(Guid));
                _activitiesDS.Tables[0].Columns.Add("cDistrict", typeof(string));
                _activitiesDS.Tables[0].Columns.Add("cWorkplaceId", typeof(Guid));
                _activitiesDS.Tables[0].Columns.Add("cSpecialization", typeof(string));
                _activitiesDS.Tables[0].Columns.Add("cAddress", typeof(string));
                _activitiesDS.Tables[0].Columns.Add("cInstitutionId", typeof(Guid));

                // The primary key on cActivityId lets Rows.Find locate a row by id, as
                // grdActivities_DragDrop does with the empty Guid. It also stops two rows from
                // sharing an id.
                _activitiesDS.Tables[0].PrimaryKey = new DataColumn[] { _activitiesDS.Tables[0].Columns["cActivityId"]};

                this.grdActivities.DataSource = _activitiesDS;

                GridCounterCTRL1.RefreshLabels();

                ensureNewActivityRow();
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Adds an editable placeholder row, marked by cActivityId equal to Guid.Empty, when the
        /// day is writable and the bound table has none. It scans the bound table, appends a row
        /// filled with defaults only if no placeholder is found, then gives the placeholder's type
        /// cell the selectable-types list.
        /// </summary>
        private void ensureNewActivityRow()
        {
            try
            {
                GridCounterCTRL1.RefreshLabels();

                // Read-only days get no placeholder row. The counter labels are refreshed first,
                // so they match the current rows in either case.
                if (_dayBO.IsReadOnly)
                    return;

                // Scans the table the grid is bound to; after RefreshData that is _ds's first
                // table, the same table the new row is added to below.
                DataTable table = ((DataSet)this.grdActivities.DataSource).Tables[0];

                bool newRowExists = false;
                foreach (object row in table.Rows)
                {
                    // Equals on a boxed DBNull returns false against Guid.Empty, so rows with no
                    // id never count as the placeholder.
                    if (((DataRow)row)["cActivityId"].Equals(Guid.Empty))
                    {
                        newRowExists = true;
                        break;
                    }
                }

                // An empty table also gets here, because the scan found no placeholder in it.
                if (table.Rows.Count == 0 || !newRowExists)
                {
                    DataRow newRow = _ds.Tables[0].NewRow();
                    newRow["cActivityId"] = Guid.Empty;
                    // -1 is neither 10 nor 12, so for a double visit with assessment
                    // grdActivities_BeforeCellListDropDown routes this row to neither lookup list.
                    newRow["cBEType"] = -1;
                    // The default time range and type come from system settings. TimeRangeBO turns
                    // the same range into start and end values, so the three cells match.
                    newRow["cTimeRange"] = AppSession.Instance.SystemInfo.Values.DefaultActivityTimerange;
                    newRow["cTypeId"] = ActivityTypeSL.Instance.getDefaultActivityType(AppSession.Instance.SystemInfo.Values.DefaultActivityType, AppSession.Instance.DataOwnerUser).Id;
                    TimeRangeBO tmpTimeRangeBO = new TimeRangeBO((TimeRangeBO.TimeRangeType)AppSession.Instance.SystemInfo.Values.DefaultActivityTimerange);
                    newRow["cTimeStart"] = tmpTimeRangeBO.TimeStartObj;
                    newRow["cTimeEnd"] = tmpTimeRangeBO.TimeEndObj;
                    // Prompt text for the person cell; grdActivities_AfterEnterEditMode clears it
                    // when the user starts editing the placeholder.
                    newRow["cPerson"] = dalnetix.Client.Win.SharedStrings.Resources.Strings.txtStartTypingName;
                    newRow["cPersonId"] = Guid.Empty;
                    newRow["cRepName"] = dalnetix.Client.Win.SharedStrings.Resources.Strings.txtNotSpecified;
                    newRow["cRepId"] = Guid.Empty;
                    newRow["cInfo"] = "";
                    newRow["cSpecialization"] = dalnetix.Client.Win.SharedStrings.Resources.Strings.txtNotSpecified;
                    newRow["cDistrict"] = dalnetix.Client.Win.SharedStrings.Resources.Strings.txtNotSpecified;
                    newRow["cDistrictId"] = DBNull.Value;
                    newRow["cWorkplaceId"] = Guid.Empty;
                    newRow["cInstitutionId"] = Guid.Empty;
                    newRow["cAddress"] = dalnetix.Client.Win.SharedStrings.Resources.Strings.txtNotSpecified;
                    // The bound table needs a DATE_0201 column, or this assignment throws and the
                    // catch shows the error. The row is stamped with the day's date.
                    newRow["DATE_0201"] = this._dayBO.Values.Date;
                    _ds.Tables[0].Rows.Add(newRow);
                }

                // The row is found again on the grid side because the DataRow and the UltraGridRow
                // are separate objects.
                UltraGridRow newActivityRow = findNewRowInGrid();

                if (newActivityRow != null)
                {
                    // Only this row's cell gets the reduced list. Other rows keep the column-wide
                    // list, which can also hold types added from loaded data.
                    newActivityRow.Cells["cTypeId"].ValueList = _cellActTypesVL;
                }
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Redraws one activity without a full reload. It rewrites the bound DataRow from the VO,
        /// then recomputes colours and cell activation on the matching grid row. It returns quietly
        /// when no schedule is set or the activity is not in the grid.
        /// </summary>
        public void refreshActivity(ActivityVO pActivity)
        {
            try
            {
                if (_schedule == null)
                    return;

                // pActivity must not be null: its Id is read without a check, and the resulting
                // exception would be shown through the catch.
                DataRow dataSourceRow = getDataSourceRowByActivityId(pActivity.Id);
                if (dataSourceRow == null)
                    return;

                this.populateRowWithActivity(dataSourceRow, pActivity);

                UltraGridRow ultraGridRow = this.getUltraGridRowByActivityId(pActivity.Id);
                if (ultraGridRow == null)
                    return;

                this.updateRowProperties(ultraGridRow);
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Copies an ActivityVO onto the grid's column keys. Times are rounded to the nearest entry
        /// of the TimeRangeBO time list so they match items of the start and end value lists; a
        /// time equal to DateTime.MinValue becomes DBNull.
        /// </summary>
        private void populateRowWithActivity(DataRow pRow, ActivityVO pActivity)
        {
            try
            {
                // A rep reference that is not loaded yet is loaded through a UserBO first;
                // UserName is read from this same reference further down.
                if (pActivity.ReferencedRelatedObject2 != null && pActivity.ReferencedRelatedObject2 is UserVO 
                    && !(pActivity.ReferencedRelatedObject2 as UserVO).IsLoaded)
                {
                    UserBO user = new UserBO(pActivity.ReferencedRelatedObject2 as UserVO);
                    user.ensureLoaded();
                }

                pRow["cActivityId"] = pActivity.Id;
                Guid typeId = pActivity.Type.Id;

                // A type that is not among the planner's visible types is appended to the column
                // list, so the cell can still show a caption for it.
                if (!ValueListContains(_actTypesVL, typeId))
                {
                    ActivityTypeBO activityTypeBO = new ActivityTypeBO(ActivityTypeSL.Instance.GetItemById(typeId));
                    _actTypesVL.ValueListItems.Add(activityTypeBO.Values.Id, activityTypeBO.Values.TypeName);
                }

                // The row's type becomes the activity's type id.
                pRow["cTypeId"] = typeId;

                // cBEType keeps its previous value when there is no referenced object.
                if (pActivity.ReferencedObject != null)
                {
                    pRow["cBEType"] = pActivity.ReferencedObject.BeTypeNumber;
                }

                pRow["cTimeRange"] = pActivity.TimeRange;
                // getClosestTimeEntry rounds the time to a listed entry, so the stored value
                // equals an item of _timeStartVL or _timeEndVL.
                pRow["cTimeStart"] = pActivity.TimeStart == DateTime.MinValue ? System.DBNull.Value : (object)(new TimeRangeBO()).getClosestTimeEntry(pActivity.TimeStart).TimeValue;
              
                pRow["cTimeEnd"] =  pActivity.TimeEnd == DateTime.MinValue ? System.DBNull.Value : (object)(new TimeRangeBO()).getClosestTimeEntry(pActivity.TimeEnd).TimeValue;

                pRow["cInfo"] = pActivity.PlanNote;
                pRow["cSpecialization"] = pActivity.Specialization == null ? (object)DBNull.Value : (object)new ActivityBO(pActivity).getSpecializationName();
                // A missing district shows the localized "not specified" text, while cDistrictId
                // stays DBNull.
                pRow["cDistrict"] = pActivity.District == null ? (object)LocalizeKey("txtNotSpecified", "(not specified)") : (object)pActivity.District.GeoUnitName;
                pRow["cDistrictId"] = pActivity.District == null ? DBNull.Value : (object)pActivity.District.Id;
                // The workplace and rep ids are written only when the related objects have the
                // expected types; otherwise they become DBNull.
                pRow["cWorkplaceId"] = (pActivity.ReferencedRelatedObject1 != null && pActivity.ReferencedRelatedObject1 is WorkplaceVO) ? (object)pActivity.ReferencedRelatedObject1.Id : DBNull.Value;
                pRow["cRepId"] = (pActivity.ReferencedRelatedObject2 != null && pActivity.ReferencedRelatedObject2 is UserVO) ? (object)pActivity.ReferencedRelatedObject2.Id : DBNull.Value;
                pRow["cRepName"] = (pActivity.ReferencedRelatedObject2 != null && pActivity.ReferencedRelatedObject2 is UserVO) ? (object)((UserVO)pActivity.ReferencedRelatedObject2).UserName : DBNull.Value;
                // A person or institution reference fills cPerson and cAddress from the referenced
                // object, and any other referenced type clears both. With no referenced object at
                // all, both cells keep their previous values.
                if (pActivity.ReferencedObject != null)
                {
                    if (pActivity.ReferencedObject is PersonVO)
                    {
                        PersonVO personOrUserVO = pActivity.ReferencedObject as PersonVO;
                        WorkplaceVO workplaceVO = pActivity.ReferencedRelatedObject1 as WorkplaceVO;
                        pRow["cPerson"] = personOrUserVO.SortName;
                        pRow["cAddress"] = workplaceVO?.Address != null ? workplaceVO.Address.PrintName : (object)LocalizeKey("txtNotSpecified", "(not specified)");
                    }
                    else if (pActivity.ReferencedObject is InstitutionVO)
                    {
                        InstitutionVO institutionVO = pActivity.ReferencedObject as InstitutionVO;
                        // Only this branch writes cInstitutionId, which updateActivityData and
                        // grdActivities_AfterRowUpdate read for institution visits.
                        pRow["cInstitutionId"] = institutionVO.Id;
                        pRow["cPerson"] = institutionVO.SortName;
                        pRow["cAddress"] = institutionVO.Address == null ? (object)LocalizeKey("txtNotSpecified", "(not specified)") : (object)institutionVO.Address.PrintName;
                    }
                    else
                    {
                        pRow["cPerson"] = DBNull.Value;
                        pRow["cAddress"] = DBNull.Value;
                    }
                }
                pRow["cPersonId"] = (pActivity.ReferencedObject == null) ? (object)DBNull.Value : (object)pActivity.ReferencedObject.Id;

            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Full reload, run on demand and after every saved row. Between BeginUpdate and EndUpdate
        /// it rebuilds the value lists, loads the selected day's planner data for CurrentConfig and
        /// the selected target group (Guid.Empty when there is none), normalises each row, binds
        /// the result, reapplies the configuration, adds the placeholder, restores the schedule's
        /// active activity and auto-sizes the columns. Errors are shown, and EndUpdate runs in
        /// every case, including the early return when there is no schedule.
        /// </summary>
        public async Task RefreshData()
        {
            try
            {
                this.grdActivities.BeginUpdate();
                // Runs before the schedule check, so the value lists and the rep column's
                // visibility are set even when nothing is loaded.
                initializeGrid();//initialize and bind value list types
                if (this._schedule == null)
                {
                    return;
                }
                // Clears the data set bound at construction; the grid is bound to _ds further
                // down.
                this._activitiesDS.Clear();
                this._dayBO = this._schedule.SelectedScheduleDay;
                DataSet activitiesPlanner = await this._dayBO.LoadActivitiesPlannerAsync(CurrentConfig, AppSession.Instance.SelectedTargetGroup != null ? AppSession.Instance.SelectedTargetGroup.Id : Guid.Empty);
                this._ds = activitiesPlanner;

                // ChangeColumnTypes with a null field list converts the table's configured
                // columns. On failure the message tells the user that default values are used, and
                // loading goes on.
                if (!GridConfig_new.ChangeColumnTypes(this._ds.Tables[0], (List<welvolor.dalnetix.Core.Values.SearchConfig.SearchConfigFieldVO>)null))
                    AppMessageBox.Show(LocalizeKey("grdWrongValues", "Profile columns contain wrong values. They will be replaced by default value (-1 or 1.1.1970 for dates)."), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);

                foreach (DataRow item in this._ds.Tables[0].Rows)
                {
                    // Each column may be missing from the loaded table, hence the Contains checks.
                    // When cTypeId is present, it is cast to Guid, so it must not be DBNull.
                    if (this._ds.Tables[0].Columns.Contains("cTypeId"))
                    {
                        Guid ldActType = (Guid)item["cTypeId"];
                        if (!ValueListContains(this._actTypesVL, ldActType))
                        {
                            ActivityTypeBO activityTypeBO = new ActivityTypeBO(ActivityTypeSL.Instance.GetItemById(ldActType));
                            this._actTypesVL.ValueListItems.Add(activityTypeBO.Values.Id, activityTypeBO.Values.TypeName);
                        }
                    }
                    if (this._ds.Tables[0].Columns.Contains("cTimeRange"))
                    {
                        // The stored range is read as a string key, with DBNull read as an empty
                        // string, and mapTimeRangeKey turns it into a TimeRangeType. Its byte
                        // value is the key used by the _timeRangeVL items.
                        item["cTimeRange"] = (byte)(int)ActivityBO.mapTimeRangeKey(item["cTimeRange"] == DBNull.Value ? "" : (System.String)item["cTimeRange"]);
                    }
                    if (this._ds.Tables[0].Columns.Contains("cTimeStart"))
                    {
                        // Rounds loaded times to the nearest list entry, as
                        // populateRowWithActivity does, so reloaded rows hold the same kind of
                        // values as edited ones.
                        item["cTimeStart"] = item["cTimeStart"] == DBNull.Value ? (object)DBNull.Value : (object)(new TimeRangeBO()).getClosestTimeEntry((DateTime)item["cTimeStart"]).TimeValue;
                    }
                    if (this._ds.Tables[0].Columns.Contains("cTimeEnd"))
                    {
                        item["cTimeEnd"] = item["cTimeEnd"] == DBNull.Value ? (object)DBNull.Value : (object)(new TimeRangeBO()).getClosestTimeEntry((DateTime)item["cTimeEnd"]).TimeValue;
                    }
                    if (this._ds.Tables[0].Columns.Contains("cInfo"))
                    {
                        // Empty info is stored as an empty string rather than DBNull.
                        item["cInfo"] = (item["cInfo"] == DBNull.Value ? "" : (string)item["cInfo"]);
                    }
                    if (this._ds.Tables[0].Columns.Contains("cSpecialization"))
                    {
                        // Missing specialization and district values show the localized "not
                        // specified" text.
                        item["cSpecialization"] = item["cSpecialization"] == DBNull.Value ? (object)LocalizeKey("txtNotSpecified", "(not specified)") : (object)(string)item["cSpecialization"];
                    }
                    if (this._ds.Tables[0].Columns.Contains("cDistrict"))
                    {
                        item["cDistrict"] = item["cDistrict"] == DBNull.Value ? (object)LocalizeKey("txtNotSpecified", "(not specified)") : (object)(string)item["cDistrict"];
                    }
                    // The cBEType code decides how person and address are normalised. Codes 10 and
                    // 12 keep the name (an empty string when DBNull) and fill a missing address
                    // with the localized text, and 12 also keeps cInstitutionId as loaded. Every
                    // other code clears both cells. Rows with a DBNull code are left as loaded.
                    if (this._ds.Tables[0].Columns.Contains("cBEType") && item["cBEType"] != DBNull.Value)
                    {
                        switch ((int)item["cBEType"])
                        {
                            case 10:
                                item["cPerson"] = item["cPerson"] == DBNull.Value ? "" : (string)item["cPerson"];
                                item["cAddress"] = item["cAddress"] == DBNull.Value ? (object)LocalizeKey("txtNotSpecified", "(not specified)") : (object)(string)item["cAddress"];
                                break;
                            case 12:
                                item["cInstitutionId"] = item["cInstitutionId"] == DBNull.Value ? DBNull.Value : item["cInstitutionId"];
                                item["cPerson"] = item["cPerson"] == DBNull.Value ? "" : (string)item["cPerson"];
                                item["cAddress"] = item["cAddress"] == DBNull.Value ? (object)LocalizeKey("txtNotSpecified", "(not specified)") : (object)(string)item["cAddress"];
                                break;
                            default:
                                item["cPerson"] = DBNull.Value;
                                item["cAddress"] = DBNull.Value;
                                break;
                        }
                    }
                }

                // Binding replaces the data set from construction. From here on the grid,
                // getDataSourceRowByActivityId and ensureNewActivityRow all work on _ds.
                this.grdActivities.DataSource = this._ds;
                // ApplyGridConfig, which also calls updateGridColumnsOrder, runs on the newly
                // bound band, so the configured visibility and the fixed column order hold after
                // every reload.
                ApplyGridConfig();
                ensureNewActivityRow();
                // Makes the schedule's active activity the active row and the only selected row.
                // The flag is cleared so grdActivities_AfterSelectChange stays silent; the
                // schedule is told directly, with false as the last argument.
                if (this._schedule != null && this._schedule.ActiveActivity != null)
                {
                    this._fireActivityChanged = false;
                    this.setActiveRowInGrid(this._schedule.ActiveActivity);
                    List<ActivityVO> activeActivityList = new List<ActivityVO> { this._schedule.ActiveActivity };
                    this.setSelectedRowsInGrid(activeActivityList);
                    this._schedule.RaiseSelectedActivitiesChanged(this, activeActivityList, false);
                    this._fireActivityChanged = true;
                }
                // Each column gets a minimum width of 100 before it is auto-sized to the visible
                // rows, so narrow content cannot shrink it below that.
                foreach (UltraGridColumn column in this.grdActivities.DisplayLayout.Bands[0].Columns)
                {
                    column.MinWidth = 100;
                    column.PerformAutoResize(PerformAutoSizeType.VisibleRows);
                }

                // Users without view rights on dvInfo lose the info and note columns. Columns the
                // configuration already hid are left alone, so this step can only hide columns,
                // never show them.
                bool useInfo = AppSession.Instance.IsUserInRole(SectionType.dvInfo, ActionType.View);

                if (grdActivities.DisplayLayout.Bands[0].Columns.Exists("cInfo") && !grdActivities.DisplayLayout.Bands[0].Columns["cInfo"].Hidden)
                    grdActivities.DisplayLayout.Bands[0].Columns["cInfo"].Hidden = !useInfo;
                if (grdActivities.DisplayLayout.Bands[0].Columns.Exists("ACTNOTE_0200") && !grdActivities.DisplayLayout.Bands[0].Columns["ACTNOTE_0200"].Hidden)
                    grdActivities.DisplayLayout.Bands[0].Columns["ACTNOTE_0200"].Hidden = !useInfo;
                if (grdActivities.DisplayLayout.Bands[0].Columns.Exists("PLANNOTE_0200") && !grdActivities.DisplayLayout.Bands[0].Columns["PLANNOTE_0200"].Hidden)
                    grdActivities.DisplayLayout.Bands[0].Columns["PLANNOTE_0200"].Hidden = !useInfo;
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
            finally
            {
                this.grdActivities.EndUpdate();
            }
        }

        /// <summary>
        /// Reflects a selection made elsewhere in the schedule without raising events back. The
        /// active row always follows the schedule; the selected rows are replaced only when
        /// pForceCallBack is true.
        /// </summary>
        public void refreshAfterSelectedAppointmentChanged(bool pForceCallBack)
        {
            this._fireActivityChanged = false;
            this.setActiveRowInGrid(this._schedule.ActiveActivity);
            if (pForceCallBack)
            {
                this.setSelectedRowsInGrid(this._schedule.SelectedActivities);
            }
            this._fireActivityChanged = true;
        }

        /// <summary>
        /// Turns an edited DataRow into the day's ActivityVO and hands it to the schedule. It gets
        /// the activity by id (asking for a new one when _newRequested is set) and copies type,
        /// time range, times, note and percentage. It then sets the reference according to the
        /// activity type, raises ActiveActivityChanged and calls updateActivity. Deleted or
        /// detached rows, unknown activities, reversed times and failed double-visit-summary checks
        /// end it without saving.
        /// </summary>
        private void updateActivityData(DataRow pRow)
        {
            try
            {
                // Deleted or detached rows can no longer be read by column, so they are ignored.
                if (pRow.RowState == DataRowState.Deleted || pRow.RowState == DataRowState.Detached)
                    return;

                GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.ShowBusy);

                // _newRequested is used here and reset at once, whether or not an activity comes
                // back.
                ActivityVO tmpActivity = this._dayBO.getActivity((Guid)pRow["cActivityId"], _newRequested);
                _newRequested = false;
                if (tmpActivity == null)
                {
                    return;
                }

                ActivityBO tmpActivityBO = new ActivityBO(tmpActivity);
                tmpActivity.Type = ActivityTypeSL.Instance.GetItemById((Guid)pRow["cTypeId"]);
                int tmpInt;
                // A time range that does not parse as an int falls back to the system default
                // range.
                if (!int.TryParse(pRow["cTimeRange"].ToString(), out tmpInt))
                {
                    tmpInt = AppSession.Instance.SystemInfo.Values.DefaultActivityTimerange;
                }
                DateTime tmpStartTime = pRow["cTimeStart"] == DBNull.Value ? DateTime.MinValue : (DateTime)pRow["cTimeStart"];
                DateTime tmpEndTime = pRow["cTimeEnd"] == DBNull.Value ? DateTime.MinValue : (DateTime)pRow["cTimeEnd"];
                // A missing time becomes DateTime.MinValue. So a start of 10:00 with a DBNull end
                // compares greater and is rejected with a message, while two DBNull times pass.
                if (tmpStartTime > tmpEndTime)
                {
                    AppMessageBox.Show(dalnetix.Client.Win.SharedStrings.Resources.Strings.msgInvalidActivityTimeRange, dalnetix.Client.Win.SharedStrings.Resources.Strings.titError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // The int is narrowed to byte before it becomes ActivityTimeRangeType, matching
                // the byte keys of _timeRangeVL; in the default unchecked context a value above
                // 255 wraps.
                tmpActivityBO.updateActivityValues((ActivityVO.ActivityTimeRangeType)(int)((byte)tmpInt), tmpStartTime,
                                                        tmpEndTime);

                tmpActivityBO.Values.PlanNote = pRow["cInfo"].ToString();

                // A present, non-null percentage cell is used as it is. Otherwise the type's
                // default is used if it is in the type's allowed list; if not, the percentage is
                // cleared.
                if (pRow.Table.Columns.Contains(percentageDuration) && pRow[percentageDuration].GetType() != typeof(DBNull))
                {
                    tmpActivityBO.Values.PercentageDuration = (decimal?)pRow[percentageDuration];
                }
                else
                {
                    if (tmpActivityBO.Values.Type.ActivityDetail != null && tmpActivityBO.Values.Type.ActivityDetail.DefaultPercentageDuration.HasValue && tmpActivityBO.Values.Type.ActivityDetail.PercentageDurationList.Contains(tmpActivityBO.Values.Type.ActivityDetail.DefaultPercentageDuration.Value))
                    {
                        tmpActivityBO.Values.PercentageDuration = tmpActivityBO.Values.Type.ActivityDetail.DefaultPercentageDuration;
                    } else
                    {
                        tmpActivityBO.Values.PercentageDuration = null;
                    }
                }

                // The first matching branch sets the reference. Multi-target clears it; a double
                // visit with assessment needs both a workplace and a rep; institution and person
                // visits look up cInstitutionId or cWorkplaceId; summaries and no-target double
                // visits use the rep. Any other type falls back to the data owner when it has
                // neither a reference nor targets.
                if (tmpActivity.Type.ActivityDetailControl == ActivityTypeVO.ActivityDetailControlType.MultiTarget)
                {
                    tmpActivityBO.Values.ReferencedObject = null;
                }

                else if (tmpActivity.Type.IsDoubleVisitWithAssessment)
                {
                    // Without both a workplace and a rep, the double visit keeps its previous
                    // reference.
                    if (pRow["cWorkplaceId"] != DBNull.Value && pRow["cRepId"] != DBNull.Value)
                    {
                        PersonBO tmpPersonBO = new PersonBO();

                        tmpPersonBO.findByWorkplace((Guid)pRow["cWorkplaceId"]);
                        tmpActivityBO.updateActivityValues(tmpPersonBO, new UserVO((Guid)pRow["cRepId"]), ActivityTypeVO.ActivityTypes.DoubleVisit);
                    }
                }
                else if ((tmpActivity.Type.ActivityDetailControl == ActivityTypeVO.ActivityDetailControlType.InstitutionVisit || tmpActivity.Type.IsInstitutionVisit || tmpActivity.Type.IsServiceVisitInstitution))
                {
                    InstitutionBO currentInstitutionBO = new InstitutionBO();
                    // cInstitutionId must hold a Guid here. A DBNull cell makes the cast throw,
                    // and the catch shows the error.
                    currentInstitutionBO.find((Guid)pRow["cInstitutionId"]);
                    currentInstitutionBO.ensureLoaded();
                    tmpActivityBO.updateActivityValues(currentInstitutionBO);
                }
                else if (tmpActivity.Type.ActivityDetailControl == ActivityTypeVO.ActivityDetailControlType.PersonVisit || tmpActivity.Type.IsPersonVisit || tmpActivity.Type.IsServiceVisitPerson || tmpActivity.Type.IsPersonVisitAdvertising || tmpActivity.Type.IsPersonVisitOther)
                {
                    PersonBO tmpPersonBO = new PersonBO();
                    // The person is found through the workplace id, which is the value the person
                    // drop-down puts into the row.
                    tmpPersonBO.findByWorkplace((Guid)pRow["cWorkplaceId"]);

                    tmpActivityBO.updateActivityValues(tmpPersonBO);
                }
                else if (tmpActivity.Type.IsDoubleVisitSummary)
                {
                    // A rep can have only one summary on this day, and only after an activity with
                    // assessment exists for them. Either failure shows a warning and stops without
                    // saving.
                    if (!this._dayBO.haveUserDVSummary(new UserVO((Guid)pRow["cRepId"])))
                    {
                        if (!this._dayBO.haveUserDVWithAssessment(new UserVO((Guid)pRow["cRepId"])))
                        {
                            AppMessageBox.Show(this, LocalizeKey("msgWarningDVSummaryAssDoesntExist", "You must create Activity with assessment, first!!! "));
                            return;
                        }
                        else
                        {
                            tmpActivity.ReferencedObject = new UserVO((Guid)pRow["cRepId"]);
                            tmpActivity.ReferencedRelatedObject2 = new UserVO((Guid)pRow["cRepId"]);
                        }
                    }
                    else
                    {
                        AppMessageBox.Show(this, LocalizeKey("msgWarningDVSummaryAlreadyExist", "This user already have DV Summary"));
                        return;
                    }
                }
                else if (tmpActivity.Type.ActivityDetailControl == ActivityTypeVO.ActivityDetailControlType.DoubleVisitNoTarget)
                {
                    if (pRow["cRepId"] != DBNull.Value)
                    {
                        tmpActivity.ReferencedObject = new UserVO((Guid)pRow["cRepId"]);
                        tmpActivity.ReferencedRelatedObject2 = new UserVO((Guid)pRow["cRepId"]);
                    }
                }
                else
                {
                    // Other types with no reference and no targets are assigned to the data owner
                    // user.
                    if (tmpActivity.ReferencedObject == null)
                    {
                        if (tmpActivity.Targets == null || tmpActivity.Targets.Count == 0)
                        {
                            tmpActivity.ReferencedObject = AppSession.Instance.DataOwnerUser.Values;
                        }
                    }
                }

                // The schedule is told this is the active activity before it stores the update.
                this._schedule.RaiseActiveActivityChanged(tmpActivity);
                this._schedule.updateActivity(tmpActivity);
            }
            catch (Exception ex)
            {
                // HideBusy is requested here and again in finally, so a failure sends two hide
                // requests.
                GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.HideBusy);
                AppSession.showErrorMessage(ex);
                return;
            }
            finally
            {
                GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.HideBusy);
            }
        }

        /// <summary>
        /// Prepares columns and lookup lists before data is bound. The rep columns are shown only
        /// for managers. The type lists are rebuilt from the planner's visible types on every call,
        /// while the time-range and time lists are built only on the first call.
        /// </summary>
        private void initializeGrid()
        {
            try
            {
                grdActivities.DisplayLayout.Bands[0].Columns["cRepName"].Hidden = true;
                grdActivities.DisplayLayout.Bands[0].Columns["cRepId"].Hidden = true;

                // Loads the owner's person when its type is missing, because IsManager and
                // IsRepresentative are read from it below and in ApplyGridConfig.
                if (AppSession.Instance.DataOwnerUser.Values.Person.Type == null)
                    AppSession.Instance.DataOwnerUser.EnsurePersonLoaded();

                if (AppSession.Instance.DataOwnerUser.Values.Person.Type.IsManager)
                    grdActivities.DisplayLayout.Bands[0].Columns["cRepName"].Hidden = false;

                //initialize and bind value list types

                this._actTypesVL = new Infragistics.Win.ValueList();
                this._cellActTypesVL = new Infragistics.Win.ValueList();

                //getting types
                foreach (ActivityTypeVO tmpActTypeVO in ActivityTypeSL.Instance.ListOfVisibleActivityTypesInPlanner(AppSession.Instance.DataOwnerUser))
                {
                    // Types used in the state machine are never offered. Representatives also do
                    // not get the double visit with assessment or the double visit summary types.
                    if (!tmpActTypeVO.IsUsedInStateMachine)
                        if (!AppSession.Instance.DataOwnerUser.Values.Person.Type.IsRepresentative || (!tmpActTypeVO.IsDoubleVisitWithAssessment && !tmpActTypeVO.IsDoubleVisitSummary))
                        {
                            // Display names use the configured application culture.
                            this._actTypesVL.ValueListItems.Add(tmpActTypeVO.Id, tmpActTypeVO.DisplayName(ClientWinCFG.AppCulture));
                            this._cellActTypesVL.ValueListItems.Add(tmpActTypeVO.Id, tmpActTypeVO.DisplayName(ClientWinCFG.AppCulture));
                        } 
                }

                grdActivities.DisplayLayout.Bands[0].Columns["cTypeId"].ValueList = _actTypesVL;
                grdActivities.DisplayLayout.Bands[0].Columns["cTypeId"].Style = ColumnStyle.DropDownList;
                grdActivities.DisplayLayout.Bands[0].Columns["cTypeId"].Hidden = false;

                // init time range
                if (this._timeRangeVL == null)
                {
                    this._timeRangeVL = new Infragistics.Win.ValueList();
                    foreach (TimeRangeBO tmpTime in TimeRangeBO.List())
                    {
                        // Keys are boxed bytes, so they compare equal to the byte values stored in
                        // cTimeRange.
                        this._timeRangeVL.ValueListItems.Add((Byte)(int)tmpTime.Type, tmpTime.Caption);
                    }
                    grdActivities.DisplayLayout.Bands[0].Columns["cTimeRange"].ValueList = _timeRangeVL;
                    grdActivities.DisplayLayout.Bands[0].Columns["cTimeRange"].Style = ColumnStyle.DropDownList;
                    grdActivities.DisplayLayout.Bands[0].Columns["cTimeRange"].Hidden = false;
                    grdActivities.DisplayLayout.Bands[0].Columns["cTimeRange"].AutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
                }

                // init time start and end
                if (this._timeStartVL == null)
                {
                    this._timeStartVL = new Infragistics.Win.ValueList();
                    this._timeEndVL = new Infragistics.Win.ValueList();
                    foreach (TimeRangeBO.TimeEntry tmpTime in new TimeRangeBO().TimeList(false))
                    {
                        this._timeStartVL.ValueListItems.Add(tmpTime.TimeValue, tmpTime.Caption);
                        this._timeEndVL.ValueListItems.Add(tmpTime.TimeValue, tmpTime.Caption);
                    }

                    // EditorControl is cleared so the value list drives editing. The HH:mm format
                    // shows 24-hour times and replaces the designer's hh:mm tt.
                    grdActivities.DisplayLayout.Bands[0].Columns["cTimeStart"].EditorControl = null;
                    grdActivities.DisplayLayout.Bands[0].Columns["cTimeStart"].Format = "HH:mm";
                    grdActivities.DisplayLayout.Bands[0].Columns["cTimeStart"].ValueList = _timeStartVL;

                    grdActivities.DisplayLayout.Bands[0].Columns["cTimeEnd"].EditorControl = null;
                    grdActivities.DisplayLayout.Bands[0].Columns["cTimeEnd"].Format = "HH:mm";
                    grdActivities.DisplayLayout.Bands[0].Columns["cTimeEnd"].ValueList = _timeEndVL;

                    grdActivities.DisplayLayout.Bands[0].Columns["cTimeStart"].Style = ColumnStyle.DropDownList;
                    grdActivities.DisplayLayout.Bands[0].Columns["cTimeStart"].Hidden = false;
                    grdActivities.DisplayLayout.Bands[0].Columns["cTimeEnd"].Style = ColumnStyle.DropDownList;
                    grdActivities.DisplayLayout.Bands[0].Columns["cTimeEnd"].Hidden = false;
                    grdActivities.DisplayLayout.Bands[0].Columns["cTimeStart"].AutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;

                    grdActivities.DisplayLayout.Bands[0].Columns["cTimeEnd"].AutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
                    // The person cell gets SuggestAppend auto-complete; this is set once, together
                    // with the time lists.
                    grdActivities.DisplayLayout.Bands[0].Columns["cPerson"].AutoCompleteMode = Infragistics.Win.AutoCompleteMode.SuggestAppend;
                }
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Sets a row's colours and which cells can be edited, based on its type, its activity and
        /// the day's read-only flag. It is called from InitializeRow, after a type is chosen from
        /// the list, and by refreshActivity. The placeholder is grey, other rows are coloured by
        /// visit kind, and the row selector gets ActivityBO's colour. Multi-target rows also get
        /// their target names written into the person cell.
        /// </summary>
        private void updateRowProperties(UltraGridRow pRow)
        {
            try
            {
                ActivityTypeBO activityTypeBO = new ActivityTypeBO(ActivityTypeSL.Instance.GetItemById((Guid)pRow.Cells["cTypeId"].Value));
                Guid activityId = (Guid)pRow.Cells["cActivityId"].Value;
                // When the day has no activity for this id, a new ActivityVO of the row's type on
                // this day is created, so the type tests below have something to read.
                ActivityVO tmpActivityVO = this._dayBO.getActivity(activityId, false);
                ActivityBO tmpActivityBO = new ActivityBO(tmpActivityVO);
                if (tmpActivityVO == null)
                {
                    tmpActivityVO = new ActivityVO(activityTypeBO.Values, this._dayBO.Values);
                }
                // Guid.Empty marks the placeholder row.
                if (activityId == Guid.Empty)
                {
                    pRow.Appearance.BackColor = Color.WhiteSmoke;
                    pRow.Appearance.ForeColor = Color.Gray;
                }
                else
                {
                    // Person visits are Honeydew, institution visits Ivory, and all other types
                    // AntiqueWhite.
                    pRow.Appearance.BackColor = tmpActivityVO.Type.IsPersonVisit || tmpActivityVO.Type.IsPersonVisitAdvertising || tmpActivityVO.Type.IsPersonVisitOther ||tmpActivityVO.Type.ActivityDetailControl == ActivityTypeVO.ActivityDetailControlType.PersonVisit ? Color.Honeydew : (tmpActivityVO.Type.IsInstitutionVisit || tmpActivityVO.Type.ActivityDetailControl == ActivityTypeVO.ActivityDetailControlType.InstitutionVisit) ? Color.Ivory : Color.AntiqueWhite;
                }

                // The type can be changed only while the activity is new.
                pRow.Cells["cTypeId"].Activation = Infragistics.Win.UltraWinGrid.Activation.ActivateOnly;
                if (tmpActivityVO.IsNew == true)
                {
                    pRow.Cells["cTypeId"].Activation = Infragistics.Win.UltraWinGrid.Activation.AllowEdit;
                }
                pRow.Cells["cTimeRange"].Activation = this._dayBO.IsReadOnly ? Infragistics.Win.UltraWinGrid.Activation.ActivateOnly : Infragistics.Win.UltraWinGrid.Activation.AllowEdit;
                pRow.Cells["cTimeStart"].Activation = this._dayBO.IsReadOnly ? Infragistics.Win.UltraWinGrid.Activation.ActivateOnly : Infragistics.Win.UltraWinGrid.Activation.AllowEdit;
                pRow.Cells["cTimeEnd"].Activation = this._dayBO.IsReadOnly ? Infragistics.Win.UltraWinGrid.Activation.ActivateOnly : Infragistics.Win.UltraWinGrid.Activation.AllowEdit;
                pRow.Cells["cPerson"].Activation = Infragistics.Win.UltraWinGrid.Activation.ActivateOnly;
                pRow.Cells["cRepName"].Activation = Infragistics.Win.UltraWinGrid.Activation.ActivateOnly;
                // On a writable day and for an open activity, the person cell becomes editable for
                // person, institution and assessment visit types; it stays locked while the report
                // status is StandardQuestionnaireInProgress or Resubmitted.
                if (!this._dayBO.IsReadOnly &&
                    !tmpActivityVO.Closed)
                {
                    if (tmpActivityVO.Type.ActivityDetailControl == ActivityTypeVO.ActivityDetailControlType.InstitutionVisit
                        || tmpActivityVO.Type.ActivityDetailControl == ActivityTypeVO.ActivityDetailControlType.PersonVisit
                        || tmpActivityVO.Type.IsPersonVisit 
                        || tmpActivityVO.Type.IsDoubleVisitWithAssessment
                        || tmpActivityVO.Type.IsServiceVisitPerson
                        || tmpActivityVO.Type.IsServiceVisitInstitution
                        || tmpActivityVO.Type.IsInstitutionVisit
                        || tmpActivityVO.Type.IsPersonVisitAdvertising
                        || tmpActivityVO.Type.IsPersonVisitOther)
                    {
                        if (!(tmpActivityVO.ReportStatus == ActivityVO.ActivityReportStatus.StandardQuestionnaireInProgress
                            || tmpActivityVO.ReportStatus == ActivityVO.ActivityReportStatus.Resubmitted))

                            pRow.Cells["cPerson"].Activation = Infragistics.Win.UltraWinGrid.Activation.AllowEdit;
                    }
                }

                // The rep cell follows the same rules for the double-visit summary, assessment and
                // no-target types.
                if (!this._dayBO.IsReadOnly &&
                    !tmpActivityVO.Closed)
                {
                    if (tmpActivityVO.Type.IsDoubleVisitSummary || tmpActivityVO.Type.IsDoubleVisitWithAssessment || tmpActivityVO.Type.ActivityDetailControl == ActivityTypeVO.ActivityDetailControlType.DoubleVisitNoTarget)
                    {
                        if (!(tmpActivityVO.ReportStatus == ActivityVO.ActivityReportStatus.StandardQuestionnaireInProgress ||
                            tmpActivityVO.ReportStatus == ActivityVO.ActivityReportStatus.Resubmitted))
                            pRow.Cells["cRepName"].Activation = Infragistics.Win.UltraWinGrid.Activation.AllowEdit;
                    }
                }

                pRow.Cells["cInfo"].Activation = this._dayBO.IsReadOnly ? Infragistics.Win.UltraWinGrid.Activation.ActivateOnly : Infragistics.Win.UltraWinGrid.Activation.AllowEdit;
                pRow.Cells["cSpecialization"].Activation = Infragistics.Win.UltraWinGrid.Activation.ActivateOnly;
                pRow.Cells["cDistrict"].Activation = Infragistics.Win.UltraWinGrid.Activation.ActivateOnly;
                pRow.Cells["cAddress"].Activation = Infragistics.Win.UltraWinGrid.Activation.ActivateOnly;

                // Multi-target activities show their targets' names in the person cell; the
                // targets are loaded when the activity does not hold them yet.
                if (activityTypeBO.Values.ActivityDetailControl == ActivityTypeVO.ActivityDetailControlType.MultiTarget)
                {
                    if (tmpActivityBO.Values.Targets == null)
                        tmpActivityBO.Values.Targets = ActivityTargetBO.GetTargetForActivity(tmpActivityBO.Values);
                    pRow.Cells["cPerson"].Value = tmpActivityBO.Values.TargetsDisplayName;

                    // Update writes the new text to the DataRow. The flag stops
                    // grdActivities_AfterRowUpdate from treating this as a user edit and saving
                    // it.
                    IsGridBeingUpdated = true;
                    pRow.Update();
                    IsGridBeingUpdated = false;
                }

                pRow.RowSelectorAppearance.BackColor = tmpActivityBO.GetColorForGridSelector();

                // The percentage cell is handled only when its column is configured and the day is
                // writable.
                if (pRow.Cells.Exists(percentageDuration) && !this._dayBO.IsReadOnly)
                {
                    if (activityTypeBO.Values.ActivityDetail.ShowPercentageDuration
                        && tmpActivityBO.Values.Type.ActivityDetail.PercentageDurationList != null)
                    {
                        Infragistics.Win.ValueList vl = new Infragistics.Win.ValueList();
                        // 100 is added to the type's own list when it is missing, so it is always
                        // one of the choices.
                        if (!tmpActivityBO.Values.Type.ActivityDetail.PercentageDurationList.Contains(100))
                            tmpActivityBO.Values.Type.ActivityDetail.PercentageDurationList.Add(100);
                        // Items are shown with the N2 format, so 50 appears with two decimals.
                        vl.ValueListItems.AddRange(tmpActivityBO.Values.Type.ActivityDetail.PercentageDurationList.Select(x => new ValueListItem(x, x.ToString("N2"))).ToArray());
                        pRow.Cells[percentageDuration].ValueList = vl;
                        // This sets activation on the whole column, not only on this cell.
                        pRow.Cells[percentageDuration].Column.CellActivation = Activation.AllowEdit;
                        // A new row with no value gets the type's default when that is an allowed
                        // choice, otherwise 100.
                        if (tmpActivityVO.IsNew && pRow.Cells[percentageDuration].Value.GetType() == typeof(DBNull))
                        {
                            if (activityTypeBO.Values.ActivityDetail.DefaultPercentageDuration.HasValue && activityTypeBO.Values.ActivityDetail.PercentageDurationList.Contains(activityTypeBO.Values.ActivityDetail.DefaultPercentageDuration.Value))
                            {
                                pRow.Cells[percentageDuration].Value = activityTypeBO.Values.ActivityDetail.DefaultPercentageDuration;
                            }
                            else
                            {
                                pRow.Cells[percentageDuration].Value = 100;
                            }
                        }
                    }
                    else
                    {
                        // Types that do not show a percentage lose the list, and their value is
                        // cleared.
                        pRow.Cells[percentageDuration].ValueList = null;
                        pRow.Cells[percentageDuration].Value = DBNull.Value;
                    }
                }
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Setup done only at run time and skipped in the designer. It localizes the controls,
        /// binds the empty schema and attaches cePerson and ceRep as the lookup lists of the person
        /// and rep columns.
        /// </summary>
        private void InitializeComponents()
        {
            if (this.IsDesignMode)
                return;

            localizeUserControlControls(this);

            // try-finish because of visual studio designer
            try
            {
                initializeActivitiesDS();
            }
            catch
            {

            }

            // cPerson starts with cePerson; the edit handlers switch it to ceInstitution for
            // institution visits and back again.
            grdActivities.DisplayLayout.Bands[0].Columns["cPerson"].ValueList = cePerson;
            grdActivities.DisplayLayout.Bands[0].Columns["cRepName"].ValueList = ceRep;
        }

        /// <summary>
        /// The first edit of the placeholder turns it into a new activity: it gets a new Guid,
        /// normal colours and empty person and rep text. Its id is no longer empty, so
        /// ensureNewActivityRow adds a new placeholder on the next refresh.
        /// </summary>
        private void grdActivities_AfterEnterEditMode(object sender, EventArgs e)
        {

            if (IsReadOnly)
                return;

            UltraGridRow tmpRow = this.grdActivities.ActiveRow;
            if ((Guid)tmpRow.Cells["cActivityId"].Value == Guid.Empty)
            {
                tmpRow.Cells["cActivityId"].Value = Guid.NewGuid();
                tmpRow.Appearance.BackColor = Color.White;
                tmpRow.Appearance.ForeColor = Color.Black;
                tmpRow.Cells["cPerson"].Value = "";
                tmpRow.Cells["cRepName"].Value = "";
            }
        }

        /// <summary>
        /// After the user leaves the person or rep cell, turns the chosen drop-down value, a Guid
        /// held as the cell value, into its object and fills the dependent cells. Empty text, or
        /// text that is not a Guid such as typed free text, leaves the row unchanged.
        /// </summary>
        private void grdActivities_AfterExitEditMode(object sender, EventArgs e)
        {
            if (IsReadOnly)
                return;

            UltraGridCell tmpCell = grdActivities.ActiveCell;
            if (tmpCell == null)
                return;

            if (tmpCell.Column.Key.Equals("cPerson"))
            {
                try
                {
                    GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.ShowBusy);
                    string tmpStr = tmpCell.Value.ToString();
                    if (string.IsNullOrEmpty(tmpStr))
                        return;

                    try
                    {
                        // ConvertFromString throws for text that is not a Guid; both that and a
                        // null result end the handler with no changes.
                        if (new GuidConverter().ConvertFromString(tmpStr) == null)
                            return;
                    }
                    catch
                    {
                        return;
                    }

                    // For person types the value is read as a workplace id, because cePerson's
                    // value member is Workpl_Id. An unknown id resets the workplace, person,
                    // district and address cells.
                    ActivityTypeBO tmpActTypeBO = new ActivityTypeBO(ActivityTypeSL.Instance.GetItemById((Guid)grdActivities.ActiveRow.Cells["cTypeId"].Value));
                    if (tmpActTypeBO.Values.ActivityDetailControl == ActivityTypeVO.ActivityDetailControlType.PersonVisit
                        || tmpActTypeBO.Values.IsPersonVisit
                        || tmpActTypeBO.Values.IsServiceVisitPerson
                        || tmpActTypeBO.Values.IsDoubleVisitWithAssessment
                        || tmpActTypeBO.Values.IsPersonVisitAdvertising
                        || tmpActTypeBO.Values.IsPersonVisitOther)
                    {
                        PersonBO tmpPersonBO = new PersonBO();
                        if (!tmpPersonBO.findByWorkplace(new Guid(tmpCell.Value.ToString())))
                        {//if guid was not found than make an empty row.
                            this.grdActivities.ActiveRow.Cells["cWorkplaceId"].Value = Guid.Empty;
                            this.grdActivities.ActiveRow.Cells["cPersonId"].Value = Guid.Empty;
                            this.grdActivities.ActiveRow.Cells["cPerson"].Value = "";
                            this.grdActivities.ActiveRow.Cells["cDistrict"].Value = LocalizeKey("txtNotSpecified", "(not specified)");
                            this.grdActivities.ActiveRow.Cells["cAddress"].Value = LocalizeKey("txtNotSpecified", "(not specified)");
                        }
                        else
                        {
                            // cPerson keeps the workplace Guid as its value, which cePerson
                            // displays as the person's name.
                            this.grdActivities.ActiveRow.Cells["cWorkplaceId"].Value = tmpPersonBO.Workplace.Values.Id;
                            this.grdActivities.ActiveRow.Cells["cPersonId"].Value = tmpPersonBO.Values.Id;
                            this.grdActivities.ActiveRow.Cells["cDistrict"].Value = (tmpPersonBO.Workplace.HasDistrict) ? tmpPersonBO.Workplace.getDistrictName() : LocalizeKey("txtNotSpecified", "(not specified)");
                            this.grdActivities.ActiveRow.Cells["cAddress"].Value = tmpPersonBO.Workplace.getAddressName();
                        }
                    }
                    else if (tmpActTypeBO.Values.ActivityDetailControl == ActivityTypeVO.ActivityDetailControlType.InstitutionVisit
                        || tmpActTypeBO.Values.IsServiceVisitInstitution
                        || tmpActTypeBO.Values.IsInstitutionVisit)
                    {
                        // For institution types the value is read as Inst_Id. On success the
                        // workplace and person ids are set to Guid.Empty, and cInstitutionId holds
                        // the institution.
                        InstitutionBO tmpInstitutionBO = new InstitutionBO();
                        if (!tmpInstitutionBO.find(new Guid(tmpCell.Value.ToString()))) //if guid was not found than make an empty row.
                        {
                            this.grdActivities.ActiveRow.Cells["cWorkplaceId"].Value = Guid.Empty;
                            this.grdActivities.ActiveRow.Cells["cPersonId"].Value = Guid.Empty;
                            this.grdActivities.ActiveRow.Cells["cPerson"].Value = "";
                            this.grdActivities.ActiveRow.Cells["cDistrict"].Value = LocalizeKey("txtNotSpecified", "(not specified)");
                            this.grdActivities.ActiveRow.Cells["cAddress"].Value = LocalizeKey("txtNotSpecified", "(not specified)");
                        }
                        else
                        {
                            tmpInstitutionBO.ensureLoaded();
                            this.grdActivities.ActiveRow.Cells["cWorkplaceId"].Value = Guid.Empty;
                            this.grdActivities.ActiveRow.Cells["cPersonId"].Value = Guid.Empty;
                            this.grdActivities.ActiveRow.Cells["cInstitutionId"].Value = tmpInstitutionBO.Values.Id;
                            this.grdActivities.ActiveRow.Cells["cDistrict"].Value = (tmpInstitutionBO.HasDistrict) ? tmpInstitutionBO.getDistrictName() : LocalizeKey("txtNotSpecified", "(not specified)");
                            this.grdActivities.ActiveRow.Cells["cAddress"].Value = tmpInstitutionBO.getAddressName();
                        }
                    }
                }
                catch (Exception ex)
                {
                    AppSession.showErrorMessage(ex);
                }
                finally
                {
                    GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.HideBusy);
                }
            }
            // For the rep cell the value is a user id from ceRep. The user is loaded, and both the
            // rep id and the user name are written. Any failure is ignored without a message.
            if (tmpCell.Column.Key.Equals("cRepName"))
            {
                try
                {
                    GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.ShowBusy);
                    GuidConverter tmpConverter = new GuidConverter();

                    if (tmpCell.Value.ToString().Equals("") || tmpConverter.ConvertFromString(tmpCell.Value.ToString()) == null)
                        return;

                    UserBO tmpUserBO = new UserBO(new UserVO(new Guid(tmpCell.Value.ToString())));

                    tmpUserBO.ensureLoaded();
                    this.grdActivities.ActiveRow.Cells["cRepId"].Value = tmpUserBO.Values.Id;
                    // Writing the name into cRepName replaces the Guid value with text.
                    this.grdActivities.ActiveRow.Cells["cRepName"].Value = tmpUserBO.Values.UserName;
                    return;
                }
                catch
                {
                    return;
                }
                finally
                {
                    GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.HideBusy);
                }
            }
        }

        /// <summary>
        /// Save point for a row edit. Unless the control is read-only or in a programmatic update,
        /// it checks that the row has the reference its type needs. A row without it is deleted
        /// without a prompt and the grid is reloaded. Otherwise the bound DataRow is saved through
        /// updateActivityData, and the grid is reloaded. Exceptions after an await are still caught
        /// by the handler's own try.
        /// </summary>
        private async void grdActivities_AfterRowUpdate(object sender, RowEventArgs e)
        {
            if (IsReadOnly)
                return;

            if (IsGridBeingUpdated)
                return;

            try
            {
                UltraGridRow row = e.Row;
                ActivityTypeBO tmpActivityTypeBO = new ActivityTypeBO(ActivityTypeSL.Instance.GetItemById((Guid)row.Cells["cTypeId"].Value));

                // Multi-target types skip the reference checks.
                if (tmpActivityTypeBO.Values.ActivityDetailControl != ActivityTypeVO.ActivityDetailControlType.MultiTarget)
                {
                    if (tmpActivityTypeBO.Values.ActivityDetailControl == ActivityTypeVO.ActivityDetailControlType.PersonVisit 
                        || tmpActivityTypeBO.IsPersonVisit
                        || tmpActivityTypeBO.Values.IsServiceVisitPerson
                        || tmpActivityTypeBO.Values.IsPersonVisitAdvertising
                        || tmpActivityTypeBO.Values.IsPersonVisitOther)
                    {
                        // Person-type rows need a workplace id that is neither DBNull nor empty.
                        if (row.Cells["cWorkplaceId"].Value == DBNull.Value || ((Guid)row.Cells["cWorkplaceId"].Value).Equals(Guid.Empty))
                        {
                            row.Delete(false);
                            await this.RefreshData();
                            return;
                        }
                    }

                    else if (tmpActivityTypeBO.Values.ActivityDetailControl == ActivityTypeVO.ActivityDetailControlType.InstitutionVisit 
                        || tmpActivityTypeBO.IsInstitutionVisit
                        || tmpActivityTypeBO.Values.IsServiceVisitInstitution)
                    {
                        // Institution-type rows need a cInstitutionId that is neither DBNull nor
                        // empty.
                        if (row.Cells["cInstitutionId"].Value == DBNull.Value || ((Guid)row.Cells["cInstitutionId"].Value).Equals(Guid.Empty))
                        {
                            row.Delete(false);
                            await this.RefreshData();
                            return;
                        }
                    }

                    else if (tmpActivityTypeBO.IsDoubleVisitWithAssesment)
                    {
                        // Double visits with assessment need both a workplace and a rep.
                        if (row.Cells["cWorkplaceId"].Value == DBNull.Value || ((Guid)row.Cells["cWorkplaceId"].Value).Equals(Guid.Empty) || row.Cells["cRepId"].Value == DBNull.Value || ((Guid)row.Cells["cRepId"].Value).Equals(Guid.Empty))
                        {
                            row.Delete(false);
                            await this.RefreshData();
                            return;
                        }
                    }
                    else if (tmpActivityTypeBO.Values.ActivityDetailControl == ActivityTypeVO.ActivityDetailControlType.DoubleVisitNoTarget)
                    {
                        // No-target double visits need only a rep.
                        if (row.Cells["cRepId"].Value == DBNull.Value || ((Guid)row.Cells["cRepId"].Value).Equals(Guid.Empty))
                        {
                            row.Delete(false);
                            await this.RefreshData();
                            return;
                        }
                    }
                }

                // ListObject is the DataRowView behind the grid row; rows without one are not
                // saved.
                if (row.ListObject != null)
                {
                    DataRow dataRow = ((DataRowView)row.ListObject).Row;
                    this.updateActivityData(dataRow);
                    // Reloading after each save rebuilds the grid from the day, which also brings
                    // back a placeholder row.
                    await this.RefreshData();
                }
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Accepts text drops that hold an XML document with the expected root element, and adds
        /// one row per PersonVO node using its sort_name and id. The placeholder row in
        /// _activitiesDS's table is deleted first, and ensureNewActivityRow runs afterwards. Parse
        /// errors and missing nodes are swallowed, so a bad drop simply stops adding rows.
        /// </summary>
        private void grdActivities_DragDrop(object sender, DragEventArgs e)
        {
            if (IsReadOnly)
                return;

            // new Guid() equals Guid.Empty, so this finds the placeholder by primary key.
            DataRow tmpRow = _activitiesDS.Tables[0].Rows.Find(new Guid());
            if (tmpRow != null)
                tmpRow.Delete();

            XmlDocument xmlDoc = new XmlDocument();//creating Object of XmlDocument
            // With XmlResolver set to null, external resources referenced by the dropped XML are
            // not fetched.
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.LoadXml((string)e.Data.GetData(DataFormats.Text));
                if (xmlDoc.SelectSingleNode("/MemphisData") != null)
                {
                    foreach (XmlNode nodeItem in xmlDoc.SelectNodes("//PersonVO"))
                    {
                        DataRow newRow = _activitiesDS.Tables[0].NewRow();

                        newRow["cActivityId"] = Guid.NewGuid();
                        newRow["cType"] = "";
                        newRow["cTimeStart"] = System.DBNull.Value;
                        newRow["cTimeEnd"] = System.DBNull.Value;
                        newRow["cPerson"] = nodeItem.SelectSingleNode("sort_name").FirstChild.Value;
                        newRow["cPersonId"] = new System.Guid(nodeItem.SelectSingleNode("id").FirstChild.Value);
                        newRow["cInfo"] = "";
                        newRow["cDistrict"] = "(not specified)";
                        newRow["cDistrictId"] = System.DBNull.Value;
                        _activitiesDS.Tables[0].Rows.Add(newRow);
                    }
                }

            }
            catch
            {
            }

            // Runs even after a failed drop.
            this.ensureNewActivityRow();
        }

        private void grdActivities_DragEnter(object sender, DragEventArgs e)
        {
            if (IsReadOnly)
                return;

            // Any text payload is accepted here; its content is checked only on drop.
            if (e.Data.GetDataPresent(DataFormats.Text))
                e.Effect = DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Scroll;
        }

        private void grdActivities_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            UltraGridRow tmpRow = e.Row;
            // Runs for each row the grid initializes, so colours and activation are recomputed
            // whenever rows are bound or refreshed.
            this.updateRowProperties(tmpRow);
        }

        private void grdActivities_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (IsReadOnly)
                return;

            try
            {
                // Enter (character 13) on a person, rep, type or time cell opens or closes its
                // drop-down. On any other cell it marks the next save as a request for a new
                // activity and commits the row, which leads to grdActivities_AfterRowUpdate.
                if (e.KeyChar == 13 && (this.grdActivities.ActiveRow != null))
                {
                    if (this.grdActivities.ActiveCell != null)
                    {
                        if (this.grdActivities.ActiveCell.Column.Key.Equals("cPerson") || this.grdActivities.ActiveCell.Column.Key.Equals("cRepName") || this.grdActivities.ActiveCell.Column.Key.Equals("cTypeId")
                            || this.grdActivities.ActiveCell.Column.Key.Equals("cTimeRange") || this.grdActivities.ActiveCell.Column.Key.Equals("cTimeStart") || this.grdActivities.ActiveCell.Column.Key.Equals("cTimeEnd"))
                        {
                            this.grdActivities.PerformAction(UltraGridAction.ToggleDropdown);
                            return;
                        }
                    }
                    _newRequested = true;
                    this.grdActivities.ActiveRow.Update();
                }
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        private void grdActivities_CellListSelect(object sender, CellEventArgs e)
        {
            if (IsReadOnly)
                return;

            try
            {
                // Choosing a time range from the list resets the start and end cells to that
                // range's bounds.
                if (e.Cell.Column.Key.Equals("cTimeRange"))
                {
                    // The selected item's data value is the byte key built in initializeGrid, cast
                    // back to TimeRangeType.
                    TimeRangeBO tmpTime = new TimeRangeBO((TimeRangeBO.TimeRangeType)e.Cell.Column.ValueList.GetValue(e.Cell.Column.ValueList.SelectedItemIndex));
                    this.grdActivities.ActiveRow.Cells["cTimeStart"].Value = tmpTime.TimeStartObj;
                    this.grdActivities.ActiveRow.Cells["cTimeEnd"].Value = tmpTime.TimeEndObj;
                }

                // Choosing a type recomputes the row's colours and activation at once, before the
                // row is saved.
                if (e.Cell.Column.Key.Equals("cTypeId"))
                {
                    updateRowProperties(e.Cell.Row);
                }
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        private void grdActivities_CellChange(object sender, CellEventArgs e)
        {
            if (IsReadOnly)
                return;

            try
            {
                // Type-ahead: when the person cell holds exactly one character, the lookup for
                // that letter is loaded and dropped down, with the caret after the letter. Longer
                // text does not run the query again; an emptied cell closes the list.
                if (e.Cell.Column.Key.Equals("cPerson"))
                {
                    if (e.Cell.Text.ToString().Length == 1)//perform query only if there is only one letter typed in cePerson row
                    {
                        String tmpStr = e.Cell.Text[0].ToString();
                        ActivityTypeVO tmpActType = new ActivityTypeBO(ActivityTypeSL.Instance.GetItemById((Guid)e.Cell.Row.Cells["cTypeId"].Value)).Values;
                        if (tmpActType.ActivityDetailControl == ActivityTypeVO.ActivityDetailControlType.PersonVisit
                            || tmpActType.IsPersonVisit
                            || tmpActType.IsServiceVisitPerson
                            || tmpActType.IsDoubleVisitWithAssessment
                            || tmpActType.IsPersonVisitAdvertising
                            || tmpActType.IsPersonVisitOther)
                        {
                            this.grdActivities.DisplayLayout.Bands[0].Columns["cPerson"].ValueList = cePerson;
                            if (e.Cell.DroppedDown)
                                e.Cell.DroppedDown = false;
                            // The lookup is limited by the owner's person and user ids, the
                            // target-group flag, the schedule's date and the session's tag filter.
                            this._personsDS = PersonBO.listByFirstLastNamesLetterDS(tmpStr, AppSession.Instance.DataOwnerUser.Values.Person.Id, AppSession.Instance.DataOwnerUser.Values.Id, FilterOnlyInTG, Schedule.SelectedDate, AppSession.Instance.FilterByTag);
                            // The key on Workpl_Id matches cePerson's value member, so the cell's
                            // value becomes the workplace id.
                            this._personsDS.Tables[0].PrimaryKey = new DataColumn[] { this._personsDS.Tables[0].Columns["Workpl_Id"] };
                            this.cePerson.DataSource = this._personsDS;

                            CommonGuiServices.localizeDropDown(this, cePerson, cePerson.DisplayLayout.Bands[0]);

                            // Failures while opening the list or placing the caret are ignored.
                            try
                            {
                                e.Cell.DroppedDown = true;
                                e.Cell.SelStart = 1;
                            }
                            catch
                            {
                            }
                        }
                        else if (tmpActType.ActivityDetailControl == ActivityTypeVO.ActivityDetailControlType.InstitutionVisit 
                            || tmpActType.IsServiceVisitInstitution 
                            || tmpActType.IsInstitutionVisit)
                        {
                            // Institution types switch the column's list to ceInstitution and load
                            // institutions by the same first letter.
                            this.grdActivities.DisplayLayout.Bands[0].Columns["cPerson"].ValueList = ceInstitution;
                            if (e.Cell.DroppedDown)
                                e.Cell.DroppedDown = false;
                            this._institutionDS = InstitutionBO.listByFirstNamesLetterDS(tmpStr, AppSession.Instance.DataOwnerUser.Values.Person.Id, AppSession.Instance.DataOwnerUser.Values.Id, FilterOnlyInTG, Schedule.SelectedDate, AppSession.Instance.FilterByTag);
                            this._institutionDS.Tables[0].PrimaryKey = new DataColumn[] { this._institutionDS.Tables[0].Columns["Inst_Id"] };
                            this.ceInstitution.DataSource = this._institutionDS;

                            CommonGuiServices.localizeDropDown(this, ceInstitution, ceInstitution.DisplayLayout.Bands[0]);

                            try
                            {
                                e.Cell.DroppedDown = true;
                                e.Cell.SelStart = 1;
                            }
                            catch
                            {

                            }
                        }
                    }
                    else if (e.Cell.Text.ToString().Length == 0)
                    {
                        if (e.Cell.DroppedDown)
                            e.Cell.DroppedDown = false;
                    }
                }

                if (e.Cell.Column.Key.Equals("cRepName"))
                {
                    // The rep list is rebound for the row's type when exactly one character has
                    // been typed.
                    if (e.Cell.Text.ToString().Length == 1)//perform query only if there is only one letter typed in ceRep row
                    {
                        bindRepNamesDropDown(new ActivityTypeBO(ActivityTypeSL.Instance.GetItemById((Guid)e.Cell.Row.Cells["cTypeId"].Value)));
                        CommonGuiServices.localizeDropDown(this, ceRep, ceRep.DisplayLayout.Bands[0]);
                        if (e.Cell.DroppedDown)
                            e.Cell.DroppedDown = false;

                        try
                        {
                            e.Cell.DroppedDown = true;
                            e.Cell.SelStart = 1;
                        }
                        catch
                        {
                        }
                    }
                }
                // Editing a start or end time by hand sets the range cell to 0.
                if (e.Cell.Column.Key.Equals("cTimeStart") || e.Cell.Column.Key.Equals("cTimeEnd"))
                {
                    this.grdActivities.ActiveRow.Cells["cTimeRange"].Value = 0.ToString();
                }
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// The grid's own deletion is always cancelled; the schedule performs deletions instead.
        /// Selected rows with a real id are turned into activities; every one must pass validation
        /// and none may be used in the state machine. After the user confirms, the schedule deletes
        /// them, and the activity it proposes becomes active and selected.
        /// </summary>
        private void grdActivities_BeforeRowsDeleted(object sender, BeforeRowsDeletedEventArgs e)
        {
            if (IsReadOnly)
            {
                e.Cancel = true;
                e.DisplayPromptMsg = false;
                return;
            }

            try
            {
                e.Cancel = true;
                e.DisplayPromptMsg = false;

                if (e.Rows.Length == 0)
                {
                    return;
                }

                List<ActivityVO> activityList = new List<ActivityVO>();
                foreach (UltraGridRow row in e.Rows)
                {
                    // Blank ids, the placeholder's empty Guid and ids the day does not know are
                    // skipped.
                    if (row.Cells["cActivityId"].Value != null && row.Cells["cActivityId"].Value != DBNull.Value && !row.Cells["cActivityId"].Value.Equals(""))
                    {
                        // Get the acticity from the grid
                        Guid activityId = (Guid)row.Cells["cActivityId"].Value;
                        if (!activityId.Equals(Guid.Empty))
                        {
                            ActivityVO tmpActivityVO = this._schedule.SelectedScheduleDay.getActivity(activityId, false);
                            if (tmpActivityVO != null)
                            {
                                activityList.Add(tmpActivityVO);
                            }
                        }
                    }
                }
                if (activityList.Count == 0)
                    return;

                foreach (ActivityVO tmpActivityVO in activityList)
                {
                    // One failing activity stops the whole deletion, with no message from this
                    // method.
                    if (!ScheduleGUIO.ValidateActivity(tmpActivityVO, null)) return;
                    if (tmpActivityVO.Type.IsUsedInStateMachine) return;
                }

                // Confirm
                if(!StyledDialog.ConfirmDestructive(this, SharedStringsHelper.Text("capConfirmation", "Confirmation"), SharedStringsHelper.Text("msgConfirmDeleteActivities", "Do you really want to delete this activity?"), Strings.cmdDelete))
                    return;

                // Called before deleteActivities, while the listed activities are still part of
                // the day.
                ActivityVO tmpActivityVOtoSelect = this._schedule.getNewActiveActivityAfterDelete(activityList);
                this._schedule.deleteActivities(activityList);

                if (tmpActivityVOtoSelect == null) return;
                this._schedule.RaiseActiveActivityChanged(tmpActivityVOtoSelect);
                List<ActivityVO> actList = new List<ActivityVO>();
                actList.Add(tmpActivityVOtoSelect);
                // true is passed as the last argument here, while the refresh paths pass false.
                this._schedule.RaiseSelectedActivitiesChanged(this, actList, true);

            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Refills ultraDataSource1, the data source of ceRep, for the given type. Double-visit
        /// summaries list the owner's reps limited by the day's ArtificialId. No-target double
        /// visits list the owner's subordinates valid on the selected date. Other types list all of
        /// the owner's reps. The rep table is used only if it has a Rep_Id column.
        /// </summary>
        private void bindRepNamesDropDown(ActivityTypeBO pCurrentActivityType)
        {
            // Rows are cleared first, so the list never mixes results for two types.
            this.ultraDataSource1.Rows.Clear();

            _repsDS = null;
            if (pCurrentActivityType.IsDoubleVisitSummary)
            {
                _repsDS = AppSession.Instance.DataOwnerUser.listRepsForAM(AppSession.Instance.DataOwnerUser.Values, _dayBO.Values.ArtificialId);
            }
            else if (pCurrentActivityType.Values.ActivityDetailControl != ActivityTypeVO.ActivityDetailControlType.DoubleVisitNoTarget)
            {
                _repsDS = AppSession.Instance.DataOwnerUser.listRepsForAM(AppSession.Instance.DataOwnerUser.Values, null);
            }
            if (_repsDS != null && _repsDS.Tables.Count > 0 && _repsDS.Tables[0].Columns.Contains("Rep_Id"))
            {
                this._repsDS.Tables[0].PrimaryKey = new DataColumn[] { this._repsDS.Tables[0].Columns["Rep_Id"] };
                for (int i = 0; i < _repsDS.Tables[0].Rows.Count; i++)
                {
                    UltraDataRow newRow = ultraDataSource1.Rows.Add();
                    // Each rep row's Rep_Name, Rep_Id and LINE go into the cRepName, cRepId and
                    // cLine columns.
                    newRow["cRepName"] = _repsDS.Tables[0].Rows[i]["Rep_Name"].ToString();
                    newRow["cRepId"] = (Guid)_repsDS.Tables[0].Rows[i]["Rep_Id"];
                    newRow["cLine"] = _repsDS.Tables[0].Rows[i]["LINE"].ToString();
                }
                this.ceRep.DataSource = this.ultraDataSource1;
            }

            if (pCurrentActivityType.Values.ActivityDetailControl == ActivityTypeVO.ActivityDetailControlType.DoubleVisitNoTarget)
            {
                // Subordinates are taken for a one-day window, with the schedule's date as both
                // start and end.
                List<UserVO> users = UserBO.listSubordinatesInHistory(AppSession.Instance.DataOwnerUser.Values, Schedule.SelectedDate, Schedule.SelectedDate);
                if (users != null)
                {
                    foreach (UserVO user in users)
                    {
                        UltraDataRow newRow = ultraDataSource1.Rows.Add();
                        newRow["cRepName"] = user.UserName;
                        newRow["cRepId"] = user.Id;
                        newRow["cLine"] = user.BUName;
                    }
                    this.ceRep.DataSource = this.ultraDataSource1;
                }

                CommonGuiServices.localizeDropDown(this, ceRep, ceRep.DisplayLayout.Bands[0]);
            }
        }

        /// <summary>
        /// Loads the lookup list just before a drop-down opens. For a person cell with text, it
        /// queries by the first character and picks persons or institutions by activity type; a
        /// double visit with assessment is routed by cBEType, 12 to institutions and 10 to persons.
        /// With empty text it only switches the column's list, without a query. For the rep cell it
        /// rebinds the rep list.
        /// </summary>
        private void grdActivities_BeforeCellListDropDown(object sender, CancelableCellEventArgs e)
        {
            if (IsReadOnly)
                return;

            if (e.Cell.Column.Key.Equals("cPerson"))
            {
                if (e.Cell.Text.ToString().Length >= 1)
                {
                    String tmpStr = e.Cell.Text[0].ToString();
                    ActivityTypeVO tmpActType = new ActivityTypeBO(ActivityTypeSL.Instance.GetItemById((Guid)e.Cell.Row.Cells["cTypeId"].Value)).Values;

                    bool tmpVisitMeetingPerson = false;
                    bool tmpVisitMeetingInstitution = false;
                    if (tmpActType.IsDoubleVisitWithAssessment)
                    {
                        // cBEType must be a non-null int here; any value other than 10 or 12
                        // routes the assessment visit to neither list.
                        if ((int)e.Cell.Row.Cells["cBEType"].Value == 12)
                        {
                            tmpVisitMeetingInstitution = true;
                        }
                        else if ((int)e.Cell.Row.Cells["cBEType"].Value == 10)
                        {
                            tmpVisitMeetingPerson = true;
                        }
                    }

                    if (((tmpActType.IsPersonVisit || tmpActType.IsServiceVisitPerson) || tmpVisitMeetingPerson) || tmpActType.IsPersonVisitAdvertising || tmpActType.IsPersonVisitOther || tmpActType.ActivityDetailControl == ActivityTypeVO.ActivityDetailControlType.PersonVisit)
                    {
                        this.grdActivities.DisplayLayout.Bands[0].Columns["cPerson"].ValueList = cePerson;
                        if (e.Cell.DroppedDown)
                            e.Cell.DroppedDown = false;
                        this._personsDS = PersonBO.listByFirstLastNamesLetterDS(tmpStr, AppSession.Instance.DataOwnerUser.Values.Person.Id, AppSession.Instance.DataOwnerUser.Values.Id, FilterOnlyInTG, Schedule.SelectedDate, AppSession.Instance.FilterByTag);
                        this._personsDS.Tables[0].PrimaryKey = new DataColumn[] { this._personsDS.Tables[0].Columns["Workpl_Id"] };
                        this.cePerson.DataSource = this._personsDS;

                        CommonGuiServices.localizeDropDown(this, cePerson, cePerson.DisplayLayout.Bands[0]);
                    }
                    else if (((tmpActType.IsServiceVisitInstitution || tmpActType.IsInstitutionVisit) || tmpVisitMeetingInstitution) || tmpActType.ActivityDetailControl == ActivityTypeVO.ActivityDetailControlType.InstitutionVisit)
                    {
                        this.grdActivities.DisplayLayout.Bands[0].Columns["cPerson"].ValueList = ceInstitution;
                        if (e.Cell.DroppedDown)
                            e.Cell.DroppedDown = false;
                        this._institutionDS = InstitutionBO.listByFirstNamesLetterDS(tmpStr, AppSession.Instance.DataOwnerUser.Values.Person.Id, AppSession.Instance.DataOwnerUser.Values.Id, FilterOnlyInTG, Schedule.SelectedDate, AppSession.Instance.FilterByTag);
                        this._institutionDS.Tables[0].PrimaryKey = new DataColumn[] { this._institutionDS.Tables[0].Columns["Inst_Id"] };
                        this.ceInstitution.DataSource = this._institutionDS;

                        CommonGuiServices.localizeDropDown(this, ceInstitution, ceInstitution.DisplayLayout.Bands[0]);
                    }
                }
                else if (e.Cell.Text.ToString().Length == 0)
                {
                    // With empty text, a double visit with assessment always gets the person list,
                    // whatever its cBEType.
                    ActivityTypeVO tmpActType = new ActivityTypeBO(ActivityTypeSL.Instance.GetItemById((Guid)e.Cell.Row.Cells["cTypeId"].Value)).Values;
 
                    if (tmpActType.IsPersonVisit || tmpActType.IsServiceVisitPerson || tmpActType.IsDoubleVisitWithAssessment || tmpActType.IsPersonVisitAdvertising || tmpActType.IsPersonVisitOther || tmpActType.ActivityDetailControl == ActivityTypeVO.ActivityDetailControlType.PersonVisit)
                    { 
                        this.grdActivities.DisplayLayout.Bands[0].Columns["cPerson"].ValueList = cePerson;
                    }
                    else if (tmpActType.IsServiceVisitInstitution || tmpActType.IsInstitutionVisit || tmpActType.ActivityDetailControl == ActivityTypeVO.ActivityDetailControlType.InstitutionVisit)
                    {
                        this.grdActivities.DisplayLayout.Bands[0].Columns["cPerson"].ValueList = ceInstitution;
                    }

                    if (e.Cell.DroppedDown)
                        e.Cell.DroppedDown = false;
                }
            }
            if (e.Cell.Column.Key.Equals("cRepName"))
            {
                if (e.Cell.DroppedDown)
                    e.Cell.DroppedDown = false;

                bindRepNamesDropDown(new ActivityTypeBO(ActivityTypeSL.Instance.GetItemById((Guid)e.Cell.Row.Cells["cTypeId"].Value)));

                try
                {
                    // Places the caret after the first character; failures are ignored.
                    e.Cell.SelStart = 1;
                }
                catch
                {
                }
            }
        }

        private void cePerson_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Hides the id columns once the person lookup's layout is created; Workpl_Id stays the
            // value member.
            UltraGridBand tmpBand = ((UltraDropDown)sender).DisplayLayout.Bands[0];
            tmpBand.Columns["Pers_Id"].Hidden = true;
            tmpBand.Columns["Workpl_Id"].Hidden = true;

        }

        private void ceRep_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Only the id column of the rep lookup is hidden; name and line stay visible.
            UltraGridBand tmpBand = ((UltraDropDown)sender).DisplayLayout.Bands[0];
            tmpBand.Columns["cRepId"].Hidden = true;
        }

        /// <summary>
        /// Validate against current value list type
        /// </summary>
        private static bool ValueListContains(Infragistics.Win.ValueList pValueList, Guid actType)
        {
            // Linear scan that compares each item's DataValue with the boxed Guid through Equals,
            // so items with keys of another type never match.
            using (ValueListItemEnumerator tmpItemEnumerator = pValueList.ValueListItems.GetEnumerator())
            {
                while (tmpItemEnumerator.MoveNext())
                {
                    if (tmpItemEnumerator.Current.DataValue.Equals(actType))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private UltraGridRow findNewRowInGrid()
        {
            // Searches backward from the last row, because the placeholder is added at the end of
            // the table, and returns the first row whose id equals Guid.Empty, or null.
            for (int i = this.grdActivities.Rows.Count - 1; i >= 0; i--)
            {
                UltraGridRow row = this.grdActivities.Rows[i];
                // A DBNull id does not equal Guid.Empty, so such rows are skipped.
                if (row.Cells != null && row.Cells.Exists("cActivityId") && row.Cells["cActivityId"].Value.Equals(Guid.Empty))
                {
                    return row;
                }
            }
            return null;
        }

        private void ceInstitution_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            UltraGridBand tmpBand = ((UltraDropDown)sender).DisplayLayout.Bands[0];
            tmpBand.Columns["Inst_Id"].Hidden = true;
        }

        private void grdActivities_BeforeDisplayDataErrorTooltip(object sender, BeforeDisplayDataErrorTooltipEventArgs e)
        {
            // The grid's data-error tooltip is always suppressed.
            e.Cancel = true;
        }

        private void grdActivities_CellDataError(object sender, CellDataErrorEventArgs e)
        {
            // Invalid input keeps the cell in edit mode without raising the grid's error event.
            // When the grid forces the exit, only the event is suppressed.
            if (!e.ForceExit)
            {
                e.StayInEditMode = true;
                e.RaiseErrorEvent = false;
                return;
            }
            e.RaiseErrorEvent = false;
        }

        private void grdActivities_SelectionDrag(object sender, CancelEventArgs e)
        {
            if (IsReadOnly)
                return;

            // Starts a copy drag that carries the ActivityBO list of the selected rows; nothing is
            // dragged when no selected row resolves to an activity.
            List<ActivityBO> selectedActivities = SelectedActivities;
            if (selectedActivities != null && selectedActivities.Count > 0) grdActivities.DoDragDrop(selectedActivities, DragDropEffects.Copy);
        }

        private DataRow getDataSourceRowByActivityId(Guid pActivityId)
        {
            // Linear search of the bound table. Each row's cActivityId is cast to Guid, so a
            // DBNull id throws, and refreshActivity shows the error.
            foreach (DataRow row in ((DataSet)this.grdActivities.DataSource).Tables[0].Rows)
            {
                if ((Guid)row["cActivityId"] == pActivityId)
                {
                    return row;
                }
            }
            return null;
        }

        private UltraGridRow getUltraGridRowByActivityId(Guid pActivityId)
        {
            for (int i = 0; i < this.grdActivities.Rows.Count; i++)
            {
                // Skips deleted rows and rows without the id cell, and returns the first match.
                if (this.grdActivities.Rows[i].IsDeleted == false && grdActivities.Rows[i].Cells != null && this.grdActivities.Rows[i].Cells.Exists("cActivityId"))
                {
                    if (((Guid)this.grdActivities.Rows[i].Cells["cActivityId"].Value).Equals(pActivityId))
                    {
                        return this.grdActivities.Rows[i];
                    }
                }
            }
            return null;
        }

        private UltraGridRow[] getUltraGridRowsByActivityList(List<ActivityVO> pActivityList)
        {
            // Null entries and activities not shown in the grid are left out, so the array can be
            // shorter than the list; only a null list returns null.
            if (pActivityList == null)
                return null;

            List<UltraGridRow> temp = new List<UltraGridRow>();

            for (int i = 0; i < pActivityList.Count; i++)
            {
                if (pActivityList[i] != null)
                {
                    UltraGridRow row = getUltraGridRowByActivityId(pActivityList[i].Id);
                    if (row != null)
                    {
                        temp.Add(row);
                    }
                }
            }

            UltraGridRow[] rows = new UltraGridRow[temp.Count];
            temp.CopyTo(rows);
            return rows;
        }

        private void setActiveRowInGrid(ActivityVO pActivity)
        {
            // Does nothing when the activity is null or not in the grid.
            if (pActivity == null)
                return;

            UltraGridRow rowToActivate = this.getUltraGridRowByActivityId(pActivity.Id);
            if (rowToActivate == null)
                return;

            this.grdActivities.ActiveRow = rowToActivate;
        }

        private void setSelectedRowsInGrid(List<ActivityVO> pActivityList)
        {
            if (pActivityList == null)
                return;

            UltraGridRow[] rows = getUltraGridRowsByActivityList(pActivityList);

            if (rows == null)
                return;

            // Replaces the whole selection, so an empty or unmatched list clears it.
            grdActivities.Selected.Rows.Clear();
            foreach (UltraGridRow row in rows)
            {
                grdActivities.Selected.Rows.Add(row);
            }
        }

        private List<ActivityVO> getSelectedActivitiesInGrid()
        {
            // Collects the selected rows' activities from the day, then adds the active row's
            // activity if it is not already listed, so a plain click with no selection still gives
            // one activity. Ids the day does not know are dropped.
            List<ActivityVO> activities = new List<ActivityVO>();

            foreach (UltraGridRow row in grdActivities.Selected.Rows)
            {
                ActivityVO tmpActivityVO = getActivityByUltraGridRow(row);

                if (tmpActivityVO != null)
                {
                    // Get the acticity from the grid
                    ActivityVO existingActivity = _schedule.SelectedScheduleDay.getActivity(tmpActivityVO.Id, false);
                    if (existingActivity != null)
                    {
                        activities.Add(existingActivity);
                    }
                }
            }
            if (grdActivities.ActiveRow != null)
            {
                ActivityVO tmpActivityVO = getActivityByUltraGridRow(grdActivities.ActiveRow);
                if (tmpActivityVO != null)
                {
                    bool tmpExists = false;
                    foreach(ActivityVO tmpAct in activities)
                    {
                        if (tmpAct != null)
                        {
                            if (tmpAct.Id.Equals(tmpActivityVO.Id))
                            {
                                tmpExists = true;
                                break;
                            }
                        }
                    }

                    if (!tmpExists)
                    {
                        // Get the acticity from the grid
                        ActivityVO existingActivity = _schedule.SelectedScheduleDay.getActivity(tmpActivityVO.Id, false);
                        if (existingActivity != null)
                        {
                            activities.Add(existingActivity);
                        }
                    }
                }
            }
            return activities;
        }

        ///<summary>
        ///Method that reads the Id column from <paramref name="pRow"/> and returns
        ///activity with <paramref name="pRow">Id</paramref>. If no activity is found 
        ///<c>null</c> is returned
        ///</summary>
        ///<param name="pRow">Object with Id column</param>
        ///<returns>
        ///Activity with <paramref name="pRow">Id</paramref>
        ///</returns>
        private static ActivityVO getActivityByUltraGridRow(UltraGridRow pRow)
        {
            if (pRow == null || pRow.Cells == null || !pRow.Cells.Exists("cActivityId"))
            {
                return null;
            }

            // The returned VO holds only the id; callers look up the full activity in the day. A
            // DBNull id makes the cast throw.
            return new ActivityVO((Guid)pRow.Cells["cActivityId"].Value);
        }

        #region Event Handlers

        private void grdActivities_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
        {
            // Reports user selection changes to the schedule. The active row's activity, looked up
            // in the day, becomes the active activity, and the selected set is raised when it is
            // not empty. Nothing is reported while _fireActivityChanged is false or when the
            // selection is not of rows.
            if (!this._fireActivityChanged)
                return;

            if (e.Type != typeof(UltraGridRow))
                return;

            List<ActivityVO> tmpActivities = this.getSelectedActivitiesInGrid();
            ActivityVO tmpActivity = getActivityByUltraGridRow(this.grdActivities.ActiveRow);
            if (tmpActivity != null)
            {
                tmpActivity = this._schedule.SelectedScheduleDay.getActivity(tmpActivity.Id, false);
            }
            if (tmpActivity != null)
            {
                this._schedule.RaiseActiveActivityChanged(
                    this._schedule.SelectedScheduleDay.getActivity(tmpActivity.Id, false));
            }
            if (tmpActivities.Count > 0)
            {
                this._schedule.RaiseSelectedActivitiesChanged(this, tmpActivities, false);
            }
        }

        private void grdActivities_ClickCell(object sender, Infragistics.Win.UltraWinGrid.ClickCellEventArgs e)
        {
            // A single click on info or person enters edit mode directly; on the placeholder this
            // triggers grdActivities_AfterEnterEditMode, which makes it a new activity.
            if (e.Cell.Column.Key == "cInfo" || e.Cell.Column.Key == "cPerson")
            {
                e.Cell.Activate();
                grdActivities.PerformAction(Infragistics.Win.UltraWinGrid.UltraGridAction.EnterEditMode);
            }
        }

        #endregion

        #region public methods

        public void setGUItoReadOnlyMode(bool pEnable)
        {
            // Switches drop, add and update on the band together with IsReadOnly. It does not
            // change _dayBO's read-only state, which separately controls cell activation.
            this.grdActivities.AllowDrop = !pEnable;
            this.grdActivities.DisplayLayout.Bands[0].Override.AllowAddNew = pEnable ? AllowAddNew.No : AllowAddNew.Yes;
            this.grdActivities.DisplayLayout.Bands[0].Override.AllowUpdate = pEnable ? DefaultableBoolean.False : DefaultableBoolean.True;
            IsReadOnly = pEnable;
        }

        public void ExitEditMode()
        {
            grdActivities.PerformAction(UltraGridAction.ExitEditMode);
        }

        public void exportToOutLook()
        {
            // Sends every activity of the current day to Outlook for that one date and reports the
            // count when the upload succeeds; an empty day still calls the upload with an empty
            // list.
            List<ActivityVO> tmpList = new List<ActivityVO>();
            if (_dayBO.Activities.Count > 0)
            {
                // ToArray(typeof(ActivityVO)) requires every item in Activities to be an
                // ActivityVO.
                tmpList = new List<ActivityVO>(_dayBO.Activities.ToArray(typeof(ActivityVO)) as ActivityVO[]);

            }
            if (OutlookUtil.UploadEventsToOutlook(tmpList, _dayBO.Values.Date, _dayBO.Values.Date))
            {
                AppMessageBox.Show(string.Format(Strings.activitiesExportedToOutlook, tmpList.Count), Strings.activitiesExportedHeader, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

        }

        #endregion

        private void ApplyGridConfig()
        {
            // Applies the search configuration to the band, then sets the columns this control
            // relies on. Ids and cBEType are hidden; type, person, info, specialization, district
            // and address are shown; rep is shown for managers. State columns become read-only,
            // percentage and date columns get formats, and the fixed column order is applied
            // again.
            var configBand = this.grdActivities.DisplayLayout.Bands[0];
            GridConfig_new.applyConfig(configBand, CurrentConfig);

            // Set after applyConfig, so these settings take priority over the configuration.
            configBand.Columns["cActivityId"].Hidden = true;
            configBand.Columns["cBEType"].Hidden = true;
            configBand.Columns["cTypeId"].Hidden = false;
            configBand.Columns["cPerson"].Hidden = false;
            configBand.Columns["cPersonId"].Hidden = true;
            configBand.Columns["cInfo"].Hidden = false;
            configBand.Columns["cSpecialization"].Hidden = false;
            configBand.Columns["cDistrict"].Hidden = false;
            configBand.Columns["cAddress"].Hidden = false;
            if (AppSession.Instance.DataOwnerUser.Values.Person.Type.IsManager)
                this.grdActivities.DisplayLayout.Bands[0].Columns["cRepName"].Hidden = false;
            if (configBand.Columns.Exists("STATE_NAME"))
                configBand.Columns["STATE_NAME"].CellActivation = Activation.ActivateOnly;
            if (configBand.Columns.Exists("STATE_DATE"))
                configBand.Columns["STATE_DATE"].CellActivation = Activation.ActivateOnly;
            // N2 shows the percentage with two decimals.
            if (configBand.Columns.Exists(percentageDuration))
                configBand.Columns[percentageDuration].Format = "N2";
            if (configBand.Columns.Exists(QnrDateCompletedColumn))
                configBand.Columns[QnrDateCompletedColumn].Format = "g";
            updateGridColumnsOrder();
        }

        public void ExportToExcel(DateTime dateFrom, DateTime dateTo, List<UserVO> users)
        {
            // Runs the per-user export on a thread-pool thread and gives it the caller's culture,
            // so numbers and dates are formatted as in the UI. The method returns without waiting
            // for the task.
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            Task.Run(async () =>
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
                await ExportToExcelAsync(dateFrom, dateTo, users);
            });
        }

        public void ExportToExcelSingleSheet(DateTime dateFrom, DateTime dateTo, List<UserVO> users)
        {
            // Same start-up as ExportToExcel, but all users go into a single table.
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            Task.Run(async () =>
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
                await ExportToExcelSingleSheetAsync(dateFrom, dateTo, users);
            });
        }

        private async Task ExportToExcelSingleSheetAsync(DateTime dateFrom, DateTime dateTo, List<UserVO> users)
        {

            // Exports one combined table for all users. OWNER_NAME and DATE_0201 come first, then
            // the grid's visible columns in display order. OWNER_NAME is made visible in
            // CurrentConfig before loading, and that change stays on the shared configuration
            // afterwards.
            List<string> columns = new List<string>()
             {
               "OWNER_NAME",
               "DATE_0201",
             };
            columns.AddRange(grdActivities.DisplayLayout.Bands[0].Columns.Cast<UltraGridColumn>().Where(c => !c.Hidden).OrderBy(c => c.Header.VisiblePosition).Select(c => c.Key));
            CurrentConfig.Fields.First(x => x.Key == "OWNER_NAME").Hidden = false;
            DataSet ds = await ScheduleDayBO.LoadActivitiesPlannerAsync(CurrentConfig,users, dateFrom, dateTo ,AppSession.Instance.SelectedTargetGroup != null ? AppSession.Instance.SelectedTargetGroup.Id : Guid.Empty);
            GridConfig_new.ChangeColumnTypes(ds.Tables[0], (List<welvolor.dalnetix.Core.Values.SearchConfig.SearchConfigFieldVO>)null);
            PrepareTableForExport(ds.Tables[0], columns);

            CommonGuiServices.ExportToExcel(ds);
        }
        private async Task ExportToExcelAsync(DateTime dateFrom, DateTime dateTo, List<UserVO> users)
        {
            
             // Exports one table per user, named after the person's sort name, with DATE_0201
             // followed by the visible grid columns in display order. Type-conversion failures are
             // collected and reported once after all users; with no tables, a no-data message is
             // shown instead.
             List<string> columns = new List<string>()
             { 
               "DATE_0201",
             };
            columns.AddRange(grdActivities.DisplayLayout.Bands[0].Columns.Cast<UltraGridColumn>().Where(c => !c.Hidden).OrderBy(c=>c.Header.VisiblePosition).Select(c=>c.Key));
             DataSet ds = new DataSet();
            bool ChangeColumnTypesSuccess = true;
            List<String[]> nameDictionary = new List<String[]>();
            foreach (UserVO user in users)
            {
               
                // Loads the user's person so its SortName is available for the table name.
                new PersonBO(user.Person).ensureLoaded(false, false, false);
               
                DataSet data = await ScheduleDayBO.LoadActivitiesPlannerAsync(CurrentConfig,user, dateFrom, dateTo, AppSession.Instance.SelectedTargetGroup != null ? AppSession.Instance.SelectedTargetGroup.Id : Guid.Empty);
                if (data.Tables.Count > 0)
                {
                    DataTable dt = data.Tables[0];
                    // Repeated sort names get a counter taken from the first entry with that name.
                    // For example, three users sorted as Alpha give tables named "Alpha", "Alpha
                    // 1" and "Alpha 2".
                    nameDictionary.Add(new String[] { user.Person.SortName, "0" });
                    String tableName=nameDictionary[nameDictionary.Count - 1][0];
                    for (int i = 0; i < nameDictionary.Count - 1; i++)
                    {
                        if (nameDictionary[i][0] == user.Person.SortName)
                        {
                            nameDictionary[i][1] = (Convert.ToInt32(nameDictionary[i][1]) + 1).ToString();
                            tableName = string.Format("{0} {1}", user.Person.SortName, nameDictionary[i][1]);
                            break;
                        }
                    }
                    dt.TableName = tableName;
                    if (!GridConfig_new.ChangeColumnTypes(data.Tables[0], (List<welvolor.dalnetix.Core.Values.SearchConfig.SearchConfigFieldVO>)null))
                        ChangeColumnTypesSuccess = false;
                  
                    PrepareTableForExport(data.Tables[0], columns);
                    //move table 
                    data.Tables.Remove(dt);
                    ds.Tables.Add(dt);

                }
            }
            if (!ChangeColumnTypesSuccess)
                AppMessageBox.Show(LocalizeKey("grdWrongValues", "Profile columns contain wrong values. They will be replaced by default value (-1 or 1.1.1970 for dates)."), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            if (ds.Tables.Count > 0)
            {
                CommonGuiServices.ExportToExcel(ds);
            }
            else
            {
                AppMessageBox.Show(LocalizeKey("grdNoDataToExport", "There are no data to export."), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void PrepareTableForExport(DataTable dt, List<string> columns)
        {
            // Prepares a loaded table for Excel. It drops columns not in the list, orders the rest
            // as listed and turns start and end times into short time strings. It renames each
            // column to its caption, with localized names for date and owner, and replaces type
            // ids with display names. The index advances only when a column is kept, because
            // RemoveAt moves the next column into slot i.
            for (int i = 0; i < dt.Columns.Count; )
            {
                if (!columns.Contains(dt.Columns[i].ColumnName))
                {
                    dt.Columns.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
            for (int i = 0; i < columns.Count; i++)
            {
                string key = columns[i];
                #region Time grid columns
                if (key == "cTimeStart" || key == "cTimeEnd")
                {
                    //Adding temporary column for time. It is needed to remove seconds and date from the value.
                    string tempColumnName = "temp_" + key;
                    dt.Columns.Add(tempColumnName, typeof(string));
                    foreach (DataRow row in dt.Rows)
                    {
                        if (!(row[key] is DBNull))
                            row[tempColumnName] = ((DateTime)row[key]).ToShortTimeString();
                    }
                    //removing grid columns because of conversion to character
                    int index = dt.Columns.IndexOf(key);
                    dt.Columns.RemoveAt(index);

                    // The string copy takes the original column's position i and then its key.
                    dt.Columns[tempColumnName].SetOrdinal(i);
                    dt.Columns[tempColumnName].ColumnName = key;
                }
                #endregion
                #region Making Proper headers for the columns
                dt.Columns[key].SetOrdinal(i);

                // Captions come from the grid band, so the export uses the same localized headers
                // the user sees.
                string colName = (key == "DATE_0201" 
                                 ? SharedStringsHelper.Text("date", "Date")
                                 : key == "OWNER_NAME"
                                 ? SharedStringsHelper.Text("grdActivities_OWNER_NAME", "Owner")
                                 : this.grdActivities.DisplayLayout.Bands[0].Columns[key].Header.Caption);

                // Clashing captions get a number suffix. For example, a second column captioned
                // Address becomes "Address (2)" and a third "Address (3)".
                if (!dt.Columns.Contains(colName))
                    dt.Columns[key].ColumnName = colName;
                else
                {
                    int j = 2;
                    while (dt.Columns.Contains(string.Format("{0} ({1})", colName, j)))
                        j++;

                    dt.Columns[key].ColumnName = string.Format("{0} ({1})", colName, j);
                }
                #endregion

                #region Assigning type to the cell
                // The column now sits at position i under its caption, so it is read by index. Its
                // Guids are replaced by type display names in the current UI language, and the
                // string column takes its place and caption.
                if (key.Equals("cTypeId")) //it is needed because of DataTyping Problem in the ExcelDataSet
                {
                    dt.Columns.Add("tmpType", typeof(string));
                    foreach (DataRow row in dt.Rows)
                    { 
                        row["tmpType"] = ActivityTypeSL.Instance.GetItemById((Guid)row[i]).DisplayName(System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName);
                    }
                    dt.Columns.RemoveAt(i);
                    dt.Columns["tmpType"].SetOrdinal(i);
                    dt.Columns[i].ColumnName = colName;

                }
                #endregion
            }
        }

        public void ScrollToTop()
        {
            // Brings the first row into view without changing the active row.
            if (grdActivities.Rows.Count<=0)
                return;

            UltraGridRow row = grdActivities.Rows[0];
            grdActivities.ActiveRowScrollRegion.ScrollRowIntoView(row);
        }

        public void SetFiltering(bool pFilter)
        {
            grdActivities.DisplayLayout.Override.AllowRowFiltering = pFilter ? Infragistics.Win.DefaultableBoolean.True : Infragistics.Win.DefaultableBoolean.False;
            // Turning filtering off also clears every band's current filters, so no rows stay
            // hidden.
            if (!pFilter)
            {
                foreach (UltraGridBand band in grdActivities.DisplayLayout.Bands)
                {
                    band.ColumnFilters.ClearAllFilters();
                }
            }
        }

        private void grdActivities_DoubleClick(object sender, EventArgs e)
        {
            // Only double-clicks that land inside a row open the contact report; headers and empty
            // space are ignored.
            var ui = grdActivities.DisplayLayout.UIElement.ElementFromPoint(grdActivities.PointToClient(Cursor.Position));
            if (ui == null)
                return;
            if (ui.GetAncestor(typeof(RowUIElement)) == null)
                return;
            _schedule.ShowContactReport();
        }

    }
}
