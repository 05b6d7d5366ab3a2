/*
 * Carries what a notification is rendered from: DTOs, template parts, the processing type and
 * free-form output values, with ProcessingInfo and Attachments kept out of XML. The send-email
 * subclass takes over XML serialization and writes only OutputData, one element per entry, and it
 * cannot be read back.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Dalnetix.Common.Service.Contract.Notification;
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using Dalnetix.Templates;
using System.Linq;
using Welvolor.Notification.Dto;
using Welvolor.Templates;

namespace Dalnetix.Notification
{
    public class DalnetixNotificationDataContext : IDalnetixNotificationDataContext, IProcessingTypeAware
    {
        public ObjectWithIdDto Dto { get; set; }
        [XmlIgnore]
        public DalnetixProcessingInfo ProcessingInfo { get; set; }
        public List<ObjectWithIdDto> DtoList { get; set; }

        public NotificationTemplateDto Template { get; set; }

        public ProcessingType ProcessType { get; set; }
        /// <summary>
        /// Keeps one part per type: the first part of the given type is overwritten, otherwise a
        /// new part is appended. The template itself is created on first use.
        /// </summary>
        public void AddTemplatePart(string r, NotificationTemplatePartDto.PartType type)
        {
            if (Template == null)
            {
                Template = new NotificationTemplateDto
                {
                    NotificationTemplatePart = new List<NotificationTemplatePartDto>()
                };
            }

            var textpart = Template.NotificationTemplatePart.FirstOrDefault(x => x.Type == type);
            if (textpart == null)
            {
                textpart = new NotificationTemplatePartDto();
                Template.NotificationTemplatePart.Add(textpart);
            }

            textpart.Text = r;
            textpart.Type = type;
        }

        public void SetProcessingType(ProcessingType processingType)
        {
            ProcessType = processingType;
        }

        public Dictionary<string, object> OutputData { get; set; } = new Dictionary<string, object>();

        [XmlIgnore]
        public IList<AttachmentDto> Attachments { get; set; } = new List<AttachmentDto>();
    }

    /// <summary>
    /// Because this class implements IXmlSerializable, XmlSerializer calls WriteXml and skips Dto,
    /// Template and the other inherited properties.
    /// </summary>
    public class DalnetixNotificationDataContextSendEmailAction : DalnetixNotificationDataContext, IXmlSerializable
    {
        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            WriteXml(writer);
        }

        /// <summary>
        /// Each entry becomes an element named by its key with the value as content, and a null
        /// value becomes empty text; "Total" = 5 writes &lt;Total&gt;5&lt;/Total&gt;.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            foreach (var item in OutputData)
            {
                writer.WriteStartElement(item.Key);
                writer.WriteValue(item.Value ?? "");
                writer.WriteEndElement();
            }
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            throw new NotSupportedException();
        }
    }
}
