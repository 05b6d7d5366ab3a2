/*
 * Shows a list of target groups in a grid as a modal choice and returns the one picked. The caller
 * sets SelectedTargetGroup first and then TargetGroups, because the TargetGroups setter fills the
 * grid and preselects the row whose Id matches the current selection. OK maps the selected row
 * back to its item through the hidden Guid column and checks it with
 * DynFldItemBO.isTargetGroupValid. An invalid choice sets DialogResult to Abort, and the Closing
 * handler then keeps the dialog open.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using welvolor.Common.Utils;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;

using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;

using welvolor.dalnetix.Core.Values;
namespace TelsaVio.Client.Win.App.Forms.Activity
{
    public class ChooseTargetGroupFRM : AppBaseForm
    {
        #region designer fields
        private Container components;
        private UltraGrid grdTargetGroups;
        private UltraButton cmdOK;
        private UltraButton cmdCancel;
        #endregion

        #region other fields
        /// <summary>
        /// Serves both as the preselection going in and as the result coming out after OK.
        /// </summary>
        private DynFldItemVO _selectedDynFldItemVO = null;
        private ArrayList _targetGroups = null;
        /// <summary>
        /// One table, "Main", bound to the grid; its rows are rebuilt each time TargetGroups is
        /// assigned.
        /// </summary>
        DataSet _dataset = null;
        #endregion

        #region constructors
        public ChooseTargetGroupFRM()
        {
            // The designer call must come first, since InitializeComponents binds and localizes
            // the grid it creates.
            InitializeComponent();
            InitializeComponents();
        }
        #endregion

        #region public properties
        /// <summary>
        /// Hidden from designer serialization so the form designer does not write this runtime
        /// value into generated code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DynFldItemVO SelectedTargetGroup
        {
            get															{	return _selectedDynFldItemVO;				}
            set
            {
                _selectedDynFldItemVO = value;
            }
        }

        /// <summary>
        /// Assigning this list rebuilds the grid at once; a null list makes refreshData throw
        /// inside the foreach.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ArrayList TargetGroups
        {
            get															{	return _targetGroups;								}
            set
            {
                _targetGroups = value;
                refreshData();
            }
        }
        #endregion

        #region form events
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ChooseTargetGroupFRM));
            this.grdTargetGroups = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.cmdOK = new Infragistics.Win.Misc.UltraButton();
            this.cmdCancel = new Infragistics.Win.Misc.UltraButton();
            ((ISupportInitialize)(this.grdTargetGroups)).BeginInit();
            this.SuspendLayout();
            // 
            // grdTargetGroups
            // 
            this.grdTargetGroups.Cursor = System.Windows.Forms.Cursors.Hand;
            this.grdTargetGroups.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            this.grdTargetGroups.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.grdTargetGroups.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.grdTargetGroups.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.grdTargetGroups.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.grdTargetGroups.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.grdTargetGroups.Dock = System.Windows.Forms.DockStyle.Top;
            this.grdTargetGroups.Location = new System.Drawing.Point(0, 0);
            this.grdTargetGroups.Name = "grdTargetGroups";
            this.grdTargetGroups.Size = new System.Drawing.Size(352, 226);
            this.grdTargetGroups.TabIndex = 3;
            // 
            // cmdOK
            // 
            this.cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdOK.Location = new System.Drawing.Point(184, 234);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(75, 25);
            this.cmdOK.TabIndex = 1;
            this.cmdOK.Text = "OK";
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(265, 234);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 25);
            this.cmdCancel.TabIndex = 2;
            this.cmdCancel.Text = "Cancel";
            // 
            // ChooseTargetGroupFRM
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(352, 266);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.grdTargetGroups);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Name = "ChooseTargetGroupFRM";
            this.Text = "ChooseTargetGroupFRM";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ChooseTargetGroupFRM_Closing);
            ((ISupportInitialize)(this.grdTargetGroups)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #endregion

        #region private methods
        /// <summary>
        /// Replaces all grid rows with the current list, then reselects the preset item if one
        /// matches.
        /// </summary>
        private void refreshData()
        {
            initializeGrid();

            // Clearing first keeps repeated assignments from piling up rows; a duplicate Id in the
            // list would violate the primary key on Rows.Add.
            _dataset.Tables[0].Clear();
            foreach (DynFldItemVO vo in _targetGroups)
            {
                DataRow row = _dataset.Tables[0].NewRow();

                row["cID"] = vo.Id;
                row["cCaption"] = vo.Caption;
                row["cValidFrom"] = vo.ValidFrom;
                row["cValidTo"] = vo.ValidTo;

                _dataset.Tables[0].Rows.Add(row);
            }

            // Drops any earlier selection so that at most one row, the matching one, ends up
            // selected.
            grdTargetGroups.Selected.Rows.Clear();

            if (_selectedDynFldItemVO != null)
            {
                for (int i = 0; i < grdTargetGroups.Rows.Count; i++)
                {
                    UltraGridRow row = grdTargetGroups.Rows[i];

                    // Only the first matching row is selected and made active; if nothing matches,
                    // no row is selected.
                    if (row.Cells["cId"].Value.Equals(_selectedDynFldItemVO.Id))
                    {
                        grdTargetGroups.Selected.Rows.AddRange(new UltraGridRow[] { row });
                        grdTargetGroups.ActiveRow = row;
                        break;
                    }
                }
            }
        }

        private void InitializeComponents()
        {
            // initializeDS reports its own errors, so this outer catch only stops the constructor
            // from failing.
            try { this.initializeDS(); }
            catch { }

            Text = LocalizationHelper.Instance.getResString(this, "ChooseTargetGroup_frmCaption", Text);
            this.localizeFormControls(this);
            // Works on Bands[0], which exists only after the grid has been bound to the dataset.
            CommonGuiServices.localizeGrid(this, grdTargetGroups, grdTargetGroups.DisplayLayout.Bands[0]);
            WinFormStyleHelper.Instance.LoadResources(this);
        }

        private void initializeDS()
        {
            try
            {
                _dataset = new DataSet("TargetGroups");
                _dataset.Tables.Add("Main");
                _dataset.Tables[0].Columns.Add("cId", typeof(Guid));
                _dataset.Tables[0].Columns.Add("cCaption", typeof(string));
                _dataset.Tables[0].Columns.Add("cValidFrom", typeof(System.DateTime));
                _dataset.Tables[0].Columns.Add("cValidTo", typeof(System.DateTime));
                // Makes the Guid Id unique in the table.
                _dataset.Tables[0].PrimaryKey = new DataColumn[]{_dataset.Tables[0].Columns["cId"]};

                grdTargetGroups.DataSource = _dataset;
            }
            catch (Exception exc)										{	AppSession.showErrorMessage(exc);	}
        }

        private void initializeGrid()
        {
            try
            {
                grdTargetGroups.DisplayLayout.Bands[0].Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
                grdTargetGroups.DisplayLayout.Bands[0].Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
                grdTargetGroups.DisplayLayout.Bands[0].Override.CellClickAction = CellClickAction.RowSelect;
                // The Id is kept only for mapping rows back to items and is not shown.
                grdTargetGroups.DisplayLayout.Bands[0].Columns["cId"].Hidden = true;
            }
            catch (Exception exc)										{	AppSession.showErrorMessage(exc);	}
        }

        /// <summary>
        /// With no row selected, the earlier value of _selectedDynFldItemVO, preset or null, is
        /// what gets validated.
        /// </summary>
        private void cmdOK_Click(object sender, System.EventArgs e)
        {
            if (grdTargetGroups.Selected.Rows.Count > 0)
            {
                Guid selectedId = (Guid)grdTargetGroups.Selected.Rows[0].Cells["cId"].Value;

                foreach (DynFldItemVO item in _targetGroups)
                {
                    if (item.Id.Equals(selectedId))
                    {
                        _selectedDynFldItemVO = item;
                        break;
                    }
                }
            }

            // The check uses the data owner's values and whether the user may configure system
            // logon settings.
            if (!DynFldItemBO.isTargetGroupValid(_selectedDynFldItemVO, AppSession.Instance.DataOwnerUser.Values, AppSession.Instance.IsUserInRole(SectionType.UsersGroups, ActionType.ConfigureSystemLogonSettings)))
            {
                AppMessageBox.Show(SharedStringsHelper.Text("msgInvalidSelectedTargetGroup", "You have selected a target group that is no longer valid. Please select another one."), SharedStringsHelper.Text("txtConfigurationError", "Configuration Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Assigning a DialogResult starts closing the modal form; Abort is caught in
                // ChooseTargetGroupFRM_Closing so the user can pick again.
                this.DialogResult = DialogResult.Abort;
                return;
            }

            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Cancels only the Abort close from cmdOK_Click; OK and Cancel close normally.
        /// </summary>
        private void ChooseTargetGroupFRM_Closing(object sender, CancelEventArgs e)
        {
            if (this.DialogResult == DialogResult.Abort)
                e.Cancel = true;
        }
        #endregion
    }
}
