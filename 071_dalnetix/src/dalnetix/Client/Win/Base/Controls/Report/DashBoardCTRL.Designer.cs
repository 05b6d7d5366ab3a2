namespace dalnetix.Client.Win.Base.Controls.Report
{
    partial class DashBoardCTRL
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {if (disposing && components != null) {components.Dispose();}base.Dispose(disposing);}

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            panelCmd = new System.Windows.Forms.Panel();
            cmdShowReport = new dalnetix.Client.Win.Base.UIControls.UltraButton4U();
            reportViewer1 = new Microsoft.Reporting.WinForms.ReportViewer();
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            rsReportWinReportParametersCTRL1 = new RSReportWinReportParametersCTRL();
            ultraSplitter1 = new Infragistics.Win.Misc.UltraSplitter();
            panelCmd.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // panelCmd
            // 
            panelCmd.Controls.Add(cmdShowReport);
            panelCmd.Dock = System.Windows.Forms.DockStyle.Top;
            panelCmd.Location = new System.Drawing.Point(324, 3);
            panelCmd.Name = "panelCmd";
            panelCmd.Size = new System.Drawing.Size(325, 30);
            panelCmd.TabIndex = 7;
            // 
            // cmdShowReport
            // 
            cmdShowReport.Anchor = System.Windows.Forms.AnchorStyles.Left;
            cmdShowReport.AutoSize = true;
            cmdShowReport.Location = new System.Drawing.Point(3, 3);
            cmdShowReport.Name = "cmdShowReport";
            cmdShowReport.Size = new System.Drawing.Size(80, 24);
            cmdShowReport.TabIndex = 3;
            cmdShowReport.Text = "Show Report";
            cmdShowReport.Click += cmdShowReport_Click;
            // 
            // reportViewer1
            // 
            reportViewer1.AutoSize = true;
            reportViewer1.Dock = System.Windows.Forms.DockStyle.Fill;
            reportViewer1.Location = new System.Drawing.Point(0, 54);
            reportViewer1.Margin = new System.Windows.Forms.Padding(0);
            reportViewer1.Name = "reportViewer1";
            reportViewer1.ProcessingMode = Microsoft.Reporting.WinForms.ProcessingMode.Local;
            reportViewer1.PromptAreaCollapsed = true;
            reportViewer1.Size = new System.Drawing.Size(652, 93);
            reportViewer1.TabIndex = 2;
            reportViewer1.Back += reportViewer1_Back;
            reportViewer1.Drillthrough += reportViewer1_Drillthrough;
            reportViewer1.ReportRefresh += reportViewer1_ReportRefresh;
            reportViewer1.ReportError += reportViewer1_ReportError;
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.AutoSize = true;
            tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel1.Controls.Add(rsReportWinReportParametersCTRL1, 0, 0);
            tableLayoutPanel1.Controls.Add(panelCmd, 1, 0);
            tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 2;
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.Size = new System.Drawing.Size(652, 41);
            tableLayoutPanel1.TabIndex = 4;
            // 
            // rsReportWinReportParametersCTRL1
            // 
            rsReportWinReportParametersCTRL1.AutoScroll = true;
            rsReportWinReportParametersCTRL1.AutoSize = true;
            rsReportWinReportParametersCTRL1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            rsReportWinReportParametersCTRL1.Dock = System.Windows.Forms.DockStyle.Top;
            rsReportWinReportParametersCTRL1.IGStyleSetName = "";
            rsReportWinReportParametersCTRL1.LocalReport = null;
            rsReportWinReportParametersCTRL1.Location = new System.Drawing.Point(3, 3);
            rsReportWinReportParametersCTRL1.Name = "rsReportWinReportParametersCTRL1";
            rsReportWinReportParametersCTRL1.ReportManager = null;
            rsReportWinReportParametersCTRL1.Size = new System.Drawing.Size(315, 35);
            rsReportWinReportParametersCTRL1.TabIndex = 4;
            // 
            // ultraSplitter1
            // 
            ultraSplitter1.BackColor = System.Drawing.Color.Transparent;
            ultraSplitter1.ButtonExtent = 150;
            ultraSplitter1.Dock = System.Windows.Forms.DockStyle.Top;
            ultraSplitter1.Location = new System.Drawing.Point(0, 41);
            ultraSplitter1.Name = "ultraSplitter1";
            ultraSplitter1.RestoreExtent = 185;
            ultraSplitter1.Size = new System.Drawing.Size(652, 13);
            ultraSplitter1.TabIndex = 9;
            // 
            // DashBoardCTRL
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(reportViewer1);
            Controls.Add(ultraSplitter1);
            Controls.Add(tableLayoutPanel1);
            Margin = new System.Windows.Forms.Padding(0);
            Name = "DashBoardCTRL";
            Resize += DashBoardCTRL_Resize;
            panelCmd.ResumeLayout(false);
            panelCmd.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();

        }

        #endregion

        private Microsoft.Reporting.WinForms.ReportViewer reportViewer1;
        private RSReportWinReportParametersCTRL rsReportWinReportParametersCTRL1;
        private Infragistics.Win.Misc.UltraSplitter ultraSplitter1;
        private UIControls.UltraButton4U cmdShowReport;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panelCmd;
    }
}
