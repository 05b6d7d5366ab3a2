/*
 * Request object for notifying targets about a presentation and sharing it. It groups target
 * selection, confirmation keys, email recipients, preview and template choice, and audit data. The
 * constructor creates empty Targets and ConfirmationKeys lists, while the other list properties
 * stay null until they are set.
 */
using Dalnetix.ActivityCR.Service.Contract.Queries;
using Dalnetix.ActivityCR.Service.Dto;
using Dalnetix.Common.Service.Contract.Notification;
using Dalnetix.Core;
using Dalnetix.Core.Dto;

namespace Dalnetix.ActivityCR.Service.Contract.Commands
{
    public class NotifyAndShareMediaCommand
    {
        public NotifyAndShareMediaCommand()
        {
            Targets = new List<Guid>();
            ConfirmationKeys = new List<string>();
        }

        /// <summary>
        /// Because of nameof, each constant's value is its own name, so PREVIEW holds the string
        /// PREVIEW.
        /// </summary>
        public const string EDIT_REQUESTED = nameof(EDIT_REQUESTED);
        public const string PREVIEW = nameof(PREVIEW);

        // media preview link
        public Guid PresentationId { get; set; }

        // to sharing to
        public TargetType TargetType { get; set; }
        public IList<Guid> Targets { get; set; }
        public Guid? UserId { get; set; }
        public string? ConfirmationKey { get; set; }
        public IList<string> ConfirmationKeys { get; set; }

        /// <summary>
        /// Compares key without regard to case, first with ConfirmationKey and then with each entry
        /// of ConfirmationKeys. Example: key preview, ConfirmationKey null and ConfirmationKeys
        /// [PREVIEW] returns true through the list check. A null key throws, because Equals is
        /// called on it.
        /// </summary>
        public bool HasConfirmationKey(string key)
        {
            if (!key.Equals(ConfirmationKey, StringComparison.InvariantCultureIgnoreCase))
            {
                // The ?. together with == true makes a null list count as no match instead of
                // throwing.
                return ConfirmationKeys?.Any(x => key.Equals(x, StringComparison.InvariantCultureIgnoreCase)) == true;
            }

            return true;
        }


        // email only
        public IList<ClmEmailsDto> EmailsToSendTo { get; set; }
        public bool CheckMultipleEmails { get; set; }

        // preview
        public bool Preview { get; set; }
        public IList<NotificationTemplatePartDto> Template { get; set; }
        public IUrlBuilder? UrlBuilder { get; set; }

        // select template
        public bool SelectTemplate { get; set; }
        public Guid? SelectedTemplateId { get; set; }

        public GeoAuditInfoDto AuditInfo { get; set; }

        public bool IsLandingSite { get; set; }
    }
}
