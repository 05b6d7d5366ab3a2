/*
 * Holds a push message shape, mail settings keyed by the section name "mail", and the logic that
 * picks a two-letter language for a notification recipient. NotificationLanguageResolver first
 * asks UserCultureHelper for the recipient's saved culture and normalizes it. If there is no user,
 * no saved value or the lookup fails, it falls back to the ambient culture, or to "en" when that
 * is null. ApplyRecipientLanguage runs the resolver and writes the result onto the processing info
 * used by XSLT templates.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using Welvolor.Notification;
using System;
using System.Collections.Generic;
using System.Net.Mail;
using Welvolor.Notification.Dto;
using System.Runtime.CompilerServices;
using Dalnetix.Templates;
using System.Xml.XPath;

namespace Dalnetix.Notification
{
    public class PushNotificationMessage
    {
        public string Message { get; set; }
        public string Title { get; set; }
        public string CreatedByName { get; set; }
        public PushNotificationServiceType Type { get; set; }
        public string EntityName { get; set; }
        public Guid? EntityId { get; set; }
        public IList<NotificatonTag> Tags {get;set;}= new List<NotificatonTag>();
    }

    public class MailSetting
    {
        public const string SectionKey = "mail";
        public string Smtp { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
    }

    public class NotificationLanguageResolver : INotificationLanguageResolver
    {
        private static readonly Serilog.ILogger Log =
            Serilog.Log.ForContext<NotificationLanguageResolver>();

        public IUserCultureHelper UserCultureHelper { get; set; }

        public string Resolve(Guid? recipientUserId)
        {
            // A null recipient skips the per-user lookup and goes straight to the ambient culture.
            if (recipientUserId.HasValue)
            {
                var id = recipientUserId.GetValueOrDefault();
                var saved = SafeGet(id);
                // SafeGet returns null on failure, so a failed lookup, like a blank saved value,
                // falls through to the ambient culture.
                if (!string.IsNullOrWhiteSpace(saved))
                {
                    return Normalize(saved);
                }
            }

            return CultureHelper.CultureProvider.CurrentCulture
                ?.TwoLetterISOLanguageName ?? "en";
        }

        /// <summary>
        /// Any exception from the settings lookup is logged and turned into null, so a broken
        /// lookup changes only the language and does not stop the notification.
        /// </summary>
        private string SafeGet(Guid id)
        {
            try
            {
                return UserCultureHelper.GetSettings(id);
            }
            catch (Exception ex)
            {
                Log.Warning(ex,
                    "Failed to resolve MOBILE_CULTURE for user {UserId}, falling back to ambient culture",
                    id);
                return null;
            }
        }

        /// <summary>
        /// Longer names go through CultureInfo, so "de-DE" becomes "de". Names of two characters or
        /// fewer are only lower-cased, so "FR" becomes "fr". GetCultureInfo throws on names it does
        /// not recognize, and that exception is not caught here.
        /// </summary>
        private static string Normalize(string culture)
        {
            return culture.Length > 2
                ? System.Globalization.CultureInfo
                    .GetCultureInfo(culture).TwoLetterISOLanguageName
                : culture.ToLowerInvariant();
        }
    }

    public static class NotificationParamsExtensions
    {
        /// <summary>
        /// Resolves the recipient's language and stamps it on the
        /// DalnetixProcessingInfo, both as Lang and as the XSLT parameter "lang".
        /// </summary>
        public static void ApplyRecipientLanguage(
            this DalnetixProcessingInfo prc,
            INotificationLanguageResolver resolver,
            Guid? recipientUserId = null)
        {
            var lang = resolver.Resolve(recipientUserId);

            prc.Lang = lang;
            // The dictionary is created only when it is missing, so existing XSLT parameters are
            // kept.
            prc.XSLTParameters ??= new Dictionary<string, object>();
            // TryAdd leaves an existing "lang" entry in place, so that earlier value wins in XSLT
            // while Lang is always overwritten.
            prc.XSLTParameters.TryAdd("lang", lang);
        }
    }
}
