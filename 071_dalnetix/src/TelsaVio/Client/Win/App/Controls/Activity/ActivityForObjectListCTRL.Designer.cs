using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using System.Data;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Config;
using TelsaVio.Core.Values;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Client.Win.App.Controls.ActRep;
using dalnetix.Client.Win.SharedResources;
using welvolor.Common.Utils;
using System.Linq;
using TelsaVio.Client.Win.App.Objects;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using dalnetix.Client.Win.SharedStrings.Resources;
using System.Collections.Generic;
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Core.Values.CombinedVOs;


namespace TelsaVio.Client.Win.App.Controls.Activity
{
	/// <summary>
	/// Lists the activities of a person or an institution.
	/// </summary>
	public class ActivityForObjectListCTRL : AppBaseUserControl
	{
		#region Private Static and Member Variables

		private IContainer components;

        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager tbmMain;
        private UltraGrid grdActivities;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _PersonDetail1FRM_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _PersonDetail1FRM_Toolbars_Dock_Area_Bottom;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _PersonDetail1FRM_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _PersonDetail1FRM_Toolbars_Dock_Area_Right;
        private GridCounterCTRL gridCounterCTRL1;
        private ImageList ilstMain;
        private Splitter splitDetail;
        private ActivityReportSummaryCTRL actRepSummary;
        private IValueObject _refObjVO = null;
        private TelsaVio.Core.Objects.PersonBO _personBO = null;
        private InstitutionBO _institutionBO = null;
        private bool _institActWithPerson = false;

        #region Active VOs
        private List<UserVO> _vassals;
        #endregion Active VOs

        #endregion

        #region Public Accessors

        public ActivityBO SelectedActivity
        {
            get
            {
                if (grdActivities.ActiveRow != null)
                {
                    UltraGridCell cell = grdActivities.ActiveRow.Cells["cActivityId"];
                    if (cell.Value != null && cell.Value != DBNull.Value && !cell.Value.Equals(""))
                    {
                        // We return only part of object
                        ActivityVO activity = new ActivityVO((Guid)cell.Value);
                        DateTime date = (DateTime)grdActivities.ActiveRow.Cells["cDate"].Value;
                        activity.DateFrom = date;
                        activity.DateTo = date;
                        activity.ReferencedObject = grdActivities.ActiveRow.Cells["cReferencedObject"].Value != DBNull.Value ? (IValueObject)grdActivities.ActiveRow.Cells["cReferencedObject"].Value : null;
                        activity.ReferencedRelatedObject1 = grdActivities.ActiveRow.Cells["cRelatedObject1"].Value != DBNull.Value ? (IValueObject)grdActivities.ActiveRow.Cells["cRelatedObject1"].Value : null;
                        if (grdActivities.ActiveRow.Cells["cTimeStart"].Value != DBNull.Value)
                        {
                            activity.TimeStart = (DateTime)grdActivities.ActiveRow.Cells["cTimeStart"].Value;
                        }
                        if (grdActivities.ActiveRow.Cells["cTimeEnd"].Value != DBNull.Value)
                        {
                            activity.TimeEnd = (DateTime)grdActivities.ActiveRow.Cells["cTimeEnd"].Value;
                        }
                        activity.TimeRange = (ActivityVO.ActivityTimeRangeType)grdActivities.ActiveRow.Cells["cTimeRange"].Value;
                        activity.Type = ActivityTypeSL.Instance.GetItemById((Guid)grdActivities.ActiveRow.Cells["cTypeId"].Value);
                        activity.Owner = new UserVO((Guid)grdActivities.ActiveRow.Cells["cOwnerId"].Value);
                        activity.PlanNote = (string)grdActivities.ActiveRow.Cells["cPlanNote"].Value;
                        activity.Notes = (string)grdActivities.ActiveRow.Cells["cInfo"].Value;
                        activity.Closed = (bool)grdActivities.ActiveRow.Cells["cActivityClosed"].Value || !activity.Owner.Id.Equals(AppSession.Instance.DataOwnerUser.Values.Id);
                        return new ActivityBO(activity);
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Determines whether activities are related to institution or to person.
        /// </summary>
        [Category("Misc")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsInstitutionActivityWithPerson
        {
            get { return _institActWithPerson; }
            set
            {
                _institActWithPerson = value;
                InitializeComponents();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TelsaVio.Core.Objects.PersonBO Person
        {
            get { return _personBO; }
            set { _personBO = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public InstitutionBO Institution
        {
            get { return _institutionBO; }
            set { _institutionBO = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool FilterClosedOnly
        {
            get
            {
                return _filterClosedOnly;
            }
            set
            {
                _filterClosedOnly = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanViewNotes { get; set; }
        #endregion

        #region Private Variables

        private DataSet _activitiesDS = new DataSet("Activities");
        private bool _filterClosedOnly = true;
        // activity guid/ activity object hash
        private Hashtable _activitiesList = new Hashtable();
        private Infragistics.Win.UltraWinDataSource.UltraDataSource ultraDataSource1;

        #endregion

        #region Standard Form Methods and Event Handlers

        public ActivityForObjectListCTRL()
		{
			InitializeComponent();
			InitializeComponents();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

        #endregion

        #region Public Methods

        public void loadActivities(TelsaVio.Core.Objects.PersonBO pPerson)
        {
            _personBO = pPerson;
            loadActivities(pPerson.Values);
        }

        public void loadActivities(InstitutionBO pInstitution)
        {
            _institutionBO = pInstitution;
            loadActivities(pInstitution.Values);
        }

        public void loadPersonsActivities(InstitutionBO pInstitution)
        {
            _institutionBO = pInstitution;
            loadPersonsActivities(pInstitution.Values);
        }

        #endregion

        #region Private Methods

        private void loadActivities(IValueObject pReferencedObject)
        {
            int rows = 0;
            this._activitiesDS.Tables[0].Clear();
            this._activitiesList = new Hashtable();
            _refObjVO = pReferencedObject;

            List<UserVO> dataOwners = new List<UserVO>();
            if (AppSession.Instance.IsUserInRole(SectionType.Activity, ActionType.ActivityToEveryone))
            {
                dataOwners = DataOwnersBO.ListDataOwnerUsersForRole(
                    AppSession.Instance.DataOwnerUser.FindRole(
                        ApplicationType.dalneTix,
                        SectionType.Activity,
                        ActionType.ActivityToEveryone,
                        ApplicationInstanceType.dalnetixDefault),
                    AppSession.Instance.DataOwnerUser.Values);
            }

            List<ActivityVO> activityVOs = ActivityBO.findAllForReferencedObject(
                    _refObjVO,
                       dataOwners);

            foreach (ActivityVO activity in activityVOs)
            {
                if (!_activitiesList.Contains(activity.Id))
                {
                    DataRow row;
                    row = this._activitiesDS.Tables[0].NewRow();

                    // Add detail activity object to cache
                    ActivityBO activityBO = new ActivityBO(activity);
                    activityBO.Values.ReferencedObject = _refObjVO;
                    _activitiesList.Add(activityBO.Values.Id, activityBO);

                    populateRowWithActivityData(row, activity);

                    // Add row
                    this._activitiesDS.Tables[0].Rows.Add(row);
                    rows++;
                }
            }

            gridCounterCTRL1.RefreshLabels();
        }

        private void loadPersonsActivities(IValueObject pReferencedObject)
        {
            int rows = 0;
            this._activitiesDS.Tables[0].Clear();
            this._activitiesList = new Hashtable();

            List<PersonActivityVO> personActivityVOs = ActivityBO.FindForInstitutionPersons(pReferencedObject.Id);
            foreach (PersonActivityVO personActivity in personActivityVOs)
            {
                ActivityVO activity = personActivity.Activity;
                if (!_activitiesList.Contains(activity.Id))
                {
                    DataRow row;
                    row = this._activitiesDS.Tables[0].NewRow();

                    // Add detail activity object to cache
                    ActivityBO activityBO = new ActivityBO(personActivity.Activity);
                    _activitiesList.Add(activityBO.Values.Id, activityBO);

                    populateRowWithActivityData(row, activity);

                    // Add person for Institution
                    row["cInstitutionPerson"] = personActivity.PersonName;
                    row["cInstitutionUnitName"] = personActivity.InstitutionUnitName;

                    // Add row
                    this._activitiesDS.Tables[0].Rows.Add(row);
                    rows++;
                }
            }

            gridCounterCTRL1.RefreshLabels();
        }

        private void initializeActivitiesDS()
        {
            _activitiesDS = new DataSet("Activities");
            _activitiesDS.Tables.Add("Main");
            _activitiesDS.Tables[0].Columns.Add("cActivityId", typeof(Guid));
            _activitiesDS.Tables[0].Columns.Add("cType", typeof(string));
            _activitiesDS.Tables[0].Columns.Add("cDate", typeof(DateTime));
            _activitiesDS.Tables[0].Columns.Add("cTimeStart", typeof(DateTime));
            _activitiesDS.Tables[0].Columns.Add("cTimeEnd", typeof(DateTime));
            _activitiesDS.Tables[0].Columns.Add("cPersonId", typeof(Guid));
            _activitiesDS.Tables[0].Columns.Add("cPerson", typeof(string));
            _activitiesDS.Tables[0].Columns.Add("cInfo", typeof(string));
            _activitiesDS.Tables[0].Columns.Add("cDistrictId", typeof(Guid));
            _activitiesDS.Tables[0].Columns.Add("cDistrict", typeof(string));
            _activitiesDS.Tables[0].Columns.Add("cOrgUnit", typeof(string));
            _activitiesDS.Tables[0].Columns.Add("cTypeId", typeof(Guid));
            _activitiesDS.Tables[0].Columns.Add("cOwnerId", typeof(Guid));
            _activitiesDS.Tables[0].Columns.Add("cTimeRange", typeof(ActivityVO.ActivityTimeRangeType));
            _activitiesDS.Tables[0].Columns.Add("cPlanNote", typeof(string));
            _activitiesDS.Tables[0].Columns.Add("cReferencedObject", typeof(IValueObject));
            _activitiesDS.Tables[0].Columns.Add("cRelatedObject1", typeof(IValueObject));
            _activitiesDS.Tables[0].Columns.Add("cActivityClosed", typeof(bool));
            _activitiesDS.Tables[0].Columns.Add("cInstitutionPerson", typeof(string));
            _activitiesDS.Tables[0].Columns.Add("cInstitutionUnitName", typeof(string));
            _activitiesDS.Tables[0].PrimaryKey = new DataColumn[] { _activitiesDS.Tables[0].Columns["cActivityId"] };
            grdActivities.DataSource = _activitiesDS;
            grdActivities.DisplayLayout.Bands[0].Columns["cDate"].Format = "d";
            grdActivities.DisplayLayout.Bands[0].Columns["cTypeId"].Hidden = true;
            grdActivities.DisplayLayout.Bands[0].Columns["cOwnerId"].Hidden = true;
            grdActivities.DisplayLayout.Bands[0].Columns["cTimeRange"].Hidden = true;
            grdActivities.DisplayLayout.Bands[0].Columns["cPlanNote"].Hidden = true;
            grdActivities.DisplayLayout.Bands[0].Columns["cInfo"].Hidden = true;
            grdActivities.DisplayLayout.Bands[0].Columns["cReferencedObject"].Hidden = true;
            grdActivities.DisplayLayout.Bands[0].Columns["cActivityClosed"].Hidden = true;
            grdActivities.DisplayLayout.Bands[0].Columns["cRelatedObject1"].Hidden = true;
            grdActivities.DisplayLayout.Bands[0].Columns["cDate"].SortIndicator = SortIndicator.Descending;
            CommonGuiServices.localizeGrid(this, grdActivities, grdActivities.DisplayLayout.Bands[0]);

            if (_institActWithPerson)
            {
                grdActivities.DisplayLayout.Bands[0].Columns["cInstitutionPerson"].Hidden = false;
                grdActivities.DisplayLayout.Bands[0].Columns["cInstitutionUnitName"].Hidden = false;
            }
            else
            {
                grdActivities.DisplayLayout.Bands[0].Columns["cInstitutionPerson"].Hidden = true;
                grdActivities.DisplayLayout.Bands[0].Columns["cInstitutionUnitName"].Hidden = true;
            }
        }

        private void refreshData()
        {
            if (_personBO != null)
            {
                loadActivities(_personBO);
            }
            if (_institutionBO != null)
            {
                if (_institActWithPerson)
                {
                    loadPersonsActivities(_institutionBO);
                }
                else
                {
                    loadActivities(_institutionBO);
                }
            }
        }

        private void populateRowWithActivityData(DataRow pRow, ActivityVO pActivity)
        {
            pRow["cActivityId"] = pActivity.Id;
            pRow["cType"] = pActivity.Type.DisplayName(ClientWinCFG.AppCulture);
            pRow["cDate"] = pActivity.DateFrom;
            pRow["cTimeStart"] = pActivity.TimeStart == DateTime.MinValue ? DBNull.Value : (object)pActivity.TimeStart;
            pRow["cTimeEnd"] = pActivity.TimeEnd == DateTime.MinValue ? DBNull.Value : (object)pActivity.TimeEnd;
            pRow["cInfo"] = pActivity.Notes;
            pRow["cDistrict"] = pActivity.District == null ? LocalizeKey("txtNotSpecified", "(not specified)") : pActivity.District.DisplayName;
            pRow["cDistrictId"] = pActivity.District == null ? DBNull.Value : (object)pActivity.District.Id;
            pRow["cTypeId"] = pActivity.Type == null ? DBNull.Value : (object)pActivity.Type.Id;
            pRow["cOwnerId"] = pActivity.Owner == null ? DBNull.Value : (object)pActivity.Owner.Id;
            pRow["cTimeRange"] = pActivity.TimeRange;
            pRow["cPlanNote"] = pActivity.PlanNote;
            pRow["cReferencedObject"] = pActivity.ReferencedObject;
            pRow["cRelatedObject1"] = pActivity.ReferencedRelatedObject1;
            pRow["cActivityClosed"] = pActivity.Closed;
            pRow["cOrgUnit"] = pActivity.OrgUnitName;
            if (pActivity.Type.IsVisit)
            {
                pRow["cPersonId"] = pActivity.ReferencedObject.Id;
            }
            pRow["cPerson"] = ((UserVO)pActivity.Owner).UserName;
        }

        private void updateRowProperties(UltraGridRow pRow)
        {
            try
            {
                Guid activityId = (Guid)pRow.Cells["cActivityId"].Value;
                ActivityBO acivity = (ActivityBO)_activitiesList[activityId];
                pRow.RowSelectorAppearance.BackColor = acivity.GetColorForGridSelector();
            }
            catch (Exception exc)
            {
                AppSession.showErrorMessage(exc);
            }
        }

        private void showActivityDetail()
        {
            ActivityBO activity = this.SelectedActivity;
            if (activity != null)
            {
                if (AppSession.Instance.DataOwnerUser.Values.Id.Equals(activity.Values.Owner.Id))
                {
                    ((ScheduleGUIO)AppSession.Instance.CurrentSchedule).displayGeneralActivityDialog(activity.Values);
                }
                else
                {                    
                    ((ScheduleGUIO)AppSession.Instance.CurrentSchedule).displayGeneralActivityDialog(activity.Values, true);                    
                }
            }
        }

        private void previewContactReport()
        {
            try
            {
                actRepSummary.refreshDataFromSelectedActivity(
                    this.SelectedActivity,
                    (IValueObject)Person?.Values ?? Institution.Values);
            }
            catch (Exception exc)
            {
                AppSession.showErrorMessage(exc);
            }
        }

        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinToolbars.UltraToolbar tbMain = new Infragistics.Win.UltraWinToolbars.UltraToolbar("tbMain");
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActivityForObjectListCTRL));
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn cType = new Infragistics.Win.UltraWinGrid.UltraGridColumn("cType");
            Infragistics.Win.UltraWinGrid.UltraGridColumn cPerson = new Infragistics.Win.UltraWinGrid.UltraGridColumn("cPerson");
            Infragistics.Win.UltraWinGrid.UltraGridColumn cInfo = new Infragistics.Win.UltraWinGrid.UltraGridColumn("cInfo");
            Infragistics.Win.UltraWinGrid.UltraGridColumn cDistrict = new Infragistics.Win.UltraWinGrid.UltraGridColumn("cDistrict");
            Infragistics.Win.UltraWinGrid.UltraGridColumn cTimeStart = new Infragistics.Win.UltraWinGrid.UltraGridColumn("cTimeStart");
            Infragistics.Win.UltraWinGrid.UltraGridColumn cTimeEnd = new Infragistics.Win.UltraWinGrid.UltraGridColumn("cTimeEnd");
            Infragistics.Win.UltraWinGrid.UltraGridColumn cPersonId = new Infragistics.Win.UltraWinGrid.UltraGridColumn("cPersonId");
            Infragistics.Win.UltraWinGrid.UltraGridColumn cActivityId = new Infragistics.Win.UltraWinGrid.UltraGridColumn("cActivityId");
            Infragistics.Win.UltraWinGrid.UltraGridColumn cDistrictId = new Infragistics.Win.UltraWinGrid.UltraGridColumn("cDistrictId");
            Infragistics.Win.UltraWinGrid.UltraGridColumn cDate = new Infragistics.Win.UltraWinGrid.UltraGridColumn("cDate");
            Infragistics.Win.UltraWinGrid.UltraGridColumn cOrgUnit = new Infragistics.Win.UltraWinGrid.UltraGridColumn("cOrgUnit");
            Infragistics.Win.UltraWinGrid.UltraGridColumn cInstitutionPerson = new Infragistics.Win.UltraWinGrid.UltraGridColumn("cInstitutionPerson", 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn cInstitutionUnitName = new Infragistics.Win.UltraWinGrid.UltraGridColumn("cInstitutionUnitName", 1);
            Infragistics.Win.UltraWinDataSource.UltraDataColumn cType1 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("cType");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn cPerson1 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("cPerson");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn cInfo1 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("cInfo");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn cDistrict1 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("cDistrict");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn cTimeStart1 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("cTimeStart");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn cTimeEnd1 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("cTimeEnd");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn cPersonId1 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("cPersonId");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn cActivityId1 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("cActivityId");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn cDistrictId1 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("cDistrictId");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn cDate1 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("cDate");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn cOrgUnit1 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("cOrgUnit");
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.tbmMain = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.ilstMain = new System.Windows.Forms.ImageList(this.components);
            this.grdActivities = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.ultraDataSource1 = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
            this.gridCounterCTRL1 = new GridCounterCTRL();
            this.splitDetail = new System.Windows.Forms.Splitter();
            this.actRepSummary = new TelsaVio.Client.Win.App.Controls.ActRep.ActivityReportSummaryCTRL();
            ((System.ComponentModel.ISupportInitialize)(this.tbmMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdActivities)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDataSource1)).BeginInit();
            this.SuspendLayout();
            // 
            // _PersonDetail1FRM_Toolbars_Dock_Area_Top
            // 
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.Name = "_PersonDetail1FRM_Toolbars_Dock_Area_Top";
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(369, 17);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.ToolbarsManager = this.tbmMain;
            // 
            // tbmMain
            // 
            this.tbmMain.DesignerFlags = 1;
            this.tbmMain.DockWithinContainer = this;
            this.tbmMain.ImageSizeSmall = new System.Drawing.Size(24, 24);
            this.tbmMain.LockToolbars = true;
            this.tbmMain.MdiMergeable = false;
            this.tbmMain.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
            this.tbmMain.ShowFullMenusDelay = 500;
            this.tbmMain.ShowQuickCustomizeButton = false;
            this.tbmMain.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            tbMain});
            this.tbmMain.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            this.tbmMain.ToolbarSettings.CaptionPlacement = Infragistics.Win.TextPlacement.Right;
            this.tbmMain.ToolbarSettings.ToolDisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            tbMain.DockedColumn = 0;
            tbMain.DockedRow = 0;
            tbMain.Text = "Main Toolbar";
            this.tbmMain.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.tbmMain_ToolClick);
            this.tbmMain.ToolbarModified += tbmMain_ToolbarModified;
            // 
            // _PersonDetail1FRM_Toolbars_Dock_Area_Bottom
            // 
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 245);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.Name = "_PersonDetail1FRM_Toolbars_Dock_Area_Bottom";
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(369, 0);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.tbmMain;
            // 
            // _PersonDetail1FRM_Toolbars_Dock_Area_Left
            // 
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 17);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.Name = "_PersonDetail1FRM_Toolbars_Dock_Area_Left";
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 228);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.ToolbarsManager = this.tbmMain;
            // 
            // _PersonDetail1FRM_Toolbars_Dock_Area_Right
            // 
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(369, 17);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.Name = "_PersonDetail1FRM_Toolbars_Dock_Area_Right";
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 228);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.ToolbarsManager = this.tbmMain;
            // 
            // ilstMain
            // 
            this.ilstMain.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilstMain.ImageStream")));
            this.ilstMain.TransparentColor = System.Drawing.Color.Transparent;
            this.ilstMain.Images.SetKeyName(0, "");
            this.ilstMain.Images.SetKeyName(1, "");
            this.ilstMain.Images.SetKeyName(2, "");
            this.ilstMain.Images.SetKeyName(3, "");
            this.ilstMain.Images.SetKeyName(4, "");
            this.ilstMain.Images.SetKeyName(5, "");
            // 
            // grdActivities
            // 
            this.grdActivities.AllowDrop = true;
            this.grdActivities.Cursor = System.Windows.Forms.Cursors.Default;
            this.grdActivities.DataSource = this.ultraDataSource1;
            this.grdActivities.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            cType.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            cType.Header.Caption = "Type";
            cType.Header.VisiblePosition = 5;
            cType.Width = 19;
            cPerson.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            cPerson.Header.Caption = "Who";
            cPerson.Header.VisiblePosition = 6;
            cPerson.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownValidate;
            cPerson.Width = 23;
            cInfo.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            cInfo.Header.Caption = "Info";
            cInfo.Header.VisiblePosition = 7;
            cInfo.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.Edit;
            cInfo.Width = 19;
            cDistrict.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            cDistrict.CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
            cDistrict.Header.Caption = "District";
            cDistrict.Header.VisiblePosition = 8;
            cDistrict.Width = 16;
            cTimeStart.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.None;
            cTimeStart.CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
            cTimeStart.Format = "hh:mm tt";
            cTimeStart.Header.Caption = "Start";
            cTimeStart.Header.VisiblePosition = 3;
            cTimeStart.Width = 17;
            cTimeEnd.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.None;
            cTimeEnd.CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
            cTimeEnd.Format = "hh:mm tt";
            cTimeEnd.Header.Caption = "End";
            cTimeEnd.Header.VisiblePosition = 4;
            cTimeEnd.Width = 17;
            cPersonId.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            cPersonId.Header.VisiblePosition = 9;
            cPersonId.Hidden = true;
            cPersonId.Width = 103;
            cActivityId.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            cActivityId.Header.VisiblePosition = 10;
            cActivityId.Hidden = true;
            cActivityId.Width = 103;
            cDistrictId.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            cDistrictId.Header.VisiblePosition = 11;
            cDistrictId.Hidden = true;
            cDistrictId.Width = 103;
            cDate.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.None;
            cDate.CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
            cDate.Format = "dd-MMM-yy";
            cDate.Header.Caption = "Date";
            cDate.Header.VisiblePosition = 0;
            cDate.Width = 14;
            cOrgUnit.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            cOrgUnit.Header.Caption = "OrgUnit";
            cOrgUnit.Header.VisiblePosition = 12;
            cOrgUnit.Width = 23;
            cInstitutionPerson.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            cInstitutionPerson.Header.Caption = "Person";
            cInstitutionPerson.Header.VisiblePosition = 1;
            cInstitutionPerson.Width = 23;
            cInstitutionUnitName.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            cInstitutionUnitName.Header.Caption = "Ins. Unit";
            cInstitutionUnitName.Header.VisiblePosition = 2;
            cInstitutionUnitName.Width = 23;
            ultraGridBand1.Columns.AddRange(new object[] {
            cType,
            cPerson,
            cInfo,
            cDistrict,
            cTimeStart,
            cTimeEnd,
            cPersonId,
            cActivityId,
            cDistrictId,
            cDate,
            cOrgUnit,
            cInstitutionPerson,
            cInstitutionUnitName});
            ultraGridBand1.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.Yes;
            ultraGridBand1.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.True;
            ultraGridBand1.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortSingle;
            this.grdActivities.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.grdActivities.DisplayLayout.InterBandSpacing = 10;
            this.grdActivities.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.grdActivities.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.grdActivities.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.grdActivities.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.grdActivities.DisplayLayout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
            this.grdActivities.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grdActivities.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdActivities.Location = new System.Drawing.Point(0, 17);
            this.grdActivities.Name = "grdActivities";
            this.grdActivities.Size = new System.Drawing.Size(0, 200);
            this.grdActivities.TabIndex = 18;
            this.grdActivities.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grdActivities_InitializeRow);
            this.grdActivities.AfterRowActivate += new System.EventHandler(this.grdActivities_AfterRowActivate);
            this.grdActivities.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.grdActivities_AfterSelectChange);
            // 
            // ultraDataSource1
            // 
            this.ultraDataSource1.Band.Columns.AddRange(new object[] {
            cType1,
            cPerson1,
            cInfo1,
            cDistrict1,
            cTimeStart1,
            cTimeEnd1,
            cPersonId1,
            cActivityId1,
            cDistrictId1,
            cDate1,
            cOrgUnit1});
            // 
            // gridCounterCTRL1
            // 
            this.gridCounterCTRL1.AsociatedGrid = this.grdActivities;
            this.gridCounterCTRL1.BackColor = System.Drawing.Color.Transparent;
            this.gridCounterCTRL1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.gridCounterCTRL1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.gridCounterCTRL1.IGStyleSetName = "";
            this.gridCounterCTRL1.Location = new System.Drawing.Point(0, 217);
            this.gridCounterCTRL1.Name = "gridCounterCTRL1";
            this.gridCounterCTRL1.Size = new System.Drawing.Size(369, 28);
            this.gridCounterCTRL1.TabIndex = 70;
            // 
            // splitDetail
            // 
            this.splitDetail.Dock = System.Windows.Forms.DockStyle.Right;
            this.splitDetail.Location = new System.Drawing.Point(-7, 17);
            this.splitDetail.Name = "splitDetail";
            this.splitDetail.Size = new System.Drawing.Size(1, 200);
            this.splitDetail.TabIndex = 28;
            this.splitDetail.TabStop = false;
            this.splitDetail.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitDetail_SplitterMoved);
            // 
            // actRepSummary
            // 
            this.actRepSummary.Activity = null;
            this.actRepSummary.CanViewAttachments = false;
            this.actRepSummary.Dock = System.Windows.Forms.DockStyle.Right;
            this.actRepSummary.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.actRepSummary.IGStyleSetName = "";
            this.actRepSummary.Location = new System.Drawing.Point(-6, 17);
            this.actRepSummary.Name = "actRepSummary";
            this.actRepSummary.ShowAttachments = true;
            this.actRepSummary.Size = new System.Drawing.Size(375, 200);
            this.actRepSummary.StdResult = null;
            this.actRepSummary.TabIndex = 29;
            // 
            // ActivityForObjectListCTRL
            // 
            this.Controls.Add(this.grdActivities);
            this.Controls.Add(this.splitDetail);
            this.Controls.Add(this.actRepSummary);
            this.Controls.Add(this.gridCounterCTRL1);
            this.Controls.Add(this._PersonDetail1FRM_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._PersonDetail1FRM_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._PersonDetail1FRM_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom);
            this.Name = "ActivityForObjectListCTRL";
            this.Size = new System.Drawing.Size(369, 245);
            ((System.ComponentModel.ISupportInitialize)(this.tbmMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdActivities)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDataSource1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        #region Private Initialize Method

        private void InitializeComponents()
        {
            if (this.IsDesignMode)
                return;

            // Add globalization support
            this.localizeUserControlControls(this);

            // Initialize toolbars
            InitializeToolbarsManagers();

            this.initializeActivitiesDS();

            string position = AppSession.Instance.WinClientUserSetting.GetWinClientUserSetting(@"Controls\ActivityForObjectListCTRL\splitDetail.SplitPosition");
            if (!string.IsNullOrEmpty(position))
            {
                splitDetail.SplitPosition = int.Parse(position);
            }

            _vassals = DataOwnersBO.ListDataOwnerUsersForRole(
                AppSession.Instance.DataOwnerUser.
                Roles
                .Where(p => p.Definition.ApplicationType == ApplicationType.dalneTix &&
                    p.Definition.SectionType == SectionType.Activity &&
                    p.Definition.ActionType == ActionType.SupervisePlanningActivities)
                .ToList(),
                AppSession.Instance.DataOwnerUser.Values);
        }

        /// <summary>
        /// Here we will initialize our toolbar managers
        /// </summary>
        private void InitializeToolbarsManagers()
        {
            tbmMain.ImageListSmall = ImageListFRM.Instance.CommonImageListSmall;
            tbmMain.Tools.Clear();

            Infragistics.Win.UltraWinToolbars.UltraToolbar toolbarMain = tbmMain.Toolbars["tbMain"];

            addMenuItem(tbmMain, toolbarMain, "tbMain_Refresh", "Refresh AAA", ImageListFRM.Instance.ilstGetIndexFromName("Refresh.png"));
            if (!_institActWithPerson)
            {
                addMenuItem(tbmMain, toolbarMain, "tbMain_PlanNewActivity", "Plan New Visit", ImageListFRM.Instance.ilstGetIndexFromName("Visit_new.png"));
            }
            addMenuItem(tbmMain, toolbarMain, "tbMain_ShowContactDetail", "Show detail...", ImageListFRM.Instance.ilstGetIndexFromName("Preview.png"));

            if (!_institActWithPerson)
            {
                addMenuItem(tbmMain, toolbarMain, "tbMain_ShowActRep", "Show Contact Report", ImageListFRM.Instance.ilstGetIndexFromName("ContactReport.png"));
            }

            if (AppSession.Instance.IsUserInRole(SectionType.ExportReports, ActionType.ExportToExcel))
                addMenuItem(tbmMain, toolbarMain, "tbMain_Export", "Export", ImageListFRM.Instance.ilstGetIndexFromName("Export.png"));

            ((Infragistics.Win.UltraWinToolbars.ToolBase)addMenuItem(tbmMain, toolbarMain, "tbMain_ShowPlanner", "Show planner", ImageListFRM.Instance.ilstGetIndexFromName("Activity_list.png"))).SharedProps.Enabled = false;

            this.loadToolbarPositions(tbmMain);
        }

        #endregion

        #region Toolbars Event Handlers

        private void tbmMain_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            if (e.Tool.Key.Equals("tbMain_PlanNewActivity"))
            {
                if (Person != null)
                {
                    ((ScheduleGUIO)AppSession.Instance.CurrentSchedule).createNewActivity(_personBO);
                }
                if (Institution != null)
                {
                    ((ScheduleGUIO)AppSession.Instance.CurrentSchedule).createNewActivity(_institutionBO);
                }
                this.refreshData();
            }
            else if (e.Tool.Key.Equals("tbMain_Refresh"))
            {
                this.refreshData();
            }
            else if (e.Tool.Key.Equals("tbMain_ShowContactDetail"))
            {
                this.showActivityDetail();
            }
            else if (e.Tool.Key.Equals("tbMain_ShowActRep"))
            {
                if (this.SelectedActivity != null)
                    ((ScheduleGUIO)AppSession.Instance.CurrentSchedule).ShowContactReport(SelectedActivity.Values);
            }
            else if (e.Tool.Key.Equals("tbMain_Export"))
                ExportToExcel(grdActivities);
            else if (e.Tool.Key.Equals("tbMain_ShowPlanner"))
            {
                dislayPlanner();
            }
        }


        #endregion

        #region Activitivies Grid Event Handlers

        private void grdActivities_AfterRowActivate(object sender, EventArgs e)
        {            
            if (SelectedActivity != null && !AppSession.Instance.IsDataOwnerInRole(
                SectionType.ExportReports,
                ActionType.ViewCR,
                SelectedActivity.Values.Owner as UserVO))
            {
                AppMessageBox.Show(Strings.msgCantShowCR, Strings.MSG_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                this.previewContactReport();
            }

            ActivityBO act = SelectedActivity;
            if (tbmMain.Tools.Exists("tbMain_ShowActRep"))
            {
                if (act != null && act.Values.Owner.Id.Equals(AppSession.Instance.DataOwnerUser.Values.Id))
                {
                    ScheduleDayBO day = ((ScheduleGUIO)AppSession.Instance.CurrentSchedule).GetFirstOpen();
                    if (day != null && (act.Values.DateFrom >= day.Values.Date || act.Values.ReportStatus == ActivityVO.ActivityReportStatus.PendingReview))
                    {
                        tbmMain.Tools["tbMain_ShowActRep"].SharedProps.Enabled = true;
                    }
                    else
                    {
                        tbmMain.Tools["tbMain_ShowActRep"].SharedProps.Enabled = false;
                    }
                }
                else
                {
                    tbmMain.Tools["tbMain_ShowActRep"].SharedProps.Enabled = false;
                }
            }

            tbmMain.Tools["tbMain_ShowPlanner"].SharedProps.Enabled =
                SelectedActivity != null &&
                (SelectedActivity.Values.Owner.Id.Equals(AppSession.Instance.DataOwnerUser.Values.Id) ||
                _vassals.Exists(p => p.Id.Equals(SelectedActivity.Values.Owner.Id)));
        }

        private void grdActivities_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            this.updateRowProperties(e.Row);
        }

        #endregion

        #region Split Details Event Handlers

        private void splitDetail_SplitterMoved(object sender, SplitterEventArgs e)
        {
            try
            {
                WinClientUserSettingBO setting = AppSession.Instance.WinClientUserSetting;
                setting.UpdateWinClientUserSetting(@"Controls\ActivityForObjectListCTRL\splitDetail.SplitPosition", ((Splitter)sender).SplitPosition.ToString());
                setting.SaveDirty(AppSession.Instance.CurrentUser.Values);
            }
            catch
            {
            }
        }

        #endregion

        #region Activy Event Handlers

        private void grdActivities_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
        {

            tbmMain.Tools["tbMain_ShowPlanner"].SharedProps.Enabled =
                this.SelectedActivity != null && (this.SelectedActivity.Values.Owner.Id.Equals(AppSession.Instance.DataOwnerUser.Values.Id) ||
                _vassals.Exists(p => p.Id.Equals(this.SelectedActivity.Values.Owner.Id)));
        }

        private void dislayPlanner()
        {
            if (SelectedActivity != null)
            {
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PlannerFRM, new object[] { SelectedActivity.Values });
            }
        }

        private void tbmMain_ToolbarModified(object sender, Infragistics.Win.UltraWinToolbars.ToolbarModifiedEventArgs e)
        {
            base.saveToolbarPositions(this.tbmMain, e);
        }

        #endregion        
    }
}
