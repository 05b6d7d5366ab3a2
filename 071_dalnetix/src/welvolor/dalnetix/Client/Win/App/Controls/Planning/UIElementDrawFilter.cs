using TelsaVio.Core.Objects;
using Infragistics.Win;
using Infragistics.Win.UltraWinSchedule.MonthViewSingle;

namespace welvolor.dalnetix.Client.Win.App.Controls.Planning;

/// <summary>Implements the <see cref="Infragistics.Win.IUIElementDrawFilter"/> to provide drawing customization for the month view.</summary>
public class UIElementDrawFilter : IUIElementDrawFilter
{
    #region Instance & Constructor

    private static UIElementDrawFilter _instance;
    /// <summary>Gets the singleton instance of the <see cref="UIElementDrawFilter"/>.</summary>
    public static UIElementDrawFilter Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UIElementDrawFilter();
            }

            return _instance;
        }
    }

    private UIElementDrawFilter()
    {
    }

    #endregion

    #region IUIElementDrawFilter

    /// <summary>Returns the drawing phases.</summary>
    /// <param name="drawParams">Parameters a UI element</param>
    /// <returns>The drawing phase(s) to filter for the specified UI element.</returns>
    public DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams)
    {
        // Only single-day appointment elements are filtered; all others draw unchanged.
        if (drawParams.Element is SingleDayAppointmentUIElement)
        {
            return DrawPhase.BeforeDrawElement;
        }
        else
        {
            return DrawPhase.None;
        }
    }

    /// <summary>Method called to draw the element.</summary>
    public bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams)
    {
        if (drawParams.Element is SingleDayAppointmentUIElement)
        {
            var appointment = drawParams.Element.GetContext(typeof(Infragistics.Win.UltraWinSchedule.Appointment)) as Infragistics.Win.UltraWinSchedule.Appointment;
            // Returning true means the element's default drawing is skipped for this phase.
            if (appointment == null) return true;
            if (appointment.Tag == null) return false;
            // Expects Tag to hold an ActivityVO; a Tag of any other type makes this cast throw,
            // including the string Tag set by the month summary control.
            var activity = new ActivityBO((TelsaVio.Core.Values.ActivityVO) appointment.Tag);
            drawParams.AppearanceData.BorderColor = activity.GetColorForGridSelector();
            // Returning false lets default drawing continue using the changed border colour.
            return false;
        }

        return true;
    }

    #endregion
}
