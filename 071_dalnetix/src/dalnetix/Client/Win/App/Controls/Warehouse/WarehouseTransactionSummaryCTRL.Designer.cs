namespace dalnetix.Client.Win.App.Controls.Warehouse
{
    partial class WarehouseTransactionSummaryCTRL
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            this.tlpHeader = new System.Windows.Forms.TableLayoutPanel();
            this.lblOperation = new Infragistics.Win.Misc.UltraLabel();
            this.txtOperation = new Infragistics.Win.Misc.UltraLabel();
            this.lblSource = new Infragistics.Win.Misc.UltraLabel();
            this.txtSource = new Infragistics.Win.Misc.UltraLabel();
            this.lblDestination = new Infragistics.Win.Misc.UltraLabel();
            this.txtDestination = new Infragistics.Win.Misc.UltraLabel();
            this.lblTrnNo = new Infragistics.Win.Misc.UltraLabel();
            this.txtTrnNo = new Infragistics.Win.Misc.UltraLabel();
            this.lblTransferDate = new Infragistics.Win.Misc.UltraLabel();
            this.txtTransferDate = new Infragistics.Win.Misc.UltraLabel();
            this.lblDescription = new Infragistics.Win.Misc.UltraLabel();
            this.txtDescription = new Infragistics.Win.Misc.UltraLabel();
            this.grdItems = new welvolor.dalnetix.Client.Win.App.Controls.SfMultiSortGrid();
            this.tlpHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlpHeader
            // 
            this.tlpHeader.ColumnCount = 4;
            this.tlpHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tlpHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tlpHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpHeader.Controls.Add(this.lblOperation, 0, 0);
            this.tlpHeader.Controls.Add(this.txtOperation, 1, 0);
            this.tlpHeader.Controls.Add(this.lblSource, 2, 0);
            this.tlpHeader.Controls.Add(this.txtSource, 3, 0);
            this.tlpHeader.Controls.Add(this.lblDestination, 0, 1);
            this.tlpHeader.Controls.Add(this.txtDestination, 1, 1);
            this.tlpHeader.Controls.Add(this.lblTrnNo, 2, 1);
            this.tlpHeader.Controls.Add(this.txtTrnNo, 3, 1);
            this.tlpHeader.Controls.Add(this.lblTransferDate, 0, 2);
            this.tlpHeader.Controls.Add(this.txtTransferDate, 1, 2);
            this.tlpHeader.Controls.Add(this.lblDescription, 2, 2);
            this.tlpHeader.Controls.Add(this.txtDescription, 3, 2);
            this.tlpHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.tlpHeader.Location = new System.Drawing.Point(0, 0);
            this.tlpHeader.Name = "tlpHeader";
            this.tlpHeader.RowCount = 3;
            this.tlpHeader.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this.tlpHeader.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this.tlpHeader.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this.tlpHeader.Size = new System.Drawing.Size(1066, 70);
            this.tlpHeader.TabIndex = 0;
            // 
            // lblOperation
            // 
            this.lblOperation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblOperation.Name = "whgrdOperation";
            this.lblOperation.Text = "Operation";
            // 
            // txtOperation
            // 
            this.txtOperation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtOperation.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.txtOperation.Name = "txtOperation";
            // 
            // lblSource
            // 
            this.lblSource.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblSource.Name = "whgrdSource";
            this.lblSource.Text = "Source";
            // 
            // txtSource
            // 
            this.txtSource.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtSource.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.txtSource.Name = "txtSource";
            // 
            // lblDestination
            // 
            this.lblDestination.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDestination.Name = "whgrdDestination";
            this.lblDestination.Text = "Destination";
            // 
            // txtDestination
            // 
            this.txtDestination.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtDestination.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.txtDestination.Name = "txtDestination";
            // 
            // lblTrnNo
            // 
            this.lblTrnNo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblTrnNo.Name = "whgrdTrnNo";
            this.lblTrnNo.Text = "Number";
            // 
            // txtTrnNo
            // 
            this.txtTrnNo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtTrnNo.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.txtTrnNo.Name = "txtTrnNo";
            // 
            // lblTransferDate
            // 
            this.lblTransferDate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblTransferDate.Name = "txtTransferDate";
            this.lblTransferDate.Text = "Transfer date";
            // 
            // txtTransferDate
            // 
            this.txtTransferDate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtTransferDate.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.txtTransferDate.Name = "txtTransferDate";
            // 
            // lblDescription
            // 
            this.lblDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDescription.Name = "txtDescription";
            this.lblDescription.Text = "Description";
            // 
            // txtDescription
            // 
            this.txtDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtDescription.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.txtDescription.Name = "txtDescription";
            // 
            // grdItems
            // 
            this.grdItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdItems.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.grdItems.Location = new System.Drawing.Point(0, 70);
            this.grdItems.Name = "grdItems";
            this.grdItems.Size = new System.Drawing.Size(1066, 147);
            this.grdItems.TabIndex = 1;
            // 
            // WarehouseTransactionSummaryCTRL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grdItems);
            this.Controls.Add(this.tlpHeader);
            this.Name = "WarehouseTransactionSummaryCTRL";
            this.Size = new System.Drawing.Size(1066, 217);
            this.tlpHeader.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tlpHeader;
        private Infragistics.Win.Misc.UltraLabel lblOperation;
        private Infragistics.Win.Misc.UltraLabel txtOperation;
        private Infragistics.Win.Misc.UltraLabel lblSource;
        private Infragistics.Win.Misc.UltraLabel txtSource;
        private Infragistics.Win.Misc.UltraLabel lblDestination;
        private Infragistics.Win.Misc.UltraLabel txtDestination;
        private Infragistics.Win.Misc.UltraLabel lblTrnNo;
        private Infragistics.Win.Misc.UltraLabel txtTrnNo;
        private Infragistics.Win.Misc.UltraLabel lblTransferDate;
        private Infragistics.Win.Misc.UltraLabel txtTransferDate;
        private Infragistics.Win.Misc.UltraLabel lblDescription;
        private Infragistics.Win.Misc.UltraLabel txtDescription;
        private welvolor.dalnetix.Client.Win.App.Controls.SfMultiSortGrid grdItems;
    }
}
