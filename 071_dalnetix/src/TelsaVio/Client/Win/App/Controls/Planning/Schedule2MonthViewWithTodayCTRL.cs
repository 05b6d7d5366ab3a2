/*
 * Adds a Today button below the two-month view. The button selects today's date and brings today's
 * month and the month after it into view. refreshData turns the visible months into a date range
 * for the base class refresh.
 */
using TelsaVio.Client.Win.Base.Services;
using Infragistics.Win.Misc;
using System;
using System.ComponentModel;


namespace TelsaVio.Client.Win.App.Controls.Planning
{
  public class Schedule2MonthViewWithTodayCTRL : Schedule2MonthViewCTRL
  {
    private System.ComponentModel.IContainer components;

    UltraButton tbToday2;

    public Schedule2MonthViewWithTodayCTRL()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();

      InitializeComponents();
    }
    #region Initializing
    private void InitializeComponents()
    {
      // Replaces the designer's default button text with the localized one.
      tbToday2.Text = LocalizeKey("tbToday", "Today");
    }

    #endregion

    #region Button handlers

    private void tbToday_Click(object sender, EventArgs e)
    {
      // The month after the selected month is also made visible, so both panes are filled.
      // December of year Y wraps to January of year Y+1.
      Schedule.SelectedDate = DateTime.Today;
      mvwMain.EnsureVisible(Schedule.SelectedMonth);
      if (Schedule.SelectedMonth.MonthNumber < 12)
        mvwMain.EnsureVisible(CalendarInfo.GetMonth(Schedule.SelectedMonth.MonthNumber + 1, Schedule.SelectedMonth.Year.YearNumber));
      else
        mvwMain.EnsureVisible(CalendarInfo.GetMonth(1, Schedule.SelectedMonth.Year.YearNumber + 1));

    }
    #endregion

    #region Members
    public void refreshData()
    {
      // The range runs from the first day of the first visible month to the last day of the last
      // visible month, e.g. March and April give March 1 to April 30. It is passed to the base
      // refreshData(start, end).
      DateTime start = new DateTime(mvwMain.VisibleMonths[0].Month.Year.YearNumber, mvwMain.VisibleMonths[0].Month.MonthNumber, 1);
      DateTime end = new DateTime(mvwMain.VisibleMonths[mvwMain.VisibleMonths.Count - 1].Month.Year.YearNumber, mvwMain.VisibleMonths[mvwMain.VisibleMonths.Count - 1].Month.MonthNumber, mvwMain.VisibleMonths[mvwMain.VisibleMonths.Count - 1].Month.DaysInMonth);
      refreshData(start, end);
    }
    #endregion

    #region Clean up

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
    #endregion

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this.tbToday2 = new Infragistics.Win.Misc.UltraButton();
      ((System.ComponentModel.ISupportInitialize)(this.mvwMain)).BeginInit();
      this.SuspendLayout();
      // 
      // tbToday2
      // 
      this.tbToday2.Location = new System.Drawing.Point(21, 139);
      this.tbToday2.Name = "tbToday2";
      this.tbToday2.Size = new System.Drawing.Size(125, 25);
      this.tbToday2.TabIndex = 26;
      this.tbToday2.Text = "Today";
      this.tbToday2.Click += new System.EventHandler(this.tbToday_Click);
      // 
      // Schedule2MonthViewWithTodayCTRL
      // 
      this.Controls.Add(this.tbToday2);
      this.Name = "Schedule2MonthViewWithTodayCTRL";
      this.Size = new System.Drawing.Size(337, 163);
      this.Controls.SetChildIndex(this.tbToday2, 0);
      this.Controls.SetChildIndex(this.mvwMain, 0);
      ((System.ComponentModel.ISupportInitialize)(this.mvwMain)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion
  }
}
