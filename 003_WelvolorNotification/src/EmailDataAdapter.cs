/*
 * Adapts an EmailNotificationEvent for the email channel. It holds the payload and exposes the
 * event's sender, recipient lists and attachments, giving empty sequences for unset lists. It also
 * keeps the linked resources that rendered HTML points to. GetImageUrl resolves an image name
 * either to an inline data URI or to a cid: link, depending on the payload's processing type.
 */
using System;
using Welvolor.Templates;
using PRIVONOR.Core;
using Welvolor.Notification.Dto;
using System.Collections.Generic;
using System.Linq;

namespace Welvolor.Notification
{
    public class EmailDataAdapter : IDataAdapter, ILinkedResourceContainer
    {
        private object? _data;
        private EmailNotificationEvent? _event;
        private IList<LinkedResource>? _res;

        public virtual object? Data
        {
            get
            {
                return _data;
            }
            set
            {
                // Null is rejected, so Data set through this setter is never null.
                PRIVONORAssertUtils.ArgumentNotNull(value, "data");
                _data = value;
            }
        }

        public virtual EmailNotificationEvent? EmailEvent
        {
            get
            {
                return _event;
            }
        }

        public virtual INotificationEvent? Event
        {
            get
            {
                return _event;
            }
            // Only an EmailNotificationEvent is accepted; EmailEvent returns the same object
            // typed, and the getters below need it to be set first.
            set
            {
                _event = value as EmailNotificationEvent ?? throw new ArgumentOutOfRangeException("Event", value, "Should be EmailNotificationEvent");
            }
        }

        public bool IsPreview { get; set; } = false;

        public virtual EmailAddress? GetSenderAddress()
        {
            return _event!.From;
        }

        public virtual IEnumerable<EmailAddress> GetReplyTo()
        {
            return _event!.ReplyTo ?? Enumerable.Empty<EmailAddress>();
        }

        public virtual String? GetSubject()
        {
            return _event!.Subject;
        }

        public virtual IEnumerable<EmailAddress> GetRecipients()
        {
            return _event!.To ?? Enumerable.Empty<EmailAddress>();
        }

        public virtual IEnumerable<EmailAddress> GetCc()
        {
            return _event!.Cc ?? Enumerable.Empty<EmailAddress>();
        }

        public virtual IEnumerable<EmailAddress> GetBcc()
        {
            return _event!.Bcc ?? Enumerable.Empty<EmailAddress>();
        }

        public virtual IEnumerable<AttachmentDto> GetAttachments()
        {
            return _event!.Attachments ?? Enumerable.Empty<AttachmentDto>();
        }

        public virtual ProcessingInfo GetRenderSettings()
        {
            ProcessingInfo ret = new ProcessingInfo();
            return ret;
        }

        /// <summary>
        /// Stores the caller's list itself, so Id assignments made by GetImageUrl show through it
        /// and later through GetLinkedResources.
        /// </summary>
        public void SetLinkedResources(IList<LinkedResource> res)
        {
            _res = res;
        }

        public IEnumerable<LinkedResource> GetLinkedResources()
        {
            return _res ?? Enumerable.Empty<LinkedResource>();
        }

        public string GetImageUrl(String imageName)
        {
            // Throws MissingFieldException when no resource has this name, and also when no
            // resources were set; names compare ordinally and the first match wins.
            var lur = _res?.FirstOrDefault(x => x.Name == imageName);
            if (lur == null)
            {
                throw new System.MissingFieldException("Image resource '" + imageName + "' not found in resources");
            }

            IProcessingTypeAware? pr = Data as IProcessingTypeAware;

            // Raw processing embeds the bytes inline, so a resource with ContentType image/png
            // yields data:image/png;base64, followed by its Base64 text; other types, or a payload
            // without IProcessingTypeAware, use a cid: reference.
            if (pr?.ProcessType == ProcessingType.Raw)
            {
                if (lur.Data == null)
                {
                    throw new System.Exception($"Image resource '{imageName}' has no data");
                }
                return $"data:{lur.ContentType};base64, " + System.Convert.ToBase64String(lur.Data);
            }
            else
            {
                // An ID is generated only once, so an image referenced twice shares the same cid link.
                if (string.IsNullOrEmpty(lur.Id))
                {
                    lur.Id = MimeKit.Utils.MimeUtils.GenerateMessageId();
                }
                return $"cid:{lur.Id}";
            }
        }
    }
}
