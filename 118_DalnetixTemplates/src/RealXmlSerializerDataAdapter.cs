/*
 * Builds template XML by serializing Data with XmlSerializer, then moving the root element's
 * children under a new "source" root. The result has the same shape whatever the data type's root
 * element name is. Data must be set, and XmlSerializer must be able to serialize its runtime type.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Text;

namespace Dalnetix.Templates;

public class RealXmlSerializerDataAdapter : BaseDalnetixDataAdapter
{
    #region IDataAdapter Members

    public override IXPathNavigable GetXmlData()
    {
        XmlDocument xDoc = new XmlDocument();
        XmlDocument source = new XmlDocument();

        // serializing the data with XmlSerializer
        XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
        ns.Add("", "");
        // Because no declaration is written, the string read back starts directly with the root
        // element.
        XmlWriterSettings settings = new XmlWriterSettings()
        {
            Indent = false,
            OmitXmlDeclaration = true,
            Encoding = Encoding.UTF8
        };

        // adding serialized data into XmlDocument
        MemoryStream ms = new MemoryStream();
        using (XmlWriter xWriter = XmlWriter.Create(ms, settings))
        {
            XmlSerializer xSrl = new XmlSerializer(Data.GetType());
            xSrl.Serialize(xWriter, this.Data);

            ms.Position = 0;
            // StreamReader's default UTF-8 decoding matches the writer's Encoding setting.
            string strXml = new StreamReader(ms).ReadToEnd();

            xDoc.LoadXml(strXml);

            // creating source XmlElement and setting inner Xml
            XmlElement src = source.CreateElement("source");
            source.AppendChild(src);
            // LastChild is the serialized root element. For example, <Invoice><Id>5</Id></Invoice>
            // becomes <source><Id>5</Id></source>, dropping the root element's name and
            // attributes.
            src.InnerXml = xDoc.LastChild.InnerXml;

            return source;
        }
    }

    #endregion
}
