/*
 * Month view that shows two months side by side (MonthDimensions 2 by 1). It overrides the scroll
 * handler so that a one-month forward scroll advances by two months.
 */
using TelsaVio.Core.Objects;
using Infragistics.Win.UltraWinSchedule;
using System.ComponentModel;

namespace TelsaVio.Client.Win.App.Controls.Planning
{
  public class Schedule2MonthViewCTRL : ScheduleMonthViewCTRL
  {
    private System.ComponentModel.IContainer components;

    public Schedule2MonthViewCTRL()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();

      InitializeComponents();
    }

    #region Initialization

    private void InitializeComponents()
    {

    }

    public override void mvwMain_BeforeMonthScroll(object sender, BeforeMonthScrollEventArgs e)
    {
      Month newFirstMonth = e.NewFirstMonth;
      // A forward scroll makes the old second month the new first month; it is then moved one
      // month further, e.g. Jan/Feb gives Feb, then March. December wraps to January of the next
      // year. Other scrolls pass the proposed month unchanged.
      if (VisibleMonths[1].Month == e.NewFirstMonth)
      {
        // we go forward
        newFirstMonth = CalendarInfo.GetMonth(e.NewFirstMonth.MonthNumber == 12 ? 1 : e.NewFirstMonth.MonthNumber + 1, e.NewFirstMonth.MonthNumber == 12 ? e.NewFirstMonth.Year.YearNumber + 1 : e.NewFirstMonth.Year.YearNumber);
      }
      updateMonthView(newFirstMonth);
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
      ((System.ComponentModel.ISupportInitialize)(this.mvwMain)).BeginInit();
      this.SuspendLayout();
      // 
      // mvwMain
      // 
      this.mvwMain.Dock = System.Windows.Forms.DockStyle.None;
      this.mvwMain.MonthDimensions = new System.Drawing.Size(2, 1);
      this.mvwMain.ResizeMode = Infragistics.Win.UltraWinSchedule.ResizeMode.TogglesMonthDimensions;
      this.mvwMain.Size = new System.Drawing.Size(332, 136);
      this.mvwMain.UseAlternateMonthAppearances = false;
      // 
      // Schedule2MonthViewCTRL
      // 
      this.Name = "Schedule2MonthViewCTRL";
      this.Size = new System.Drawing.Size(333, 138);
      ((System.ComponentModel.ISupportInitialize)(this.mvwMain)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion
  }
}
