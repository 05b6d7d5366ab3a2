/*
 * Holds the criteria for a person search on top of BaseUserSearchVO and moves them to and from
 * XML. WriteXml lets the base class write first and then adds the names, three flags, the
 * specialization and person type lists as Id-only entries, the id numbers and the inactive-address
 * flag. ReadChildXml reads them back by element name, so the order of the elements does not matter
 * to it. The names, flags and both lists are required and parsed strictly. The id numbers and the
 * inactive-address flag are optional and keep their current values when absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.SearchObjects;

namespace TelsaVio.Core.Values.SearchObjects
{
    /// <summary>
    /// Person search parameters
    /// N.B. Position is included in BEOrgUnit
    /// </summary>
    public class PersonSearchVO: BaseUserSearchVO
    {
        /// <summary>
        /// Backing field of the virtual PersonTypes property, so a subclass can reach the list
        /// directly.
        /// </summary>
        protected List<PersonTypeVO> personTypes;
        private string _firstName = string.Empty;
        private string _lastName = string.Empty;
        private string _title = string.Empty;
        private string _idno1_0010 = string.Empty;
        private string _idno1_0012 = string.Empty;
        private string _idno2_0012 = string.Empty;

        public PersonSearchVO()
            : base()
        {
            // Both lists start empty because WriteXml iterates them without null checks.
            Specializations = new List<SpecializationVO>();
            PersonTypes = new List<PersonTypeVO>();
        }

        public string FirstName
        {
            get { return this._firstName; }
            // Trimmed on assignment, so " Ann " is stored as "Ann"; assigning null makes Trim
            // throw a NullReferenceException, and FirstName and Title behave the same way.
            set { this._firstName = value.Trim(); }
        }

        public string LastName
        {
            get { return this._lastName; }
            set { this._lastName = value.Trim(); }
        }

        public string Title
        {
            get { return this._title; }
            set { this._title = value.Trim(); }
        }

        public string IdNo1_0010 { get { return _idno1_0010; } set { _idno1_0010 = value; } }

        public string IdNo1_0012 { get { return _idno1_0012; } set { _idno1_0012 = value; } }

        public string IdNo2_0012 { get { return _idno2_0012; } set { _idno2_0012 = value; } }

        public bool IncludeInactiveAdresses { get; set; }

        public bool SearchAlsoSpec2 { get; set; }

        public bool SearchAlsoSpec3 { get; set; }

        public List<SpecializationVO> Specializations { get; set; }

        public virtual List<PersonTypeVO> PersonTypes
        {
            get { return this.personTypes; }
            set { this.personTypes = value; }
        }

        public bool ShowAllAddresses { get; set; }

        /// <summary>
        /// This property is always false in this class; because it is virtual, a subclass can
        /// return its own value.
        /// </summary>
        public virtual bool IsFilterStrict
        {
            get
            {
                return false;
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
            writer.WriteElementString("FirstName", this.FirstName);
            writer.WriteElementString("LastName", this.LastName);
            writer.WriteElementString("Title", this.Title);
            writer.WriteElementString("SearchAlsoSpec2", this.SearchAlsoSpec2.ToString());
            writer.WriteElementString("SearchAlsoSpec3", this.SearchAlsoSpec3.ToString());
            writer.WriteElementString("ShowAllAddresses", this.ShowAllAddresses.ToString());
            // Each specialization is written with only its Id, so ReadChildXml rebuilds it from
            // that Id alone.
            writer.WriteStartElement("Specializations");
            foreach (SpecializationVO s in Specializations)
            {
                writer.WriteStartElement("SpecializationVO");
                writer.WriteElementString("Id", s.Id.ToString());
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteStartElement("PersonTypes");
            foreach (PersonTypeVO pt in PersonTypes)
            {
                writer.WriteStartElement("PersonTypeVO");
                writer.WriteElementString("Id", pt.Id.ToString());
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteElementString("IdNo1_0010", IdNo1_0010);
            writer.WriteElementString("IdNo1_0012", IdNo1_0012);
            writer.WriteElementString("IdNo2_0012", IdNo2_0012);
            writer.WriteElementString("IncludeInactiveAdresses", IncludeInactiveAdresses.ToString());
        }

        protected override void ReadChildXml(XElement doc)
        {
            FirstName = doc.Element("FirstName").Value;
            LastName = doc.Element("LastName").Value;
            Title = doc.Element("Title").Value;
            // Boolean.Parse accepts "True" and "False" in any letter case, which matches
            // bool.ToString. Any other text throws a FormatException, and a missing element throws
            // a NullReferenceException.
            SearchAlsoSpec2 = Boolean.Parse(doc.Element("SearchAlsoSpec2").Value);
            SearchAlsoSpec3 = Boolean.Parse(doc.Element("SearchAlsoSpec3").Value);
            ShowAllAddresses = Boolean.Parse(doc.Element("ShowAllAddresses").Value);
            // Each entry needs an Id child holding a valid Guid, or Guid.Parse throws a
            // FormatException.
            Specializations = doc.Element("Specializations").Elements("SpecializationVO").Select(el => new SpecializationVO(Guid.Parse(el.Element("Id").Value))).ToList();
            PersonTypes = doc.Element("PersonTypes").Elements("PersonTypeVO").Select(el => new PersonTypeVO(Guid.Parse(el.Element("Id").Value))).ToList();
            // The optional id numbers keep their current values, empty strings on a new instance,
            // when their elements are absent.
            if (doc.Element("IdNo1_0010") != null)
                IdNo1_0010 = doc.Element("IdNo1_0010").Value;
            if (doc.Element("IdNo1_0012") != null)
                IdNo1_0012 = doc.Element("IdNo1_0012").Value;
            if (doc.Element("IdNo2_0012") != null)
                IdNo2_0012 = doc.Element("IdNo2_0012").Value;
            if (doc.Element("IncludeInactiveAdresses") != null)
            {
                IncludeInactiveAdresses = SerializationHelper.ParseBool(doc, "IncludeInactiveAdresses");
            }
        }
    }
}
