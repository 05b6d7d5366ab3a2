/*
 * Email data adapter that builds its XML from two serializers. RealXmlSerializerDataAdapter
 * serializes Data first. Then, when Data is an IDalnetixDataContext with a Dto,
 * XmlSerializerDataAdapterV2 merges that Dto into the same document. Recipients come from the
 * attached EmailEvent. Attachments come from Context, which only the
 * IDalnetixNotificationDataContext overload of SetData assigns.
 */
using System.Collections.Generic;
using Dalnetix.Templates;
using System.Xml;
using System.Xml.XPath;
using Welvolor.Notification;
using Welvolor.Notification.Dto;
using Welvolor.Templates;
using Dalnetix.Core.Dto;
using IWelvolor = Welvolor.Templates.IDataAdapter;

namespace Dalnetix.Notification
{
    /// <inheritdoc cref="DalnetixEmailDataAdapter" />
    public class RealXmlSerializerCombinedDataAdapter : DalnetixEmailDataAdapter
    {
        public RealXmlSerializerDataAdapter RealXmlSerializerDataAdapter { get; set; }
        public XmlSerializerDataAdapterV2 XmlSerializerDataAdapterV2 { get; set; }
        public virtual object Data { get; set; }

        public virtual IXPathNavigable GetXmlData()
        {
            // The inner adapter is handed the current Data on every call, so it always serializes
            // the latest value.
            RealXmlSerializerDataAdapter.Data = Data;
            // The "as" cast yields null if the inner adapter returns any navigable type other than
            // XmlDocument.
            var Xml = RealXmlSerializerDataAdapter.GetXmlData() as XmlDocument;
            if (Data is IDalnetixDataContext ctx && ctx.Dto != null)
            {
                // The Dto is serialized into the existing document rather than a new one, so both
                // parts end up in a single XML.
                Xml = XmlSerializerDataAdapterV2.ToXml(ctx.Dto, Xml) as XmlDocument;
            }
            return Xml;
        }

        public IDalnetixNotificationDataContext Context { get; set; }

        /// <summary>
        /// Sets both Data and Context. The IDalnetixDataContext overload sets only Data, so
        /// GetAttachments then sees a null Context.
        /// </summary>
        public void SetData(IDalnetixNotificationDataContext data)
        {
            Data = data;
            Context = data;
        }

        public IDalnetixDataContext GetContext()
        {
            return Data as IDalnetixDataContext;
        }

        public void SetData(IDalnetixDataContext context)
        {
            Data = context;
        }

        public bool IsPdf { get; set; }
        public bool IncludeSeed { get; set; }
        public bool UseDocX { get; set; }
        public byte[] SeedImage { get; set; }
        public string CreateUserLogin { get; set; }
        public Dictionary<string, object> XSLTParameters { get; set; }

        public void PrepareData()
        {
        }



        public override IEnumerable<EmailAddress> GetRecipients()
        {
            // A missing event or a null To list both give an empty list, never null; Cc and Bcc
            // below follow the same rule.
            return EmailEvent?.To ?? new List<EmailAddress>();
        }
        public override IEnumerable<EmailAddress> GetCc()
        {
            return EmailEvent?.Cc ?? new List<EmailAddress>();
        }
        public override IEnumerable<EmailAddress> GetBcc()
        {
            return EmailEvent?.Bcc ?? new List<EmailAddress>();
        }
        public override IEnumerable<AttachmentDto> GetAttachments()
        {
            if (Context == null)
            {
                return new List<AttachmentDto>();
            }
            // Context is non-null at this point, but its Attachments value is returned as is, and
            // that may itself be null.
            return Context?.Attachments;
        }
    }
}
