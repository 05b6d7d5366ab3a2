/*
 * Typed view over a generic module setting that holds notification configuration. It copies the
 * source setting's data and reports a fixed settings key. It also holds constants for the element
 * names of the events and placeholders XML.
 */
using Dalnetix.Common.Domain;

namespace Dalnetix.Notification.Domain
{
    /// <summary>
    /// <para>
    /// Reprezentation over generic ModuleSettings dealing with Notification settings
    /// </para>
    /// </summary>
    public class NotificationModuleSetting : ModuleSetting
    {
        public override string SettingsKey
        {
            get { return "MOBILE_NOTIF_SETTINGS"; }
        }

        /// <summary>
        /// These are the same element names the settings provider reads as string literals.
        /// </summary>
        public const string Events = "events";
        public const string EventSettings = "event";
        public const string Placeholders = "placeholders";
        public const string Placeholder = "placeholder";

        /// <summary>
        /// Only Data is taken from ms here.
        /// </summary>
        public NotificationModuleSetting(ModuleSetting ms)
        {
            this.Data = ms.Data;
        }
    }
}
