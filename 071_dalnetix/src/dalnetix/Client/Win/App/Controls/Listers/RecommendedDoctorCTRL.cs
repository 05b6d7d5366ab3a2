/*
 * Lists, for one person, the recommendation links between that person and other persons, which are
 * stored as CatchmentPharmacyVO records, in an Infragistics grid with a toolbar and Add, Remove
 * and Add recommender buttons. The host sets PersonOrInstitution, DataOwner and CurrentUser, then
 * calls RefreshData. RefreshData leads to runSearch, which builds the column list from the current
 * column config, loads a DataSet through CatchmentPharmacyBO.SearchRecommendedPersons, labels or
 * drops rows depending on a module setting, binds the grid and reapplies the column layout.
 * Selected grid rows are rebuilt into VOs from their cells for removal and duplicate checks.
 * Adding opens a person browse dialog whose completion arrives as an event matched by a token, and
 * the grid is reloaded afterwards.
 */
using Shared = TelsaVio.Client.Win.Base.Services.AppSession;


using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Client.Win.Base.Controls;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.SearchConfig;
using welvolor.dalnetix.Core.Objects.Warehouse;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using welvolor.dalnetix.Core.Values.SearchConfig;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;
using Infragistics.Win.UltraWinToolbars;

namespace dalnetix.Client.Win.App.Controls.Listers
{
    public class RecommendedDoctorCTRL : TelsaVio.Client.Win.Base.Services.AppBaseUserControl
    {
        /// <summary>
        /// Created in InitializeToolbar, which is skipped in design mode. getColumnList and
        /// applyGridConfig read its CurrentConfig, so they need it to exist.
        /// </summary>
        private ColumnConfigToolbar _configToolbar;
        /// <summary>
        /// Set by browseDoctor before the browse dialog opens, and read by
        /// browsePerson_DialogCompletedExt to decide which side of the new link the chosen person
        /// takes.
        /// </summary>
        private bool _addingRecommender;
        private IContainer components;
        private UltraToolbarsManager tbmData;
        private MultiSortGrid grdData;
        private ImprovedPanelCTRL panelButtons;
        private UltraButton btnRemove;
        private UltraButton btnAdd;
        private ImprovedPanelCTRL AppBaseUserControl_Fill_Panel;
        private UltraToolbarsDockArea _AppBaseUserControl_Toolbars_Dock_Area_Left;
        private UltraToolbarsDockArea _AppBaseUserControl_Toolbars_Dock_Area_Right;
        private UltraToolbarsDockArea _AppBaseUserControl_Toolbars_Dock_Area_Top;
        private UltraToolbarsDockArea _AppBaseUserControl_Toolbars_Dock_Area_Bottom;
        private GridCounterCTRL gridCounterCTRL1;
        private UltraButton btnAddRecommender;
        private ValueList vlColumns = new ValueList();

        /// <summary>
        /// The designer setup must run first because InitializeComponents uses tbmData, grdData and
        /// the buttons that it creates.
        /// </summary>
        public RecommendedDoctorCTRL()
        {
            InitializeComponent();

            InitializeComponents();
        }

        /// <summary>
        /// The person or institution whose links are shown. Rows are loaded only when this is a
        /// PersonVO; for any other value runSearch binds nothing.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IValueObject PersonOrInstitution { get; set; }

        /// <summary>
        /// The user the shown links belong to. It is passed to the search, becomes the User of new
        /// links, and is compared with each selected row's user to decide whether Remove is
        /// allowed.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UserVO DataOwner { get; set; }

        /// <summary>
        /// The acting user passed to CatchmentPharmacyBO.add and Delete. It is kept separate from
        /// DataOwner, whose links are the ones listed.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UserVO CurrentUser { get; set; }

        /// <summary>
        /// Silently does nothing until both PersonOrInstitution and DataOwner are set, so a host
        /// can call it before it has set them.
        /// </summary>
        public void RefreshData()
        {
            if (PersonOrInstitution == null)
            {
                return;
            }

            if (DataOwner == null)
            {
                return;
            }

            runSearch();
        }

        /// <summary>
        /// Rebuilds a VO from each selected row other than a group-by row. When the selection is
        /// empty but a row is active, the active row alone is used, so a focused row that is not
        /// highlighted still counts. Returns an empty list when nothing applies and never null.
        /// </summary>
        public List<CatchmentPharmacyVO> SelectedCatchmentPharmacies
        {
            get
            {
                var pharmacies = new List<CatchmentPharmacyVO>();

                if (grdData.Selected != null)
                {
                    foreach (UltraGridRow grdRow in grdData.Selected.Rows)
                    {
                        if (!grdRow.IsGroupByRow)
                        {
                            CatchmentPharmacyVO p = createCatchmentPharmacyFromRow(grdRow);
                            pharmacies.Add(p);
                        }
                    }
                }

                if (grdData.ActiveRow != null && grdData.Selected != null && grdData.Selected.Rows.Count == 0)
                {
                    UltraGridRow grdRow = grdData.ActiveRow;
                    if (!grdRow.IsGroupByRow)
                    {
                        CatchmentPharmacyVO p = createCatchmentPharmacyFromRow(grdRow);
                        pharmacies.Add(p);
                    }
                }

                return pharmacies;
            }
        }

        /// <summary>
        /// Reads the link back from the bound grid cells, so the cell keys here must be among the
        /// columns that getColumnList requests. Person is taken from the control rather than from
        /// the row. DBNull dates map to open bounds: a row with no VALIDFROM_0019 and no
        /// VALIDTO_0019 gives ValidFrom = DateTime.MinValue and ValidTo = DateTime.MaxValue.
        /// </summary>
        private CatchmentPharmacyVO createCatchmentPharmacyFromRow(UltraGridRow row)
        {
            var p = new CatchmentPharmacyVO();
            p.Id = (Guid)row.Cells["ID_0019"].Value;
            p.Person = PersonOrInstitution as PersonVO;

            p.CooperativePerson = new PersonVO((Guid)row.Cells["PERSON_ID"].Value);

            p.User = new UserVO((Guid)row.Cells["ID_0090"].Value);
            p.User.UserName = (String)row.Cells["SORTNAME_0010"].Value;

            p.ValidFrom = row.Cells["VALIDFROM_0019"].Value.Equals(DBNull.Value)
                            ? DateTime.MinValue : (DateTime)row.Cells["VALIDFROM_0019"].Value;

            p.ValidTo = row.Cells["VALIDTO_0019"].Value.Equals(DBNull.Value)
                            ? DateTime.MaxValue : (DateTime)row.Cells["VALIDTO_0019"].Value;

            return p;
        }

        /// <summary>
        /// Scans the grid's current rows rather than the database. A candidate counts as present
        /// when its Person, User and CooperativePerson ids all equal those of a row rebuilt by
        /// createCatchmentPharmacyFromRow, whose Person is always PersonOrInstitution.
        /// </summary>
        private bool IsCatchmentPharmacyContained(CatchmentPharmacyVO pNewCatchmentPharmacy)
        {
            foreach (var grdRow in grdData.DisplayLayout.Rows)
            {
                if (!grdRow.IsGroupByRow)
                {
                    var pExist = createCatchmentPharmacyFromRow(grdRow);

                    if (pNewCatchmentPharmacy.Person.Id == pExist.Person.Id &&
                        pNewCatchmentPharmacy.User.Id == pExist.User.Id &&
                            pNewCatchmentPharmacy.CooperativePerson.Id == pExist.CooperativePerson.Id)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Builds id-only PersonVOs from the PERSON_ID cell of each selected row. Rows lacking that
        /// cell are skipped. Only highlighted rows count here, not an active row on its own, and
        /// the list stays empty unless the control shows a person.
        /// </summary>
        private List<PersonVO> SelectedPersons
        {
            get
            {
                var res = new List<PersonVO>();

                if (IsPersonFRM)
                {
                    if (grdData.Selected != null)
                    {
                        foreach (UltraGridRow ugr in grdData.Selected.Rows)
                        {
                            if (ugr.Cells != null && ugr.Cells.Exists("PERSON_ID"))
                            {
                                PersonVO personVO = new PersonVO((Guid)ugr.Cells["PERSON_ID"].Value);
                                if (personVO != null)
                                {
                                    res.Add(personVO);
                                }
                            }
                        }
                    }
                }

                return res;
            }
        }

        private void runSearch()
        {
            // Passing true turns the toolbar tools back on at the start of every search.
            enableToolbarItems(true);
            // The busy indicator is hidden in the finally block, so it also goes away on the early
            // return and when an exception is caught.
            GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.ShowBusy);
            try
            {
                // Built before the branch so that the user's column config decides which extension
                // columns the search returns.
                var columnList = getColumnList();

                DataSet ds = null;

                if (IsPersonFRM)
                {
                    var person = (PersonVO)PersonOrInstitution;
                    var user = DataOwner;
                    var extensionTables = columnList;
                    // The selected target group is optional; a null group is passed on as a null
                    // id.
                    var groupId = AppSession.Instance.SelectedTargetGroup == null ? (Guid?)null : AppSession.Instance.SelectedTargetGroup.Id;

                    ds = CatchmentPharmacyBO.SearchRecommendedPersons(person, user, extensionTables, groupId);

                    // Must run before ChangeColumnTypes and binding so that the added or removed
                    // rows are what the grid shows.
                    AddCalculatedColumns(ds);
                }

                // Reached when PersonOrInstitution is not a PersonVO; the grid keeps whatever it
                // was bound to before.
                if (ds == null)
                    return;

                // A false result only triggers a warning. The message says that bad profile values
                // are replaced by defaults, and the data is bound anyway.
                if (!GridConfig_new.ChangeColumnTypes(ds.Tables[0], (SearchConfigVO)null))
                {
                    AppMessageBox.Show(
                        LocalizeKey("grdWrongValues",
                                    "Profile columns contain wrong values. They will be replaced by default value (-1 or 1.1.1970 for dates)."),
                        Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                grdData.DataSource = ds;

                // Column settings are applied after binding, because the band's columns come from
                // the new DataSet.
                applyGridConfig();

                // focus first row
                if (grdData.ActiveRow == null && grdData.DisplayLayout.Rows.Count > 0)
                {
                    // The first row is both activated and selected, so SelectedCatchmentPharmacies
                    // and the Remove button see it straight away.
                    grdData.ActiveRow = grdData.DisplayLayout.Rows[0];
                    grdData.Selected.Rows.Add(grdData.ActiveRow);
                }

                if (AppSession.Instance.GetModuleSetting<DetailsCardsModuleSetting>().ShowRecommendatorOnRecommendedPersonTab)
                {
                    // Reset before scanning. It becomes true when any row has IS_ID_0010_PERSON
                    // false, which AddCalculatedColumns labels "a recommender", and it then
                    // disables btnAddRecommender. When the column is missing it stays false.
                    ThisPersonHasRecommender = false;
                    if (ds.Tables[0].Columns.Contains("IS_ID_0010_PERSON"))
                    {
                        for (int rowNumber = 0; rowNumber < ds.Tables[0].Rows.Count; rowNumber++)
                        {
                            if (!(bool)ds.Tables[0].Rows[rowNumber]["IS_ID_0010_PERSON"])
                            {
                                ThisPersonHasRecommender = true;
                                break;
                            }
                        }
                    }
                }

                // Runs after ThisPersonHasRecommender is updated, because the button state depends
                // on it.
                updateButtonAndToolbarState();
                gridCounterCTRL1.RefreshLabels();
            }
            catch (Exception exception)
            {
                AppSession.showErrorMessage(exception);
            }
            finally
            {
                GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.HideBusy);
            }
        }

        /// <summary>
        /// Precondition: the first table has a non-null boolean IS_ID_0010_PERSON column, since
        /// every row is cast from it. With the setting on, each row gets a localized direction
        /// text, and AcceptChanges keeps the rows from being marked as modified. With it off, rows
        /// where the flag is false are dropped, leaving only people this person recommended.
        /// </summary>
        private void AddCalculatedColumns(DataSet ds)
        {
            if (ds == null || ds.Tables.Count == 0)
                return;

            if (AppSession.Instance.GetModuleSetting<DetailsCardsModuleSetting>().ShowRecommendatorOnRecommendedPersonTab)
            {
                // The check avoids a duplicate-column exception if the same DataSet is processed
                // twice.
                if (!ds.Tables[0].Columns.Contains("CALC_RECOMMENDATION_DIRECTION"))
                {
                    ds.Tables[0].Columns.Add(new DataColumn("CALC_RECOMMENDATION_DIRECTION", typeof(String)));
                }

                for (Int32 i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    var row = ds.Tables[0].Rows[i];
                    row["CALC_RECOMMENDATION_DIRECTION"] = (bool)row["IS_ID_0010_PERSON"]
                        ? LocalizeKey("colValueIsRecommendee", "recommended")
                        : LocalizeKey("colValueIsRecommender", "a recommender");
                    row.AcceptChanges();
                }
            }
            else
            {
                // Rows are collected first and removed afterwards, so the index loop never walks a
                // collection that is shrinking.
                List<DataRow> linesWithNoRecommendation = new List<DataRow>();
                for (Int32 i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    var row = ds.Tables[0].Rows[i];
                    var isRecomendation = (bool)row["IS_ID_0010_PERSON"];

                    if (!isRecomendation)
                        linesWithNoRecommendation.Add(row);
                }

                linesWithNoRecommendation.ForEach(dr => ds.Tables[0].Rows.Remove(dr));
                ds.Tables[0].AcceptChanges();
            }
        }

        /// <summary>
        /// Remove needs at least one selected link, and every selected link must belong to
        /// DataOwner. Show detail needs any rows at all.
        /// </summary>
        private void updateButtonAndToolbarState()
        {
            btnRemove.Enabled = SelectedCatchmentPharmacies.Count > 0 && !IsSelectedFromOtherUser;

            if (AppSession.Instance.GetModuleSetting<DetailsCardsModuleSetting>().ShowRecommendatorOnRecommendedPersonTab)
            {
                // Only one recommender is allowed through this button: it is disabled once the
                // last search found a recommender row.
                btnAddRecommender.Enabled = !ThisPersonHasRecommender;
            }

            tbmData.Tools["tbData_ShowDetail"].SharedProps.Enabled = grdData.DisplayLayout.Rows.Count > 0;
        }

        private Boolean IsPersonFRM
        {
            get { return PersonOrInstitution is PersonVO; }
        }

        /// <summary>
        /// Starts from the fields of the current column config, then appends the id, name and
        /// validity columns that the row readers, the buttons and the detail actions need, so they
        /// are fetched even when the user's config hides them. The Contains checks prevent
        /// duplicate entries. The person-specific columns are added only when PersonOrInstitution
        /// is a PersonVO.
        /// </summary>
        private List<string> getColumnList()
        {
            var baseSearchBO = new SearchConfigBO(_configToolbar.CurrentConfig);
            List<String> columnList = baseSearchBO.getColumnList();
            if (IsPersonFRM && !columnList.Contains("PERSON_ID")) columnList.Add("PERSON_ID");
            if (IsPersonFRM && !columnList.Contains("PERSON_SORTNAME")) columnList.Add("PERSON_SORTNAME");
            if (IsPersonFRM && !columnList.Contains("WORKPLACE_ID")) columnList.Add("WORKPLACE_ID");

            if (!columnList.Contains("ID_0090")) columnList.Add("ID_0090");
            if (!columnList.Contains("SORTNAME_0010")) columnList.Add("SORTNAME_0010");
            if (!columnList.Contains("NAME_0100")) columnList.Add("NAME_0100");

            if (!columnList.Contains("CP.ID_0019")) columnList.Add("CP.ID_0019");
            if (!columnList.Contains("CP.VALIDFROM_0019")) columnList.Add("CP.VALIDFROM_0019");
            if (!columnList.Contains("CP.VALIDTO_0019")) columnList.Add("CP.VALIDTO_0019");
            if (!columnList.Contains("CP.ID_0023_RELATIONTYPE")) columnList.Add("CP.ID_0023_RELATIONTYPE");

            if (!columnList.Contains("GEOUNIT_IDNO2")) columnList.Add("GEOUNIT_IDNO2");

            return columnList;
        }

        /// <summary>
        /// Only tools on the toolbars keyed tbarData, tbarTools and tbarTemplates are touched.
        /// Toolbars with other keys keep their state.
        /// </summary>
        private void enableToolbarItems(Boolean enable)
        {
            var toolbarKeyList = new List<String> { "tbarData", "tbarTools", "tbarTemplates" };

            foreach (UltraToolbar tb in tbmData.Toolbars)
            {
                if (toolbarKeyList.Contains(tb.Key))
                {
                    foreach (var t in tb.Tools)
                    {
                        t.SharedProps.Enabled = enable;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the selection list on every read. It is evaluated only after a non-empty
        /// selection is found, and it needs DataOwner to be non-null.
        /// </summary>
        private Boolean IsSelectedFromOtherUser
        {
            get
            {
                return SelectedCatchmentPharmacies.Any(vo => vo.User.Id != DataOwner.Id);
            }
        }

        /// <summary>
        /// Holds the token, result and parameters of the person browse dialog. The token ties the
        /// completion event to this control's request.
        /// </summary>
        private readonly GuiRequestor.DialogListener _browsePersonDL = new GuiRequestor.DialogListener();

        private void InitializeComponents()
        {
            // In the designer, session services are not used, so no toolbar, listener or column
            // config is set up.
            if (IsDesignMode) return;

            localizeUserControlControls(this);

            InitializeToolbar();

            _browsePersonDL.EventExtHandler = browsePerson_DialogCompletedExt;

            // The Add recommender button exists only when the module setting shows recommenders on
            // this tab. That matches the direction column and the recommender filtering in
            // AddCalculatedColumns.
            btnAddRecommender.Visible = AppSession.Instance.GetModuleSetting<DetailsCardsModuleSetting>().ShowRecommendatorOnRecommendedPersonTab;
            btnAddRecommender.Text = LocalizationHelper.Instance.getResString(this, "btnAddRecommender", btnAddRecommender.Text);
        }

        private void InitializeToolbar()
        {
            tbmData.ImageListSmall = SharedResources.ImageListFRM.Instance.CommonImageListSmall;

            var mainToolbar = tbmData.Toolbars["tbarData"];
            mainToolbar.Settings.ToolDisplayStyle = ToolDisplayStyle.ImageAndText;

            addMenuItem(tbmData, mainToolbar, "tbData_ShowDetail", "Show detail...",
                        SharedResources.ImageListFRM.Instance.ilstGetIndexFromName("User.png"));

            // Export is offered only to users with the print right. Other users never get the
            // tbData_Export tool, so that ToolClick case cannot occur for them.
            if (AppSession.Instance.IsUserInRole(SectionType.ObjectHandling, ActionType.Print))
            {
                addMenuItem(tbmData, mainToolbar, "tbData_Export", "Export",
                            SharedResources.ImageListFRM.Instance.ilstGetIndexFromName("Export.png"));
            }

            addMenuItem(tbmData, mainToolbar, "tbData_Refresh", "Refresh",
                        SharedResources.ImageListFRM.Instance.ilstGetIndexFromName("Refresh.png"));

            // Created after the data tools are added, with grdData and the counter attached, so
            // that config changes can drive the grid. Its SelectedConfigChanged event leads to a
            // new search.
            _configToolbar = new ColumnConfigToolbar(tbmData, SearchConfigVO.ConfigKey.RecommendedDoctors, true, true, grdData, gridCounterCTRL1, null);
            _configToolbar.SelectedConfigChanged += ConfigToolbarOnSelectedConfigChanged;

            // Runs after all tools have been added to tbmData.
            loadToolbarPositions(tbmData);
        }

        private void ConfigToolbarOnSelectedConfigChanged(object sender, SelectedConfigChangedEventArgs selectedConfigChangedEventArgs)
        {
            // Config changes that do not ask for a search are ignored here and leave the grid
            // untouched.
            if (!selectedConfigChangedEventArgs.RunSearch)
                return;

            applyGridConfig();
            runSearch();
        }

        /// <summary>
        /// Builds the extra fields that are not part of the user's config and hands them to
        /// GridConfig_new.applyConfig. With the setting on, the direction column takes position 0
        /// and the configured fields are shifted right, for example indices 0, 1, 2 become 1, 2, 3,
        /// so order is 3 and the user name column goes to 4. With it off, order is 2 and the user
        /// name goes to 3. With no visible fields, the user name ends up at 1.
        /// </summary>
        private void applyGridConfig()
        {
            if (_configToolbar.CurrentConfig == null)
                return;

            var band = grdData.DisplayLayout.Bands[0];

            List<SearchConfigFieldVO> newConfig = new List<SearchConfigFieldVO>();
            int order = 0;
            SearchConfigFieldVO fld;
            if (AppSession.Instance.GetModuleSetting<DetailsCardsModuleSetting>().ShowRecommendatorOnRecommendedPersonTab)
            {
                fld = new SearchConfigFieldVO();
                fld.Key = "CALC_RECOMMENDATION_DIRECTION";
                fld.Caption = LocalizeKey("colCALC_RECOMMENDATION_DIRECTION", "Person in the row is");
                fld.Hidden = false;
                fld.ColumnPositionIndex = 0;
                fld.Width = 0;

                newConfig.Add(fld);

                foreach (SearchConfigFieldVO vo in new SearchConfigBO(_configToolbar.CurrentConfig).getVisibleFields())
                {
                    // This increments the index on the field objects returned by getVisibleFields;
                    // it is set back once the config is applied.
                    vo.ColumnPositionIndex++;
                    if (vo.ColumnPositionIndex > order)
                        order = vo.ColumnPositionIndex;
                }
            }
            else
            {
                foreach (SearchConfigFieldVO vo in new SearchConfigBO(_configToolbar.CurrentConfig).getVisibleFields())
                {
                    if (vo.ColumnPositionIndex > order)
                        order = vo.ColumnPositionIndex;
                }
            }
            
            fld = new SearchConfigFieldVO();
            fld.Key = "SORTNAME_0010";
            fld.Caption = LocalizeKey("colUserName", "User name");
            fld.Hidden = false;
            fld.ColumnPositionIndex = order + 1;
            fld.Width = 0;

            newConfig.Add(fld);

            GridConfig_new.applyConfig(band, _configToolbar.CurrentConfig, newConfig);

            // The first extra field is the direction column only when the setting is on, so this
            // undoes the earlier increment on exactly the same fields.
            if (newConfig[0].Key == "CALC_RECOMMENDATION_DIRECTION")
                foreach (SearchConfigFieldVO vo in new SearchConfigBO(_configToolbar.CurrentConfig).getVisibleFields())
                    vo.ColumnPositionIndex--;

            // Summaries and header styling are applied after applyConfig has set the column order
            // and visibility, because hidden columns are skipped there.
            ApplyColumnsConfig(grdData, _configToolbar.CurrentConfig, false, false, true);
        }

        /// <summary>
        /// Styles each visible column of band 0 by the kind of config field behind it. Calculated
        /// fields get a data type, a summary, a green header and their equation as a tooltip. TM
        /// fields get a sum summary. Dynamic fields get a summary, an editor and a yellow header.
        /// Every other column gets a dark gray header. Summaries are cleared first, so calling it
        /// repeatedly does not stack them. All columns start as read-only.
        /// </summary>
        public static void ApplyColumnsConfig(UltraGrid grd, SearchConfigVO cfg, bool isReport, bool isGroupByDistrict, bool showSummaries)
        {
            var band = grd.DisplayLayout.Bands[0];

            //sum
            band.Summaries.Clear();

            foreach (UltraGridColumn column in band.Columns)
            {
                if (column.Hidden)
                    continue;

                // Read-only is the default. Only the dynamic-field branch below can turn editing
                // back on.
                column.CellActivation = Activation.NoEdit;

                var cfgBO = new SearchConfigBO(cfg);
                var fld = cfgBO.getFieldByKey(column.Key);

                // Columns without a config field get no tooltip, and the rest of the loop still
                // runs for them with fld null.
                column.Header.ToolTipText = fld == null ? null : fld.Description;

                if (fld is SearchConfigCalcFieldVO)
                {
                    var csFld = (SearchConfigCalcFieldVO)fld;

                    switch (csFld.Type)
                    {
                        case FieldType.String:
                            column.DataType = typeof(String);

                            if (showSummaries)
                            {
                                // In the interpolated string the doubled braces produce a literal
                                // {0:##,##0}, which the summary fills with the count of non-null
                                // values.
                                var summary = band.Summaries.Add(column.Key, SummaryType.Custom, new NonNullCountSummary(), column, SummaryPosition.UseSummaryPositionColumn, null);
                                summary.DisplayFormat = $"{SharedStringsHelper.Text("grdSummaryCount", "Count")}={{0:##,##0}}";
                            }

                            break;

                        case FieldType.DateTime:
                            column.DataType = typeof(DateTime);

                            if (showSummaries)
                            {
                                var summary = band.Summaries.Add(column.Key, SummaryType.Custom, new NonNullCountSummary(), column, SummaryPosition.UseSummaryPositionColumn, null);
                                summary.DisplayFormat = $"{SharedStringsHelper.Text("grdSummaryCount", "Count")}={{0:##,##0}}";
                            }

                            break;
                        case FieldType.Money:
                            column.DataType = typeof(Decimal);

                            if (showSummaries)
                            {
                                var summary = band.Summaries.Add(column.Key, SummaryType.Custom, new DoubleSummary(), column, SummaryPosition.UseSummaryPositionColumn, null);
                                summary.DisplayFormat = $"{SharedStringsHelper.Text("grdSummarySum", "Sum")}={{0:###,###,##0.00}}";
                            }

                            column.Format = "###,###,##0.00";

                            break;
                        case FieldType.Double:
                            column.DataType = typeof(Double);

                            if (showSummaries)
                            {
                                var summary = band.Summaries.Add(column.Key, SummaryType.Custom, new DoubleSummary(), column, SummaryPosition.UseSummaryPositionColumn, null);
                                summary.DisplayFormat = $"{SharedStringsHelper.Text("grdSummarySum", "Sum")}={{0:###,###,##0.00}}";
                            }

                            column.Format = "###,###,##0.00";

                            break;
                        default:
                            if (showSummaries)
                            {
                                var summary = band.Summaries.Add(column.Key, SummaryType.Custom, new DoubleSummary(), column, SummaryPosition.UseSummaryPositionColumn, null);
                                summary.DisplayFormat = $"{SharedStringsHelper.Text("grdSummarySum", "Sum")}={{0:###,###,##0}}";
                            }

                            column.Format = "###,###,###";

                            break;
                    }

                    column.Header.Appearance.BackColor2 = Color.LightGreen;
                    column.Header.Appearance.BackColor = Color.Green;
                    column.Header.Appearance.BackGradientStyle = GradientStyle.BackwardDiagonal;

                    try
                    {
                        // The equation is appended on a new line after the description. Any
                        // failure clears the whole tooltip instead of leaving it half built.
                        column.Header.ToolTipText += "\n" + cfgBO.ReplaceColumnNumbers(csFld.Equation, true);
                    }
                    catch (Exception e)
                    {
                        AppSession.showErrorMessage(e);
                        column.Header.ToolTipText = "";
                    }

                    // Calculated fields skip the dynamic-field styling and keep the green header.
                    continue;
                }
                else if (fld is SearchConfigTMFieldVO)
                {
                    // TranData
                    if (showSummaries)
                    {
                        var summary = band.Summaries.Add(column.Key, SummaryType.Custom, new DoubleSummary(), column, SummaryPosition.UseSummaryPositionColumn, null);
                        summary.DisplayFormat = $"{SharedStringsHelper.Text("grdSummarySum", "Sum")}={{0:###,###,##0}}";
                    }

                    column.Format = "###,###,###";
                }

                // dynamicke pole
                if (fld != null && fld.DynFldItem != null)
                {
                    if (fld.DynFldItem.ValueType == DynFldItemVO.DynFldValueType.WholeNumber)
                    {
                        if (showSummaries)
                        {
                            var summary = band.Summaries.Add(column.Key, SummaryType.Custom, new DoubleSummary(), column, SummaryPosition.UseSummaryPositionColumn, null);
                            summary.DisplayFormat = $"{SharedStringsHelper.Text("grdSummarySum", "Sum")}={{0:###,###,##0}}";
                        }
                    }
                    else if (fld.DynFldItem.ValueType == DynFldItemVO.DynFldValueType.DecimalNumber)
                    {
                        if (showSummaries)
                        {
                            var summary = band.Summaries.Add(column.Key, SummaryType.Custom, new DoubleSummary(), column, SummaryPosition.UseSummaryPositionColumn, null);
                            summary.DisplayFormat = $"{SharedStringsHelper.Text("grdSummarySum", "Sum")}={{0:###,###,##0.00}}";
                        }
                    }

                    else
                    {
                        if (isReport)
                        {

                            if (showSummaries)
                            {
                                var summary = band.Summaries.Add(column.Key, SummaryType.Custom, new DoubleSummary(), column, SummaryPosition.UseSummaryPositionColumn, null);
                                summary.DisplayFormat = $"{SharedStringsHelper.Text("grdSummaryCount", "Count")}={{0:####0}}";
                            }
                        }
                        else
                        {
                            if (showSummaries)
                            {
                                var summary = band.Summaries.Add(column.Key, SummaryType.Custom, new NonNullCountSummary(), column, SummaryPosition.UseSummaryPositionColumn, null);
                                summary.DisplayFormat = $"{SharedStringsHelper.Text("grdSummaryCount", "Count")}={{0:####0}}";
                            }
                        }
                        // Values other than numbers are counted rather than summed. The yellow
                        // back color marks that summary in the footer.
                        band.Columns[column.Key].Format = "###,###,###";
                        if (band.Summaries.Exists(column.Key))
                            band.Summaries[column.Key].Appearance.BackColor = Color.Yellow;
                    }

                    // For grdData, the designer sets AllowUpdate to False, so this control's grid
                    // keeps every column read-only.
                    if (fld != null && grd.DisplayLayout.Override.AllowUpdate == DefaultableBoolean.True && fld.AllowEdit && !isGroupByDistrict)
                    {
                        column.CellActivation = Activation.AllowEdit;
                        column.Header.Appearance.FontData.Bold = DefaultableBoolean.True;
                    }

                    if (fld != null)
                        switch (fld.DynFldItem.ValueType)
                        {
                            case DynFldItemVO.DynFldValueType.DropDown:
                                if (isReport) break;

                                // An existing list with the same key is removed first, so repeated
                                // calls do not fail on a duplicate key and the items are rebuilt
                                // from the current values.
                                if (grd.DisplayLayout.ValueLists.Exists(fld.Key))
                                    grd.DisplayLayout.ValueLists.Remove(fld.Key);

                                var vl = grd.DisplayLayout.ValueLists.Add(fld.Key);
                                foreach (var itemVal in fld.DynFldItem.getListValues())
                                {
                                    vl.ValueListItems.Add(itemVal, itemVal);
                                }
                                band.Columns[fld.Key].ValueList = grd.DisplayLayout.ValueLists[fld.Key];
                                band.Columns[fld.Key].Style = ColumnStyle.DropDownValidate;
                                break;
                            case DynFldItemVO.DynFldValueType.MultiValue:
                                {
                                    if (isReport) break;

                                    // Values are joined with the pipe character in the cell.
                                    MultiSelectTextEditor cte = new MultiSelectTextEditor(grd, "|");
                                    cte.DataSource = fld.DynFldItem.getListValues();
                                    cte.RefreshData();
                                    band.Columns[fld.Key].EditorControl = cte;
                                    break;
                                }
                            case DynFldItemVO.DynFldValueType.WholeNumber:
                                band.Columns[fld.Key].Style = ColumnStyle.Integer;
                                band.Columns[fld.Key].Format = "###,###,##0.#";
                                break;
                            case DynFldItemVO.DynFldValueType.DecimalNumber:
                                band.Columns[fld.Key].Style = ColumnStyle.Double;
                                band.Columns[fld.Key].Format = "###,###,##0.00";
                                break;
                            case DynFldItemVO.DynFldValueType.Date:

                                if (!isReport)
                                {
                                    // The number format is cleared so the date style controls how
                                    // the value is shown.
                                    band.Columns[fld.Key].Format = null;
                                    band.Columns[fld.Key].Style = ColumnStyle.Date;
                                }

                                break;
                        }

                    column.Header.Appearance.BackColor = Color.Yellow;
                    column.Header.Appearance.BackColor2 = Color.LightYellow;
                    column.Header.Appearance.BackGradientStyle = GradientStyle.BackwardDiagonal;
                    column.Header.Appearance.ForeColor = Color.Black;
                }
                else
                {
                    column.Header.Appearance.BackGradientStyle = GradientStyle.BackwardDiagonal;
                    column.Header.Appearance.BackColor = Color.FromArgb(64, 64, 64);
                    column.Header.Appearance.BackColor2 = Color.LightGray;
                    column.Header.Appearance.ForeColor = Color.Black;
                }
            }

            // Rows are sorted by ROWTYPE when that column exists, which keeps rows of the same
            // type together.
            if (band.Columns.Exists("ROWTYPE"))
                band.SortedColumns.Add("ROWTYPE", true);

            band.SummaryFooterCaption = "";
        }

        /// <summary>
        /// Keys beginning with tbColumnConfig are ignored here. Any other key without a case here
        /// gets a not-implemented message.
        /// </summary>
        private void tbmData_ToolClick(object sender, ToolClickEventArgs e)
        {
            if (e.Tool.Key.StartsWith("tbColumnConfig"))
            {
                return;
            }

            switch (e.Tool.Key)
            {
                case "tbData_ShowDetail":
                    showObjectDetails();
                    break;
                case "tbData_ShowDynFields":
                    showObjectDynFields();
                    break;
                case "tbData_Refresh":
                    RefreshData();
                    break;
                case "tbData_Export":
                    ExportToExcel(grdData);
                    break;
                default:
                    AppMessageBox.Show(e.Tool.Key + " - not implemented yet!");
                    break;
            }
        }

        /// <summary>
        /// Opens the dynamic-fields form for the first selected person only, after loading the full
        /// person through PersonBO.
        /// </summary>
        private void showObjectDynFields()
        {
            if (IsPersonFRM && SelectedPersons.Count > 0)
            {
                var person = new PersonBO(SelectedPersons[0]);
                person.ensureLoaded();

                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.DynamicFieldsFRM, person);
            }
        }

        /// <summary>
        /// Acts only on highlighted rows, using the first one, and loads the full person before
        /// opening the detail form.
        /// </summary>
        private void showObjectDetails()
        {
            if (IsPersonFRM && SelectedPersons != null && SelectedPersons.Count > 0)
            {
                var person = new PersonBO(SelectedPersons[0]);
                person.ensureLoaded();

                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PersonDetailFRM, person);
            }
        }

        /// <summary>
        /// Records the add mode, subscribes the completion handler under a new token and opens the
        /// person browse dialog. The returned flag reads the listener's DialogResult, which
        /// browsePerson_DialogCompletedExt fills in. Both callers ignore it and refresh either way.
        /// </summary>
        private Boolean browseDoctor(Boolean addingRecommender)
        {
            _addingRecommender = addingRecommender;

            try
            {
                _browsePersonDL.NewToken();
                GuiRequestor.Instance.OnDialogCompletedExtMessageHandler += _browsePersonDL.EventExtHandler;

                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PersonDataBrowse, 
                    true, _browsePersonDL.Token, "person", GuiRequestor.DialogCompletedNotifyType.DialogCompletedExt);

                var dialogResult = _browsePersonDL.DialogResult;

                return (dialogResult.Equals(DialogResult.OK));
            }
            catch (Exception exc)
            {
                AppSession.showErrorMessage(exc);

                return false;
            }
        }

        void browsePerson_DialogCompletedExt(object sender, GuiRequestor.DialogCompletedEventArgs e)
        {
            try
            {
                // Completion events for other dialogs carry other tokens and are ignored here, and
                // this handler stays subscribed for them.
                if (!e.Token.Equals(_browsePersonDL.Token))
                    return;

                _browsePersonDL.Parameters = e.Parameters;
                _browsePersonDL.DialogResult = e.DialogResult;

                if (e.DialogResult.Equals(DialogResult.OK))
                {
                    // The chosen persons arrive as PersonBO items in the first parameter.
                    ArrayList persons = (ArrayList)e.Parameters[0];

                    if (!_addingRecommender)
                    {
                        // In the normal add mode, every chosen person becomes a CooperativePerson
                        // of the shown person. Duplicates already in the grid and links from a
                        // person to themself are skipped, so selecting five people where two are
                        // already listed adds three.
                        foreach (PersonBO personBO in persons)
                        {
                            CatchmentPharmacyVO newCP = new CatchmentPharmacyVO();
                            newCP.Person = PersonOrInstitution as PersonVO;
                            newCP.User = DataOwner;
                            newCP.CooperativePerson = personBO.Values;
                            newCP.ValidFrom = DateTime.Now;
                            newCP.Type = TypeBO<CatchmentTypeVO>.FindByKey(CatchmentTypeVO.RecommendedPersonTypeKey);

                            if (!IsCatchmentPharmacyContained(newCP) &&
                                newCP.Person.Id != newCP.CooperativePerson.Id)
                            {
                                CatchmentPharmacyBO.add(newCP, CurrentUser);
                            }
                        }
                    }
                    else
                    {
                        // In recommender mode, only the first chosen person is used and the roles
                        // are reversed: that person becomes Person and the shown person becomes
                        // CooperativePerson.
                        if (persons.Count > 0 && persons[0] != null)
                        {
                            CatchmentPharmacyVO newCP = new CatchmentPharmacyVO();
                            newCP.Person = (persons[0] as PersonBO).Values;
                            newCP.User = DataOwner;
                            newCP.CooperativePerson = PersonOrInstitution as PersonVO;
                            newCP.ValidFrom = DateTime.Now;
                            newCP.Type = TypeBO<CatchmentTypeVO>.FindByKey(CatchmentTypeVO.RecommendedPersonTypeKey);

                            if (!IsCatchmentPharmacyContained(newCP) &&
                                newCP.Person.Id != newCP.CooperativePerson.Id)
                            {
                                CatchmentPharmacyBO.add(newCP, CurrentUser);
                            }
                        }
                    }

                    // The grid is reloaded so the new links and ThisPersonHasRecommender reflect
                    // the database.
                    RefreshData();
                }

                // Unsubscribes only after an event with the matching token has been handled, so
                // each browse registers and removes the handler once.
                GuiRequestor.Instance.OnDialogCompletedExtMessageHandler -= _browsePersonDL.EventExtHandler;
            }

            catch (Exception exception)
            {
                Shared.showErrorMessage(exception);
            }
        }

        /// <summary>
        /// Persists toolbar layout changes made by the user, and the layout is restored by
        /// loadToolbarPositions at startup.
        /// </summary>
        private void tbmData_ToolbarModified(object sender, ToolbarModifiedEventArgs e)
        {
            saveToolbarPositions(tbmData, e);
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // The browse dialog opens only when the control shows a person. The grid is reloaded
            // in every case.
            if (IsPersonFRM)
            {
                browseDoctor(false);
            }
            RefreshData();
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            // Deletes each selected link as CurrentUser. The Remove button is enabled only when
            // every selected link belongs to DataOwner.
            foreach (var cp in SelectedCatchmentPharmacies)
            {
                new CatchmentPharmacyBO(cp).Delete(CurrentUser);
            }

            RefreshData();
        }

        private void grdData_DoubleClick(object sender, EventArgs e)
        {

            // Hit-tests the cursor position so that only double-clicks inside a row open details.
            // Headers, scroll bars and empty space below the rows are ignored.
            UIElement element = grdData.DisplayLayout.UIElement.ElementFromPoint(grdData.PointToClient(Cursor.Position));
            if (element == null) return;

            if (element.GetAncestor(typeof(RowUIElement)) == null) return;

            showObjectDetails();

        }

        private void grdData_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
        {
            updateButtonAndToolbarState();
        }

        /// <summary>
        /// Opens the same browse dialog in recommender mode. The button is disabled by
        /// updateButtonAndToolbarState once a recommender row exists.
        /// </summary>
        private void btnAddRecommender_Click(object sender, EventArgs e)
        {
            if (IsPersonFRM)
            {
                browseDoctor(true);
            }
            RefreshData();
        }

        /// <summary>
        /// Recomputed by runSearch only while the recommender setting is on. Otherwise it keeps its
        /// last value, which starts as false.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ThisPersonHasRecommender { get; set; }

        /// <summary>
        /// Disposes the components container that the designer code creates, which holds tbmData
        /// and the panels.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated layout: the grid fills the panel with a counter docked on top and the
        /// buttons docked on the right. Adding, deleting and updating rows in the grid are turned
        /// off, and clicking a cell selects the whole row. The selection, double-click, button and
        /// toolbar handlers used above are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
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
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("tbarData");
            this.grdData = new welvolor.dalnetix.Client.Win.App.Controls.MultiSortGrid();
            this.panelButtons = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.btnAddRecommender = new Infragistics.Win.Misc.UltraButton();
            this.btnRemove = new Infragistics.Win.Misc.UltraButton();
            this.btnAdd = new Infragistics.Win.Misc.UltraButton();
            this.AppBaseUserControl_Fill_Panel = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.gridCounterCTRL1 = new welvolor.dalnetix.Client.Win.App.Controls.GridCounterCTRL();
            this._AppBaseUserControl_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.tbmData = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._AppBaseUserControl_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._AppBaseUserControl_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            ((System.ComponentModel.ISupportInitialize)(this.grdData)).BeginInit();
            this.panelButtons.SuspendLayout();
            this.AppBaseUserControl_Fill_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbmData)).BeginInit();
            this.SuspendLayout();
            // 
            // grdData
            // 
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.grdData.DisplayLayout.Appearance = appearance1;
            this.grdData.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.grdData.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance2.BorderColor = System.Drawing.SystemColors.Window;
            this.grdData.DisplayLayout.GroupByBox.Appearance = appearance2;
            appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            this.grdData.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
            this.grdData.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Inset;
            appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance4.BackColor2 = System.Drawing.SystemColors.Control;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
            this.grdData.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
            this.grdData.DisplayLayout.MaxColScrollRegions = 1;
            this.grdData.DisplayLayout.MaxRowScrollRegions = 1;
            appearance5.BackColor = System.Drawing.SystemColors.Window;
            appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.grdData.DisplayLayout.Override.ActiveCellAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.Highlight;
            appearance6.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.grdData.DisplayLayout.Override.ActiveRowAppearance = appearance6;
            this.grdData.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.grdData.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.grdData.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.grdData.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.grdData.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance7.BackColor = System.Drawing.SystemColors.Window;
            this.grdData.DisplayLayout.Override.CardAreaAppearance = appearance7;
            appearance8.BorderColor = System.Drawing.Color.Silver;
            appearance8.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.grdData.DisplayLayout.Override.CellAppearance = appearance8;
            this.grdData.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.grdData.DisplayLayout.Override.CellPadding = 0;
            appearance9.BackColor = System.Drawing.SystemColors.Control;
            appearance9.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance9.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance9.BorderColor = System.Drawing.SystemColors.Window;
            this.grdData.DisplayLayout.Override.GroupByRowAppearance = appearance9;
            appearance10.TextHAlignAsString = "Left";
            this.grdData.DisplayLayout.Override.HeaderAppearance = appearance10;
            this.grdData.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.grdData.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance11.BackColor = System.Drawing.SystemColors.Window;
            appearance11.BorderColor = System.Drawing.Color.Silver;
            this.grdData.DisplayLayout.Override.RowAppearance = appearance11;
            this.grdData.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            appearance12.BackColor = System.Drawing.SystemColors.ControlLight;
            this.grdData.DisplayLayout.Override.TemplateAddRowAppearance = appearance12;
            this.grdData.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.grdData.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.grdData.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grdData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdData.HeaderTooltipMessage = null;
            this.grdData.Location = new System.Drawing.Point(0, 28);
            this.grdData.Name = "grdData";
            this.grdData.Size = new System.Drawing.Size(505, 213);
            this.grdData.TabIndex = 0;
            this.grdData.Text = "multiSortGrid1";
            this.grdData.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.grdData_AfterSelectChange);
            this.grdData.DoubleClick += new System.EventHandler(this.grdData_DoubleClick);
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.btnAddRecommender);
            this.panelButtons.Controls.Add(this.btnRemove);
            this.panelButtons.Controls.Add(this.btnAdd);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelButtons.Location = new System.Drawing.Point(505, 28);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(129, 213);
            this.panelButtons.TabIndex = 2;
            // 
            // btnAddRecommender
            // 
            this.btnAddRecommender.Location = new System.Drawing.Point(27, 133);
            this.btnAddRecommender.Name = "btnAddRecommender";
            this.btnAddRecommender.Size = new System.Drawing.Size(75, 49);
            this.btnAddRecommender.TabIndex = 2;
            this.btnAddRecommender.Text = "Add recommender";
            this.btnAddRecommender.Click += new System.EventHandler(this.btnAddRecommender_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Location = new System.Drawing.Point(28, 53);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(75, 23);
            this.btnRemove.TabIndex = 1;
            this.btnRemove.Text = "Remove";
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(28, 21);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(75, 23);
            this.btnAdd.TabIndex = 0;
            this.btnAdd.Text = "Add";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // AppBaseUserControl_Fill_Panel
            // 
            this.AppBaseUserControl_Fill_Panel.Controls.Add(this.grdData);
            this.AppBaseUserControl_Fill_Panel.Controls.Add(this.panelButtons);
            this.AppBaseUserControl_Fill_Panel.Controls.Add(this.gridCounterCTRL1);
            this.AppBaseUserControl_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
            this.AppBaseUserControl_Fill_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.AppBaseUserControl_Fill_Panel.Location = new System.Drawing.Point(0, 23);
            this.AppBaseUserControl_Fill_Panel.Name = "AppBaseUserControl_Fill_Panel";
            this.AppBaseUserControl_Fill_Panel.Size = new System.Drawing.Size(634, 241);
            this.AppBaseUserControl_Fill_Panel.TabIndex = 0;
            // 
            // gridCounterCTRL1
            // 
            this.gridCounterCTRL1.AsociatedGrid = this.grdData;
            this.gridCounterCTRL1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.gridCounterCTRL1.Dock = System.Windows.Forms.DockStyle.Top;
            this.gridCounterCTRL1.IGStyleSetName = "";
            this.gridCounterCTRL1.Location = new System.Drawing.Point(0, 0);
            this.gridCounterCTRL1.Name = "gridCounterCTRL1";
            this.gridCounterCTRL1.Size = new System.Drawing.Size(634, 28);
            this.gridCounterCTRL1.TabIndex = 0;
            // 
            // _AppBaseUserControl_Toolbars_Dock_Area_Left
            // 
            this._AppBaseUserControl_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._AppBaseUserControl_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._AppBaseUserControl_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._AppBaseUserControl_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._AppBaseUserControl_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 23);
            this._AppBaseUserControl_Toolbars_Dock_Area_Left.Name = "_AppBaseUserControl_Toolbars_Dock_Area_Left";
            this._AppBaseUserControl_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 241);
            this._AppBaseUserControl_Toolbars_Dock_Area_Left.ToolbarsManager = this.tbmData;
            // 
            // tbmData
            // 
            this.tbmData.DesignerFlags = 1;
            this.tbmData.DockWithinContainer = this;
            this.tbmData.ImageSizeSmall = new System.Drawing.Size(24, 24);
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            ultraToolbar1.Text = "tbarData";
            this.tbmData.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1});
            this.tbmData.ToolbarSettings.CaptionPlacement = Infragistics.Win.TextPlacement.ToRightOfImage;
            this.tbmData.ToolbarModified += new Infragistics.Win.UltraWinToolbars.ToolbarModifiedEventHandler(this.tbmData_ToolbarModified);
            this.tbmData.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.tbmData_ToolClick);
            // 
            // _AppBaseUserControl_Toolbars_Dock_Area_Right
            // 
            this._AppBaseUserControl_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._AppBaseUserControl_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._AppBaseUserControl_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._AppBaseUserControl_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._AppBaseUserControl_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(634, 23);
            this._AppBaseUserControl_Toolbars_Dock_Area_Right.Name = "_AppBaseUserControl_Toolbars_Dock_Area_Right";
            this._AppBaseUserControl_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 241);
            this._AppBaseUserControl_Toolbars_Dock_Area_Right.ToolbarsManager = this.tbmData;
            // 
            // _AppBaseUserControl_Toolbars_Dock_Area_Top
            // 
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.Name = "_AppBaseUserControl_Toolbars_Dock_Area_Top";
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(634, 23);
            this._AppBaseUserControl_Toolbars_Dock_Area_Top.ToolbarsManager = this.tbmData;
            // 
            // _AppBaseUserControl_Toolbars_Dock_Area_Bottom
            // 
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 264);
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.Name = "_AppBaseUserControl_Toolbars_Dock_Area_Bottom";
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(634, 0);
            this._AppBaseUserControl_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.tbmData;
            // 
            // RecommendedDoctorCTRL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.AppBaseUserControl_Fill_Panel);
            this.Controls.Add(this._AppBaseUserControl_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._AppBaseUserControl_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._AppBaseUserControl_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this._AppBaseUserControl_Toolbars_Dock_Area_Top);
            this.Name = "RecommendedDoctorCTRL";
            this.Size = new System.Drawing.Size(634, 264);
            ((System.ComponentModel.ISupportInitialize)(this.grdData)).EndInit();
            this.panelButtons.ResumeLayout(false);
            this.AppBaseUserControl_Fill_Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tbmData)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
