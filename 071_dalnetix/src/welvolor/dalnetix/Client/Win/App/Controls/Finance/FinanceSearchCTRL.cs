/*
 * Lets the user search the records linked to a supplier value object within a signed or paid date
 * range and show them in a read-only grid. A double-click opens the selected contract or expense
 * entry. The constructor builds the toolbar and localizes the grid. InitializeFinance stores the
 * supplier, binds an empty schema once and hides checkboxes the user has no rights for.
 * cmdRunSearch_Click builds a ContractSearchVO, picks the PersonBO search from ControlType and
 * then runs the matching grid configuration. The two checkboxes set the date control's Type, both
 * on Load and whenever either checkbox changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects.Finance.ExpenseDiary;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.Contract;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using welvolor.Common.Utils;
using dalnetix.Client.Win.SharedResources;

namespace welvolor.dalnetix.Client.Win.App.Controls.Finance
{
    public partial class FinanceSearchCTRL : AppBaseUserControl
    {
        /// <summary>
        /// Chooses both the search and the grid setup in cmdRunSearch_Click. PersonInstitution uses
        /// searchFinance followed by applyGridConfig; any other value uses
        /// searchOnlyPersonalFinance followed by applyConfigForUserDetail.
        /// </summary>
        public enum FinanceSearchCTRLType
        {
            PersonInstitution,
            User,
        }

        private IValueObject _supplierVo;
        /// <summary>
        /// Starts as PersonInstitution, because an enum field defaults to its zero value, which is
        /// the first member.
        /// </summary>
        FinanceSearchCTRLType _ControlType;

        private List<SortColumn> _sortColumns = new List<SortColumn>();

        /// <summary>
        /// The getter is private, so outside code can only assign the supplier. Hidden keeps the
        /// designer from serializing it. InitializeFinance overwrites the same field.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public IValueObject SupplierVO
        {
            private get { return _supplierVo; }
            set { _supplierVo = value; }
        }

        /// <summary>
        /// Visibility set here before InitializeFinance can be overridden there, because
        /// InitializeFinance hides the checkbox when the user lacks the expense diary view right.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public bool IncludeExpDiaryVisible
        {
            get { return chkIncludeExpDiary.Visible; }
            set { chkIncludeExpDiary.Visible = value; }
        }

        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public bool IncludeContractVisible
        {
            get { return chkIncludeContract.Visible; }
            set { chkIncludeContract.Visible = value; }
        }

        /// <summary>
        /// Assigning Checked raises CheckedChanged, which is wired to chkInclude_CheckedChanged, so
        /// the date control's Type follows the new value.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public bool IncludeExpDiaryChecked
        {
            get { return chkIncludeExpDiary.Checked; }
            set { chkIncludeExpDiary.Checked = value; }
        }

        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public bool IncludeContractChecked
        {
            get { return chkIncludeContract.Checked; }
            set { chkIncludeContract.Checked = value; }
        }
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public FinanceSearchCTRLType ControlType
        {
            get { return _ControlType; }
            set { _ControlType = value; }
        }

        /// <summary>
        /// InitializeComponent must run first, because the next two calls use tbmMain and grdData,
        /// which it creates.
        /// </summary>
        public FinanceSearchCTRL()
        {
            InitializeComponent();

            InitializeToolbar();

            InitializeComponents();
        }

        /// <summary>
        /// Returns early in design mode, where the session and image list singletons are not meant
        /// to be used. The Export button is added only for users with the export report right.
        /// Filters and Group by are always added as state buttons; their keys must match the cases
        /// in tbmMain_ToolClick.
        /// </summary>
        private void InitializeToolbar()
        {
            if (IsDesignMode) return;

            tbmMain.ImageListSmall = ImageListFRM.Instance.CommonImageListSmall;
            Infragistics.Win.UltraWinToolbars.UltraToolbar tbarMain = tbmMain.Toolbars["tbarMain"];

            if (AppSession.Instance.IsUserInRole(SectionType.ExpensesReports, ActionType.ViewExportReport))
            {
                addMenuItem(tbmMain, tbarMain, "tbData_Export", "Export", ImageListFRM.Instance.ilstGetIndexFromName("Export.png"));
            }

            CommonGuiServices.addStateButton(tbmMain, tbarMain, "tbTools_Filters", "Filters", ImageListFRM.Instance.ilstGetIndexFromName("Filter.png"));
            CommonGuiServices.addStateButton(tbmMain, tbarMain, "tbTools_Groupping", "Group by", ImageListFRM.Instance.ilstGetIndexFromName("Group.png"));

            WinFormStyleHelper.Instance.LoadResources(this);
        }

        /// <summary>
        /// Each localized string falls back to the control's current text (or the given English
        /// text) when no resource is found.
        /// </summary>
        private void InitializeComponents()
        {
            if (IsDesignMode) return;

            grdData.DisplayLayout.GroupByBox.Prompt = LocalizationHelper.Instance.getResString(this,"GridGroupByBoxPrompt", grdData.DisplayLayout.GroupByBox.Prompt);
            grdData.HeaderTooltipMessage = LocalizeKey("toolHoldShiftForMultiSort", "Hold shift to add the column to multi-column sorting");
            WinFormStyleHelper.Instance.LoadResources(this);
        }

        /// <summary>
        /// Can be called more than once. The schema is bound only on the first successful call; the
        /// supplier and the rights checks are refreshed on every call.
        /// </summary>
        public void InitializeFinance(IValueObject pSupplierVO)
        {
            _supplierVo = pSupplierVO;

            try
            {
                // grdData.Tag serves as a flag that the empty schema has been bound. A null or
                // false Tag means build it; true means skip.
                if (grdData.Tag == null || !((bool)grdData.Tag))
                {
                    GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.ShowBusy);
                    cmdRunSearch.Text = SharedStringsHelper.Text("cmdRunSearch", cmdRunSearch.Text);

                    // Binding an empty table with the expected columns lets the grid show headers,
                    // and lets applyGridConfig find the columns it indexes directly, before any
                    // search has run. ID_3100 is the primary key.
                    DataSet ds = new DataSet("Activities");
                    ds.Tables.Add("Main");
                    ds.Tables[0].Columns.Add("ID_3100", typeof(Guid));
                    ds.Tables[0].Columns.Add("NAME_0023", typeof(string));
                    ds.Tables[0].Columns.Add("CONTRNUM_3100", typeof(int));
                    ds.Tables[0].Columns.Add("DATE_3106_SIGNED", typeof(DateTime));
                    ds.Tables[0].Columns.Add("DESC_3100_0", typeof(string));
                    ds.Tables[0].Columns.Add("COSTCENTER_AMOUNT", typeof(string));
                    ds.Tables[0].Columns.Add("COSTCENTER_LIST", typeof(string));
                    ds.Tables[0].Columns.Add("DATE_3106_PAID", typeof(DateTime));
                    ds.Tables[0].Columns.Add("PRINTNAME_0010", typeof(string));
                    ds.Tables[0].Columns.Add("STATE_NAME", typeof(string));
                    ds.Tables[0].PrimaryKey = new DataColumn[] { ds.Tables[0].Columns["ID_3100"] };


                    grdData.DataSource = ds;

                    applyGridConfig();

                    GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.HideBusy);

                    // Tag is set only after a successful bind, so after an exception it stays
                    // unset and the next call retries the build.
                    grdData.Tag = true;
                }
            }
            catch (Exception ex)
            {
                // The busy indicator is hidden on the error path too; otherwise it would stay
                // visible after the failure.
                GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.HideBusy);
                AppSession.showErrorMessage(ex);
            }

            // These rights checks run whether or not the schema build failed. Unchecking a box
            // raises CheckedChanged, which updates the date type before the box is hidden.
            if (!AppSession.Instance.IsUserInRole(SectionType.ExpenseDiary, ActionType.ViewExpenseDiary))
            {
                chkIncludeExpDiary.Checked = false;
                chkIncludeExpDiary.Visible = false;
            }

            if (!AppSession.Instance.HasRightsForContracts())
            {
                chkIncludeContract.Checked = false;
                chkIncludeContract.Visible = false;
            }
        }

        /// <summary>
        /// Maps the checkbox state to a date type. Both checked gives SignedOrPaid, contract only
        /// gives Signed, and diary only gives Paid. When neither is checked, Type is left as it
        /// was, whereas FinanceSearchCTRL_Load falls back to Date. Example: with both checked,
        /// unchecking the contract box gives Paid.
        /// </summary>
        private void chkInclude_CheckedChanged(object sender, EventArgs e)
        {
            if (chkIncludeContract.Checked && chkIncludeExpDiary.Checked)
            {
                searchSignatureDateCTRL.Type = TelsaVio.Client.Win.App.Forms.Controls.DateTypeEnum.SignedOrPaid;
                return;
            }

            if (chkIncludeContract.Checked)
            {
                searchSignatureDateCTRL.Type = TelsaVio.Client.Win.App.Forms.Controls.DateTypeEnum.Signed;
                return;
            }

            if (chkIncludeExpDiary.Checked)
            {
                searchSignatureDateCTRL.Type = TelsaVio.Client.Win.App.Forms.Controls.DateTypeEnum.Paid;
                return;
            }
        }

        private void applyGridConfig()
        {
            foreach (UltraGridColumn c in grdData.DisplayLayout.Bands[0].Columns)
            {
                // Each header caption is localized with the key grid name, underscore, column key,
                // falling back to that same key. For example, column CONTRNUM_3100 uses the key
                // grdData_CONTRNUM_3100.
                c.Header.Caption = LocalizeKey(grdData.Name + "_" + c.Key, grdData.Name + "_" + c.Key);
            }

            // NAME_0023 is then relabelled with the txtType resource, using the caption just set
            // as the fallback.
            grdData.DisplayLayout.Bands[0].Columns["NAME_0023"].Header.Caption = LocalizeKey("txtType", grdData.DisplayLayout.Bands[0].Columns["NAME_0023"].Header.Caption);
            // When STATE_ID is present it is hidden, and the state names are translated row by
            // row.
            if (grdData.DisplayLayout.Bands[0].Columns.Exists("STATE_ID"))
            {
                grdData.DisplayLayout.Bands[0].Columns["STATE_ID"].Hidden = true;
                translateStateColumn();
            }
            if (grdData.DisplayLayout.Bands[0].Columns.Exists("ID_3100"))
            {
                grdData.DisplayLayout.Bands[0].Columns["ID_3100"].Hidden = true;
            }
            if (grdData.DisplayLayout.Bands[0].Columns.Exists("ID_3002"))
            {
                grdData.DisplayLayout.Bands[0].Columns["ID_3002"].Hidden = true;
            }
            // CONTRNUM_3100 and COSTCENTER_AMOUNT are indexed without an Exists check, so every
            // data source bound before this call must contain both columns.
            grdData.DisplayLayout.Bands[0].Columns["CONTRNUM_3100"].PerformAutoResize();
            grdData.DisplayLayout.Bands[0].Columns["COSTCENTER_AMOUNT"].Format = "0.00";

            // Colouring applies only when both sources are included. Rows whose ID_3100 is DBNull
            // get one colour and rows with a contract ID get another, so the two kinds of row can
            // be told apart.
            if (chkIncludeExpDiary.Checked && chkIncludeContract.Checked)
            {
                foreach (UltraGridRow dr in grdData.DisplayLayout.Bands[0].Layout.Rows)
                {
                    if (dr.IsDataRow)
                    {
                        if (dr.Cells["ID_3100"].Value == DBNull.Value)
                        {
                            dr.Appearance.BackColor = Color.FromArgb(207, 249, 239);
                        }
                        else
                        {
                            dr.Appearance.BackColor = Color.FromArgb(141, 185, 240);
                        }
                    }
                }
            }

            // The summaries are cleared before adding, so repeated searches do not add a second
            // summary with the same key. For a numeric total of 1234567 the footer shows
            // Sum=1,234,567, with group separators and no decimals.
            if (grdData.Rows.Count != 0)
            {
                grdData.DisplayLayout.Bands[0].SummaryFooterCaption = "";
                grdData.DisplayLayout.Bands[0].Summaries.Clear();
                grdData.DisplayLayout.Bands[0].Summaries.Add("COSTCENTER_AMOUNT", SummaryType.Sum, grdData.DisplayLayout.Bands[0].Columns["COSTCENTER_AMOUNT"], SummaryPosition.Right);
                grdData.DisplayLayout.Bands[0].Summaries["COSTCENTER_AMOUNT"].DisplayFormat = "Sum={0:###,###,###}";
            }
        }

        private void cmdRunSearch_Click(object sender, EventArgs e)
        {
            // Only the date range and the two include flags come from the UI. Cost centers,
            // suppliers and expense types are empty lists, Bu is null, and the types and states
            // come from the session.
            ContractSearchVO searchContractVO = new ContractSearchVO();
            searchContractVO.CostCenters = new ArrayList();
            searchContractVO.SignedFrom = searchSignatureDateCTRL.From;
            searchContractVO.SignedTo = searchSignatureDateCTRL.To;
            searchContractVO.Bu = null;
            searchContractVO.Suppliers = new ArrayList();

            // The session's allowed states are copied into a new list, so removing DISCARDED here
            // does not change the session's collection. If DISCARDED is not in the list, Remove
            // does nothing.
            ArrayList _AllowContractStates = new System.Collections.ArrayList(AppSession.Instance.ContractStatesByRight);
            _AllowContractStates.Remove(TelsaVio.Core.Objects.StaticLists.CoStateTypeSL.Instance.getItemByKey("DISCARDED"));

            searchContractVO.Types = new ArrayList(AppSession.Instance.EditableCoTypes.ToArray());
            searchContractVO.IncludeContract = chkIncludeContract.Checked;
            searchContractVO.States = _AllowContractStates;

            searchContractVO.IncludeExpDiary = chkIncludeExpDiary.Checked;
            searchContractVO.ExpenseTypes = new List<TypeVO>();
            searchContractVO.ExpenseStatusList = "";

            try
            {
                GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.ShowBusy);
                this.Cursor = Cursors.WaitCursor;

                if (ControlType == FinanceSearchCTRLType.PersonInstitution)
                {
                    grdData.DataSource = PersonBO.searchFinance(SupplierVO, searchContractVO);
                }
                else
                {
                    grdData.DataSource = PersonBO.searchOnlyPersonalFinance(SupplierVO, searchContractVO);
                }

                // When contracts are included and the contract module setting HideAmountCZTab is
                // on, the amount is blanked on every row whose ID_3100 holds a Guid, that is, on
                // contract rows only. The cast assumes the search returned a DataSet.
                if (searchContractVO.IncludeContract && AppSession.Instance.GetModuleSettingDto<Dalnetix.Contract.Service.Contract.Dto.ContractModuleSettingDto>().HideAmountCZTab)
                {
                    DataTable dt = ((DataSet)grdData.DataSource).Tables[0];
                    if (dt.Columns.Contains("ID_3100") && dt.Columns.Contains("COSTCENTER_AMOUNT"))
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            if (dr["ID_3100"] is Guid)
                            {
                                dr["COSTCENTER_AMOUNT"] = DBNull.Value;
                            }                          
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                AppSession.showErrorMessage(exc);
                // Returning here skips the grid configuration below. The finally block still
                // restores the cursor and hides the busy indicator.
                return;
            }
            finally
            {
                this.Cursor = Cursors.Default;
                GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.HideBusy);
            }

            // The grid configuration runs after finally, so the cursor and progress state are
            // already reset when it starts.
            if (ControlType == FinanceSearchCTRLType.PersonInstitution)
            {
                applyGridConfig();
            }
            else
            {
                applyConfigForUserDetail();
            }
        }

        /// <summary>
        /// Each caption is localized with the key fin_search_ plus the column key, and only when
        /// that column exists. DESCR_3002 uses the key fin_search_DESC_3002. The N2 format shows
        /// 1234.5 as 1,234.50 under an English culture.
        /// </summary>
        private void applyConfigForUserDetail()
        {
            if (grdData.DisplayLayout.Bands[0].Columns.Exists("TITLE_3001"))
                grdData.DisplayLayout.Bands[0].Columns["TITLE_3001"].Header.Caption = LocalizeKey("fin_search_" + "TITLE_3001", grdData.DisplayLayout.Bands[0].Columns["TITLE_3001"].Header.Caption);

            if (grdData.DisplayLayout.Bands[0].Columns.Exists("NAME_0090"))
                grdData.DisplayLayout.Bands[0].Columns["NAME_0090"].Header.Caption = LocalizeKey("fin_search_" + "NAME_0090", grdData.DisplayLayout.Bands[0].Columns["NAME_0090"].Header.Caption);

            if (grdData.DisplayLayout.Bands[0].Columns.Exists("DATE_3002"))
                grdData.DisplayLayout.Bands[0].Columns["DATE_3002"].Header.Caption = LocalizeKey("fin_search_" + "DATE_3002", grdData.DisplayLayout.Bands[0].Columns["DATE_3002"].Header.Caption);

            if (grdData.DisplayLayout.Bands[0].Columns.Exists("NAME_0023"))
                grdData.DisplayLayout.Bands[0].Columns["NAME_0023"].Header.Caption = LocalizeKey("fin_search_" + "NAME_0023", grdData.DisplayLayout.Bands[0].Columns["NAME_0023"].Header.Caption);

            if (grdData.DisplayLayout.Bands[0].Columns.Exists("DESCR_3002"))
                grdData.DisplayLayout.Bands[0].Columns["DESCR_3002"].Header.Caption = LocalizeKey("fin_search_" + "DESC_3002", grdData.DisplayLayout.Bands[0].Columns["DESCR_3002"].Header.Caption);

            if (grdData.DisplayLayout.Bands[0].Columns.Exists("NAME_0700"))
                grdData.DisplayLayout.Bands[0].Columns["NAME_0700"].Header.Caption = LocalizeKey("fin_search_" + "NAME_0700", grdData.DisplayLayout.Bands[0].Columns["NAME_0700"].Header.Caption);

            if (grdData.DisplayLayout.Bands[0].Columns.Exists("AMOUNT_3002"))
            {
                grdData.DisplayLayout.Bands[0].Columns["AMOUNT_3002"].Header.Caption = LocalizeKey("fin_search_" + "AMOUNT_3002", grdData.DisplayLayout.Bands[0].Columns["AMOUNT_3002"].Header.Caption);
                grdData.DisplayLayout.Bands[0].Columns["AMOUNT_3002"].Format = "N2";
            }
        }

        /// <summary>
        /// Returns null in four cases: no active row (after a message), an ID_3100 cell that cannot
        /// be unboxed to a Guid (for example DBNull), an empty Guid, or any other exception (after
        /// showing the error). Otherwise it wraps the id in a ContractVO.
        /// </summary>
        private ContractVO getCurrentContract()
        {
            try
            {
                if (grdData.ActiveRow == null)
                {
                    AppMessageBox.Show("No contract selected");
                    return null;
                }
                Guid cid = Guid.Empty;
                try
                {
                    cid = (Guid)grdData.ActiveRow.GetCellValue(grdData.DisplayLayout.Bands[0].Columns["ID_3100"]);
                }
                catch (InvalidCastException)
                {
                    return null;
                }
                if (cid.Equals(Guid.Empty)) return null;
                return new ContractVO(cid);
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
                return null;
            }
        }

        private void grdData_DoubleClick(object sender, EventArgs e)
        {
            // Hit-tests the cursor position so that double-clicks on headers, the group-by box or
            // scrollbars are ignored; only clicks inside a row go further.
            UIElement element = grdData.DisplayLayout.UIElement.ElementFromPoint(grdData.PointToClient(Cursor.Position));
            if (element == null) return;
            if (element.GetAncestor(typeof(RowUIElement)) == null) return;

            // Acts only when the hosting form is a shell document. A contract id in ID_3100 takes
            // priority over an expense entry id in ID_3002.
            if (DocumentHost.IsShellDocument(FindForm()))
            {
                if (grdData.ActiveRow.Cells.Exists("ID_3100") && grdData.ActiveRow.Cells["ID_3100"].Value != DBNull.Value)
                {
                    showCurrentContract();
                }
                else if (grdData.ActiveRow.Cells.Exists("ID_3002") && grdData.ActiveRow.Cells["ID_3002"].Value != DBNull.Value)
                {
                    // Loads the expense entry, then asks for the expense detail control under a
                    // new dialog token. The options dictionary passes IsDataOwnerManager as false,
                    // together with the session's list of manager expense type ids.
                    var ee = new EntryBO(new EntryVO((Guid)grdData.ActiveRow.Cells["ID_3002"].Value));
                    ee.ensureLoaded(true);
                    GuiRequestor.DialogListener dList = new GuiRequestor.DialogListener();
                    dList.NewToken();
                    Dictionary<string, object> dictionary = new Dictionary<string, object>();
                    dictionary.Add("IsDataOwnerManager", false);
                    dictionary.Add("ExpenseTypesForManagersIdList", AppSession.Instance.SystemInfo.Values.ExpenseTypesForManagersIdList);
                    GuiRequestor.Instance.DemandCtrlDisplay(GuiRequestor.CtrlDisplayTypes.EDExpenseDetail,
                        dList.Token,
                        ee,
                        null,
                        false,
                        dictionary
                        );
                }
            }
        }

        /// <summary>
        /// Opens the contract form for the active row. It does nothing when getCurrentContract
        /// returns null, and any exception is shown as an error message.
        /// </summary>
        private void showCurrentContract()
        {
            try
            {
                ContractVO contract = getCurrentContract();
                if (contract == null) return;
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.Finance_Contract_ContractFRM, contract);
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Dispatches on the tool keys registered in InitializeToolbar. The state buttons' Checked
        /// value drives the grid settings.
        /// </summary>
        private void tbmMain_ToolClick(object sender, ToolClickEventArgs e)
        {
            switch (e.Tool.Key)
            {
                case "tbData_Export":
                    AppBaseUserControl.ExportToExcel(grdData);
                    break;
                case "tbTools_Filters":
                    grdData.DisplayLayout.Override.AllowRowFiltering = ((Infragistics.Win.UltraWinToolbars.StateButtonTool)e.Tool).Checked ?
                        DefaultableBoolean.True : DefaultableBoolean.False;
                    // Turning the filters off also clears every column filter on every band, so no
                    // hidden filter keeps rows out of view.
                    if (!((Infragistics.Win.UltraWinToolbars.StateButtonTool)e.Tool).Checked)
                    {
                        foreach (Infragistics.Win.UltraWinGrid.UltraGridBand vBand in grdData.DisplayLayout.Bands)
                            vBand.ColumnFilters.ClearAllFilters();
                        if (grdData.DisplayLayout.Override.AllowGroupBy == DefaultableBoolean.True)
                        {
                            grdData.DisplayLayout.Override.AllowGroupBy = DefaultableBoolean.False;
                            grdData.DisplayLayout.Override.AllowGroupBy = DefaultableBoolean.True;
                        }
                    }
                    break;
                case "tbTools_Groupping":
                    grdData.DisplayLayout.Override.AllowGroupBy = ((Infragistics.Win.UltraWinToolbars.StateButtonTool)e.Tool).Checked ?
                        DefaultableBoolean.True : DefaultableBoolean.False;
                    // Grouping on switches to the OutlookGroupBy view. Grouping off returns to the
                    // vertical view and clears the sorted columns on every band.
                    if (((Infragistics.Win.UltraWinToolbars.StateButtonTool)e.Tool).Checked)
                    {
                        grdData.DisplayLayout.ViewStyleBand = ViewStyleBand.OutlookGroupBy;
                    }
                    else
                    {
                        grdData.DisplayLayout.ViewStyleBand = ViewStyleBand.Vertical;
                        foreach (UltraGridBand vBand in grdData.DisplayLayout.Bands)
                            vBand.SortedColumns.Clear();
                    }
                    break;
                // Any other key shows the tool's Tag, or nothing when Tag is null, followed by a
                // not-implemented notice.
                default:
                    object tag = e.Tool.Tag;
                    AppMessageBox.Show(((tag != null) ? tag.ToString() : null) + " - not implemented yet!");
                    break;
            }
        }

        /// <summary>
        /// Rows with an ID_3100 value are skipped. On every other row, STATE_NAME is replaced by
        /// the shared string whose key is diaryStatus_ plus the current value, falling back to the
        /// value itself. For example, a value of Open looks up diaryStatus_Open. This requires a
        /// STATE_NAME cell on every row.
        /// </summary>
        private void translateStateColumn()
        {
            foreach (UltraGridRow r in grdData.DisplayLayout.Rows)
            {
                if (r.Cells != null)
                {
                    if (r.Cells.Exists("ID_3100") && r.Cells["ID_3100"].Value != DBNull.Value)
                    {
                        /* State is already translated */
                    }
                    else
                    {
                        r.Cells["STATE_NAME"].Value = SharedStringsHelper.Text("diaryStatus_" + r.Cells["STATE_NAME"].Value.ToString(), r.Cells["STATE_NAME"].Value.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Applies the same mapping as chkInclude_CheckedChanged when the control loads, and falls
        /// back to Date when neither box is checked.
        /// </summary>
        private void FinanceSearchCTRL_Load(object sender, EventArgs e)
        {
            if (chkIncludeContract.Checked && chkIncludeExpDiary.Checked)
            {
                searchSignatureDateCTRL.Type = TelsaVio.Client.Win.App.Forms.Controls.DateTypeEnum.SignedOrPaid;
                return;
            }

            if (chkIncludeContract.Checked)
            {
                searchSignatureDateCTRL.Type = TelsaVio.Client.Win.App.Forms.Controls.DateTypeEnum.Signed;
                return;
            }

            if (chkIncludeExpDiary.Checked)
            {
                searchSignatureDateCTRL.Type = TelsaVio.Client.Win.App.Forms.Controls.DateTypeEnum.Paid;
                return;
            }

            searchSignatureDateCTRL.Type = TelsaVio.Client.Win.App.Forms.Controls.DateTypeEnum.Date;
        }
    }
}
#pragma warning restore 1591
