namespace dalnetix.Client.Win.App.Forms.Warehouse {
    partial class WarehouseMultiTransferFRM {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.UltraToolbar utmTransfer_Toolbar = new Infragistics.Win.UltraWinToolbars.UltraToolbar("utTransfer");
            Infragistics.Win.UltraWinToolbars.ButtonTool whcmdAddInfWh = new Infragistics.Win.UltraWinToolbars.ButtonTool("whcmdAddInfWh");
            Infragistics.Win.UltraWinToolbars.ButtonTool whcmdChoose = new Infragistics.Win.UltraWinToolbars.ButtonTool("whcmdChoose");
            Infragistics.Win.UltraWinToolbars.ButtonTool whcmdTransferSelected = new Infragistics.Win.UltraWinToolbars.ButtonTool("whcmdTransferSelected");
            Infragistics.Win.UltraWinToolbars.ButtonTool whcmdAddWh = new Infragistics.Win.UltraWinToolbars.ButtonTool("whcmdAddWh");
            Infragistics.Win.UltraWinToolbars.ButtonTool whcmdDelete = new Infragistics.Win.UltraWinToolbars.ButtonTool("whcmdDelete");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool34 = new Infragistics.Win.UltraWinToolbars.ButtonTool("whcmdChoose");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool35 = new Infragistics.Win.UltraWinToolbars.ButtonTool("whcmdAddWh");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool36 = new Infragistics.Win.UltraWinToolbars.ButtonTool("whcmdAddInfWh");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool37 = new Infragistics.Win.UltraWinToolbars.ButtonTool("whcmdTransferSelected");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool38 = new Infragistics.Win.UltraWinToolbars.ButtonTool("whcmdDelete");
            this.panCommands = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL();
            this.pnlNote = new System.Windows.Forms.Panel();
            this.tbDescription = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblDescription = new Infragistics.Win.Misc.UltraLabel();
            this.cmdOK = new Infragistics.Win.Misc.UltraButton();
            this.cmdClose = new Infragistics.Win.Misc.UltraButton();
            this.utmTransfer = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager();
            this.pnlProducts = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL();
            this.userWarehouseProductListCTRL = new dalnetix.Client.Win.App.Controls.Warehouse.UserWarehouseProductListCTRL();
            this._pnlProducts_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.panCommands.SuspendLayout();
            this.pnlNote.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbDescription)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.utmTransfer)).BeginInit();
            this.pnlProducts.SuspendLayout();
            this.SuspendLayout();
            // 
            // panCommands
            // 
            this.panCommands.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panCommands.Controls.Add(this.pnlNote);
            this.panCommands.Controls.Add(this.cmdOK);
            this.panCommands.Controls.Add(this.cmdClose);
            this.panCommands.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panCommands.Location = new System.Drawing.Point(0, 474);
            this.panCommands.Name = "panCommands";
            this.panCommands.Size = new System.Drawing.Size(917, 65);
            this.panCommands.TabIndex = 56;
            // 
            // pnlNote
            // 
            this.pnlNote.BackColor = System.Drawing.Color.Transparent;
            this.pnlNote.Controls.Add(this.tbDescription);
            this.pnlNote.Controls.Add(this.lblDescription);
            this.pnlNote.Location = new System.Drawing.Point(0, 10);
            this.pnlNote.Name = "pnlNote";
            this.pnlNote.Size = new System.Drawing.Size(917, 24);
            this.pnlNote.TabIndex = 7;
            // 
            // tbDescription
            // 
            this.tbDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbDescription.Location = new System.Drawing.Point(68, 0);
            this.tbDescription.Name = "tbDescription";
            this.tbDescription.Size = new System.Drawing.Size(849, 22);
            this.tbDescription.TabIndex = 1;
            // 
            // lblDescription
            // 
            appearance12.TextVAlignAsString = "Middle";
            this.lblDescription.Appearance = appearance12;
            this.lblDescription.AutoSize = true;
            this.lblDescription.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblDescription.Location = new System.Drawing.Point(0, 0);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(68, 24);
            this.lblDescription.TabIndex = 0;
            this.lblDescription.Text = "Description";
            // 
            // cmdOK
            // 
            this.cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOK.Location = new System.Drawing.Point(668, 37);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(117, 25);
            this.cmdOK.TabIndex = 48;
            this.cmdOK.Text = "&OK";
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdClose
            // 
            this.cmdClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdClose.Location = new System.Drawing.Point(792, 37);
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.Size = new System.Drawing.Size(117, 25);
            this.cmdClose.TabIndex = 47;
            this.cmdClose.Text = "&Close";
            // 
            // utmTransfer
            // 
            this.utmTransfer.DesignerFlags = 1;
            this.utmTransfer.DockWithinContainer = this.pnlProducts;
            this.utmTransfer.ImageSizeSmall = new System.Drawing.Size(24, 24);
            this.utmTransfer.ShowFullMenusDelay = 500;
            utmTransfer_Toolbar.DockedColumn = 0;
            utmTransfer_Toolbar.DockedRow = 0;
            utmTransfer_Toolbar.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            whcmdAddInfWh,
            whcmdChoose,
            whcmdTransferSelected,
            whcmdAddWh,
            whcmdDelete});
            utmTransfer_Toolbar.Text = "utTransfer";
            this.utmTransfer.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            utmTransfer_Toolbar});
            this.utmTransfer.ToolbarSettings.CaptionPlacement = Infragistics.Win.TextPlacement.Bottom;
            this.utmTransfer.ToolbarSettings.ToolDisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            buttonTool36.SharedPropsInternal.Caption = "Add inferior warehouses";
            buttonTool36.SharedPropsInternal.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            buttonTool34.SharedPropsInternal.Caption = "Add product to all";
            buttonTool34.SharedPropsInternal.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            buttonTool37.SharedPropsInternal.Caption = "Add product to selected";
            buttonTool37.SharedPropsInternal.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            buttonTool35.SharedPropsInternal.Caption = "Add warehouse";
            buttonTool35.SharedPropsInternal.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            buttonTool38.SharedPropsInternal.Caption = "Delete";
            buttonTool38.SharedPropsInternal.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            this.utmTransfer.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool34,
            buttonTool35,
            buttonTool36,
            buttonTool37,
            buttonTool38});
            this.utmTransfer.ToolbarModified += new Infragistics.Win.UltraWinToolbars.ToolbarModifiedEventHandler(this.utmTransfer_ToolbarModified);
            this.utmTransfer.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.utmTransfer_ToolClick);
            // 
            // pnlProducts
            // 
            this.pnlProducts.Controls.Add(this.userWarehouseProductListCTRL);
            this.pnlProducts.Controls.Add(this._pnlProducts_Toolbars_Dock_Area_Top);
            this.pnlProducts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlProducts.Location = new System.Drawing.Point(0, 0);
            this.pnlProducts.Name = "pnlProducts";
            this.pnlProducts.Size = new System.Drawing.Size(917, 474);
            this.pnlProducts.TabIndex = 0;
            // 
            // userWarehouseProductListCTRL
            // 
            this.userWarehouseProductListCTRL.DataSource = null;
            this.userWarehouseProductListCTRL.Dock = System.Windows.Forms.DockStyle.Fill;
            this.userWarehouseProductListCTRL.IGStyleSetName = "";
            this.userWarehouseProductListCTRL.Location = new System.Drawing.Point(0, 54);
            this.userWarehouseProductListCTRL.Name = "userWarehouseProductListCTRL";
            this.userWarehouseProductListCTRL.Size = new System.Drawing.Size(917, 420);
            this.userWarehouseProductListCTRL.TabIndex = 5;
            // 
            // _pnlProducts_Toolbars_Dock_Area_Top
            // 
            this._pnlProducts_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.ToolBar;
            this._pnlProducts_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._pnlProducts_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._pnlProducts_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._pnlProducts_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._pnlProducts_Toolbars_Dock_Area_Top.Name = "_pnlProducts_Toolbars_Dock_Area_Top";
            this._pnlProducts_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(917, 54);
            this._pnlProducts_Toolbars_Dock_Area_Top.ToolbarsManager = this.utmTransfer;
            // 
            // WarehouseMultiTransferFRM
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(917, 539);
            this.Controls.Add(this.pnlProducts);
            this.Controls.Add(this.panCommands);
            this.Name = "WarehouseMultiTransferFRM";
            this.Text = "WarehouseTransferFRM";
            this.panCommands.ResumeLayout(false);
            this.pnlNote.ResumeLayout(false);
            this.pnlNote.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbDescription)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.utmTransfer)).EndInit();
            this.pnlProducts.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panCommands;
        private Infragistics.Win.Misc.UltraButton cmdClose;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager utmTransfer;
        private Infragistics.Win.Misc.UltraButton cmdOK;
        private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL pnlProducts;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _pnlProducts_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _pnlProducts_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _pnlProducts_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _pnlProducts_Toolbars_Dock_Area_Bottom;
        private dalnetix.Client.Win.App.Controls.Warehouse.UserWarehouseProductListCTRL userWarehouseProductListCTRL;
          private System.Windows.Forms.Panel pnlNote;
          private Infragistics.Win.UltraWinEditors.UltraTextEditor tbDescription;
          private Infragistics.Win.Misc.UltraLabel lblDescription;
    }
}
