/*
 * Carries the data for one activity email about an order: text fields for user, customer and
 * order, a notification template assembled part by part, processing state, and collections of
 * attachments, targets and output values. AddTemplatePart builds Template lazily and
 * SetProcessingType resets ProcessingInfo, so the wrapper can be filled by calls in any order.
 * Properties marked XmlIgnore stay out of XML serialization, which leaves the string fields, Dto
 * and DtoList as the serialized content.
 */
using Welvolor.Notification.Dto;
using Welvolor.Templates;
using Dalnetix.Common.Service.Contract.Notification;
using Dalnetix.Core.Dto;
using Dalnetix.Notification;
using Dalnetix.Templates;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Dalnetix.TOrder.Service.Notification
{
    public class AttEmailOrderWrapper : IProcessingTypeAware, ITargetDataContext, IActivityEmailDataContext
    {
        public string UserName
        {
            get;
            set;
        }

        public string CustomerName
        {
            get;
            set;
        }

        public string Url
        {
            get;
            set;
        }

        public string PresentationName
        {
            get;
            set;
        }

        public string FileName
        {
            get;
            set;
        }

        public string TemplateName
        {
            get;
            set;
        }

        public string OrderId
        {
            get;
            set;
        }

        public string UserEmail
        {
            get;
            set;
        }

        public string UserPhone
        {
            get;
            set;
        }

        /// <summary>
        /// Keeps at most one part per type: a second call with the same type overwrites the earlier
        /// text instead of adding a part. When Template was assigned from outside, its
        /// NotificationTemplatePart list must be non-null or the lookup throws.
        /// </summary>
        public void AddTemplatePart(string r, NotificationTemplatePartDto.PartType type)
        {
            if (Template == null)
            {
                Template = new NotificationTemplateDto();
                Template.NotificationTemplatePart = new List<NotificationTemplatePartDto>();
            }
            var part = Template.NotificationTemplatePart.FirstOrDefault(x => x.Type == type);
            if (part == null)
            {
                part = new NotificationTemplatePartDto();
                Template.NotificationTemplatePart.Add(part);
            }
            part.Text = r;
            // Needed for a newly created part; for a found part it rewrites the same value.
            part.Type = type;
        }

        [XmlIgnore]
        public ProcessingType ProcessType
        {
            get;
            set;
        }
        [XmlIgnore]
        public NotificationTemplateDto Template
        {
            get;
            set;
        }


        /// <summary>
        /// Each call replaces ProcessingInfo with a fresh instance, discarding anything recorded in
        /// the previous one.
        /// </summary>
        public void SetProcessingType(ProcessingType processingType)
        {
            ProcessType = processingType;
            ProcessingInfo = new DalnetixProcessingInfo();
        }

        [XmlIgnore]
        public DalnetixProcessingInfo ProcessingInfo
        {
            get;
            set;
        }

        [XmlIgnore]
        public Guid? ActivityId
        {
            get;
            set;
        }

        public ObjectWithIdDto Dto
        {
            get;
            set;
        }

        public List<ObjectWithIdDto> DtoList
        {
            get;
            set;
        }

        /// <summary>
        /// Starts empty so callers can add without a null check; Template, by contrast, stays null
        /// until the first AddTemplatePart call.
        /// </summary>
        [XmlIgnore]
        public IList<AttachmentDto> Attachments
        {
            get;
            set;
        } = new List<AttachmentDto>();
        [XmlIgnore]
        public IList<Target> Targets { get; set; } = new List<Target>();
        [XmlIgnore]
        public Dictionary<string, object> OutputData 
        {
            get;
            set;
        } = new Dictionary<string, object>();
    }
}
