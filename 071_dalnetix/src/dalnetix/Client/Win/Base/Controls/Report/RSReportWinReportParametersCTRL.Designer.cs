namespace dalnetix.Client.Win.Base.Controls.Report
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;
    using TelsaVio.Client.Win.Base.Services;
    using Infragistics.Win.Misc;
    using System.Linq;
    using TelsaVio.Core.Objects.Report;
    using TelsaVio.Core.Values.Report;
    using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;

    public class RSReportWinReportParametersCTRL : AppBaseUserControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.ToolTip toolTip1;

        private readonly List<RSReportWinBaseParameterCTRL> _parameterControls = new List<RSReportWinBaseParameterCTRL>();

        public RSReportWinReportParametersCTRL()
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

            this.localizeUserControlControls(this);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RSLocalReportVO LocalReport { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RSReportManagerBO ReportManager { get; set; }

        public void RefreshData()
        {
            try
            {
                int colIndex = 0;
                int rowIndex = 0;
                int currentParam = 0;
                // Get non-hidden params.
                int params_count = this.LocalReport.ReportParameters.Count(p => !p.Value.Hidden);

                this.tableLayoutPanel1.SuspendLayout();
                this.SuspendLayout();

                this.tableLayoutPanel1.RowCount = 1;
                this.tableLayoutPanel1.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));

                this.tableLayoutPanel1.Controls.Clear();
                this.tableLayoutPanel1.Size = new System.Drawing.Size(this.tableLayoutPanel1.Size.Width, 29);
                this.tableLayoutPanel1.AutoSize = true;

                _parameterControls.Clear();

                foreach (var rsReportParameterVO in this.LocalReport.ReportParameters.Values)
                {
                    RSReportWinBaseParameterCTRL rpc = getParameterControl(rsReportParameterVO);
                    if (rpc == null)
                    {
                        if (!rsReportParameterVO.MultiValue)
                        {
                            if (!rsReportParameterVO.HasValidValues)
                            {
                                rpc = new RSReportWinParameterCTRL();
                            }
                            else
                            {
                                rpc = new RSReportWinParameterCTRL();
                            }
                        }
                        else
                        {
                            rpc = new RSReportWinMultiValueParameterCTRL();
                        }

                        _parameterControls.Add(rpc);

                        if (!rsReportParameterVO.Hidden && !rsReportParameterVO.Prompt.Equals(string.Empty))
                        {
                            // label
                            UltraLabel ulLabelPrompt = new UltraLabel
                            {
                                AutoSize = true,
                                Location = new System.Drawing.Point(3, 0),
                                Name = "label_" + rsReportParameterVO.Name,
                                Size = new System.Drawing.Size(29, 26),
                                Text = rsReportParameterVO.Prompt
                            };

                            this.toolTip1.SetToolTip(ulLabelPrompt, ulLabelPrompt.Text);
                            this.tableLayoutPanel1.Controls.Add(ulLabelPrompt, colIndex++, rowIndex);
                            this.tableLayoutPanel1.Controls.Add(rpc, colIndex++, rowIndex);

                            System.Windows.Forms.CheckBox chkNull = new System.Windows.Forms.CheckBox();
                            chkNull.AutoSize = true;
                            chkNull.Location = new System.Drawing.Point(0, 0);
                            chkNull.Name = "chkNULL_" + rsReportParameterVO.Name;
                            chkNull.Size = new System.Drawing.Size(54, 17);
                            chkNull.Text = "NULL";
                            chkNull.UseVisualStyleBackColor = true;
                            chkNull.CheckedChanged += this.chkNULL_CheckedChanged;
                            this.tableLayoutPanel1.Controls.Add(chkNull, colIndex++, rowIndex);
                            rpc.CheckboxNULL = chkNull;

                            colIndex++;
                            if (colIndex >= this.tableLayoutPanel1.ColumnCount)
                            {
                                colIndex = 0;
                                // Create new row if there are more params
                                // and we're not in the last one.
                                if (currentParam < params_count - 1)
                                {
                                    this.tableLayoutPanel1.RowCount++;

                                    var oldRowStyle = this.tableLayoutPanel1.RowStyles[0];
                                    TableLayoutRowStyleCollection coll = this.tableLayoutPanel1.RowStyles;
                                    coll.Clear();

                                    for (int i = 0; i < this.tableLayoutPanel1.RowCount; i++)
                                    {
                                        this.tableLayoutPanel1.RowStyles.Add(new RowStyle(oldRowStyle.SizeType, oldRowStyle.Height));
                                    }

                                    rowIndex++;
                                }
                            }

                            currentParam++;
                        }
                    }

                    rpc.ReportManager = this.ReportManager;
                    rpc.LocalReport = this.LocalReport;
                    rpc.ReportParameter = rsReportParameterVO;

                    rpc.RefreshData();
                    rpc.ReportParamaterValueChanged += this.rpc_ReportParamaterValueChanged;
                }

                this.tableLayoutPanel1.ResumeLayout(false);
                this.tableLayoutPanel1.PerformLayout();
                this.ResumeLayout(false);
                this.PerformLayout();
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        public bool ValidateData()
        {
            foreach (RSReportWinBaseParameterCTRL rpc in this._parameterControls)
            {
                if (!rpc.ValidateData())
                {
                    AppMessageBox.Show(string.Format(this.LocalizeKey("msgReportParameterValidationFailed", "Validation of the parameter {0} failed."), rpc.ReportParameter.Prompt));
                    rpc.Focus();
                    return false;
                }
            }

            return true;
        }

        private RSReportWinBaseParameterCTRL getParameterControl(RSReportParameterVO rp)
        {
            foreach (RSReportWinBaseParameterCTRL rpc in this._parameterControls)
            {
                if (rpc != null && rp != null && rpc.ReportParameter.Name == rp.Name)
                {
                    return rpc;
                }
            }

            return null;
        }

        private void chkNULL_CheckedChanged(object sender, System.EventArgs e)
        {
            var chk = (System.Windows.Forms.CheckBox)sender;
            foreach (RSReportWinBaseParameterCTRL rpc in this._parameterControls)
            {
                if (rpc.CheckboxNULL != null && rpc.CheckboxNULL == chk)
                {
                    rpc.Enabled = !chk.Checked;
                }
            }
        }

        private void rpc_ReportParamaterValueChanged(object sender, System.EventArgs args)
        {
            RSReportWinBaseParameterCTRL rpc = sender as RSReportWinBaseParameterCTRL;

            if (rpc == null)
            {
                return;
            }

            rpc.UpdateReportParameterValue();

            // do we have an affected hiearchy?
            if (!LocalReport.DependentParameters.ContainsKey(rpc.ReportParameter.Name))
            {
                return;
            }

            foreach (RSReportParameterVO depRsPar in this.LocalReport.DependentParameters[rpc.ReportParameter.Name])
            {
                var depRpc = this._parameterControls.FirstOrDefault(rpc => rpc.ReportParameter.Name == depRsPar.Name);
                depRpc?.RefreshData(true);
            }
        }

        public Dictionary<string, RSReportParameterVO> GetUpdatedParameters()
        {
            Dictionary<string, RSReportParameterVO> rpDict = new Dictionary<string, RSReportParameterVO>();

            foreach (RSReportWinBaseParameterCTRL rpc in this._parameterControls)
            {
                rpc.UpdateReportParameterValue();
                RSReportParameterVO rp = rpc.ReportParameter;
                rpDict.Add(rp.Name, rp);
            }

            return rpDict;
        }

        #region "Component Designer generated code"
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
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.AutoScroll = true;
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.ColumnCount = 7;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(539, 29);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // RSReportWinReportParametersCTRL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "RSReportWinReportParametersCTRL";
            this.Size = new System.Drawing.Size(542, 29);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
