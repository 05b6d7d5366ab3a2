/*
 * Data context whose XML form is written by hand from ObjectDictionary: each key becomes an
 * element named after it that holds the value's text. Null values give empty elements. The
 * IDalnetixDataContext members are plain properties with no defaults, so OutputData starts null,
 * unlike in DalnetixDataContext.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Dalnetix.Core.Dto;

namespace Dalnetix.Templates;

[Serializable]
public class ObjectDictionarySerializableWrapper : IXmlSerializable, IDalnetixDataContext, IProcessingInfoDataContext
{
    #region IDalnetixDataContext Members

    public ObjectWithIdDto Dto { get; set; }

    public DalnetixProcessingInfo ProcessingInfo { get; set; }

    public List<ObjectWithIdDto> DtoList { get; set; }

    public Dictionary<string, object> OutputData { get; set; }

    #endregion

    #region IXmlSerializable Members

    public void WriteXml(XmlWriter writer)
    {
        // Keys must be valid XML element names: "Total" works, but "unit price" makes
        // WriteStartElement throw. A null ObjectDictionary throws NullReferenceException here.
        foreach (KeyValuePair<string, object> entry in this.ObjectDictionary)
        {
            writer.WriteStartElement(entry.Key);
            if (entry.Value != null)
            {
                writer.WriteValue(entry.Value);
            }
            writer.WriteEndElement();
        }
        return;
    }

    public XmlSchema GetSchema()
    {
        return new XmlSchema();
    }

    public void ReadXml(XmlReader reader)
    {
        throw new NotImplementedException();
    }

    #endregion


    public Dictionary<string, object> ObjectDictionary { get; set; }
}
