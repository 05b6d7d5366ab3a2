/*
 * A user control that lists persons in an Infragistics grid for one institution, one institution
 * unit, or a unit's colleagues minus one person. Each public refresh method stores its context in
 * fields and puts a search method into datasetProvider. It then passes SearchPersons and
 * RefreshAfterSearch to AsyncHelper.RunAsync, which binds the DataSet, applies the column config
 * and updates the toolbar. The column config toolbar decides which columns are fetched and can
 * re-run the last search. Toolbar clicks and grid double-clicks turn selected rows into PersonBO
 * objects and ask GuiRequestor to open forms.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using TelsaVio.Client.Win.App.Objects;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Core.Objects.SearchConfig;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.SearchConfig;
using welvolor.dalnetix.Shared;
using dalnetix.Client.Win.SharedResources;
using Spring.Aop.Support;

namespace TelsaVio.Client.Win.App.Controls
{
    public class PersonListCTRL : AppBaseUserControl
    {
        private UltraToolbarsManager tbmMain;
        private UltraToolbarsDockArea _PersonDetail1FRM_Toolbars_Dock_Area_Top;
        private UltraToolbarsDockArea _PersonDetail1FRM_Toolbars_Dock_Area_Bottom;
        private UltraToolbarsDockArea _PersonDetail1FRM_Toolbars_Dock_Area_Left;
        private UltraToolbarsDockArea _PersonDetail1FRM_Toolbars_Dock_Area_Right;
        private ImageList ilstMain;
        private IContainer components;
        private ColumnConfigToolbar _configToolbar;
        /// <summary>
        /// Institution context set only by RefreshDataAsync(InstitutionBO); refreshPersons checks
        /// it before the unit fields, so once set it decides what Refresh reloads.
        /// </summary>
        private InstitutionBO instBO = null;
        private UltraGrid grdData;
        private DataSet _personsDS = new DataSet("Persons");
        private GridCounterCTRL gridCounterCTRL1;
        /// <summary>
        /// Unit context for both unit searches; personGuid is the person to leave out of the
        /// colleague search, and the plain unit refresh sets it to Guid.Empty rather than null.
        /// </summary>
        private InstitutionUnitBO instUnitBO;
        private Guid? personGuid;

        /// <summary>
        /// Builds a new PersonBO from the first selected row on every read, so two reads return two
        /// separate objects; null when nothing is selected.
        /// </summary>
        public PersonBO SelectedPerson
        {
            get
            {
                if (grdData.Selected != null && grdData.Selected.Rows.Count > 0)
                {
                    return getPersonFromRow(grdData.Selected.Rows[0]);
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Returns an empty list, never null, when nothing is selected; rows keep the grid's
        /// selection order.
        /// </summary>
        public ArrayList SelectedPersons
        {
            get
            {
                ArrayList persons = new ArrayList();
                if (grdData.Selected != null)
                {
                    for (int i = 0; i < grdData.Selected.Rows.Count; i++)
                    {
                        persons.Add(getPersonFromRow(grdData.Selected.Rows[i]));
                    }
                }
                return persons;
            }
        }

        /// <summary>
        /// Designer setup must come first, because InitializeComponents wires the toolbar and
        /// config to the grid, toolbars manager and counter created there.
        /// </summary>
        public PersonListCTRL()
        {
            InitializeComponent();
            InitializeComponents();
        }

        /// <summary>
        /// Disposes the designer container, which owns the toolbars manager and image list created
        /// with it, before the base control is disposed.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", Justification = "Components are disposed in auto generated collection.")]
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// datasetProvider is shared by all entry points, so the last refresh call also decides
        /// what a later config change searches.
        /// </summary>
        public void RefreshDataAsync(InstitutionBO pInstitution)
        {
            instBO = pInstitution;
            datasetProvider = SearchPersonsByInstitution;
            AsyncHelper.RunAsync(SearchPersons, RefreshAfterSearch);
        }

        /// <summary>
        /// Null until a refresh method runs; SearchPersons then returns null instead of searching.
        /// </summary>
        private Func<DataSet> datasetProvider;

        private DataSet SearchPersonsByInstitution()
        {
            List<string> columns = getColumnList();
            return InstitutionBO.SearchPersons(instBO.Values, columns);
        }
        private DataSet SearchPersonsByInstitutionUnit()
        {
            List<string> columns = getColumnList();
            return InstitutionUnitBO.SearchPersons(instUnitBO.Values, null, columns);
        }

        private DataSet SearchPersonsByInstitutionUnitAndExcludePerson()
        {
            List<string> columns = getColumnList();
            // personGuid.Value is read here, so this provider relies on RefreshDataColleaguesAsync
            // having set personGuid first.
            return InstitutionUnitBO.SearchPersons(instUnitBO.Values, new PersonVO(personGuid.Value), columns);
        }
        /// <summary>
        /// Runs the current provider, then converts the first table's column types to match the
        /// active config before the grid sees it.
        /// </summary>
        private DataSet SearchPersons()
        {

            if (datasetProvider == null) return null;
            var persons = datasetProvider();

            // A false result means some profile column values could not be converted; the data is
            // still returned and shown after the message.
            if (!GridConfig_new.ChangeColumnTypes(persons.Tables[0], _configToolbar.CurrentConfig))
            {
                AppMessageBox.Show(LocalizeKey("grdWrongValues", "Profile columns contain wrong values. They will be replaced by default value (-1 or 1.1.1970 for dates)."),
                                   Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return persons;

        }

        /// <summary>
        /// Takes the config's column list and appends the three id and name columns if absent,
        /// because getPersonFromRow reads PERSON_ID and WORKPLACE_ID from every row. Example: a
        /// config list of ["PERS_FNAME"] becomes ["PERS_FNAME", "PERSON_ID", "PERSON_SORTNAME",
        /// "WORKPLACE_ID"].
        /// </summary>
        private List<string> getColumnList()
        {
            SearchConfigBO configBO = new SearchConfigBO(_configToolbar.CurrentConfig);
            List<string> columns = configBO.getColumnList();
            if (!columns.Contains("PERSON_ID"))
            {
                columns.Add("PERSON_ID");
            }
            if (!columns.Contains("PERSON_SORTNAME"))
            {
                columns.Add("PERSON_SORTNAME");
            }
            if (!columns.Contains("WORKPLACE_ID"))
            {
                columns.Add("WORKPLACE_ID");
            }
            return columns;
        }
        
        /// <summary>
        /// Binds first and only then applies the grid config, so the config acts on the new band.
        /// If no row is active, the first row becomes active and selected. Any failure is shown to
        /// the user, not rethrown.
        /// </summary>
        private void RefreshAfterSearch(DataSet ds)
        {
            try
            {
                grdData.DataSource = ds;
                applyGridConfig();
                if (grdData.ActiveRow == null && grdData.DisplayLayout.Rows.Count > 0)
                {
                    grdData.ActiveRow = grdData.DisplayLayout.Rows[0];
                    grdData.Selected.Rows.Add(grdData.ActiveRow);
                }
                updateButtonAndToolbarState();
                gridCounterCTRL1.RefreshLabels();
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Only the Show detail tool depends on row count; the other tools stay enabled with an
        /// empty grid.
        /// </summary>
        private void updateButtonAndToolbarState()
        {
            tbmMain.Tools["tbMain_ShowDetail"].SharedProps.Enabled = grdData.DisplayLayout.Rows.Count > 0;
        }

        /// <summary>
        /// Stores the unit and the person to exclude before switching the provider, since the
        /// provider reads both fields.
        /// </summary>
        public void RefreshDataColleaguesAsync(InstitutionUnitBO pInistitutionUnit, Guid personId)
        {
            instUnitBO = pInistitutionUnit;
            personGuid = personId;
            datasetProvider = SearchPersonsByInstitutionUnitAndExcludePerson;
            AsyncHelper.RunAsync(SearchPersons, RefreshAfterSearch);
        }

        /// <summary>
        /// Sets personGuid to Guid.Empty, not null, which refreshPersons later treats as a
        /// colleague search.
        /// </summary>
        public void RefreshDataAsync(InstitutionUnitBO pInistitutionUnit)
        {
            instUnitBO = pInistitutionUnit;
            personGuid = Guid.Empty;
            datasetProvider = SearchPersonsByInstitutionUnit;
            AsyncHelper.RunAsync(SearchPersons, RefreshAfterSearch);
        }

        /// <summary>
        /// SelectedPerson is read twice here, so the form receives the second freshly built
        /// PersonBO.
        /// </summary>
        public void showPersoDetails()
        {
            if (SelectedPerson != null)
            {
                // Create a new information detail form instance
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PersonDetailFRM, SelectedPerson);
            }
            else
            {
                AppMessageBox.Show(LocalizeKey("msgSelPerson", "Select person from the list first, please."), LocalizeKey("lblProblemNotification", "Problem"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void showPersonDynFields()
        {
            if (SelectedPerson != null)
            {
                PersonBO curPersonBO = SelectedPerson;
                // The row only yields ids, so the person is loaded before the profile form gets
                // it.
                curPersonBO.ensureLoaded();
                // Create a new dynamic fields list form instance
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.DynamicFieldsFRM, curPersonBO);
            }
            else
            {
                AppMessageBox.Show(LocalizeKey("msgSelPerson", "Select person from the list first, please."), LocalizeKey("lblProblemNotification", "Problem"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Collects every selected row, like SelectedPersons. Any exception, including from row
        /// conversion, is caught and shown.
        /// </summary>
        public void planActivity()
        {
            try
            {
                ArrayList personsBO = new ArrayList();
                for (int i = 0; i < grdData.Selected.Rows.Count; i++)
                {
                    personsBO.Add(getPersonFromRow(grdData.Selected.Rows[i]));
                }

                if (personsBO.Count > 0)
                {
                    // Create a new schedule activity plan form instance
                    GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PlanEventMultiFRM, personsBO);
                }
                else
                {
                    AppMessageBox.Show(LocalizeKey("msgSelPersFromList", "Select persons from the list first, please"), LocalizeKey("lblProblemNotification", "Problem"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Loads the person and its workplace, then asks the current schedule, cast to
        /// ScheduleGUIO, to create an activity on the first open day. A false result ends quietly;
        /// only on success is the user offered the planner.
        /// </summary>
        public void newContactReport()
        {
            try
            {
                if (SelectedPerson == null)
                {
                    AppMessageBox.Show(LocalizeKey("msgSelPersFromList", "Select person from the list please!"), "Error");
                    return;
                }

                this.Cursor = Cursors.WaitCursor;
                PersonBO person = SelectedPerson;
                person.ensureLoaded();
                person.Workplace.ensureLoaded(false, true, true, true);

                // The wait cursor is reset on both the failure return and the success path before
                // any dialog appears.
                if (!((ScheduleGUIO)AppSession.Instance.CurrentSchedule).createNewActivityForFirstOpenDay(person, true))
                {
                    this.Cursor = Cursors.Default;
                    return;
                }

                this.Cursor = Cursors.Default;

                if (AppMessageBox.Show(LocalizeKey("msgShowPlan", "Do you want to view the Planner now?"), "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PlannerFRM);
                }

            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Parses both ids from the cells' display text with GuidConverter. Empty or malformed text
        /// throws, which is why getColumnList forces these columns into every search.
        /// </summary>
        private PersonBO getPersonFromRow(UltraGridRow pRow)
        {
            Guid personId = (Guid)new GuidConverter().ConvertFromString(pRow.Cells["PERSON_ID"].Text);
            Guid workplaceId = (Guid)new GuidConverter().ConvertFromString(pRow.Cells["WORKPLACE_ID"].Text);
            return new PersonBO(personId, workplaceId);
        }

        /// <summary>
        /// Designer layout: a read-only single-band grid where a click selects the whole row and
        /// header clicks sort on several columns, with toolbar dock areas on all four sides and a
        /// counter docked at the bottom.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("tbMain");
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PersonListCTRL));
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Pers_Id", 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Pers_SortName", 1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Inst_Id", 2);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn4 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Workpl_Id", 3);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn5 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Spec1_Name", 4);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn6 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Distr_Name", 5);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn7 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Addr_SortName", 6);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn8 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Pers_Titl1", 7);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn9 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Pers_FName", 8);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn10 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Pers_LName", 9);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn11 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Pers_Titl2", 10);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn12 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Pers_Type", 11);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn13 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Inst_Unit", 12);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn14 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Pers_IdNo1", 13);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn15 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Workpl_IdNo1", 14);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn16 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Spec1_IdNo1", 15);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn17 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Person_PrintName", 16);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn18 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Distr_IdNo1", 17);
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.tbmMain = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.ilstMain = new System.Windows.Forms.ImageList(this.components);
            this.grdData = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.gridCounterCTRL1 = new welvolor.dalnetix.Client.Win.App.Controls.GridCounterCTRL();
            ((System.ComponentModel.ISupportInitialize)(this.tbmMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdData)).BeginInit();
            this.SuspendLayout();
            // 
            // _PersonDetail1FRM_Toolbars_Dock_Area_Top
            // 
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grip;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.Name = "_PersonDetail1FRM_Toolbars_Dock_Area_Top";
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(325, 23);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.ToolbarsManager = this.tbmMain;
            // 
            // tbmMain
            this.tbmMain.DesignerFlags = 1;
            this.tbmMain.DockWithinContainer = this;
            this.tbmMain.ImageSizeSmall = new System.Drawing.Size(24, 24);
            this.tbmMain.LockToolbars = true;
            this.tbmMain.MdiMergeable = false;
            this.tbmMain.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
            this.tbmMain.ShowFullMenusDelay = 500;
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            ultraToolbar1.Text = "Main Toolbar";
            this.tbmMain.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1});
            this.tbmMain.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            this.tbmMain.ToolbarSettings.CaptionPlacement = Infragistics.Win.TextPlacement.Beneath;
            this.tbmMain.ToolbarSettings.ToolDisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            this.tbmMain.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.tbmMain_ToolClick);
            // 
            // _PersonDetail1FRM_Toolbars_Dock_Area_Bottom
            // 
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grip;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 200);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.Name = "_PersonDetail1FRM_Toolbars_Dock_Area_Bottom";
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(325, 0);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.tbmMain;
            // 
            // _PersonDetail1FRM_Toolbars_Dock_Area_Left
            // 
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grip;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 23);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.Name = "_PersonDetail1FRM_Toolbars_Dock_Area_Left";
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 177);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.ToolbarsManager = this.tbmMain;
            // 
            // _PersonDetail1FRM_Toolbars_Dock_Area_Right
            // 
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grip;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(325, 23);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.Name = "_PersonDetail1FRM_Toolbars_Dock_Area_Right";
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 177);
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
            // 
            // grdData
            // 
            ultraGridColumn1.DataType = typeof(System.Guid);
            ultraGridColumn1.Header.VisiblePosition = 0;
            ultraGridColumn1.Hidden = true;
            ultraGridColumn2.AutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
            ultraGridColumn2.Header.Caption = "Person Name";
            ultraGridColumn2.Header.VisiblePosition = 1;
            ultraGridColumn3.Header.VisiblePosition = 2;
            ultraGridColumn3.Hidden = true;
            ultraGridColumn4.Header.VisiblePosition = 3;
            ultraGridColumn4.Hidden = true;
            ultraGridColumn5.AutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
            ultraGridColumn5.Header.Caption = "Specialization";
            ultraGridColumn5.Header.VisiblePosition = 4;
            ultraGridColumn6.AutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
            ultraGridColumn6.Header.Caption = "District";
            ultraGridColumn6.Header.VisiblePosition = 5;
            ultraGridColumn7.AutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
            ultraGridColumn7.Header.Caption = "Address";
            ultraGridColumn7.Header.VisiblePosition = 6;
            ultraGridColumn8.Header.Caption = "Titl. (1)";
            ultraGridColumn8.Header.VisiblePosition = 7;
            ultraGridColumn9.Header.Caption = "First Name";
            ultraGridColumn9.Header.VisiblePosition = 8;
            ultraGridColumn10.Header.Caption = "Last Name";
            ultraGridColumn10.Header.VisiblePosition = 9;
            ultraGridColumn11.Header.Caption = "Titl (2)";
            ultraGridColumn11.Header.VisiblePosition = 10;
            ultraGridColumn12.Header.Caption = "Occupation";
            ultraGridColumn12.Header.VisiblePosition = 11;
            ultraGridColumn13.Header.Caption = "Unit/Department";
            ultraGridColumn13.Header.VisiblePosition = 12;
            ultraGridColumn14.Header.VisiblePosition = 13;
            ultraGridColumn14.Hidden = true;
            ultraGridColumn15.Header.VisiblePosition = 14;
            ultraGridColumn15.Hidden = true;
            ultraGridColumn16.Header.VisiblePosition = 15;
            ultraGridColumn16.Hidden = true;
            ultraGridColumn17.Header.VisiblePosition = 16;
            ultraGridColumn18.Header.VisiblePosition = 17;
            ultraGridColumn18.Hidden = true;
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn2,
            ultraGridColumn3,
            ultraGridColumn4,
            ultraGridColumn5,
            ultraGridColumn6,
            ultraGridColumn7,
            ultraGridColumn8,
            ultraGridColumn9,
            ultraGridColumn10,
            ultraGridColumn11,
            ultraGridColumn12,
            ultraGridColumn13,
            ultraGridColumn14,
            ultraGridColumn15,
            ultraGridColumn16,
            ultraGridColumn17,
            ultraGridColumn18});
            ultraGridBand1.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            ultraGridBand1.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            ultraGridBand1.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            ultraGridBand1.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            ultraGridBand1.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            ultraGridBand1.ScrollTipField = "Pers_SortName";
            this.grdData.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            appearance1.BackColor = System.Drawing.Color.AliceBlue;
            appearance1.ForeColor = System.Drawing.Color.RoyalBlue;
            this.grdData.DisplayLayout.Override.ActiveRowAppearance = appearance1;
            this.grdData.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grdData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdData.Location = new System.Drawing.Point(0, 23);
            this.grdData.Name = "grdData";
            this.grdData.Size = new System.Drawing.Size(325, 154);
            this.grdData.TabIndex = 24;
            this.grdData.DoubleClick += new System.EventHandler(this.grdData_DoubleClick);
            // 
            // gridCounterCTRL1
            // 
            this.gridCounterCTRL1.AsociatedGrid = null;
            this.gridCounterCTRL1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.gridCounterCTRL1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.gridCounterCTRL1.IGStyleSetName = "";
            this.gridCounterCTRL1.Location = new System.Drawing.Point(0, 177);
            this.gridCounterCTRL1.Name = "gridCounterCTRL1";
            this.gridCounterCTRL1.Size = new System.Drawing.Size(325, 23);
            this.gridCounterCTRL1.TabIndex = 34;
            // 
            // PersonListCTRL
            // 
            this.Controls.Add(this.grdData);
            this.Controls.Add(this.gridCounterCTRL1);
            this.Controls.Add(this._PersonDetail1FRM_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._PersonDetail1FRM_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this._PersonDetail1FRM_Toolbars_Dock_Area_Top);
            this.Name = "PersonListCTRL";
            this.Size = new System.Drawing.Size(325, 200);
            ((System.ComponentModel.ISupportInitialize)(this.tbmMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdData)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Skipped in design mode. Toolbar tools are added before localization and before the
        /// config toolbar takes over tbmMain. Its events are attached before SwitchConfigKey, so a
        /// config change raised there is handled.
        /// </summary>
        private void InitializeComponents()
        {
            if (IsDesignMode)
            {
                return;
            }

            //Initialize the toolbars managers
            InitializeToolbarsManagers();
            localizeUserControlControls(this);
            SearchConfigVO.ConfigKey configKey = SearchConfigVO.ConfigKey.Person;

            _configToolbar = new ColumnConfigToolbar(tbmMain, configKey, true, true, grdData, gridCounterCTRL1);
            _configToolbar.RunSearchAfterSearchConfigChangeInCombo = true;
            _configToolbar.SelectedConfigChanged += ConfigToolbarOnSelectedConfigChanged;
            _configToolbar.GrouppingChanged += _configToolbar_GrouppingFilteringChanged;
            _configToolbar.FilteringChanged += _configToolbar_GrouppingFilteringChanged;

            // Saved toolbar positions are restored after the config toolbar has added its own
            // tools to tbmMain.
            loadToolbarPositions(tbmMain);
            _configToolbar.SwitchConfigKey(configKey);

            // The counter is linked to the grid last, after the config toolbar has been created
            // with both controls.
            gridCounterCTRL1.AsociatedGrid = grdData;
        }

        private void _configToolbar_GrouppingFilteringChanged(object sender, CheckedEventArgs e)
        {
            gridCounterCTRL1.RefreshLabels();
        }

        /// <summary>
        /// Searches only when the event asks for it, and reuses the last datasetProvider; before
        /// any refresh call that yields a null DataSet.
        /// </summary>
        private void ConfigToolbarOnSelectedConfigChanged(object sender, SelectedConfigChangedEventArgs selectedConfigChangedEventArgs)
        {
            if (!selectedConfigChangedEventArgs.RunSearch) return;
            AsyncHelper.RunAsync(SearchPersons, RefreshAfterSearch);
        }

        /// <summary>
        /// No-op without a config; otherwise the config is applied to band 0, the only band in this
        /// single-band grid.
        /// </summary>
        private void applyGridConfig()
        {
            if (_configToolbar.CurrentConfig == null) return;
            GridConfig_new.applyConfig(grdData.DisplayLayout.Bands[0], _configToolbar.CurrentConfig);
        }

        
        /// <summary>
        /// Plan Activity and Contact Report are added only when the user lacks the
        /// CollegueActivityPlaning role; Export only with the Export role. Any exception is
        /// swallowed, which can leave a partly built toolbar.
        /// </summary>
        private void InitializeToolbarsManagers()
        {
            try
            {
                //Create the toolbars
                tbmMain.ImageListSmall = ImageListFRM.Instance.CommonImageListSmall;
                UltraToolbar TB_Create = tbmMain.Toolbars["tbMain"];
                addMenuItem(tbmMain, TB_Create, "tbMain_Refresh", "Refresh", ImageListFRM.Instance.ilstGetIndexFromName("Refresh.png"));
                addMenuItem(tbmMain, TB_Create, "tbMain_ShowDetail", "Show detail...", ImageListFRM.Instance.ilstGetIndexFromName("User.png"));
                addMenuItem(tbmMain, TB_Create, "tbMain_ShowDynFields", "Person Profile", ImageListFRM.Instance.ilstGetIndexFromName("User_profil.png"));
                if (!AppSession.Instance.IsUserInRole(SectionType.PersonSearch, ActionType.CollegueActivityPlaning))
                {
                    addMenuItem(tbmMain, TB_Create, "tbMain_PlanActivity", "Plan Activity", ImageListFRM.Instance.ilstGetIndexFromName("Visit_new.png"));
                    addMenuItem(tbmMain, TB_Create, "tbMain_NewContactReport", "Contact Report", ImageListFRM.Instance.ilstGetIndexFromName("ContactReport.png"));
                }
                if (AppSession.Instance.IsUserInRole(SectionType.PersonSearch, ActionType.Export))
                {
                    addMenuItem(tbmMain, TB_Create, "tbMain_Export", "Export", ImageListFRM.Instance.ilstGetIndexFromName("Export.png"));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Keys must match those added in InitializeToolbarsManagers; an unknown key does nothing.
        /// </summary>
        private void tbmMain_ToolClick(object sender, ToolClickEventArgs e)
        {
            if (e.Tool.Key.Equals("tbMain_ShowDetail"))
            {
                showPersoDetails();
            }
            else if (e.Tool.Key.Equals("tbMain_ShowDynFields"))
            {
                showPersonDynFields();
            }
            else if (e.Tool.Key.Equals("tbMain_PlanActivity"))
            {
                planActivity();
            }
            else if (e.Tool.Key.Equals("tbMain_NewContactReport"))
            {
                newContactReport();
            }
            else if (e.Tool.Key.Equals("tbMain_Export"))
            {
                ExportToExcel(grdData);
            }
            else if (e.Tool.Key.Equals("tbMain_Refresh"))
            {
                refreshPersons();
            }
        }

        /// <summary>
        /// Institution context wins, then the unit. Example: after RefreshDataAsync(unit),
        /// personGuid is Guid.Empty, which is not null, so Refresh calls
        /// RefreshDataColleaguesAsync(unit, Guid.Empty). With neither context set, nothing happens.
        /// </summary>
        private void refreshPersons()
        {

            if (instBO != null)
            {
                RefreshDataAsync(instBO);
                return;
            }
            if (instUnitBO != null)
            {
                if (personGuid != null)
                {
                    RefreshDataColleaguesAsync(instUnitBO, personGuid.Value);
                    return;
                }
                RefreshDataAsync(instUnitBO);
            }
        }

        /// <summary>
        /// Hit-tests the cursor position in grid client coordinates, so double-clicks on headers,
        /// scrollbars or empty space are ignored; only clicks inside a row element open the detail
        /// form.
        /// </summary>
        private void grdData_DoubleClick(object sender, EventArgs e)
        {
            Infragistics.Win.UIElement curCellElement =
                grdData.DisplayLayout.UIElement.ElementFromPoint(grdData.PointToClient(Cursor.Position));
            if (curCellElement == null) return;

            if (curCellElement.GetAncestor(typeof(RowUIElement)) == null) return;
            if (SelectedPerson == null)
            {
                AppMessageBox.Show(LocalizeKey("msgSelPerson", "Select person from the list first, please."),
                    LocalizeKey("lblProblemNotification", "Problem"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PersonDetailFRM, SelectedPerson);
            }
        }

    }
}
