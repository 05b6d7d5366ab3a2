/*
 * A notification that carries a fixed text at high importance. Acting on it removes it from
 * NotificationManager and asks GuiRequestor to show the tracking entry form for the data owner and
 * current user.
 */
using System;
using System.Windows.Forms;
using TelsaVio.Client.Win.Base.Services;
using welvolor.dalnetix.Client.Win.App.Objects;

namespace dalnetix.Client.Win.App.Controls.Tracking
{
    class CarServiceNotification : Notification
    {
        readonly string _text;

        public CarServiceNotification(string text)
        {
            _text = text;
        }

        public override string Text
        {
            get
            {
                return _text;
            }
        }
        public override NotificationImportance Importance
        {
            get
            {
                return NotificationImportance.High;
            }
        }

        /// <summary>
        /// Reported as not a singleton, so the startup check may add one of these for each car due
        /// for service.
        /// </summary>
        public override bool IsSingleton
        {
            get
            {
                return false;
            }
        }

        public override void Action()
        {
            NotificationManager.Instance.RemoveNotification(this);
            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.TrackingEntryFRM, AppSession.Instance.DataOwnerUser, AppSession.Instance.CurrentUser.Values);
        }

    }
}
