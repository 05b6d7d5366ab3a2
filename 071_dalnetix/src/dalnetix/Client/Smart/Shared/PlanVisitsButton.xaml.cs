/*
 * A drop target button and its model for planning visits on a chosen day. While visits are dragged
 * over it, the button highlights and accepts a copy only if the model's delegate returns a list. A
 * drop copies that list into DroppedVisits and opens a calendar popup once the drag call has
 * returned. Picking a day either shows a closed-day notice or hands the visits to the current
 * schedule's drop handling and closes the popup. Closing the popup in any way clears the pending
 * visits. A plain click opens the calendar with nothing pending, so picking a day then plans
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using welvolor.dalnetix.Client.Win.Base.Shared;
using dalnetix.Client.Win.SharedStrings.Resources;
using TelsaVio.Core.Objects;
using TelsaVio.Client.Win.App.Objects;
using TelsaVio.Client.Win.Base.Services;
using Serilog;
using ReactiveUI;
using DataObject = System.Windows.Forms.DataObject;
using DragEventArgs = System.Windows.DragEventArgs;
using Border = System.Windows.Controls.Border;
using Brushes = System.Windows.Media.Brushes;
using Calendar = System.Windows.Controls.Calendar;
using Control = System.Windows.Controls.Control;
using SelectionChangedEventArgs = System.Windows.Controls.SelectionChangedEventArgs;
using TextBlock = System.Windows.Controls.TextBlock;
using UserControl = System.Windows.Controls.UserControl;
using WinFormsControl = System.Windows.Forms.Control;

namespace dalnetix.Client.Smart.Shared;

/// <summary>
/// Button that plans the visits dropped on it on a day picked from a calendar popup.
/// </summary>
public partial class PlanVisitsButton : UserControl
{
    #region CTOR

    public PlanVisitsButton()
    {
        InitializeComponent();
    }

    #endregion

    #region Private Properties

    /// <summary>
    /// Null whenever DataContext is not a PlanVisitsModel, which is why the handlers guard it.
    /// </summary>
    private PlanVisitsModel Model => DataContext as PlanVisitsModel;

    #endregion

    #region Event Handlers

    private void PlanVisits_DragOver(object sender, DragEventArgs e)
    {
        // DraggedVisits invokes the delegate on each DragOver, so acceptance follows whatever is
        // being dragged at that moment.
        bool accepts = Model?.DraggedVisits != null;

        e.Effects = accepts ? DragDropEffects.Copy : DragDropEffects.None;
        e.Handled = true;
        SetDropHighlight(accepts);
    }

    private void PlanVisits_DragLeave(object sender, DragEventArgs e)
    {
        SetDropHighlight(false);
    }

    private void PlanVisits_Drop(object sender, DragEventArgs e)
    {
        SetDropHighlight(false);

        List<ActivityBO> dragged = Model?.DraggedVisits;

        if (dragged == null)
        {
            return;
        }

        // ToList stores a copy, so later changes to the delegate's list do not alter the pending
        // visits.
        Model.DroppedVisits = dragged.ToList();

        // Let the DoDragDrop call unwind before the calendar opens.
        Dispatcher.BeginInvoke(() => OpenCalendar());
        e.Handled = true;
    }

    /// <summary>
    /// Highlight the button while planned visits are dragged over it.
    /// </summary>
    private void SetDropHighlight(bool on)
    {
        if (on)
        {
            // Resource references follow theme changes; turning the highlight off replaces them
            // with transparent local values.
            planVisits.SetResourceReference(Border.BackgroundProperty, "App.InfoBackground");
            planVisits.SetResourceReference(Border.BorderBrushProperty, "App.Accent");
        }
        else
        {
            planVisits.Background = Brushes.Transparent;
            planVisits.BorderBrush = Brushes.Transparent;
        }
    }

    /// <summary>
    /// A plain click opens the calendar as well, without pending visits.
    /// </summary>
    private void PlanVisits_Click(object sender, MouseButtonEventArgs e)
    {
        if (Model != null)
        {
            // Discards visits from an earlier drop so a day picked now cannot plan them.
            Model.DroppedVisits = null;
        }

        OpenCalendar();
    }

    private void OpenCalendar()
    {
        dayClosed.Visibility = Visibility.Collapsed;
        // Clearing the selection makes even a pick of the previously chosen day raise
        // SelectedDatesChanged.
        calendar.SelectedDate = null;
        calendar.DisplayDate = DateTime.Today;
        calendarPopup.IsOpen = true;
        PopupKeyboard.Activate(calendarPopup);
    }

    private void Calendar_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
    {
        // Release the mouse capture taken by the calendar.
        Mouse.Capture(null);

        // Also covers the event raised when OpenCalendar clears the selection, and date picks
        // after a plain click.
        if (Model?.DroppedVisits == null || calendar.SelectedDate == null)
        {
            return;
        }

        DateTime day = calendar.SelectedDate.Value;

        // The popup stays open and the visits stay pending, so another day can be chosen.
        if (Model.IsDayClosed(day))
        {
            dayClosed.Visibility = Visibility.Visible;
            return;
        }

        // PlanVisits clears DroppedVisits itself; the Closed handler's clearing then finds nothing
        // left.
        Model.PlanVisits(day);
        calendarPopup.IsOpen = false;
    }

    private void CalendarPopup_Closed(object sender, EventArgs e)
    {
        // Pairs with the Activate call in OpenCalendar.
        PopupKeyboard.Restore(this);

        if (Model != null)
        {
            Model.DroppedVisits = null;
        }
    }

    private void OpenPlanner_Click(object sender, RoutedEventArgs e)
    {
        calendarPopup.IsOpen = false;
        Model?.OpenPlanner();
    }

    #endregion
}

/// <summary>
/// Model of the plan visits button: hands the dropped visits to the schedule once
/// a day has been picked.
/// </summary>
public sealed class PlanVisitsModel : ReactiveObject
{
    #region Private Members

    private static readonly ILogger Log = Serilog.Log.ForContext<PlanVisitsModel>();

    /// <summary>
    /// Yields the visits currently being dragged, or null when none are.
    /// </summary>
    private readonly Func<List<ActivityBO>> _dragged;
    /// <summary>
    /// Passed to the schedule's drop handling as the source control.
    /// </summary>
    private readonly WinFormsControl _dragSource;
    private List<ActivityBO> _droppedVisits;

    #endregion

    #region CTOR

    public PlanVisitsModel(Func<List<ActivityBO>> dragged, WinFormsControl dragSource)
    {
        _dragged = dragged;
        _dragSource = dragSource;
    }

    #endregion

    #region Public Properties

    public List<ActivityBO> DraggedVisits => _dragged();

    /// <summary>
    /// Visits dropped onto the button, awaiting a date; null while nothing is pending.
    /// </summary>
    public List<ActivityBO> DroppedVisits
    {
        get => _droppedVisits;
        set
        {
            this.RaiseAndSetIfChanged(ref _droppedVisits, value);
            // PickDayText is derived from DroppedVisits, so its change must be announced
            // separately.
            this.RaisePropertyChanged(nameof(PickDayText));
        }
    }

    /// <summary>
    /// With three visits pending, SalesData_PickDay is formatted with 3; null while nothing is
    /// pending.
    /// </summary>
    public string PickDayText => DroppedVisits != null
        ? string.Format(Strings.SalesData_PickDay, DroppedVisits.Count)
        : null;

    /// <summary>
    /// Re-read on each use, so it always targets the session's current schedule; the cast throws if
    /// that is not a ScheduleGUIO.
    /// </summary>
    private static ScheduleGUIO Schedule => (ScheduleGUIO)AppSession.Instance.CurrentSchedule;

    #endregion

    #region Public Methods

    public bool IsDayClosed(DateTime day)
    {
        return Schedule.IsDayClosed(day);
    }

    /// <summary>
    /// Hand the pending visits to the schedule's drop handling on the given day.
    /// </summary>
    public void PlanVisits(DateTime day)
    {
        List<ActivityBO> visits = DroppedVisits;
        // Cleared before the handoff, so nothing stays pending even when HandleDrop throws.
        DroppedVisits = null;

        if (visits == null || visits.Count == 0)
        {
            return;
        }

        // Failures are logged with the day and shown to the user instead of escaping into the
        // calendar event.
        try
        {
            Schedule.HandleDrop(day, new DataObject(visits), _dragSource);
        }
        catch (Exception exception)
        {
            Log.Error(exception, "Unable to plan the visits on {Day}", day);
            AppSession.showErrorMessage(exception);
        }
    }

    /// <summary>
    /// Open the visit planner.
    /// </summary>
    public void OpenPlanner()
    {
        GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PlannerFRM);
    }

    #endregion
}
