/*
 * Converts order item settings to and from XML: a list of paid/free ratios, a financial bonus
 * flag, and lists of distributor GUIDs that are enabled or disabled. CreateSettings wraps a string
 * in an XmlReader and passes it to ReadXml, which loads the input into an XDocument and fills the
 * properties from a root "settings" element. GenereateSettings does the reverse, running WriteXml
 * into a StringWriter and returning the text. Through IXmlSerializable, XmlSerializer can call the
 * same ReadXml and WriteXml pair.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Dalnetix.TOrder.Dao.Contract.Domain
{
    [Serializable]
    public class ToItemSettings : IXmlSerializable
    {
        public ToItemSettings()
        {

        }

        /// <summary>
        /// Stays null unless ReadXml finds a "ratios" element; when it is null, WriteXml still
        /// writes an empty "ratios" element.
        /// </summary>
        public IList<Ratio> Ratios { get; set; }
        public bool UseInFinancialBonus { get; set; }
        /// <summary>
        /// Stays null when the input has no "enable-for-distributors" element, and WriteXml then
        /// leaves that element out. An empty list instead writes an empty element, which reads back
        /// as an empty list.
        /// </summary>
        public List<Guid> EnabledForDistributorList { get; set; }
        public List<Guid> DisabledForDistributorList { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            // doc.Element only looks at the root, so the root must be named "settings"; with any
            // other root nothing is assigned and every property keeps its current value.
            XDocument doc = XDocument.Load(reader);

            XElement embededToList = doc.Element("settings");
            if (embededToList != null)
            {
                //ratios
                var ratios = embededToList.Element("ratios");
                if (ratios != null)
                {
                    this.Ratios = new List<Ratio>();
                    foreach (var ratio in ratios.Elements("ratio"))
                    {
                        // A ratio missing either attribute, or holding a non-integer value, throws
                        // inside the try and is skipped while the others still load; for example
                        // <ratio free="1" paid="x"/> is dropped.
                        try
                        {
                            Ratio r = new Ratio();
                            r.Free = int.Parse(ratio.Attribute("free").Value);
                            r.Paid = int.Parse(ratio.Attribute("paid").Value);

                            this.Ratios.Add(r);
                        }
                        catch { }
                    }
                }

                //UseInFinancialBonus
                var useInFinBonus = embededToList.Element("use-in-financial-bonus");
                // The comparison ignores case, so "True" and "TRUE" give true; a missing element
                // or any other text gives false.
                this.UseInFinancialBonus = (useInFinBonus != null && useInFinBonus.Value.ToLower() == "true");

                var enableForDistributors = embededToList.Element("enable-for-distributors");
                if (enableForDistributors != null)
                {
                    this.EnabledForDistributorList = new List<Guid>();
                    // Children are accepted under any element name, not only "item", and values
                    // that do not parse as a GUID are silently dropped.
                    foreach (var eds in enableForDistributors.Elements())
                    {
                        Guid distId;
                        if (Guid.TryParse(eds.Value, out distId))
                        {
                            this.EnabledForDistributorList.Add(distId);
                        }
                    }
                }

                var disableForDistributors = embededToList.Element("disable-for-distributors");
                if (disableForDistributors != null)
                {
                    this.DisabledForDistributorList = new List<Guid>();
                    foreach (var dds in disableForDistributors.Elements())
                    {
                        Guid distId;
                        if (Guid.TryParse(dds.Value, out distId))
                        {
                            this.DisabledForDistributorList.Add(distId);
                        }
                    }
                }

            }
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("settings");

            //ratios
            writer.WriteStartElement("ratios");
            if (this.Ratios != null)
            {
                foreach (var ratio in this.Ratios)
                {
                    writer.WriteStartElement("ratio");
                    writer.WriteAttributeString("free", ratio.Free.ToString());
                    writer.WriteAttributeString("paid", ratio.Paid.ToString());
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();

            //UseInFinancialBonus
            writer.WriteStartElement("use-in-financial-bonus");
            // WriteValue(bool) writes lowercase "true" or "false", which the case-insensitive
            // check in ReadXml reads back.
            writer.WriteValue(this.UseInFinancialBonus);
            writer.WriteEndElement();

            //EnabledForDistributorList
            if (this.EnabledForDistributorList != null)
            {
                writer.WriteStartElement("enable-for-distributors");
                foreach (var eds in this.EnabledForDistributorList)
                {
                    writer.WriteStartElement("item");
                    // Guid.ToString() uses the hyphenated format, which Guid.TryParse accepts on
                    // the way back in.
                    writer.WriteValue(eds.ToString());
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            if (this.DisabledForDistributorList != null)
            {
                writer.WriteStartElement("disable-for-distributors");
                foreach (var dds in this.DisabledForDistributorList)
                {
                    writer.WriteStartElement("item");
                    writer.WriteValue(dds.ToString());
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Input that is not well-formed XML makes XDocument.Load throw, and the exception reaches
        /// the caller, unlike bad ratio attributes, which are skipped.
        /// </summary>
        public static ToItemSettings CreateSettings(string set)
        {
            using (StringReader strReader = new StringReader(set))
            using (XmlReader reader = XmlReader.Create(strReader))
            {
                ToItemSettings res = new ToItemSettings();
                res.ReadXml(reader);
                return res;
            }
        }

        public string GenereateSettings()
        {
            using (StringWriter textWriter = new StringWriter())
            {
                // The inner using must end before textWriter.ToString() so that output buffered by
                // the XmlWriter is flushed into the string.
                using (XmlWriter writer = XmlWriter.Create(textWriter))
                {
                    writer.WriteStartDocument();
                    this.WriteXml(writer);
                    writer.WriteEndDocument();
                }
                return textWriter.ToString();
            }
        }
    }
}
