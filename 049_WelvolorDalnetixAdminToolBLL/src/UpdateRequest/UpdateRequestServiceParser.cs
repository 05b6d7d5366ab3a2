/*
 * Turns a stored update request record, whose Data field holds an XML document, into a typed
 * request object picked by the record's action. Create switches on the action and hands the record
 * to one parser per request kind. Each parser first calls Load, which copies the record's header
 * fields and returns the update-request/detail element. The parser then reads that element's
 * "original" and "updated" children through shared helpers for institutions, addresses, districts,
 * persons, workplaces and dynamic profiles. Several parsers then reload entities through business
 * objects, static lists or a stored procedure, and those results replace or complete the values
 * read from the XML.
 */
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using welvolor.dalnetix.Core.Values.TransferOrders;
using Welvolor.Dalnetix.AdminTool.VO.UpdateRequestService;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Welvolor.Dalnetix.AdminTool.BLL.UpdateRequest
{
    using Institution = Welvolor.Dalnetix.AdminTool.VO.UpdateRequestService.Institution;
    using Address = Welvolor.Dalnetix.AdminTool.VO.UpdateRequestService.Address;

    public static partial class UpdateRequestServiceParser
    {
        /// <summary>
        /// Logger bound to this class as its context, written to when a value in a missing-sales
        /// request cannot be parsed.
        /// </summary>
        private static readonly ILogger Log = Serilog.Log.ForContext(typeof(UpdateRequestServiceParser));

        /// <summary>
        /// Extension that fills the header fields shared by every request kind and hands back the
        /// XML node each parser starts from. It must run before any XML is read, because the
        /// parsers' later switches test the Action that it sets here.
        /// </summary>
        private static XElement Load(this VO.UpdateRequestService.UpdateRequest request, UpdateRequestVO original)
        {
            request.Id = original.Id;
            // Reading original.Owner.Id throws when Owner is null, and any exception here leaves
            // an Applicant with default values instead of failing the whole parse.
            try
            {
                request.Applicant = new User { Id = original.Owner.Id };
            }
            catch
            {
                request.Applicant = new User();
            }
            request.Action = UpdateRequestServiceConverters.ConvertEnum<VO.UpdateRequest.UpdateRequestAction, UpdateRequestVO.UpdateRequestAction>(original.Action);
            request.Status = UpdateRequestServiceConverters.ConvertEnum<VO.UpdateRequest.UpdateRequestStatus, UpdateRequestVO.UpdateRequestStatus>(original.Status);
            request.ServerTime = original.ServerTime;
            request.CreateDate = original.DateCreated;
            request.Note = original.Note;
            // XDocument.Parse throws on null or malformed Data, so a broken payload stops the
            // parse before any detail is read.
            var doc = XDocument.Parse(original.Data);
            // A missing update-request root makes the second Element call run on null and throw.
            // The returned detail element is where every parser looks for its "original" and
            // "updated" children.
            return doc.Element("update-request").Element("detail");
        }

        /// <summary>
        /// Reads an institution element. The id attribute and the company-name child are required:
        /// new Guid on a null string throws, and so does Value on a missing element. Each
        /// identifier child that is absent becomes null. The chain provider is not taken from the
        /// XML text: only its id is read, and the institution is then loaded from the database.
        /// </summary>
        private static Institution LoadInstitution(XElement el)
        {
            var i = new Institution
            {
                Id = new Guid((string)el.Attribute("id")),
                Name = el.Element("company-name").Value,
                IBAN = el.Element("IBAN") != null ? el.Element("IBAN").Value : null,
                Ico = el.Element("ICO") != null ? el.Element("ICO").Value : null,
                Dic = el.Element("DIC") != null ? el.Element("DIC").Value : null,
                Idno1 = el.Element("IDNO1") != null ? el.Element("IDNO1").Value : null,
                Idno2 = el.Element("IDNO2") != null ? el.Element("IDNO2").Value : null,
                Idno3 = el.Element("IDNO3") != null ? el.Element("IDNO3").Value : null,
            };
            var type = el.Element("institution-type");
            if (type != null)
            {
                // The type keeps the id attribute and the element's text as its name, without a
                // lookup in a static list.
                i.Type = new DramerexType { Id = new Guid((string)type.Attribute("id")), Name = type.Value };
            }
            var provider = el.Element("chain-provider");
            if (provider != null)
            {
                var prov = new InstitutionBO(new Guid((string)provider.Attribute("id")));
                // If the provider cannot be loaded, ChainProviderId and ChainProviderPrint stay
                // unset. Otherwise the print text is the display name, a comma and a space, then
                // the address print name, so "Alpha" and "Main 1 Town" give "Alpha, Main 1 Town".
                if (prov.ensureLoaded())
                {
                    i.ChainProviderId = prov.Values.Id;
                    i.ChainProviderPrint = prov.Values.DisplayName + ", " + prov.Values.Address.PrintName;
                }
            }
            return i;
        }

        /// <summary>
        /// Builds a person together with one workplace from a single request node. The person and
        /// workplace children are required because LoadPerson and LoadWorkplace read attributes
        /// without a null check. The address child must also exist, since its district is read
        /// through a chained Element call.
        /// </summary>
        private static Person LoadRequestPerson(XElement el)
        {
            var person = LoadPerson(el.Element("person"));
            var wpEl = el.Element("workplace");
            person.Workplace = LoadWorkplace(wpEl);
            // The workplace address comes from contact-info, which sits next to the workplace
            // element rather than inside it. The district then overwrites whatever District
            // LoadAddress left on that address.
            person.Workplace.Address = LoadAddress(el.Element("contact-info"));
            person.Workplace.Address.District = LoadDistrict(el.Element("address").Element("district"));
            // The null-conditional operator lets a missing unit element through, and
            // LoadInstitutionUnit turns it into a null unit.
            person.Workplace.InstitutionUnit = LoadInstitutionUnit(wpEl?.Element("institution-unit"));
            return person;
        }

        /// <summary>
        /// A missing element gives a blank Address that has not been marked Active. A present
        /// element needs an id attribute and sets Active to true. Each optional child that is
        /// absent leaves its property at its default, so partial contact data is accepted.
        /// </summary>
        private static Address LoadAddress(XElement el)
        {
            if (el == null)
            {
                return new Address();
            }
            var a = new Address { Active = true };
            a.Id = new Guid((string)el.Attribute("id"));
            var node = el.Element("add-line1");
            if (node != null)
            {
                a.Line = node.Value;
            }
            node = el.Element("zip");
            if (node != null)
            {
                a.ZipCode = node.Value;
            }
            node = el.Element("city");
            if (node != null)
            {
                a.City = node.Value;
            }
            node = el.Element("phone-work-1");
            if (node != null)
            {
                a.PhoneWork1 = node.Value;
            }
            node = el.Element("phone-work-2");
            if (node != null)
            {
                a.PhoneWork2 = node.Value;
            }
            node = el.Element("phone-home");
            if (node != null)
            {
                a.PhoneHome = node.Value;
            }
            node = el.Element("phone-cell");
            if (node != null)
            {
                a.PhoneCell = node.Value;
            }
            node = el.Element("fax-work");
            if (node != null)
            {
                a.Fax = node.Value;
            }
            node = el.Element("email-work");
            if (node != null)
            {
                a.EmailWork = node.Value;
            }

            node = el.Element("street-id");
            if (node != null)
            {
                // The explicit XElement-to-Guid conversion parses the element text, so text that
                // is not a GUID throws here.
                a.Street = new Street((Guid)node);
            }

            return a;
        }

        /// <summary>
        /// Resolves the district through the GeoUnitSL lookup by id, so only the id attribute of
        /// the XML is used and its text is ignored. A missing element gives a blank District rather
        /// than null.
        /// </summary>
        private static District LoadDistrict(XElement el)
        {
            if (el == null)
            {
                return new District();
            }
            var id = new Guid((string)el.Attribute("id"));
            return UpdateRequestServiceConverters.ToDistrict(GeoUnitSL.Instance.getDistrictById(id));
        }

        /// <summary>
        /// The element and its id attribute are required. The string casts turn each missing name
        /// or title child into null instead of throwing.
        /// </summary>
        private static Person LoadPerson(XElement el)
        {
            var person = new Person
            {
                Id = new Guid((string)el.Attribute("id")),
                FirstName = (string)el.Element("first-name"),
                MiddleName = (string)el.Element("middle-name"),
                LastName = (string)el.Element("last-name"),
                TitleAfter = (string)el.Element("title-after"),
                TitleBefore = (string)el.Element("title-before"),
                Gender = VO.UpdateRequestService.UpdateRequest.MapGender((string)el.Element("gender"))
            };
            var type = el.Element("person-type");
            // A missing person-type element gives an empty DramerexType through LoadDramerexType,
            // not null.
            person.Type = LoadDramerexType(type, PersonTypeSL.Instance.GetItemById, UpdateRequestServiceConverters.ToDramerexType);

            string birthDate = (string)el.Element("birthdate");
            // The "d" pattern with the invariant culture accepts only the MM/dd/yyyy form, for
            // example "03/15/1980". Text in any other layout, or blank text, leaves BirthDate at
            // its default without an error.
            if (!string.IsNullOrWhiteSpace(birthDate) &&
                DateTime.TryParseExact(birthDate, "d", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
            {
                person.BirthDate = date;
            }

            return person;
        }

        /// <summary>
        /// The element and its id attribute are required. Position, institution type and
        /// specializations are resolved through static lists by id, while the institution's name is
        /// taken from the XML text.
        /// </summary>
        private static Workplace LoadWorkplace(XElement el)
        {
            var workplace = new Workplace
            {
                Id = new Guid((string)el.Attribute("id")),
                Position = LoadDramerexType(el.Element("position"), PositionSL.Instance.getItemById, UpdateRequestServiceConverters.ToDramerexType),
            };
            // A position whose id is Guid.Empty is treated as no position, so callers see null
            // rather than a placeholder.
            if (workplace.Position != null &&
                workplace.Position.Id == Guid.Empty)
            {
                workplace.Position = null;
            }

            var instEl = el.Element("institution");
            if (instEl == null)
            {
                // Without an institution child, a placeholder with Guid.Empty and an empty name
                // stands in, so later code that reads Institution.Name does not meet a null
                // institution.
                workplace.Institution = new Institution { Id = Guid.Empty, Name = string.Empty, Type = null };
            }
            else
            {
                workplace.Institution = new Institution
                {
                    Id = instEl.Attribute("id") == null ? Guid.Empty : new Guid((string)instEl.Attribute("id")),
                    Name = instEl.Value,
                    Type = (el.Element("institution-detail") == null || el.Element("institution-detail").Element("institution") == null ? null : LoadDramerexType(el.Element("institution-detail").Element("institution").Element("institution-type"), InstitutionTypeSL.Instance.GetItemById, UpdateRequestServiceConverters.ToDramerexType))
                };
            }

            // One variable is reused for all three specialization elements. A missing element
            // leaves that specialization unset instead of assigning an empty DramerexType.
            var spec1 = el.Element("spec-1");
            if (spec1 != null)
            {
                workplace.Specialization1 = LoadDramerexType(spec1, SpecializationSL.Instance.getItemById, UpdateRequestServiceConverters.ToDramerexType);
            }

            spec1 = el.Element("spec-2");
            if (spec1 != null)
            {
                workplace.Specialization2 = LoadDramerexType(spec1, SpecializationSL.Instance.getItemById, UpdateRequestServiceConverters.ToDramerexType);
            }

            spec1 = el.Element("spec-3");
            if (spec1 != null)
            {
                workplace.Specialization3 = LoadDramerexType(spec1, SpecializationSL.Instance.getItemById, UpdateRequestServiceConverters.ToDramerexType);
            }

            return workplace;
        }

        /// <summary>
        /// A missing element yields an empty DramerexType, not null. A present element must have a
        /// parsable id attribute.
        /// </summary>
        private static DramerexType LoadDramerexType<T>(XElement el, Func<Guid, T> lookup, Func<T, DramerexType> converter)
        {
            if (el == null)
            {
                return new DramerexType();
            }
            var id = new Guid((string)el.Attribute("id"));
            // The lookup result goes to the converter unchanged, so what the converter does with
            // the lookup's answer decides the outcome for an unknown id.
            return converter(lookup(id));
        }

        /// <summary>
        /// Unlike LoadAddress and LoadDistrict, a missing element gives null here. The address
        /// child is optional. Inside it, the district is read from a child named "District" with a
        /// capital D, and XML names are case-sensitive.
        /// </summary>
        private static InstitutionUnit LoadInstitutionUnit(XElement el)
        {
            if (el == null)
            {
                return null;
            }
            var iu = new InstitutionUnit { Id = new Guid((string)el.Attribute("id")) };
            var node = el.Element("instunit-name");
            if (node != null)
            {
                iu.Name = node.Value;
            }
            iu.Address = LoadAddress(el.Element("contact-info"));
            node = el.Element("address");
            if (node != null)
            {
                iu.Address.District = LoadDistrict(node.Element("District"));
            }
            return iu;
        }

        /// <summary>
        /// The request's Action decides the parser. Actions not listed, including any added later,
        /// fall to the default branch and keep only their header fields.
        /// </summary>
        public static VO.UpdateRequestService.UpdateRequest Create(UpdateRequestVO request)
        {
            switch (request.Action)
            {
                case UpdateRequestVO.UpdateRequestAction.NewInstitution:
                case UpdateRequestVO.UpdateRequestAction.ADD_DUPLICIT_INSTITUTION:
                case UpdateRequestVO.UpdateRequestAction.UPDATE_DUPLICIT_INSTITUTION:
                case UpdateRequestVO.UpdateRequestAction.MERGE_DUPLICIT_INSTITUTION:
                    return ParseInstitutionRequest(request);

                case UpdateRequestVO.UpdateRequestAction.NewPerson:
                case UpdateRequestVO.UpdateRequestAction.UPDATE_INSTITUTION_TO_INDIVIDUAL:
                case UpdateRequestVO.UpdateRequestAction.UPDATE_INSTITUTION_TO_INSTITUTION:
                case UpdateRequestVO.UpdateRequestAction.UPDATE_INSTITUTION_TO_MIXED:
                case UpdateRequestVO.UpdateRequestAction.UPDATE_INSTITUTION_TO_DOCTORAL:
                case UpdateRequestVO.UpdateRequestAction.DEACTIVATE_INSTITUTION:
                case UpdateRequestVO.UpdateRequestAction.ADD_DUPLICIT_PERSON:
                case UpdateRequestVO.UpdateRequestAction.UPDATE_DUPLICIT_PERSON:
                case UpdateRequestVO.UpdateRequestAction.MERGE_DUPLICIT_PERSON:
                case UpdateRequestVO.UpdateRequestAction.DEACTIVATE_PERSON:
                    return ParsePersonRequest(request);

                case UpdateRequestVO.UpdateRequestAction.ReportMissingSales:
                    return ParseMissingSalesRequest(request);
                case UpdateRequestVO.UpdateRequestAction.NewInstitutionUnit:
                case UpdateRequestVO.UpdateRequestAction.ModifyInstitutionUnit:
                    return ParseInstitutionUnitRequest(request);

                default:
                    return ParseUnknownRequest(request);
            }
        }

        /// <summary>
        /// Only Load runs here, so the detail XML is parsed but none of its content is read.
        /// </summary>
        private static UnknownUpdateRequest ParseUnknownRequest(UpdateRequestVO requestVO)
        {
            var request = new UnknownUpdateRequest();
            Load(request, requestVO);
            return request;
        }

        /// <summary>
        /// Reads both sides of an institution request and then adjusts them per action. After that,
        /// each original is refreshed from the database where possible, and missing Idno1 values
        /// are filled through a stored procedure. The "original" and "updated" elements are both
        /// required, because their children are read without null checks.
        /// </summary>
        private static InstitutionUpdateRequest ParseInstitutionRequest(UpdateRequestVO requestVO)
        {
            var req = new InstitutionUpdateRequest();
            req.OriginalInstitutions = new List<Institution>();
            var doc = Load(req, requestVO);

            var origEl = doc.Element("original");
            // An original side holds either one institution (the original element itself carries
            // institution, contact-info and address) or a list of duplicit-institution nodes, each
            // shaped the same way.
            if (origEl.Element("institution") != null)
            {
                req.OriginalInstitutions.Add(LoadRequestInstitution(origEl));
            }
            else
            {
                var dupes = origEl.Element("duplicit-institutions");
                if (dupes != null)
                {
                    foreach (var el in dupes.Elements("duplicit-institution"))
                    {
                        req.OriginalInstitutions.Add(LoadRequestInstitution(el));
                    }
                }
            }

            var updEl = doc.Element("updated");
            var add = updEl.Element("additional");
            if (add != null)
            {
                var strReqDate = add.Element("request-date")?.Value;
                // The request date is parsed with the current culture. Text that cannot be parsed,
                // or a value equal to DateTime's default, leaves RequestDate unset.
                if (DateTime.TryParse(strReqDate, out DateTime reqDate))
                {
                    if (reqDate != default(DateTime))
                    {
                        req.RequestDate = reqDate;
                    }
                }
                req.RequestReason = add.Element("request-reason")?.Value;
            }
            if (updEl.Element("institution") != null)
            {
                req.UpdatedInstitution = LoadRequestInstitution(updEl);
            }
            else
            {
                var dupes = updEl.Element("duplicit-institutions");
                if (dupes != null)
                {
                    // Only the first duplicit-institution of the updated side is used as the
                    // updated institution.
                    req.UpdatedInstitution = LoadRequestInstitution(dupes.Element("duplicit-institution"));
                }
            }

            var upDynProfs = updEl.Element("profiles");
            if (upDynProfs != null)
            {
                LoadProfiles(upDynProfs, req.UpdatedInstitution);
                var origDynProfs = origEl.Element("profiles");
                if (origDynProfs != null)
                {
                    // Original profiles are only filled in when the updated side has profiles too.
                    // They are skipped if no original institution was parsed.
                    var firstOrig = req.OriginalInstitutions.FirstOrDefault();
                    if (firstOrig != null && firstOrig.DynProfiles == null)
                    {
                        LoadProfiles(origDynProfs, firstOrig);
                    }
                }
            }

            switch (req.Action)
            {
                case VO.UpdateRequest.UpdateRequestAction.ADD_DUPLICIT_INSTITUTION:
                    {
                        // For this action the institution parsed from the updated side is replaced
                        // by the request's CurrentInstitution.
                        req.UpdatedInstitution = req.CurrentInstitution;
                        break;
                    }
                case VO.UpdateRequest.UpdateRequestAction.NewInstitution:
                    {
                        // A new institution gets fresh ids for itself and its address, and its
                        // original list is emptied, so the refresh loop below has nothing to
                        // reload.
                        req.CurrentInstitution = Institution.NewInstitution();
                        req.OriginalInstitutions = new List<Institution>();
                        req.UpdatedInstitution.Id = Guid.NewGuid();
                        req.UpdatedInstitution.Address.Id = Guid.NewGuid();
                        break;
                    }
                case VO.UpdateRequest.UpdateRequestAction.MERGE_DUPLICIT_INSTITUTION:
                    {
                        // The institution that survives a merge is taken out of the originals by
                        // id, so only the institutions merged into it stay in that list.
                        var updated = req.OriginalInstitutions.FirstOrDefault(i => i.Id == req.UpdatedInstitution.Id);
                        if (updated != null)
                        {
                            req.OriginalInstitutions.Remove(updated);
                        }
                        break;
                    }
            }

            // Check if original insitutions are not updated yet and current values are used instead.
            var lstInsts = new List<Institution>();
            // An original that loads from the database is replaced by its current stored values.
            // If it carried profiles, their stored values are looked up as well. An original that
            // cannot be loaded keeps its XML values, except in a merge, where it is dropped.
            foreach (var orig in req.OriginalInstitutions)
            {
                var i = new InstitutionBO(orig.Id);
                if (i.ensureLoaded())
                {
                    var origInst = UpdateRequestServiceConverters.ToInstitution(i.Values);
                    if (orig.DynProfiles != null)
                    {
                        origInst.DynProfiles = FindExistingProfiles(orig.DynProfiles);
                    }
                    lstInsts.Add(origInst);
                }
                else
                {
                    if (req.Action != VO.UpdateRequest.UpdateRequestAction.MERGE_DUPLICIT_INSTITUTION)
                    {
                        lstInsts.Add(orig);
                    }
                }
            }
            req.OriginalInstitutions = lstInsts;

            var upInst = new InstitutionBO(req.UpdatedInstitution.Id);
            // If the updated institution exists in the database, only its VDL value is copied from
            // there. Otherwise, in a merge, the first remaining original takes its place and
            // leaves the list. An empty list makes UpdatedInstitution null, and the Remove call
            // then finds nothing to remove.
            if (upInst.ensureLoaded())
            {
                req.UpdatedInstitution.VDL = upInst.Values.VDL;
            }
            else if (req.Action == VO.UpdateRequest.UpdateRequestAction.MERGE_DUPLICIT_INSTITUTION)
            {
                req.UpdatedInstitution = req.OriginalInstitutions.FirstOrDefault();
                req.OriginalInstitutions.Remove(req.UpdatedInstitution);
            }

            if (req.UpdatedInstitution != null)
            {
                // Description joins name, street line and city, so "Alpha", "Main 1" and "Town"
                // give "Alpha, Main 1 Town".
                req.Description = $"{req.UpdatedInstitution.Name}, {req.UpdatedInstitution.Address.Line} {req.UpdatedInstitution.Address.City}";
            }

            #region OZ26-3190
            // Each institution that is still without Idno1 (updated, current and every original)
            // gets one lookup by its id in the database.
            if (req.UpdatedInstitution != null && string.IsNullOrEmpty(req.UpdatedInstitution.Idno1))
            {
                req.UpdatedInstitution.Idno1 = TryToGetMissingIdNo1(req.UpdatedInstitution);
            }

            if (req.CurrentInstitution != null && string.IsNullOrEmpty(req.CurrentInstitution.Idno1))
            {
                req.CurrentInstitution.Idno1 = TryToGetMissingIdNo1(req.CurrentInstitution);
            }

            foreach (var i in req.OriginalInstitutions)
            {
                if (i != null && string.IsNullOrEmpty(i.Idno1))
                {
                    i.Idno1 = TryToGetMissingIdNo1(i);
                }
            }
            #endregion OZ26-3190

            return req;
        }

        /// <summary>
        /// Returns the stored IDNO1_0012 value for the institution's id. It returns null when the
        /// institution is null, Idno1 is already set, no row comes back, or the column is absent or
        /// holds DBNull.
        /// </summary>
        private static string TryToGetMissingIdNo1(Institution inst)
        {
            if (inst != null && string.IsNullOrEmpty(inst.Idno1))
            {
                // Calls the stored procedure with the institution id as its only parameter and a
                // 300-second command timeout.
                var ds = SqlHelper.ExecuteDataset("proc_T0012_INSTITUTION_find_with_details", [
                    SqlHelper.createSqlParameter("@ID_0012", SqlDbType.UniqueIdentifier, inst.Id)
                ], CommandType.StoredProcedure, 300);

                // Only the first row of the first result table is checked, and the column scan
                // stops at the first IDNO1_0012 column that holds a value.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    var dr = ds.Tables[0].Rows[0];

                    foreach (DataColumn col in dr.Table.Columns)
                    {
                        if (dr[col] != DBNull.Value)
                        {
                            if (col.ColumnName == "IDNO1_0012")
                            {
                                return dr[col].ToString();
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Reads one side of an institution unit request. A missing side gives an empty unit. A
        /// present side needs institution, contact-info and address/district children for the
        /// owning institution. Without an institution-unit child, the unit has only its institution
        /// filled.
        /// </summary>
        private static InstitutionUnit LoadRequestInstitutionUnit(XElement el)
        {
            var iu = new InstitutionUnit();
            if (el == null)
            {
                return iu;
            }
            iu.Institution = LoadInstitution(el.Element("institution"));
            iu.Institution.Address = LoadAddress(el.Element("contact-info"));
            iu.Institution.Address.District = LoadDistrict(el.Element("address").Element("district"));

            el = el.Element("institution-unit");
            if (el == null)
            {
                return iu;
            }
            iu.Address = LoadAddress(el.Element("contact-info"));
            // Inside the institution-unit child, the address child is required as well, because
            // its district is read through a chained Element call.
            iu.Address.District = LoadDistrict(el.Element("address").Element("district"));
            var node = el.Element("instunit-name");
            if (node != null)
            {
                iu.Name = node.Value;
            }
            // The unit id is read from the "id" attribute. When it is absent, the
            // id stays empty, which skips the database reload below.
            var att = el.Attribute("id");
            if (att != null)
            {
                iu.Id = new Guid(att.Value);
            }

            return iu;
        }

        /// <summary>
        /// Builds a unit request from both sides of the XML. A new unit gets a blank original and
        /// fresh ids for the updated unit and its address. Otherwise, an original with a known id
        /// is replaced by the unit loaded from the database.
        /// </summary>
        private static InstitutionUnitRequest ParseInstitutionUnitRequest(UpdateRequestVO requestVO)
        {
            var request = new InstitutionUnitRequest();
            var doc = Load(request, requestVO);

            request.OriginalUnit = LoadRequestInstitutionUnit(doc.Element("original"));
            request.UpdatedUnit = LoadRequestInstitutionUnit(doc.Element("updated"));

            if (request.Action == VO.UpdateRequest.UpdateRequestAction.NewInstitutionUnit)
            {
                request.OriginalUnit = new InstitutionUnit();
                request.UpdatedUnit.Id = Guid.NewGuid();
                request.UpdatedUnit.Address.Id = Guid.NewGuid();
            }

            // Guid.Empty means no id was given, as with a new unit or a missing id attribute, so
            // no database lookup is made.
            if (request.OriginalUnit.Id != Guid.Empty)
            {
                var unit = new InstitutionUnitBO(request.OriginalUnit.Id);
                // When the unit loads, its converted database values replace everything parsed for
                // the original side. When it does not load, the XML values stay.
                if (unit.ensureLoaded(true))
                {
                    var instBO = new InstitutionBO(unit.Values.Institution.Id);
                    instBO.ensureLoaded();
                    request.OriginalUnit = UpdateRequestServiceConverters.ToInstitutionUnit(unit.Values);
                }
            }
            if (request.UpdatedUnit != null)
            {
                // Description reads as "unit - institution (city)", so "Ward B", "Alpha" and
                // "Town" give "Ward B - Alpha (Town)".
                request.Description = $"{request.UpdatedUnit.Name} - {request.UpdatedUnit.Institution.Name} ({request.UpdatedUnit.Address.City})";
            }
            return request;
        }

        /// <summary>
        /// Reads a missing-sales report. The institution is identified by the id in the XML but
        /// filled from the database. The sale details come from the missingsaleinfo child, which is
        /// required. At the end it lists the distributor codes stored for that institution.
        /// </summary>
        private static MissingSalesUpdateRequest ParseMissingSalesRequest(UpdateRequestVO requestVO)
        {
            var request = new MissingSalesUpdateRequest();
            var doc = Load(request, requestVO);
            var updatedEl = doc.Element("updated");

            var instId = new Guid((string)updatedEl.Element("institution").Attribute("id"));
            var insti = new InstitutionBO(instId);
            insti.ensureLoaded();
            request.Institution = UpdateRequestServiceConverters.ToInstitution(insti.Values);

            updatedEl = updatedEl.Element("missingsaleinfo");

            if (updatedEl.Element("sales-date") != null)
            {
                try
                {
                    // The explicit XElement cast follows XML schema date formats. When it fails,
                    // Convert.ToDateTime retries with the current culture. If both fail, the error
                    // is logged and DateOfSale stays unset, so one bad date does not stop the
                    // request.
                    request.DateOfSale = (DateTime)updatedEl.Element("sales-date");
                }
                catch // Try convert the value - the format may be wrong, but can be fixed by casting it 
                {
                    try
                    {
                        request.DateOfSale = Convert.ToDateTime(updatedEl.Element("sales-date").Value);
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "Cannot parse DateOfSale from UpdateRequest");
                    }
                }
            }

            if (updatedEl.Element("missing-amount") != null)
            {
                try
                {
                    // The cast accepts only the invariant form such as "12.5". A value like "12,5"
                    // fails there and goes to Convert.ToDecimal, which uses the current culture
                    // and gives 12.5 under a culture whose decimal separator is a comma. If that
                    // fails too, the error is only logged.
                    request.MissingVolume = (decimal)updatedEl.Element("missing-amount");
                }
                catch // Try convert the value - the format may be wrong, but can be fixed by casting it 
                {
                    try
                    {
                        request.MissingVolume = Convert.ToDecimal(updatedEl.Element("missing-amount").Value);
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "Cannot parse MissingAmount from UpdateRequest");
                    }
                }
            }

            var distEl = updatedEl.Element("distributor");

            if (distEl != null)
            {
                request.DistributorName = (string)distEl.Attribute("name");
            }

            var products = updatedEl.Element("products");
            if (products != null)
            {
                // Each product contributes its product-name attribute. A product without that
                // attribute adds a null entry rather than being skipped.
                request.Products = products.Elements("product").Select(e => (string)e.Attribute("product-name")).ToList();
            }

            request.Description = request.Institution.Name + " - " + request.DistributorName;

            // Codes are grouped by distributor name, groups are sorted by name, and each group's
            // codes are sorted and deduplicated. For example, distributor "D1" with codes "B",
            // "A", "A" becomes the line "D1 A, B".
            var strList = welvolor.dalnetix.Core.Objects.TransferOrder.DistributorInstitutionCodeBO.List(null, insti.Values, null, true, true)
                        .GroupBy(dic => dic.Distributor.Name)
                        .OrderBy(g => g.Key)
                        .Select(g => g.Key + " " + string.Join(", ", g.Select(dic => dic.CustomerCode).OrderBy(c => c).Distinct()))
                        .ToList();

            // Each distributor line is joined with the platform newline to form one text block.
            request.ValidApprovedDistributorCodes = string.Join(Environment.NewLine, strList);

            return request;
        }

        /// <summary>
        /// The given element must hold institution, contact-info and address children, and the
        /// address child must exist, because its district is read through a chained Element call.
        /// </summary>
        private static Institution LoadRequestInstitution(XElement el)
        {
            var i = LoadInstitution(el.Element("institution"));
            i.Address = LoadAddress(el.Element("contact-info"));
            i.Address.District = LoadDistrict(el.Element("address").Element("district"));
            return i;
        }

        /// <summary>
        /// Returns the dynamic field items that the update request module setting lists for persons
        /// (true) or institutions (false). Empty profile ids are skipped. If none are configured,
        /// it returns early without calling ListAll. The result follows ListAll's order, not the
        /// order in the setting.
        /// </summary>
        private static List<DynFldItemVO> PrepareProfiles(bool isPersonal)
        {
            var modSetting = ModuleSettingBO.Load<UpdateRequestModuleSetting>();
            var profiles = modSetting.ProfilesOnUR.Where(p => p.IsPersonal == isPersonal && p.ProfileID != Guid.Empty).Select(p => p.ProfileID).ToList();
            if (profiles.Count == 0){ return new List<DynFldItemVO>(); }
            // The list contains only items that ListAll returns, so a configured id with no
            // matching item is dropped here.
            return DynFldItemBO.ListAll().Where(x => profiles.Contains(x.Id)).ToList();
        }

        /// <summary>
        /// First adds one blank value per configured personal profile, with the person as owner. It
        /// then copies the values found in the XML onto those entries, so every configured profile
        /// is present even when the XML leaves it out. Entries already in the list are kept, and
        /// the new ones are added after them.
        /// </summary>
        private static void LoadProfiles(XElement profiles, Person pers)
        {
            var dynProfs = PrepareProfiles(true);
            pers.DynProfiles ??= new List<DynFldItemVO.ItemValue>();

            foreach (var dynProf in dynProfs)
            {
                var itemVal = new DynFldItemVO.ItemValue();
                PersonVO owner = new PersonVO() { Id = pers.Id };
                // The owner is set on the item object returned by PrepareProfiles itself, and the
                // same object also becomes the entry's DynFldItem.
                dynProf.OwnerVO = owner;
                itemVal.DynFldItem = dynProf;
                itemVal.Owner = owner;
                itemVal.Value = "";
                pers.DynProfiles.Add(itemVal);
            }

            foreach (var el in profiles.Elements())
            {
                // Each profile element needs an id and a <value>. An id that is not configured
                // is skipped.
                var profId = Guid.Parse(el.Attribute("id").Value);
                var profValue = el.Element("value").Value;
                var dynProfVal = pers.DynProfiles.FirstOrDefault(x => x.DynFldItem.Id == profId);
                if (dynProfVal != null)
                {
                    dynProfVal.Value = profValue;
                }
            }
        }

        /// <summary>
        /// Does the same for institutions, using the non-personal profiles and an InstitutionVO
        /// owner that carries the institution id.
        /// </summary>
        private static void LoadProfiles(XElement profiles, Institution pers)
        {
            var dynProfs = PrepareProfiles(false);
            pers.DynProfiles ??= new List<DynFldItemVO.ItemValue>();

            foreach (var dynProf in dynProfs)
            {
                var itemVal = new DynFldItemVO.ItemValue();
                InstitutionVO owner = new InstitutionVO() { Id = pers.Id };
                dynProf.OwnerVO = owner;
                itemVal.DynFldItem = dynProf;
                itemVal.Owner = owner;
                itemVal.Value = "";
                pers.DynProfiles.Add(itemVal);
            }

            foreach (var el in profiles.Elements())
            {
                // Each child must have a GUID id attribute and a value child, or Guid.Parse or
                // Value throws. The first entry with a matching item id receives the value. An id
                // that is not configured changes nothing, and a repeated id leaves the last value.
                var profId = Guid.Parse(el.Attribute("id").Value);
                var profValue = el.Element("value").Value;
                var dynProfVal = pers.DynProfiles.FirstOrDefault(x => x.DynFldItem.Id == profId);
                if (dynProfVal != null)
                {
                    dynProfVal.Value = profValue;
                }
            }
        }

        /// <summary>
        /// Builds a new list of the same length and order. Each entry keeps the input's owner and
        /// field item, and its value is looked up in the stored data by item id, item name and
        /// owner id. A value that is not found becomes an empty string, so the stored state decides
        /// the value rather than the XML text.
        /// </summary>
        private static List<DynFldItemVO.ItemValue> FindExistingProfiles(List<DynFldItemVO.ItemValue> profiles)
        {
            var lst = new List<DynFldItemVO.ItemValue>();
            foreach (var pfs in profiles)
            {
                var val = DynFldItemDO.Instance.FindValue(pfs.ItemId, pfs.ItemName, pfs.OwnerId);
                if (val == null)
                {
                    val = "";
                }
                lst.Add(new DynFldItemVO.ItemValue(pfs.Owner, pfs.DynFldItem, val));
            }
            return lst;
        }
    }
}
