/*
 * Lists the cooperative institutions linked to an institution for a data owner, and lets the user
 * add or remove those links. A caller sets PersonOrInstitution, DataOwner and CurrentUser and then
 * calls RefreshData. runSearch asks the column config toolbar for a column list, fetches a DataSet
 * through CatchmentPharmacyBO.SearchCooperativeInstitutions, binds it to grdData and restyles the
 * columns through applyGridConfig and ApplyColumnsConfig. The Add button opens an institution
 * browse dialog, and its completion handler creates links for institutions not yet in the grid.
 * Remove deletes the selected links. Both buttons reload the grid afterwards. When
 * PersonOrInstitution is a PersonVO, no search is run and the grid is not rebound.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using Infragistics.Shared;
using Seltevan.Common.Utils;
using welvolor.dalnetix.Core.Objects.SearchConfig;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using Infragistics.Win.UltraWinGrid;
using welvolor.dalnetix.Client.Win.Base.Controls;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Core.Values.SearchConfig;
using welvolor.dalnetix.Core.Values;
using FieldType = welvolor.dalnetix.Core.Values.SearchConfig.FieldType;
using Activation = Infragistics.Win.UltraWinGrid.Activation;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;
using dalnetix.Client.Win.SharedResources;

namespace dalnetix.Client.Win.App.Controls.Listers
{
    public partial class CooperativePharmacyCTRL : TelsaVio.Client.Win.Base.Services.AppBaseUserControl
    {
        /// <summary>
        /// Built in InitializeToolbar. Its CurrentConfig decides both the columns requested from
        /// the server and the grid layout. It stays null in design mode, because
        /// InitializeComponents returns early there, and getColumnList and applyGridConfig
        /// dereference it.
        /// </summary>
        private welvolor.dalnetix.Client.Win.App.Controls.ColumnConfigToolbar _configToolbar;

        /// <summary>
        /// Pairs the institution browse request with its completion callback through a token, and
        /// keeps the DialogResult and parameters copied from the matching completion event.
        /// </summary>
        private GuiRequestor.DialogListener _browseInstDL = new GuiRequestor.DialogListener();

        private ValueList vlColumns = new ValueList();

        public CooperativePharmacyCTRL()
        {
            // Designer setup must run first, because InitializeToolbar looks up the "tbarData"
            // toolbar and the grid that it creates.
            InitializeComponent();

            InitializeComponents();
        }

        #region Properties

        /// <summary>
        /// Hidden from designer serialization so the value is not written into designer code. Only
        /// an InstitutionVO leads to a search; a PersonVO switches the control into person mode,
        /// where runSearch loads nothing.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IValueObject PersonOrInstitution { get; set; }

        /// <summary>
        /// The user whose links are searched and who is set as User on newly added links.
        /// IsSelectedFromOtherUser compares each selected row's user with it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UserVO DataOwner { get; set; }

        /// <summary>
        /// Passed as the acting user to CatchmentPharmacyBO.add and Delete.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UserVO CurrentUser { get; set; }

        /// <summary>
        /// Silently does nothing, and leaves the current grid contents in place, until both
        /// PersonOrInstitution and DataOwner are set.
        /// </summary>
        public void RefreshData()
        {
            if ( PersonOrInstitution == null )
            {
                return;
            }
            if ( DataOwner == null )
            {
                return;
            }

            runSearch();
        }

        /// <summary>
        /// Rebuilds the list from grid cells on every access, so updateButtonAndToolbarState builds
        /// it twice, once directly and once through IsSelectedFromOtherUser. Group-by rows are
        /// skipped. For example, three selected data rows give three VOs.
        /// </summary>
        public List<CatchmentPharmacyVO> SelectedCatchmentPharmacies
        {
            get
            {
                List<CatchmentPharmacyVO> result = new List<CatchmentPharmacyVO>();

                if ( grdData.Selected != null )
                {
                    foreach ( UltraGridRow row in grdData.Selected.Rows )
                    {
                        if ( !row.IsGroupByRow )
                        {
                            CatchmentPharmacyVO newVO = createCatchmentPharmacyFromRow(row);
                            result.Add(newVO);
                        }
                    }
                }

                // Fallback when nothing is selected but a row is active: that single row is
                // returned. For example, no selection with row 2 active gives one VO. The fallback
                // is skipped if Selected itself is null.
                if ( grdData.ActiveRow != null && grdData.Selected != null && grdData.Selected.Rows.Count == 0 )
                {
                    UltraGridRow row = grdData.ActiveRow;
                    if ( !row.IsGroupByRow )
                    {
                        CatchmentPharmacyVO newVO = createCatchmentPharmacyFromRow(row);
                        result.Add(newVO);
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Requires the row to carry the ID_0019, INSTITUTION_ID, ID_0090, SORTNAME_0010,
        /// VALIDFROM_0019 and VALIDTO_0019 columns. A missing column or a DBNull in a Guid column
        /// makes the cast throw. Institution is taken from the control rather than from the row.
        /// </summary>
        private CatchmentPharmacyVO createCatchmentPharmacyFromRow(UltraGridRow row)
        {
            CatchmentPharmacyVO result = new CatchmentPharmacyVO();

            result.Id                       = (Guid)row.Cells["ID_0019"].Value;
            result.Institution              = PersonOrInstitution as InstitutionVO;
            result.CooperativeInstitution   = new InstitutionVO((Guid)row.Cells["INSTITUTION_ID"].Value);
            result.User                     = new UserVO((Guid)row.Cells["ID_0090"].Value);
            result.User.UserName            = (String)row.Cells["SORTNAME_0010"].Value;
            // A DBNull start maps to DateTime.MinValue and a DBNull end to DateTime.MaxValue, so
            // an empty bound reads as open-ended. For example, a row with no VALIDTO_0019 yields
            // ValidTo = MaxValue.
            result.ValidFrom                = ( (Object)row.Cells["VALIDFROM_0019"].Value ).Equals(DBNull.Value) ? DateTime.MinValue : (DateTime)row.Cells["VALIDFROM_0019"].Value;
            result.ValidTo                  = ( (Object)row.Cells["VALIDTO_0019"].Value ).Equals(DBNull.Value) ? DateTime.MaxValue :   (DateTime)row.Cells["VALIDTO_0019"].Value;

            return result;
        }

        /// <summary>
        /// Scans every top-level grid row and rebuilds a VO for each, so the cost grows linearly
        /// with the row count. A match needs equal Institution, User and CooperativeInstitution
        /// ids. Validity dates are not compared, so a row with an expired period still counts as
        /// contained.
        /// </summary>
        private Boolean IsCatchmentPharmacyContained(CatchmentPharmacyVO pNewCatchmentPharmacy)
        {
            foreach ( UltraGridRow gridRow in grdData.DisplayLayout.Rows )
            {
                if ( !gridRow.IsGroupByRow )
                {
                    CatchmentPharmacyVO vo = createCatchmentPharmacyFromRow(gridRow);
                    if ( (pNewCatchmentPharmacy.Institution.Id                  == vo.Institution.Id) &&
                         (pNewCatchmentPharmacy.User.Id                         == vo.User.Id) &&
                         (pNewCatchmentPharmacy.CooperativeInstitution.Id       == vo.CooperativeInstitution.Id) )
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns an empty list in person mode. Unlike SelectedCatchmentPharmacies, it has no
        /// active-row fallback, and it admits only rows whose Cells collection contains
        /// INSTITUTION_ID.
        /// </summary>
        private List<InstitutionVO> SelectedInstitutions
        {
            get
            {
                List<InstitutionVO> result = new List<InstitutionVO>();

                if ( !IsPersonFRM )
                {
                    if ( grdData.Selected != null )
                    {
                        foreach ( UltraGridRow row in grdData.Selected.Rows )
                        {
                            if ( row.Cells != null && row.Cells.Exists("INSTITUTION_ID") )
                            {
                                InstitutionVO value = new InstitutionVO((Guid) row.Cells["INSTITUTION_ID"].Value);
                                if ( value != null )
                                {
                                    result.Add(value);
                                }
                            }
                        }
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Enables every tool in the named toolbars before searching; updateButtonAndToolbarState
        /// then narrows ShowDetail after the binding. The busy indicator is hidden in finally, so
        /// it also clears on the early return when ds is null. Exceptions are shown to the user
        /// instead of being propagated.
        /// </summary>
        private void runSearch()
        {
            enableToolbarItems(true);

            GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.ShowBusy);

            try
            {
                // Built before the search so that the server returns the configured columns plus
                // the key columns that row conversion needs.
                List<String> columnList = getColumnList();

                DataSet ds = null;

                if ( !IsPersonFRM )
                {
                    ds = CatchmentPharmacyBO.SearchCooperativeInstitutions(PersonOrInstitution as InstitutionVO, DataOwner, columnList, AppSession.Instance.SelectedTargetGroup?.Id);
                }

                if ( ds == null )
                {
                    return;
                }

                // A false result only triggers a warning, which says the bad values are replaced
                // by defaults; binding then continues with that table.
                if ( !GridConfig_new.ChangeColumnTypes(ds.Tables[0], (SearchConfigVO)null) )
                {
                    AppMessageBox.Show(this.LocalizeKey("grdWrongValues", "Profile columns contain wrong values. They will be replaced by default value (-1 or 1.1.1970 for dates)."), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                // Binding comes before applyGridConfig, because that method styles the band
                // columns created from the bound DataSet.
                grdData.DataSource = ds;

                applyGridConfig();

                // After a fresh bind with rows, the first row is activated and selected. This
                // makes SelectedCatchmentPharmacies non-empty, so Remove can be enabled
                // immediately.
                if ( grdData.ActiveRow == null && grdData.DisplayLayout.Rows.Count > 0 )
                {
                    grdData.ActiveRow = grdData.DisplayLayout.Rows[0];
                    grdData.Selected.Rows.Add(grdData.ActiveRow);
                }
                updateButtonAndToolbarState();

                gridCounterCTRL1.RefreshLabels();
            }
            catch ( Exception exc )
            {
                AppSession.showErrorMessage(exc);
            }
            finally
            {
                GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.HideBusy);
            }
        }

        /// <summary>
        /// Remove is enabled when at least one link is selected and either every selected link
        /// belongs to DataOwner or the session user has the ChangeOtherResponsiblePersons role. For
        /// example, two selected rows with one owned by another user and no role leaves it
        /// disabled. Show detail only needs any row in the grid.
        /// </summary>
        private void updateButtonAndToolbarState()
        {
            btnRemove.Enabled = SelectedCatchmentPharmacies.Count > 0 && ( !IsSelectedFromOtherUser || AppSession.Instance.IsUserInRole(SectionType.ResponsiblePerson, ActionType.ChangeOtherResponsiblePersons) );
            tbmData.Tools["tbData_ShowDetail"].SharedProps.Enabled = grdData.DisplayLayout.Rows.Count > 0;
        }

        /// <summary>
        /// Person mode is decided by type alone: any PersonVO counts, and everything else is
        /// handled as an institution.
        /// </summary>
        private Boolean IsPersonFRM
        {
            get { return PersonOrInstitution is PersonVO; }
        }

        /// <summary>
        /// Starts from the current config's columns and appends each required key only when it is
        /// missing, so the configured order is kept and no key appears twice. For example, in
        /// institution mode a config of [NAME_0100, X] becomes [NAME_0100, X, INSTITUTION_ID,
        /// INSTITUTION_SORTNAME, ID_0090, SORTNAME_0010, CP.ID_0019, CP.VALIDFROM_0019,
        /// CP.VALIDTO_0019, GEOUNIT_IDNO2].
        /// </summary>
        private List<String> getColumnList()
        {
            List<String> result = new SearchConfigBO(_configToolbar.CurrentConfig).getColumnList();

            if ( IsPersonFRM && !result.Contains("PERSON_ID") ) result.Add("PERSON_ID");
            if ( IsPersonFRM && !result.Contains("PERSON_SORTNAME") ) result.Add("PERSON_SORTNAME");
            if ( IsPersonFRM && !result.Contains("WORKPLACE_ID") ) result.Add("WORKPLACE_ID");

            // INSTITUTION_ID is read by createCatchmentPharmacyFromRow and SelectedInstitutions,
            // so it is forced into the query in institution mode.
            if ( !IsPersonFRM && !result.Contains("INSTITUTION_ID") ) result.Add("INSTITUTION_ID");
            if ( !IsPersonFRM && !result.Contains("INSTITUTION_SORTNAME") ) result.Add("INSTITUTION_SORTNAME");


            if ( !result.Contains("ID_0090") ) result.Add("ID_0090");
            if ( !result.Contains("SORTNAME_0010") ) result.Add("SORTNAME_0010");
            if ( !result.Contains("NAME_0100") ) result.Add("NAME_0100");
            if ( !result.Contains("CP.ID_0019") ) result.Add("CP.ID_0019");
            if ( !result.Contains("CP.VALIDFROM_0019") ) result.Add("CP.VALIDFROM_0019");
            if ( !result.Contains("CP.VALIDTO_0019") ) result.Add("CP.VALIDTO_0019");
            if ( !result.Contains("GEOUNIT_IDNO2") ) result.Add("GEOUNIT_IDNO2");

            return result;
        }

        /// <summary>
        /// Only toolbars whose key is in the list are touched. Names with no matching toolbar are
        /// simply never matched, because only the manager's existing toolbars are iterated.
        /// </summary>
        private void enableToolbarItems(bool enable)
        {
            List<string> tbarNames = new List<string>();
            tbarNames.Add("tbarData");
            tbarNames.Add("tbarTools");
            tbarNames.Add("tbarTemplates");

            foreach ( UltraToolbar tbar in tbmData.Toolbars )
            {
                if ( tbarNames.Contains(tbar.Key) )
                {
                    foreach ( ToolBase tool in tbar.Tools )
                    {
                        tool.SharedProps.Enabled = enable;
                    }
                }
            }
        }

        /// <summary>
        /// True as soon as any selected link's user id differs from DataOwner.Id; false for an
        /// empty selection.
        /// </summary>
        private bool IsSelectedFromOtherUser
        {
            get
            {
                return SelectedCatchmentPharmacies
                    .Any(vo => vo.User.Id != DataOwner.Id);
            }
        }

        #endregion
        #region AppBaseUserControl Members

        private void InitializeComponents()
        {
            // Returns early in design mode, so localization, the toolbar tools, _configToolbar and
            // the listener handler exist only at run time.
            if ( IsDesignMode ) return;

            this.localizeUserControlControls(this);

            InitializeToolbar();
            // The handler is only stored here. browseInstitution subscribes it to GuiRequestor for
            // each browse, and browseInst_DialogCompletedExt unsubscribes it again.
            _browseInstDL.EventExtHandler = browseInst_DialogCompletedExt;
        }

        private void InitializeToolbar()
        {
            tbmData.ImageListSmall = ImageListFRM.Instance.CommonImageListSmall;

            // "tbarData" is the toolbar created by the designer; the data tools are appended to
            // it.
            UltraToolbar ultraToolbar = tbmData.Toolbars["tbarData"];
            ultraToolbar.Settings.ToolDisplayStyle = ToolDisplayStyle.ImageAndText;

            addMenuItem(tbmData, ultraToolbar, "tbData_ShowDetail", "Show detail...", ImageListFRM.Instance.ilstGetIndexFromName("Institution.png"));
            // The Export tool is created only for users with the Export/Print role, so a
            // "tbData_Export" tool may not exist for other users.
            if ( AppSession.Instance.IsUserInRole(SectionType.Export, ActionType.Print) )
            {
                addMenuItem(tbmData, ultraToolbar, "tbData_Export", "Export", ImageListFRM.Instance.ilstGetIndexFromName("Export.png"));
            }
            addMenuItem(tbmData, ultraToolbar, "tbData_Refresh", "Refresh", ImageListFRM.Instance.ilstGetIndexFromName("Refresh.png"));


            // config toolbar
            _configToolbar = new ColumnConfigToolbar(tbmData,
                                                     SearchConfigVO.ConfigKey.ConfigForRelations,
                                                     true, true,
                                                     grdData,
                                                     gridCounterCTRL1, null);
            // Config changes are handled in ConfigToolbarOnSelectedConfigChanged, which can
            // trigger a new search.
            _configToolbar.SelectedConfigChanged += this.ConfigToolbarOnSelectedConfigChanged;

            // Restores saved toolbar positions last, after the config toolbar has added its tools
            // to the same manager.
            loadToolbarPositions(tbmData);
        }

        private void ConfigToolbarOnSelectedConfigChanged(object sender, welvolor.dalnetix.Client.Win.App.Controls.SelectedConfigChangedEventArgs selectedConfigChangedEventArgs)
        {
            // A config change that does not request a search leaves the grid as it is.
            if ( !selectedConfigChangedEventArgs.RunSearch )
            {
                return;
            }

            // The layout is applied before the search, and runSearch applies it again after the
            // new DataSet is bound.
            applyGridConfig();
            runSearch();
        }

        /// <summary>
        /// Pins NAME_0100 at position 0 and SORTNAME_0010 at position 1 as forced fields. The
        /// config's visible fields are shifted by two while applyConfig runs, so they follow the
        /// pinned columns. For example, a field at index 0 is placed at 2.
        /// </summary>
        private void applyGridConfig()
        {
            if ( _configToolbar.CurrentConfig == null )
            {
                return;
            }

            UltraGridBand band = grdData.DisplayLayout.Bands[0];
            List<SearchConfigFieldVO> forcedFields = new List<SearchConfigFieldVO>();

            SearchConfigFieldVO userField = new SearchConfigFieldVO();
            userField.Key = "NAME_0100";
            userField.Caption = LocalizeKey("colOrgUnit", "Org unit");
            userField.Hidden = false;
            userField.ColumnPositionIndex = 0;
            userField.Width = 0;
            forcedFields.Add(userField);

            userField = new SearchConfigFieldVO();
            userField.Key = "SORTNAME_0010";
            userField.Caption = LocalizeKey("colUserName", "User name");
            userField.Hidden = false;
            userField.ColumnPositionIndex = 1;
            userField.Width = 0;
            forcedFields.Add(userField);

            List<SearchConfigFieldVO> doctorFields = new SearchConfigBO(_configToolbar.CurrentConfig).getVisibleFields();

            foreach ( SearchConfigFieldVO vo in doctorFields )
            {
                vo.ColumnPositionIndex = vo.ColumnPositionIndex + 2;
            }

            try
            {
                // The finally block undoes the +2 shift even if applyConfig throws, so the field
                // objects keep their original positions (2 goes back to 0).
                GridConfig_new.applyConfig(band, _configToolbar.CurrentConfig, forcedFields);
            }
            finally
            {
                foreach ( SearchConfigFieldVO vo in doctorFields )
                {
                    vo.ColumnPositionIndex = vo.ColumnPositionIndex - 2;
                }
            }
            // This control passes isReport false, isGroupByDistrict false and showSummaries true,
            // so summaries are always built and the report-only branches are not taken.
            ApplyColumnsConfig(grdData, _configToolbar.CurrentConfig, false, false, true);
        }

        /// <summary>
        /// Clears all summaries, then styles each visible column by the kind of config field it
        /// maps to. Calculated fields get a type, format, summary and green header. TM fields get a
        /// sum summary. Dynamic fields get a summary and editor by value type and a yellow header.
        /// Columns with no dynamic item get a dark gray header. Hidden columns are left untouched.
        /// </summary>
        private static void ApplyColumnsConfig(UltraGrid grd, SearchConfigVO cfg, bool isReport, Boolean isGroupByDistrict, Boolean showSummaries)
        {
            UltraGridBand band = grd.DisplayLayout.Bands[0];

            band.Summaries.Clear();

            foreach ( UltraGridColumn column in band.Columns )
            {
                if ( !column.Hidden )
                {
                    // Cells start disabled; only the dynamic-field branch below can switch a
                    // column to editing.
                    column.CellActivation = Activation.Disabled;

                    // A SearchConfigBO is created for every visible column in order to look up its
                    // field by column key.
                    SearchConfigBO searchBO = new SearchConfigBO(cfg);
                    SearchConfigFieldVO field = searchBO.getFieldByKey(column.Key);
                    // The tooltip is cleared to null for columns that have no config field.
                    column.Header.ToolTipText = field == null ? null : field.Description;

                    if ( field is SearchConfigCalcFieldVO )
                    {
                        SearchConfigCalcFieldVO calcField = (SearchConfigCalcFieldVO) field;
                        switch ( calcField.Type )
                        {
                            // String and DateTime results are summarized as a count of non-null
                            // values. Money and Double results get a two-decimal sum. Any other
                            // type gets a whole-number sum.
                            case FieldType.String:
                                column.DataType = typeof(string);
                                if ( showSummaries ) band.Summaries.Add(column.Key, SummaryType.Custom, new NonNullCountSummary(), column, SummaryPosition.UseSummaryPositionColumn, null).DisplayFormat = SharedStringsHelper.Text("grdSummaryCount", "Count") + "={0:##,##0}";
                                break;
                            case FieldType.DateTime:
                                column.DataType = typeof(DateTime);
                                if ( showSummaries ) band.Summaries.Add(column.Key, SummaryType.Custom, new NonNullCountSummary(), column, SummaryPosition.UseSummaryPositionColumn, null).DisplayFormat = SharedStringsHelper.Text("grdSummaryCount", "Count") + "={0:##,##0}";
                                break;
                            case FieldType.Money:
                                column.DataType = typeof(decimal);
                                if ( showSummaries ) band.Summaries.Add(column.Key, SummaryType.Custom, new DoubleSummary(), column, SummaryPosition.UseSummaryPositionColumn, null).DisplayFormat = SharedStringsHelper.Text("grdSummarySum", "Sum") + "={0:###,###,##0.00}";
                                column.Format = "###,###,##0.00";
                                break;
                            case FieldType.Double:
                                column.DataType = typeof(double);
                                if ( showSummaries ) band.Summaries.Add(column.Key, SummaryType.Custom, new DoubleSummary(), column, SummaryPosition.UseSummaryPositionColumn, null).DisplayFormat = SharedStringsHelper.Text("grdSummarySum", "Sum") + "={0:###,###,##0.00}";
                                column.Format = "###,###,##0.00";
                                break;
                            default:
                                if ( showSummaries ) band.Summaries.Add(column.Key, SummaryType.Custom, new DoubleSummary(), column, SummaryPosition.UseSummaryPositionColumn, null).DisplayFormat = SharedStringsHelper.Text("grdSummarySum", "Sum") + "={0:###,###,##0}";
                                column.Format = "###,###,###";
                                break;
                        }
                        column.Header.Appearance.BackColor2 = Color.LightGreen;
                        column.Header.Appearance.BackColor = Color.Green;
                        column.Header.Appearance.BackGradientStyle = GradientStyle.VerticalBump;

                        try
                        {
                            // The equation text is appended on a new line after the description.
                            // If rewriting it fails, the error is shown and the tooltip is
                            // emptied.
                            column.Header.ToolTipText += "\n" + searchBO.ReplaceColumnNumbers(calcField.Equation, true);
                        }
                        catch ( Exception exc )
                        {
                            AppSession.showErrorMessage(exc);
                            column.Header.ToolTipText = "";
                        }
                        // Skips the dynamic-field and header styling below, so calculated columns
                        // keep their green header.
                        continue;
                    }
                    else if ( field is SearchConfigTMFieldVO )
                    {
                        // There is no continue here, so a TM field still reaches the dynamic-item
                        // check below. Without a dynamic item, it ends up with the gray header.
                        if ( showSummaries ) band.Summaries.Add(column.Key, SummaryType.Custom, new DoubleSummary(), column, SummaryPosition.UseSummaryPositionColumn, null).DisplayFormat = SharedStringsHelper.Text("grdSummarySum", "Sum") + "={0:###,###,##0}";
                        column.Format = "###,###,###";
                    }
                    // DynFldItem is non-null throughout this branch, so the value-type switch
                    // below can read it directly.
                    if ( field != null && field.DynFldItem != null )
                    {

                        if ( field.DynFldItem.ValueType == DynFldItemVO.DynFldValueType.WholeNumber )
                        {
                            if ( showSummaries ) band.Summaries.Add(column.Key, SummaryType.Custom, new DoubleSummary(), column, SummaryPosition.UseSummaryPositionColumn, null).DisplayFormat = SharedStringsHelper.Text("grdSummarySum", "Sum") + "={0:###,###,##0}";
                        }
                        else if ( field.DynFldItem.ValueType == DynFldItemVO.DynFldValueType.DecimalNumber )
                        {
                            if ( showSummaries ) band.Summaries.Add(column.Key, SummaryType.Custom, new DoubleSummary(), column, SummaryPosition.UseSummaryPositionColumn, null).DisplayFormat = SharedStringsHelper.Text("grdSummarySum", "Sum") + "={0:###,###,##0.00}";
                        }
                        else
                        {
                            // For value types other than whole and decimal numbers, reports use a
                            // DoubleSummary labelled Count, while normal views count non-null
                            // values. Any summary added for the column is highlighted yellow.
                            if ( isReport )
                            {
                                if ( showSummaries ) band.Summaries.Add(column.Key, SummaryType.Custom, new DoubleSummary(), column, SummaryPosition.UseSummaryPositionColumn, null).DisplayFormat = SharedStringsHelper.Text("grdSummaryCount", "Count") + "={0:####0}";
                            }
                            else if ( showSummaries ) band.Summaries.Add(column.Key, SummaryType.Custom, new NonNullCountSummary(), column, SummaryPosition.UseSummaryPositionColumn, null).DisplayFormat = SharedStringsHelper.Text("grdSummaryCount", "Count") + "={0:####0}";

                            band.Columns[column.Key].Format = "###,###,###";

                            if ( band.Summaries.Exists(column.Key) )
                                band.Summaries[column.Key].Appearance.BackColor = Color.Yellow;
                        }

                        // Editing also needs the grid's AllowUpdate to be True; the designer sets
                        // it to False for this grid.
                        if ( field != null && grd.DisplayLayout.Override.AllowUpdate == DefaultableBoolean.True && field.AllowEdit && !isGroupByDistrict )
                        {
                            column.CellActivation = Activation.AllowEdit;
                            column.Header.Appearance.FontData.Bold = DefaultableBoolean.True;
                        }

                        if ( field != null )
                        {
                            switch ( field.DynFldItem.ValueType )
                            {
                                case DynFldItemVO.DynFldValueType.DropDown:
                                    if ( isReport )
                                    {
                                        break;
                                    }

                                    // Any value list with the same key is removed first, so
                                    // repeated layout passes do not collide when adding it again.
                                    if ( grd.DisplayLayout.ValueLists.Exists(field.Key) )
                                    {
                                        grd.DisplayLayout.ValueLists.Remove(field.Key);
                                    }
                                    ValueList vl = grd.DisplayLayout.ValueLists.Add(field.Key);
                                    foreach ( String data in field.DynFldItem.getListValues() )
                                    {
                                        vl.ValueListItems.Add(data, data);
                                    }

                                    band.Columns[field.Key].ValueList = grd.DisplayLayout.ValueLists[field.Key];
                                    band.Columns[field.Key].Style = ColumnStyle.DropDownList;
                                    break;
                                case DynFldItemVO.DynFldValueType.MultiValue:
                                    if ( isReport )
                                    {
                                        break;
                                    }

                                    // Multi-value cells are edited as a list of items separated by
                                    // "|".
                                    MultiSelectTextEditor editMulti = new MultiSelectTextEditor(grd, "|");
                                    editMulti.DataSource = field.DynFldItem.getListValues();
                                    editMulti.RefreshData();
                                    band.Columns[field.Key].EditorControl = editMulti;
                                    break;
                                case DynFldItemVO.DynFldValueType.WholeNumber:
                                    band.Columns[field.Key].Style = ColumnStyle.Integer;
                                    band.Columns[field.Key].Format = "###,###,##0.#";
                                    break;
                                case DynFldItemVO.DynFldValueType.DecimalNumber:
                                    band.Columns[field.Key].Style = ColumnStyle.Double;
                                    band.Columns[field.Key].Format = "###,###,##0.00";
                                    break;
                                case DynFldItemVO.DynFldValueType.Date:
                                    if ( !isReport )
                                    {
                                        // The format is cleared so that the Date style controls
                                        // how the value is displayed.
                                        band.Columns[field.Key].Format = null;
                                        band.Columns[field.Key].Style = ColumnStyle.Date;
                                    }
                                    break;
                            }
                        }

                        column.Header.Appearance.BackColor = Color.Yellow;
                        column.Header.Appearance.BackColor2 = Color.LightYellow;
                        column.Header.Appearance.BackGradientStyle = GradientStyle.VerticalBump;
                        column.Header.Appearance.ForeColor = Color.Black;
                    }
                    else
                    {
                        column.Header.Appearance.BackGradientStyle = GradientStyle.VerticalBump;
                        column.Header.Appearance.BackColor = Color.FromArgb(64, 64, 64);
                        column.Header.Appearance.BackColor2 = Color.LightGray;
                        column.Header.Appearance.ForeColor = Color.Black;
                    }
                }
            }

            // When a ROWTYPE column exists, it is added to the band's sorted columns after all
            // other styling.
            if ( band.Columns.Exists("ROWTYPE") )
            {
                band.SortedColumns.Add("ROWTYPE", true);
            }

            band.SummaryFooterCaption = "";
        }

        #endregion

        #region Private Members

        private void tbmData_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            // Tools whose keys start with "tbColumnConfig" belong to the config toolbar and are
            // ignored here.
            if ( e.Tool.Key.StartsWith("tbColumnConfig") )
            {
                return;
            }

            switch ( e.Tool.Key )
            {
                case "tbData_ShowDetail":
                    showObjectDetails();
                    break;
                case "tbData_ShowDynFields":
                    showObjectDynFields();
                    break;
                case "tbData_Refresh":
                    this.RefreshData();
                    break;
                case "tbData_Export":
                    ExportToExcel(grdData);
                    break;
                // Any other tool key only shows a "not implemented" message.
                default:
                    AppMessageBox.Show(e.Tool.Key + " - not implemented yet!");
                    break;
            }
        }

        /// <summary>
        /// Works only in institution mode and only on the first selected institution. The
        /// institution is loaded before the form is shown.
        /// </summary>
        private void showObjectDynFields()
        {
            if ( !IsPersonFRM )
            {
                if ( SelectedInstitutions.Count > 0 )
                {
                    InstitutionBO institution = new InstitutionBO(SelectedInstitutions[0]);
                    institution.ensureLoaded();
                    GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.DynamicFieldsFRM, institution);
                }
            }
        }

        /// <summary>
        /// Shared by the toolbar and grid double-click. SelectedInstitutions is rebuilt on each of
        /// its up to three reads, and the first entry is the one shown.
        /// </summary>
        private void showObjectDetails()
        {
            if ( !IsPersonFRM )
            {
                if ( SelectedInstitutions != null && SelectedInstitutions.Count > 0 )
                {
                    InstitutionBO institution = new InstitutionBO(SelectedInstitutions[0]);
                    institution.ensureLoaded();
                    GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.InstitutionDetailFRM, institution);
                }
            }
        }

        /// <summary>
        /// Takes a new token for each browse and subscribes the handler before requesting the
        /// dialog, so that the completion can be matched. The returned value reflects whatever
        /// DialogResult the listener holds after the request. Errors are shown, and false is
        /// returned.
        /// </summary>
        private bool browseInstitution()
        {
            try
            {
                _browseInstDL.NewToken();
                GuiRequestor.Instance.OnDialogCompletedExtMessageHandler += _browseInstDL.EventExtHandler;
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.DialogBrowseInstitution, true, _browseInstDL.Token, "institution", GuiRequestor.DialogCompletedNotifyType.DialogCompletedExt);
                DialogResult result = _browseInstDL.DialogResult;
                return result.Equals(DialogResult.OK);
            }
            catch ( Exception exc )
            {
                AppSession.showErrorMessage(exc);
            }
            return false;
        }

        /// <summary>
        /// Ignores completions carrying a different token. On OK, each InstitutionBO in
        /// Parameters[0] becomes a new link starting now with no end date set. Only links not
        /// already in the grid are stored.
        /// </summary>
        private void browseInst_DialogCompletedExt(object sender, GuiRequestor.DialogCompletedEventArgs e)
        {
            try
            {
                if ( !((Object) e.Token).Equals(_browseInstDL.Token) )
                {
                    return;
                }

                _browseInstDL.Parameters = e.Parameters;
                _browseInstDL.DialogResult = e.DialogResult;

                if ( e.DialogResult.Equals(DialogResult.OK) )
                {
                    foreach ( InstitutionBO addInstitution in (ArrayList)e.Parameters[0] )
                    {
                        CatchmentPharmacyVO catchmentPharmacyToCreate = new CatchmentPharmacyVO();

                        catchmentPharmacyToCreate.Institution = PersonOrInstitution as InstitutionVO;
                        // Setting User to DataOwner means the duplicate check compares against the
                        // data owner's id.
                        catchmentPharmacyToCreate.User = DataOwner;
                        catchmentPharmacyToCreate.CooperativeInstitution = addInstitution.Values;
                        catchmentPharmacyToCreate.ValidFrom = DateTime.Now;

                        if ( !IsCatchmentPharmacyContained(catchmentPharmacyToCreate) )
                        {
                            CatchmentPharmacyBO.add(catchmentPharmacyToCreate, CurrentUser);
                        }
                    }
                }

                // unregister DialogCompletedHandler!!!
                GuiRequestor.Instance.OnDialogCompletedExtMessageHandler -= _browseInstDL.EventExtHandler;
            }
            catch ( Exception exc )
            {
                AppSession.showErrorMessage(exc);
            }
        }

        private void tbmData_ToolbarModified(object sender, ToolbarModifiedEventArgs e)
        {
            // Persists the toolbar layout that loadToolbarPositions restores on the next start.
            this.saveToolbarPositions(tbmData, e);
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // In person mode no dialog is opened and only a refresh happens. The result of
            // browseInstitution is not used.
            if ( !IsPersonFRM )
            {
                browseInstitution();
            }
            this.RefreshData();
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            // The selection is read once when the loop starts, and each link is then deleted by
            // CurrentUser before the grid is reloaded.
            foreach ( CatchmentPharmacyVO vo in SelectedCatchmentPharmacies )
            {
                new CatchmentPharmacyBO(vo).Delete(CurrentUser);
            }
            this.RefreshData();
        }

        private void grdData_DoubleClick(object sender, EventArgs e)
        {
            // Hit-tests the cursor position, so double-clicks on headers, scrollbars or empty
            // space do not open details.
            UIElement elem = grdData.DisplayLayout.UIElement.ElementFromPoint(grdData.PointToClient(Cursor.Position));
            if ( elem == null ) return;
            if ( elem.GetAncestor(typeof(RowUIElement)) == null ) return;
            showObjectDetails();
        }

        private void grdData_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
        {
            // Keeps the Remove and Show detail enablement in step with the new selection.
            updateButtonAndToolbarState();
        }
        #endregion
    }
}
