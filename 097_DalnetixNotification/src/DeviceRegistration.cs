using System.Collections.Generic;

namespace Dalnetix.Notification
{
    /// <summary>
    /// Registration class for recieving notifications - the model for associating device with user
    /// </summary>
    public class DeviceRegistration
    {
        /// <summary>
        /// Constructor used by deserializer
        /// </summary>
        public DeviceRegistration()
        {
            // A new registration defaults to Apple until PushService is set, so deserialized input
            // without a service value is treated as Apple.
            PushService = PushNotificationServiceType.Apple;
            // Starts empty rather than null.
            Tags = new List<NotificatonTag>();
        }

        #region Properties

        /// <summary>
        /// given device platform specific notification uniqueued handler.
        /// </summary>
        public string Handle { get; set; }
        /// <summary>
        /// Gets or sets the template of the notification, defining its format.
        /// </summary>
        /// <value>The template.</value>
        public string TemplateBody { get; set; }

        public Push.Contract.EntityType RelEntityType { get; set; }


        /// <summary>
        /// Held as a string, not a Guid.
        /// </summary>
        public string RelEntityId { get; set; }


        public PushNotificationServiceType PushService { get; set; }

        /// <summary>
        /// http basic scoped token used to get info about the device.
        /// </summary>
        public string Token { get; set; }

        public string UserId { get; set; }

        public IList<NotificatonTag> Tags { get; set; }

        public string LanguageCode { get; set; }

        #endregion

    }

    /// <summary>
    /// Values which can identify push notification service to use
    /// </summary>
    public enum PushNotificationServiceType
    {
        /// <summary>
        /// Apple push notification service
        /// </summary>
        Apple,
        /// <summary>
        /// Google firebase cloud messaging push service
        /// </summary>
        FireBase,
        /// <summary>
        /// Windows push notification service
        /// </summary>
        Win,
        /// <summary>
        /// Window push notification service with MQ support
        /// </summary>
        WinMq
    }

}
