using dalnetix.Core.Values.Tracking;
using welvolor.dalnetix.Client.Win.App.Objects;

namespace TelsaVio.Client.Win.Base.Services
{
    /// <summary>
    /// Asks for this month's tachometer reading; one at a time. Clicking it removes it and opens the
    /// tracking system's reading window, prefilled from the last reading.
    /// </summary>
    public class TrackingSystemNotification : Notification
    {
        private readonly string _text;
        private readonly TachometerVO _lastReading;

        public TrackingSystemNotification(string text, TachometerVO lastReading)
        {
            _text = text;
            _lastReading = lastReading;
        }

        public override string Text => _text;

        public override NotificationImportance Importance => NotificationImportance.High;

        public override void Action()
        {
            NotificationManager.Instance.RemoveNotification(this);
            // true: the window may be cancelled; the reading, when there is one, prefills it.
            if (_lastReading != null)
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.TrackingSystemFRM, true, _lastReading);
            else
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.TrackingSystemFRM, true);
        }
    }
}
