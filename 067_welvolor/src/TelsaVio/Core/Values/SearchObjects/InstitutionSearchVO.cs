/*
 * Holds the criteria for an institution search on top of BaseUserSearchVO and moves them to and
 * from XML. WriteXml lets the base class write its elements first and then adds the institution
 * name, the chain-provider flag, the institution type list, the ICO and distributor code, both id
 * numbers and the inactive-address flag. ReadChildXml is the override that reads the same element
 * names back from an XElement. The name and the chain-provider flag are read on every call. The
 * ICO, distributor code, id numbers and inactive-address flag are read only when their elements
 * exist.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using welvolor.dalnetix.Core.Values;
using System.Xml.Linq;
using welvolor.dalnetix.Core.Values.SearchObjects;

namespace TelsaVio.Core.Values.SearchObjects
{
    /// <summary>
    /// Institution search parameters
    /// </summary>
    public class InstitutionSearchVO: BaseUserSearchVO
    {
        /// <summary>
        /// Backing field of the virtual InstitutionTypes property, so a subclass can reach the list
        /// directly.
        /// </summary>
        protected List<InstitutionTypeVO> institutionTypes;
        private string _instName = string.Empty;
        private string _idno1_0012 = string.Empty;
        private string _idno2_0012 = string.Empty;
        

        public InstitutionSearchVO()
            : base()
        {
            // Starts with an empty list, so a new instance is never written with a null type list.
            InstitutionTypes = new List<InstitutionTypeVO>();
        }
        
        public string InstitutionName
        {
            get { return this._instName; }
            // Whitespace is trimmed on assignment, so " Clinic " is stored as "Clinic"; assigning
            // null makes Trim throw a NullReferenceException.
            set { this._instName = value.Trim(); }
        }

        public virtual List<InstitutionTypeVO> InstitutionTypes
        {
            get { return this.institutionTypes; }
            set { this.institutionTypes = value; }
        }

        public bool ShowChainProviderOnly { get; set; }

        public string ICO { get; set; }

        public string DistributorInstitutionCode { get; set; }

        public string IdNo1_0012 { get { return _idno1_0012; } set { _idno1_0012 = value; } }

        public string IdNo2_0012 { get { return _idno2_0012; } set { _idno2_0012 = value; } }

        public bool IncludeInactiveAdresses { get; set; }

        public List<Guid> TransferOrderStateIds { get; set; }

        protected override void ReadChildXml(XElement doc)
        {
            // This element is required: if it is missing, Element returns null and reading Value
            // throws.
            InstitutionName = doc.Element("InstitutionName").Value;
            ShowChainProviderOnly = SerializationHelper.ParseBool(doc, "ShowChainProviderOnly");
            InstitutionTypes = SerializationHelper.ParseIdList<InstitutionTypeVO>(doc, "InstitutionTypes", "InstitutionTypeVO");
            // The optional elements below keep their current values when absent, so XML without
            // them still loads.
            if (doc.Element("InstitutionICO") != null)
            {
                ICO = doc.Element("InstitutionICO").Value;  
            }
            // The element name is spelled differently from the property, and WriteXml uses that
            // same spelling; both places must change together or the value stops round-tripping.
            if (doc.Element("DistributorInsitutionCode") != null)
            {
                DistributorInstitutionCode = doc.Element("DistributorInsitutionCode").Value;
            }
            if (doc.Element("IdNo1_0012") != null)
            {
                IdNo1_0012 = doc.Element("IdNo1_0012").Value;
            }
            if (doc.Element("IdNo2_0012") != null)
            {
                IdNo2_0012 = doc.Element("IdNo2_0012").Value;
            }
            if (doc.Element("IncludeInactiveAdresses") != null)
            {
                IncludeInactiveAdresses = SerializationHelper.ParseBool(doc, "IncludeInactiveAdresses");
            }
        }

        public override void WriteXml(XmlWriter writer)
        {
            // A null writer is ignored, and nothing is written.
            if (writer == null)
            {
                return;
            }

            base.WriteXml(writer);
            writer.WriteElementString("InstitutionName", this.InstitutionName);
            writer.WriteElementString("ShowChainProviderOnly", ShowChainProviderOnly.ToString());
            SerializationHelper.WriteList(writer, this.InstitutionTypes, "InstitutionTypes", "InstitutionTypeVO");
            // XmlWriter writes an empty element for a null string, so a null ICO is read back as
            // "" rather than null; the same holds for the other string elements below.
            writer.WriteElementString("InstitutionICO", ICO);
            writer.WriteElementString("DistributorInsitutionCode", DistributorInstitutionCode);
            writer.WriteElementString("IdNo1_0012", IdNo1_0012);
            writer.WriteElementString("IdNo2_0012", IdNo2_0012);
            writer.WriteElementString("IncludeInactiveAdresses", IncludeInactiveAdresses.ToString());
        }
    }
}
