/*
 * Holds the targeting filter (targeted org units, an only-targeted flag, a cycle target Guid and a
 * list of owners) and serializes it by hand through IXmlSerializable. WriteXml writes the flag and
 * the cycle target, then each org unit as an Id-only entry, then each owner inside a TGOwnerInfo
 * wrapper whose content comes from the owner's own WriteXml. ReadXml reads the same elements
 * through SerializationHelper and rebuilds each owner with SerializationHelper.Deserialize. The
 * CycleTarget and TGOwners elements are required on reading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using welvolor.dalnetix.Core.Values.SearchObjects;
using TelsaVio.Core.Values;

namespace TelsaVio.Core.Values.SearchObjects
{
    public class TargetSearchVO : IXmlSerializable
    {
        /// <summary>
        /// Both lists start empty because WriteXml iterates them without null checks.
        /// </summary>
        private List<OrgUnitVO> _targetedBU = new List<OrgUnitVO>();
        private List<TGOwnerInfo> _tgOwners = new List<TGOwnerInfo>();

        public TargetSearchVO()
        { }

        [XmlArrayItem("OrgUnitVO", typeof(OrgUnitVO))]
        public List<OrgUnitVO> TargetedBU
        {
            get { return _targetedBU; }
            set { _targetedBU = value; }
        }

        public bool OnlyTargeted { get; set; }

        public bool ShowAlsoInactive { get; set; }

        public Guid CycleTarget { get; set; }

        public List<TGOwnerInfo> TGOwners
        {
            get { return _tgOwners; }

            set { _tgOwners = value; }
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
            TargetedBU = SerializationHelper.ParseIdList<OrgUnitVO>(doc, "TargetedBU", "OrgUnitVO");
            OnlyTargeted = SerializationHelper.ParseBool(doc, "OnlyTargeted");

            // A missing CycleTarget element makes reading Value throw a NullReferenceException.
            var strCT = doc.Element("CycleTarget").Value;
            // Empty text leaves CycleTarget at its current value. Any other text must be a valid
            // Guid, or the constructor throws a FormatException.
            if (!String.IsNullOrEmpty(strCT))
                CycleTarget = new Guid(strCT);

            TGOwners = doc.Element("TGOwners").Elements("TGOwnerInfo").Select(el => SerializationHelper.Deserialize<TGOwnerInfo>(el)).ToList();
        }

        public void WriteXml(XmlWriter writer)
        {
            if (writer == null)
            {
                return;
            }

            writer.WriteElementString("OnlyTargeted", OnlyTargeted.ToString());
            // This is always written, so an unset CycleTarget is read back as the same Guid value.
            writer.WriteElementString("CycleTarget", CycleTarget.ToString());

            writer.WriteStartElement("TargetedBU");
            foreach (OrgUnitVO t in TargetedBU)
            {
                writer.WriteStartElement("OrgUnitVO");
                writer.WriteElementString("Id", t.Id.ToString());
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteStartElement("TGOwners");
            foreach (TGOwnerInfo newOne in TGOwners)
            {
                // The wrapper element is written here because TGOwnerInfo.WriteXml writes only the
                // child elements, in line with the IXmlSerializable rule that the caller owns the
                // enclosing element.
                writer.WriteStartElement("TGOwnerInfo");
                newOne.WriteXml(writer);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        #endregion

        #region nested classes
        /// <summary>
        /// Pairs the user id and user name of one owner. Its XML is two child elements, and the
        /// enclosing element is written by the parent.
        /// </summary>
        public class TGOwnerInfo : IXmlSerializable
        {
            public Guid UserId { get; set; }

            public string UserName { get; set; }

            public TGOwnerInfo()
            { }

            public TGOwnerInfo(Guid pUserId, string pUserName)
            {
                UserId = pUserId;
                UserName = pUserName;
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
                
                // Both elements are required, and UserId must be a valid Guid, or reading throws.
                UserId = new Guid(doc.Element("UserId").Value);
                UserName = doc.Element("UserName").Value;
            }

            public void WriteXml(XmlWriter writer)
            {
                if (writer == null)
                {
                    return;
                }
                writer.WriteElementString("UserId", UserId.ToString());
                // A null UserName is written as an empty element, so it is read back as "".
                writer.WriteElementString("UserName", UserName);
            }

            #endregion
        }
        #endregion
    }
}
