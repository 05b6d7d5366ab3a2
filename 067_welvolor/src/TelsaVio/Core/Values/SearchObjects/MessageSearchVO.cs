/*
 * Carries the filters for a message search (kind flags, a date range, selected messages and the
 * users in the result) and implements IXmlSerializable by hand. WriteXml emits flat elements for
 * the flags and the dates, then a nested MessageResultUsers tree of user, person and org units,
 * then the ids of the selected messages. ReadXml turns the incoming element into an XElement
 * through SerializationHelper and rebuilds the same structure from matching element names. The
 * user tree is parsed inside a try/catch, so any malformed user data yields an empty user list
 * instead of a failed read. Messages and org units come back holding only the fields that WriteXml
 * wrote.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml.Linq;
using Dalnetix.Social.Service.Contract.Dto;
using welvolor.dalnetix.Core.Values.SearchObjects;

namespace TelsaVio.Core.Values.SearchObjects
{
    public class MessageSearchVO: IXmlSerializable
    {
        /// <summary>
        /// Both lists start empty because WriteXml iterates them without null checks.
        /// </summary>
        public MessageSearchVO()
        {
            SearchMessages = new List<MessageDto>();
            MessageResultUsers = new List<UserVO>();
        }

        public bool FilterByMessages { get; set; }

        public bool InfoMessages { get; set; }

        public bool UnreadMessages { get; set; }

        public bool ReadMessages { get; set; }

        public bool WithButtonsMessages { get; set; }

        public List<MessageDto> SearchMessages { get; set; }

        public DateTime? MessageDateFrom { get; set; }

        public DateTime? MessageDateTo { get; set; }

        public List<UserVO> MessageResultUsers { get; set; }        

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            // Returning null here follows the usual IXmlSerializable convention of supplying no
            // schema.
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // A null reader leaves the object unchanged.
            if (reader == null)
            {
                return;
            }
            
            XElement doc = SerializationHelper.GetRootElement(reader);

            FilterByMessages = SerializationHelper.ParseBool(doc, "FilterByMessages");
            InfoMessages = SerializationHelper.ParseBool(doc, "InfoMessages");
            UnreadMessages = SerializationHelper.ParseBool(doc, "UnreadMessages");
            ReadMessages = SerializationHelper.ParseBool(doc, "ReadMessages");
            WithButtonsMessages = SerializationHelper.ParseBool(doc, "WithButtonsMessages");

            // WriteXml leaves out the date elements when the dates are null, so these reads must
            // cope with XML that lacks them.
            MessageDateFrom = SerializationHelper.ParseDateTime(doc, "MessageDateFrom");
            MessageDateTo = SerializationHelper.ParseDateTime(doc, "MessageDateTo");

            // The list is replaced before parsing, so users from an earlier read never carry over.
            MessageResultUsers = new List<UserVO>();
            // Any exception in this block empties the list, including users added before the
            // failure. For example, if the second of three UserVO elements holds an invalid Id,
            // the result is zero users, not one. The exception can come from a missing
            // MessageResultUsers, Person, Id or OrgUnits element, or from a malformed Guid.
            try
            {
                foreach (XElement elementUserVO in doc.Element("MessageResultUsers").Elements("UserVO"))
                {
                    UserVO userVO = new UserVO();
                    // Id must hold a Guid in a format the Guid constructor accepts, otherwise a
                    // FormatException is caught below.
                    userVO.Id = new Guid(elementUserVO.Element("Id").Value);
                    userVO.UserName = SerializationHelper.ParseString(elementUserVO, "UserName");
                    PersonVO personVO = new PersonVO();
                    XElement elPerson = elementUserVO.Element("Person");
                    personVO.Id = new Guid(elPerson.Element("Id").Value);
                    personVO.SortName = elPerson.Element("SortName").Value;
                    userVO.Person = personVO;

                    // The org units are parsed and added to the person.
                    foreach (XElement elementBEOrgUnitVO in elPerson.Element("OrgUnits").Elements("BEOrgUnitVO"))
                    {
                        BEOrgUnitVO beOrgUnitVO = new BEOrgUnitVO();
                        beOrgUnitVO.Id = new Guid(elementBEOrgUnitVO.Element("Id").Value);
                        XElement elOrgUnit = elementBEOrgUnitVO.Element("OrgUnit");
                        beOrgUnitVO.OrgUnit = new OrgUnitVO();
                        beOrgUnitVO.OrgUnit.Id = new Guid(elOrgUnit.Element("Id").Value);
                        beOrgUnitVO.OrgUnit.OrgUnitName = elOrgUnit.Element("OrgUnitName").Value;
                        // The back-reference from org unit to person is not in the XML; it is
                        // rebuilt here so that every org unit points to the PersonVO that owns it.
                        beOrgUnitVO.Person = personVO;
                        personVO.OrgUnits.Add(beOrgUnitVO);
                    }
                    MessageResultUsers.Add(userVO);
                }
            }
            catch
            {
                MessageResultUsers = new List<UserVO>();
            }

            // When SearchMessages is absent the property keeps its current value, which is an empty
            // list on a fresh instance.
            XElement elSearchMessages = doc.Element("SearchMessages");
            if (elSearchMessages != null)
            {
                // Each MessageDto element holds just a Guid as text, and only Id is restored on
                // the new MessageDto.
                SearchMessages = elSearchMessages.Elements("MessageDto").Select(el => new MessageDto
                {
                    Id = new Guid(el.Value)
                }).ToList();
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            // A null writer is ignored, and nothing is written.
            if (writer == null)
            {
                return;
            }

            writer.WriteElementString("FilterByMessages", FilterByMessages.ToString());
            writer.WriteElementString("InfoMessages", InfoMessages.ToString());
            writer.WriteElementString("UnreadMessages", UnreadMessages.ToString());
            writer.WriteElementString("ReadMessages", ReadMessages.ToString());
            writer.WriteElementString("WithButtonsMessages", WithButtonsMessages.ToString());

            if (MessageDateFrom.HasValue)
            {
                // The invariant culture keeps the text independent of the server culture; this
                // ToString overload uses the general pattern, which drops fractional seconds.
                writer.WriteElementString("MessageDateFrom", MessageDateFrom.Value.ToString(System.Globalization.DateTimeFormatInfo.InvariantInfo));
            }

            if (MessageDateTo.HasValue)
            {
                writer.WriteElementString("MessageDateTo", MessageDateTo.Value.ToString(System.Globalization.DateTimeFormatInfo.InvariantInfo));
            }

            // The nesting written here must match the element names that ReadXml looks up.
            writer.WriteStartElement("MessageResultUsers");
            foreach (UserVO u in MessageResultUsers)
            {
                writer.WriteStartElement("UserVO");
                writer.WriteElementString("Id", u.Id.ToString());
                writer.WriteElementString("UserName", u.UserName);
                writer.WriteStartElement("Person");
                // Every user must have a non-null Person, and every org unit a non-null OrgUnit,
                // or writing throws a NullReferenceException.
                writer.WriteElementString("Id", u.Person.Id.ToString());
                writer.WriteElementString("SortName", u.Person.SortName);
                writer.WriteStartElement("OrgUnits");
                foreach (BEOrgUnitVO orgU in u.Person.OrgUnits)
                {
                    writer.WriteStartElement("BEOrgUnitVO");
                    writer.WriteElementString("Id", orgU.Id.ToString());
                    writer.WriteStartElement("OrgUnit");
                    writer.WriteElementString("Id", orgU.OrgUnit.Id.ToString());
                    writer.WriteElementString("OrgUnitName", orgU.OrgUnit.OrgUnitName);
                    // This closes OrgUnit, and the next line closes BEOrgUnitVO.
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                // These three calls close OrgUnits, Person and UserVO in that order.
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteStartElement("SearchMessages");
            foreach(MessageDto m in SearchMessages)
            {
                // Only each message's Id is written, so other MessageDto fields are lost on a
                // round trip.
                writer.WriteElementString("MessageDto", m.Id.ToString());
            }
            writer.WriteEndElement();
        }

        #endregion
    }
}
