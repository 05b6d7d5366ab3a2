/*
 * Builds a month overview in which each schedule day returned for the selected month becomes one
 * all-day appointment summarizing how many of its activities have completed or incomplete reports.
 * Setting Schedule applies its calendar look and rebuilds the summaries. The one UltraCalendarInfo
 * is cleared, refilled and assigned to the month view on each rebuild. Hovering an appointment
 * shows its longer summary, kept in Tag, as a tooltip.
 */
using System.ComponentModel;
using TelsaVio.Client.Win.App.Objects;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using Infragistics.Win;
using Infragistics.Win.UltraWinSchedule;
using MonthViewSingle = Infragistics.Win.UltraWinSchedule.MonthViewSingle;
using Infragistics.Win.UltraWinToolTip;
using dalnetix.Client.Win.SharedResources;

namespace welvolor.dalnetix.Client.Win.App.Controls.Planning;

public partial class ScheduleMonthSummaryCTRL : AppBaseUserControl
{
    #region Members

    private ScheduleGUIO _schedule;
    private readonly UltraCalendarInfo _ucInfo = new UltraCalendarInfo();

    #endregion

    #region Properties

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ScheduleGUIO Schedule
    {
        get => _schedule;
        set
        {
            _schedule = value;
            // A null schedule clears the look but skips repopulating, so the appointments from the
            // last schedule stay in _ucInfo.
            mviewMain.CalendarLook = value == null ? null : _schedule.CalendarLook;
            if (value == null)
                return;
            PopulateCalendarWithSummaries();
        }
    }

    #endregion

    #region Constructors

    public ScheduleMonthSummaryCTRL()
    {
        InitializeComponent();
    }

    #endregion

    #region Methods

    public void PopulateCalendarWithSummaries()
    {
        if (Schedule == null)
            return;
        // Clearing first keeps repeated calls from stacking duplicate appointments for the same
        // day.
        _ucInfo.Appointments.Clear();
        // The range runs from the 1st of the selected month to one day before the 1st of the next
        // month; a mid-February selection gives the 1st through the 28th or 29th.
        foreach (
            ScheduleDayBO scheduleDayBo in this._schedule.GetScheduleDayInRange(
                new DateTime(this._schedule.SelectedDate.Year, this._schedule.SelectedDate.Month, 1),
                new DateTime(this._schedule.SelectedDate.Year, this._schedule.SelectedDate.Month, 1).AddMonths(1)
                    .AddDays(-1.0)))
        {
            Appointment appointment = new Appointment(scheduleDayBo.Values.Date, scheduleDayBo.Values.Date);
            var notCreated = 0;
            var created = 0;
            var completedPerson = 0;
            var completedInstitution = 0;
            // Statuses other than NotCompleted and Completed are counted nowhere. Completed ones
            // are split only when the referenced object's exact type is UserVO or InstitutionVO,
            // so created can exceed the sum of the two visit counts.
            foreach (ActivityVO activityVO in scheduleDayBo.Activities)
            {
                if (activityVO.ReportStatus == ActivityVO.ActivityReportStatus.NotCompleted)
                {
                    notCreated++;
                }

                if (activityVO.ReportStatus == ActivityVO.ActivityReportStatus.Completed)
                {
                    created++;
                    if (activityVO.ReferencedObject.GetType().Equals(typeof(UserVO)))
                        completedPerson++;
                    else if (activityVO.ReferencedObject.GetType().Equals(typeof(InstitutionVO)))
                        completedInstitution++;
                }
            }
            appointment.Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName("Chart.png");
            appointment.Tag =
                string.Format("Complete Contact Reports: {0} (Person visit: {1} + Institution visit: {2}),Incomplete: {3}",
                    created, completedPerson, completedInstitution, notCreated);
            // With 2 person visits, 1 institution visit and 3 incomplete, the subject reads
            // "Person:2/Institution:1, 3".
            appointment.Subject = string.Format("Person:{0}/Institution:{1}, {2}", completedPerson, completedInstitution, notCreated);
            appointment.AllDayEvent = true;
            appointment.BarColor = System.Drawing.Color.Brown;
            _ucInfo.Appointments.Add(appointment);
        }

        mviewMain.CalendarInfo = _ucInfo;
    }

    private void _schedule_OnDayChangedMessageHandler(object sender, ScheduleGUIO.DayChangedEventArgs e)
    {
        this.PopulateCalendarWithSummaries();
    }

    private void vDays_MouseEnterElement(object sender, UIElementEventArgs e)
    {
        // Only appointment elements get a tooltip. Tag holds the text set in
        // PopulateCalendarWithSummaries, and the as cast yields null for a non-string Tag.
        if (e.Element is MonthViewSingle.AppointmentUIElement)
        {
            // Get the appointment
            Appointment app = (Appointment)e.Element.GetContext(typeof (Appointment));
            string tooltip = app.Tag as string;
            UltraToolTipInfo info = new UltraToolTipInfo(
                tooltip,
                ToolTipImage.Info,
                "",
                DefaultableBoolean.True);
            ttManager.DisplayStyle = ToolTipDisplayStyle.Standard;
            
            // The tip is attached to the whole month view control, so each hover replaces the
            // previous one.
            ttManager.SetUltraToolTip(e.Element.Control, info);
            ttManager.ShowToolTip(e.Element.Control);
        }
    }

    private void mviewMain_BeforeAppointmentEdit(object sender, BeforeAppointmentEditEventArgs e)
    {
        
    }

    #endregion
}
