/*
 * Shows a user's planned activities in a grid, filtered by a date range and an activity type, with
 * a contact-report summary panel docked beside it. The constructor runs the designer setup and
 * then, outside design mode, builds the toolbars, the activity-type lists, a placeholder dataset
 * and the default filter dates. LoadActivities is reached from the Show button, a column-config
 * change or LoadAndShowActivity. It fetches a dataset, normalizes its rows, binds it to the grid
 * and reapplies the column layout. Activating a row refreshes the summary panel, enables or
 * disables Print, and raises SelectionChangedMessageHandler. User must be set before any load,
 * because both the query and the summary read User.Values.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Dalnetix.Core;
using TelsaVio.Client.Win.Base.Services;
using Seltevan.Common.Utils;
using TelsaVio.Config;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using Infragistics.Win.UltraWinGrid;
using System.Linq;
using System.Threading.Tasks;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using TelsaVio.Client.Win.App.Objects;
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Values.SearchConfig;
using welvolor.Common.Utils;
using dalnetix.Client.Win.Base.Services;
using TelsaVio.Client.Win.App.Controls.ActRep;
using WebClient.Mobile.Queries;
using welvolor.dalnetix.Core.Values;
using Infragistics.Win;

namespace TelsaVio.Client.Win.App.Controls.Activity
{
	public partial class ActivityForUserListCTRL : TelsaVio.Client.Win.Base.Services.AppBaseUserControl
	{
		private UserBO _user;
		/// <summary>
		/// Builds a new ActivityBO from the active row's hidden cActivityId and loads it on every
		/// read, so each access costs a fresh load. Returns null when no row is active. The cast
		/// assumes the grid is bound to a DataSet, so that ListObject is a DataRowView.
		/// </summary>
		private ActivityBO SelectedActivity
		{
			get
			{
				if (grdActivities.ActiveRow != null)
				{
					ActivityBO ret = new ActivityBO((System.Guid) ((DataRowView) grdActivities.ActiveRow.ListObject).Row["cActivityId"]);
					ret.ensureLoaded();
					return ret;
				} else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Result of the last row activation's preview; it is null when the preview threw.
		/// </summary>
		private StdQnrResultBO SelectedQuestionaire { get; set; }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public UserBO User
		{
			get { return _user; }
			set { _user = value; }
		}

		#region Members

		/// <summary>
		/// initializeActivitiesDS replaces this with a keyed placeholder table. After the first
		/// load the grid is bound to the query's own dataset instead.
		/// </summary>
		private DataSet _activitiesDS = new DataSet("Activities");
		/// <summary>
		/// Maps an activity type Id to its display name and serves as the cTypeId dropdown list. It
		/// is created in InitializeComponents and grows during loads with types it lacked.
		/// </summary>
		private ValueList _actTypesVL;
		/// <summary>
		/// Supplies the current column configuration both to the load query and to
		/// GridConfig_new.applyConfig. Its change event can trigger a reload.
		/// </summary>
		private ColumnConfigToolbar _cfgToolbar;
		#endregion

		#region Constructor
		public ActivityForUserListCTRL()
		{
			InitializeComponent();
			// Runtime setup runs second because it uses the controls the designer has just
			// created.
			this.InitializeComponents();
		}
		#endregion

		#region Event handling

		public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

		// Store a delegate object.
		public event SelectionChangedEventHandler SelectionChangedMessageHandler;

		protected virtual void OnSelectionChanged(SelectionChangedEventArgs e)
		{
			// Does nothing when there are no subscribers.
			if (SelectionChangedMessageHandler != null) SelectionChangedMessageHandler(this, e);
		}

		// Public class with information for the event.
		public class SelectionChangedEventArgs : EventArgs
		{
			public ActivityBO SelectedActivity;
			public StdQnrResultBO Questionaire;
			public SelectionChangedEventArgs(ActivityBO pSelObj, StdQnrResultBO pQuest)
			{
				this.SelectedActivity = pSelObj;
				this.Questionaire = pQuest;
			}
		}

        async Task LoadActivities()
		{
			// Both no selection and the first "All" item, whose data value is null, give a null
			// type, which means no type filter.
			var at = cmbActivityTypes.SelectedItem == null ? null : (ActivityTypeVO) cmbActivityTypes.SelectedItem.DataValue;
			try
			{
				// The target group falls back to Guid.Empty when none is selected in the session.
				var ds = await ScheduleDayBO.LoadActivitiesPlannerAsync(
						_cfgToolbar.CurrentConfig,
						User.Values,
						(DateTime)dtFrom.Value,
						(DateTime)dtTo.Value,
						AppSession.Instance.SelectedTargetGroup != null ? AppSession.Instance.SelectedTargetGroup.Id : Guid.Empty,
						at,
						true);
				
				#region Prepare activity report datasource

				// An empty result returns early and leaves the previous grid binding in place.
				if (ds.Tables.Count == 0)
                    return;

                // Becomes true when at least one row of BE type 90 carries a rep name. It decides
                // whether cRepName is shown after binding.
                var needsRepNameColumn = false;

				DataRow dr;
				ActivityTypeBO type;

				foreach (DataRow dataRow in ds.Tables[0].Rows)
				{
					dr = dataRow;

					#region Tweak dataset and initialize some columns

					// Types found in the data but missing from _actTypesVL, such as double-visit
					// types left out for representatives, are added so the cTypeId dropdown can
					// still show a name.
					if (ds.Tables[0].Columns.Contains("cTypeId"))
					{
						var actType = (Guid) dr["cTypeId"];
						if (!_actTypesVL.ValueListItems.Cast<ValueListItem>().Any(i => i.DataValue.Equals(actType)))
						{
							type = new ActivityTypeBO(ActivityTypeSL.Instance.GetItemById(actType));
							_actTypesVL.ValueListItems.Add(type.Values.Id, type.Values.TypeName);
						}
					}

					// Replaces the time-range text with the byte key from mapTimeRangeKey; a null
					// value is mapped as an empty string.
					if (ds.Tables[0].Columns.Contains("cTimeRange"))
						dr["cTimeRange"] = (byte)ActivityBO.mapTimeRangeKey(dr["cTimeRange"] == DBNull.Value ? "" : (string)dr["cTimeRange"]);

					// Start and end times are snapped to the closest time entry from TimeRangeBO,
					// and nulls stay null.
					if (ds.Tables[0].Columns.Contains("cTimeStart"))
						dr["cTimeStart"] = dr["cTimeStart"] == DBNull.Value ? DBNull.Value : new TimeRangeBO().getClosestTimeEntry((DateTime)dr["cTimeStart"]).TimeValue;

					if (ds.Tables[0].Columns.Contains("cTimeEnd"))
						dr["cTimeEnd"] = dr["cTimeEnd"] == DBNull.Value ? DBNull.Value : new TimeRangeBO().getClosestTimeEntry((DateTime)dr["cTimeEnd"]).TimeValue;

					// A null info becomes an empty string, while a null specialization or district
					// becomes the localized "(not specified)".
					if (ds.Tables[0].Columns.Contains("cInfo"))
						dr["cInfo"] = dr["cInfo"] == DBNull.Value ? "" : (String)dr["cInfo"];

					if (ds.Tables[0].Columns.Contains("cSpecialization"))
						dr["cSpecialization"] = dr["cSpecialization"] == DBNull.Value ? LocalizeKey("txtNotSpecified", "(not specified)") : (String)dr["cSpecialization"];

					if (ds.Tables[0].Columns.Contains("cDistrict"))
						dr["cDistrict"] = dr["cDistrict"] == DBNull.Value ? LocalizeKey("txtNotSpecified", "(not specified)") : (String)dr["cDistrict"];

					// BE types 10 and 12 get an empty person and a placeholder address in place of
					// nulls. Every other type has its person and address cleared.
					if (ds.Tables[0].Columns.Contains("cBEType") && dr["cBEType"] != DBNull.Value)
					{
						var currentBeTypeNumber = dr["cBEType"];
						switch ((int)currentBeTypeNumber)
						{
							case 10:
								dr["cPerson"] = dr["cPerson"] == DBNull.Value ? "" : (String)dr["cPerson"];
								dr["cAddress"] = dr["cAddress"] == DBNull.Value ? LocalizeKey("txtNotSpecified", "(not specified)") : (String)dr["cAddress"];
								break;
							case 12:
								dr["cInstitutionId"] = dr["cInstitutionId"] == DBNull.Value ? DBNull.Value : dr["cInstitutionId"];
								dr["cPerson"] = dr["cPerson"] == DBNull.Value ? "" : (String)dr["cPerson"];
								dr["cAddress"] = dr["cAddress"] == DBNull.Value ? LocalizeKey("txtNotSpecified", "(not specified)") : (String)dr["cAddress"];
								break;
							default:
								dr["cPerson"] = DBNull.Value;
								dr["cAddress"] = DBNull.Value;
								// For example, a row with cBEType 90 and a non-null cRepName makes
								// the rep name column visible for the whole grid.
								if ((int)currentBeTypeNumber == 90
									&& !(dr["cRepName"] is DBNull))
								{
									needsRepNameColumn = true;
								}

								break;
						}
					}

					#endregion
				}

                #endregion

                // Must be bound before ApplyGridConfig, because the band's columns come from this
                // dataset.
                grdActivities.DataSource = ds;
                ApplyGridConfig();
                foreach (var c in grdActivities.DisplayLayout.Bands[0].Columns)
                {
                    // The minimum width holds even when autosizing to the visible rows would make
                    // a column narrower.
                    c.MinWidth = 100;

                    c.PerformAutoResize(PerformAutoSizeType.VisibleRows);
                }

				// The indexer throws if the dataset has no cRepName column; the catch below shows
				// that error.
				grdActivities.DisplayLayout.Bands[0].Columns["cRepName"].Hidden = !needsRepNameColumn;
			}
			catch (Exception ex)
			{
				AppSession.showErrorMessage(ex);
			}
		}

		/// <summary>
		/// Applies the saved column configuration, then forces type lookup, visibility, captions
		/// and order. The columns named before the try must exist in the bound table, otherwise the
		/// indexer throws into the caller's catch.
		/// </summary>
		private void ApplyGridConfig()
		{
			var band = grdActivities.DisplayLayout.Bands[0];
			band.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
			GridConfig_new.applyConfig(band, _cfgToolbar.CurrentConfig);
			band.Columns["cTypeId"].ValueList = _actTypesVL;
			band.Columns["cTypeId"].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
			band.Columns["cActivityId"].Hidden = true;
			band.Columns["cBEType"].Hidden = true;

			band.Columns["cTypeId"].Hidden = false;
			band.Columns["DATE_0201"].Hidden = false;
			band.Columns["cPerson"].Hidden = false;
			band.Columns["cPersonId"].Hidden = true;
			// cInfo stays hidden unless the user holds ViewActivityInfo in Reports;
			// grdActivities_InitializeLayout repeats the same check.
			band.Columns["cInfo"].Hidden = !AppSession.Instance.IsUserInRole(SectionType.Reports, ActionType.ViewActivityInfo);
			band.Columns["cSpecialization"].Hidden = false;
			band.Columns["cDistrict"].Hidden = false;
			band.Columns["cAddress"].Hidden = false;
			CommonGuiServices.localizeGrid(this, grdActivities, band);
			// Must follow localizeGrid, otherwise localization would overwrite this caption.
			band.Columns["DATE_0201"].Header.Caption = LocalizeKey("grdActivities_cDate","Date");

			try
			{
				// Positions are assigned in sequence, from cTypeId at 0 to cDistrict at 10. A
				// missing column throws here and is reported without undoing the positions already
				// set.
				var vPos = 0;
				band.Columns["cTypeId"].Header.VisiblePosition = vPos++;
				band.Columns["DATE_0201"].Header.VisiblePosition = vPos++;
				band.Columns["cTimeRange"].Header.VisiblePosition = vPos++;
				band.Columns["cTimeStart"].Header.VisiblePosition = vPos++;
				band.Columns["cTimeEnd"].Header.VisiblePosition = vPos++;
				band.Columns["cPerson"].Header.VisiblePosition = vPos++;
				band.Columns["cRepName"].Header.VisiblePosition = vPos++;
				band.Columns["cInfo"].Header.VisiblePosition = vPos++;
				band.Columns["cAddress"].Header.VisiblePosition = vPos++;
				band.Columns["cSpecialization"].Header.VisiblePosition = vPos++;
				band.Columns["cDistrict"].Header.VisiblePosition = vPos++;
				band.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
			}
			catch (Exception ex)
			{
				AppSession.showErrorMessage(ex);
			}
		}

        /// <summary>
        /// Binds an empty table whose columns match the designer's band, so the grid has a layout
        /// before the first search. cActivityId is the primary key, so duplicate ids are rejected.
        /// </summary>
        private void initializeActivitiesDS()
        {
            // Activities columns
            _activitiesDS = new DataSet("Activities");
            _activitiesDS.Tables.Add("Main");
            _activitiesDS.Tables[0].Columns.Add("cActivityId", typeof(System.Guid));
            _activitiesDS.Tables[0].Columns.Add("cType", typeof(string));
            _activitiesDS.Tables[0].Columns.Add("cDate", typeof(System.DateTime));
            _activitiesDS.Tables[0].Columns.Add("cTimeStart", typeof(System.DateTime));
            _activitiesDS.Tables[0].Columns.Add("cTimeEnd", typeof(System.DateTime));
            _activitiesDS.Tables[0].Columns.Add("cDetail", typeof(string));
            _activitiesDS.Tables[0].Columns.Add("cInfo", typeof(string));
            _activitiesDS.Tables[0].Columns.Add("cDistrictId", typeof(System.Guid));
            _activitiesDS.Tables[0].Columns.Add("cDistrict", typeof(string));
            _activitiesDS.Tables[0].Columns.Add("cObj", typeof(object));
            _activitiesDS.Tables[0].PrimaryKey = new DataColumn[] { _activitiesDS.Tables[0].Columns["cActivityId"] };
            grdActivities.DataSource = _activitiesDS;
            CommonGuiServices.localizeGrid(this, grdActivities, grdActivities.DisplayLayout.Bands[0]);
        }


		#endregion

		#region Details and actions handling

		private void showActivityDetail()
		{
			// Each SelectedActivity read reloads the activity from the active row, so this line
			// and the dialog call each load it once.
			if (SelectedActivity == null)
				return;
			((ScheduleGUIO)AppSession.Instance.CurrentSchedule).displayGeneralActivityDialog(SelectedActivity.Values);
		}

		/// <summary>
		/// Shows the error and returns null when the summary refresh throws, and AfterRowActivate
		/// then disables Print.
		/// </summary>
		private StdQnrResultBO previewContactReport()
		{
			try
			{
				return actRepSummary.refreshDataFromSelectedActivity(SelectedActivity, User.Values);
			}
			catch (Exception ex)
			{
				AppSession.showErrorMessage(ex);
				return null;
			}
		}

		#endregion

		private ImageList ilstMain;

		#region Components
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager tbmMain;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _PersonDetail1FRM_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _PersonDetail1FRM_Toolbars_Dock_Area_Bottom;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _PersonDetail1FRM_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _PersonDetail1FRM_Toolbars_Dock_Area_Right;

		private GridCounterCTRL gridCounterCTRL1;

		#endregion

		private async void btnRun_Click(System.Object sender, System.EventArgs e)
		{
			// LoadActivities catches its own exceptions, so nothing escapes this async void
			// handler.
			await LoadActivities();
		}

		/// <summary>
		/// Sets the date filters from the activity, clears the type filter, reloads and activates
		/// the row with the matching id. Activating the row fires AfterRowActivate and the
		/// selection event. If no row matches, the active row is left as it is.
		/// </summary>
		public async Task LoadAndShowActivity(ActivityVO activityToShow)
        {
			if (activityToShow == null)
                return;

			dtFrom.Value = activityToShow.DateFrom;
			dtTo.Value = activityToShow.DateTo;
			cmbActivityTypes.SelectedItem = null;

			await LoadActivities();

			for (var i = 0; i < grdActivities.Rows.Count; i++)
            {
				// Skips deleted rows and rows without cActivityId before the Guid cast.
				if (grdActivities.Rows[i].IsDeleted ||
				    grdActivities.Rows[i].Cells == null ||
				    !grdActivities.Rows[i].Cells.Exists("cActivityId") ||
				    !((Guid)grdActivities.Rows[i].Cells["cActivityId"].Value).Equals(activityToShow.Id))
					continue;

				grdActivities.ActiveRow = grdActivities.Rows[i];
				break;
            }
		}
		#region Menus

		/// <summary>
		/// Finds the contact-report result owned by the selected activity and attaches it to the
		/// activity's questionnaire. It then fills a Word template with the replacement values and
		/// opens the produced file. It shows a warning when no activity is selected or the
		/// questionnaire has no questions.
		/// </summary>
		private void PrintToTemplate()
		{
			if (SelectedActivity == null)
			{
				AppMessageBox.Show(LocalizationHelper.Instance.getResString(this, "plannerNoSelectedActivities", "Please, select some activities with contact report first."), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			// Falls back to "D:\\" when the system info has no export folder.
			var defaultExportPath = AppSession.Instance.SystemInfo.Values.ExportFolder ?? "D:\\";
			var selActRepResult = new StdQnrResultBO(new StdQnrResultVO() {Owner = SelectedActivity.Values });
			selActRepResult.findByOwner(SelectedActivity.Values);
			var activity = new StdQnrResultBO(selActRepResult.Values);
			var contactReport = new StdQuestionaireBO(SelectedActivity.getSTDQuestionaire()) {Result = activity };
			if (contactReport.Questions == null)
			{
				AppMessageBox.Show(LocalizationHelper.Instance.getResString(this, "plannerNoSelectedActivities", "Please, select some activities with contact report first."), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			
			try
			{
				// Any failure while building or printing shows the error followed by a no-template
				// warning.
				var replacementValues = StdQuestionaireBO.BuildDictionaryForReplacements(contactReport, SelectedActivity);

				ShellHelper.OpenFile(WordUtil.Print(false, false, replacementValues, contactReport.Values, null, defaultExportPath, null, null));
			}
			catch (Exception ex)
			{
				AppSession.showErrorMessage(ex);
				AppMessageBox.Show(LocalizationHelper.Instance.getResString(this, "plannerNoAvailableTemplates", "There is no available template for the selected activities and their contact reports."), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}
		#endregion

		#region Init
		/// <summary>
		/// Skipped in design mode. The order matters: toolbars create _cfgToolbar and the
		/// placeholder dataset needs the grid, before the filters and the type ValueList are set.
		/// </summary>
		private void InitializeComponents()
        {

			if (IsDesignMode) return;
            localizeUserControlControls(this);

            InitializeToolbarsManagers();
            loadActTypes();

			initializeActivitiesDS();
            // filters
            dtTo.Value = DateTime.Now;
            // Moves back to the first day of the current month; on the 17th, for example,
            // AddDays(-16) gives the 1st.
            dtFrom.Value = DateTime.Now.Date.AddDays(-DateTime.Now.Day + 1);

			WinFormStyleHelper.Instance.LoadResources(this);

			_actTypesVL = new ValueList();

			foreach (var type in ActivityTypeSL.Instance.ListOfVisibleActivityTypesInPlanner(AppSession.Instance.DataOwnerUser))
			{
				// Representative users get no double-visit types, either with assessment or as a
				// summary.
				if (!AppSession.Instance.DataOwnerUser.Values.Person.Type.IsRepresentative || (!type.IsDoubleVisitWithAssessment && !type.IsDoubleVisitSummary))
					_actTypesVL.ValueListItems.Add(type.Id, type.DisplayName(ClientWinCFG.AppCulture));
			}
		}

        /// <summary>
        /// Rebuilds the filter combo with a null-valued "All" entry first, followed by the types
        /// visible in the planner.
        /// </summary>
        private void loadActTypes()
        {
            cmbActivityTypes.Items.Clear();
            var actTypes = ActivityTypeSL.Instance.ListOfVisibleActivityTypesInPlanner(
	            AppSession.Instance.DataOwnerUser);
            cmbActivityTypes.Items.Add(null, LocalizeKey("ALL", "All"));
            foreach (var type in actTypes)
            {
                cmbActivityTypes.Items.Add(type, type.DisplayName(ClientWinCFG.AppCulture));
            }
        }

		private void InitializeToolbarsManagers()
		{
			//'FRM toolbar
			tbmMain.ImageListSmall = dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.CommonImageListSmall;

			//'add tools
			var tbMainTB = tbmMain.Toolbars["tbMain"];

			// Export and Print appear only for users holding the matching Planner role. The config
			// toolbar is docked in column 1 beside the main toolbar, and saved positions are
			// restored last.
			if (AppSession.Instance.IsUserInRole(SectionType.Planner, ActionType.ProduceExportFile))
			{
				addMenuItem(tbmMain, tbMainTB, "tbMain_Export", "Export",
					dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.ilstGetIndexFromName("Export.png"));
			}

			_cfgToolbar =
				new ColumnConfigToolbar(tbmMain, SearchConfigVO.ConfigKey.Reports2Grids, false, false, null, null, null);
			_cfgToolbar.DockedColumn = 1;
			_cfgToolbar.DockedRow = 0;
			_cfgToolbar.SelectedConfigChanged += cfgToolbar_SelectedConfigChanged;


			//'add tools
			if (AppSession.Instance.IsUserInRole(SectionType.Planner, ActionType.Print))
            {
				addMenuItem(tbmMain, tbMainTB, "tbMain_Print", "Print", dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.ilstGetIndexFromName("print.png" ));
            }

		    loadToolbarPositions(tbmMain);
		}

		/// <summary>
		/// Reloads only when the event asks for a search.
		/// </summary>
		private async void cfgToolbar_SelectedConfigChanged(object sender, SelectedConfigChangedEventArgs e)
		{
			if (e.RunSearch)
			{
				await LoadActivities();
			}
		}
		#endregion
		#region Tool and menu handlers

		private void tbmMain_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
		{
			// Export and Print are dispatched by tool key, and Print is enabled only while a
			// contact report is loaded.
			if (e.Tool.Key.Equals("tbMain_ShowDetail"))
			{
				showActivityDetail();
			}
			if (e.Tool.Key.Equals("tbMain_Export")) AppBaseUserControl.ExportToExcel(grdActivities);
			else if (e.Tool.Key.Equals("tbMain_Print"))
			{
				PrintToTemplate();
			}
		}
		#endregion

		private void grdActivities_AfterRowActivate(object sender, EventArgs e)
        {
	        // The preview runs first, so that the Print state and the raised event carry the new
	        // result.
	        SelectedQuestionaire = previewContactReport();

	        if (tbmMain.Tools.Exists("tbMain_Print"))
		        tbmMain.Tools["tbMain_Print"].SharedProps.Enabled = (SelectedQuestionaire != null);

			OnSelectionChanged(new SelectionChangedEventArgs(SelectedActivity, SelectedQuestionaire));
		}

        /// <summary>
        /// Loads each bound activity to colour its row selector. Errors are shown per row, and the
        /// remaining rows still initialize.
        /// </summary>
        private void grdActivities_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            try
            {
                if (!e.Row.Cells.Exists("cActivityId")) return;
                Guid actId = (Guid)e.Row.Cells["cActivityId"].Value;
                ActivityBO act = new ActivityBO();
                act.find(actId);

                e.Row.RowSelectorAppearance.BackColor = act.GetColorForGridSelector();
               
            }
            catch (Exception ex) { AppSession.showErrorMessage(ex); }

        }

        #region Toolbar positioning

        private void tbmMain_ToolbarModified(object sender, Infragistics.Win.UltraWinToolbars.ToolbarModifiedEventArgs e)
        {
            // Saves the toolbar layout every time the user changes it.
            base.saveToolbarPositions(tbmMain, e);
        }
        #endregion
        #region Grid
        private void grdActivities_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            // Applies the cInfo role check again each time the grid lays out a new data source.
            e.Layout.Bands[0].Columns["cInfo"].Hidden = !AppSession.Instance.IsUserInRole(SectionType.Reports,
                ActionType.ViewActivityInfo);
        }
		#endregion
	}
}
