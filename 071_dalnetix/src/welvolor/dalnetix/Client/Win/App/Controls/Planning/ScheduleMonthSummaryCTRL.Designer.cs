namespace welvolor.dalnetix.Client.Win.App.Controls.Planning;

partial class ScheduleMonthSummaryCTRL
{
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        mviewMain = new Infragistics.Win.UltraWinSchedule.UltraMonthViewSingle();
        ttManager = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(components);
        ((System.ComponentModel.ISupportInitialize)mviewMain).BeginInit();
        SuspendLayout();
        // 
        // mviewMain
        // 
        mviewMain.AllowDrop = true;
        mviewMain.Dock = System.Windows.Forms.DockStyle.Fill;
        mviewMain.Location = new System.Drawing.Point(0, 0);
        mviewMain.Name = "mviewMain";
        mviewMain.Size = new System.Drawing.Size(793, 363);
        mviewMain.TabIndex = 1;
        mviewMain.TipStyleActivity = Infragistics.Win.UltraWinSchedule.TipStyleActivity.Default;

        mviewMain.BeforeAppointmentEdit += mviewMain_BeforeAppointmentEdit;
        mviewMain.MouseEnterElement += vDays_MouseEnterElement;
        // 
        // ttManager
        //
        // 
        ttManager.ContainingControl = this;
        // 
        // ScheduleMonthSummaryCTRL
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        Controls.Add(mviewMain);
        Name = "ScheduleMonthSummaryCTRL";
        Size = new System.Drawing.Size(793, 363);
        ((System.ComponentModel.ISupportInitialize)mviewMain).EndInit();
        ResumeLayout(false);
    }

    #endregion

    protected Infragistics.Win.UltraWinSchedule.UltraMonthViewSingle mviewMain;
    private Infragistics.Win.UltraWinToolTip.UltraToolTipManager ttManager;
}
