namespace TelsaVio.Client.Win.App.Controls.Planning
{
    public partial class ScheduleWeekOverviewCTRL
    {
        private System.ComponentModel.IContainer components = null;
        private Infragistics.Win.UltraWinSchedule.UltraMonthViewSingle wviewMain;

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
            this.wviewMain = new Infragistics.Win.UltraWinSchedule.UltraMonthViewSingle();
            ((System.ComponentModel.ISupportInitialize)(this.wviewMain)).BeginInit();
            this.SuspendLayout();
            // 
            // wviewMain
            // 
            this.wviewMain.AllowDrop = true;
            this.wviewMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wviewMain.Location = new System.Drawing.Point(0, 0);
            this.wviewMain.Name = "wviewMain";
            this.wviewMain.Size = new System.Drawing.Size(926, 356);
            this.wviewMain.TabIndex = 0;
            this.wviewMain.ActivitiesDragComplete += new Infragistics.Win.UltraWinSchedule.ActivitiesDragCompleteEventHandler(this.wviewMain_ActivitiesDragComplete);
            this.wviewMain.DragOver += new System.Windows.Forms.DragEventHandler(this.wviewMain_DragOver);
            this.wviewMain.DragDrop += new System.Windows.Forms.DragEventHandler(this.wviewMain_DragDrop);
            this.wviewMain.BeforeActivitiesDeleted += new Infragistics.Win.UltraWinSchedule.BeforeActivitiesDeletedEventHandler(this.wviewMain_BeforeActivitiesDeleted);
            this.wviewMain.BeforeAppointmentEdit += new Infragistics.Win.UltraWinSchedule.BeforeAppointmentEditEventHandler(this.wviewMain_BeforeAppointmentEdit);
            this.wviewMain.MoreActivityIndicatorClicked += new Infragistics.Win.UltraWinSchedule.MoreActivityIndicatorClickedEventHandler(this.wviewMain_MoreActivityIndicatorClicked);
            // 
            // ScheduleWeekOverviewCTRL
            // 
            this.Controls.Add(this.wviewMain);
            this.Name = "ScheduleWeekOverviewCTRL";
            this.Size = new System.Drawing.Size(926, 356);
            ((System.ComponentModel.ISupportInitialize)(this.wviewMain)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
