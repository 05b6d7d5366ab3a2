/*
 * Holds profile search conditions, a list of item/value/relation triples plus a note and an
 * apply-together flag, and serializes them by hand. WriteXml writes each triple through
 * SerializationHelper.Serialize under a fixed element name. ReadXml walks those elements and
 * rebuilds each triple with a DynFldItemVO built only from its Id, plus the Value and Relation
 * text. DynFldItemVOs projects the current triples onto their items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml.Linq;
using welvolor.dalnetix.Core.Values.SearchObjects;

namespace TelsaVio.Core.Values.SearchObjects
{
    public class ProfileSearchVO : IXmlSerializable
    {
        public ProfileSearchVO()
        {
            ItemValueRelationVOs = new List<DynFldItemVO.ItemValueRelation>();
        }

        public bool ProfilesConditionsApplyTogether { get; set; }

        public string Note { get; set; }

        /// <summary>
        /// Input and result parameter
        /// </summary>
        public List<DynFldItemVO.ItemValueRelation> ItemValueRelationVOs { get; set; }

        /// <summary>
        /// Result DynFldItemVO values
        /// </summary>
        public List<DynFldItemVO> DynFldItemVOs
        {
            get
            {
                // A new list is built on each get, so adding to or removing from it does not
                // change ItemValueRelationVOs; the items themselves are shared.
                return ItemValueRelationVOs.Select(r => r.DynFldItem).ToList();
            }
        }

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            if (reader == null)
            {
                return;
            }

            XElement doc = SerializationHelper.GetRootElement(reader);

            ProfilesConditionsApplyTogether = SerializationHelper.ParseBool(doc, "ProfilesConditionsApplyTogether");
            // The Note element is required. A null Note is written as an empty element, so it is
            // read back as "".
            Note = doc.Element("Note").Value;

            // The list is replaced before parsing, so relations from an earlier read never carry
            // over.
            ItemValueRelationVOs = new List<DynFldItemVO.ItemValueRelation>();

            foreach (XElement el in doc.Element("ItemValueRelationVOs").Elements("DynFldItemVO.ItemValueRelation"))
            {
                string id;
                XElement dynFldItemEl = el.Element("DynFldItem");
                // The Id comes from the DynFldItem child when it is present. Otherwise it is the
                // first child named Id under the access-list element, matched by local name so
                // that a namespace does not matter. If there is none, First throws an
                // InvalidOperationException.
                if (dynFldItemEl != null)
                    id = dynFldItemEl.Element("Id").Value;
                else // DynFldItemVO.AccessListItem
                    id = el.Element("DynFldItemVO.AccessListItem").Elements().First(e => e.Name.LocalName == "Id").Value;
                ItemValueRelationVOs.Add(new DynFldItemVO.ItemValueRelation()
                {
                    DynFldItem = new DynFldItemVO(Guid.Parse(id)),
                    Value = el.Element("Value").Value,
                    Relation = el.Element("Relation").Value
                });
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            if (writer == null)
            {
                return;
            }

            writer.WriteElementString("ProfilesConditionsApplyTogether", ProfilesConditionsApplyTogether.ToString());
            writer.WriteElementString("Note", Note);
            writer.WriteStartElement("ItemValueRelationVOs");
            foreach (DynFldItemVO.ItemValueRelation i in ItemValueRelationVOs)
            {
                // This element name must match the name that ReadXml scans for, or every relation
                // is skipped on reading.
                SerializationHelper.Serialize<DynFldItemVO.ItemValueRelation>(writer, "DynFldItemVO.ItemValueRelation", i);
            }
            writer.WriteEndElement();
        }

        #endregion
    }
}
