/*
 * A Windows Forms user control that shows a searched list of contracts in a multi-sort grid,
 * colours each row by contract state, and docks a row counter and a colour legend beneath it.
 * FillSearchedContractsValues is the entry point: it retypes the columns, binds the DataSet,
 * applies the saved search config and number formats, then rebuilds the legend and the column
 * sums. The steps run in that order because the later ones read the bound DataSet's first table.
 * Row colours come from grdData_InitializeRow, which shares getColorByStateId with the legend so
 * both show the same colour for a state. Opening, cloning and selection all build ContractVO
 * objects from Guid ids read out of grid cells; cloning goes through the static CloneContract,
 * which checks edit rights, copies the contract, trims its entries and sets its first state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.Contract;
using TelsaVio.Core.Objects.Finance.Contract;
using TelsaVio.Core.Values.Finance;
using TelsaVio.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Objects.Finance.Contract.StaticLists;
using welvolor.dalnetix.Client.Win.Base.Forms;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using TelsaVio.Core.Objects.Finance;
using Syncfusion.UI.Xaml.Grid;
using Seltevan.Common.Utils;
using Infragistics.Win.Misc;
using Dalnetix.Contract.Service.Contract.Dto;

namespace welvolor.dalnetix.Client.Win.App.Controls.Finance.Contract
{
    /// <summary>
    /// Kontroler koji prikazuje grid liste ugovora.
    /// </summary>
    public class ContractListCTRL : AppBaseUserControl
	{
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel tlpLegend;
        private SfGridCounterCTRL GridCounterCTRL1;
        private SfMultiSortGrid grdData;

        /// <summary>
        /// Raised through OnSelectedChanged each time the grid's selection changes.
        /// </summary>
        public event System.EventHandler OnSelectedChangedMessageHandler;
        public void OnSelectedChanged(object sender, System.EventArgs e)
        {
            // A null sender is replaced by this control, so subscribers always receive a source
            // object.
            OnSelectedChangedMessageHandler?.Invoke(sender ?? this, e);
        }

        /// <summary>
        /// Fallback palette, indexed by a state's sort number, used when StateColorsDictionary has
        /// no entry for that state.
        /// </summary>
        private static Color[] StateColors = new Color[] { //USER PRIVATE DECLARATIONS
    Color.Linen, Color.LemonChiffon, Color.Ivory, Color.MintCream, Color.Honeydew, Color.LavenderBlush,
	Color.AliceBlue, Color.MistyRose, Color.Beige, Color.LightGray, Color.Cyan, Color.LightYellow,
	Color.ForestGreen, Color.LightPink, Color.LemonChiffon, Color.LightGreen };

        /// <summary>
        /// Per-state colour overrides keyed by state Id. An entry here takes precedence over the
        /// palette. It is hidden from designer serialization, so it can only be filled from code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Dictionary<Guid, Color> StateColorsDictionary { get; set; } = new Dictionary<Guid, Color>();

        /// <summary>
        /// Grid column whose cell text is looked up as a state key when each row is initialised;
        /// the default is CONTRACT_KEY.
        /// </summary>
        private string _StateColorColumnKey = "CONTRACT_KEY";
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string StateColorColumnKey
        {
            get { return _StateColorColumnKey; }
            set { _StateColorColumnKey = value; }
        }
        /// <summary>
        /// Returns the override colour for the state if one exists, otherwise a palette slot. Both
        /// the legend and the row backgrounds use this, so they always match.
        /// </summary>
        private Color getColorByStateId(CoStateTypeVO state)
        {
            if (!StateColorsDictionary.ContainsKey(state.Id))
            {
                // A negative sort number maps to slot 0, and larger numbers wrap around. With 16
                // colours, SortNo 18 gives slot 2 (Ivory) and SortNo -3 gives slot 0 (Linen).
                return StateColors[(state.SortNo >= 0 ? state.SortNo : 0) % StateColors.Length];
            }

            return StateColorsDictionary[state.Id];
        }

        /// <summary>
        /// Primary currency. Its abbreviation is appended to the primary amount headers when the
        /// currency-sign module setting is on, so it must be set before FillSearchedContractsValues
        /// runs.
        /// </summary>
        private CurrencyVO _priCur;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CurrencyVO PriCur
        {
            get { return _priCur; }
            set { _priCur = value; }
        }

        /// <summary>
        /// Optional secondary currency. When it is null, the secondary amount headers are left
        /// unchanged.
        /// </summary>
        private CurrencyVO _secCur;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CurrencyVO SecCur
        {
            get { return _secCur; }
            set { _secCur = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SfMultiSortGrid GrdData
        {
            get { return grdData; }
            set { grdData = value; }
        }
        public SfGridCounterCTRL GridCounter
        {
            get { return this.GridCounterCTRL1; }
        }

        /// <summary>
        /// Builds a ContractVO from the CONTRACT_ID cell of each selected row. A cell that is not a
        /// Guid, such as DBNull, is dropped by OfType, so the list can be shorter than the
        /// selection.
        /// </summary>
        public List<ContractVO> SelectedContracts
        {
            get
            {
                return grdData.SelectedRows
                    .Select(row => grdData.GetCellValue(row, "CONTRACT_ID"))
                    .OfType<Guid>()
                    .Select(id => new ContractVO(id))
                    .ToList();
            }
        }
        public ContractListCTRL()
            : base()
        {
            InitializeComponent();
            // Must run after InitializeComponent, because it dereferences grdData and
            // GridCounterCTRL1, which that method creates.
            InitializeComponents();
        }

        private void InitializeComponents()
        {

            grdData.GroupByBoxPrompt = LocalizationHelper.Instance.getResString(this, "GridGroupByBoxPrompt", grdData.GroupByBoxPrompt);
            grdData.HeaderTooltipMessage = LocalizeKey("toolHoldShiftForMultiSort", "Hold shift to add the column to multi-column sorting");
            // Binding the counter to this grid makes the RefreshLabels calls in DoFiltering and
            // DoGrouping report on this grid.
            GridCounterCTRL1.AsociatedGrid = grdData;
            // The row colouring hook is subscribed here, in code, and not in the designer method
            // below.
            grdData.InitializeRow += new System.EventHandler<SfGridInitializeRowEventArgs>(grdData_InitializeRow);
        }

        /// <summary>
        /// Rebuilds the legend from scratch, with one auto-sized label per state in the session's
        /// ContractStatesByRight list; null entries are skipped. Clearing first keeps labels from
        /// piling up when data is filled again.
        /// </summary>
        void ShowLegend()
        {
            // Layout is suspended while the labels are added, so the panel lays itself out once,
            // when ResumeLayout is called.
            this.tlpLegend.SuspendLayout();
            this.tlpLegend.Controls.Clear();
            foreach (CoStateTypeVO state in AppSession.Instance.ContractStatesByRight)
            {
                if (state != null)
                {
                    UltraLabel label = new UltraLabel();
                    // The resource key is CO_STATE_ followed by the state's TypeKey, with TypeName
                    // as the default text.
                    label.Text = LocalizeKey($"CO_STATE_{state.TypeKey}", state.TypeName);
                    label.Appearance.BackColor = getColorByStateId(state);
                    label.AutoSize = true;
                    // Turning off app styling lets the explicit back colour show instead of the
                    // styled appearance.
                    label.UseAppStyling = false;
                    this.tlpLegend.Controls.Add(label);
                }
            }
            this.tlpLegend.ResumeLayout();
            return;
        }
        /// <summary>
        /// Runs for each row as it is initialised. Empty cell text, or a key that CoStateTypeSL
        /// does not know, leaves the row's default background.
        /// </summary>
        private void grdData_InitializeRow(object sender, SfGridInitializeRowEventArgs e)
        {
            string stateKey = grdData.GetCellText(e.Row, StateColorColumnKey);
            CoStateTypeVO state = string.IsNullOrEmpty(stateKey) ? null : CoStateTypeSL.Instance.getItemByKey(stateKey);
            if (state != null)
            {
                e.BackColor = getColorByStateId(state);
            }
        }
        /// <summary>
        /// Formats amount columns with two decimals, the change-date column as a general date with
        /// long time, and dynamic CO_ date columns as short date and time. It runs after
        /// applyGridConfig, so these formats replace that method's type-based N0/N2 formats.
        /// </summary>
        void ApplyAditionalFormating(SfMultiSortGrid grdGrid)
        {

            System.Collections.Generic.List<String> colKeyList = new System.Collections.Generic.List<String>(new string[]
            {
            "CONTRACT_TOTAL"
            ,"PROPOSED_TOTAL"
            ,"TOTAL_SEC"
            ,"PROPOSED_TOTAL_SEC"
            ,"AMOUNTPRI1" //primarni iznos...
            ,"AMOUNTSEC1" //sekundarni iznos...krecemo od 1 jer je tako u bazi
            ,"AMOUNTPRI2"
            ,"AMOUNTSEC2"
            ,"AMOUNTPRI3"
            ,"AMOUNTSEC3"
            ,"AMOUNTPRI4"
            ,"AMOUNTSEC4"
            ,"AMOUNTPRI5"
            ,"AMOUNTSEC5"
            ,"AMOUNTPRI6"
            ,"AMOUNTSEC6"
            ,"AMOUNTPRI7"
            ,"AMOUNTSEC7"
            ,"AMOUNTPRI8"
            ,"AMOUNTSEC8"

                //atributi koji se prikazuju kao valuta i imaju format 2
            });

            foreach (string colKey in colKeyList)
            {
                grdGrid.SetColumnFormat(colKey, "N2");
            }
            grdGrid.SetColumnFormat("Transaction_CHANGEDATE", "G");
            DataSet ds = grdGrid.DataSource as DataSet;
            if (ds?.Tables?.Count > 0)
            {
                // dodatak zbog dodatnih atributa ugovora                
                var dataTable = ds.Tables[0];

                // Get columns that start with "CO_" and are typed as datetime
                var coDateTimeColumns = dataTable.Columns.Cast<DataColumn>()
                    .Where(c => c.DataType == typeof(DateTime) && c.ColumnName.StartsWith("CO_"));

                foreach (var column in coDateTimeColumns)
                {
                    // Check if the field is actually datetime type in the static list
                    Guid fieldId;
                    // Removing both prefixes leaves the bare Guid, so CO_PARENT_<guid> and
                    // CO_<guid> resolve to the same field. Names that do not parse as a Guid are
                    // skipped.
                    if (Guid.TryParse(column.ColumnName.Replace("CO_PARENT_", "").Replace("CO_", ""), out fieldId))
                    {
                        // Only fields whose definition is typed "datetime" get the "g" format; an
                        // unknown field id gives null and is skipped.
                        if (COFieldSL.Instance.GetFieldById(fieldId)?.Type == "datetime")
                        {
                            grdGrid.SetColumnFormat(column.ColumnName, "g");
                        }
                    }
                }
            }
            // Currency suffixes are added to the headers only when this module setting is enabled.
            if (AppSession.Instance.GetModuleSettingDto<ContractModuleSettingDto>().AddCurrencySignToGridColumns)
                LocalizeCurrencyNamesOnGrid(grdGrid);
        }

        /// <summary>
        /// Appends " " plus the currency abbreviation to existing header text; for example, a
        /// "Contract total" header becomes "Contract total EUR". A column that the grid does not
        /// have is skipped.
        /// </summary>
        private void LocalizeCurrencyNamesOnGrid(SfMultiSortGrid grid)
        {
            string[] colKeyListPriValue = new[] {
                    "CONTRACT_TOTAL",
                    "PROPOSED_TOTAL",
                    "AMOUNTPRI1",
                    "AMOUNTPRI2",
                    "AMOUNTPRI3",
                    "AMOUNTPRI4",
                    "AMOUNTPRI5",
                    "AMOUNTPRI6",
                    "AMOUNTPRI7",
                    "AMOUNTPRI8"
                };

            string[] colKeyListSecValue = new[] {
                    "TOTAL_SEC",
                    "PROPOSED_TOTAL_SEC",
                    "AMOUNTSEC1",
                    "AMOUNTSEC2",
                    "AMOUNTSEC3",
                    "AMOUNTSEC4",
                    "AMOUNTSEC5",
                    "AMOUNTSEC6",
                    "AMOUNTSEC7",
                    "AMOUNTSEC8"
                };

            foreach (var colKey in colKeyListPriValue)
            {
                var col = grid.GetColumn(colKey);
                if (col != null)
                {
                    col.HeaderText += " " + _priCur.Abbreviation;
                }
            }

            // Secondary headers are touched only when a secondary currency has been set.
            if (_secCur != null)
            {
                foreach (var colKey in colKeyListSecValue)
                {
                    var col = grid.GetColumn(colKey);
                    if (col != null)
                    {
                        col.HeaderText += " " + _secCur.Abbreviation;
                    }
                }
            }
        }
        /// <summary>
        /// Applies the saved search config, then formats columns by their type in the bound
        /// DataSet: int columns get N0 (grouped digits, no decimals) and double or decimal columns
        /// get N2. Other types are left unchanged. DataSource must already be set, which
        /// FillSearchedContractsValues does first.
        /// </summary>
        public void applyGridConfig(SfMultiSortGrid grid, welvolor.dalnetix.Core.Values.SearchConfig.SearchConfigVO config)
        {
            SfGridConfig.ApplyConfig(grid, config);
            DataSet ds = grid.DataSource as DataSet;
            if (ds?.Tables?.Count > 0)
            {
                foreach (DataColumn column in ds.Tables[0].Columns)
                {
                    var columnType = column.DataType;
                    if (columnType == typeof(int))
                    {
                        grid.SetColumnFormat(column.ColumnName, "N0");
                    }
                    else if (columnType == typeof(double) || columnType == typeof(decimal))
                    {
                        grid.SetColumnFormat(column.ColumnName, "N2");
                    }
                }
            }
        }
        /// <summary>
        /// The DataSet must contain at least one table, because Tables[0] is read directly.
        /// </summary>
        public void FillSearchedContractsValues(DataSet ds, welvolor.dalnetix.Core.Values.SearchConfig.SearchConfigVO config)
        {
            // Column types are changed before binding, so the type checks in the formatting and
            // summing steps see the final types.
            GridConfig_new.ChangeColumnTypes(ds.Tables[0], (List<welvolor.dalnetix.Core.Values.SearchConfig.SearchConfigFieldVO>)null);
            grdData.DataSource = ds;
            applyGridConfig(grdData, config);
            ApplyAditionalFormating(grdData);
            ShowLegend();
            DisplaySums();
        }
        /// <summary>
        /// Removes the old summaries, then adds an N2 sum for every int, double or decimal column.
        /// Int columns are summed too, but they are shown with two decimals.
        /// </summary>
        private void DisplaySums()
        {
            grdData.ClearSummaries();
            DataSet ds = grdData.DataSource as DataSet;
            if (ds?.Tables?.Count > 0)
            {
                foreach (DataColumn column in ds.Tables[0].Columns)
                {
                    var columnType = column.DataType;
                    if (columnType == typeof(int) || columnType == typeof(double) || columnType == typeof(decimal))
                    {
                        grdData.AddSummary(column.ColumnName, SfGridSummaryKind.Sum, "N2", true);
                    }
                }
            }
        }
        /// <summary>
        /// Dohvata ugovor koji je određen vrednošću u koloni koja se šalje i ukoliko je to validan ugovor vraća 
        /// instancu ContractVO za pomenuti ID. U suprotnom vraća null.
        /// </summary>
        /// <param name="pShowMessage"></param>
        /// <returns>Vraća instancu ContractVO</returns>
        public ContractVO getContractFromColumn(bool pShowMessage, string ColumnKey)
        {
            // Any exception raised while reading the cell is shown through
            // AppSession.showErrorMessage and turned into a null result.
            try
            {
                // The message and early return happen only when there is no active row and
                // pShowMessage is true.
                if (grdData.ActiveRow == null & pShowMessage)
                {
                    AppMessageBox.Show(LocalizeKey("msgNoContractSelected", "No contract selected"));

                    return null;
                }

                object value = grdData.GetCellValue(grdData.ActiveRow, ColumnKey);

                // Only a non-empty Guid produces a contract; DBNull, Guid.Empty or any other type
                // gives null.
                if (value is Guid id && id != Guid.Empty)
                {
                    return new ContractVO(id);
                }
                return null;
            }
            catch (Exception e)
            {
                AppSession.showErrorMessage(e);
                return null;
            }
        }
        /// <summary>
        /// Dohvata trenutni ugovor.
        /// </summary>
        /// <param name="pShowMessage"></param>
        /// <returns></returns>
        public ContractVO getCurrentContract(bool pShowMessage)
        {
            // Reads the contract id from the CONTRACT_ID column of the active row.
            return getContractFromColumn(pShowMessage, "CONTRACT_ID");
        }
        /// <summary>
        /// Turning filtering off also clears the existing filters, so rows they hid appear again;
        /// the counter labels are then refreshed.
        /// </summary>
        public void DoFiltering(bool filterChecked, bool groupingChecked)
        {
            grdData.AllowFiltering = filterChecked;
            if (!filterChecked)
            {
                grdData.ClearFilters();
            }
            GridCounterCTRL1.RefreshLabels();
        }

        /// <summary>
        /// Turning grouping off also removes the existing grouping before the counter labels are
        /// refreshed.
        /// </summary>
        public void DoGrouping(bool filterChecked, bool groupingChecked)
        {
            grdData.ShowGroupDropArea = groupingChecked;
            if (!groupingChecked)
            {
                grdData.ClearGrouping();
            }
            GridCounterCTRL1.RefreshLabels();

        }
        /// <summary>
        /// Opens the active row's contract as a dialog, and returns silently when no contract can
        /// be read from the row.
        /// </summary>
        public void ShowCurrentContract()
        {
            try
            {
                ContractVO cVO = getCurrentContract(false);
                if (cVO == null)
                    return;
                // The contract is loaded through its business object before the form is requested.
                new ContractBO(cVO).ensureLoaded();

                Dictionary<string, object> ccParameters = new Dictionary<string, object>() {
                    {"ShowAsDialog", true }
                };

                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.Finance_Contract_ContractFRM, cVO, ccParameters);
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Works like ShowCurrentContract, but reads the contract id from the given column of the
        /// active row.
        /// </summary>
        public void ShowContractFromColumn(string ColumnKey)
        {
            try
            {
                ContractVO cVO = getContractFromColumn(false, ColumnKey);
                if (cVO == null)
                    return;
                new ContractBO(cVO).ensureLoaded();

                Dictionary<string, object> ccParameters = new Dictionary<string, object>();
                ccParameters.Add("ShowAsDialog", true);
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.Finance_Contract_ContractFRM, cVO, ccParameters);
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Clones the active row's contract. A null result from the static CloneContract, caused by
        /// missing edit rights or by no initial state shift, is reported as a not-authorized
        /// warning.
        /// </summary>
        public void CloneContract(welvolor.dalnetix.Core.Values.StateMachine.StateShiftVO shift, bool cloneByRights)
        {
            try
            {
                ContractVO cVO = getCurrentContract(false);
                if (cVO == null)
                    return;

                ContractVO cCopy = CloneContract(cVO, shift);

                if (cCopy == null)
                {
                    StyledMessageBoxFRM.Show(LocalizeKey("MSG_Warning", "Warning"), 
                        LocalizeKey("MSG_NoRights_Clone", "You are not authorized to clone this contract."),
                        welvolor.dalnetix.Client.Win.Base.Forms.StyledMessageBoxFRM.StyledMessageBoxButton.Ok,
                        welvolor.dalnetix.Client.Win.Base.Forms.StyledMessageBoxFRM.StyledMessageBoxImage.Denied);
                    return;
                }

                Dictionary<string, object> ccParameters = new Dictionary<string, object>();
                ccParameters.Add("ShowAsDialog", true);
                ccParameters.Add("Clone", true);
                // The form receives the copy as its subject and the source contract under this
                // key, along with the clone flags.
                ccParameters.Add("ClonnedContract", cVO);
                ccParameters.Add("CloneByRights", cloneByRights);

                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.Finance_Contract_ContractFRM, cCopy, ccParameters);
                
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }

        }


        /// <summary>
        /// Clones a contract, returns the cloned copy. 
        /// </summary>
        /// <param name="cVO">Ugovor koji želimo da klonujemo</param>
        /// <returns>New contract object - cloned version of existing contract</returns>
        public static ContractVO CloneContract(ContractVO cVO, welvolor.dalnetix.Core.Values.StateMachine.StateShiftVO shift)
        {
            // The source contract is looked up first, so its type can be checked below.
            ContractBO boContract = new ContractBO(cVO);
            boContract.find();

            // Check if the current user has rights to edit this contract type
            if (!AppSession.Instance.EditableCoTypes.Contains(boContract.Values.Type))
                return null;

            ContractVO cCorpy = cVO.Clone();

            List<string> CopyParentIntoClonCoTypes = AppSession.Instance.GetModuleSettingDto<ContractModuleSettingDto>().CopyParentIntoClonCoTypes;
            // The copy is linked to its source as parent when the type key is listed in the
            // setting, or when the list holds the "*" wildcard.
            if (CopyParentIntoClonCoTypes.Contains(boContract.Values.Type.TypeKey) || CopyParentIntoClonCoTypes.Contains("*"))
            {
                cCorpy.ParentContract = boContract.Values;
                cCorpy.ParentContractId = cCorpy.ParentContract.Id;
            }

            // From here on, changes are made through a business object that wraps the copy.
            boContract = new ContractBO(cCorpy);

            // For the listed contract types all entries are removed, so the copy starts with no
            // amounts.
            if (AppSession.Instance.GetModuleSettingDto<ContractModuleSettingDto>().NoAmountsCoTypes.Contains(boContract.Values.Type.TypeKey))
            {
                boContract.Values.Entries.Clear();
            }


            // ostavljamo samo alocirane centre
            boContract.Values.Owner = AppSession.Instance.DataOwnerUser.Values;
            // The owner is set to the session's data owner user. Entries whose cost centre is not
            // allocated to that owner are collected first and deleted in a second loop, rather
            // than while Entries is being enumerated. For example, with cost centres A and B
            // allocated, entries on A and C leave only the A entry.
            ArrayList prefCCallocs = TelsaVio.Core.Objects.Finance.CostCenterBO.listAllocatedForRefObj(boContract.Values.Owner);
            List<CoEntryVO> entryToDelete = new List<CoEntryVO>();
            foreach (CoEntryVO entry in boContract.Values.Entries)
            {
                bool prefCCfound = false;
                foreach (TelsaVio.Core.Values.BERelationCCALLOCVO prefCCalloc in prefCCallocs)
                {
                    if (prefCCalloc.CostCenter.Id == entry.CostCenter.Id)
                    {
                        prefCCfound = true;
                        break;
                    }
                }

                if (!prefCCfound)
                {
                    entryToDelete.Add(entry);
                }
            }

            foreach (CoEntryVO eToDelete in entryToDelete)
            {
                boContract.deleteEntryById(eToDelete.Id);
                boContract.Values.SetDirty();
            }

            // Set initial state      
            if (shift == null)
            {
                // With no shift given, the first shift the state machine returns for the Contracts
                // section from a null state is used. If there is none, null is returned, and the
                // instance CloneContract reports this as no rights.
                var shifts = AppSession.Instance.StateMachine.GetShiftsForSectionAndState(welvolor.dalnetix.Core.Values.SectionType.Contracts, null);
                if (shifts != null && shifts.Count > 0)
                {
                    boContract.changeState(shifts[0].StateTo, AppSession.Instance.CurrentUser.Values);
                    boContract.Values.SetDirty();
                }
                else
                    return null;
            }
            else
            {
                // A shift passed in by the caller decides the copy's first state directly.
                boContract.changeState(shift.StateTo, AppSession.Instance.CurrentUser.Values);
                boContract.Values.SetDirty();
            }

            // remove the signature date if is set
            cCorpy.SignatureDate = DateTime.MinValue;

            // Provider and product data are loaded last, after the state and entries have been
            // set.
            boContract.LoadProviderData();
            boContract.LoadProductData();

            return cCorpy;
        }

	    public void ExportGridToExcel()
	    {
		    // The grid's Excel export is called with a null argument.
		    GrdData.ExportToExcel(null);
	    }

        /// <summary>
        /// Double-clicking a row opens the active contract as a dialog.
        /// </summary>
        private void grdData_DoubleClickRow(object sender, SfGridRowEventArgs e)
        {
            ShowCurrentContract();
        }

        /// <summary>
        /// Forwards the grid's selection change to OnSelectedChangedMessageHandler subscribers.
        /// </summary>
        private void grdData_AfterSelectChange(object sender, EventArgs e)
        {
            OnSelectedChanged(sender, e);
        }

        /// <summary>
        /// Disposes the designer container, if one was created, before the base disposal.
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
        /// Designer layout: the grid fills the control, and the counter and legend are docked at
        /// the bottom. Because the grid is added first, it is docked last and takes whatever space
        /// the legend and counter leave; the legend, added last, sits at the very bottom.
        /// </summary>
        private void InitializeComponent()
        {
            this.tlpLegend = new System.Windows.Forms.TableLayoutPanel();
            this.GridCounterCTRL1 = new SfGridCounterCTRL();
            this.grdData = new SfMultiSortGrid();
            this.SuspendLayout();
            // 
            // tlpLegend
            // 
            this.tlpLegend.ColumnCount = 1;
            this.tlpLegend.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpLegend.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpLegend.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tlpLegend.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.AddColumns;
            this.tlpLegend.Location = new System.Drawing.Point(0, 444);
            this.tlpLegend.Name = "tlpLegend";
            this.tlpLegend.RowCount = 1;
            this.tlpLegend.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlpLegend.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlpLegend.Size = new System.Drawing.Size(718, 18);
            this.tlpLegend.TabIndex = 75;
            // 
            // GridCounterCTRL1
            // 
            this.GridCounterCTRL1.AsociatedGrid = null;
            this.GridCounterCTRL1.BackColor = System.Drawing.Color.Transparent;
            this.GridCounterCTRL1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.GridCounterCTRL1.Location = new System.Drawing.Point(0, 428);
            this.GridCounterCTRL1.Name = "GridCounterCTRL1";
            this.GridCounterCTRL1.Size = new System.Drawing.Size(718, 16);
            this.GridCounterCTRL1.TabIndex = 74;
            // 
            // grdData
            // 
            this.grdData.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.grdData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdData.HeaderTooltipMessage = null;
            this.grdData.Location = new System.Drawing.Point(0, 0);
            this.grdData.Name = "grdData";
            this.grdData.Size = new System.Drawing.Size(718, 428);
            this.grdData.TabIndex = 76;
            this.grdData.AfterSelectChange += new System.EventHandler(this.grdData_AfterSelectChange);
            this.grdData.DoubleClickRow += new System.EventHandler<SfGridRowEventArgs>(this.grdData_DoubleClickRow);
            // 
            // ContractListCTRL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grdData);
            this.Controls.Add(this.GridCounterCTRL1);
            this.Controls.Add(this.tlpLegend);
            this.Name = "ContractListCTRL";
            this.Size = new System.Drawing.Size(718, 462);
            this.ResumeLayout(false);
        }
    }
}
