using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinSchedule;
using dalnetix.Client.Win.App.Controls;
using dalnetix.Client.Win.App.Controls.Warehouse;

namespace dalnetix.Client.Win.App.Forms.Warehouse
{
    partial class ProductItemPickerFRM
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new UltraGridBand("ProductDisplay", -1);
            UltraGridColumn ultraGridColumn1 = new UltraGridColumn("ProductName");
            UltraGridColumn ultraGridColumn2 = new UltraGridColumn("BrandName");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new UltraGridColumn("Package");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn4 = new UltraGridColumn("Dosage");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn5 = new UltraGridColumn("DosageForm");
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
            Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton dateButton1 = new Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton dateButton2 = new Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton();
            this.pnlBody = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.warehouseProductListCTRL = new dalnetix.Client.Win.App.Controls.Warehouse.WarehouseProductListWithItemsCTRL();
            this.panCommands = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.cmdAdd = new Infragistics.Win.Misc.UltraButton();
            this.cmdClose = new Infragistics.Win.Misc.UltraButton();
            this.pnlAddProduct = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.cbProducts2 = new Infragistics.Win.UltraWinGrid.UltraCombo();
            this.productDisplayBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.calCheckpointDate = new Infragistics.Win.UltraWinSchedule.UltraCalendarCombo();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.tbSAPNumber = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblSAPNumber = new Infragistics.Win.Misc.UltraLabel();
            this.numPrice = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblPrice = new Infragistics.Win.Misc.UltraLabel();
            this.calExpiry = new Infragistics.Win.UltraWinSchedule.UltraCalendarCombo();
            this.lblDate = new Infragistics.Win.Misc.UltraLabel();
            this.btnAdd = new Infragistics.Win.Misc.UltraButton();
            this.cbBatch = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lbBatch = new Infragistics.Win.Misc.UltraLabel();
            this.lbAddProduct = new Infragistics.Win.Misc.UltraLabel();
            this.productVOBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.pnlBody.SuspendLayout();
            this.panCommands.SuspendLayout();
            this.pnlAddProduct.SuspendLayout();
            (this.cbProducts2)
                .BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.productDisplayBindingSource)
                .BeginInit();
            (this.calCheckpointDate)
                .BeginInit();
            (this.tbSAPNumber)
                .BeginInit();
            (this.numPrice)
                .BeginInit();
            (this.calExpiry)
                .BeginInit();
            (this.cbBatch)
                .BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.productVOBindingSource)
                .BeginInit();
            this.SuspendLayout();
            // 
            // pnlBody
            // 
            this.pnlBody.Controls.Add(this.warehouseProductListCTRL);
            this.pnlBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBody.Location = new System.Drawing.Point(0, 0);
            this.pnlBody.Name = "pnlBody";
            this.pnlBody.Size = new System.Drawing.Size(1008, 563);
            this.pnlBody.TabIndex = 0;
            // 
            // warehouseProductListCTRL
            // 
            this.warehouseProductListCTRL.CheckAmount = false;
            this.warehouseProductListCTRL.Dock = System.Windows.Forms.DockStyle.Fill;
            this.warehouseProductListCTRL.IGStyleSetName = "";
            this.warehouseProductListCTRL.Location = new System.Drawing.Point(0, 0);
            this.warehouseProductListCTRL.Name = "warehouseProductListCTRL";
            this.warehouseProductListCTRL.Size = new System.Drawing.Size(1008, 563);
            this.warehouseProductListCTRL.TabIndex = 1;
            // 
            // panCommands
            // 
            this.panCommands.Controls.Add(this.cmdAdd);
            this.panCommands.Controls.Add(this.cmdClose);
            this.panCommands.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panCommands.Location = new System.Drawing.Point(0, 620);
            this.panCommands.Name = "panCommands";
            this.panCommands.Size = new System.Drawing.Size(1008, 30);
            this.panCommands.TabIndex = 55;
            // 
            // cmdAdd
            // 
            this.cmdAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cmdAdd.DialogResult = DialogResult.OK;
            this.cmdAdd.Location = new System.Drawing.Point(759, 3);
            this.cmdAdd.Name = "cmdAdd";
            this.cmdAdd.Size = new System.Drawing.Size(117, 25);
            this.cmdAdd.TabIndex = 48;
            this.cmdAdd.Text = "&Add";
            // 
            // cmdClose
            // 
            this.cmdClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cmdClose.DialogResult = DialogResult.Cancel;
            this.cmdClose.Location = new System.Drawing.Point(883, 2);
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.Size = new System.Drawing.Size(117, 25);
            this.cmdClose.TabIndex = 47;
            this.cmdClose.Text = "&Close";
            // 
            // pnlAddProduct
            // 
            this.pnlAddProduct.BackColor = System.Drawing.Color.Transparent;
            this.pnlAddProduct.Controls.Add(this.cbProducts2);
            this.pnlAddProduct.Controls.Add(this.calCheckpointDate);
            this.pnlAddProduct.Controls.Add(this.ultraLabel1);
            this.pnlAddProduct.Controls.Add(this.tbSAPNumber);
            this.pnlAddProduct.Controls.Add(this.lblSAPNumber);
            this.pnlAddProduct.Controls.Add(this.numPrice);
            this.pnlAddProduct.Controls.Add(this.lblPrice);
            this.pnlAddProduct.Controls.Add(this.calExpiry);
            this.pnlAddProduct.Controls.Add(this.lblDate);
            this.pnlAddProduct.Controls.Add(this.btnAdd);
            this.pnlAddProduct.Controls.Add(this.cbBatch);
            this.pnlAddProduct.Controls.Add(this.lbBatch);
            this.pnlAddProduct.Controls.Add(this.lbAddProduct);
            this.pnlAddProduct.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlAddProduct.Location = new System.Drawing.Point(0, 563);
            this.pnlAddProduct.Name = "pnlAddProduct";
            this.pnlAddProduct.Size = new System.Drawing.Size(1008, 57);
            this.pnlAddProduct.TabIndex = 58;
            // 
            // cbProducts2
            // 
            this.cbProducts2.DataSource = this.productDisplayBindingSource;
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.cbProducts2.DisplayLayout.Appearance = appearance1;
            ultraGridColumn1.Header.VisiblePosition = 0;
            ultraGridColumn1.Width = 400;
            ultraGridColumn2.Header.VisiblePosition = 1;
            ultraGridColumn3.Header.VisiblePosition = 2;
            ultraGridColumn4.Header.VisiblePosition = 3;
            ultraGridColumn5.Header.VisiblePosition = 4;
            ultraGridBand1.Columns.AddRange(
                new object[]
                    {
                        ultraGridColumn1,
                        ultraGridColumn2,
                        ultraGridColumn3,
                        ultraGridColumn4,
                        ultraGridColumn5
                    });
            this.cbProducts2.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.cbProducts2.DisplayLayout.BorderStyle = UIElementBorderStyle.Solid;
            this.cbProducts2.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance2.BorderColor = System.Drawing.SystemColors.Window;
            this.cbProducts2.DisplayLayout.GroupByBox.Appearance = appearance2;
            appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            this.cbProducts2.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
            this.cbProducts2.DisplayLayout.GroupByBox.BorderStyle = UIElementBorderStyle.Solid;
            appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance4.BackColor2 = System.Drawing.SystemColors.Control;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
            this.cbProducts2.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
            this.cbProducts2.DisplayLayout.MaxColScrollRegions = 1;
            this.cbProducts2.DisplayLayout.MaxRowScrollRegions = 1;
            appearance5.BackColor = System.Drawing.SystemColors.Window;
            appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cbProducts2.DisplayLayout.Override.ActiveCellAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.Highlight;
            appearance6.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.cbProducts2.DisplayLayout.Override.ActiveRowAppearance = appearance6;
            this.cbProducts2.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.cbProducts2.DisplayLayout.Override.BorderStyleCell = UIElementBorderStyle.Dotted;
            this.cbProducts2.DisplayLayout.Override.BorderStyleRow = UIElementBorderStyle.Dotted;
            appearance7.BackColor = System.Drawing.SystemColors.Window;
            this.cbProducts2.DisplayLayout.Override.CardAreaAppearance = appearance7;
            appearance8.BorderColor = System.Drawing.Color.Silver;
            appearance8.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.cbProducts2.DisplayLayout.Override.CellAppearance = appearance8;
            this.cbProducts2.DisplayLayout.Override.CellClickAction = CellClickAction.EditAndSelectText;
            this.cbProducts2.DisplayLayout.Override.CellPadding = 0;
            appearance9.BackColor = System.Drawing.SystemColors.Control;
            appearance9.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance9.BackGradientAlignment = GradientAlignment.Element;
            appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance9.BorderColor = System.Drawing.SystemColors.Window;
            this.cbProducts2.DisplayLayout.Override.GroupByRowAppearance = appearance9;
            appearance10.TextHAlignAsString = "Left";
            this.cbProducts2.DisplayLayout.Override.HeaderAppearance = appearance10;
            this.cbProducts2.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.SortMulti;
            this.cbProducts2.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance11.BackColor = System.Drawing.SystemColors.Window;
            appearance11.BorderColor = System.Drawing.Color.Silver;
            this.cbProducts2.DisplayLayout.Override.RowAppearance = appearance11;
            this.cbProducts2.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance12.BackColor = System.Drawing.SystemColors.ControlLight;
            this.cbProducts2.DisplayLayout.Override.TemplateAddRowAppearance = appearance12;
            this.cbProducts2.DisplayLayout.ScrollBounds = ScrollBounds.ScrollToFill;
            this.cbProducts2.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.cbProducts2.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.cbProducts2.DropDownStyle = UltraComboStyle.DropDownList;
            this.cbProducts2.Location = new System.Drawing.Point(102, 4);
            this.cbProducts2.Name = "cbProducts2";
            this.cbProducts2.Size = new System.Drawing.Size(420, 23);
            this.cbProducts2.TabIndex = 15;
            this.cbProducts2.ValueChanged += new System.EventHandler(this.cbProducts2_ValueChanged);
            // 
            // productDisplayBindingSource
            // 
            this.productDisplayBindingSource.DataSource = typeof(welvolor.dalnetix.Core.Objects.Warehouse.DisplayObjects.ProductDisplay);
            // 
            // calCheckpointDate
            // 
            this.calCheckpointDate.Anchor = ((AnchorStyles.Top | AnchorStyles.Right));
            this.calCheckpointDate.DateButtons.AddRange(
                new Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton[] {dateButton1});
            this.calCheckpointDate.Location = new System.Drawing.Point(873, 30);
            this.calCheckpointDate.Name = "calCheckpointDate";
            this.calCheckpointDate.NonAutoSizeHeight = 21;
            this.calCheckpointDate.Size = new System.Drawing.Size(121, 21);
            this.calCheckpointDate.TabIndex = 14;
            this.calCheckpointDate.Value = new DateTime(2011, 9, 27, 0, 0, 0, 0);
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.Anchor = ((AnchorStyles.Top | AnchorStyles.Right));
            this.ultraLabel1.Location = new System.Drawing.Point(770, 33);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(106, 23);
            this.ultraLabel1.TabIndex = 13;
            this.ultraLabel1.Text = "Checkpoint date:";
            // 
            // tbSAPNumber
            // 
            this.tbSAPNumber.Anchor = ((AnchorStyles.Top | AnchorStyles.Right));
            this.tbSAPNumber.Location = new System.Drawing.Point(402, 29);
            this.tbSAPNumber.Name = "tbSAPNumber";
            this.tbSAPNumber.Size = new System.Drawing.Size(120, 22);
            this.tbSAPNumber.TabIndex = 12;
            // 
            // lblSAPNumber
            // 
            this.lblSAPNumber.Anchor = ((AnchorStyles.Top | AnchorStyles.Right));
            appearance13.TextHAlignAsString = "Right";
            this.lblSAPNumber.Appearance = appearance13;
            this.lblSAPNumber.Location = new System.Drawing.Point(233, 33);
            this.lblSAPNumber.Name = "lblSAPNumber";
            this.lblSAPNumber.Size = new System.Drawing.Size(164, 21);
            this.lblSAPNumber.TabIndex = 11;
            this.lblSAPNumber.Text = "SAP number:";
            // 
            // numPrice
            // 
            this.numPrice.Location = new System.Drawing.Point(102, 32);
            this.numPrice.MinValue = 0;
            this.numPrice.Name = "numPrice";
            this.numPrice.NumericType = NumericType.Double;
            this.numPrice.Size = new System.Drawing.Size(100, 22);
            this.numPrice.TabIndex = 10;
            // 
            // lblPrice
            // 
            this.lblPrice.Anchor = ((AnchorStyles.Top | AnchorStyles.Right));
            this.lblPrice.Location = new System.Drawing.Point(12, 33);
            this.lblPrice.Name = "lblPrice";
            this.lblPrice.Size = new System.Drawing.Size(57, 21);
            this.lblPrice.TabIndex = 9;
            this.lblPrice.Text = "Price:";
            // 
            // calExpiry
            // 
            this.calExpiry.Anchor = ((AnchorStyles.Top | AnchorStyles.Right));
            this.calExpiry.DateButtons.AddRange(
                new Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton[] {dateButton2});
            this.calExpiry.Location = new System.Drawing.Point(631, 30);
            this.calExpiry.Name = "calExpiry";
            this.calExpiry.NonAutoSizeHeight = 21;
            this.calExpiry.Size = new System.Drawing.Size(121, 21);
            this.calExpiry.TabIndex = 8;
            this.calExpiry.Value = new DateTime(2011, 9, 27, 0, 0, 0, 0);
            // 
            // lblDate
            // 
            this.lblDate.Anchor = ((AnchorStyles.Top | AnchorStyles.Right));
            this.lblDate.Location = new System.Drawing.Point(528, 33);
            this.lblDate.Name = "lblDate";
            this.lblDate.Size = new System.Drawing.Size(106, 23);
            this.lblDate.TabIndex = 6;
            this.lblDate.Text = "Expiry date:";
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = ((AnchorStyles.Top | AnchorStyles.Right));
            this.btnAdd.Location = new System.Drawing.Point(873, 2);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(123, 25);
            this.btnAdd.TabIndex = 4;
            this.btnAdd.Text = "Add";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // cbBatch
            // 
            this.cbBatch.Anchor = ((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
            this.cbBatch.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.cbBatch.Location = new System.Drawing.Point(631, 4);
            this.cbBatch.Name = "cbBatch";
            this.cbBatch.Size = new System.Drawing.Size(121, 22);
            this.cbBatch.TabIndex = 3;
            this.cbBatch.SelectionChanged += new System.EventHandler(this.cbBatch_SelectionChanged);
            this.cbBatch.ValueChanged += new System.EventHandler(this.cbBatch_ValueChanged);
            // 
            // lbBatch
            // 
            this.lbBatch.Anchor = ((AnchorStyles.Top | AnchorStyles.Right));
            this.lbBatch.Location = new System.Drawing.Point(528, 8);
            this.lbBatch.Name = "lbBatch";
            this.lbBatch.Size = new System.Drawing.Size(57, 21);
            this.lbBatch.TabIndex = 2;
            this.lbBatch.Text = "Batch:";
            // 
            // lbAddProduct
            // 
            this.lbAddProduct.Location = new System.Drawing.Point(12, 8);
            this.lbAddProduct.Name = "lbAddProduct";
            this.lbAddProduct.Size = new System.Drawing.Size(100, 23);
            this.lbAddProduct.TabIndex = 0;
            this.lbAddProduct.Text = "Add product";
            // 
            // productVOBindingSource
            // 
            this.productVOBindingSource.DataSource = typeof(TelsaVio.Core.Values.ProductVO);
            // 
            // ProductItemPickerFRM
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1008, 650);
            this.Controls.Add(this.pnlBody);
            this.Controls.Add(this.pnlAddProduct);
            this.Controls.Add(this.panCommands);
            this.MinimumSize = new System.Drawing.Size(512, 256);
            this.Name = "ProductItemPickerFRM";
            this.Text = "ProductItemPickerFRM";
            this.pnlBody.ResumeLayout(false);
            this.panCommands.ResumeLayout(false);
            this.pnlAddProduct.ResumeLayout(false);
            this.pnlAddProduct.PerformLayout();
            (this.cbProducts2)
                .EndInit();
            ((System.ComponentModel.ISupportInitialize)this.productDisplayBindingSource)
                .EndInit();
            (this.calCheckpointDate)
                .EndInit();
            (this.tbSAPNumber)
                .EndInit();
            (this.numPrice)
                .EndInit();
            (this.calExpiry)
                .EndInit();
            (this.cbBatch)
                .EndInit();
            ((System.ComponentModel.ISupportInitialize)this.productVOBindingSource)
                .EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL pnlBody;
        private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panCommands;
        private Infragistics.Win.Misc.UltraButton cmdClose;
        private Infragistics.Win.Misc.UltraButton cmdAdd;
        private dalnetix.Client.Win.App.Controls.Warehouse.WarehouseProductListWithItemsCTRL warehouseProductListCTRL;
        private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL pnlAddProduct;
        private Infragistics.Win.Misc.UltraButton btnAdd;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cbBatch;
        private Infragistics.Win.Misc.UltraLabel lbBatch;
        private Infragistics.Win.Misc.UltraLabel lbAddProduct;
        private Infragistics.Win.UltraWinSchedule.UltraCalendarCombo calExpiry;
        private Infragistics.Win.Misc.UltraLabel lblDate;
        private Infragistics.Win.Misc.UltraLabel lblPrice;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor numPrice;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor tbSAPNumber;
        private Infragistics.Win.Misc.UltraLabel lblSAPNumber;
        private Infragistics.Win.UltraWinSchedule.UltraCalendarCombo calCheckpointDate;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.UltraWinGrid.UltraCombo cbProducts2;
        private System.Windows.Forms.BindingSource productVOBindingSource;
        private System.Windows.Forms.BindingSource productDisplayBindingSource;
    }
}
