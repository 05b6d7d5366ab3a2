namespace welvolor.dalnetix.Client.Win.App.Forms.Activity;

partial class PlannerExportSelectorFRM
{
    private System.ComponentModel.IContainer components = null;

    private Infragistics.Win.Misc.UltraButton btnCancel;
    private System.Windows.Forms.Integration.ElementHost treeHost;
    private System.Windows.Forms.Label lblDateFrom;
    private Infragistics.Win.UltraWinSchedule.UltraCalendarCombo dtFrom;
    private System.Windows.Forms.Label lblDateTo;
    private Infragistics.Win.UltraWinSchedule.UltraCalendarCombo dtTo;
    private System.Windows.Forms.Label lblUsers;
    private Infragistics.Win.Misc.UltraButton btnOk;
    private System.Windows.Forms.TableLayoutPanel tlpMain;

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
        this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
        this.lblUsers = new System.Windows.Forms.Label();
        this.lblDateFrom = new System.Windows.Forms.Label();
        this.dtFrom = new Infragistics.Win.UltraWinSchedule.UltraCalendarCombo();
        this.lblDateTo = new System.Windows.Forms.Label();
        this.dtTo = new Infragistics.Win.UltraWinSchedule.UltraCalendarCombo();
        this.btnOk = new Infragistics.Win.Misc.UltraButton();
        this.btnCancel = new Infragistics.Win.Misc.UltraButton();
        this.treeHost = new System.Windows.Forms.Integration.ElementHost();
        this.tlpMain.SuspendLayout();
        this.SuspendLayout();

        this.tlpMain.ColumnCount = 3;
        this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
        this.tlpMain.Controls.Add(this.treeHost, 0, 0);
        this.tlpMain.Controls.Add(this.lblDateFrom, 0, 1);
        this.tlpMain.Controls.Add(this.dtFrom, 1, 1);
        this.tlpMain.Controls.Add(this.lblDateTo, 0, 2);
        this.tlpMain.Controls.Add(this.dtTo, 1, 2);
        this.tlpMain.Controls.Add(this.btnOk, 1, 3);
        this.tlpMain.Controls.Add(this.btnCancel, 2, 3);
        this.tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
        this.tlpMain.Location = new System.Drawing.Point(0, 0);
        this.tlpMain.Name = "tlpMain";
        this.tlpMain.RowCount = 4;
        this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
        this.tlpMain.SetColumnSpan(this.treeHost, 3);
        this.tlpMain.Size = new System.Drawing.Size(400, 600);
        this.tlpMain.TabIndex = 0;

        this.treeHost.Dock = System.Windows.Forms.DockStyle.Fill;
        this.treeHost.Location = new System.Drawing.Point(0, 0);
        this.treeHost.Name = "treeHost";
        this.treeHost.Size = new System.Drawing.Size(329, 314);
        this.treeHost.TabIndex = 0;

        this.lblDateFrom.AutoSize = true;
        this.lblDateFrom.Location = new System.Drawing.Point(3, 25);
        this.lblDateFrom.Name = "lblDateFrom";
        this.lblDateFrom.Padding = new System.Windows.Forms.Padding(5);
        this.lblDateFrom.Size = new System.Drawing.Size(73, 25);
        this.lblDateFrom.TabIndex = 1;
        this.lblDateFrom.Text = "Date from:";

        this.dtFrom.AutoSize = true;
        this.dtFrom.Dock = System.Windows.Forms.DockStyle.Fill;
        this.dtFrom.Location = new System.Drawing.Point(82, 28);
        this.dtFrom.MinimumSize = new System.Drawing.Size(104, 21);
        this.dtFrom.Name = "dtFrom";
        this.dtFrom.Size = new System.Drawing.Size(228, 21);
        this.dtFrom.TabIndex = 2;

        this.lblDateTo.AutoSize = true;
        this.lblDateTo.Location = new System.Drawing.Point(3, 52);
        this.lblDateTo.Name = "lblDateTo";
        this.lblDateTo.Padding = new System.Windows.Forms.Padding(5);
        this.lblDateTo.Size = new System.Drawing.Size(58, 25);
        this.lblDateTo.TabIndex = 3;
        this.lblDateTo.Text = "Date to:";

        this.dtTo.AutoSize = true;
        this.dtTo.Dock = System.Windows.Forms.DockStyle.Fill;
        this.dtTo.Location = new System.Drawing.Point(82, 55);
        this.dtTo.MinimumSize = new System.Drawing.Size(104, 21);
        this.dtTo.Name = "dtTo";
        this.dtTo.Size = new System.Drawing.Size(228, 21);
        this.dtTo.TabIndex = 4;

        this.btnOk.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.btnOk.Location = new System.Drawing.Point(210, 332);
        this.btnOk.Name = "btnOk";
        this.btnOk.Size = new System.Drawing.Size(100, 40);
        this.btnOk.TabIndex = 6;
        this.btnOk.Text = "OK";
        this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;

        this.btnCancel.Location = new System.Drawing.Point(316, 332);
        this.btnCancel.Name = "btnCancel";
        this.btnCancel.Size = new System.Drawing.Size(94, 40);
        this.btnCancel.TabIndex = 7;
        this.btnCancel.Text = "Cancel";
        this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;

        this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(400, 600);
        this.Controls.Add(this.tlpMain);
        this.Text = "Select users and date range";

        this.tlpMain.ResumeLayout(false);
        this.tlpMain.PerformLayout();
        this.ResumeLayout(false);
    }
}
