/*
 * Turns a change request into an XML envelope and rebuilds a request from one. The root `request`
 * element carries the id, an optional batch id, the assembly-qualified object type and the change
 * state as attributes. It then holds a `displayName` element and optional `original` and
 * `modified` elements, each wrapping the object as written by an `XmlSerializer` for that type.
 * Deserialization reads these parts in the same fixed order, so the writer and the reader must
 * keep that sequence.
 */
using System.Xml;
using System.Xml.Serialization;

namespace Welvolor.Dalnetix.AdminTool.RPE.Serialization;

public static class RequestObjectSerializer
{
    private const string XML_VERSION = "1.0";

    public static XmlNode SerializeRequest(Request request, bool pIncludeBatchId)
    {
        using (var ms = new MemoryStream())
        {
            using (var xmlWriter = XmlWriter.Create(ms))
            {
                xmlWriter.WriteStartDocument();
                xmlWriter.WriteStartElement("request");
                xmlWriter.WriteAttributeString("version", XML_VERSION);
                // A missing id is passed as a null attribute value; the reader treats an empty or
                // absent attribute as null.
                xmlWriter.WriteAttributeString("requestId",
                    request.RequestId == null ? null : request.RequestId.Value.ToString());
                if(pIncludeBatchId)
                    xmlWriter.WriteAttributeString("batchId", 
                                                   request.BatchId == null ? null : request.BatchId.Value.ToString());
                // The "FullName, AssemblyName" form is what `Type.GetType` resolves when reading,
                // so `DeserializeRequest` can rebuild the type without any other lookup.
                xmlWriter.WriteAttributeString("objectType",
                    string.Format("{0}, {1}", request.ObjectType.FullName,
                                  request.ObjectType.Assembly.GetName(true).Name));
                xmlWriter.WriteAttributeString("state", request.RequestChangeType.ToString());
                xmlWriter.WriteElementString("displayName", request.DisplayName);

                // One serializer serves both snapshots, because the original and modified objects
                // share `ObjectType`.
                var serializer = new XmlSerializer(request.ObjectType);
                // Write Original Data
                if (request.OriginalObject != null)
                {
                    xmlWriter.WriteStartElement("original");
                    serializer.Serialize(xmlWriter, request.OriginalObject);
                    xmlWriter.WriteEndElement();
                }

                // Same with Modified Data
                if (request.ModifiedObject != null)
                {
                    xmlWriter.WriteStartElement("modified");
                    serializer.Serialize(xmlWriter, request.ModifiedObject);
                    xmlWriter.WriteEndElement();
                }

                xmlWriter.WriteEndElement(); // </request>
                xmlWriter.WriteEndDocument();
            }
            // The writer's using block has ended here, so its output is flushed into the stream.
            // Rewinding is needed so the reader starts at the first byte rather than at the end.
            ms.Seek(0, SeekOrigin.Begin);

            using (var xmlReader = XmlReader.Create(ms))
            {
                var doc = new XmlDocument();
                doc.Load(xmlReader);
                return doc.DocumentElement;
            }
        }
    }


    /// <summary>
    /// Overload for callers that keep the id outside the XML; the given id replaces whatever the
    /// envelope carried, including null.
    /// </summary>
    public static Request DeserializeRequest(int? requestId, XmlNode data)
    {
        Request request = DeserializeRequest(data);
        request.RequestId = requestId;
        return request;
    }

    public static Request DeserializeRequest(XmlNode data)
    {
        using (XmlReader reader = new XmlNodeReader(data))
        {
            reader.ReadToFollowing("request");
            reader.GetAttribute("version");
            string requestId = reader.GetAttribute("requestId");
            string batchId = reader.GetAttribute("batchId");
            string objectType = reader.GetAttribute("objectType");
            string state = reader.GetAttribute("state");


            reader.ReadToFollowing("displayName");
            // After the content is read, the reader sits on the next sibling, which is `original`,
            // `modified` or the end of `request`.
            string displayName = reader.ReadElementContentAsString();

            var t = Type.GetType(objectType);
            object original = DeserializeObject(reader, "original", t);
            // Order matters: when `original` is absent, the first call returns null and the reader
            // still sits on `modified` for this call.
            object modified = DeserializeObject(reader, "modified", t);

            return new Request(!string.IsNullOrEmpty(requestId) ? int.Parse(requestId) : null ,
                !string.IsNullOrEmpty(batchId) ? int.Parse(batchId) : null,
                               displayName,
                               (RequestChangeType) Enum.Parse(typeof (RequestChangeType), state),
                               original,
                               modified);
        }
    }
    private static object DeserializeObject(XmlReader r, string name, Type t)
    {
        // Returns null without moving the reader when it is not positioned on the named element.
        if (r.Name != name)
        {
            return null;
        }
        var s = new XmlSerializer(t);
        r.ReadStartElement();
        object retVal = s.Deserialize(r);
        r.ReadEndElement();
        return retVal;
    }

    public static XmlNode SerializeObject(object value)
    {
        // Convert RPE Data Object to XML
        using (var xmlStream = new MemoryStream())
        {
            var xs = new XmlSerializer(value.GetType());
            xs.Serialize(xmlStream, value);
            // `Serialize` leaves the position at the end, so the stream is rewound before `Load`.
            xmlStream.Seek(0, SeekOrigin.Begin);

            var doc = new XmlDocument();
            doc.Load(xmlStream);
            return doc.DocumentElement;
        }
    }

    /// <summary>
    /// Counterpart of `SerializeObject`; `type` must match the type that produced `xmlNode`.
    /// </summary>
    public static object DeserializeObject(Type type, XmlNode xmlNode)
    {
        var xs = new XmlSerializer(type);
        return xs.Deserialize(new XmlNodeReader(xmlNode));
    }

}
