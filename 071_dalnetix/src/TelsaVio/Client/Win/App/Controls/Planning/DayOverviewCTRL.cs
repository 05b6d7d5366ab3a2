/*
 * Shows a summary of the schedule's selected day: its date, whether it is closed or why it cannot
 * be closed, and how many activities of each type it holds. The host sets Schedule and calls
 * refreshData to fill the labels; the control does not refresh itself. The three navigation
 * buttons do not change the selection themselves. Each raises OnNavigateToDayMessageHandler with a
 * direction and the currently selected day, and the subscriber picks the target. Labels are sized
 * to their measured text, and the labels below them are moved down to match, so the layout follows
 * the text.
 */
using TelsaVio.Client.Win.App.Objects;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Config;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

using Infragistics.Win;

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using welvolor.Common.Utils;
using welvolor.dalnetix.Core.Values.ModuleSettings;

using dalnetix.Client.Win.SharedResources;

namespace TelsaVio.Client.Win.App.Controls.Planning
{
  public class DayOverviewCTRL : AppBaseUserControl
  {
    private Infragistics.Win.Misc.UltraLabel lblClosed;
    private Infragistics.Win.Misc.UltraLabel lblClosedValue;
    private Infragistics.Win.Misc.UltraLabel lblClosedDescr;
    private Infragistics.Win.Misc.UltraLabel lblOverview;
    private Infragistics.Win.Misc.UltraLabel lblOverviewValue;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    Infragistics.Win.Misc.UltraLabel lblDateValue;
    Infragistics.Win.Misc.UltraLabel lblDayCaption;
    private Infragistics.Win.Misc.UltraButton cmdNavToFirstOpen;
    private Infragistics.Win.Misc.UltraButton cmdNavToNextDay;
    private Infragistics.Win.Misc.UltraButton cmdNavToPrevDay;
    private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
    private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL improvedPanelCTRL1;
    /// <summary>
    /// Provides the day used by refreshData and by all three navigation handlers; the handlers read
    /// it without a null check, so it must be set before any button is clicked.
    /// </summary>
    private ScheduleGUIO _schedule;
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ScheduleGUIO Schedule
    {
      get
      {
        return _schedule;
      }
      set
      {
        _schedule = value;
      }
    }

    /// <summary>
    /// InitializeComponent must run first, because InitializeComponents localizes and sets an image
    /// on the controls that it creates.
    /// </summary>
    public DayOverviewCTRL()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();

      InitializeComponents();
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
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

    #region Members



    /// <summary>
    /// Returns without touching any label when no schedule is set; otherwise it rebuilds every text
    /// from SelectedScheduleDay, which is read without a null check.
    /// </summary>
    public void refreshData()
    {
      if (_schedule == null)
        return;

      ScheduleDayBO day = _schedule.SelectedScheduleDay;

      lblDateValue.Text = day.Values.Date.ToShortDateString();

      // A vacation day shows its date in bold; only the Bold bit is set or cleared, so other style
      // flags of the current font are kept.
      if (day.IsVacation)
      {
        lblDateValue.Font = new Font(lblDateValue.Font, lblDateValue.Font.Style | FontStyle.Bold);
      }
      else
      {
        lblDateValue.Font = new Font(lblDateValue.Font, lblDateValue.Font.Style & ~FontStyle.Bold);
      }

      // The date label only ever grows. When it does, the next-day and first-open buttons are
      // pushed right with 5px gaps, e.g. left 116 and width 80 give right 196, next-day at 201
      // (right 231) and first-open at 236. The previous-day button is left of the label and stays
      // put.
      Size sze = CommonGuiServices.calculateLabelSize(lblDateValue);
      if (sze.Width > lblDateValue.Width)
      {
        lblDateValue.Width = sze.Width;

        cmdNavToNextDay.Left = lblDateValue.Right + 5;
        cmdNavToFirstOpen.Left = cmdNavToNextDay.Right + 5;
      }

      // closed
      if (day.Values.Closed)
      {
        lblClosedValue.Text = LocalizeKey("statClosed", "Closed");
        lblClosedValue.ForeColor = Color.Green;
        lblClosedDescr.Text = LocalizeKey("txtCloseDescr", "Closed on") + " " + day.Values.ClosedDate.ToShortDateString() + " " + day.Values.ClosedDate.ToString("HH:mm");
      }
      else
      {
        lblClosedValue.Text = LocalizeKey("statNotClosed", "Not closed");
        lblClosedValue.ForeColor = Color.Red;


        // display a message
        ScheduleDayBO.CantBeClosedReasons reasons = Schedule.getCantCloseReasons(AppSession.Instance.SystemInfo.Values, AppSession.Instance.GetModuleSetting<OouModuleSetting>(), AppSession.Instance.StateMachine, day);
        if (reasons == ScheduleDayBO.CantBeClosedReasons.None)
          lblClosedDescr.Text = LocalizeKey("txtCanBeClosed", "The day is completed and can be closed.");
        else
        {
          lblClosedDescr.Text = LocalizeKey("txtCBCLine2", "can't be closed because:") + "\n";

          if ((reasons & ScheduleDayBO.CantBeClosedReasons.IsInFuture) != 0)
          {
            lblClosedDescr.Text += "  - " + LocalizeKey("txtCBCLine3", "the date is in future") + "\n";
          }

          if ((reasons & ScheduleDayBO.CantBeClosedReasons.NotEnoughActivities) != 0)
          {
            lblClosedDescr.Text += "  - " + LocalizeKey("txtCBCLine4", "doesn't have enough activities entered") + "\n";
          }
          if ((reasons & ScheduleDayBO.CantBeClosedReasons.HasUncompletedActivity) != 0)
          {
            lblClosedDescr.Text += "  - " + LocalizeKey("txtCBCLine5", "has at least one uncompleted activity") + "\n";
          }
          if ((reasons & ScheduleDayBO.CantBeClosedReasons.ContainsMultidayActivityOutOfScope) != 0)
          {
            lblClosedDescr.Text += "  - " + LocalizeKey("txtCBCLine8", "contains multiday activity past this day") + "\n";
          }
          if ((reasons & ScheduleDayBO.CantBeClosedReasons.FinishStates) != 0)
          {
            lblClosedDescr.Text += "  - " + LocalizeKey("txtCBCLine9", "has unfinished state activities") + "\n";
          }
          if ((reasons & ScheduleDayBO.CantBeClosedReasons.CheckPreviousDays) != 0)
          {
            lblClosedDescr.Text += "  - " + LocalizeKey("txtCBCLine10", "some of the previous days cannot be closed") + "\n";
          }
        }
      }

      // Measures the wrapped text at the label's current width, with LineLimit so only whole lines
      // count, and sets the height from it. The overview caption and value are then placed below,
      // so the sections stack without overlapping.
      SizeF stringSize = lblClosedDescr.CreateGraphics().MeasureString(lblClosedDescr.Text, lblClosedDescr.Font, lblClosedDescr.Width, new StringFormat(StringFormatFlags.LineLimit));

      lblClosedDescr.Height = (int)stringSize.Height;
      lblOverview.Top = lblClosedDescr.Bottom + 5;
      lblOverviewValue.Top = lblOverview.Bottom;

      // overview
      lblOverviewValue.Text = "";

      // One line per activity type, e.g. "- 3x Name", with " (2x Cont. Rep.)" added when the type
      // can have contact reports; the localized text supplies the closing parenthesis. A day with
      // no types leaves the label empty.
      foreach (ActivityTypeVO item in day.getActivityTypesInDay())
      {
        lblOverviewValue.Text += "- " + day.getActivitiesByType(item).Count.ToString() + "x " + item.DisplayName(ClientWinCFG.AppCulture) + (item.CanHaveContactReport ? " (" + day.getCountOfActivitiesWithContactReport(item).ToString() + "x " + LocalizeKey("txtCBCLine7", "Cont. Rep.)") : "") + "\n";
      }

      // The same measurement sizes the overview label, so the auto-scrolling panel's content grows
      // with the number of activity types.
      stringSize = lblOverviewValue.CreateGraphics().MeasureString(lblOverviewValue.Text, lblOverviewValue.Font, lblOverviewValue.Width, new StringFormat(StringFormatFlags.LineLimit));

      lblOverviewValue.Height = (int)stringSize.Height;
    }
    #endregion

    #region Initialize Components

    /// <summary>
    /// The date row and navigation buttons sit directly on the control; the status and overview
    /// labels sit inside improvedPanelCTRL1, which scrolls within the group box.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();

      Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();

      this.lblClosed = new Infragistics.Win.Misc.UltraLabel();
      this.lblClosedValue = new Infragistics.Win.Misc.UltraLabel();
      this.lblClosedDescr = new Infragistics.Win.Misc.UltraLabel();
      this.lblOverview = new Infragistics.Win.Misc.UltraLabel();
      this.lblOverviewValue = new Infragistics.Win.Misc.UltraLabel();
      this.lblDateValue = new Infragistics.Win.Misc.UltraLabel();
      this.lblDayCaption = new Infragistics.Win.Misc.UltraLabel();
      this.cmdNavToFirstOpen = new Infragistics.Win.Misc.UltraButton();
      this.cmdNavToNextDay = new Infragistics.Win.Misc.UltraButton();
      this.cmdNavToPrevDay = new Infragistics.Win.Misc.UltraButton();
      this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
      this.improvedPanelCTRL1 = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
      this.ultraGroupBox1.SuspendLayout();
      this.improvedPanelCTRL1.SuspendLayout();
      this.SuspendLayout();
      // 
      // lblClosed
      // 
      this.lblClosed.AutoSize = true;
      this.lblClosed.Location = new System.Drawing.Point(7, 8);
      this.lblClosed.Name = "lblClosed";
      this.lblClosed.Size = new System.Drawing.Size(46, 15);
      this.lblClosed.TabIndex = 0;
      this.lblClosed.Text = "Status:";
      // 
      // lblClosedValue
      // 
      this.lblClosedValue.AutoSize = true;
      this.lblClosedValue.Location = new System.Drawing.Point(67, 7);
      this.lblClosedValue.Name = "lblClosedValue";
      this.lblClosedValue.Size = new System.Drawing.Size(59, 15);
      this.lblClosedValue.TabIndex = 1;
      this.lblClosedValue.Text = "[YES/NO]";
      // 
      // lblClosedDescr
      // 
      this.lblClosedDescr.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.lblClosedDescr.Location = new System.Drawing.Point(15, 29);
      this.lblClosedDescr.Name = "lblClosedDescr";
      this.lblClosedDescr.Size = new System.Drawing.Size(209, 17);
      this.lblClosedDescr.TabIndex = 2;
      this.lblClosedDescr.Text = "Closed:";
      // 
      // lblOverview
      // 
      this.lblOverview.AutoSize = true;
      this.lblOverview.Location = new System.Drawing.Point(7, 52);
      this.lblOverview.Name = "lblOverview";
      this.lblOverview.Size = new System.Drawing.Size(62, 15);
      this.lblOverview.TabIndex = 3;
      this.lblOverview.Text = "Overview:";
      // 
      // lblOverviewValue
      // 
      this.lblOverviewValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.lblOverviewValue.Location = new System.Drawing.Point(7, 69);
      this.lblOverviewValue.Name = "lblOverviewValue";
      this.lblOverviewValue.Size = new System.Drawing.Size(209, 17);
      this.lblOverviewValue.TabIndex = 4;

      // 
      // lblDateValue
      // 
      appearance8.TextHAlignAsString = "Center";
      appearance8.TextVAlignAsString = "Middle";
      this.lblDateValue.Appearance = appearance8;
      this.lblDateValue.Location = new System.Drawing.Point(116, 4);
      this.lblDateValue.Name = "lblDateValue";
      this.lblDateValue.Size = new System.Drawing.Size(67, 23);
      this.lblDateValue.TabIndex = 26;
      this.lblDateValue.Text = "[Date]";
      // 
      // lblDayCaption
      // 
      this.lblDayCaption.AutoSize = true;
      this.lblDayCaption.Location = new System.Drawing.Point(20, 8);
      this.lblDayCaption.Name = "lblDayCaption";
      this.lblDayCaption.Size = new System.Drawing.Size(36, 15);
      this.lblDayCaption.TabIndex = 25;
      this.lblDayCaption.Text = "Date:";
      //
      // cmdNavToFirstOpen
      //
      this.cmdNavToFirstOpen.Appearance.ImageHAlign = Infragistics.Win.HAlign.Center;
      this.cmdNavToFirstOpen.Appearance.ImageVAlign = Infragistics.Win.VAlign.Middle;
      this.cmdNavToFirstOpen.Font = new System.Drawing.Font("Wingdings", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));

      this.cmdNavToFirstOpen.Location = new System.Drawing.Point(226, 1);
      this.cmdNavToFirstOpen.Name = "cmdNavToFirstOpen";
      this.cmdNavToFirstOpen.Size = new System.Drawing.Size(30, 30);
      this.cmdNavToFirstOpen.TabIndex = 33;
      this.cmdNavToFirstOpen.Text = "";
      this.cmdNavToFirstOpen.Click += new System.EventHandler(this.cmdNavToFirstOpen_Click);
      // 
      // cmdNavToNextDay
      // 
      this.cmdNavToNextDay.Appearance.FontData.SizeInPoints = 14F;


      this.cmdNavToNextDay.Location = new System.Drawing.Point(192, 1);
      this.cmdNavToNextDay.Name = "cmdNavToNextDay";
      this.cmdNavToNextDay.Size = new System.Drawing.Size(30, 30);
      this.cmdNavToNextDay.TabIndex = 33;
      this.cmdNavToNextDay.Text = "»";

      this.cmdNavToNextDay.Click += new System.EventHandler(this.cmdNavToNextDay_Click);
      // 
      // cmdNavToPrevDay
      // 
      this.cmdNavToPrevDay.Appearance.FontData.SizeInPoints = 14F;

      this.cmdNavToPrevDay.Location = new System.Drawing.Point(80, 1);
      this.cmdNavToPrevDay.Name = "cmdNavToPrevDay";
      this.cmdNavToPrevDay.Size = new System.Drawing.Size(30, 30);
      this.cmdNavToPrevDay.TabIndex = 33;
      this.cmdNavToPrevDay.Text = "«";
      this.cmdNavToPrevDay.Click += new System.EventHandler(this.cmdNavToPrevDay_Click);
      // 
      // ultraGroupBox1
      // 
      this.ultraGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right))));
      this.ultraGroupBox1.Controls.Add(this.improvedPanelCTRL1);
      this.ultraGroupBox1.Location = new System.Drawing.Point(0, 33);
      this.ultraGroupBox1.Name = "ultraGroupBox1";
      this.ultraGroupBox1.Size = new System.Drawing.Size(275, 98);
      this.ultraGroupBox1.TabIndex = 35;
      // 
      // improvedPanelCTRL1
      // 
      this.improvedPanelCTRL1.Anchor = ((System.Windows.Forms.AnchorStyles)(((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right))));
      this.improvedPanelCTRL1.AutoScroll = true;
      this.improvedPanelCTRL1.AutoScrollMargin = new System.Drawing.Size(10, 0);
      this.improvedPanelCTRL1.Controls.Add(this.lblOverviewValue);
      this.improvedPanelCTRL1.Controls.Add(this.lblClosed);
      this.improvedPanelCTRL1.Controls.Add(this.lblOverview);
      this.improvedPanelCTRL1.Controls.Add(this.lblClosedValue);
      this.improvedPanelCTRL1.Controls.Add(this.lblClosedDescr);
      this.improvedPanelCTRL1.Location = new System.Drawing.Point(3, 3);
      this.improvedPanelCTRL1.Name = "improvedPanelCTRL1";
      this.improvedPanelCTRL1.Size = new System.Drawing.Size(269, 92);
      this.improvedPanelCTRL1.TabIndex = 4;
      // 
      // DayOverviewCTRL
      // 
      this.AutoScroll = true;
      this.Controls.Add(cmdNavToNextDay);
      this.Controls.Add(this.ultraGroupBox1);
      this.Controls.Add(cmdNavToPrevDay);
      this.Controls.Add(lblDayCaption);
      this.Controls.Add(lblDateValue);
      this.Controls.Add(cmdNavToFirstOpen);
      this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.Name = "DayOverviewCTRL";
      this.Size = new System.Drawing.Size(275, 131);
      ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
      this.ultraGroupBox1.ResumeLayout(false);
      this.improvedPanelCTRL1.ResumeLayout(false);
      this.improvedPanelCTRL1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    /// <summary>
    /// Skipped in design mode; otherwise it localizes the child controls, loads the first-open
    /// button image and applies the shared styles.
    /// </summary>
    private void InitializeComponents()
    {
      if (IsDesignMode)
        return;

      localizeUserControlControls(this);

      this.cmdNavToFirstOpen.Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName("nextOpenDay.png");
      
      WinFormStyleHelper.Instance.LoadResources(this);
    }

    #endregion

    #region Navigation

    /// <summary>
    /// Raised by all three navigation buttons; if nothing is subscribed, OnNavigateToDay does
    /// nothing.
    /// </summary>
    public event NavigateToDayEventHandler OnNavigateToDayMessageHandler;

    protected void OnNavigateToDay(NavigateToDayEventArgs e)
    {
      if (OnNavigateToDayMessageHandler != null)
        OnNavigateToDayMessageHandler(this, e);
    }

    private void cmdNavToPrevDay_Click(object sender, EventArgs e)
    {
      OnNavigateToDay(new NavigateToDayEventArgs(NavigateToDayEventArgs.NavigateToDirection.PreviousDay, _schedule.SelectedScheduleDay));
    }

    private void cmdNavToNextDay_Click(object sender, EventArgs e)
    {
      OnNavigateToDay(new NavigateToDayEventArgs(NavigateToDayEventArgs.NavigateToDirection.NextDay, _schedule.SelectedScheduleDay));
    }

    private void cmdNavToFirstOpen_Click(object sender, EventArgs e)
    {
      OnNavigateToDay(new NavigateToDayEventArgs(NavigateToDayEventArgs.NavigateToDirection.FirstOpenDay, _schedule.SelectedScheduleDay));
    }

    /// <summary>
    /// Carries the requested direction and the day that was selected when the button was clicked;
    /// both are fixed when it is created.
    /// </summary>
    public class NavigateToDayEventArgs : EventArgs
    {
      public enum NavigateToDirection : byte
      {
        NotSpecified = 0,
        PreviousDay = 1,
        NextDay = 2,
        FirstOpenDay = 3,
      }

      NavigateToDirection _direction;
      ScheduleDayBO _day;

      public NavigateToDirection Direction
      {
        get
        {
          return _direction;
        }
      }

      public ScheduleDayBO ScheduleDay
      {
        get
        {
          return _day;
        }
      }

      public NavigateToDayEventArgs(NavigateToDirection pDirection, ScheduleDayBO pDay)
      {
        _direction = pDirection;
        _day = pDay;
      }
    }

    public delegate void NavigateToDayEventHandler(object sender, NavigateToDayEventArgs e);

    #endregion
  }
}
