namespace dalnetix.Client.Win.Base.Controls.Report
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Windows.Forms;
    using Welvolor.Dalnetix.Common;
    using TelsaVio.Client.Win.Base.Services;
    using TelsaVio.Core.Values.Report;
    using Infragistics.Win.UltraWinGrid;

    public class RSReportWinParameterCTRL : RSReportWinBaseParameterCTRL
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip toolTip1;
        private Infragistics.Win.UltraWinGrid.UltraGrid gridValue;

        public RSReportWinParameterCTRL()
        {
            this.InitializeComponent();
            this.InitializeComponents();
        }

        private void InitializeComponents()
        {
            if (this.IsDesignMode)
            {
                return;
            }

            this.gridValue.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;

            this.localizeUserControlControls(this);
        }

        public override event EventHandler ReportParamaterValueChanged;

        public override void UpdateReportParameterValue()
        {
            if ((this.CheckboxNULL != null && this.CheckboxNULL.Checked) || (this.ReportParameter.Hidden && this.ReportParameter.Nullable))
            {
                this.ReportParameter.IsNull = true;
                this.ReportParameter.Values.Clear();
                return;
            }
            
            this.ReportParameter.IsNull = false;

            if (this.gridValue != null && this.gridValue.ActiveRow != null && this.gridValue.ActiveRow.Cells.Exists("Data"))
            {
                this.ReportParameter.Values.Clear();
                object o = this.gridValue.ActiveRow.Cells["Data"].Value;

                this.ReportParameter.Values.Add(o);
            }
        }

        public override void RefreshData()
        {
            this.RefreshData(false);
        }

        public override void RefreshData(bool force)
        {
            DataSet dataSet = new DataSet();
            DataTable dataTable = dataSet.Tables.Add();
            dataTable.Columns.Add(new DataColumn("Data", ReportManager.convertRSReportParameterDataTypeToType(this.ReportParameter.DataType)));
            DataRow dataRow = dataTable.NewRow();
            dataTable.Rows.Add(dataRow);

            this.gridValue.DataSource = dataSet;
            this.gridValue.DisplayLayout.Bands[0].ColHeadersVisible = false;

            // Valid values.
            if (this.ReportParameter.HasValidValues)
            {
                if (force || this.ReportParameter.ValidValuesResolved == null)
                {
                    this.ReportManager.fetchValidValuesForParameter(this.LocalReport, this.ReportParameter);
                }

                if (this.ReportParameter.ValidValuesResolved != null)
                {
                    Infragistics.Win.ValueList valList = new Infragistics.Win.ValueList();
                    foreach (var item in this.ReportParameter.ValidValuesResolved)
                    {
                        valList.ValueListItems.Add(item.Value, item.Label);
                    }

                    this.gridValue.Rows[0].Cells["Data"].ValueList = valList;
                }
            }

            if (this.ReportParameter.Values.Count > 0)
            {
                try
                {
                    dataRow["Data"] = this.ReportParameter.Values[0];
                }
                catch
                {
                }
            }

            if (this.ReportParameter.Values.Count == 0)
            {
                if (this.ReportParameter.HasDefaultValues)
                {
                    if (force || this.ReportParameter.DefaultValuesResolved == null)
                    {
                        this.ReportManager.fetchDefaultValuesForParameter(this.LocalReport, this.ReportParameter);
                    }

                    if (this.ReportParameter.DefaultValuesResolved?.Count > 0)
                    {
                        try
                        {
                            object oValue = this.ReportParameter.DefaultValuesResolved[0].Value;
                            if (oValue == null)
                            {
                                dataRow["Data"] = DBNull.Value;
                            }
                            else
                            {
                                string defValue = this.ReportParameter.DefaultValuesResolved[0].Value;
                                if (defValue.StartsWith("="))
                                {
                                    defValue = defValue.Remove(0, 1);
                                }

                                dataRow["Data"] = defValue;
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }

            this.RefreshCheckboxNULL(this.ReportParameter);
        }

        public override bool ValidateData()
        {
            if (this.ReportParameter == null)
            {
                return false;
            }

            ////
            // Hidden, valid.
            ////
            if (this.ReportParameter.Hidden)
            {
                return true;
            }

            ////
            // Checkbox Null, valid.
            ////
            if (this.ReportParameter.Nullable && CheckboxNULL != null && CheckboxNULL.Checked)
            {
                return true;
            }

            ////
            // Blank, valid.
            ////
            if (this.ReportParameter.AllowBlank && this.gridValue.ActiveRow != null && this.gridValue.ActiveRow.Cells["Data"].Value == System.DBNull.Value)
            {
                return true;
            }

            ////  
            // Not blank, valid.
            ////
            if (this.gridValue.ActiveRow != null && this.gridValue.ActiveRow.Cells["Data"].Value != System.DBNull.Value)
            {
                return true;
            }

            return false;
        }

        private void gridValue_AfterCellUpdate(object sender, CellEventArgs e)
        {
            if (this.ReportParamaterValueChanged != null)
            {
                this.ReportParamaterValueChanged(this, e);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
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
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.gridValue = new Infragistics.Win.UltraWinGrid.UltraGrid();
            ((System.ComponentModel.ISupportInitialize)(this.gridValue)).BeginInit();
            this.SuspendLayout();
            // 
            // gridValue
            // 
            this.gridValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.gridValue.DisplayLayout.Appearance = appearance1;
            this.gridValue.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridValue.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.True;
            appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance2.BorderColor = System.Drawing.SystemColors.Window;
            this.gridValue.DisplayLayout.GroupByBox.Appearance = appearance2;
            appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            this.gridValue.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
            this.gridValue.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance4.BackColor2 = System.Drawing.SystemColors.Control;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.ForwardDiagonal;
            appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
            this.gridValue.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
            this.gridValue.DisplayLayout.MaxColScrollRegions = 1;
            this.gridValue.DisplayLayout.MaxRowScrollRegions = 1;
            appearance5.BackColor = System.Drawing.SystemColors.Window;
            appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.gridValue.DisplayLayout.Override.ActiveCellAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.Highlight;
            appearance6.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.gridValue.DisplayLayout.Override.ActiveRowAppearance = appearance6;
            this.gridValue.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.gridValue.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance7.BackColor = System.Drawing.SystemColors.Window;
            this.gridValue.DisplayLayout.Override.CardAreaAppearance = appearance7;
            appearance8.BorderColor = System.Drawing.Color.Silver;
            appearance8.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.gridValue.DisplayLayout.Override.CellAppearance = appearance8;
            this.gridValue.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.gridValue.DisplayLayout.Override.CellPadding = 0;
            appearance9.BackColor = System.Drawing.SystemColors.Control;
            appearance9.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance9.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.ForwardDiagonal;
            appearance9.BorderColor = System.Drawing.SystemColors.Window;
            this.gridValue.DisplayLayout.Override.GroupByRowAppearance = appearance9;
            appearance11.TextHAlignAsString = "Left";
            this.gridValue.DisplayLayout.Override.HeaderAppearance = appearance11;
            this.gridValue.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.gridValue.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsVista;
            appearance12.BackColor = System.Drawing.SystemColors.Window;
            appearance12.BorderColor = System.Drawing.Color.Silver;
            this.gridValue.DisplayLayout.Override.RowAppearance = appearance12;
            this.gridValue.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            appearance10.BackColor = System.Drawing.SystemColors.ControlLight;
            this.gridValue.DisplayLayout.Override.TemplateAddRowAppearance = appearance10;
            this.gridValue.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.gridValue.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.gridValue.Location = new System.Drawing.Point(0, 0);
            this.gridValue.Name = "gridValue";
            this.gridValue.Size = new System.Drawing.Size(114, 22);
            this.gridValue.TabIndex = 1;
            this.gridValue.Text = "ultraGrid1";
            this.gridValue.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.gridValue_AfterCellUpdate);
            // 
            // RSReportWinParameterCTRL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridValue);
            this.Name = "RSReportWinParameterCTRL";
            this.Size = new System.Drawing.Size(114, 22);
            ((System.ComponentModel.ISupportInitialize)(this.gridValue)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
