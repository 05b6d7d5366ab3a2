/*
 * Adds a Today button below the inherited month view. Clicking it selects today in the schedule
 * and scrolls the view to the schedule's selected month. The button is held at a fixed spot by
 * moving it back whenever its location changes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.Misc;

namespace TelsaVio.Client.Win.App.Controls.Planning
{
    public class ScheduleMonthViewWithTodayCTRL : ScheduleMonthViewCTRL
    {
        private UltraButton tbToday;
        private System.ComponentModel.IContainer components;

        public ScheduleMonthViewWithTodayCTRL()
        {
            // The base constructor has already built mvwMain, which this designer code reuses when
            // it adds the button.
            this.InitializeComponent();

            // Calls this class's own private InitializeComponents, which only localizes the button
            // text; the base setup has already run.
            InitializeComponents();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.tbToday = new Infragistics.Win.Misc.UltraButton(); 
            ((System.ComponentModel.ISupportInitialize)(this.mvwMain)).BeginInit();
            this.SuspendLayout();
            // 
            // tbToday 
            // 
            this.tbToday.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.tbToday.Location = new System.Drawing.Point(21, 140);
            this.tbToday.Name = "tbToday";
            this.tbToday.Size = new System.Drawing.Size(125, 25);
            this.tbToday.TabIndex = 25;
            this.tbToday.Text = "Today";
            this.tbToday.Click += new System.EventHandler(this.tbToday_Click);
            this.tbToday.LocationChanged += new System.EventHandler(this.TbToday_LocationChanged);
            this.Controls.Add(this.tbToday);
            this.Name = "ScheduleMonthViewWithTodayCTRL";
            this.Size = new System.Drawing.Size(167, 200);
            this.Controls.SetChildIndex(this.mvwMain, 0);
            this.Controls.SetChildIndex(this.tbToday, 0);
            ((System.ComponentModel.ISupportInitialize)(this.mvwMain)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        private void TbToday_LocationChanged(object sender, EventArgs e)
        {
            // Puts the button back at the same point on every move, so docking or layout cannot
            // shift it.
            tbToday.Location = new System.Drawing.Point(21, 140);
        }

        private void InitializeComponents()
        {
            this.tbToday.Text = this.LocalizeKey("tbToday", "Today");
        }

        private void tbToday_Click(object sender, EventArgs e)
        {
            this.Schedule.SelectedDate = DateTime.Today;
            // SelectedMonth is read after the date change, so the view scrolls to the month the
            // schedule now reports.
            this.EnsureVisible(this.Schedule.SelectedMonth);
        }
    }
}
