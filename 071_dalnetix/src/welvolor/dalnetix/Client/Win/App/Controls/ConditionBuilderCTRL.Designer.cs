namespace welvolor.dalnetix.Client.Win.App.Controls
{
    partial class ConditionBuilderCTRL
    {
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("ConditionItem", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ItemDisplayName");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ItemKey");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Condition");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn4 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ConditionValue1");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn5 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ConditionValue2");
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
            this.tlpConditions = new System.Windows.Forms.TableLayoutPanel();
            this.cmbCondition = new Infragistics.Win.UltraWinGrid.UltraCombo();
            this.btnRemoveCondition = new Infragistics.Win.Misc.UltraButton();
            this.lblConditionValue = new Infragistics.Win.Misc.UltraLabel();
            this.lblCondition = new Infragistics.Win.Misc.UltraLabel();
            this.lblColumn = new Infragistics.Win.Misc.UltraLabel();
            this.cmbColumns = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.grdConditions = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.bsConditions = new System.Windows.Forms.BindingSource(this.components);
            this.btnAddCondition = new Infragistics.Win.Misc.UltraButton();
            this.chkApplyAllConditions = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.txtConditionValue = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.tlpConditions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbCondition)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbColumns)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdConditions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsConditions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtConditionValue)).BeginInit();
            this.SuspendLayout();
            // 
            // tlpConditions
            // 
            this.tlpConditions.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            this.tlpConditions.ColumnCount = 3;
            this.tlpConditions.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpConditions.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpConditions.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpConditions.Controls.Add(this.txtConditionValue, 1, 2);
            this.tlpConditions.Controls.Add(this.cmbCondition, 1, 1);
            this.tlpConditions.Controls.Add(this.btnRemoveCondition, 1, 3);
            this.tlpConditions.Controls.Add(this.lblConditionValue, 0, 2);
            this.tlpConditions.Controls.Add(this.lblCondition, 0, 1);
            this.tlpConditions.Controls.Add(this.lblColumn, 0, 0);
            this.tlpConditions.Controls.Add(this.cmbColumns, 1, 0);
            this.tlpConditions.Controls.Add(this.grdConditions, 2, 0);
            this.tlpConditions.Controls.Add(this.btnAddCondition, 0, 3);
            this.tlpConditions.Controls.Add(this.chkApplyAllConditions, 0, 4);
            this.tlpConditions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpConditions.Location = new System.Drawing.Point(0, 0);
            this.tlpConditions.Name = "tlpConditions";
            this.tlpConditions.RowCount = 5;
            this.tlpConditions.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpConditions.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpConditions.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpConditions.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpConditions.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpConditions.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpConditions.Size = new System.Drawing.Size(536, 145);
            this.tlpConditions.TabIndex = 3;
            // 
            // cmbCondition
            // 
            this.cmbCondition.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.cmbCondition.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbCondition.Location = new System.Drawing.Point(126, 30);
            this.cmbCondition.Name = "cmbCondition";
            this.cmbCondition.Size = new System.Drawing.Size(117, 22);
            this.cmbCondition.TabIndex = 10;
            this.cmbCondition.TextChanged += new System.EventHandler(this.cmbCondition_TextChanged);
            // 
            // btnRemoveCondition
            // 
            this.btnRemoveCondition.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnRemoveCondition.Location = new System.Drawing.Point(126, 85);
            this.btnRemoveCondition.Name = "btnRemoveCondition";
            this.btnRemoveCondition.Size = new System.Drawing.Size(117, 26);
            this.btnRemoveCondition.TabIndex = 8;
            this.btnRemoveCondition.Text = "Remove condition";
            this.btnRemoveCondition.Click += new System.EventHandler(this.btnRemoveCondition_Click);
            // 
            // lblConditionValue
            // 
            this.lblConditionValue.AutoSize = true;
            this.lblConditionValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblConditionValue.Location = new System.Drawing.Point(3, 58);
            this.lblConditionValue.Name = "lblConditionValue";
            this.lblConditionValue.Size = new System.Drawing.Size(117, 21);
            this.lblConditionValue.TabIndex = 4;
            this.lblConditionValue.Text = "Condition value:";
            // 
            // lblCondition
            // 
            this.lblCondition.AutoSize = true;
            this.lblCondition.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblCondition.Location = new System.Drawing.Point(3, 30);
            this.lblCondition.Name = "lblCondition";
            this.lblCondition.Size = new System.Drawing.Size(117, 22);
            this.lblCondition.TabIndex = 2;
            this.lblCondition.Text = "Condition:";
            // 
            // lblColumn
            // 
            this.lblColumn.AutoSize = true;
            this.lblColumn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblColumn.Location = new System.Drawing.Point(3, 3);
            this.lblColumn.Name = "lblColumn";
            this.lblColumn.Size = new System.Drawing.Size(117, 21);
            this.lblColumn.TabIndex = 1;
            this.lblColumn.Text = "Column:";
            // 
            // cmbColumns
            // 
            this.cmbColumns.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbColumns.Location = new System.Drawing.Point(126, 3);
            this.cmbColumns.Name = "cmbColumns";
            this.cmbColumns.Size = new System.Drawing.Size(117, 21);
            this.cmbColumns.TabIndex = 0;
            this.cmbColumns.TextChanged += new System.EventHandler(this.cmbColumns_TextChanged);
            // 
            // grdConditions
            // 
            this.grdConditions.DataSource = this.bsConditions;
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.grdConditions.DisplayLayout.Appearance = appearance1;
            this.grdConditions.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            ultraGridColumn1.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn1.Header.VisiblePosition = 0;
            ultraGridColumn1.Width = 88;
            ultraGridColumn2.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn2.Header.VisiblePosition = 1;
            ultraGridColumn2.Hidden = true;
            ultraGridColumn2.Width = 67;
            ultraGridColumn3.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn3.Header.VisiblePosition = 2;
            ultraGridColumn3.Width = 97;
            ultraGridColumn4.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn4.Header.VisiblePosition = 3;
            ultraGridColumn4.Width = 78;
            ultraGridColumn5.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn5.Header.VisiblePosition = 4;
            ultraGridColumn5.Hidden = true;
            ultraGridColumn5.Width = 78;
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn2,
            ultraGridColumn3,
            ultraGridColumn4,
            ultraGridColumn5});
            this.grdConditions.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.grdConditions.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.grdConditions.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance2.BorderColor = System.Drawing.SystemColors.Window;
            this.grdConditions.DisplayLayout.GroupByBox.Appearance = appearance2;
            appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            this.grdConditions.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
            this.grdConditions.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance4.BackColor2 = System.Drawing.SystemColors.Control;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
            this.grdConditions.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
            this.grdConditions.DisplayLayout.MaxColScrollRegions = 1;
            this.grdConditions.DisplayLayout.MaxRowScrollRegions = 1;
            appearance5.BackColor = System.Drawing.SystemColors.Window;
            appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.grdConditions.DisplayLayout.Override.ActiveCellAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.Highlight;
            appearance6.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.grdConditions.DisplayLayout.Override.ActiveRowAppearance = appearance6;
            this.grdConditions.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.grdConditions.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.grdConditions.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.grdConditions.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.grdConditions.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.grdConditions.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.grdConditions.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance7.BackColor = System.Drawing.SystemColors.Window;
            this.grdConditions.DisplayLayout.Override.CardAreaAppearance = appearance7;
            appearance8.BorderColor = System.Drawing.Color.Silver;
            appearance8.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.grdConditions.DisplayLayout.Override.CellAppearance = appearance8;
            this.grdConditions.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.grdConditions.DisplayLayout.Override.CellPadding = 0;
            appearance9.BackColor = System.Drawing.SystemColors.Control;
            appearance9.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance9.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance9.BorderColor = System.Drawing.SystemColors.Window;
            this.grdConditions.DisplayLayout.Override.GroupByRowAppearance = appearance9;
            appearance10.TextHAlignAsString = "Left";
            this.grdConditions.DisplayLayout.Override.HeaderAppearance = appearance10;
            this.grdConditions.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.grdConditions.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance11.BackColor = System.Drawing.SystemColors.Window;
            appearance11.BorderColor = System.Drawing.Color.Silver;
            this.grdConditions.DisplayLayout.Override.RowAppearance = appearance11;
            this.grdConditions.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            this.grdConditions.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.grdConditions.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.grdConditions.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
            appearance12.BackColor = System.Drawing.SystemColors.ControlLight;
            this.grdConditions.DisplayLayout.Override.TemplateAddRowAppearance = appearance12;
            this.grdConditions.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.grdConditions.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.grdConditions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdConditions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.grdConditions.Location = new System.Drawing.Point(249, 3);
            this.grdConditions.Name = "grdConditions";
            this.tlpConditions.SetRowSpan(this.grdConditions, 5);
            this.grdConditions.Size = new System.Drawing.Size(284, 139);
            this.grdConditions.TabIndex = 6;
            this.grdConditions.Text = "ultraGrid1";
            this.grdConditions.AfterRowActivate += new System.EventHandler(this.grdConditions_AfterRowActivate);
            // 
            // bsConditions
            // 
            this.bsConditions.DataSource = typeof(welvolor.dalnetix.Core.Values.ConditionItem);
            // 
            // btnAddCondition
            // 
            this.btnAddCondition.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnAddCondition.Location = new System.Drawing.Point(3, 85);
            this.btnAddCondition.Name = "btnAddCondition";
            this.btnAddCondition.Size = new System.Drawing.Size(117, 26);
            this.btnAddCondition.TabIndex = 7;
            this.btnAddCondition.Text = "Add condition";
            this.btnAddCondition.Click += new System.EventHandler(this.btnAddCondition_Click);
            // 
            // chkApplyAllConditions
            // 
            this.tlpConditions.SetColumnSpan(this.chkApplyAllConditions, 2);
            this.chkApplyAllConditions.Dock = System.Windows.Forms.DockStyle.Top;
            this.chkApplyAllConditions.Location = new System.Drawing.Point(3, 117);
            this.chkApplyAllConditions.Name = "chkApplyAllConditions";
            this.chkApplyAllConditions.Size = new System.Drawing.Size(240, 23);
            this.chkApplyAllConditions.TabIndex = 9;
            this.chkApplyAllConditions.Text = "Apply all conditions at once (AND)";
            this.chkApplyAllConditions.Visible = false;
            // 
            // txtConditionValue
            // 
            this.txtConditionValue.Location = new System.Drawing.Point(126, 58);
            this.txtConditionValue.Name = "txtConditionValue";
            this.txtConditionValue.Size = new System.Drawing.Size(117, 21);
            this.txtConditionValue.TabIndex = 11;
            // 
            // ConditionBuilderCTRL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tlpConditions);
            this.Name = "ConditionBuilderCTRL";
            this.Size = new System.Drawing.Size(536, 145);
            this.tlpConditions.ResumeLayout(false);
            this.tlpConditions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbCondition)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbColumns)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdConditions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsConditions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtConditionValue)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tlpConditions;
        private Infragistics.Win.Misc.UltraButton btnRemoveCondition;
        private Infragistics.Win.Misc.UltraLabel lblConditionValue;
        private Infragistics.Win.Misc.UltraLabel lblCondition;
        private Infragistics.Win.Misc.UltraLabel lblColumn;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbColumns;
        private Infragistics.Win.UltraWinGrid.UltraGrid grdConditions;
        private Infragistics.Win.Misc.UltraButton btnAddCondition;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkApplyAllConditions;
        private System.Windows.Forms.BindingSource bsConditions;
        private Infragistics.Win.UltraWinGrid.UltraCombo cmbCondition;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor txtConditionValue;
    }
}
