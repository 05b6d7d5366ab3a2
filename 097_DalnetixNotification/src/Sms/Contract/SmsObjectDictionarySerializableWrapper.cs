/*
 * Holds SMS message data as a key-value dictionary and writes it to XML as one element per entry.
 * It only serializes outward, because ReadXml rejects deserialization.
 */
using Dalnetix.Audit.Contract;
using Dalnetix.Core.Dto;
using Dalnetix.Templates;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Dalnetix.Notification.Sms.Contract
{
    [Serializable]
    public class SmsObjectDictionarySerializableWrapper : ISmsMessageData, IXmlSerializable, IAuditable, IProcessingInfoDataContext
    {
        public AuthorizationToken Token { get; set; }
        public string To { get; set; }
        public Dictionary<string, object> ObjectDictionary { get; set; }
        /// <summary>
        /// Reads through to Token, so Token must be set before AuditId is used.
        /// </summary>
        public Guid AuditId => Token.AuditId;
        public ObjectWithIdDto Dto { get; set; }
        public DalnetixProcessingInfo ProcessingInfo { get; set; }
        public List<ObjectWithIdDto> DtoList { get; set; }
        public Dictionary<string, object> OutputData { get; set; }

        public SmsObjectDictionarySerializableWrapper()
        {
        }

        public SmsObjectDictionarySerializableWrapper(AuthorizationToken token, string to, Dictionary<string, object> objectDictionary)
        {
            Token = token;
            To = to;
            ObjectDictionary = objectDictionary;
            // Missing To and Token keys are filled from the arguments, while keys already present
            // keep the caller's values.
            if (ObjectDictionary != null)
            {
                if (!ObjectDictionary.ContainsKey("To"))
                {
                    ObjectDictionary.Add("To", To);
                }
                if (!ObjectDictionary.ContainsKey("Token"))
                {
                    ObjectDictionary.Add("Token", token.Token);
                }
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            // ObjectDictionary must not be null here, and the parameterless constructor leaves it
            // unset. Each key becomes an element name, and a null value is written as an empty
            // element.
            foreach (var pair in this.ObjectDictionary)
            {
                writer.WriteStartElement(pair.Key);
                writer.WriteValue(pair.Value ?? string.Empty);
                writer.WriteEndElement();
            }
        }

        public XmlSchema GetSchema()
        {
            return new XmlSchema();
        }

        public void ReadXml(XmlReader reader)
        {
            throw new NotSupportedException();
        }
    }
}
