namespace dalnetix.Client.Win.Base.Controls.Report
{
    partial class DashBoardPanelCTRL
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
            if (disposing)
            {
                RemoveReportControl();
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.lblNoReport = new Infragistics.Win.Misc.UltraLabel();
            this.SuspendLayout();
            // 
            // lblNoReport
            // 
            this.lblNoReport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblNoReport.ForeColor = System.Drawing.Color.DimGray;
            this.lblNoReport.Name = "lblNoReport";
            this.lblNoReport.Text = "(no report selected)";
            // 
            // DashBoardPanelCTRL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblNoReport);
            this.Name = "DashBoardPanelCTRL";
            this.Size = new System.Drawing.Size(652, 400);
            this.ResumeLayout(false);
        }

        #endregion

        private Infragistics.Win.Misc.UltraLabel lblNoReport;
    }
}
