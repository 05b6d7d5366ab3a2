/*
 * Shows the catchment-pharmacy links of one person or one institution in a grid and lets the user
 * add, remove and edit them. RefreshData stores the entity and picks a column-config key,
 * RunSearchAsync loads a DataSet through CatchmentPharmacyBO and binds it, and applyGridConfig
 * then lays out the columns. IsPersonFRM, which depends only on the stored entity's type, switches
 * each step between listing institutions for a person and listing persons for an institution.
 * Added links come from a browse dialog whose result arrives through a token-matched GuiRequestor
 * event. Product-group and percentage edits are saved at once per row. RefreshData must run before
 * any search, because it creates the config toolbar that the search and the layout read.
 */
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.SearchConfig;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using welvolor.dalnetix.Core.Values.SearchConfig;
using welvolor.dalnetix.Shared;
using TelsaVio.Client.Win.Base.Services;
using static TelsaVio.Client.Win.Base.Services.GuiRequestor;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using dalnetix.Client.Win.SharedResources;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;
using Infragistics.Win.UltraWinToolbars;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace dalnetix.Client.Win.App.Controls.Listers {
    public partial class CatchmentPharmacyCTRL : AppBaseUserControl {
        /// <summary>
        /// Listener for the person browse dialog; its token ties a completion event to the request
        /// that opened it.
        /// </summary>
        private readonly DialogListener _browsePersonDL = new DialogListener();
        /// <summary>
        /// Listener for the institution browse dialog, used the same way as the person listener.
        /// </summary>
        private readonly DialogListener _browseInstDL = new DialogListener();
        /// <summary>
        /// Created on the first RefreshData call; until then it is null, and getColumnList and
        /// applyGridConfig cannot run.
        /// </summary>
        private ColumnConfigToolbar _configToolbar;
        /// <summary>
        /// Set while InitializeRow fills a product-group list, so that grdData_CellListSelect does
        /// not treat that preselection as a user edit.
        /// </summary>
        private bool _initInProgress = false;
        /// <summary>
        /// The entity whose links are listed. Its type decides the mode: a PersonVO lists
        /// institutions, anything else lists persons.
        /// </summary>
        private IValueObject _personOrInstitution;
        /// <summary>
        /// Product groups for the data owner's org units that are valid today, without duplicates
        /// and sorted by name. They are loaded once and fill every row's drop-down list.
        /// </summary>
        private List<ProductGroupVO> _promoGroups;

        public CatchmentPharmacyCTRL() {
            InitializeComponent();
            // Runs after the designer setup because it uses the grid and the toolbar manager that
            // InitializeComponent creates.
            InitializeComponents();
        }

        public void RefreshData(IValueObject personOrInstitution) {
            // The key names the opposite side. A person gets the institutions config and an
            // institution gets the persons config, matching the rows the grid will show.
            var configKey = personOrInstitution is PersonVO
                                ? SearchConfigVO.ConfigKey.CatchmentPharmacyInstitutions
                                : SearchConfigVO.ConfigKey.CatchmentPharmacyPersons;
            // On the first call _personOrInstitution is still null, so this branch builds the
            // toolbar once and hooks its change event. Later calls only switch the key.
            if (_configToolbar == null || _personOrInstitution == null) {
                _configToolbar = new ColumnConfigToolbar(tbmData, configKey, true, true, grdData, gridCounterCTRL1, null);
                _configToolbar.SelectedConfigChanged += ConfigToolbarOnSelectedConfigChanged;
                loadToolbarPositions(tbmData);
            }
            _configToolbar.SwitchConfigKey(configKey);
            // Stored before the search, because RunSearchAsync, IsPersonFRM and the row conversion
            // all read it.
            _personOrInstitution = personOrInstitution;
            RunSearchAsync();
            
        }

        

        /// <summary>
        /// Converts each selected non-group row into a CatchmentPharmacyVO. When nothing is
        /// selected, the active row is used instead. The result is empty if neither exists, and
        /// updateButtonAndToolbarState relies on that.
        /// </summary>
        public List<CatchmentPharmacyVO> SelectedCatchmentPharmacies {
            get {
                var cp = new List<CatchmentPharmacyVO>();
                if (grdData.Selected != null) {
                    foreach (UltraGridRow row in grdData.Selected.Rows) {
                        if (!row.IsGroupByRow) {
                            CatchmentPharmacyVO items = createCatchmentPharmacyFromRow(row);
                            cp.Add(items);
                        }
                    }
                }
                // Falls back to the active row only when the selection exists but holds no rows,
                // so a row is never added twice.
                if (grdData.ActiveRow != null && grdData.Selected != null && grdData.Selected.Rows.Count == 0) {
                    UltraGridRow row = grdData.ActiveRow;
                    if (!row.IsGroupByRow) {
                        CatchmentPharmacyVO items = createCatchmentPharmacyFromRow(row);
                        cp.Add(items);
                    }
                }
                return cp;
            }
        }

        /// <summary>
        /// Returns the first selected row, else the active row, else null.
        /// grdData_AfterSelectChange uses it to decide cell editability.
        /// </summary>
        public UltraGridRow SelectedRow {
            get {
                if (grdData.Selected.Rows.Count > 0) {
                    return grdData.Selected.Rows[0];
                }
                if (grdData.ActiveRow != null) {
                    return grdData.ActiveRow;
                }
                return null;
            }
        }

        /// <summary>
        /// The side this control belongs to is reused from _personOrInstitution. Only its id is
        /// shown in the row, so the other side is rebuilt from the row's PERSON_ID or
        /// INSTITUTION_ID. An empty VALIDFROM_0019 becomes DateTime.MinValue and an empty
        /// VALIDTO_0019 becomes DateTime.MaxValue, which leaves the range open at that end.
        /// </summary>
        private CatchmentPharmacyVO createCatchmentPharmacyFromRow(UltraGridRow row) {
            CatchmentPharmacyVO pharmacy = new CatchmentPharmacyVO();
            pharmacy.Id = (Guid)row.Cells["ID_0019"].Value;
            pharmacy.Person = IsPersonFRM ? _personOrInstitution as PersonVO : new PersonVO((Guid)row.Cells["PERSON_ID"].Value);
            pharmacy.Institution = !IsPersonFRM ? _personOrInstitution as InstitutionVO : new InstitutionVO((Guid)row.Cells["INSTITUTION_ID"].Value);
            pharmacy.User = new UserVO((Guid)row.Cells["ID_0090"].Value);
            pharmacy.User.UserName = (string)row.Cells["SORTNAME_0010"].Value;
            pharmacy.ValidFrom = row.Cells["VALIDFROM_0019"].Value.Equals(DBNull.Value) ? 
                DateTime.MinValue : (DateTime)row.Cells["VALIDFROM_0019"].Value;
            pharmacy.ValidTo = row.Cells["VALIDTO_0019"].Value.Equals(DBNull.Value) ? 
                DateTime.MaxValue : (DateTime)row.Cells["VALIDTO_0019"].Value;
            return pharmacy;
        }

        /// <summary>
        /// Counts the top-level data rows whose person, user and institution ids all match the
        /// candidate. The add handlers compare this count with CatchmentPharmacyMultiplicity. For
        /// example, with a multiplicity of 1 and one matching row, the count 1 is not below 1, so
        /// no new link is added.
        /// </summary>
        private int IsCatchmentPharmacyContained(CatchmentPharmacyVO pNewCatchmentPharmacy) {
            int ret = 0;
            foreach (UltraGridRow row in grdData.DisplayLayout.Rows) {
                if (!row.IsGroupByRow) {
                    CatchmentPharmacyVO catchmentPharmacy = createCatchmentPharmacyFromRow(row);
                    if (pNewCatchmentPharmacy.Person.Id == catchmentPharmacy.Person.Id && 
                        pNewCatchmentPharmacy.User.Id == catchmentPharmacy.User.Id && 
                        pNewCatchmentPharmacy.Institution.Id == catchmentPharmacy.Institution.Id) {
                        ret++;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Yields the institutions of the selected rows, or of the active row when nothing is
        /// selected. In institution mode it yields an empty list, because those rows list persons.
        /// </summary>
        private List<InstitutionVO> SelectedInstitutions {
            get {
                List<InstitutionVO> instList = new List<InstitutionVO>();
                if (IsPersonFRM) {
                    // Rows lacking an INSTITUTION_ID cell are skipped rather than failing the
                    // cast.
                    if (grdData.Selected != null && grdData.Selected.Rows != null && grdData.Selected.Rows.Count > 0) {
                        foreach (var row in grdData.Selected.Rows) {
                            if (row.Cells != null && row.Cells.Exists("INSTITUTION_ID")) {
                                var inst = new InstitutionVO((Guid)row.Cells["INSTITUTION_ID"].Value);
                                instList.Add(inst);
                            }
                        }
                    } else {
                        if (grdData.ActiveRow != null && grdData.ActiveRow.Cells != null && grdData.ActiveRow.Cells.Exists("INSTITUTION_ID")) {
                            var inst = new InstitutionVO((Guid) grdData.ActiveRow.Cells["INSTITUTION_ID"].Value);
                            instList.Add(inst);
                        }
                    }
                }
                return instList;
            }
        }

        /// <summary>
        /// Mirrors SelectedInstitutions for person rows. It returns rows only when the control
        /// shows an institution and is therefore listing persons.
        /// </summary>
        private List<PersonVO> SelectedPersons {
            get {
                List<PersonVO> pList = new List<PersonVO>();
                if (!IsPersonFRM) {
                    if (grdData.Selected != null && grdData.Selected.Rows != null && grdData.Selected.Rows.Count > 0) {
                        foreach (var row in grdData.Selected.Rows) {
                            if (row.Cells != null && row.Cells.Exists("PERSON_ID")) {
                                var person = new PersonVO((Guid)row.Cells["PERSON_ID"].Value);
                                pList.Add(person);
                            }
                        }
                    } else {
                        if (grdData.ActiveRow != null && grdData.ActiveRow.Cells != null && grdData.ActiveRow.Cells.Exists("PERSON_ID")) {
                            var person = new PersonVO((Guid)grdData.ActiveRow.Cells["PERSON_ID"].Value);
                            pList.Add(person);
                        }
                    }
                }
                return pList;
            }
        }

        /// <summary>
        /// The first lambda builds the column list, queries and returns a DataSet. The second
        /// lambda receives that DataSet as ds and binds it to the grid. Binding errors are shown as
        /// messages rather than thrown.
        /// </summary>
        private void RunSearchAsync() {
            enableToolbarItems(true);

            AsyncHelper.RunAsync(
                () =>
                {
                    var columnList = getColumnList();
                    RoleDefinitionVO roleDefinition = null;
                    // The role definition is passed only when the data owner may change MDOrgUnit.
                    // It takes the first matching role's definition; otherwise the search gets
                    // null.
                    if (AppSession.Instance.DataOwnerUser.IsInRole(ApplicationType.PkgMis, SectionType.MDOrgUnit, ActionType.Change)){
                        roleDefinition = AppSession.Instance.DataOwnerUser.FindRole(ApplicationType.PkgMis, SectionType.MDOrgUnit,
                                                                                    ActionType.Change)[0].Definition;
                    }
                    DataSet result;
                    // An institution searches its persons and a person searches its institutions.
                    // Both searches are scoped by the data owner and the selected target group id,
                    // which is null when no target group is set.
                    if (!IsPersonFRM) {
                        result = CatchmentPharmacyBO.search_persons(_personOrInstitution as InstitutionVO,
                                                                AppSession.Instance.DataOwnerUser.Values, columnList, roleDefinition,
                                                                AppSession.Instance.SelectedTargetGroup?.Id);
                    } else {
                        result = CatchmentPharmacyBO.search_institutions(_personOrInstitution as PersonVO,
                                                                AppSession.Instance.DataOwnerUser.Values, columnList, roleDefinition,
                                                                AppSession.Instance.SelectedTargetGroup?.Id);
                    }
                    // If column types cannot be converted, a warning is shown, but the DataSet is
                    // still returned and bound.
                    if (!GridConfig_new.ChangeColumnTypes(result.Tables[0], (SearchConfigVO)null)) {
                        AppMessageBox.Show(LocalizeKey("grdWrongValues", "Profile columns contain wrong values. They will be replaced by default value (-1 or 1.1.1970 for dates)."),
                                           Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    return result;
                },
                ds =>
                {
                    try
                    {
                        grdData.DataSource = ds;
                        applyGridConfig();
                        // After a load with no active row, the first row becomes active and
                        // selected. This gives the buttons and the detail tool a current row.
                        if (grdData.ActiveRow == null && grdData.DisplayLayout.Rows.Count > 0) {
                            grdData.ActiveRow = grdData.DisplayLayout.Rows[0];
                            grdData.Selected.Rows.Add(grdData.ActiveRow);
                        }
                        updateButtonAndToolbarState();
                        gridCounterCTRL1.RefreshLabels();
                    } catch (Exception ex) {
                        AppSession.showErrorMessage(ex);
                    }
                });
        }

        /// <summary>
        /// Remove is enabled only when at least one link is picked. The user must also hold the
        /// MDOrgUnit delete right, or all selected rows must have EDITABLE_0019 set, or the active
        /// row must have it set. Show detail is enabled whenever the grid has rows.
        /// </summary>
        private void updateButtonAndToolbarState() {
            btnRemove.Enabled = SelectedCatchmentPharmacies.Count > 0 &&
                (AppSession.Instance.IsUserInRole(SectionType.MDOrgUnit, ActionType.Delete) ||
                    (grdData.Selected.Rows.Count > 0 && grdData.Selected.Rows.All.Cast<UltraGridRow>().All(p => (bool)p.Cells["EDITABLE_0019"].Value) || ((grdData.ActiveRow != null) && (bool) grdData.ActiveRow.Cells["EDITABLE_0019"].Value)));
            tbmData.Tools["tbData_ShowDetail"].SharedProps.Enabled = grdData.DisplayLayout.Rows.Count > 0;
        }


        private bool IsPersonFRM
        {
            get { return _personOrInstitution is PersonVO; }
        }

        /// <summary>
        /// Starts from the current config's columns and appends, once each, the columns that the
        /// row conversion, the selection helpers and the fixed layout read. For example, with a
        /// person stored, INSTITUTION_ID and INSTITUTION_SORTNAME are added and the PERSON_ and
        /// WORKPLACE_ columns are not.
        /// </summary>
        private List<string> getColumnList()
        {
            var columnList = new SearchConfigBO(_configToolbar.CurrentConfig).getColumnList();

            if (!IsPersonFRM && !columnList.Contains("PERSON_ID")) {
                columnList.Add("PERSON_ID");
            }
            if (!IsPersonFRM && !columnList.Contains("PERSON_SORTNAME")) {
                columnList.Add("PERSON_SORTNAME");
            }
            if (!IsPersonFRM && !columnList.Contains("WORKPLACE_ID")) {
                columnList.Add("WORKPLACE_ID");
            }
            if (IsPersonFRM && !columnList.Contains("INSTITUTION_ID")) {
                columnList.Add("INSTITUTION_ID");
            }
            if (IsPersonFRM && !columnList.Contains("INSTITUTION_SORTNAME")) {
                columnList.Add("INSTITUTION_SORTNAME");
            }
            if (!columnList.Contains("ID_0090")) {
                columnList.Add("ID_0090");
            }
            if (!columnList.Contains("SORTNAME_0010")) {
                columnList.Add("SORTNAME_0010");
            }
            if (!columnList.Contains("NAME_0100")) {
                columnList.Add("NAME_0100");
            }
            if (!columnList.Contains("CP.ID_0019")) {
                columnList.Add("CP.ID_0019");
            }
            if (!columnList.Contains("CP.VALIDFROM_0019")) {
                columnList.Add("CP.VALIDFROM_0019");
            }
            if (!columnList.Contains("CP.VALIDTO_0019")) {
                columnList.Add("CP.VALIDTO_0019");
            }
            if (!columnList.Contains("GEOUNIT_IDNO2"))
            {
                columnList.Add("GEOUNIT_IDNO2");
            }

            // The percentage and product-group columns are requested only when the module setting
            // shows them. The edit handlers expect PERCENTAGE_0019, NAME_0607 and ID_0607 to be
            // present together.
            if (AppSession.Instance.GetModuleSetting<DetailsCardsModuleSetting>().DisplayPercentageInCatchmentPharmacy) {
                if (!columnList.Contains("PERCENTAGE_0019")) {
                    columnList.Add("PERCENTAGE_0019");
                }
                if (!columnList.Contains("NAME_0607")) {
                    columnList.Add("NAME_0607");
                }
                if (!columnList.Contains("ID_0607")) {
                    columnList.Add("ID_0607");
                }
            }

            return columnList;
        }

        /// <summary>
        /// Method, which enables / disables toolbar items.
        /// </summary>
        /// <param name="enable">True - enable, False - disable.</param>
        private void enableToolbarItems(bool enable) {
            // Only tools on these three toolbars change; tools on any other toolbar keep their
            // state.
            var toolbarKeys = new List<string>();
            toolbarKeys.Add("tbarData");
            toolbarKeys.Add("tbarTools");
            toolbarKeys.Add("tbarTemplates");

            foreach (var tbar in tbmData.Toolbars) {
                if (toolbarKeys.Contains(tbar.Key)) {
                    foreach (var t in tbar.Tools) {
                        t.SharedProps.Enabled = enable;
                    }
                }
            }
        }

        /// <summary>
        /// True when any picked link belongs to a user other than the current data owner.
        /// </summary>
        private bool IsSelectedFromOtherUser {
            get {
                return SelectedCatchmentPharmacies.Any<CatchmentPharmacyVO>(vo => vo.User.Id != AppSession.Instance.DataOwnerUser.Values.Id);
            }
        }

        #region Init
        private void InitializeComponents()
        {
            // In the designer there is no session, so the session-based setup below is skipped.
            if (IsDesignMode) return;

            localizeUserControlControls(this);
            InitializeToolbar();

            _browsePersonDL.EventExtHandler += browsePerson_DialogCompletedExt;
            _browseInstDL.EventExtHandler += browseInst_DialogCompletedExt;
            // Collects the groups for the data owner's org units valid at today's date, keeps only
            // distinct groups and sorts them by name.
            _promoGroups = PromoGroupBO.ListByOrgUnitsAndDate(AppSession.Instance.DataOwnerUser.getOrgUnits().Cast<BEOrgUnitVO>().Select(p => p.OrgUnit).ToList(), DateTime.Now.Date).Select(pg => pg.Group).Distinct().OrderBy(g => g.Name).ToList();

            // Overrides the designer's read-only setting so that the product-group and percentage
            // cells can be edited. Per-row activation then decides which cells actually accept
            // input.
            grdData.DisplayLayout.Override.AllowUpdate = DefaultableBoolean.True;
        }

        private void InitializeToolbar() {
            tbmData.ImageListSmall = ImageListFRM.Instance.CommonImageListSmall;
            UltraToolbar toolbar = tbmData.Toolbars["tbarData"];            
            toolbar.Settings.ToolDisplayStyle = ToolDisplayStyle.ImageAndText;
            
            addMenuItem(tbmData, toolbar, "tbData_ShowDetail", "Show detail...", ImageListFRM.Instance.ilstGetIndexFromName("User.png"));
            // The export tool is added only for users with the export right. Without it,
            // tbmData_ToolClick never receives that key.
            if (AppSession.Instance.IsUserInRole(SectionType.FlmInstitution, ActionType.Export)) {
                addMenuItem(tbmData, toolbar, "tbData_Export", "Export", ImageListFRM.Instance.ilstGetIndexFromName("Export.png"));
            }
            addMenuItem(tbmData, toolbar, "tbData_Refresh", "Refresh", ImageListFRM.Instance.ilstGetIndexFromName("Refresh.png"));
        }
        #endregion

        #region Events Process
        private void ConfigToolbarOnSelectedConfigChanged(object sender, SelectedConfigChangedEventArgs selectedConfigChangedEventArgs) {
            // Config changes that do not ask for a search are ignored, so the grid is neither
            // relaid nor reloaded.
            if (!selectedConfigChangedEventArgs.RunSearch) {
                return;
            }
            applyGridConfig();
            RunSearchAsync();
        }

        /// <summary>
        /// Places the fixed columns first and shifts the config's visible fields behind them.
        /// Without percentage, org unit and user name take positions 0 and 1, so a config field at
        /// position 0 moves to 2. With percentage, the percentage and product-group columns take 2
        /// and 3, so that field moves to 4.
        /// </summary>
        private void applyGridConfig() {
            // There is no layout to apply until a config is selected.
            if (_configToolbar.CurrentConfig == null) {
                return;
            }
            UltraGridBand band = grdData.DisplayLayout.Bands[0];
            var hardcodedFields = new List<SearchConfigFieldVO>();
            SearchConfigFieldVO f = new SearchConfigFieldVO();
            f.Key = "NAME_0100";
            f.Caption = LocalizeKey("colOrgUnit", "Org unit");
            f.Hidden = false;
            f.ColumnPositionIndex = 0;
            // A width of 0 is passed for every fixed column.
            f.Width = 0;
            hardcodedFields.Add(f);
            f = new SearchConfigFieldVO();
            f.Key = "SORTNAME_0010";
            f.Caption = LocalizeKey("colUserName", "User name");
            f.Hidden = false;
            f.ColumnPositionIndex = 1;
            f.Width = 0;
            hardcodedFields.Add(f);

            int positionIndex = 2;
            if (AppSession.Instance.GetModuleSetting<DetailsCardsModuleSetting>().DisplayPercentageInCatchmentPharmacy) {
                f = new SearchConfigFieldVO();
                f.Key = "PERCENTAGE_0019";
                f.Caption = LocalizeKey("colPercetage", "Percentage");
                f.Hidden = false;
                f.ColumnPositionIndex = 2;
                f.Width = 0;
                hardcodedFields.Add(f);
                f = new SearchConfigFieldVO();
                f.Key = "NAME_0607";
                f.Caption = LocalizeKey("colProdGroup", "Product group");
                f.Hidden = false;
                f.ColumnPositionIndex = 3;
                f.Width = 0;
                hardcodedFields.Add(f);

                positionIndex = 4;
            }
            var visibleFields = new SearchConfigBO(_configToolbar.CurrentConfig).getVisibleFields();
            foreach (SearchConfigFieldVO visibleField in visibleFields) {
                visibleField.ColumnPositionIndex += positionIndex;
            }

            // Applies the config and the fixed fields to the first band.
            GridConfig_new.applyConfig(band, _configToolbar.CurrentConfig, hardcodedFields);
            if (grdData.DisplayLayout.Bands[0].Columns.Exists("PERCENTAGE_0019")) {
                // N2 shows the percentage with two decimals.
                grdData.DisplayLayout.Bands[0].Columns["PERCENTAGE_0019"].Format = "N2";
            }
        }

        #region Toolbar
        private void tbmData_ToolClick(object sender, ToolClickEventArgs e) {
            // Column-config tools are handled elsewhere and must not reach the default branch,
            // which would report them as not implemented.
            if (e.Tool.Key.StartsWith("tbColumnConfig")) {
                return;
            }
            switch (e.Tool.Key) {
                case "tbData_ShowDetail": {
                        showObjectDetails();
                        break;
                    }
                case "tbData_ShowDynFields": {
                        showObjectDynFields();
                        break;
                    }
                case "tbData_Refresh": {
                        RunSearchAsync();
                        break;
                    }
                case "tbData_Export":
                    ExportToExcel(grdData);
                        break;
                default: {
                        AppMessageBox.Show(e.Tool.Key + " - not implemented yet!");
                        break;
                    }
            }
        }

        private void showObjectDynFields() {
            if (IsPersonFRM && SelectedPersons.Count > 0) {
                PersonBO person = new PersonBO(SelectedPersons[0]);
                person.ensureLoaded(false, false, false);
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.DynamicFieldsFRM, person);
            }
            if (!IsPersonFRM && SelectedInstitutions.Count > 0) {
                InstitutionBO institution = new InstitutionBO(SelectedInstitutions[0]);
                institution.ensureLoaded();
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.DynamicFieldsFRM, institution);
            }
        }

        /// <summary>
        /// Opens the detail form for the first listed entry, which is a person when an institution
        /// is stored and an institution when a person is stored.
        /// </summary>
        private void showObjectDetails() {
            if (!IsPersonFRM && SelectedPersons != null && SelectedPersons.Count > 0) {
                PersonBO person = new PersonBO(SelectedPersons[0]);
                person.ensureLoaded(false, false, false);
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PersonDetailFRM, person);
            }
            if (IsPersonFRM && SelectedInstitutions != null && SelectedInstitutions.Count > 0) {
                InstitutionBO institution = new InstitutionBO(SelectedInstitutions[0]);
                institution.ensureLoaded();
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.InstitutionDetailFRM, institution);
            }
        }

        private bool browseDoctor() {
            try {
                // A fresh token makes the handler ignore completions that belong to earlier or
                // other dialogs.
                _browsePersonDL.NewToken();
                GuiRequestor.Instance.OnDialogCompletedExtMessageHandler += _browsePersonDL.EventExtHandler;
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PersonDataBrowse, true, _browsePersonDL.Token, "person", GuiRequestor.DialogCompletedNotifyType.DialogCompletedExt);
                // Returns whatever result the listener holds at this point. The handler fills that
                // result in when the completion event arrives.
                DialogResult d = _browsePersonDL.DialogResult;
                return d.Equals(DialogResult.OK);
            } catch (Exception ex) {
                AppSession.showErrorMessage(ex);
                return false;
            }            
        }

        /// <summary>
        /// Handles completion of the person browse. On OK it links each picked person to the stored
        /// institution under the data owner, valid from now. It then reloads the grid and
        /// unsubscribes.
        /// </summary>
        private void browsePerson_DialogCompletedExt(object sender, DialogCompletedEventArgs e) {
            try {
                // Completions carrying another token belong to other requests and are left alone,
                // and the subscription stays in place for them.
                if (!e.Token.Equals(_browsePersonDL.Token)) {
                    return;
                }
                _browsePersonDL.Parameters = e.Parameters;
                _browsePersonDL.DialogResult = e.DialogResult;
                if (e.DialogResult.Equals(DialogResult.OK)) {
                    foreach (PersonBO person in (ArrayList)e.Parameters[0]) {
                        CatchmentPharmacyVO cp = new CatchmentPharmacyVO();
                        cp.Institution = _personOrInstitution as InstitutionVO;
                        cp.User = AppSession.Instance.DataOwnerUser.Values;
                        cp.Person = person.Values;
                        cp.ValidFrom = DateTime.Now;
                        // A person is skipped once the grid already holds as many identical links
                        // as the module's multiplicity allows. The count comes from the rows
                        // loaded before this dialog, not from the links added in this loop.
                        if (IsCatchmentPharmacyContained(cp) < AppSession.Instance.GetModuleSetting<DetailsCardsModuleSetting>().CatchmentPharmacyMultiplicity) {
                            CatchmentPharmacyBO.add(cp, AppSession.Instance.CurrentUser.Values);
                        }
                    }
                    RunSearchAsync();
                }
                GuiRequestor.Instance.OnDialogCompletedExtMessageHandler -= _browsePersonDL.EventExtHandler;                
            }
            catch (Exception ex) {
                AppSession.showErrorMessage(ex);
            }
        }
            
        private bool browseInstitution() {
            try {
                _browseInstDL.NewToken();
                GuiRequestor.Instance.OnDialogCompletedExtMessageHandler += _browseInstDL.EventExtHandler;
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.DialogBrowseInstitution, true, _browseInstDL.Token, "institution", GuiRequestor.DialogCompletedNotifyType.DialogCompletedExt);
                DialogResult d = _browseInstDL.DialogResult;
                return d.Equals(DialogResult.OK);
            } catch (Exception ex) {
                AppSession.showErrorMessage(ex);
                return false;
            }
        }

        /// <summary>
        /// Works like the person handler, except that it links picked institutions to the stored
        /// person and does not reload the grid itself. btnAdd_Click reloads after the browse call.
        /// </summary>
        private void browseInst_DialogCompletedExt(object sender, DialogCompletedEventArgs e) {
            try {
                if (!e.Token.Equals(_browseInstDL.Token)) {
                    return;
                }
                _browseInstDL.Parameters = e.Parameters;
                _browseInstDL.DialogResult = e.DialogResult;
                if (e.DialogResult.Equals(DialogResult.OK)) {
                    foreach (InstitutionBO inst in (ArrayList)e.Parameters[0]) {
                        CatchmentPharmacyVO cp = new CatchmentPharmacyVO();
                        cp.Institution = inst.Values;
                        cp.User = AppSession.Instance.DataOwnerUser.Values;
                        cp.Person = _personOrInstitution as PersonVO;
                        cp.ValidFrom = DateTime.Now;
                        if (IsCatchmentPharmacyContained(cp) < AppSession.Instance.GetModuleSetting<DetailsCardsModuleSetting>().CatchmentPharmacyMultiplicity) {
                            CatchmentPharmacyBO.add(cp, AppSession.Instance.CurrentUser.Values);
                        }
                    }
                }
                GuiRequestor.Instance.OnDialogCompletedExtMessageHandler -= _browseInstDL.EventExtHandler;
            }
            catch (Exception ex) {
                AppSession.showErrorMessage(ex);
            }
        }


        /// <summary>
        /// Saves the layout whenever toolbars are changed, so the positions loaded in RefreshData
        /// are kept for next time.
        /// </summary>
        private void tbmData_ToolbarModified(object sender, ToolbarModifiedEventArgs e) {
            saveToolbarPositions(tbmData, e);
        }
        #endregion Toolbar
        #endregion Events

        #region User Actions
        private void btnAdd_Click(object sender, EventArgs e) {
            // An institution adds persons and a person adds institutions, matching what the grid
            // lists.
            if (!IsPersonFRM) {
                browseDoctor();
            }
            else {
                browseInstitution();
            }
            // Reloads after the browse so that new links appear.
            RunSearchAsync();
        }

        private void btnRemove_Click(object sender, EventArgs e) {
            // Each picked link is deleted separately under the current user, and the grid is
            // reloaded once at the end.
            foreach (CatchmentPharmacyVO cp in SelectedCatchmentPharmacies) {
                new CatchmentPharmacyBO(cp).Delete(AppSession.Instance.CurrentUser.Values);
            }
            RunSearchAsync();
        }

        private void grdData_DoubleClick(object sender, EventArgs e) {
            // Hit-tests the cursor position so that double-clicks on headers, scrollbars or empty
            // grid space do not open a detail form.
            UIElement uie = grdData.DisplayLayout.UIElement.ElementFromPoint(grdData.PointToClient(Cursor.Position));
            if (uie == null) {
                return;
            }
            if (uie.GetAncestor(typeof(RowUIElement)) == null) {
                return;
            }
            showObjectDetails();
        }

        /// <summary>
        /// Toggles editing of the product-group and percentage cells according to the selected
        /// row's EDITABLE_0019. The column-level settings are changed too, so those columns follow
        /// the editability of the most recently selected row.
        /// </summary>
        private void grdData_AfterSelectChange(object sender, AfterSelectChangeEventArgs e) {
            updateButtonAndToolbarState();

            // Checks that NAME_0607 and EDITABLE_0019 exist. PERCENTAGE_0019 is assumed present
            // because getColumnList adds it together with NAME_0607.
            if (SelectedRow != null && SelectedRow.Cells.Exists("NAME_0607") && SelectedRow.Cells.Exists("EDITABLE_0019")) {
                if ((bool) SelectedRow.Cells["EDITABLE_0019"].Value) {
                    SelectedRow.Cells["NAME_0607"].Activation = Activation.AllowEdit;
                    SelectedRow.Cells["NAME_0607"].Column.CellActivation = Activation.AllowEdit;
                    SelectedRow.Cells["NAME_0607"].Column.CellClickAction = CellClickAction.Edit;
                    SelectedRow.Cells["PERCENTAGE_0019"].Activation = Activation.AllowEdit;
                    SelectedRow.Cells["PERCENTAGE_0019"].Column.CellActivation = Activation.AllowEdit;
                    SelectedRow.Cells["PERCENTAGE_0019"].Column.CellClickAction = CellClickAction.Edit;
                }
                else {
                    SelectedRow.Cells["NAME_0607"].Activation = Activation.Disabled;
                    SelectedRow.Cells["NAME_0607"].Column.CellActivation = Activation.Disabled;
                    SelectedRow.Cells["NAME_0607"].Column.CellClickAction = CellClickAction.CellSelect;
                    SelectedRow.Cells["PERCENTAGE_0019"].Activation = Activation.Disabled;
                    SelectedRow.Cells["PERCENTAGE_0019"].Column.CellActivation = Activation.Disabled;
                    SelectedRow.Cells["PERCENTAGE_0019"].Column.CellClickAction = CellClickAction.CellSelect;
                }
            }
        }

        /// <summary>
        /// Init Row
        /// </summary>
        private void grdData_InitializeRow(object sender, InitializeRowEventArgs e) {
            // Only editable rows without a list yet get one, so a row that is initialized again
            // keeps its existing list. Each such row receives its own ValueList holding the
            // product groups.
            if (e.Row.Cells.Exists("NAME_0607") && e.Row.Cells.Exists("EDITABLE_0019") && e.Row.Cells["NAME_0607"].ValueList == null && (bool)e.Row.Cells["EDITABLE_0019"].Value) {
                // Raised before the list is filled and preselected, so that grdData_CellListSelect
                // skips the save during this setup.
                _initInProgress = true;
                ValueList items = grdData.DisplayLayout.ValueLists.Add();
                foreach (ProductGroupVO vo in _promoGroups) {
                    ValueListItem item = new ValueListItem(vo, vo.Name);
                    item.DataValue = vo;
                    items.ValueListItems.Add(item);
                }
                e.Row.Cells["NAME_0607"].ValueList = items;
                e.Row.Cells["NAME_0607"].Activation = Activation.AllowEdit;
                e.Row.Cells["NAME_0607"].Style = ColumnStyle.DropDownValidate;
                e.Row.Cells["PERCENTAGE_0019"].Activation = Activation.AllowEdit;
                // Preselects the group whose Id equals the row's ID_0607. A null or DBNull ID_0607
                // leaves nothing selected.
                if (e.Row.Cells["NAME_0607"].Value != null) {
                    for (int i = 0; i < items.ValueListItems.Count; i++) {
                        if ((e.Row.Cells["ID_0607"].Value != null) && !((e.Row.Cells["ID_0607"].Value).GetType().Equals(typeof(DBNull))) &&
                            ((ProductGroupVO)items.ValueListItems[i].DataValue).Id == (Guid)e.Row.Cells["ID_0607"].Value) {
                            items.SelectedIndex = i;
                            break;
                        }
                    }
                }
                _initInProgress = false;
            }
        }

        /// <summary>
        /// Any committed cell edit, including a typed percentage, is saved at once.
        /// </summary>
        private void grdData_AfterCellUpdate(object sender, CellEventArgs e) {
            UpdateCatchmentWithPecentage(e);
        }

        private void grdData_CellListSelect(object sender, CellEventArgs e) {
            if (!_initInProgress) {
                // Stores the chosen group in the cell's Tag, and UpdateCatchmentWithPecentage
                // reads the group from that Tag. While _initInProgress is set, neither the Tag nor
                // the database is touched.
                e.Cell.Tag = (ProductGroupVO)e.Cell.Row.Cells["NAME_0607"].ValueList.GetValue(e.Cell.Row.Cells["NAME_0607"].ValueList.SelectedItemIndex);
                UpdateCatchmentWithPecentage(e);
            }
        }

        /// <summary>
        /// Saves the row's percentage and product group together and marks the edited cell. Text
        /// that does not parse counts as 0. Values over 100 are capped, so 150 is saved as 100 and
        /// the cell is rewritten to 100. Values below zero are passed on unchanged.
        /// </summary>
        private void UpdateCatchmentWithPecentage(CellEventArgs e) {
            Guid cpId = (Guid)e.Cell.Row.Cells["ID_0019"].Value;
            decimal value;
            if (! decimal.TryParse(e.Cell.Row.Cells["PERCENTAGE_0019"].Value.ToString(), out value)) {
                value = 0m;
            }
            if (value > 100) {
                value = 100m;
                e.Cell.Row.Cells["PERCENTAGE_0019"].Value = 100d;
            }
            // The group comes from the NAME_0607 cell's Tag and is null until a list choice has
            // stored one.
            ProductGroupVO PromoGroup = (ProductGroupVO)e.Cell.Row.Cells["NAME_0607"].Tag;
            CatchmentPharmacyBO.UpdatePecentageAndProductGroup(cpId, value, PromoGroup, AppSession.Instance.CurrentUser.Values);
            // The salmon background marks cells that were saved from this grid.
            e.Cell.Appearance.BackColor = Color.Salmon;
        }
        #endregion User Actions

        private void grdData_KeyPress(object sender, KeyPressEventArgs e) {
            // handling ENTER key stroke
            if (e.KeyChar == '\r') {
                // Enter moves to the percentage cell of the next row so that values can be entered
                // row after row. On the last row, focus moves to the Add button. In both cases the
                // key is consumed.
                if (grdData.ActiveRow != null && grdData.ActiveRow.HasNextSibling()) {
                    UltraGridRow row = grdData.ActiveRow.GetSibling(SiblingRow.Next);
                    if (row.Cells.Exists("PERCENTAGE_0019")) {
                        grdData.ActiveCell = row.Cells["PERCENTAGE_0019"];
                    }
                    e.Handled = true;
                }
                else {
                    btnAdd.Focus();
                    e.Handled = true;
                }
            }
        }
    }
}
