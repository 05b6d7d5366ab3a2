/*
 * Converts update requests between their stored XML text and UpdateRequestDto objects. Create
 * parses the request's Data string and fills the original and updated institution and person from
 * the "original" and "updated" sections. SerializeUprdata's counterpart, SerializeUpdateRequest,
 * goes the other way and picks one of four XML layouts by ReqActKey. The layouts are flat
 * institution records, flat person records, records wrapped in capitalised "Institution" or
 * "Person" elements for deletions, and duplicit-institution or duplicit-person entries for
 * duplicity requests; the reader tells them apart by which child elements are present. Every Load
 * method mirrors a Serialize method by element and attribute names, so renaming an element on one
 * side breaks the round trip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.IO;
using System.Xml;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.UpdateRequest.Dao.Contract.Domain;
using Dalnetix.UpdateRequest.Service.Contract.Dto;

namespace Dalnetix.UpdateRequest.Service.Helpers
{

    /// <summary>
    /// Holds no fields; every method is static and works only on its arguments.
    /// </summary>
    public class UprSerializationHelper
    {
        /// <summary>
        /// Returns null for DeleteWpl and throws NotSupportedException for any key outside the
        /// listed set. All supported keys go through one reader, because DeserializeUprData detects
        /// the layout from the XML rather than from the key. For example, a DuplicityPers request
        /// is recognised by its duplicit-persons element and a DeletePers request by its Person
        /// wrapper.
        /// </summary>
        public static UpdateRequestDto Create(Dao.Contract.Domain.UpdateRequest request)
        {
            switch (request.ReqActKey)
            {
                case ReqActKey.ModifPersParam:
                case ReqActKey.DeleteInst:
                case ReqActKey.NewPers:
                case ReqActKey.ModifInstParam:
                case ReqActKey.Modify:
                case ReqActKey.NewWpl:
                case ReqActKey.NewInst:
                case ReqActKey.DuplicityPers:
                case ReqActKey.DuplicityInst:
                case ReqActKey.PersonReport:
                case ReqActKey.InstitutionReport:
                case ReqActKey.DeletePers:
                case ReqActKey.SecondPersonReport:
                    return DeserializeUprData(request);
                case ReqActKey.DeleteWpl:
                    return null;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Expects Data to hold update-request/detail with both an original and an updated child. A
        /// missing element on that path leaves a null XElement, and the next Element call throws
        /// NullReferenceException; invalid XML makes XDocument.Parse throw. The serializers always
        /// write both sides, even when empty. On each side, institution and person are looked up
        /// independently, so a side can yield both, one or neither, and a side with none of the
        /// expected children leaves that property null.
        /// </summary>
        private static UpdateRequestDto DeserializeUprData(Dao.Contract.Domain.UpdateRequest upr)
        {
            var dto = new UpdateRequestDto()
            {
                Id = upr.Id
            };

            XElement doc = XDocument.Parse(upr.Data).Element("update-request").Element("detail");
            XElement orig = doc.Element("original");
            XElement instOriginalElement = orig.Element("Institution");
            // A capitalised Institution wrapper is the delete layout from SerializeUprData. The
            // record's elements sit inside the wrapper, so the wrapper itself is passed on.
            if (instOriginalElement != null)
            {
                dto.OriginalInstitution = LoadRequestInstitution(instOriginalElement);
            }
            else
            {
                // A lowercase institution child is the flat layout from SerializeInstUprData.
                // There, institution, institution-unit, address, contact-info and profiles are
                // direct children of the side element, so the side element itself is passed.
                if (orig.Element("institution") != null)
                {
                    dto.OriginalInstitution = LoadRequestInstitution(orig);
                }
                else
                {
                    // Duplicity layout, where only the first duplicit-institution entry is read.
                    // On the original side the writer puts the original record first and the
                    // updated record second, so this yields the original record and the second
                    // entry is never read.
                    if (orig.Element("duplicit-institutions") != null)
                    {
                        XElement el = orig.Element("duplicit-institutions");
                        dto.OriginalInstitution = LoadRequestDuplicityInsitution(el);
                    }
                }
            }

            // The person lookup uses the same three layouts. XElement.Element checks only direct
            // children, so the institution element nested inside a person's workplace is not
            // mistaken for a flat institution record.
            XElement persOriginalElement = orig.Element("Person");
            if (persOriginalElement != null)
            {
                dto.OriginalPerson = LoadRequestPerson(persOriginalElement);
            }
            else
            {
                if (orig.Element("person") != null)
                {
                    dto.OriginalPerson = LoadRequestPerson(orig);
                }
                else
                {
                    if (orig.Element("duplicit-persons") != null)
                    {
                        XElement el = orig.Element("duplicit-persons");
                        dto.OriginalPerson = LoadRequestDuplicityPerson(el);
                    }
                }
            }

            // The updated side is read the same way; in the duplicity layout it holds a single
            // entry with the updated record.
            XElement upd = doc.Element("updated");
            XElement instUpdatedElement = upd.Element("Institution");
            if (instUpdatedElement != null)
            {
                dto.UpdatedInstitution = LoadRequestInstitution(instUpdatedElement);
            }
            else
            {
                if (upd.Element("institution") != null)
                {
                    dto.UpdatedInstitution = LoadRequestInstitution(upd);
                }
                else
                {
                    if (upd.Element("duplicit-institutions") != null)
                    {
                        XElement el = upd.Element("duplicit-institutions");
                        dto.UpdatedInstitution = LoadRequestDuplicityInsitution(el);
                    }
                }
            }

            XElement persUpdatedElement = upd.Element("Person");
            if (persUpdatedElement != null)
            {
                dto.UpdatedPerson = LoadRequestPerson(persUpdatedElement);
            }
            else
            {
                if (upd.Element("person") != null)
                {
                    dto.UpdatedPerson = LoadRequestPerson(upd);
                }
                else
                {
                    if (upd.Element("duplicit-persons") != null)
                    {
                        XElement el = upd.Element("duplicit-persons");
                        dto.UpdatedPerson = LoadRequestDuplicityPerson(el);
                    }
                }
            }

            // UprType is set to Instructions for every request read here, whatever its ReqActKey.
            dto.UprType = UprType.Instructions;
            return dto;
        }

        /// <summary>
        /// Reads one profile element written by SerializeProfiles. A missing id attribute becomes
        /// an empty string, which the Guid constructor rejects with FormatException, so id is
        /// effectively required. A missing name or value leaves that property null. The value
        /// element holds CDATA, and Value returns its text without the markers.
        /// </summary>
        private static DFValueDto LoadProfile(XElement element)
        {
            return new DFValueDto()
            {
                Name = element.Attribute("name")?.Value,
                Id = new Guid(element.Attribute("id")?.Value ?? string.Empty),
                Value = element.Element("value")?.Value
            };
        }

        /// <summary>
        /// Reads the institution element written by SerializeInstitution. The id attribute and
        /// company-name are required: a missing id hands null to the Guid constructor, which
        /// throws, and a missing company-name throws NullReferenceException. Every other field is
        /// optional and keeps its default when absent. Lookups are by name, so element order in the
        /// XML does not matter.
        /// </summary>
        private static InstitutionCompleteDto LoadInstitutionFromXml(XElement el)
        {
            var instDto = new InstitutionCompleteDto();
            instDto.Id = new Guid((string)el.Attribute("id"));
            instDto.Name = el.Element("company-name").Value;
            if (el.Element("IBAN") != null)
            {
                instDto.IBAN = el.Element("IBAN").Value;
            }
            if (el.Element("ICO") != null)
            {
                instDto.Ico = el.Element("ICO").Value;
            }
            if (el.Element("DIC") != null)
            {
                instDto.Dic = el.Element("DIC").Value;
            }
            if (el.Element("IDNO1") != null)
            {
                instDto.Idno1 = el.Element("IDNO1").Value;
            }
            if (el.Element("IDNO2") != null)
            {
                instDto.Idno2 = el.Element("IDNO2").Value;
            }
            if (el.Element("IDNO3") != null)
            {
                instDto.Idno3 = el.Element("IDNO3").Value;
            }
            if (el.Element("print-name") != null)
            {
                instDto.PrintName = el.Element("print-name").Value;
            }
            if (el.Element("sort-name") != null)
            {
                instDto.SortName = el.Element("sort-name").Value;
            }
            if (el.Element("company-type") != null)
            {
                instDto.CompType = el.Element("company-type").Value;
            }
            if (el.Element("institution-type") != null)
            {
                // The type element carries id and key attributes, with the type name as its text.
                instDto.InstitutionType = LoadDramerexTypeFromXml(el.Element("institution-type"));
            }
            // When "chain-provider" is present, it must have "provider-name". SerializeInstitution
            // writes "add-line1" and "city" only when the chain address is non-null, so without
            // them the chain provider is read back with a null Address.
            XElement provEl = el.Element("chain-provider");
            if (provEl != null)
            {
                instDto.ChainInstitution = new InstitutionDto()
                {
                    Id = new Guid((string)provEl.Attribute("id")),
                    Name = provEl.Element("provider-name").Value,
                    Address = provEl.Element("add-line1") == null && provEl.Element("city") == null ? null : new AddressDto()
                    {
                        Line1 = provEl.Element("add-line1")?.Value,
                        City = provEl.Element("city")?.Value
                    }
                };
            }
            return instDto;
        }

        /// <summary>
        /// Reads a contact-info element into an AddressDto. Only the id attribute is required, and
        /// each missing child leaves its property null. Callers may later overwrite Id from a
        /// sibling address element.
        /// </summary>
        private static AddressDto LoadAddressFromXml(XElement el)
        {
            AddressDto adrdto = new AddressDto();
            adrdto.Id = new Guid((string)el.Attribute("id"));
            adrdto.Line1 = el.Element("add-line1") != null ? el.Element("add-line1").Value : null;
            adrdto.Line2 = el.Element("add-line2") != null ? el.Element("add-line2").Value : null;
            adrdto.Line3 = el.Element("add-line3") != null ? el.Element("add-line3").Value : null;
            adrdto.Zip = el.Element("zip") != null ? el.Element("zip").Value : null;
            adrdto.City = el.Element("city") != null ? el.Element("city").Value : null;
            adrdto.PhoneWork1 = el.Element("phone-work-1") != null ? el.Element("phone-work-1").Value : null;
            adrdto.PhoneWork2 = el.Element("phone-work-2") != null ? el.Element("phone-work-2").Value : null;
            adrdto.PhoneHome = el.Element("phone-home") != null ? el.Element("phone-home").Value : null;
            adrdto.PhoneCell = el.Element("phone-cell") != null ? el.Element("phone-cell").Value : null;
            adrdto.FaxWork = el.Element("fax-work") != null ? el.Element("fax-work").Value : null;
            adrdto.EmailWork = el.Element("email-work") != null ? el.Element("email-work").Value : null;
            return adrdto;
        }

        /// <summary>
        /// The id attribute is required. The name is the element's text, which is an empty string,
        /// not null, when the element has no content.
        /// </summary>
        private static GeoUnitDto LoadDistrictFromXml(XElement el)
        {
            var geounitdto = new GeoUnitDto();
            geounitdto.Id = new Guid((string)el.Attribute("id"));
            geounitdto.Name = el.Value;
            return geounitdto;
        }

        /// <summary>
        /// Reads the person element written by SerializePerson. The id attribute is required, and
        /// all name, title and gender fields are optional. SerializePerson always writes
        /// middle-name, so a person saved with a null MiddleName reads back with an empty string.
        /// </summary>
        private static PersonCompleteDto LoadPersonFromXml(XElement el)
        {
            PersonCompleteDto perdto = new PersonCompleteDto();
            perdto.Id = new Guid((string)el.Attribute("id"));
            perdto.FirstName = el.Element("first-name") != null ? el.Element("first-name").Value : null;
            perdto.MiddleName = el.Element("middle-name") != null ? el.Element("middle-name").Value : null;
            perdto.LastName = el.Element("last-name") != null ? el.Element("last-name").Value : null;
            perdto.PrintName = el.Element("print-name") != null ? el.Element("print-name").Value : null;
            perdto.SortName = el.Element("sort-name") != null ? el.Element("sort-name").Value : null;
            perdto.Title2 = el.Element("title-after") != null ? el.Element("title-after").Value : null;
            perdto.Title1 = el.Element("title-before") != null ? el.Element("title-before").Value : null;
            perdto.Gender = el.Element("gender") != null ? el.Element("gender").Value : null;
            perdto.PersonType = el.Element("person-type") != null ? LoadDramerexTypeFromXml(el.Element("person-type")) : null;
            return perdto;
        }

        /// <summary>
        /// Reads the workplace element written by SerializeWorkplace. The workplace id and the id
        /// of any position or spec element are required, while a missing institution id falls back
        /// to Guid.Empty. institution-unit is looked at only when an institution child exists,
        /// because SerializeWorkplace writes the unit only in its institution branch.
        /// </summary>
        private static WorkplaceCompleteDto LoadWorkplaceFromXml(XElement el)
        {
            var wrkdto = new WorkplaceCompleteDto()
            {
                Id = new Guid((string)el.Attribute("id")),
                Position = el.Element("position") != null ? LoadDramerexTypeFromXml(el.Element("position")) : null,
                Spec1 = el.Element("spec-1") != null ? LoadDramerexTypeFromXml(el.Element("spec-1")) : null,
                Spec2 = el.Element("spec-2") != null ? LoadDramerexTypeFromXml(el.Element("spec-2")) : null,
                Spec3 = el.Element("spec-3") != null ? LoadDramerexTypeFromXml(el.Element("spec-3")) : null
            };
            XElement instEl = el.Element("institution");
            if (instEl != null)
            {
                // Name is the whole text of the institution element, which holds only the CDATA
                // name written by SerializeWorkplace.
                wrkdto.Institution = new InstitutionDto()
                {
                    Id = instEl.Attribute("id") == null ? Guid.Empty : new Guid((string)instEl.Attribute("id")),
                    Name = instEl.Value
                };
                if (el.Element("institution-unit") != null)
                {
                    wrkdto.InstitutionUnit = LoadInstitutionUnitFromXml(el.Element("institution-unit"));
                }
            }
            // ICO, IBAN and DIC are read whether or not an institution child is present.
            if (el.Element("ICO") != null)
            {
                wrkdto.Ico = el.Element("ICO").Value;
            }
            if (el.Element("IBAN") != null)
            {
                wrkdto.Iban = el.Element("IBAN").Value;
            }
            if (el.Element("DIC") != null)
            {
                wrkdto.Dic = el.Element("DIC").Value;
            }
            return wrkdto;
        }

        /// <summary>
        /// Reads a type element written by SerializeDramerexTypeDto or by the inline type code in
        /// SerializePerson and SerializeInstitution. The id attribute is required. A missing key
        /// attribute gives a null Key through the string cast, and an element with no text gives an
        /// empty Name.
        /// </summary>
        private static DramerexTypeDto LoadDramerexTypeFromXml(XElement el)
        {
            DramerexTypeDto btyp = new DramerexTypeDto();
            btyp.Id = new Guid((string)el.Attribute("id"));
            btyp.Name = el.Value;
            btyp.Key = (string)el.Attribute("key");
            return btyp;
        }

        /// <summary>
        /// Reads an institution-unit element written by SerializeInstitutionUnit. The id attribute
        /// is required.
        /// </summary>
        private static InstitutionDto LoadInstitutionUnitFromXml(XElement el)
        {
            var instdto = new InstitutionDto()
            {
                Id = new Guid((string)el.Attribute("id"))
            };
            XElement nel = el.Element("instunit-name");
            if (nel != null)
            {
                instdto.Name = nel.Value;
            }
            nel = el.Element("unit-type");
            if (nel != null)
            {
                // Only the unit type's id is kept; a unit-type element without an id attribute
                // makes the Guid constructor throw.
                instdto.InstitutionTypeId = new Guid((string)nel.Attribute("id"));
            }
            nel = el.Element("contact-info");
            if (nel != null)
            {
                instdto.Address = LoadAddressFromXml(nel);
            }
            // The address element needs a contact-info sibling, because Address is created only
            // from contact-info; an address element alone throws NullReferenceException here.
            // SerializeInstitutionUnit always writes the two together. The address id overwrites
            // the contact-info id, and the writer takes both from the same Address.Id.
            nel = el.Element("address");
            if (nel != null)
            {
                instdto.Address.Id = new Guid((string)nel.Attribute("id"));
                if (nel.Element("district") != null)
                {
                    instdto.Address.GeoUnit = LoadDistrictFromXml(nel.Element("district"));
                }
            }
            return instdto;
        }

        /// <summary>
        /// Reads the first duplicit-institution child as a full request institution. Throws
        /// ArgumentNullException when there is none, so a duplicit-institutions element must never
        /// be empty.
        /// </summary>
        private static InstitutionCompleteDto LoadRequestDuplicityInsitution(XElement el)
        {
            XElement dupEl = el.Element("duplicit-institution");
            if (dupEl != null)
            {
                return LoadRequestInstitution(dupEl);
            }
            else
            {
                throw new ArgumentNullException();
            }
        }

        /// <summary>
        /// Person counterpart of the duplicity institution reader: it reads the first
        /// duplicit-person child and throws ArgumentNullException when there is none.
        /// </summary>
        private static PersonCompleteDto LoadRequestDuplicityPerson(XElement el)
        {
            XElement dupEl = el.Element("duplicit-person");
            if (dupEl != null)
            {
                return LoadRequestPerson(dupEl);
            }
            else
            {
                throw new ArgumentNullException();
            }
        }

        /// <summary>
        /// Reads a full institution record from a container whose direct children are institution,
        /// which is required, plus optional institution-unit, contact-info, address and profiles.
        /// Only one institution-unit is read, matching the writer, which emits only the first unit.
        /// That unit becomes a one-element InstitutionUnits list, and InstitutionUnits stays unset
        /// when the element is absent.
        /// </summary>
        private static InstitutionCompleteDto LoadRequestInstitution(XElement el)
        {
            // A container without an institution child hands null to LoadInstitutionFromXml, which
            // then throws NullReferenceException.
            var instdto = LoadInstitutionFromXml(el.Element("institution"));
            XElement nel = el.Element("institution-unit");
            if (nel != null)
            {
                instdto.InstitutionUnits = new List<InstitutionDto>();
                instdto.InstitutionUnits.Add(LoadInstitutionUnitFromXml(nel));
            }
            nel = el.Element("contact-info");
            if (nel != null)
            {
                instdto.Address = LoadAddressFromXml(nel);
            }
            // The same pairing rule applies as for units: address without contact-info throws
            // NullReferenceException. Here the address element supplies both the address id and
            // the district.
            nel = el.Element("address");
            if (nel != null)
            {
                instdto.Address.Id = new Guid((string)nel.Attribute("id"));
                if (nel.Element("district") != null)
                {
                    instdto.Address.GeoUnit = LoadDistrictFromXml(nel.Element("district"));
                }
            }
            // Profiles is always a list, empty when there is no profiles element. Children of
            // profiles other than profile are ignored.
            instdto.Profiles = new List<DFValueDto>();
            if (el.Element("profiles") != null)
            {
                var profiles = el.Element("profiles");
                IEnumerable<XElement> profilesList = profiles?.Elements().Where(x => x.Name == "profile");
                foreach (XElement element in profilesList)
                {
                    instdto.Profiles.Add(LoadProfile(element));
                }
            }
            return instdto;
        }

        /// <summary>
        /// Reads a full person record from a container whose direct children are person, which is
        /// required, plus optional workplace, contact-info, address and profiles. Workplace and
        /// Address are null when their elements are missing.
        /// </summary>
        private static PersonCompleteDto LoadRequestPerson(XElement el)
        {
            PersonCompleteDto persdto = LoadPersonFromXml(el.Element("person"));
            persdto.Workplace = el.Element("workplace") != null ? LoadWorkplaceFromXml(el.Element("workplace")) : null;
            persdto.Address = el.Element("contact-info") != null ? LoadAddressFromXml(el.Element("contact-info")) : null;
            // Unlike the institution reader, the address element supplies only the district here,
            // and the address id stays the one read from contact-info. An address element without
            // contact-info throws NullReferenceException because Address is still null.
            if (el.Element("address") != null)
            {
                persdto.Address.GeoUnit = el.Element("address").Element("district") != null ? LoadDistrictFromXml(el.Element("address").Element("district")) : null;
            }
            // Always a non-null list, empty when no profiles element exists.
            persdto.Profiles = new List<DFValueDto>();
            if (el.Element("profiles") != null)
            {
                var profiles = el.Element("profiles");
                IEnumerable<XElement> profilesList = profiles?.Elements().Where(x => x.Name == "profile");
                foreach (XElement element in profilesList)
                {
                    persdto.Profiles.Add(LoadProfile(element));
                }
            }
            return persdto;
        }

        /// <summary>
        /// Picks the layout from ReqActKey: flat institution for ModifInstParam, NewInst and
        /// InstitutionReport; flat person for the six person keys; wrapped records for DeleteInst
        /// and DeletePers; duplicity entries for DuplicityInst and DuplicityPers. DeleteWpl returns
        /// null and any other key throws NotSupportedException, which is the same key set Create
        /// accepts.
        /// </summary>
        public static string SerializeUpdateRequest(UpdateRequestDto uprdto)
        {
            switch (uprdto.ReqActKey)
            {
                case ReqActKey.ModifInstParam:
                case ReqActKey.NewInst:
                case ReqActKey.InstitutionReport:
                    return SerializeInstUprData(uprdto);
                case ReqActKey.ModifPersParam:
                case ReqActKey.NewPers:
                case ReqActKey.Modify:
                case ReqActKey.NewWpl:
                case ReqActKey.PersonReport:
                case ReqActKey.SecondPersonReport:
                    return SerializePersUprData(uprdto);
                case ReqActKey.DeleteInst:
                case ReqActKey.DeletePers:
                    return SerializeUprData(uprdto);
                case ReqActKey.DuplicityInst:
                    return SerializeDuplicityInstitutionUprData(uprdto);
                case ReqActKey.DuplicityPers:
                    return SerializeDuplicityPersonUprData(uprdto);
                case ReqActKey.DeleteWpl:
                    return null;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Writes the delete layout. Each record present goes into its own capitalised Institution
        /// or Person wrapper, so an institution and a person on the same side keep their address,
        /// contact-info and profiles elements apart. original and updated are always written, empty
        /// when both records on that side are null, because DeserializeUprData requires them.
        /// </summary>
        private static string SerializeUprData(UpdateRequestDto uprdto)
        {
            using (var sw = new StringWriter())
            {
                // Disposing the XmlWriter at the end of this block flushes it into the
                // StringWriter. That is why sw is read only after the inner using ends; reading it
                // earlier could return incomplete text.
                using (var xw = XmlWriter.Create(sw))
                {
                    var root = new XElement("update-request");
                    var detail = new XElement("detail");

                    var original = new XElement("original");
                    if( uprdto.OriginalInstitution != null )
                    {
                        var orgInst = new XElement("Institution");
                        orgInst.Add(SerializeRequestInstitution(uprdto.OriginalInstitution));
                        original.Add(orgInst);

                    }
                    // The person check is separate from the institution check, so one side can
                    // carry both wrappers.
                    if (uprdto.OriginalPerson != null)
                    {
                        var orgInst = new XElement("Person");
                        orgInst.Add(SerializeRequestPerson(uprdto.OriginalPerson));
                        original.Add(orgInst);

                    }

                    detail.Add(original);

                    var updated = new XElement("updated");
                    if (uprdto.UpdatedInstitution != null)
                    {
                        var updInst = new XElement("Institution");
                        updInst.Add(SerializeRequestInstitution(uprdto.UpdatedInstitution));
                        updated.Add(updInst);

                    }
                    if (uprdto.UpdatedPerson != null)
                    {
                        var updInst = new XElement("Person");
                        updInst.Add(SerializeRequestPerson(uprdto.UpdatedPerson));
                        updated.Add(updInst);

                    }

                    detail.Add(updated);

                    root.Add(detail);

                    new XDocument(root).WriteTo(xw);
                }

                return sw.ToString();
            }
        }

        /// <summary>
        /// Writes the flat person layout: the person record's elements are direct children of
        /// original and updated, which the reader recognises by the lowercase person child.
        /// Institutions on the DTO are not written.
        /// </summary>
        private static string SerializePersUprData(UpdateRequestDto uprdto)
        {
            using (var sw = new StringWriter())
            {
                using (var xw = XmlWriter.Create(sw))
                {
                    var root = new XElement("update-request");
                    var detail = new XElement("detail");

                    var original = new XElement("original");
                    if (uprdto.OriginalPerson != null)
                    {
                        original.Add(SerializeRequestPerson(uprdto.OriginalPerson));

                    }

                    detail.Add(original);

                    var updated = new XElement("updated");
                    if (uprdto.UpdatedPerson != null)
                    {
                        updated.Add(SerializeRequestPerson(uprdto.UpdatedPerson));

                    }

                    detail.Add(updated);

                    root.Add(detail);

                    new XDocument(root).WriteTo(xw);
                }

                return sw.ToString();
            }
        }

        /// <summary>
        /// Writes the flat institution layout, read back through the lowercase institution branch
        /// of DeserializeUprData. Persons on the DTO are not written.
        /// </summary>
        private static string SerializeInstUprData(UpdateRequestDto uprdto)
        {
            using (var sw = new StringWriter())
            {
                using (var xw = XmlWriter.Create(sw))
                {
                    var root = new XElement("update-request");
                    var detail = new XElement("detail");

                    var original = new XElement("original");
                    if (uprdto.OriginalInstitution != null)
                    {
                        original.Add(SerializeRequestInstitution(uprdto.OriginalInstitution));
                    }

                    detail.Add(original);

                    var updated = new XElement("updated");
                    if (uprdto.UpdatedInstitution != null)
                    {
                        updated.Add(SerializeRequestInstitution(uprdto.UpdatedInstitution));
                    }

                    detail.Add(updated);

                    root.Add(detail);

                    new XDocument(root).WriteTo(xw);
                }

                return sw.ToString();
            }
        }

        /// <summary>
        /// Writes the duplicity layout. OriginalInstitution and UpdatedInstitution must both be
        /// non-null, since SerializeRequestInstitution reads their properties. The original side
        /// lists two entries, the original record and then the updated record, and the updated side
        /// lists the updated record once. On read only the first entry of each side is used, which
        /// gives back the original and updated records.
        /// </summary>
        private static string SerializeDuplicityInstitutionUprData(UpdateRequestDto uprdto)
        {
            using (var sw = new StringWriter())
            {
                using (var xw = XmlWriter.Create(sw))
                {

                    var root = new XElement("update-request");
                    var detail = new XElement("detail");

                    var original = new XElement("original");
                    var origDuplicities = new XElement("duplicit-institutions");
                    original.Add(origDuplicities);
                    var origDuplicity = new XElement("duplicit-institution");
                    origDuplicities.Add(origDuplicity);
                    origDuplicity.Add(SerializeRequestInstitution(uprdto.OriginalInstitution));
                    origDuplicity = new XElement("duplicit-institution");
                    origDuplicities.Add(origDuplicity);
                    origDuplicity.Add(SerializeRequestInstitution(uprdto.UpdatedInstitution));

                    detail.Add(original);

                    var updated = new XElement("updated");
                    var updDuplicities = new XElement("duplicit-institutions");
                    updated.Add(updDuplicities);
                    var updDuplicity = new XElement("duplicit-institution");
                    updDuplicities.Add(updDuplicity);
                    updDuplicity.Add(SerializeRequestInstitution(uprdto.UpdatedInstitution));

                    detail.Add(updated);

                    root.Add(detail);

                    new XDocument(root).WriteTo(xw);
                }

                return sw.ToString();
            }
        }

        /// <summary>
        /// Same duplicity layout for persons; OriginalPerson and UpdatedPerson must both be
        /// non-null.
        /// </summary>
        private static string SerializeDuplicityPersonUprData(UpdateRequestDto uprdto)
        {
            using (var sw = new StringWriter())
            {
                using (var xw = XmlWriter.Create(sw))
                {

                    var root = new XElement("update-request");
                    var detail = new XElement("detail");

                    var original = new XElement("original");
                    var origDuplicities = new XElement("duplicit-persons");
                    original.Add(origDuplicities);
                    var origDuplicity = new XElement("duplicit-person");
                    origDuplicities.Add(origDuplicity);
                    origDuplicity.Add(SerializeRequestPerson(uprdto.OriginalPerson));
                    origDuplicity = new XElement("duplicit-person");
                    origDuplicities.Add(origDuplicity);
                    origDuplicity.Add(SerializeRequestPerson(uprdto.UpdatedPerson));

                    detail.Add(original);

                    var updated = new XElement("updated");
                    var updDuplicities = new XElement("duplicit-persons");
                    updated.Add(updDuplicities);
                    var updDuplicity = new XElement("duplicit-person");
                    updDuplicities.Add(updDuplicity);
                    updDuplicity.Add(SerializeRequestPerson(uprdto.UpdatedPerson));

                    detail.Add(updated);

                    root.Add(detail);

                    new XDocument(root).WriteTo(xw);
                }

                return sw.ToString();
            }
        }

        /// <summary>
        /// Builds the sibling elements of one institution record in this order: institution, an
        /// optional institution-unit, address and contact-info when Address is set, then profiles.
        /// Only InstitutionUnits[0] is written, so any further units are dropped and the reader
        /// rebuilds a one-element list.
        /// </summary>
        private static List<XElement> SerializeRequestInstitution(InstitutionCompleteDto instdto)
        {
            List<XElement> lst = new List<XElement>();
            XElement el = SerializeInstitution(instdto);
            lst.Add(el);
            if (instdto.InstitutionUnits != null && instdto.InstitutionUnits.Any())
            {
                var doc = SerializeInstitutionUnit(instdto.InstitutionUnits[0]);
                lst.Add(doc);
            }
            // The address element carries the address id and district, and the address details go
            // into the separate contact-info element. The readers expect the two together, so both
            // are added whenever Address is set.
            if (instdto.Address != null)
            {
                var docAddress = new XElement("address");
                docAddress.Add(new XAttribute("id", instdto.Address.Id.ToString("B")));
                if (instdto.Address.GeoUnit != null)
                {
                    // SerializeDistrict returns null for a GeoUnit with an empty id, and
                    // XElement.Add ignores null content. The address element is then written
                    // without a district, and GeoUnit reads back as null.
                    var geoUnitXml = SerializeDistrict(instdto.Address.GeoUnit);
                    docAddress.Add(geoUnitXml);
                }
                lst.Add(docAddress);
                var doc = SerializeAddress(instdto.Address);
                if( doc != null)
                {
                    lst.Add(doc);
                }
            }
            SerializeProfiles(instdto.Profiles, ref lst);
            return lst;
        }

        /// <summary>
        /// Adds a profiles element whenever the list is non-null, even if no profile is kept, and
        /// nothing when it is null; either way the reader produces a list. Profiles with a null or
        /// empty Value are skipped and do not come back on read. For example, three profiles of
        /// which one has an empty Value give a profiles element with two profile children.
        /// </summary>
        private static void SerializeProfiles(IList<DFValueDto> listProfiles, ref List<XElement> lst)
        {
            if (listProfiles != null)
            {
                var docProfiles = new XElement("profiles");
                foreach (DFValueDto valueDto in listProfiles)
                {
                    if (!string.IsNullOrEmpty(valueDto.Value))
                    {
                        var docProfile = new XElement("profile");
                        // SetAttributeValue with a null Name adds no attribute, and LoadProfile
                        // then reads Name as null.
                        docProfile.SetAttributeValue("name", valueDto.Name);
                        docProfile.SetAttributeValue("id", valueDto.Id.ToString("B"));
                        // The value is stored as CDATA, so markup characters in it stay plain
                        // text.
                        docProfile.Add(new XElement("value", new XCData(valueDto.Value)));
                        docProfiles.Add(docProfile);
                    }
                }
                lst.Add(docProfiles);
            }
        }

        /// <summary>
        /// Builds the sibling elements of one person record: person, an optional workplace, address
        /// and contact-info when Address is set, then profiles. These are the children
        /// LoadRequestPerson looks for.
        /// </summary>
        private static List<XElement> SerializeRequestPerson(PersonCompleteDto persdto)
        {
            List<XElement> lst = new List<XElement>();
            XElement el = SerializePerson(persdto);
            lst.Add(el);
            if (persdto.Workplace != null)
            {
                XElement wel = SerializeWorkplace(persdto);
                lst.Add(wel);
            }
            // LoadRequestPerson does not read back this address id; it takes the id from
            // contact-info. Both come from the same Address.Id, so the value survives.
            if (persdto.Address != null)
            {
                var docAddress = new XElement("address");
                docAddress.Add(new XAttribute("id", persdto.Address.Id.ToString("B")));
                if (persdto.Address.GeoUnit != null)
                {
                    var geoUnitXml = SerializeDistrict(persdto.Address.GeoUnit);
                    docAddress.Add(geoUnitXml);
                }
                lst.Add(docAddress);
                var doc = SerializeAddress(persdto.Address);
                lst.Add(doc);
            }
            SerializeProfiles(persdto.Profiles, ref lst);
            return lst;
        }

        /// <summary>
        /// Writes the institution element read by LoadInstitutionFromXml. Text values go into
        /// CDATA, and Name must be non-null because XCData rejects null; the other string fields
        /// are written only when non-null. The element order here differs from the reader's
        /// lookups, which is harmless because the reader finds elements by name.
        /// </summary>
        private static XElement SerializeInstitution(InstitutionCompleteDto instdto)
        {
            var doc = new XElement("institution");
            doc.Add(new XAttribute("id", instdto.Id.ToString("B")));
            var element = new XElement("company-name");
            element.Add(new XCData(instdto.Name));
            doc.Add(element);
            if (instdto.CompType != null)
            {
                element = new XElement("company-type");
                element.Add(new XCData(instdto.CompType));
                doc.Add(element);
            }
            if (instdto.PrintName != null)
            {
                element = new XElement("print-name");
                element.Add(new XCData(instdto.PrintName));
                doc.Add(element);
            }
            if (instdto.SortName != null)
            {
                element = new XElement("sort-name");
                element.Add(new XCData(instdto.SortName));
                doc.Add(element);
            }
            // Unlike SerializeDramerexTypeDto, this writes key and name unconditionally, so
            // InstitutionType.Key and Name must be non-null whenever InstitutionType is set.
            if (instdto.InstitutionType != null)
            {
                var btdoc = new XElement("institution-type");
                btdoc.Add(new XAttribute("id", instdto.InstitutionType.Id.ToString("B")));
                btdoc.Add(new XAttribute("key", instdto.InstitutionType.Key));
                btdoc.Add(new XCData(instdto.InstitutionType.Name));
                doc.Add(btdoc);
            }
            if (instdto.ChainInstitution != null)
            {
                var chdoc = new XElement("chain-provider");
                chdoc.Add(new XAttribute("id", instdto.ChainInstitution.Id.ToString("B")));
                var cel = new XElement("provider-name");
                cel.Add(new XCData(instdto.ChainInstitution.Name));
                chdoc.Add(cel);
                // When the chain provider has an Address, its Line1 and City must both be
                // non-null, since each is wrapped in XCData.
                if (instdto.ChainInstitution.Address != null)
                {
                    cel = new XElement("add-line1");
                    cel.Add(new XCData(instdto.ChainInstitution.Address.Line1));
                    chdoc.Add(cel);
                    cel = new XElement("city");
                    cel.Add(new XCData(instdto.ChainInstitution.Address.City));
                    chdoc.Add(cel);
                }
                doc.Add(chdoc);
            }
            if (instdto.Ico != null)
            {
                element = new XElement("ICO");
                element.Add(new XCData(instdto.Ico));
                doc.Add(element);
            }
            if (instdto.IBAN != null)
            {
                element = new XElement("IBAN");
                element.Add(new XCData(instdto.IBAN));
                doc.Add(element);
            }
            if (instdto.Idno1 != null)
            {
                element = new XElement("IDNO1");
                element.Add(new XCData(instdto.Idno1));
                doc.Add(element);
            }
            if (instdto.Idno2 != null)
            {
                element = new XElement("IDNO2");
                element.Add(new XCData(instdto.Idno2));
                doc.Add(element);
            }
            if (instdto.Idno3 != null)
            {
                element = new XElement("IDNO3");
                element.Add(new XCData(instdto.Idno3));
                doc.Add(element);
            }
            if (instdto.Dic != null)
            {
                element = new XElement("DIC");
                element.Add(new XCData(instdto.Dic));
                doc.Add(element);
            }
            return doc;
        }


        /// <summary>
        /// Writes the person element read by LoadPersonFromXml. Optional text fields appear only
        /// when non-null and are stored as CDATA.
        /// </summary>
        private static XElement SerializePerson(PersonCompleteDto persdto)
        {
            var doc = new XElement("person");
            doc.Add(new XAttribute("id", persdto.Id.ToString("B")));
            if (persdto.FirstName != null)
            {
                var element = new XElement("first-name");
                element.Add(new XCData(persdto.FirstName));
                doc.Add(element);
            }
            if (persdto.LastName != null)
            {
                var element = new XElement("last-name");
                element.Add(new XCData(persdto.LastName));
                doc.Add(element);
            }
            // middle-name is always written, as empty CDATA when MiddleName is null. The element
            // therefore exists on every saved person and reads back as an empty string.
            var ele = new XElement("middle-name");
            if (persdto.MiddleName != null)
            {
                ele.Add(new XCData(persdto.MiddleName));
            }
            else
            {
                ele.Add(new XCData(""));
            }
            doc.Add(ele);
            if (persdto.PrintName != null)
            {
                var element = new XElement("print-name");
                element.Add(new XCData(persdto.PrintName));
                doc.Add(element);
            }
            if (persdto.SortName != null)
            {
                var element = new XElement("sort-name");
                element.Add(new XCData(persdto.SortName));
                doc.Add(element);
            }
            if (persdto.Title1 != null)
            {
                var element = new XElement("title-before");
                element.Add(new XCData(persdto.Title1));
                doc.Add(element);
            }
            if (persdto.Title2 != null)
            {
                var element = new XElement("title-after");
                element.Add(new XCData(persdto.Title2));
                doc.Add(element);
            }
            if (persdto.Gender != null)
            {
                var element = new XElement("gender");
                element.Add(new XCData(persdto.Gender));
                doc.Add(element);
            }
            // PersonType needs a non-null Key and Name, unlike SerializeDramerexTypeDto, which skips
            // null Key and Name.
            if (persdto.PersonType != null)
            {
                var btdoc = new XElement("person-type");
                btdoc.Add(new XAttribute("id", persdto.PersonType.Id.ToString("B")));
                btdoc.Add(new XAttribute("key", persdto.PersonType.Key));
                btdoc.Add(new XCData(persdto.PersonType.Name));
                doc.Add(btdoc);
            }
            return doc;
        }

        /// <summary>
        /// Writes the contact-info element with the address id and each non-null field as CDATA,
        /// using the element names LoadAddressFromXml reads.
        /// </summary>
        private static XElement SerializeAddress(AddressDto adrdto)
        {
            var doc = new XElement("contact-info");
            doc.Add(new XAttribute("id", adrdto.Id.ToString("B")));
            if (adrdto.Line1 != null)
            {
                var element = new XElement("add-line1");
                element.Add(new XCData(adrdto.Line1));
                doc.Add(element);
            }
            if (adrdto.Line2 != null)
            {
                var element = new XElement("add-line2");
                element.Add(new XCData(adrdto.Line2));
                doc.Add(element);
            }
            if (adrdto.Line3 != null)
            {
                var element = new XElement("add-line3");
                element.Add(new XCData(adrdto.Line3));
                doc.Add(element);
            }
            if (adrdto.Zip != null)
            {
                var element = new XElement("zip");
                element.Add(new XCData(adrdto.Zip));
                doc.Add(element);
            }
            if (adrdto.City != null)
            {
                var element = new XElement("city");
                element.Add(new XCData(adrdto.City));
                doc.Add(element);
            }
            if (adrdto.PhoneWork1 != null)
            {
                var element = new XElement("phone-work-1");
                element.Add(new XCData(adrdto.PhoneWork1));
                doc.Add(element);
            }
            if (adrdto.PhoneWork2 != null)
            {
                var element = new XElement("phone-work-2");
                element.Add(new XCData(adrdto.PhoneWork2));
                doc.Add(element);
            }
            if (adrdto.PhoneHome != null)
            {
                var element = new XElement("phone-home");
                element.Add(new XCData(adrdto.PhoneHome));
                doc.Add(element);
            }
            if (adrdto.PhoneCell != null)
            {
                var element = new XElement("phone-cell");
                element.Add(new XCData(adrdto.PhoneCell));
                doc.Add(element);
            }
            if (adrdto.FaxWork != null)
            {
                var element = new XElement("fax-work");
                element.Add(new XCData(adrdto.FaxWork));
                doc.Add(element);
            }
            if (adrdto.EmailWork != null)
            {
                var element = new XElement("email-work");
                element.Add(new XCData(adrdto.EmailWork));
                doc.Add(element);
            }
            return doc;
        }

        /// <summary>
        /// Returns null for an empty Id, so an unset district is silently dropped when added to its
        /// parent. Otherwise Name must be non-null for XCData.
        /// </summary>
        private static XElement SerializeDistrict(GeoUnitDto geounitdto)
        {
            if (geounitdto.Id != Guid.Empty)
            {
                var geoUnitXml = new XElement("district");
                geoUnitXml.Add(new XAttribute("id", geounitdto.Id.ToString("B")));
                geoUnitXml.Add(new XCData(geounitdto.Name));
                return geoUnitXml;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Writes the workplace element read by LoadWorkplaceFromXml from the person's Workplace,
        /// which must be non-null.
        /// </summary>
        private static XElement SerializeWorkplace(PersonCompleteDto persdto)
        {
            WorkplaceCompleteDto wrkdto = persdto.Workplace;
            var doc = new XElement("workplace");
            // The id falls back in order: the workplace's own Id, else the person's WorkplaceId,
            // else Guid.Empty. For example, a Workplace whose Id is Guid.Empty, on a person whose
            // WorkplaceId has a value, is written with that WorkplaceId.
            doc.Add(new XAttribute("id", (wrkdto.Id == Guid.Empty ? (persdto.WorkplaceId.HasValue ? persdto.WorkplaceId.Value : Guid.Empty) : wrkdto.Id).ToString("B")));
            if (wrkdto.Position != null)
            {
                var element = new XElement("position");
                SerializeDramerexTypeDto(wrkdto.Position, element);
                doc.Add(element);
            }
            // The institution's Name must be non-null for XCData. The unit is written only inside
            // this branch, matching the reader, which looks for institution-unit only when an
            // institution element exists.
            if (wrkdto.Institution != null)
            {
                var element = new XElement("institution");
                element.Add(new XAttribute("id", wrkdto.Institution.Id.ToString("B")));
                element.Add(new XCData(wrkdto.Institution.Name));
                doc.Add(element);

                if (wrkdto.InstitutionUnit != null)
                {
                    // find in list
                    var unit = wrkdto.Institution?.InstitutionUnits?.FirstOrDefault(x => x.Name == wrkdto.InstitutionUnit.Name);
                    // When no unit in the institution's list has the same name, a minimal unit
                    // with only the name and an empty id is written, and it reads back with
                    // Guid.Empty as its id. A match instead writes the listed unit with its id,
                    // type and address.
                    if (unit == null)
                    {
                        unit = new InstitutionDto { Id = Guid.Empty, Name = wrkdto.InstitutionUnit.Name };
                    }
                    var instel = SerializeInstitutionUnit(unit);
                    doc.Add(instel);
                }
            }
            if (wrkdto.Spec1 != null)
            {
                var element = new XElement("spec-1");
                SerializeDramerexTypeDto(wrkdto.Spec1, element);
                doc.Add(element);
            }
            if (wrkdto.Spec2 != null)
            {
                var element = new XElement("spec-2");
                SerializeDramerexTypeDto(wrkdto.Spec2, element);
                doc.Add(element);
            }
            if (wrkdto.Spec3 != null)
            {
                var element = new XElement("spec-3");
                SerializeDramerexTypeDto(wrkdto.Spec3, element);
                doc.Add(element);
            }
            if (wrkdto.Ico != null)
            {
                var element = new XElement("ICO");
                element.Add(new XCData(wrkdto.Ico));
                doc.Add(element);
            }
            if (wrkdto.Iban != null)
            {
                var element = new XElement("IBAN");
                element.Add(new XCData(wrkdto.Iban));
                doc.Add(element);
            }
            if (wrkdto.Dic != null)
            {
                var element = new XElement("DIC");
                element.Add(new XCData(wrkdto.Dic));
                doc.Add(element);
            }
            return doc;
        }

        /// <summary>
        /// Writes an institution-unit element read by LoadInstitutionUnitFromXml. unit-type is
        /// written only for a non-empty type id and instunit-name only for a non-null name. When
        /// Address is set, it produces the address and contact-info pair that the reader needs
        /// together.
        /// </summary>
        private static XElement SerializeInstitutionUnit(InstitutionDto instdto)
        {
            var doc = new XElement("institution-unit");
            doc.Add(new XAttribute("id", instdto.Id.ToString("B")));
            if (instdto.InstitutionTypeId != Guid.Empty)
            {
                var element = new XElement("unit-type");
                element.Add(new XAttribute("id", instdto.InstitutionTypeId.ToString("B")));
                doc.Add(element);
            }
            if (instdto.Name != null)
            {
                var element = new XElement("instunit-name");
                element.Add(new XCData(instdto.Name));
                doc.Add(element);
            }
            if (instdto.Address != null)
            {
                var docAddress = new XElement("address");
                docAddress.Add(new XAttribute("id", instdto.Address.Id.ToString("B")));
                if (instdto.Address.GeoUnit != null)
                {
                    var geoUnitXml = SerializeDistrict(instdto.Address.GeoUnit);
                    docAddress.Add(geoUnitXml);
                }
                doc.Add(docAddress);
                var adrdoc = SerializeAddress(instdto.Address);
                doc.Add(adrdoc);
            }
            return doc;
        }

        /// <summary>
        /// Fills an existing type element: the id attribute is always added, and key and name only
        /// when non-null. A type saved with a null Key reads back with a null Key, but a null Name
        /// reads back as an empty string because the element then has no text.
        /// </summary>
        private static void SerializeDramerexTypeDto(DramerexTypeDto beitypedto, XElement el)
        {
            el.Add(new XAttribute("id", beitypedto.Id.ToString("B")));
            if (beitypedto.Key != null)
            {
                el.Add(new XAttribute("key", beitypedto.Key));
            }
            if (beitypedto.Name != null)
            {
                el.Add(new XCData(beitypedto.Name));
            }
        }

    }
}
