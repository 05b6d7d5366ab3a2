/*
 * Lists contracts with a per-row drop-down of allowed target states and applies the chosen state
 * changes one row at a time. InitializeForm takes a BaseMultiChangeStateViewModel, and RefreshData
 * collects the ids to show into usedIds, binds the passed DataSet and fires InitializeRow for
 * every row. InitializeRow hides rows whose id is not in usedIds, fills the StateTo list from
 * GetAvailableShifts and colours the row. Users pick a state per row, or for several selected rows
 * through cmbSetState; a cell Tag marks a chosen value so InitializeRow keeps it. ChangeStates
 * then calls ViewModel.ChangeStatus per row; the stopPainting flag makes InitializeRow do nothing
 * while cells are written in code.
 */
using System.Threading.Tasks;
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Client.Win.App.Objects;
using welvolor.dalnetix.Client.Win.Base.Controls;
using welvolor.dalnetix.Core.Values.StateMachine;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using dalnetix.Client.Win.SharedResources;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace welvolor.dalnetix.Client.Win.App.Forms {
    public partial class ChangeMultiStatesFRM : AppBaseForm {
        private static readonly ILogger Log = Serilog.Log.ForContext<ChangeMultiStatesFRM>();

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BaseMultiChangeStateViewModel ViewModel { get; set; }

        /// <summary>
        /// While true, grdData_InitializeRow returns at once, so values written by code are not
        /// reset by that handler.
        /// </summary>
        private bool stopPainting;

        /// <summary>
        /// Ids of the rows to show; InitializeRow hides any bound row whose id is missing from this
        /// set.
        /// </summary>
        private readonly HashSet<Guid> usedIds = new HashSet<Guid>();

        public ChangeMultiStatesFRM() {
            InitializeComponent();

            InitializeComponents();
        }

        /// <summary>
        /// Skipped in design mode, so the designer never runs localization or image lookups.
        /// </summary>
        private void InitializeComponents() {
            if (IsDesignMode) {
                return;
            }

            localizeFormControls(this);
            welvolor.Common.Utils.WinFormStyleHelper.Instance.LoadResources(this);

            Text = LocalizeKey("ContracChangeMultiStatesFRM", "Bulk change of Contracts state");

            lblReadyIco.Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName("arrow_right.png");
            lblWarnIco.Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName("warning.png");
            lblErrorIco.Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName("error.png");
            lblOkIco.Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName("ok.png");
        }

        /// <summary>
        /// A later view model parameter overwrites an earlier one. ViewModel must be set by this
        /// point, because RefreshData reads it with no null check.
        /// </summary>
        public override void InitializeForm(params object[] parameters) {
            foreach (var param in parameters) {
                if (param == null) {
                    continue;
                }

                if (param is BaseMultiChangeStateViewModel passedViewModel) {
                    ViewModel = passedViewModel;
                }
            }

            RefreshData();
        }

        /// <summary>
        /// Also re-enables btnChangeStates, which ChangeStates leaves disabled after a run.
        /// </summary>
        public void RefreshData() {
            lblInfo.Text = string.Empty;
            btnChangeStates.Enabled = true;

            grdData.DataSource = null;

            usedIds.Clear();

            // The helper columns are added only when missing, so calling RefreshData again does
            // not try to add a second column with the same name.
            if (!ViewModel.PassedDataSet.Tables[0].Columns.Contains("StateTo")) {
                ViewModel.PassedDataSet.Tables[0].Columns.Add("StateTo", typeof(object));
            }
            if (!ViewModel.PassedDataSet.Tables[0].Columns.Contains("Icon")) {
                ViewModel.PassedDataSet.Tables[0].Columns.Add("Icon", typeof(Image));
            }
            if (!ViewModel.PassedDataSet.Tables[0].Columns.Contains("Status")) {
                ViewModel.PassedDataSet.Tables[0].Columns.Add("Status", typeof(string));
            }

            // With PassedIds given, they are used as they are; otherwise the ids come from
            // PassedRows, and a row whose id was already seen is deselected.
            if (ViewModel.PassedIds != null) {
                usedIds.UnionWith(ViewModel.PassedIds);
            } else {
                var rowCount = ViewModel.PassedRows.Count;
                for (var i = 0; i < rowCount; i++) {
                    if (ViewModel.PassedRows.Count <= i) {
                        break;
                    }

                    var row = ViewModel.PassedRows[i];

                    // Guid.Parse throws if the id cell's text is not a GUID.
                    if (usedIds.Contains(Guid.Parse(row.Cells[ViewModel.IdColumnKey].Value.ToString()))) {
                        row.Selected = false;
                        i--;
                        continue;
                    }

                    usedIds.Add(Guid.Parse(row.Cells[ViewModel.IdColumnKey].Value.ToString()));
                }
            }

            grdData.DataSource = ViewModel.PassedDataSet;

            // A saved layout, if given, replaces the column setup done by ApplyPassedColumns.
            if (ViewModel.DisplayLayout != null) {
                grdData.DisplayLayout.Load(ViewModel.DisplayLayout, PropertyCategories.All);
            } else {
                ApplyPassedColumns();
            }

            // Each of the three columns is moved to position 0 in turn, so the last one moved,
            // Icon, should end up leftmost, with StateTo and then Status after it.
            grdData.DisplayLayout.Bands[0].Columns["Status"].Header.VisiblePosition = 0;
            grdData.DisplayLayout.Bands[0].Columns["Status"].Header.Caption = LocalizeKey("Co_MultiChange_Status", "Status");
            grdData.DisplayLayout.Bands[0].Columns["Status"].Width = 125;
            grdData.DisplayLayout.Bands[0].Columns["StateTo"].Header.VisiblePosition = 0;
            grdData.DisplayLayout.Bands[0].Columns["StateTo"].Header.Caption = LocalizeKey("Co_MultiChange_StateTo", "Status");
            grdData.DisplayLayout.Bands[0].Columns["StateTo"].Width = 150;
            grdData.DisplayLayout.Bands[0].Columns["Icon"].Header.VisiblePosition = 0;
            grdData.DisplayLayout.Bands[0].Columns["Icon"].Header.Caption = "";
            grdData.DisplayLayout.Bands[0].Columns["Icon"].Width = 25;

            // Every column is read-only except StateTo, the only cell the user can change.
            foreach (var column in grdData.DisplayLayout.Bands[0].Columns) {
                column.CellActivation = Activation.NoEdit;
            }

            grdData.DisplayLayout.Bands[0].Columns["StateTo"].CellActivation = Activation.AllowEdit;

            grdData.DisplayLayout.Override.AllowAddNew = AllowAddNew.No;
            grdData.DisplayLayout.Override.AllowDelete = DefaultableBoolean.False;
            grdData.DisplayLayout.Override.AllowUpdate = DefaultableBoolean.True;
            grdData.DisplayLayout.Override.CellClickAction = CellClickAction.RowSelect;
            grdData.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.SortMulti;
            grdData.DisplayLayout.Override.RowSelectors = DefaultableBoolean.False;
            grdData.DisplayLayout.ViewStyle = ViewStyle.SingleBand;

            // Re-runs grdData_InitializeRow for all rows, which applies the usedIds filter and
            // builds each row's state list.
            grdData.Rows.Refresh(RefreshRow.FireInitializeRow);
        }

        /// <summary>
        /// Hides every column, then shows the passed ones in the order given.
        /// </summary>
        private void ApplyPassedColumns() {
            var tempBand = grdData.DisplayLayout.Bands[0];

            foreach (var column in tempBand.Columns) {
                column.Hidden = true;
            }

            // pos only grows for keys found in the band. Passed keys A, X, B with X missing give A
            // position 0 and B position 1.
            int pos = 0;
            foreach (var (columnKey, columnCaption) in ViewModel.PassedColumns) {
                if (!tempBand.Columns.Exists(columnKey)) {
                    continue;
                }

                tempBand.Columns[columnKey].Hidden = false;
                tempBand.Columns[columnKey].Header.Caption = columnCaption;
                tempBand.Columns[columnKey].Header.VisiblePosition = pos++;
            }

            // These three are shown whatever PassedColumns contains; RefreshData then moves them
            // to the front.
            foreach (var alias in new[] { "Status", "StateTo", "Icon" }) {
                tempBand.Columns[alias].Hidden = false;
            }
        }

        private void grdData_InitializeRow(object sender, InitializeRowEventArgs e) {
            if (stopPainting) {
                return;
            }

            // A row with no id is removed; Delete(false) asks the user nothing.
            if (e.Row.Cells[ViewModel.IdColumnKey].Value == null || e.Row.Cells[ViewModel.IdColumnKey].Value is DBNull) {
                e.Row.Delete(false);
                return;
            }

            // Rows start hidden and become visible only if the id parses and is in usedIds.
            e.Row.Hidden = true;
            if (Guid.TryParse(e.Row.Cells[ViewModel.IdColumnKey].Value.ToString(), out var rowId) == false || usedIds.Contains(rowId) == false) {
                return;
            }

            e.Row.Hidden = false;

            // A non-null Tag means the user picked a target, so the list, value and colours are
            // left as they are.
            if (e.Row.Cells["StateTo"].Tag != null) {
                return;
            }

            e.Row.Cells["Status"].Value = SharedStringsHelper.Text("Co_MultiChange_NotChanged", "Not changed");
            var item = new ValueList();

            // GetAvailableShifts supplies the options; the first one is preselected as the row's
            // target.
            var aShifts = ViewModel.GetAvailableShifts(Guid.Parse(e.Row.Cells[ViewModel.IdColumnKey].Value.ToString()));
            if (aShifts != null && aShifts.Count > 0) {
                foreach (var oV in aShifts) {
                    item.ValueListItems.Add(new ValueListItem(oV, oV.Name));
                }

                e.Row.Cells["StateTo"].ValueList = item;
                e.Row.Cells["StateTo"].Value = ((ValueList)e.Row.Cells["StateTo"].ValueList).ValueListItems[0].DataValue as StateShiftVO;

                grdData.DisplayLayout.Bands[0].Columns["StateTo"].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
                grdData.DisplayLayout.Bands[0].Columns["StateTo"].CellActivation = Activation.AllowEdit;

                // Several options mean the preselected one may not be the intended one, so the row
                // gets the warning icon and yellow background; a single option gets the ready icon
                // and green.
                if (item.ValueListItems.Count > 1) {
                    e.Row.Cells["Icon"].Value = ImageListFRM.Instance.ilstGetImageFromName("warning.png");
                    e.Row.Appearance.BackColor = Color.FromArgb(240, 240, 170);
                } else {
                    e.Row.Cells["Icon"].Value = ImageListFRM.Instance.ilstGetImageFromName("arrow_right.png");
                    e.Row.Appearance.BackColor = Color.FromArgb(170, 240, 170);
                }
            } else {
                // With no options, StateTo is set to an empty string, and ChangeStates passes over
                // rows with that value.
                e.Row.Cells["Icon"].Value = ImageListFRM.Instance.ilstGetImageFromName("error.png");
                e.Row.Appearance.BackColor = Color.FromArgb(240, 170, 170);
                e.Row.Cells["Status"].Value = LocalizeKey("Co_MultiChange_NotAllowed", "No changes allowed");
                e.Row.Cells["StateTo"].Value = "";
            }
        }

        /// <summary>
        /// Flattens the rows into outRows, child bands included, leaving out group-by rows but
        /// still descending into their child bands.
        /// </summary>
        private void TraverseAllRowsHelper(RowsCollection rows, List<UltraGridRow> outRows) {
            foreach (var row in rows) {
                if (row is not UltraGridGroupByRow) {
                    outRows.Add(row);
                }

                if (row.ChildBands != null) {
                    foreach (UltraGridChildBand childBand in row.ChildBands) {
                        TraverseAllRowsHelper(childBand.Rows, outRows);
                    }
                }
            }
        }

        /// <summary>
        /// Rows are processed one at a time; each ChangeStatus call is awaited before the next row
        /// starts.
        /// </summary>
        private async Task ChangeStates() {
            btnChangeStates.Enabled = false;
            // Keeps InitializeRow from rebuilding rows while their cells are updated below.
            stopPainting = true;

            var changedCount = 0;
            var rows = new List<UltraGridRow>();
            TraverseAllRowsHelper(grdData.Rows, rows);
            // The flattened list is built before the loop, so updating cells does not change which
            // rows get visited.
            foreach (UltraGridRow row in rows) {
                var start = DateTime.Now;

                // Only visible rows with a chosen target state and an id are sent to ChangeStatus.
                if (!row.Hidden && row.Cells != null && row.Cells["StateTo"].Value != null && row.Cells["StateTo"].Value is not DBNull && row.Cells["StateTo"].Value != "" && row.Cells[ViewModel.IdColumnKey].Value != null) {
                    var stateTo = (StateShiftVO)row.Cells["StateTo"].Value;
                    var success = await ViewModel.ChangeStatus(Guid.Parse(row.Cells[ViewModel.IdColumnKey].Value.ToString()), stateTo);
                    if (success.Success) {
                        row.Cells["Status"].Value = LocalizeKey("Co_MultiChange_Changed", "Status changed");
                        row.Appearance.BackColor = Color.FromArgb(170, 240, 170);
                        row.Cells["Icon"].Value = ImageListFRM.Instance.ilstGetImageFromName("ok.png");
                        changedCount++;
                        // The new state's type name is written into every alias column the row
                        // has, so the grid shows the new state without a reload.
                        foreach (var alias in ViewModel.StateToColumnAliases) {
                            if (row.Cells.Exists(alias)) {
                                row.Cells[alias].Value = stateTo.StateTo.TypeName;
                            }
                        }

                        // Clearing the Tag lets the next InitializeRow rebuild this row's options
                        // from its new state.
                        row.Cells["StateTo"].Tag = null;
                    } else if (!string.IsNullOrEmpty(success.Message)) {
                        row.Cells["Status"].Value = LocalizeKey("Co_MultiChange_CantChange", "Status can't be changed");
                        row.Appearance.BackColor = Color.FromArgb(240, 170, 170);
                        row.Cells["Icon"].Value = ImageListFRM.Instance.ilstGetImageFromName("error.png");
                        row.Cells["Status"].ToolTipText = success.Message;
                    }

                    Log.Information("ChangeState took {0} ms", DateTime.Now.Subtract(start).TotalMilliseconds);
                }
            }

            stopPainting = false;

            lblInfo.Text = string.Format(LocalizeKey("Co_MultiChange_Info", "Contract states changed: {0}"), changedCount);
            // The button stays disabled until RefreshData runs.
            btnChangeStates.Enabled = false;
        }

        /// <summary>
        /// Errors thrown by ChangeStates are shown to the user; the finally block resets
        /// stopPainting, which ChangeStates resets only when it finishes normally.
        /// </summary>
        private async void btnChangeStates_Click(object sender, EventArgs e) {
            try {
                await ChangeStates();
            } catch (Exception ex) {
                AppSession.showErrorMessage(ex);
            } finally {
                stopPainting = false;
            }
        }

        private void btnRefresh_Click(object sender, EventArgs e) {
            RefreshData();
        }

        private void btnCancel_Click(object sender, EventArgs e) {
            Close();
        }

        /// <summary>
        /// The picked StateShiftVO goes into both Value and Tag; the Tag makes InitializeRow keep
        /// the choice.
        /// </summary>
        private void grdData_CellListSelect(object sender, CellEventArgs e) {
            if (e.Cell.ValueList.SelectedItemIndex >= 0) {
                stopPainting = true;
                e.Cell.Value = ((ValueList)e.Cell.ValueList).ValueListItems[e.Cell.ValueList.SelectedItemIndex].DataValue as StateShiftVO;
                e.Cell.Tag = ((ValueList)e.Cell.ValueList).ValueListItems[e.Cell.ValueList.SelectedItemIndex].DataValue as StateShiftVO;
                stopPainting = false;
            }
        }

        /// <summary>
        /// Fills cmbSetState with only the target states that every selected row offers.
        /// </summary>
        private void grdData_AfterSelectChange(object sender, AfterSelectChangeEventArgs e) {
            var optionsForSelected = new List<List<StateShiftVO>>();
            foreach (UltraGridRow row in grdData.Selected.Rows) {
                // If any selected row has no state list, all collected options are dropped, so the
                // combo ends up empty.
                if (row.Cells == null || row.Cells["StateTo"].ValueList == null) {
                    optionsForSelected.Clear();
                    break;
                }

                optionsForSelected.Add(((ValueList)row.Cells["StateTo"].ValueList).ValueListItems.All.Cast<ValueListItem>().Select(z => z.DataValue as StateShiftVO).ToList());
            }

            // Keeps the options found in every row's list, matched with StateShiftVO equality.
            // Rows offering {A, B} and {B, C} give {B}.
            var common = optionsForSelected.SelectMany(x => x).Where(y => optionsForSelected.All(z => z.Contains(y))).Distinct();

            cmbSetState.Items.Clear();
            cmbSetState.Text = "";

            if (common != null) {
                cmbSetState.Items.AddRange(common.Select(x => new ValueListItem(x, x.DisplayName)).ToArray());
            }
        }

        /// <summary>
        /// Returns when no item is selected.
        /// </summary>
        private void cmbSetState_ValueChanged(object sender, EventArgs e) {
            if (cmbSetState.SelectedItem == null) {
                return;
            }

            stopPainting = true;

            // Each row is matched by Id rather than by object, so it gets the StateShiftVO from
            // its own list; rows with no matching Id keep their value.
            var desiredStateId = (cmbSetState.SelectedItem.DataValue as StateShiftVO).Id;

            foreach (UltraGridRow row in grdData.Selected.Rows) {
                if (!row.Hidden && row.Cells != null && row.Cells[ViewModel.IdColumnKey].Value != null) {
                    var targetValue = ((ValueList)row.Cells["StateTo"].ValueListResolved).ValueListItems.All.Cast<ValueListItem>().FirstOrDefault(x => (x.DataValue as StateShiftVO).Id == desiredStateId);

                    if (targetValue != null) {
                        row.Cells["StateTo"].Value = targetValue.DataValue;
                        row.Cells["StateTo"].Tag = row.Cells["StateTo"].Value;
                    }
                }
            }

            stopPainting = false;
        }
    }
}
