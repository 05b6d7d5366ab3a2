namespace Dalnetix.WinClient.Controls.TransferOrder
{
    partial class AsociatedTOListCTRL
    {
        private System.ComponentModel.IContainer components = null;

        private Infragistics.Win.UltraWinGrid.UltraGrid grdList;
        private System.Windows.Forms.FlowLayoutPanel panButtons;
        private Infragistics.Win.Misc.UltraButton cmdAdd;
        private Infragistics.Win.Misc.UltraButton cmdSave;
        private Infragistics.Win.Misc.UltraButton cmdDelete;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.grdList = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.panButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.cmdAdd = new Infragistics.Win.Misc.UltraButton();
            this.cmdSave = new Infragistics.Win.Misc.UltraButton();
            this.cmdDelete = new Infragistics.Win.Misc.UltraButton();
            this.panButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // grdList
            // 
            this.grdList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdList.Name = "grdList";
            this.grdList.TabIndex = 0;
            this.grdList.AfterRowActivate += new System.EventHandler(this.grdList_AfterRowActivate);
            // 
            // panButtons
            // 
            this.panButtons.Controls.Add(this.cmdAdd);
            this.panButtons.Controls.Add(this.cmdSave);
            this.panButtons.Controls.Add(this.cmdDelete);
            this.panButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panButtons.Name = "panButtons";
            this.panButtons.Size = new System.Drawing.Size(470, 32);
            this.panButtons.TabIndex = 1;
            // 
            // cmdAdd
            // 
            this.cmdAdd.Name = "cmdAdd";
            this.cmdAdd.Size = new System.Drawing.Size(90, 24);
            this.cmdAdd.TabIndex = 0;
            this.cmdAdd.Text = "Add";
            this.cmdAdd.Click += new System.EventHandler(this.cmdAdd_Click);
            // 
            // cmdSave
            // 
            this.cmdSave.Enabled = false;
            this.cmdSave.Name = "cmdSave";
            this.cmdSave.Size = new System.Drawing.Size(90, 24);
            this.cmdSave.TabIndex = 1;
            this.cmdSave.Text = "Save";
            this.cmdSave.Click += new System.EventHandler(this.cmdSave_Click);
            // 
            // cmdDelete
            // 
            this.cmdDelete.Enabled = false;
            this.cmdDelete.Name = "cmdDelete";
            this.cmdDelete.Size = new System.Drawing.Size(90, 24);
            this.cmdDelete.TabIndex = 2;
            this.cmdDelete.Text = "Delete";
            this.cmdDelete.Click += new System.EventHandler(this.cmdDelete_Click);
            // 
            // AsociatedTOListCTRL
            // 
            this.Controls.Add(this.grdList);
            this.Controls.Add(this.panButtons);
            this.Name = "AsociatedTOListCTRL";
            this.Size = new System.Drawing.Size(470, 249);
            this.panButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
