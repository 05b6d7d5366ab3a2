/*
 * Loads home page layout records through HPlayoutDO and turns each record's LayoutXML string into
 * a typed Layout of rows, columns, windows and localization strings. The read paths find,
 * findForUser and listAll all run DeserializeLayout after the data layer fills the value objects,
 * so LayoutDefinition matches LayoutXML as loaded. SerializeLayout writes the same element names
 * back. The private ReadLayoutFromXML and WriteLayoutToXML convert between the two forms on the
 * wrapped value object only. Window and localization types are stored as keys and resolved against
 * the HPLayoutWindowTypeSL static list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values;
using HPLayoutWindowTypeSL = welvolor.dalnetix.Core.Objects.StaticLists.DramerexTypeSL<welvolor.dalnetix.Core.Values.HPLayoutWindowTypeVO>;

namespace TelsaVio.Core.Objects
{
    public class HPlayoutBO : IBusinessObject
    {
        HPlayoutVO _vo = new HPlayoutVO();

        #region "Public methods"
        public HPlayoutBO() { }

        public HPlayoutBO(HPlayoutVO pVO)
        {
            _vo = pVO == null ? new HPlayoutVO() : pVO;
        }

        /// <summary>
        /// Thin pass-through to the data layer's detail load for the given value object, not for
        /// _vo.
        /// </summary>
        private bool loadDetail(HPlayoutVO pVO)
        {
            return HPlayoutDO.Instance.loadDetail(pVO);
        }

        public HPlayoutVO Values
        {
            get { return _vo; }
            set { _vo = value; }
        }

        public IValueObject ValuesVO
        {
            get { return _vo; }
        }

        public bool find(HPlayoutVO pVO)
        {
            // The layout is parsed even when find returns false. LayoutXML must therefore be null
            // or well-formed: null gives a null definition, and malformed text makes LoadXml throw
            // XmlException.
            bool result = HPlayoutDO.Instance.find(pVO);
            pVO.LayoutDefinition = DeserializeLayout(pVO.LayoutXML);

            return result;
        }

        public bool find(HPlayoutVO pVO, bool populateLinkedObjects)
        {
            if (find(pVO))
            {
                pVO.LayoutDefinition = DeserializeLayout(pVO.LayoutXML);

                // Detail is loaded only after a successful find and only on request. loadDetail's
                // result is ignored, so the method returns true once find succeeds.
                if (populateLinkedObjects)
                    HPlayoutDO.Instance.loadDetail(pVO);
 
                return true;
            }

            return false;
        }

        public static List<HPlayoutVO> findForUser(UserVO pVO)
        {
            List<HPlayoutVO> result = HPlayoutDO.Instance.findForUser(pVO);

            // Every returned layout is parsed, so one malformed LayoutXML makes the whole call
            // throw.
            foreach (HPlayoutVO layoutVO in result)
                layoutVO.LayoutDefinition = DeserializeLayout(layoutVO.LayoutXML);
            
            return result;
        }

        public static List<HPlayoutVO> listAll()
        {
            // Same per-record parsing as findForUser, applied to every layout record.
            List<HPlayoutVO> result = HPlayoutDO.Instance.listAll();

            foreach (HPlayoutVO layoutVO in result)
                layoutVO.LayoutDefinition = DeserializeLayout(layoutVO.LayoutXML);

            return result;
        }

        #endregion

        #region "Layout serialization / deserialization"
        
        private static HPlayoutVO.Layout DeserializeLayout(string xmlData)
        {
            // Null XML gives a null Layout rather than an empty one, so callers must check
            // LayoutDefinition for null.
            if (xmlData == null)
                return null;

            HPlayoutVO.Layout layout = new HPlayoutVO.Layout();
            XmlNode node = null;

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(xmlData);

            XmlNodeList nodeList;

            // Populate the row definitions
            nodeList = xmlDoc.SelectNodes("Layout/RowDefinitions/Row");
            if (nodeList != null)
                layout.RowDefinitions = new List<HPlayoutVO.Layout.Row>();
            
            foreach (XmlNode no in nodeList)
            {
                HPlayoutVO.Layout.Row row = new HPlayoutVO.Layout.Row();

                // Each child element is optional, and a missing one leaves the Row's default. A
                // present one must parse: <Height>120</Height> sets Height to 120, non-numeric
                // text makes int.Parse throw FormatException, and Enum.Parse throws
                // ArgumentException for a name not in SizeTypeEnum.
                node = no.SelectSingleNode("Height");
                if (node != null)
                    row.Height = int.Parse(node.InnerText);

                node = no.SelectSingleNode("SizeType");
                if (node != null)
                    row.SizeType = (HPlayoutVO.Layout.SizeTypeEnum)Enum.Parse(typeof(HPlayoutVO.Layout.SizeTypeEnum), node.InnerText);

                layout.RowDefinitions.Add(row);
            }

            // Populate the column definitions
            nodeList = xmlDoc.SelectNodes("Layout/ColumnDefinitions/Column");
            if (nodeList != null)
                layout.ColumnDefinitions = new List<HPlayoutVO.Layout.Column>();

            foreach (XmlNode no in nodeList)
            {
                HPlayoutVO.Layout.Column column = new HPlayoutVO.Layout.Column();

                node = no.SelectSingleNode("Width");
                if (node != null)
                    column.Width = int.Parse(node.InnerText);

                node = no.SelectSingleNode("SizeType");
                if (node != null)
                    column.SizeType = (HPlayoutVO.Layout.SizeTypeEnum)Enum.Parse(typeof(HPlayoutVO.Layout.SizeTypeEnum), node.InnerText);

                layout.ColumnDefinitions.Add(column);
            }

            // Populate the windows' information
            nodeList = xmlDoc.SelectNodes("Layout/Windows/Window");
            if (nodeList != null)
                layout.Windows = new List<HPlayoutVO.Layout.Window>();

            foreach (XmlNode no in nodeList)
            {
                HPlayoutVO.Layout.Window window = new HPlayoutVO.Layout.Window();

                // The type is stored in XML as its TypeKey (the value SerializeLayout writes) and
                // turned back into the static list entry by that key.
                node = no.SelectSingleNode("Type");
                if (node != null)
                    window.Type = HPLayoutWindowTypeSL.Instance.GetItemByKey(node.InnerText);

                // Position and span values are found by element name, so their order inside Window
                // does not matter; the serializer writes Column before Row.
                node = no.SelectSingleNode("Row");
                if (node != null)
                    window.Row = int.Parse(node.InnerText);

                node = no.SelectSingleNode("Column");
                if (node != null)
                    window.Column = int.Parse(node.InnerText);

                node = no.SelectSingleNode("RowSpan");
                if (node != null)
                    window.RowSpan = int.Parse(node.InnerText);

                node = no.SelectSingleNode("ColumnSpan");
                if (node != null)
                    window.ColumnSpan = int.Parse(node.InnerText);

                layout.Windows.Add(window);
            }

            // Populate the localization data
            nodeList = xmlDoc.SelectNodes("Layout/Localization/StringLocalization");
            if (nodeList != null)
                layout.Localization = new List<HPlayoutVO.Layout.StringLocalization>();

            foreach (XmlNode no in nodeList)
            {
                HPlayoutVO.Layout.StringLocalization localization = new HPlayoutVO.Layout.StringLocalization();

                // Localization entries use the same window type list for their Type, so each
                // string is tied to a window type.
                node = no.SelectSingleNode("Type");
                if (node != null)
                    localization.Type = HPLayoutWindowTypeSL.Instance.GetItemByKey(node.InnerText);

                node = no.SelectSingleNode("Language");
                // Language and Value are copied as raw text with no parsing.
                if (node != null)
                    localization.Language = node.InnerText;

                node = no.SelectSingleNode("Value");
                if (node != null)
                    localization.Value = node.InnerText;

                layout.Localization.Add(localization);
            }

            return layout;
        }

        /// <summary>
        /// Writes the element names DeserializeLayout reads, as indented XML with no declaration. A
        /// row with Height 120 comes out as &lt;Row&gt; holding &lt;SizeType&gt; and then
        /// &lt;Height&gt;120&lt;/Height&gt;. All four lists must be non-null because they are
        /// iterated directly, and an empty list writes an empty section element.
        /// </summary>
        private string SerializeLayout(HPlayoutVO.Layout layout)
        {
            if (layout == null)
                return null;

            StringBuilder output = new StringBuilder();

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.OmitXmlDeclaration = true;

            // Disposing the writer at the end of the using block flushes its buffered output into
            // the StringBuilder, which must happen before ToString reads it below.
            using (XmlWriter writer = XmlWriter.Create(output, settings))
            {
                writer.WriteStartElement("Layout");

                // Write the row definitions
                writer.WriteStartElement("RowDefinitions");
                foreach (HPlayoutVO.Layout.Row row in layout.RowDefinitions)
                {
                    writer.WriteStartElement("Row");
                    writer.WriteStartElement("SizeType"); writer.WriteValue(row.SizeType.ToString()); writer.WriteEndElement();
                    writer.WriteStartElement("Height"); writer.WriteValue(row.Height); writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();

                // Write the column definitions
                writer.WriteStartElement("ColumnDefinitions");
                foreach (HPlayoutVO.Layout.Column column in layout.ColumnDefinitions)
                {
                    writer.WriteStartElement("Column");
                    writer.WriteStartElement("SizeType"); writer.WriteValue(column.SizeType.ToString()); writer.WriteEndElement();
                    writer.WriteStartElement("Width"); writer.WriteValue(column.Width); writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();

                // Write the windows
                writer.WriteStartElement("Windows");
                foreach (HPlayoutVO.Layout.Window window in layout.Windows)
                {
                    writer.WriteStartElement("Window");
                    // window.Type must be non-null because its TypeKey is written; that key is
                    // what DeserializeLayout resolves back.
                    writer.WriteStartElement("Type"); writer.WriteValue(window.Type.TypeKey); writer.WriteEndElement();
                    writer.WriteStartElement("Column"); writer.WriteValue(window.Column); writer.WriteEndElement();
                    writer.WriteStartElement("Row"); writer.WriteValue(window.Row); writer.WriteEndElement();
                    writer.WriteStartElement("ColumnSpan"); writer.WriteValue(window.ColumnSpan); writer.WriteEndElement();
                    writer.WriteStartElement("RowSpan"); writer.WriteValue(window.RowSpan); writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();

                // Write the localization data
                writer.WriteStartElement("Localization");
                foreach (HPlayoutVO.Layout.StringLocalization localization in layout.Localization)
                {
                    writer.WriteStartElement("StringLocalization");
                    // Localization Type is written as its TypeKey, the same way as window types,
                    // so it round-trips through the same lookup.
                    writer.WriteStartElement("Type"); writer.WriteValue(localization.Type.TypeKey); writer.WriteEndElement();
                    writer.WriteStartElement("Language"); writer.WriteValue(localization.Language); writer.WriteEndElement();
                    writer.WriteStartElement("Value"); writer.WriteValue(localization.Value); writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();

                writer.WriteEndElement();
            }

            return output.ToString();
        }

        /// <summary>
        /// Works on the wrapped _vo, overwriting its LayoutDefinition from its own LayoutXML.
        /// </summary>
        private void ReadLayoutFromXML()
        {
            _vo.LayoutDefinition = DeserializeLayout(_vo.LayoutXML);
        }

        /// <summary>
        /// The reverse of ReadLayoutFromXML: a null LayoutDefinition sets LayoutXML to null.
        /// </summary>
        private void WriteLayoutToXML()
        {
            _vo.LayoutXML = SerializeLayout(_vo.LayoutDefinition);
        }

        #endregion
    }
}
