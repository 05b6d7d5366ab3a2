using Welvolor.Templates;
using Dalnetix.Common.Service.Contract.Notification;
using Dalnetix.Notification;
using Dalnetix.Templates;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Dalnetix.ActivityCR.Service.Notification
{
    /// <summary>
    /// Wrapper used for notification during ActivityCr share media actions
    /// </summary>
    public class ShareMediaNofiticationWrapper : ITemplateProcessingDataContext, IActivityEmailDataContext
    {
        public string UserName { get; set; }

        public string CustomerName { get; set; }

        public string Url { get; set; }

        /// <summary>
        /// Media presentation name 
        /// </summary>
        public string PresentationName { get; set; }

        /// <summary>
        /// External file name of Media. Usually composed from presentation name and file extension.
        /// This is the name shown when opening the file
        /// </summary>
        public string FileName { get; set; }

        public string CustomerEmail { get; set; }

        public string CustomerFirstName { get; set; }

        public string CustomerLastName { get; set; }

        public string InstitutionName { get; set; }

        [XmlIgnore]
        public Welvolor.Templates.ProcessingType ProcessType { get; set; }

        [XmlIgnore] 
        public NotificationTemplateDto Template { get; set; }

        /// <summary>
        /// Replaces the text of the part with the given type, or adds a new part if none exists, so
        /// each part type appears at most once in the template.
        /// </summary>
        public void AddTemplatePart(string r, NotificationTemplatePartDto.PartType type)
        {
            // Creates the template and its part list on first use, so callers can add parts to a
            // wrapper that was built without a template.
            if (Template == null)
            {
                Template =new NotificationTemplateDto();
                Template.NotificationTemplatePart = new List<NotificationTemplatePartDto>();
            }

            NotificationTemplatePartDto? part = Template.NotificationTemplatePart.FirstOrDefault(x=>x.Type == type);
            if (part == null)
            {
                part = new NotificationTemplatePartDto();
                Template.NotificationTemplatePart.Add(part);
            }
            part.Text = r;
            part.Type = type;
        }
       
        /// <summary>
        /// Setting the processing type also replaces ProcessingInfo with a fresh instance,
        /// discarding any language or XSLT parameters set earlier.
        /// </summary>
        public void SetProcessingType(Welvolor.Templates.ProcessingType processingType)
        {
            this.ProcessType = processingType;
            ProcessingInfo = new DalnetixProcessingInfo();
        }

        /// <summary>
        /// The id of the activity that triggers the event
        /// </summary>
        [XmlIgnore]
        public Guid? ActivityId { get; set; }
        
        public string UserEmail { get; set; }
       
        public string UserPhone { get; set; }

        /// <summary>
        /// Link or Url related to the document or entity subject of the event
        /// </summary>
        public string ActionUrl { get; set; }


        /// <summary>
        /// Starts as an empty list rather than null, so callers can add targets without a null
        /// check.
        /// </summary>
        [XmlIgnore]
        public IList<Target> Targets
        {
            get;
            set;
        } = new List<Target>();

        public Dictionary<string, string>? UrlLinks { get; set; }

        public Dictionary<string, string>? Profiles { get; set; }

        [XmlIgnore] 
        public DalnetixProcessingInfo? ProcessingInfo { get; set; }
    }
}
