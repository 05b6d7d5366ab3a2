using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Dalnetix.Core.Dto;
using Dalnetix.Templates;

namespace Dalnetix.Notification.Push.Contract
{
    /// <summary>
    /// Push payload backed by a dictionary that serializes each entry as an XML element. It can be
    /// written but not read back.
    /// </summary>
    [Serializable]
    public class PushObjectDictionarySerializableWrapper : IPushMessageData, IXmlSerializable, IDalnetixDataContext
    {
        public Guid To { get; set; }

        /// <summary>
        /// PropertyDictionary
        /// </summary>
        public Dictionary<string, object> ObjectDictionary { get; set; }

        /// <summary>
        /// Gets or sets the DTO.
        /// </summary>
        /// <value>The DTO.</value>
        public ObjectWithIdDto Dto { get; set; }

        /// <summary>
        /// Gets or sets the processing info.
        /// </summary>
        /// <value>The processing info.</value>
        public DalnetixProcessingInfo ProcessingInfo { get; set; }

        /// <summary>
        /// Gets or sets the DTO list.
        /// </summary>
        /// <value>The DTO list.</value>
        public List<ObjectWithIdDto> DtoList { get; set; }

        public Dictionary<string, object> OutputData { get; set; }

        public PushObjectDictionarySerializableWrapper()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:PushObjectDictionarySerializableWrapper"/> class.
        /// </summary>
        /// <param name="objectDictionary">The property dictionary.</param>
        public PushObjectDictionarySerializableWrapper(Guid to, Dictionary<string, object> objectDictionary)
        {
            To = to;
            ObjectDictionary = objectDictionary;
            // Adds the recipient under "To" unless the caller already supplied that key, in which
            // case the caller's value wins over the To argument.
            if (ObjectDictionary != null && !ObjectDictionary.ContainsKey("To"))
                ObjectDictionary.Add("To", To);
        }

        #region IXmlSerializable Members


        /// <summary>
        /// Each key must be a valid XML element name or WriteStartElement throws. A null value is
        /// written as an empty element. A null ObjectDictionary throws here.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            foreach (var pair in ObjectDictionary)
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
            // Deserialization always fails.
            throw new NotSupportedException();
        }

        #endregion
    }


}
