/*
 * Holds the criteria for a visit search, such as the date range, visitors, org units, activity
 * types and a set of flags, and converts itself to and from XML by hand through IXmlSerializable.
 * WriteXml writes flat child elements in a fixed order, and ReadXml reads the same names back
 * using SerializationHelper and XElement. On bad input, ReadXml falls back to wide date bounds or
 * empty lists instead of failing. FreqConditionText, SearchNotVisited's siblings under Filter*,
 * and the profile filter properties are never written or read, so after deserialization they hold
 * their defaults.
 */
using welvolor.dalnetix.Core.Values.SearchObjects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Linq;
using System.Xml.Serialization;
using TelsaVio.Core.Values;

namespace TelsaVio.Core.Values.SearchObjects
{
    public class VisitSearchVO : IXmlSerializable
    {
        /// <summary>
        /// From defaults to the first day of the current month and To to today at midnight, both
        /// taken from the local clock when the object is built.
        /// </summary>
        private DateTime _from = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
        private DateTime _to = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        private string _freqConditionText = "";

        public VisitSearchVO()
        {
            UseDateTimeCondition = false;
            SearchFrequencyCount = false;
            SearchLastVisitName = false;
            SearchLastVisitDate = false;
        }

        public bool UseDateTimeCondition { get; set; }

        public string FreqConditionText
        {
            get
            {
                return _freqConditionText;
            }
            set
            {
                _freqConditionText = value;
            }
        }

        private List<UserVO> _visitedBy = new List<UserVO>();
        public enum FrequencyEnum { None, Once, Twice, ThreeTimes, FourTimes, FiveTimes, MoreThenFiveTimes };

        public bool SearchNotVisited { get; set; }

        public DateTime From
        {
            get
            {
                return _from;
            }
            set
            {
                _from = value;
            }
        }

        public DateTime To
        {
            get
            {
                return _to;
            }
            set
            {
                _to = value;
            }
        }

        public List<UserVO> VisitedBy
        {
            get { return _visitedBy; }
            set { _visitedBy = value; }
        }

        private string _note = "";

        public string Note
        {
            get
            {
                return _note;
            }
            set
            {
                _note = value;
            }
        }

        public bool SearchLastVisitDate { get; set; }
        public bool SearchLastVisitName { get; set; }
        public bool SearchFrequencyCount { get; set; }

        /// <summary>
        /// Unlike VisitedBy, this list and the profile and activity lists start null, so readers of
        /// these properties must allow for null.
        /// </summary>
        public List<OrgUnitVO> VisitedByOrgUnits { get; set; }

        public bool ShowInactiveUsers { get; set; }

        public bool ShowInactiveOrgUnits { get; set; }

        public bool FilterRedDaysFromLastVisit { get; set; }
        public bool FilterBlueDaysFromLastVisit { get; set; }
        public bool FilterGreenDaysFromLastVisit { get; set; }

        public bool FilterByProfileFromAdvancedLastVisit { get; set; }
        public Guid? FilterByProfileIdFromAdvancedLastVisit { get; set; }
        public List<string> FilterByProfileValuesFromAdvancedLastVisit { get; set; }


        public List<ActivityTypeVO> ActivityTypes { get; set; }

        #region IXmlSerializable Members

        /// <summary>
        /// Returns null, which is what IXmlSerializable expects from this method.
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // A null reader leaves the object unchanged.
            if (reader == null)
                return;

            XElement element = SerializationHelper.GetRootElement(reader);

            UseDateTimeCondition = SerializationHelper.ParseBool(element, "UseDateTimeCondition");
            SearchNotVisited = SerializationHelper.ParseBool(element, "SearchNotVisited");
            // A missing From element throws NullReferenceException and bad text throws
            // FormatException. Both are caught and give DateTime.MinValue, and To likewise falls
            // back to DateTime.MaxValue, so a damaged range widens to cover all dates. Parsing
            // uses the invariant culture, matching WriteXml's format, so saved dates read back
            // whatever the current culture is.
            try
            {
                this.From = DateTime.Parse(element.Element("From").Value, System.Globalization.DateTimeFormatInfo.InvariantInfo);
            }
            catch
            {
                this.From = DateTime.MinValue;
            }

            try
            {
                this.To = DateTime.Parse(element.Element("To").Value, System.Globalization.DateTimeFormatInfo.InvariantInfo);
            }
            catch
            {
                this.To = DateTime.MaxValue;
            }

            this.Note = SerializationHelper.ParseString(element, "Note");
            SearchLastVisitDate = SerializationHelper.ParseBool(element, "SearchLastVisitDate");
            SearchLastVisitName = SerializationHelper.ParseBool(element, "SearchLastVisitName");
            SearchFrequencyCount = SerializationHelper.ParseBool(element, "SearchFrequencyCount");
            ShowInactiveUsers = SerializationHelper.ParseBool(element, "ShowInactiveUsers");
            ShowInactiveOrgUnits = SerializationHelper.ParseBool(element, "ShowInactiveOrgUnits");

            // VisitedBy is replaced before the loop. A failure anywhere in the nested data, such
            // as a missing Id, a malformed Guid, or a missing Person or OrgUnits element, resets
            // the whole list, dropping visitors that were read correctly before the bad one.
            this.VisitedBy = new List<UserVO>();

            try
            {
                foreach (XElement e2 in element.Element("VisitedBy").Elements("UserVO"))
                {
                    UserVO visitor = new UserVO();
                    // Only the user Id, UserName, person Id and SortName, and each org unit's ids
                    // and name are restored. Every other member keeps the value a new object gives
                    // it.
                    visitor.Id = new Guid(e2.Element("Id").Value);
                    visitor.UserName = SerializationHelper.ParseString(e2, "UserName");
                    XElement e3 = e2.Element("Person");

                    PersonVO person = new PersonVO();
                    person.Id = new Guid(e3.Element("Id").Value);
                    person.SortName = e3.Element("SortName").Value;
                    visitor.Person = person;

                    foreach (XElement e5 in e3.Element("OrgUnits").Elements("BEOrgUnitVO"))
                    {
                        BEOrgUnitVO orgUnit = new BEOrgUnitVO();
                        orgUnit.Id = new Guid(e5.Element("Id").Value);

                        XElement e6 = e5.Element("OrgUnit");

                        orgUnit.OrgUnit = new OrgUnitVO();
                        orgUnit.OrgUnit.Id = new Guid(e6.Element("Id").Value);
                        orgUnit.OrgUnit.OrgUnitName = e6.Element("OrgUnitName").Value;

                        // Links both ways: each org unit points back to the same PersonVO instance
                        // that the visitor holds, and is added to that person's OrgUnits.
                        orgUnit.Person = person;
                        person.OrgUnits.Add(orgUnit);
                    }

                    VisitedBy.Add(visitor);
                }
            }
            catch
            {
                this.VisitedBy = new List<UserVO>();
            }

            // Each OrgUnitVO element holds a bare Guid as its text. This part is not inside a try,
            // so a malformed Guid here propagates out of ReadXml. When the element is absent,
            // VisitedByOrgUnits keeps its earlier value.
            XElement rootElement = element.Element("VisitedByOrgUnits");

            if (rootElement != null)
            {
                this.VisitedByOrgUnits = rootElement.Elements("OrgUnitVO")
                    .Select(el => new OrgUnitVO(new Guid(el.Value))).ToList();
            }

            // ActivityTypes is always replaced with a new list, so after ReadXml it is never null.
            // A missing element gives an empty list, and any failing entry clears all entries.
            this.ActivityTypes = new List<ActivityTypeVO>();
            try
            {
                if (element.Element("ActivityTypes") != null)
                {
                    foreach (XElement e2 in element.Element("ActivityTypes").Elements("ActivityTypeVO"))
                    {
                        ActivityTypeVO typeVO = new ActivityTypeVO();
                        typeVO.Id = new Guid(e2.Element("Id").Value);
                        typeVO.TypeKey = SerializationHelper.ParseString(e2, "TypeKey");
                        typeVO.TypeName = SerializationHelper.ParseString(e2, "TypeName");
                        ActivityTypes.Add(typeVO);
                    }
                }
            }
            catch
            {
                ActivityTypes.Clear();
            }

        }

        public void WriteXml(XmlWriter writer)
        {
            // A null writer writes nothing.
            if (writer == null)
                return;

            // Booleans are written with bool.ToString, which produces "True" or "False".
            writer.WriteElementString("UseDateTimeCondition", UseDateTimeCondition.ToString());
            writer.WriteElementString("SearchNotVisited", SearchNotVisited.ToString());
            writer.WriteElementString("From", this.From.ToString(System.Globalization.DateTimeFormatInfo.InvariantInfo));
            writer.WriteElementString("To", this.To.ToString(System.Globalization.DateTimeFormatInfo.InvariantInfo));

            // The note is written as CDATA, so markup characters in it are kept without escaping.
            writer.WriteStartElement("Note");
            writer.WriteCData(this.Note);
            writer.WriteEndElement();

            writer.WriteElementString("SearchLastVisitDate", SearchLastVisitDate.ToString());
            writer.WriteElementString("SearchLastVisitName", SearchLastVisitName.ToString());
            writer.WriteElementString("SearchFrequencyCount", SearchFrequencyCount.ToString());
            writer.WriteElementString("SearchLastVisitDate", SearchLastVisitDate.ToString());
            writer.WriteElementString("ShowInactiveUsers", ShowInactiveUsers.ToString());
            writer.WriteElementString("ShowInactiveOrgUnits", ShowInactiveOrgUnits.ToString());

            // Each user is written with the same nesting ReadXml expects: UserVO, then Person,
            // then OrgUnits, then BEOrgUnitVO, then OrgUnit. Every user needs a non-null Person
            // with a non-null OrgUnits, and every org unit needs a non-null OrgUnit, or this
            // throws.
            writer.WriteStartElement("VisitedBy");
            foreach (UserVO user in this.VisitedBy)
            {

                writer.WriteStartElement("UserVO");
                writer.WriteElementString("Id", user.Id.ToString());
                writer.WriteElementString("UserName", user.UserName);

                writer.WriteStartElement("Person");
                writer.WriteElementString("Id", user.Person.Id.ToString());
                writer.WriteElementString("SortName", user.Person.SortName);

                writer.WriteStartElement("OrgUnits");
                foreach (BEOrgUnitVO orgUnit in user.Person.OrgUnits)
                {

                    writer.WriteStartElement("BEOrgUnitVO");
                    writer.WriteElementString("Id", orgUnit.Id.ToString());
                    writer.WriteStartElement("OrgUnit");
                    writer.WriteElementString("Id", orgUnit.OrgUnit.Id.ToString());
                    writer.WriteElementString("OrgUnitName", orgUnit.OrgUnit.OrgUnitName);

                    // These two calls close OrgUnit and then BEOrgUnitVO. The end calls below
                    // close OrgUnits, Person and UserVO in that order, so adding or removing a
                    // start element means adjusting these counts to keep the nesting right.
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();

                writer.WriteEndElement();

                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            // This element is always written, even empty when the list is null. ReadXml then finds
            // it and builds an empty list, so a null list comes back as an empty one.
            writer.WriteStartElement("VisitedByOrgUnits");
            if (this.VisitedByOrgUnits != null)
            {
                foreach (var ou in this.VisitedByOrgUnits)
                {
                    // Only the org unit's Id is written, as the element text. ReadXml rebuilds
                    // each OrgUnitVO from that Guid alone.
                    writer.WriteElementString("OrgUnitVO", ou.Id.ToString());
                }
            }
            writer.WriteEndElement();

            // Like VisitedByOrgUnits, this element is written even when the list is null. ReadXml
            // builds a new list in any case.
            writer.WriteStartElement("ActivityTypes");
            if (ActivityTypes != null)
            {
                foreach (ActivityTypeVO a in ActivityTypes)
                {
                    writer.WriteStartElement("ActivityTypeVO");
                    writer.WriteElementString("Id", a.Id.ToString());
                    writer.WriteElementString("TypeKey", a.TypeKey);
                    writer.WriteElementString("TypeName", a.TypeName);

                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();
        }

        #endregion
    }
}
