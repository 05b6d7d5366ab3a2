/*
 * A user control that shows the search results for one selected search configuration in a single
 * grid, lets the user edit profile cells, and stores those edits. RefreshData starts Search, which
 * hands TMSearch, SetSearchedValues and FinalizeLoad to LoadDataAsync. TMSearch rebuilds the
 * private DataSet `_ds` and runs the search. SetSearchedValues moves the result into `_ds` as
 * "Data", binds it and calls ApplyConfig to lay out columns. SelectedConfig, Users and ValueObject
 * must be set before a search. Each edit is logged to the "Modified" table by
 * grdData_AfterCellUpdate, and Save writes those entries back one by one. The public static
 * helpers for column layout, calculated columns, cycle plan columns and grouping take the grid and
 * configuration as arguments.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using Welvolor.Helper.Utils;
using Dalnetix.CyclePlan.Contract;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Client.Win.Base.Controls;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Client.Win.Base.Services;
using AppBaseUserControl = TelsaVio.Client.Win.Base.Services.AppBaseUserControl;
using welvolor.dalnetix.Core.Objects.SearchConfig;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.SearchConfig;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using WinClient.Core;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;

namespace welvolor.dalnetix.Client.Win.App.Controls
{
    public partial class TMDetailCTRL : AppBaseUserControl
    {
        /// <summary>
        /// Holds three tables: "Modified" (one row per edit event), "Config" (the selected config
        /// id) and "Data" (the grid's bound result). CreateDataSet replaces the whole set on every
        /// search, so any edit not yet saved is dropped by a refresh.
        /// </summary>
        private DataSet _ds;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IValueObject ValueObject { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SearchConfigOrgUnitVO SelectedConfig { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<UserVO> Users { get; set; }

        /// <summary>
        /// True only when the grid is bound to a DataTable with at least one row. Any other kind of
        /// data source counts as no data.
        /// </summary>
        public bool DataFound
        {
            get
            {
                if (grdData == null || grdData.DataSource == null)
                    return false;
                return (grdData.DataSource is DataTable) && ((DataTable) grdData.DataSource).Rows.Count > 0;
            }
        }

        /// <summary>
        /// Takes the first selected cell, or else the active cell, and reads a field id from its
        /// column key after the first three characters. A fixed column such as "TG_OWNER" leaves
        /// "OWNER", which is not a Guid, so the catch returns Guid.Empty. Keys shorter than three
        /// characters end the same way.
        /// </summary>
        public Guid SelectedCellDynamicField
        {
            get
            {
                if (grdData == null || grdData.DataSource == null)
                    return Guid.Empty;

                UltraGridCell gridCell = null;

                if (grdData.Selected.Cells.Count > 0)
                {
                    gridCell = grdData.Selected.Cells[0];
                }
                else if (grdData.ActiveCell != null)
                {
                    gridCell = grdData.ActiveCell;
                }

                if (gridCell == null || !gridCell.IsDataCell)
                    return Guid.Empty;

                try
                {
                    // Save relies on the same convention: it strips three characters from the
                    // logged column name to get the field id it stores.
                    return new Guid(gridCell.Column.Key.ToString().Substring(3));
                }
                catch
                {
                    return Guid.Empty;
                }
            }
        }

        /// <summary>
        /// Maps to the grid-wide AllowUpdate override. ApplyColumnsConfig and
        /// ApplyConfigForCyclePlan read that same override to decide which columns become editable,
        /// so set this before ApplyConfig runs for it to take effect on the columns.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AllowProfileEdit
        {
            get { return grdData.DisplayLayout.Override.AllowUpdate == DefaultableBoolean.True; }
            set { grdData.DisplayLayout.Override.AllowUpdate = value ? DefaultableBoolean.True : DefaultableBoolean.False; }
        }

        [SpringObject("CyclePlanService")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ICyclePlanService CyclePlanService { get; set; }

        public TMDetailCTRL()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Swaps headers to print captions under a busy indicator, shows a landscape preview, then
        /// calls ApplyConfig to rebuild the screen layout. The preview still opens when
        /// ApplyPrintConfig throws, because it runs after the finally block.
        /// </summary>
        public void PrintPreview()
        {
            try
            {
                GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.ShowBusy);
                Cursor = Cursors.WaitCursor;
                ApplyPrintConfig();
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
                GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.HideBusy);
            }

            PrintDocument printDocument = new PrintDocument();
            printDocument.DefaultPageSettings.Landscape = true;
            grdData.PrintPreview(null, printDocument);
            // ApplyPrintConfig overwrote header captions with print names. Rerunning the full
            // configuration puts the screen layout back.
            ApplyConfig();
        }

        public void ExportToExcel()
        {
            ExportToExcel(grdData);
        }

        /// <summary>
        /// For each logged edit, finds the Data row whose Id matches the logged RowId and reads the
        /// current value of the logged column. The value is saved as a string under the field id
        /// taken from the column name. Dates are sent as year-month-day text; a cleared cell holds
        /// DBNull, whose string form is empty. A cell edited twice is logged twice and saved twice
        /// with the same current value. After the loop, the log is emptied and the session's
        /// dynamic profiles are refreshed.
        /// </summary>
        public void Save()
        {
            if (IsGridModified())
            {
                foreach (DataRow r in _ds.Tables["Modified"].Rows)
                {
                    // get the new value
                    DataRow[] foundConfigRows = _ds.Tables["Data"].Select("Id='" + r["RowId"] + "'");
                    // Indexes the first match without checking. A logged row id missing from Data
                    // throws here and leaves the Modified log unsaved and uncleared.
                    object val = foundConfigRows[0][r["ColName"].ToString()];

                    string strVal = val.ToString();
                    if (val is DateTime)
                    {
                        strVal = ((DateTime)val).ToString("yyyy-MM-dd");
                    }
                    DynFldGroupBO.saveSingleValue((Guid) r["RowId"], new Guid(r["ColName"].ToString().Substring(3)),
                        strVal,
                        AppSession.Instance.CurrentUser.Values, AppSession.Instance.IsImpersonating);
                }
                _ds.Tables["Modified"].Clear();

                AppSession.Instance.RefreshDynamicProfiles();
            }
        }

        public void RefreshData()
        {
            Search();
        }

        /// <summary>
        /// Empties the selected profile cell. The change is recorded like a typed one and stored
        /// by Save. Nothing happens while profiles may not be edited or no profile cell is selected.
        /// </summary>
        public bool ClearSelectedValue()
        {
            if (!AllowProfileEdit || SelectedCellDynamicField == Guid.Empty)
                return false;
            // Picks the cell in the same order as SelectedCellDynamicField, so it is the cell
            // whose field id was just checked.
            UltraGridCell cell = grdData.Selected.Cells.Count > 0 ? grdData.Selected.Cells[0] : grdData.ActiveCell;
            cell.Value = DBNull.Value;
            // Calls the edit handler directly so the cleared cell is highlighted, logged to
            // Modified and committed exactly as a typed change would be.
            grdData_AfterCellUpdate(grdData, new CellEventArgs(cell));
            return true;
        }

        /// <summary>
        /// Switches the grid between its card view and the row view.
        /// </summary>
        public void ToggleCardView()
        {
            // Returns when the layout has no band to switch.
            if (grdData.DisplayLayout.Bands.Count == 0)
                return;
            UltraGridBand band = grdData.DisplayLayout.Bands[0];
            band.CardView = !band.CardView;
        }

        /// <summary>
        /// True only when `_ds` exists and its Modified table has rows. Any exception while
        /// checking is reported as "not modified".
        /// </summary>
        public bool IsGridModified()
        {
            try
            {
                if (_ds != null && _ds.Tables.Contains("Modified"))
                    return _ds.Tables["Modified"].Rows.Count > 0;
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Shows a loading text on the grid while the load runs. Errors raised while starting the
        /// load are shown to the user. The cursor and busy indicator are reset either way.
        /// </summary>
        private void Search()
        {
            try
            {
                grdData.Text = SharedStringsHelper.Text("loading", "Loading...");
                this.LoadDataAsync(TMSearch,
                    SetSearchedValues,
                    FinalizeLoad);
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
                GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.HideBusy);
            }
        }

        /// <summary>
        /// Removes the loading text that Search placed on the grid.
        /// </summary>
        private void FinalizeLoad()
        {
            grdData.Text = string.Empty;
        }

        /// <summary>
        /// Takes the first result table and removes it from the temporary set before adding it to
        /// `_ds`, since a DataTable can belong to only one DataSet. It is renamed "Data" because
        /// Save looks the table up by that name. Any earlier Data table is replaced.
        /// </summary>
        private void SetSearchedValues(DataSet tmpDs)
        {
            DataTable oData = tmpDs.Tables[0];
            tmpDs.Tables.Remove(oData);
            oData.TableName = "Data";
            if (_ds.Tables.Contains("Data"))
                _ds.Tables.Remove("Data");
            _ds.Tables.Add(oData);

            // When ChangeColumnTypes reports bad values in profile columns, the user is warned but
            // the table is still bound.
            bool correctData = GridConfig_new.ChangeColumnTypes(oData, SelectedConfig.Config);
            if (!correctData)
                AppMessageBox.Show(
                    LocalizeKey("grdWrongValues",
                        "Profile columns contain wrong values. They will be replaced by default value (-1 or 1.1.1970 for dates)."),
                    Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            grdData.DataSource = oData;
            ApplyConfig();
        }

        /// <summary>
        /// Recreates `_ds`, which empties the Modified log, and records the selected config id in
        /// the Config table. ShowAllExpenses and NoEmptyRows are forced to false on the shared
        /// config object itself. They stay false for anyone else who holds the same config. The
        /// search result is returned for SetSearchedValues to bind.
        /// </summary>
        private DataSet TMSearch()
        {
            // DataSet
            CreateDataSet();
            DataRow configRow = _ds.Tables["Config"].NewRow();
            configRow["Id"] = SelectedConfig.Id;
            _ds.Tables["Config"].Rows.Add(configRow);

            SelectedConfig.Config.ShowAllExpenses = false;
            SelectedConfig.Config.NoEmptyRows = false;
            SearchConfigBO configBo =
                new SearchConfigBO(SelectedConfig.Config);


            DataSet tmpDs = configBo.TMSearch(Users, ValueObject, false, false);

            return tmpDs;
        }

        /// <summary>
        /// Adds calculated columns first so the general and per-column configuration also reach
        /// them. If a district field was swapped into the config's field list, passing the old and
        /// new field puts the list back after the layout is applied.
        /// </summary>
        private void ApplyConfig(SearchConfigFieldVO oldDistrictFld = null, SearchConfigFieldVO newDistrictFld = null)
        {
            AddCalculatedColumns(grdData, SelectedConfig.Config);

            GridConfig_new.applyConfig(grdData.DisplayLayout.Bands[0], SelectedConfig.Config);

            ApplyColumnsConfig(grdData, SelectedConfig.Config, false);

            if (oldDistrictFld != null) SelectedConfig.Config.Fields.Add(oldDistrictFld);
            if (newDistrictFld != null) SelectedConfig.Config.Fields.Remove(newDistrictFld);

            // TM owner column
            ColumnsCollection cols = grdData.DisplayLayout.Bands[0].Columns;
            // TG_OWNER, FREQUENCY and LASTVISIT are each shown read-only and moved to visible
            // position 0. The one handled last therefore ends up leftmost.
            if (cols.Exists("TG_OWNER"))
            {
                cols["TG_OWNER"].Hidden = false;
                cols["TG_OWNER"].Header.Caption = LocalizeKey("txtRepresentative", "Representative");
                cols["TG_OWNER"].CellActivation = Activation.NoEdit;
                cols["TG_OWNER"].Header.VisiblePosition = 0;
            }

            if (cols.Exists("FREQUENCY"))
            {
                cols["FREQUENCY"].Hidden = false;
                cols["FREQUENCY"].Header.Caption = LocalizeKey("colFREQUENCY", "Visit freq");
                cols["FREQUENCY"].Header.VisiblePosition = 0;
                cols["FREQUENCY"].CellActivation = Activation.NoEdit;
            }

            if (cols.Exists("LASTVISIT"))
            {
                cols["LASTVISIT"].Hidden = false;
                cols["LASTVISIT"].Header.Caption = LocalizeKey("colLASTVISIT", "Last visited");
                cols["LASTVISIT"].CellActivation = Activation.NoEdit;
                cols["LASTVISIT"].Header.VisiblePosition = 0;
                cols["LASTVISIT"].Style = ColumnStyle.DateTime;
                cols["LASTVISIT"].Format = "d";
            }

            // Unlike the three columns above, SINCE_LAST_VISIT is not unhidden here, so its
            // visibility stays whatever the configuration gave it.
            if (cols.Exists("SINCE_LAST_VISIT"))
            {
                cols["SINCE_LAST_VISIT"].Header.Caption = LocalizeKey("colSINCE_LAST_VISIT", "Since last visit");
                cols["SINCE_LAST_VISIT"].CellActivation = Activation.NoEdit;
                cols["SINCE_LAST_VISIT"].Style = ColumnStyle.Integer;
            }
        }

        /// <summary>
        /// Modified records row id and column key pairs with no de-duplication. Config holds just
        /// the selected configuration id.
        /// </summary>
        private void CreateDataSet()
        {
            _ds = new DataSet();

            DataTable dt = new DataTable("Modified");
            dt.Columns.Add("RowId", typeof (Guid));
            dt.Columns.Add("ColName", typeof (string));
            _ds.Tables.Add(dt);

            dt = new DataTable("Config");
            dt.Columns.Add("Id", typeof (Guid));
            _ds.Tables.Add(dt);
        }


        #region Grid events

        /// <summary>
        /// While false, grdData_AfterCellUpdate returns at once and neither logs nor highlights
        /// edits.
        /// </summary>
        private bool _monitorChangesOnGrid = true;

        /// <summary>
        /// Data cells are treated as profile edits: each change is highlighted and logged to
        /// Modified. Every edit then re-evaluates which dependent profile cells in that row may be
        /// edited.
        /// </summary>
        private void grdData_AfterCellUpdate(object sender, CellEventArgs e)
        {
            if (!_monitorChangesOnGrid)
                return;

            if (e.Cell.IsDataCell)
            {
                // The wheat colour marks the cell as unsaved. It stays until the grid is rebuilt.
                e.Cell.Appearance.BackColor = Color.Wheat;
                DataRow row = _ds.Tables["Modified"].NewRow();
                // The grid row must carry an "Id" column; Save matches this value against the Id
                // column of Data.
                row["RowId"] = e.Cell.Row.Cells["Id"].Value;
                row["ColName"] = e.Cell.Column.Key;
                _ds.Tables["Modified"].Rows.Add(row);
                // Commits the grid edit to the bound DataTable, so Save reads the new value from
                // Data.
                grdData.UpdateData();
            }

            //for EDITABILITY BASED ON
            var fldsThatMayDependOnOthers = SelectedConfig.Config.Fields.Where(x =>
                x.DynFldItem != null
                && !string.IsNullOrEmpty(x.EditabilityBasedOn));

            // For each profile field with an editability rule, the rule expression is resolved to
            // a column key, and its square brackets are stripped. For example, a rule resolving to
            // "[X]" reads column X of the edited row. A value of "1" unlocks the dependent cell
            // and colours it purple. Any other value, including null or DBNull, locks it and
            // restores the row colour. Only the edited row is re-evaluated.
            foreach (var configField in fldsThatMayDependOnOthers)
            {
                object val = e.Cell.Row.Cells[
                        new SearchConfigBO(SelectedConfig.Config).ReplaceColumnNumbers(configField.EditabilityBasedOn, false).Replace("[", "").Replace("]", "")]
                    .Value;

                if (val != null && val.ToString() == "1") //edit allowed
                {
                    e.Cell.Row.Cells[configField.Key].Activation = Activation.AllowEdit;
                    e.Cell.Row.Cells[configField.Key].Appearance.BackColor = Color.FromArgb(224, 178, 235);
                }
                else //edit not allowed
                {
                    e.Cell.Row.Cells[configField.Key].Activation = Activation.NoEdit;
                    e.Cell.Row.Cells[configField.Key].Appearance.BackColor =
                        e.Cell.Row.Appearance.BackColor;
                }
            }
        }

        #endregion

        #region Print

        /// <summary>
        /// Replaces the header caption of each visible column that has a config field with that
        /// field's print name. Hidden columns and columns without a field keep their captions. Card
        /// printing is then limited to the root band.
        /// </summary>
        private void ApplyPrintConfig()
        {
            SearchConfigBO cfg = new SearchConfigBO(SelectedConfig.Config);
            foreach (UltraGridColumn col in grdData.DisplayLayout.Bands[0].Columns)
            {
                if (col.Hidden)
                    continue;
                SearchConfigFieldVO fld = cfg.getFieldByKey(col.Key);
                if (fld != null)
                {
                    col.Header.Caption = fld.PrintName;
                }
            }

            ApplyCardPrintView();
        }

        private void ApplyCardPrintView()
        {
            grdData.DisplayLayout.AllowCardPrinting = AllowCardPrinting.RootOnly;
        }

        #endregion

        #region static methods

        /// <summary>
        /// Uses the first preferred org unit type that is a TM config type. PERSON and INSTITUTION
        /// are taken only when the matching config list is non-empty, and DISTRICT maps to
        /// TERRITORIES unconditionally. Otherwise the list with more configs wins and a tie goes to
        /// Institution. For example, two person and two institution configs give Institution, as do
        /// zero and zero.
        /// </summary>
        public static SearchConfigVO.ConfigKey GetTypeFromParametrization()
        {
            TypeVO tmCfgTypeId = AppSession.Instance.OrgUnitPreferredTypes.FirstOrDefault(x => x is TMConfigTypeVO);
            if (tmCfgTypeId != null)
            {
                if (tmCfgTypeId.TypeKey == "PERSON" &&
                    AppSession.Instance.TMGridConfigsPerson.Count > 0)
                {
                    return SearchConfigVO.ConfigKey.Person;
                }
                else if (tmCfgTypeId.TypeKey == "INSTITUTION" &&
                         AppSession.Instance.TMGridConfigsInstitution.Count > 0)
                {
                    return SearchConfigVO.ConfigKey.Institution;
                }
                else if (tmCfgTypeId.TypeKey == "DISTRICT")
                {
                    return SearchConfigVO.ConfigKey.TERRITORIES;
                }
            }

            if (AppSession.Instance.TMGridConfigsPerson.Count > AppSession.Instance.TMGridConfigsInstitution.Count)
            {
                return SearchConfigVO.ConfigKey.Person;
            }
            else
            {
                return SearchConfigVO.ConfigKey.Institution;
            }
        }

        /// <summary>
        /// Clears all summaries, then makes every visible column read-only and styles its header
        /// from its config field. The field lookup result is used without a null check, so each
        /// visible column must have a config field. Calculated fields get a data type, a green
        /// header and their equation in the tooltip. Profile fields are unlocked only when the grid
        /// allows updates, the field is editable or has an editability rule, and grouping by
        /// district is off.
        /// </summary>
        public static void ApplyColumnsConfig(UltraGrid grd, SearchConfigVO cfg, bool isReport, bool isGroupByDistrict = false, bool showSummaries = true)
        {
            UltraGridBand band = grd.DisplayLayout.Bands[0];
            band.Summaries.Clear();
            foreach (UltraGridColumn col in band.Columns)
            {
                if (col.Hidden)
                    continue;
                col.CellActivation = Activation.NoEdit;

                SearchConfigBO cfgBo = new SearchConfigBO(cfg);
                SearchConfigFieldVO fld = cfgBo.getFieldByKey(col.Key);
                col.Header.ToolTipText = fld.Description;
                col.Header.Appearance.BackGradientStyle = GradientStyle.VerticalWithMirrorLeftToRight;
                col.Header.Appearance.BackColor = Color.FromArgb(64, 64, 64);
                col.Header.Appearance.BackColor2 = Color.LightGray;
                col.Header.Appearance.ForeColor = Color.White;

                if (fld is SearchConfigCalcFieldVO)
                {
                    SearchConfigCalcFieldVO _fld = (SearchConfigCalcFieldVO) fld;
                    switch (_fld.Type)
                    {
                        case FieldType.String:
                            col.DataType = typeof (string);
                            break;
                        case FieldType.DateTime:
                            col.DataType = typeof (DateTime);
                            break;
                        case FieldType.Money:
                            col.DataType = typeof (decimal);
                            break;
                        case FieldType.Double:
                            col.DataType = typeof (double);
                            break;
                        case FieldType.Integer:
                            col.DataType = typeof (int);
                            break;
                    }
                    col.Header.Appearance.BackColor2 = Color.LightGreen;
                    col.Header.Appearance.BackColor = Color.Green;
                    col.Header.Appearance.BackGradientStyle = GradientStyle.VerticalWithMirrorLeftToRight;
                    try
                    {
                        // Appends the equation text with column numbers replaced. If that
                        // replacement fails, the error is shown and the tooltip is blanked rather
                        // than left half built.
                        col.Header.ToolTipText = col.Header.ToolTipText + "\n" + cfgBo.ReplaceColumnNumbers(_fld.Equation, true);
                    }
                    catch (Exception ex)
                    {
                        AppSession.showErrorMessage(ex);
                        col.Header.ToolTipText = "";
                    }
                }
                else if (fld.DynFldItem != null)
                {
                    if (band.Summaries.Exists(col.Key))
                    {
                        band.Summaries[col.Key].Appearance.BackColor = Color.Yellow;
                    }
                    if (grd.DisplayLayout.Override.AllowUpdate == DefaultableBoolean.True)
                    {
                        if (fld.AllowEdit || !String.IsNullOrEmpty(fld.EditabilityBasedOn))
                        {
                            if (!isGroupByDistrict)
                            {
                                col.CellActivation = Activation.AllowEdit;
                                col.Header.Appearance.FontData.Bold = DefaultableBoolean.True;
                            }
                        }
                    }
                    PrepareProfileColumn(fld.DynFldItem, grd, isReport, band, fld);
                    col.Header.Appearance.BackColor = Color.Yellow;
                    col.Header.Appearance.BackColor2 = Color.LightYellow;
                    col.Header.Appearance.BackGradientStyle = GradientStyle.VerticalWithMirrorLeftToRight;
                    col.Header.Appearance.ForeColor = Color.Black;
                }

                // Decimal and Double columns get a sum with two decimals, and Int32 columns get a
                // whole-number sum; both then skip the count summary. Columns of any other type
                // also skip it through the default branch. Only String and DateTime columns break
                // out of the switch, so only those reach the count of non-null cells, and only
                // when they are calculated or profile fields.
                if (showSummaries)
                {
                    switch (col.DataType.Name)
                    {
                        case "String":
                        { break; }
                        case "DateTime":
                        { break; }
                        case "Decimal":
                        case "Double":
                        {
                            band.Summaries.Add(col.Key, SummaryType.Custom, new DoubleSummary(), col,
                                   SummaryPosition.UseSummaryPositionColumn, null).DisplayFormat =
                                SharedStringsHelper.Text("grdSummarySum", "Sum") + "={0:###,###,##0.00}";
                            col.Format = "###,###,##0.00";
                            continue;
                        }
                        case "Int32":
                        {
                            band.Summaries.Add(col.Key, SummaryType.Custom, new DoubleSummary(), col,
                                   SummaryPosition.UseSummaryPositionColumn, null).DisplayFormat =
                                SharedStringsHelper.Text("grdSummarySum", "Sum") + "={0:###,###,##0}";
                            col.Format = "###,###,###";
                            continue;
                        }
                        default:
                            continue;
                    }

                    if (fld is SearchConfigCalcFieldVO || fld.DynFldItem != null)
                    {
                        band.Summaries.Add(col.Key, SummaryType.Custom, new NonNullCountSummary(), col,
                               SummaryPosition.UseSummaryPositionColumn, null).DisplayFormat =
                            SharedStringsHelper.Text("grdSummaryCount", "Count") + "={0:##,##0}";
                    }
                }
            }

            // A ROWTYPE column, when present, is added as a descending sort column.
            if (band.Columns.Exists("ROWTYPE"))
            {
                band.SortedColumns.Add("ROWTYPE", true);
            }

            band.SummaryFooterCaption = "";

            grd.UseOsThemes = DefaultableBoolean.False;
            grd.StyleSetName = "";
        }


        /// <summary>
        /// applies config on calculated cycle plan columns 
        /// </summary>
        public static void ApplyConfigForCyclePlan(MultiSortGrid grdData, SearchConfigVO cfg, bool isReport, bool isGroupByDistrict, bool _showSummaries, ToolBase tbCyclePlan_ApproveCyclePlan)
        {
            // Collects the cycle plan columns named by the config. ToDictionary throws when two of
            // them share a key. Visible matching columns get read-only cells, the config caption
            // and a pink header. CPI_CHANGEDATE is shown with date and time.
            UltraGridBand band = grdData.DisplayLayout.Bands[0];
            SearchConfigBO cfgBo = new SearchConfigBO(cfg);
            Dictionary<string, SearchConfigFieldVO> cpFieldsDict = cfgBo.getCyclePlanColumnList().ToDictionary(f => f.Key, f => f);

            foreach (KeyValuePair<string, SearchConfigFieldVO> item in cpFieldsDict)
            {
                if (band.Columns.Exists(item.Key))
                {
                    UltraGridColumn col = band.Columns[item.Key];
                    if (col == null || col.Hidden)
                        continue;
                    SearchConfigFieldVO fld = item.Value;
                    col.CellActivation = Activation.NoEdit;
                    col.Header.ToolTipText = fld.Description;
                    col.Header.Caption = fld.Caption;
                    col.Header.Appearance.BackGradientStyle = GradientStyle.VerticalWithMirrorLeftToRight;
                    col.Header.Appearance.BackColor = Color.Pink;
                    col.Header.Appearance.BackColor2 = Color.LightGray;
                    col.Header.Appearance.ForeColor = Color.White;
                    if (fld.Key == "CPI_CHANGEDATE")
                    {
                        col.Style = ColumnStyle.DateTime;
                        col.Format = "g";
                    }

                }
            }

            // The remaining steps need a data row, at least one cycle plan column, and no district
            // grouping. Each missing condition ends the method with only the styling above
            // applied.
            if (grdData.Rows.Count == 0) //no data found
                return;

            if (cpFieldsDict.Count == 0) //none of cycle plan columns come from config
                return;



            if (isGroupByDistrict)
                return;

            // The first row alone decides the plan's state for the whole grid. A DBNull in
            // CPI_PLAN_OPEN counts as approved. The approve button is enabled only while the plan
            // is open.
            UltraGridRow row = grdData.Rows[0];
            bool cyclePlanNotApproved = row.Cells["CPI_PLAN_OPEN"].Value != DBNull.Value
                                        && (bool) row.Cells["CPI_PLAN_OPEN"].Value;

            if (tbCyclePlan_ApproveCyclePlan != null)
            {
                tbCyclePlan_ApproveCyclePlan.SharedProps.Enabled = cyclePlanNotApproved;
            }


            if (!cyclePlanNotApproved) //cycle plan approved -> do not allow update
                return;

            // A missing rating id becomes Guid.Empty. The status keys are split on '|', and an
            // empty value yields a single empty key.
            Guid profRatingOptionsId = row.Cells["CPI_RATING_ID"].Value == DBNull.Value ? Guid.Empty : new Guid(row.Cells["CPI_RATING_ID"].Value.ToString());
            string[] cpItemStatusKeys = (row.Cells["CPI_ITEM_STATUS_KEYS"].Value == DBNull.Value ? "" : row.Cells["CPI_ITEM_STATUS_KEYS"].Value.ToString()).Split('|');

            bool canApproveCyclePlan = AppSession.Instance.IsUserInRole(SectionType.CyclePlan, ActionType.Approve);
            // Only users with the cycle plan approve role get the four editable proposal columns.
            // For anyone else, the filter yields nothing and all columns stay read-only.
            foreach (SearchConfigFieldVO i in cpFieldsDict.Values.Where(i => (
                (i.Key == "CPI_PROPOSED_RATING"
                 || i.Key == "CPI_PROPOSED_FREQ"
                 || i.Key == "CPI_NOTE"
                 || i.Key == "CPI_ITEM_STATUS_NAME") && canApproveCyclePlan)))
            {
                UltraGridColumn col = band.Columns[i.Key];
                if (col != null)
                {
                    col.Header.Appearance.BackColor = Color.Red;
                    if (i.Key == "CPI_PROPOSED_RATING")
                    {
                        // The proposed rating column takes its choices from the rating's dynamic
                        // field item, which is loaded before the column is prepared.
                        DynFldItemVO p = new DynFldItemVO(profRatingOptionsId);
                        new DynFldItemBO(p).ensureLoaded();

                        PrepareProfileColumn(p, grdData, isReport, band, i);
                    }

                    // Rebuilds the status drop-down from the first row's keys. Each key is shown
                    // through the localised text "status" plus the key, falling back to the key
                    // itself.
                    if (i.Key == "CPI_ITEM_STATUS_NAME" && !isReport)
                    {
                        if (grdData.DisplayLayout.ValueLists.Exists(i.Key))
                        {
                            grdData.DisplayLayout.ValueLists.Remove(i.Key);
                        }
                        ValueList vl = grdData.DisplayLayout.ValueLists.Add(i.Key);

                        foreach (string v in cpItemStatusKeys)
                        {
                            vl.ValueListItems.Add(v, SharedStringsHelper.Text("status" + v, v));
                        }

                        col.ValueList = grdData.DisplayLayout.ValueLists[i.Key];
                        col.Style = ColumnStyle.DropDownList;
                    }

                    if (i.Key == "CPI_PROPOSED_FREQ")
                    {
                        // The proposed frequency uses a spin editor with whole numbers up to 99.
                        band.Columns[i.Key].Style = ColumnStyle.IntegerWithSpin;
                        band.Columns[i.Key].Format = "##0";
                        band.Columns[i.Key].MaxValue = 99;
                    }

                    // The earlier returns already guarantee no district grouping and an open plan.
                    // The grid's AllowUpdate setting therefore decides whether these columns
                    // become editable.
                    if (grdData.DisplayLayout.Override.AllowUpdate == DefaultableBoolean.True && !isGroupByDistrict && cyclePlanNotApproved)
                    {
                        col.CellActivation = Activation.AllowEdit;
                        col.Header.Appearance.FontData.Bold = DefaultableBoolean.True;
                    }
                }
            }
        }

        /// <summary>
        /// Sets editor and format by profile value type. Drop-down columns rebuild the value list
        /// keyed by the field key; the old list is removed first so the key can be added again.
        /// Multi-value columns use a '|'-separated multi-select editor. Whole and decimal numbers
        /// get number styles and formats even in reports. Drop-down, multi-value and date handling
        /// is skipped in reports.
        /// </summary>
        public static void PrepareProfileColumn(DynFldItemVO profile, UltraGrid grd, bool isReport, UltraGridBand band, SearchConfigFieldVO fld)
        {
            switch (profile.ValueType)
            {
                case DynFldItemVO.DynFldValueType.DropDown:
                {
                    if (!isReport)
                    {
                        if (grd.DisplayLayout.ValueLists.Exists(fld.Key))
                        {
                            grd.DisplayLayout.ValueLists.Remove(fld.Key);
                        }
                        ValueList vl = grd.DisplayLayout.ValueLists.Add(fld.Key);
                        foreach (string v in profile.getListValues())
                        {
                            vl.ValueListItems.Add(v, v);
                        }

                        band.Columns[fld.Key].ValueList = grd.DisplayLayout.ValueLists[fld.Key];
                        band.Columns[fld.Key].Style = ColumnStyle.DropDownList;
                    }
                }
                    break;
                case DynFldItemVO.DynFldValueType.MultiValue:
                {
                    if (!isReport)
                    {
                        MultiSelectTextEditor mte = new MultiSelectTextEditor(grd, "|");
                        mte.DataSource = profile.getListValues();
                        mte.RefreshData();
                        band.Columns[fld.Key].EditorControl = mte;
                        // On the multi-select editor, the first key press disables the editor's
                        // text box.
                        band.Columns[fld.Key].Editor.KeyPress += new KeyPressEventHandler(EditorWithText_KeyPress);
                    }
                    break;
                }
                case DynFldItemVO.DynFldValueType.WholeNumber:
                {
                    band.Columns[fld.Key].Style = ColumnStyle.Integer;
                    // This format keeps a single optional decimal digit even though the column
                    // style is integer.
                    band.Columns[fld.Key].Format = "###,###,##0.#";
                    break;
                }
                case DynFldItemVO.DynFldValueType.DecimalNumber:
                {
                    band.Columns[fld.Key].Style = ColumnStyle.Double;
                    band.Columns[fld.Key].Format = "###,###,##0.00";
                    break;
                }
                case DynFldItemVO.DynFldValueType.Date:
                {
                    if (!isReport)
                    {
                        band.Columns[fld.Key].Format = null;
                        band.Columns[fld.Key].Style = ColumnStyle.Date;
                    }
                    break;
                }
            }
        }

        private static void EditorWithText_KeyPress(object sender, KeyPressEventArgs e)
        {
            EditorWithText ed = sender as EditorWithText;
            if (ed != null)
                ed.TextBox.Enabled = false;
        }

        #endregion

        #region calculated columns

        /// <summary>
        /// Removes every unbound column first, so rerunning ApplyConfig does not add the calculated
        /// columns twice. Each calculated field becomes a column whose type comes from the field.
        /// Integer and unknown types fall back to int. Money, Double and integer columns get a
        /// formula value converter. The formula is the equation with column numbers replaced. A
        /// failing column is reported with its equation, and the remaining columns are still added.
        /// </summary>
        public static void AddCalculatedColumns(UltraGrid grd, SearchConfigVO config)
        {
            grd.DisplayLayout.Bands[0].Columns.ClearUnbound();
            foreach (SearchConfigCalcFieldVO fld in
                config.Fields.FindAll(delegate(SearchConfigFieldVO f)
                {
                    return f is SearchConfigCalcFieldVO;
                }))
            {
                try
                {
                    UltraGridColumn newCol = grd.DisplayLayout.Bands[0].Columns.Add(fld.Key);
                    switch (fld.Type)
                    {
                        case FieldType.String:
                            newCol.DataType = typeof (string);
                            break;
                        case FieldType.DateTime:
                            newCol.DataType = typeof (DateTime);
                            break;
                        case FieldType.Money:
                            newCol.DataType = typeof (decimal);
                            newCol.Format = "###,###,##0.00";
                            newCol.FormulaValueConverter = new CustomFormulaValueConverter();
                            break;
                        case FieldType.Double:
                            newCol.DataType = typeof (double);
                            newCol.Format = "###,###,##0.00";
                            newCol.FormulaValueConverter = new CustomFormulaValueConverter();
                            break;
                        case FieldType.Integer:
                        default:
                            newCol.DataType = typeof (int);
                            newCol.Format = "###,###,###";
                            newCol.FormulaValueConverter = new CustomFormulaValueConverter();
                            break;
                    }

                    newCol.Formula = new SearchConfigBO(config).ReplaceColumnNumbers(fld.Equation, false);
                }
                catch (Exception ex)
                {
                    AppSession.showErrorMessage(new Exception(ex.Message + " ERROR in calculated column: " + fld.Equation, ex));
                }
            }

            Infragistics.Win.UltraWinCalcManager.UltraCalcManager calcManager;
            // A grid without a calc manager gets a new asynchronous one, with an interval of 10
            // and a duration of 50, created on the parent control's container. An existing one is
            // reused.
            if (grd.CalcManager == null)
            {
                calcManager = new Infragistics.Win.UltraWinCalcManager.UltraCalcManager(grd.Parent.Container);
                calcManager.CalcFrequency = Infragistics.Win.UltraWinCalcManager.CalcFrequency.Asynchronous;
                calcManager.AsynchronousCalcInterval = 10;
                calcManager.AsynchronousCalcDuration = 50;
            }
            else
            {
                calcManager = grd.CalcManager as Infragistics.Win.UltraWinCalcManager.UltraCalcManager;
            }
            grd.CalcManager = calcManager;
        }

        #endregion

        #region grouping

        /// <summary>
        /// Builds a string-typed table holding the group-by columns plus the configured calculated,
        /// TM, profile and FREQUENCY columns; all other columns are dropped. Rows are sorted by the
        /// group fields and runs of equal keys are folded into one output row. For example,
        /// grouping by TG_OWNER over rows A, A and B with FREQUENCY 2, 3 and 4 gives A "5" and B
        /// "4".
        /// </summary>
        public static DataTable GroupDataTable(DataTable dt, SearchConfigBO cfgBO, List<string> groupByFields)
        {
            List<AggregationField> aggregFields = new List<AggregationField>();
            DataTable groupedData = new DataTable();

            foreach (DataColumn sourceCol in dt.Columns)
            {
                if (groupByFields.Contains(sourceCol.ColumnName))
                {
                    groupedData.Columns.Add(new DataColumn(sourceCol.ColumnName, typeof (string)));
                    continue;
                }

                SearchConfigFieldVO fldCfg = cfgBO.getFieldByKey(sourceCol.ColumnName);
                if (fldCfg != null &&
                    (fldCfg is SearchConfigCalcFieldVO ||
                    fldCfg is SearchConfigTMFieldVO ||
                    fldCfg.DynFldItem != null ||
                    sourceCol.ColumnName == "FREQUENCY"))
                {
                    groupedData.Columns.Add(new DataColumn(sourceCol.ColumnName, typeof (string)));
                    aggregFields.Add(new AggregationField(sourceCol.ColumnName));
                }
            }

            // The sort expression is the group field names joined by commas. With no group fields
            // every row after the first compares equal, so the whole table folds into a single
            // row.
            DataRow[] sourceRows = dt.Select("", string.Join(",", groupByFields.ToArray()));
            DataRow lastSrcRow = null;
            for (int rowIdx = 0; rowIdx < sourceRows.Length; rowIdx++)
            {
                DataRow srcRow = sourceRows[rowIdx];
                // A row whose key matches the previous row adds to the running totals. A new key
                // first emits the finished group built from the previous row, then resets the
                // totals.
                if (AreRowsEqual(srcRow, lastSrcRow, groupByFields))
                {
                    //count
                    AddAggregs(aggregFields, srcRow);
                    lastSrcRow = srcRow;
                    continue;
                }
                if (lastSrcRow != null)
                {
                    DataRow destRow = groupedData.NewRow();
                    FillResultRow(destRow, lastSrcRow, aggregFields, groupByFields);
                    groupedData.Rows.Add(destRow);
                }
                foreach (AggregationField f in aggregFields)
                    f.Value = 0;


                AddAggregs(aggregFields, srcRow);
                lastSrcRow = srcRow;
            }

            // Emits the last group, which the loop never flushes. An empty source table returns
            // only the column layout.
            if (lastSrcRow != null)
            {
                DataRow destRow = groupedData.NewRow();
                FillResultRow(destRow, lastSrcRow, aggregFields, groupByFields);
                groupedData.Rows.Add(destRow);
            }
            return groupedData;
        }

        /// <summary>
        /// Returns false when exactly one row is null. Otherwise every field is compared with
        /// Equals, so two DBNull values count as equal and typed values compare by value.
        /// </summary>
        private static bool AreRowsEqual(DataRow row1, DataRow row2, IEnumerable<string> fieldNames)
        {
            if (row1 == null || row2 == null)
            {
                if (row1 != row2)
                    return false;
            }
            return fieldNames.All(field => row1[field] == null ? false : row1[field].Equals(row2[field]));
        }

        /// <summary>
        /// Group values are copied from the group's last source row. A total of zero leaves its
        /// cell DBNull. Other totals are formatted with "n0" and rounded to whole numbers, so 2.6
        /// shows as "3".
        /// </summary>
        private static void FillResultRow(DataRow targetRow, DataRow lastSourceRow, IEnumerable<AggregationField> aggregFields, IEnumerable<string> groupByFields)
        {
            foreach (string grp in groupByFields)
                targetRow[grp] = lastSourceRow[grp];

            foreach (var aggr in aggregFields.Where(f => f.Value != 0))
            {
                targetRow[aggr.Name] = string.Format("{0:n0}", aggr.Value);
            }
        }

        /// <summary>
        /// Non-empty strings add 1, making text columns a count of filled cells. Int, long, double
        /// and decimal values add their amount. Null, DBNull and other types such as DateTime or
        /// bool add nothing.
        /// </summary>
        private static void AddAggregs(IEnumerable<AggregationField> aggregFields, DataRow sourceRow)
        {
            foreach (AggregationField aggreg in aggregFields)
            {
                object val = sourceRow[aggreg.Name];

                if (val != null && val != DBNull.Value)
                {

                    if (val is string)
                    {
                        if (((string) val).Length > 0)
                            aggreg.Value += 1;
                    }
                    else if (val is int || val is long || val is double)
                    {
                        aggreg.Value += Convert.ToDecimal(val);
                    }
                    else if (val is decimal)
                        aggreg.Value += (decimal)val;
                }
            }
        }

        /// <summary>
        /// The running total for one aggregated column. GroupDataTable resets it to zero at the
        /// start of each group.
        /// </summary>
        private class AggregationField
        {
            public readonly string Name;
            public decimal Value;

            public AggregationField(string name)
            {
                Name = name;
            }
        }

        #endregion
    }
}
