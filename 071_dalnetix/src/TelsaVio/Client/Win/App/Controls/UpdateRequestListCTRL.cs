/*
 * A WinForms user control that lists update-request objects in an Infragistics grid bound to an
 * in-memory DataSet with one table. Setting UpdateRequests sorts the list, clears and refills the
 * table row by row, and then restores the previous selection by Id. Selection changes,
 * double-clicks on a row, row deletion and the "today only" checkbox are all passed to the host as
 * ActionRequested events that carry the selected objects. The host decides what happens next. The
 * table is built only at runtime, so refreshData does nothing in the designer. Each row's selector
 * colour comes from the status of the list object with the same Id.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Core.Values;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;

namespace TelsaVio.Client.Win.App.Controls
{
    public class UpdateRequestListCTRL : AppBaseUserControl
    {
        private MultiSortGrid grdMain;
        /// <summary>
        /// Source list behind the grid. The table is rebuilt from it, and every Id lookup
        /// (selection, row colouring) scans it linearly.
        /// </summary>
        private ArrayList _updateRequestBOs;
        /// <summary>
        /// Stays null in design mode because initializeItemsDS is skipped there. refreshData checks
        /// it for that reason.
        /// </summary>
        private DataSet _updateRequestDS;
        private UltraLabel lblCount;
        private UltraLabel lblCountValue;
        private UltraCheckEditor chkShowTodayRequestOnly;
        /// <summary>
        /// Backing value for ShowShowTodayRequestsOnlyButton. The setter also applies it to the
        /// checkbox.
        /// </summary>
        private bool _showShowTodayRequestsOnlyButton;
        private System.ComponentModel.Container components;

        /// <summary>
        /// InitializeComponent must run first because InitializeComponents binds and localizes the
        /// grid it creates.
        /// </summary>
        public UpdateRequestListCTRL()
        {
            InitializeComponent();
            InitializeComponents();
        }

        private void InitializeComponents()
        {
            // In the designer no data set is built, so the grid stays unbound.
            if (IsDesignMode)
                return;
            // Binding the data set gives Bands[0] its columns, which the localization calls below
            // work on.
            initializeItemsDS();
            localizeUserControlControls(this);
            CommonGuiServices.localizeGrid(this, grdMain, grdMain.DisplayLayout.Bands[0]);
            grdMain.DisplayLayout.GroupByBox.Prompt = LocalizationHelper.Instance.getResString(this, "GridGroupByBoxPrompt", grdMain.DisplayLayout.GroupByBox.Prompt);
            grdMain.HeaderTooltipMessage = LocalizeKey("toolHoldShiftForMultiSort", "Hold shift to add the column to multi-column sorting");
        }


        /// <summary>
        /// Lays out the grid, the count labels and the checkbox, and wires the grid and checkbox
        /// events. Header clicks add columns to a multi-column sort, and row filters only change
        /// row appearance instead of hiding rows.
        /// </summary>
        private void InitializeComponent()
        {
            UltraGridBand ultraGridBand1 = new UltraGridBand("", -1);
            grdMain = new MultiSortGrid();
            lblCount = new UltraLabel();
            lblCountValue = new UltraLabel();
            chkShowTodayRequestOnly = new UltraCheckEditor();
            ((System.ComponentModel.ISupportInitialize)(grdMain)).BeginInit();
            SuspendLayout();
            // 
            // grdMain
            // 
            grdMain.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.grdMain.Cursor = Cursors.Hand;
            this.grdMain.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            ultraGridBand1.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.grdMain.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.grdMain.DisplayLayout.Override.RowFilterAction = Infragistics.Win.UltraWinGrid.RowFilterAction.AppearancesOnly;
            this.grdMain.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.MultiBand;
            this.grdMain.HeaderTooltipMessage = null;
            this.grdMain.Location = new System.Drawing.Point(0, 0);
            this.grdMain.Name = "grdMain";
            this.grdMain.Size = new System.Drawing.Size(488, 248);
            this.grdMain.TabIndex = 1;
            this.grdMain.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.grdMain_AfterSelectChange);
            this.grdMain.BeforeRowsDeleted += new Infragistics.Win.UltraWinGrid.BeforeRowsDeletedEventHandler(this.grdMain_BeforeRowsDeleted);
            this.grdMain.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grdMain_InitializeRow);
            this.grdMain.DoubleClick += new EventHandler(grdMain_DoubleClick);
            // 
            // lblCount
            // 
            lblCount.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblCount.AutoSize = true;
            lblCount.Location = new System.Drawing.Point(8, 256);
            lblCount.Name = "lblCount";
            lblCount.Size = new System.Drawing.Size(38, 14);
            lblCount.TabIndex = 2;
            lblCount.Text = "Count:";
            // 
            // lblCountValue
            // 
            lblCountValue.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblCountValue.AutoSize = true;
            lblCountValue.Location = new System.Drawing.Point(56, 256);
            lblCountValue.Name = "lblCountValue";
            lblCountValue.Size = new System.Drawing.Size(10, 14);
            lblCountValue.TabIndex = 3;
            lblCountValue.Text = "0";
            // 
            // chkShowTodayRequestOnly
            // 
            chkShowTodayRequestOnly.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            chkShowTodayRequestOnly.Location = new System.Drawing.Point(279, 256);
            chkShowTodayRequestOnly.Name = "chkShowTodayRequestOnly";
            chkShowTodayRequestOnly.Size = new System.Drawing.Size(192, 17);
            chkShowTodayRequestOnly.TabIndex = 4;
            chkShowTodayRequestOnly.Text = "Show today's requests only";
            chkShowTodayRequestOnly.CheckedChanged += new EventHandler(chkShowTodayRequestOnly_CheckedChanged);
            // 
            // UpdateRequestListCTRL
            // 
            Controls.Add(chkShowTodayRequestOnly);
            Controls.Add(lblCountValue);
            Controls.Add(lblCount);
            Controls.Add(this.grdMain);
            Name = "UpdateRequestListCTRL";
            Size = new System.Drawing.Size(488, 280);
            ((System.ComponentModel.ISupportInitialize)(grdMain)).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }

        /// <summary>
        /// Releases the designer container when disposing, then lets the base control release its
        /// own resources.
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
        /// Assigning a list sorts it in place, so the caller's list is reordered too. A null list
        /// gives an empty table and a count of "0".
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Collections.ArrayList UpdateRequests
        {
            get
            {
                return this._updateRequestBOs;
            }
            set
            {
                this._updateRequestBOs = value;
                if (this._updateRequestBOs != null)
                    this._updateRequestBOs.Sort(new UpdateRequestBO.UpdateRequestBOByDateCreatedDescSortComparer());
                // Selected request Ids are copied before refreshData because clearing and refilling
                // the table rebuilds the grid rows; rows with those Ids are selected afterwards.
                ArrayList selectedIds = new ArrayList();
                // Group-by rows are skipped, and the Guid type test also skips cells holding
                // DBNull.
                foreach (UltraGridRow selRow in this.grdMain.Selected.Rows)
                    if (!(selRow is UltraGridGroupByRow) && selRow.Cells["cId"].Value is Guid)
                        selectedIds.Add(selRow.Cells["cId"].Value);
                // Rebuilding the table recreates the grid rows, so the Ids collected above are the
                // only link to the old selection.
                this.refreshData();
                // With no prior selection, the first row becomes the active and selected row so
                // the host has something selected after loading.
                if (selectedIds.Count == 0)
                {
                    if (this.grdMain.Rows.Count > 0)
                    {
                        this.grdMain.Rows[0].Activate();
                        this.grdMain.Selected.Rows.AddRange(new UltraGridRow[1]
                        {
                this.grdMain.Rows[0]
                        });
                    }
                }
                else
                    foreach (UltraGridRow newRow in this.grdMain.Rows.GetRowEnumerator(GridRowType.DataRow, null, null))
                        if (selectedIds.Contains(newRow.Cells["cId"].Value))
                            this.grdMain.Selected.Rows.Add(newRow);
            }
        }

        /// <summary>
        /// Built fresh from the grid selection on each read, so it reflects the rows selected at
        /// that moment.
        /// </summary>
        public System.Collections.ArrayList SelectedUpdateRequests
        {
            get
            {
                return this.getSelectedUpdateRequests();
            }
        }

        /// <summary>
        /// Setting it both shows and enables the checkbox, or hides and disables it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowShowTodayRequestsOnlyButton
        {
            get
            {
                return this._showShowTodayRequestsOnlyButton;
            }
            set
            {
                this._showShowTodayRequestsOnlyButton = value;
                this.ShowTodayRequestsOnlyButton(this._showShowTodayRequestsOnlyButton);
            }
        }

        /// <summary>
        /// Changing the value raises CheckedChanged, which sends a Refresh action to the host.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool TodayRequestsOnlyButton_Checked
        {
            get
            {
                return this.chkShowTodayRequestOnly.Checked;
            }
            set
            {
                this.chkShowTodayRequestOnly.Checked = value;
            }
        }

        /// <summary>
        /// Public entry for rebuilding the table from _updateRequestBOs. It is a no-op until the
        /// data set exists.
        /// </summary>
        public void refreshData()
        {
            if (_updateRequestDS == null)
                return;
            refreshItemsDS();
        }

        /// <summary>
        /// Turning group-by off also clears the sorted columns in every band. Group-by columns are
        /// kept among the sorted columns, so this removes any grouping and sorting the user
        /// applied.
        /// </summary>
        public void enableGridGroupBy(bool enable)
        {
            grdMain.DisplayLayout.Override.AllowGroupBy = enable ? DefaultableBoolean.True : DefaultableBoolean.False;
            if (enable)
            {
                grdMain.DisplayLayout.ViewStyleBand = ViewStyleBand.OutlookGroupBy;
            }
            else
            {
                grdMain.DisplayLayout.ViewStyleBand = ViewStyleBand.Vertical;
                foreach (UltraGridBand band in grdMain.DisplayLayout.Bands)
                {
                    band.SortedColumns.Clear();
                }
            }
        }

        /// <summary>
        /// Clears the conditions of every column filter on the top-level rows.
        /// </summary>
        private void clearAllFilters()
        {
            foreach (ColumnFilter cf in grdMain.Rows.ColumnFilters)
                cf.FilterConditions.Clear();
        }


        /// <summary>
        /// Filters are cleared before filtering is switched off, so no filter conditions stay
        /// applied with no filter UI to remove them.
        /// </summary>
        public void allowGridFiltering(bool enable)
        {
            if (!enable)
                clearAllFilters();

            grdMain.DisplayLayout.Override.AllowRowFiltering = enable ? DefaultableBoolean.True : DefaultableBoolean.False;
        }

        /// <summary>
        /// Exports the grid as currently shown, using the base control's Excel export.
        /// </summary>
        public void export()
        {
            ExportToExcel(grdMain);
        }

        /// <summary>
        /// Builds the "Main" table with eleven columns and binds it to the grid. cId is the primary
        /// key, so two requests with the same Id make the refill throw at the second one.
        /// </summary>
        private void initializeItemsDS()
        {
            try
            {
                _updateRequestDS = new DataSet("UpdateRequests");
                _updateRequestDS.Tables.Add("Main");

                _updateRequestDS.Tables[0].Columns.Add("cId", typeof(Guid));
                _updateRequestDS.Tables[0].Columns.Add("cUserName", typeof(String));
                _updateRequestDS.Tables[0].Columns.Add("cType", typeof(String));
                _updateRequestDS.Tables[0].Columns.Add("cDateCreated", typeof(DateTime));
                _updateRequestDS.Tables[0].Columns.Add("cStatus", typeof(String));
                _updateRequestDS.Tables[0].Columns.Add("cDateClosed", typeof(DateTime));
                _updateRequestDS.Tables[0].Columns.Add("cAction", typeof(String));
                _updateRequestDS.Tables[0].Columns.Add("cNote", typeof(String));
                _updateRequestDS.Tables[0].Columns.Add("cOpNote", typeof(String));
                _updateRequestDS.Tables[0].Columns.Add("cServerTime", typeof(DateTime));
                _updateRequestDS.Tables[0].Columns.Add("cRefObjectDisplayName", typeof(String));

                _updateRequestDS.Tables[0].PrimaryKey = new DataColumn[1] { _updateRequestDS.Tables[0].Columns["cId"] };

                grdMain.DataSource = _updateRequestDS;

                UltraGridBand band = grdMain.DisplayLayout.Bands[0];

                // Hidden columns still get a visible position below, which keeps the column order
                // stable if they are shown.
                band.Columns["cId"].Hidden = true;
                band.Columns["cServerTime"].Hidden = true;
                band.Columns["cUserName"].Hidden = true;
                band.Columns["cOpNote"].Hidden = true;

                // Positions are handed out from 0 in the order listed. For example, cStatus gets 2
                // and cDateCreated gets 3, so the status column is shown before the creation date.
                int aVisiblePosition = 0;
                band.Columns["cId"].Header.VisiblePosition = aVisiblePosition++;
                band.Columns["cUserName"].Header.VisiblePosition = aVisiblePosition++;
                band.Columns["cStatus"].Header.VisiblePosition = aVisiblePosition++;
                band.Columns["cDateCreated"].Header.VisiblePosition = aVisiblePosition++;
                band.Columns["cDateClosed"].Header.VisiblePosition = aVisiblePosition++;
                band.Columns["cRefObjectDisplayName"].Header.VisiblePosition = aVisiblePosition++;
                band.Columns["cType"].Header.VisiblePosition = aVisiblePosition++;
                band.Columns["cAction"].Header.VisiblePosition = aVisiblePosition++;
                band.Columns["cNote"].Header.VisiblePosition = aVisiblePosition++;
                band.Columns["cOpNote"].Header.VisiblePosition = aVisiblePosition++;
                band.Columns["cServerTime"].Header.VisiblePosition = aVisiblePosition++;

                // Every column is read-only; the grid is only a viewer.
                band.Columns["cId"].CellActivation = Activation.NoEdit;
                band.Columns["cUserName"].CellActivation = Activation.NoEdit;
                band.Columns["cType"].CellActivation = Activation.NoEdit;
                band.Columns["cDateCreated"].CellActivation = Activation.NoEdit;
                band.Columns["cStatus"].CellActivation = Activation.NoEdit;
                band.Columns["cDateClosed"].CellActivation = Activation.NoEdit;
                band.Columns["cType"].CellActivation = Activation.NoEdit;
                band.Columns["cAction"].CellActivation = Activation.NoEdit;
                band.Columns["cNote"].CellActivation = Activation.NoEdit;
                band.Columns["cOpNote"].CellActivation = Activation.NoEdit;
                band.Columns["cServerTime"].CellActivation = Activation.NoEdit;
                band.Columns["cRefObjectDisplayName"].CellActivation = Activation.NoEdit;

                // Dates are shown as day, month and four-digit year separated by dots.
                band.Columns["cDateCreated"].Format = "dd.MM.yyyy";
                band.Columns["cDateClosed"].Format = "dd.MM.yyyy";

                band.Columns["cNote"].CellMultiLine = DefaultableBoolean.True;
                band.Columns["cOpNote"].CellMultiLine = DefaultableBoolean.True;

                // Clicking any cell selects the whole row instead of a cell, which the
                // selection-based handlers depend on.
                grdMain.DisplayLayout.Override.CellClickAction = CellClickAction.RowSelect;

                // The note column is shown only to users with the add-note role. The operator note
                // column stays hidden either way.
                bool canAdd = AppSession.Instance.IsUserInRole(SectionType.UpdateRequest, ActionType.AddUpdateRequestNote);
                band.Columns["cNote"].Hidden = !canAdd;
            }
            catch (Exception e)
            {
                AppSession.showErrorMessage(e);
            }
        }

        /// <summary>
        /// Clearing the rows first makes each call replace the table contents instead of adding to
        /// them.
        /// </summary>
        private void refreshItemsDS()
        {
            try
            {
                DataTable dt = _updateRequestDS.Tables[0];
                dt.Rows.Clear();

                // An empty or missing list still ends with an empty table and a count of "0".
                if (_updateRequestBOs == null || _updateRequestBOs.Count == 0)
                {
                    lblCountValue.Text = "0";
                    return;
                }

                foreach (UpdateRequestBO req in _updateRequestBOs)
                {
                    DataRow dr = dt.NewRow();
                    dr["cId"] = req.Values.Id;
                    dr["cUserName"] = req.Values.Owner.DisplayName;
                    // The type, status and action texts are looked up under a prefixed key, with
                    // the unprefixed text as fallback. For example, status text s is looked up as
                    // "Status_" + s and shown as s if that key has no entry.
                    dr["cType"] = LocalizeKey("Type_" + req.Values.Type.TypeKey, req.Values.Type.DisplayName);
                    dr["cDateCreated"] = req.Values.DateCreated;
                    String s = UpdateRequestVO.MapStatusEnum(req.Values.Status);
                    dr["cStatus"] = LocalizeKey("Status_" + s, s);
                    // DateTime.MinValue means "not set" here. Such dates stay DBNull, so the cell
                    // is blank rather than showing the minimum date.
                    if (!req.Values.DateClosed.Equals(DateTime.MinValue))
                        dr["cDateClosed"] = req.Values.DateClosed;
                    s = UpdateRequestVO.MapReqActionEnum(req.Values.Action);

                    dr["cAction"] = LocalizeKey("Action_" + s, s);
                    dr["cNote"] = req.Values.Note;
                    dr["cOpNote"] = req.Values.OpNote;
                    if (!req.Values.ServerTime.Equals(DateTime.MinValue))
                        dr["cServerTime"] = req.Values.ServerTime;
                    dr["cRefObjectDisplayName"] = req.getReferencedObjectDisplayName();
                    // Adding the row makes the grid create its row, and the InitializeRow handler
                    // then colours it from the list.
                    dt.Rows.Add(dr);
                }

                // The count is the number of table rows. Filtering only changes how rows look, so
                // the count is the same as the number of listed rows.
                lblCountValue.Text = String.Format("{0}", dt.Rows.Count.ToString());

            }
            catch (Exception e)
            {
                AppSession.showErrorMessage(e);
            }
        }

        /// <summary>
        /// Maps selected grid rows back to list objects by Id. A selected group row adds its direct
        /// child rows. Each Id is looked up with a full scan of _updateRequestBOs.
        /// </summary>
        private ArrayList getSelectedUpdateRequests()
        {
            ArrayList issues = new ArrayList();

            for (int i = 0; i < grdMain.Selected.Rows.Count; i++)
            {
                UltraGridRow row = grdMain.Selected.Rows[i];

                if (row is UltraGridGroupByRow)
                {
                    UltraGridGroupByRow groupRow = (UltraGridGroupByRow)row;

                    for (int j = 0; j < groupRow.Rows.Count; j++)
                    {
                        UltraGridRow childRow = groupRow.Rows[j];

                        if (childRow.Cells != null)
                        {
                            if (childRow.Cells["cId"] != null)
                            {
                                // Rows without an Id are skipped so the Guid cast below cannot
                                // fail on DBNull.
                                if (childRow.Cells["cId"].Value != DBNull.Value)
                                {
                                    Guid rowId = (Guid)childRow.Cells["cId"].Value;
                                    foreach (UpdateRequestBO req in this._updateRequestBOs)
                                    {
                                        Guid itemId = req.Values.Id;
                                        if (itemId.Equals(rowId))
                                        {
                                            issues.Add(req);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {

                    if (row.Cells["cId"] != null)
                    {
                        if (row.Cells["cId"].Value != null)
                        {
                            if (row.Cells["cId"].Value != DBNull.Value)
                            {
                                Guid rowId = (Guid)row.Cells["cId"].Value;
                                foreach (UpdateRequestBO req in this._updateRequestBOs)
                                {
                                    Guid itemId = req.Values.Id;
                                    if (itemId.Equals(rowId))
                                    {
                                        issues.Add(req);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return issues;
        }

        /// <summary>
        /// Carries the requested action and the selected objects to the host. Cancel is read back
        /// only by the delete handler.
        /// </summary>
        public class ActionRequestedEventArgs : EventArgs
        {
            private RequestedActions _action;
            private ArrayList _updateRequestBOs;
            private bool _cancel;

            public RequestedActions Action
            {
                get
                {
                    return this._action;
                }
            }

            public ArrayList UpdateRequestBOs
            {
                get
                {
                    return this._updateRequestBOs;
                }
            }

            public bool Cancel
            {
                get
                {
                    return this._cancel;
                }
                set
                {
                    this._cancel = value;
                }
            }

            public ActionRequestedEventArgs(RequestedActions pAction, ArrayList pUpdateRequestBOs)
            {
                this._action = pAction;
                this._updateRequestBOs = pUpdateRequestBOs;
            }
        }

        public delegate void ActionRequestedEventHandler(object sender, ActionRequestedEventArgs e);
        /// <summary>
        /// Raised for every request passed to the host. The handler decides how to save, delete or
        /// reload.
        /// </summary>
        public event ActionRequestedEventHandler OnActionRequestedEventHandler;

        /// <summary>
        /// Of these values, this control's own handlers raise Select, DoubleClick, Delete and
        /// Refresh.
        /// </summary>
        public enum RequestedActions : byte
        {
            None,
            Save,
            AddNew,
            Clone,
            Select,
            Delete,
            Refresh,
            DoubleClick,
        }

        protected void OnActionRequested(ActionRequestedEventArgs e)
        {
            // The null check lets the control work when no host has subscribed.
            if (OnActionRequestedEventHandler != null)
                OnActionRequestedEventHandler(this, e);
        }

        /// <summary>
        /// Also fires during the reselection done by the UpdateRequests setter, so the host hears
        /// about the restored selection.
        /// </summary>
        private void grdMain_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
        {
            this.OnActionRequested(new ActionRequestedEventArgs(RequestedActions.Select, SelectedUpdateRequests));
        }

        private void grdMain_DoubleClick(object sender, EventArgs e)
        {
            // DoubleClick fires for any part of the grid. Hit-testing the cursor position
            // converted to grid coordinates filters out headers, scroll bars and empty space.
            Infragistics.Win.UIElement uiElement = this.grdMain.DisplayLayout.UIElement.ElementFromPoint(grdMain.PointToClient(Cursor.Position));
            if (uiElement == null)
                return;
            // Only a double-click inside a row's UI element counts.
            if (uiElement.GetAncestor(typeof(RowUIElement)) == null)
                return;
            this.OnActionRequested(new ActionRequestedEventArgs(RequestedActions.DoubleClick, SelectedUpdateRequests));
        }

        /// <summary>
        /// Status colours: Accepted is green, Rejected red, Submitted and NeedMoreInfo yellow,
        /// Unknown and New blue, and Closed light yellow. Any other status keeps the default
        /// selector colour.
        /// </summary>
        private void updateRowProperties(Infragistics.Win.UltraWinGrid.UltraGridRow pRow)
        {
            try
            {
                // If the Id is not in the list, findRequestById returns null. The resulting
                // exception is caught below and shown to the user.
                Guid reqId = (Guid)pRow.Cells["cId"].Value;
                UpdateRequestBO bo = this.findRequestById(reqId);

                switch (bo.Values.Status)
                {
                    case UpdateRequestVO.UpdateRequestStatus.Accepted:
                        pRow.RowSelectorAppearance.BackColor = Color.Green;
                        break;
                    case UpdateRequestVO.UpdateRequestStatus.Rejected:
                        pRow.RowSelectorAppearance.BackColor = Color.Red;
                        break;
                    case UpdateRequestVO.UpdateRequestStatus.Submitted:
                    case UpdateRequestVO.UpdateRequestStatus.NeedMoreInfo:
                        pRow.RowSelectorAppearance.BackColor = Color.Yellow;
                        break;
                    case UpdateRequestVO.UpdateRequestStatus.Unknown:
                    case UpdateRequestVO.UpdateRequestStatus.New:
                        pRow.RowSelectorAppearance.BackColor = Color.Blue;
                        break;
                    case UpdateRequestVO.UpdateRequestStatus.Closed:
                        pRow.RowSelectorAppearance.BackColor = Color.LightYellow;
                        break;
                }
            }
            catch (Exception e)
            {
                AppSession.showErrorMessage(e);
            }
        }

        /// <summary>
        /// Runs whenever the grid creates or reinitializes a row, so colours follow each table
        /// refill.
        /// </summary>
        private void grdMain_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            updateRowProperties(e.Row);
        }

        /// <summary>
        /// Returns the first object with a matching Id, or null when none matches.
        /// </summary>
        private UpdateRequestBO findRequestById(Guid pId)
        {
            foreach (UpdateRequestBO bo in this._updateRequestBOs)
            {
                if (bo.Values.Id.Equals(pId))
                    return bo;
            }
            return null;
        }

        /// <summary>
        /// The host handles deletion: the grid's own confirmation prompt is turned off, and the
        /// handler's Cancel value decides whether the rows are removed.
        /// </summary>
        private void grdMain_BeforeRowsDeleted(object sender, BeforeRowsDeletedEventArgs e)
        {
            // The objects passed are taken from the current grid selection.
            ActionRequestedEventArgs arg = new ActionRequestedEventArgs(RequestedActions.Delete, this.SelectedUpdateRequests);
            this.OnActionRequested(arg);
            e.DisplayPromptMsg = false;
            e.Cancel = arg.Cancel;
        }

        /// <summary>
        /// Hides and disables the checkbox together, so a hidden checkbox cannot be toggled.
        /// </summary>
        private void ShowTodayRequestsOnlyButton(bool pEnable)
        {
            this.chkShowTodayRequestOnly.Enabled = pEnable;
            this.chkShowTodayRequestOnly.Visible = pEnable;
        }

        /// <summary>
        /// This control does not filter by date itself. It asks the host to refresh and passes the
        /// current selection.
        /// </summary>
        private void chkShowTodayRequestOnly_CheckedChanged(object sender, EventArgs e)
        {
            this.OnActionRequested(new ActionRequestedEventArgs(RequestedActions.Refresh, SelectedUpdateRequests));
        }
    }
}
