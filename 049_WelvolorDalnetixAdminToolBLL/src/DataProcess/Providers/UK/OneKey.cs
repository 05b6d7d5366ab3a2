/*
 * Turns each spreadsheet row into the records needed to match it: missing lookup entries
 * (districts, positions, specializations, type entries), then addresses, an institution or a
 * parent institution with a unit, a person, profile values and a workplace. Only records that are
 * new or differ from the cached copy are yielded, with null for each lookup or value that needs
 * nothing. ValidateStructure must run first, because it fills the caches, keyed by external id,
 * that Read consults and Convert updates. Read is a lazy iterator and Convert registers first-seen
 * records in those same caches, so Read's later lookups of ids first met in the file succeed only
 * once the earlier record has been converted.
 */
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dalnetix.Core;
using welvolor.dalnetix.Core.Values;
using Dalnetix;
using WorkingStatusTypeVO = welvolor.dalnetix.Core.Values.WorkingStatusTypeVO;
using Welvolor.SalesDataProcessor.Providers.Utils;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.UK
{
    /// <summary>
    /// State built by ValidateStructure is changed by both Read and Convert, so an instance carries
    /// one run's view of stored and newly produced records.
    /// </summary>
    public class OneKey : BaseFileInputProvider
    {
        // Profile Item IDs
        private static readonly Dictionary<string, DynFldItemVO> Profiles = new Dictionary<string, DynFldItemVO>
            {
                {
                    "Do not Visit", new DynFldItemVO
                                        {
                                            Id = new Guid("83B9677D-06FF-4340-A47A-6E11D3AD817C"),
                                            Key = "Do not visit"
                                        }
                },
                {
                    "Place of Qualification", new DynFldItemVO
                                                  {
                                                      Id = new Guid("D0952B09-504C-46BA-8C5C-8E6193478908"),
                                                      Key = "Place of Qualification"
                                                  }
                },
                {
                    "Initials", new DynFldItemVO
                                    {
                                        Id = new Guid("92F837BB-4322-443A-9A32-93EEF4C88D99"),
                                        Key = "Initials"
                                    }
                },
                {
                    "Nick Name", new DynFldItemVO
                                     {
                                         Id = new Guid("F0A46D56-97B8-41E6-A2CD-CE458D0F2469"),
                                         Key = "Nick Name"
                                     }
                },
                {
                    "Year of Qualification", new DynFldItemVO
                                                 {
                                                     Id = new Guid("F78F423B-DA9A-4BD5-B3D8-EFA4F79F794E"),
                                                     Key = "Year of Qualification"
                                                 }
                },
                {
                    "Data Protection Status", new DynFldItemVO
                                                  {
                                                      Id = new Guid("C379E40E-155B-442B-BDB2-F74BC061B93C"),
                                                      Key = "Data Protection Status"
                                                  }
                }
            };

        /// <summary>
        /// Rank given to a workplace flagged primary in the source. Ranks at or above it form the
        /// primary band and ranks below it (0 for unflagged rows) form the rest; a new workplace
        /// gets one above the current maximum of its band.
        /// </summary>
        private const int PrimaryDefault = 1000;
        /// <summary>
        /// Ids of workplaces that already hold the top primary rank for their person.
        /// ValidateStructure seeds it and Read extends it, so an existing workplace is moved up
        /// into the primary band at most once per run.
        /// </summary>
        private HashSet<Guid> PrimaryWorkplaces = new HashSet<Guid>();
        /// <summary>
        /// Per person, the highest stored rank below PrimaryDefault at load time, or 0;
        /// PrimaryForNewWorkplace starts from this value.
        /// </summary>
        private Dictionary<Guid, int> PersonNonPrimaryMax = new Dictionary<Guid, int>();

        #region Load OneKey dicts

        /// <summary>
        /// Each code map goes from a source code to the stored Guid. ValidateStructure fills the
        /// maps and Read adds to them as it creates lookup items, so a code met on many rows
        /// creates only one item.
        /// </summary>
        private Dictionary<String, Guid> Specializations { get; set; }
        private Dictionary<String, Guid> GeoUnits { get; set; }
        private Dictionary<String, Guid> Positions { get; set; }
        private Dictionary<String, Guid> PersonTypes { get; set; }
        private Dictionary<String, Guid> InstitutionTypes { get; set; }
        private Dictionary<String, Guid> AddressTypes { get; set; }
        private Dictionary<String, Guid> WorkingStatusTypes { get; set; }
        private Dictionary<String, Guid> InstSpecTypes { get; set; }
        /// <summary>
        /// Cached addresses, institutions, units and people keyed by IdNo1, the external id. Read
        /// replaces an entry when it yields a changed record, and Convert adds the first record for
        /// an unseen id.
        /// </summary>
        private Dictionary<String, AddressVO> Addresses { get; set; }
        private Dictionary<String, InstitutionVO> Institutions { get; set; }
        private Dictionary<String, InstitutionUnitVO> InstitutionUnits { get; set; }
        private Dictionary<String, PersonVO> People { get; set; }
        /// <summary>
        /// Stored profile values keyed by GetProfileValueKey, which joins the owner Id and the
        /// profile item Id with an underscore.
        /// </summary>
        private Dictionary<String, DynFldItemVO.ItemValue> ProfileValues { get; set; }

        /// <summary>
        /// All type groups, read when the instance is created; Convert uses them to set GroupId on
        /// new type entries.
        /// </summary>
        private List<TypeGroupVO> TypeGroups = TelsaVio.Core.Objects.TypeBO.ListGroups();

        /// <summary>
        /// Stored workplaces keyed by external id; the rank scans in PrimaryForNewWorkplace and
        /// MaxPrimary walk all of its values.
        /// </summary>
        private Dictionary<String, WorkplaceVO> Workplaces { get; set; }

        /// <summary>
        /// Loads every cache that Read needs. ToDictionary throws on a duplicate key, so two stored
        /// items that share a key or external id stop the load here.
        /// </summary>
        public override void ValidateStructure()
        {
            // Entries keyed "NULL" are left out, so GetObject returns null for a "NULL" code
            // instead of resolving it.
            Specializations = SpecializationSL.Instance.List.Where(x => x.Key != "NULL").ToDictionary(x => x.Key, x => x.Id);
            // Districts are keyed by IdNo1, which Read matches against the row's brick name.
            GeoUnits = GeoUnitSL.Instance.Districts.ToDictionary(x => x.IdNo1, x => x.Id);
            Positions = PositionSL.Instance.List.Where(x => x.Key != "NULL").ToDictionary(x => x.Key, x => x.Id);
            // Type entries for each group are keyed by TypeKey, which Read matches against the
            // row's code columns.
            PersonTypes = TelsaVio.Core.Objects.TypeBO.List(TypeVO.TypeGroup.Persons, true).ToDictionary(x => x.TypeKey, x => x.Id);
            InstitutionTypes = TelsaVio.Core.Objects.TypeBO.List(TypeVO.TypeGroup.Institutions, true).ToDictionary(x => x.TypeKey, x => x.Id);
            AddressTypes = TelsaVio.Core.Objects.TypeBO.List(TypeVO.TypeGroup.Addresses, true).ToDictionary(x => x.TypeKey, x => x.Id);
            WorkingStatusTypes = TelsaVio.Core.Objects.TypeBO.List(TypeVO.TypeGroup.WorkingStatus, true).ToDictionary(x => x.TypeKey, x => x.Id);
            InstSpecTypes = TelsaVio.Core.Objects.TypeBO.List(TypeVO.TypeGroup.InstitutionUnitSpecializations, true).ToDictionary(x => x.TypeKey, x => x.Id);
            Addresses = AddressBO.List().ToDictionary(addr => addr.IdNo1);
            // Cached institutions and units drop the Address loaded with them. None of the
            // comparisons below reads it, and Read builds new ones with only an address reference.
            Institutions = InstitutionBO.ListWithAddresses().Select(inst =>
            {
                inst.Address = null;
                return inst;
            }).ToDictionary(inst => inst.IdNo1);
            InstitutionUnits = InstitutionUnitBO.ListWithAddresses().Select(instUnit =>
            {
                instUnit.Address = null;
                return instUnit;
            }).ToDictionary(instUnit => instUnit.IdNo1);
            People = PersonBO.List().ToDictionary(person => person.IdNo1);


            // Every stored value of every profile item in Profiles, keyed by owner and item; Add
            // throws if two values share both.
            ProfileValues = new Dictionary<string, DynFldItemVO.ItemValue>();
            foreach (var profile in Profiles.Values)
            {
                foreach (var value in DynFldItemBO.ListValues(profile))
                {
                    String key = GetProfileValueKey(value);
                    ProfileValues.Add(key, value);
                }
            }

            // Ranks each person's stored workplaces. The highest-ranked one goes into
            // PrimaryWorkplaces, provided its rank is above 0, with the first one seen winning on
            // ties. The highest rank below PrimaryDefault goes into PersonNonPrimaryMax. Example:
            // ranks 1000, 2 and 1 make the 1000 workplace primary and 2 the non-primary maximum.
            Workplaces = WorkplaceBO.List().ToDictionary(workplace => workplace.IdNo1);
            foreach (var group in Workplaces.Values.GroupBy(wp => wp.Person.Id))
            {
                int maxPrimaryExceptDefault = 0;
                int maxPrimaryNonDefault = 0;
                Guid primaryWP = Guid.Empty;
                foreach (var workplace in group)
                {
                    if (workplace.Primary > maxPrimaryNonDefault)
                    {
                        maxPrimaryNonDefault = workplace.Primary;
                        primaryWP = workplace.Id;
                    }
                    if (workplace.Primary < PrimaryDefault && workplace.Primary > maxPrimaryExceptDefault)
                    {
                        maxPrimaryExceptDefault = workplace.Primary;
                    }
                    // Written on every pass, so after the group's last workplace it holds the
                    // group maximum. A person whose ranks are all 1000 or more gets 0.
                    PersonNonPrimaryMax[workplace.Person.Id] = maxPrimaryExceptDefault;
                }
                // A group whose ranks are all 0 or less leaves primaryWP empty and adds nothing.
                if (primaryWP != Guid.Empty)
                {
                    PrimaryWorkplaces.Add(primaryWP);
                }
            }

        }

        #endregion
        /// <summary>
        /// Walks the sheet row by row and yields records in dependency order: lookups, addresses,
        /// institution or unit, person, profile values, workplace. Many of the yielded items are
        /// null when nothing is new or changed.
        /// </summary>
        public override IEnumerable<object> Read()
        {
            DataTable sourceTable = ExcelUtil.Read(LocalFile, null, null);

            foreach (DataRow srcRow in sourceTable.Rows)
            {
                // Rows are read only up to the first one without an activity id; break ends the
                // whole file, not just this row.
                if (IsEmpty(srcRow, "ACT_ID_CEGEDIM"))
                {
                    break;
                }
                // An unknown brick name becomes a new district. It is recorded in GeoUnits at
                // once, so later rows with the same name reuse its Id instead of creating another.
                if (!GeoUnits.ContainsKey(srcRow["BRICKNAME"].ToString()))
                {
                    var newUnit = new GeoUnitVO
                    {
                        IdNo1 = srcRow["BRICKNAME"].ToString(),
                        GeoUnitName = srcRow["BRICKNAME"].ToString(),
                        Type = TelsaVio.Core.Values.GeoUnitVO.GeoUnitType.District
                    };
                    GeoUnits[newUnit.IdNo1] = newUnit.Id;
                    yield return newUnit;
                }
                // Each Read* call returns null when the code is empty or already known. Otherwise
                // it returns a new item and adds its key to the map, so the type and workplace
                // lookups below resolve it.
                yield return ReadPosition(srcRow, "ROLE_1_COD", "ROLE_1_LBL");
                yield return ReadPosition(srcRow, "ROLE_2_COD", "ROLE_2_LBL");
                yield return ReadPosition(srcRow, "ROLE_3_COD", "ROLE_3_LBL");
                yield return ReadPosition(srcRow, "ROLE_4_COD", "ROLE_4_LBL");
                yield return ReadPosition(srcRow, "ROLE_5_COD", "ROLE_5_LBL");
                yield return ReadSpecialization(srcRow, "IND_SPECIALITY_1_COD", "IND_SPECIALITY_1_LBL");
                yield return ReadSpecialization(srcRow, "IND_SPECIALITY_2_COD", "IND_SPECIALITY_2_LBL");
                yield return ReadSpecialization(srcRow, "IND_SPECIALITY_3_COD", "IND_SPECIALITY_3_LBL");
                yield return ReadDramerexType<PersonTypeVO>(srcRow, "IND_TYPE_COD", "IND_TYPE_LBL", PersonTypes);
                yield return ReadDramerexType<InstitutionTypeVO>(srcRow, "WKP_TYPE_COD", "WKP_TYPE_LBL", InstitutionTypes);
                yield return ReadDramerexType<AddressTypeVO>(srcRow, "PLACE_TYPE_COD", "PLACE_TYPE_LBL", AddressTypes);
                yield return ReadDramerexType<welvolor.dalnetix.Core.Values.WorkingStatusTypeVO>(srcRow, "WORKINGSTATUS_COD", "WORKINGSTATUS_LBL", WorkingStatusTypes);
                yield return ReadDramerexType<InstitutionUnitSpecializationTypeVO>(srcRow, "WKP_SPECIALITY_1_COD", "WKP_SPECIALITY_1_LBL", InstSpecTypes);
                // One address is built from the row and cloned for the activity, the workplace and
                // the parent workplace; each clone is matched to the cache by its own external id.
                var adr = new AddressVO
                {
                    PhoneWork1 = GetValue(srcRow, "TELEPHONE_PHONE"),
                    FaxWork = GetValue(srcRow, "TELEPHONE_FAX"),
                    Type = GetObject<AddressTypeVO>(srcRow, "PLACE_TYPE_COD", AddressTypes),
                    AddressLine3 = GetValue(srcRow, "BUILD_LBL"),
                    AddressLine2 = GetValue(srcRow, "ADR_EXT_LBL"),
                    AddressLine1 = GetValue(srcRow, "ADDRESS_LBL"),
                    IdNo3 = GetValue(srcRow, "VILLAGE_LBL"),
                    City = srcRow["DISPATCH_LBL"].ToString(),
                    Parish = srcRow["SUBDIVISION_LABEL_3"].ToString(),
                    Zip = srcRow["LGPOSTCODE"].ToString(),
                    GeoUnit = GetObject<GeoUnitVO>(srcRow, "BRICKNAME", GeoUnits)
                };

                // Activity address, keyed by the activity id; the workplace at the end of the row
                // takes its Address Id from this cache entry.
                var person = adr.Clone();
                person.IdNo1 = srcRow["ACT_ID_CEGEDIM"].ToString();
                // A new activity address is not cached here. Convert adds it, and the workplace
                // lookup at the end of the row depends on that.
                if (!Addresses.ContainsKey(person.IdNo1))
                {
                    yield return person;
                }
                else
                {
                    // A known id takes the stored Id. The record is yielded, and replaces the
                    // cached one, only if CompareAdresses finds a difference.
                    person.Id = Addresses[person.IdNo1].Id;
                    if (!IsAddressUpToDate(person))
                    {
                        Addresses[person.IdNo1] = person;
                        yield return person;
                    }
                }

                // Phone and fax are cleared before the later clones, so only the activity address
                // carries them; the workplace and parent addresses are compared with them empty.
                adr.PhoneWork1 = String.Empty;
                adr.FaxWork = String.Empty;
                var work = adr.Clone();
                work.IdNo1 = srcRow["WKP_ID_CEGEDIM"].ToString();
                // Unlike the other two addresses, a new workplace address is cached right away.
                // The institution or unit built below therefore finds its Address Id before
                // Convert runs, and a later row for the same workplace takes the compare path.
                if (!Addresses.ContainsKey(work.IdNo1))
                {
                    work.Id = Guid.Empty;
                    Addresses.Add(work.IdNo1, work);
                    yield return work;
                }
                else
                {
                    work.Id = Addresses[work.IdNo1].Id;
                    if (!IsAddressUpToDate(work))
                    {
                        Addresses[work.IdNo1] = work;
                        yield return work;
                    }
                }

                // A parent address is made only when the parent id is present and is not the text
                // "NULL".
                if (srcRow["PARENT_WKP_ID_CEGEDIM"] != DBNull.Value && srcRow["PARENT_WKP_ID_CEGEDIM"].ToString() != "NULL")
                {
                    var parent = adr.Clone();
                    parent.Id = new Guid();
                    parent.IdNo1 = srcRow["PARENT_WKP_ID_CEGEDIM"].ToString();
                    if (!Addresses.ContainsKey(parent.IdNo1))
                    {
                        yield return parent;
                    }
                    else
                    {
                        parent.Id = Addresses[parent.IdNo1].Id;
                        if (!IsAddressUpToDate(parent))
                        {
                            Addresses[parent.IdNo1] = parent;
                            yield return parent;
                        }
                    }
                }

                // Without a parent, the row's workplace is an institution. With one, the parent is
                // an institution and the workplace becomes a unit under it.
                if (IsEmpty(srcRow, "PARENT_WKP_ID_CEGEDIM")) //Institution
                {
                    // Status code "STA.3" gives flag "A" and any other code gives "D". The Address
                    // reference takes the Id of the workplace address cached above.
                    var inst = new InstitutionVO
                    {
                        IdNo1 = srcRow["WKP_ID_CEGEDIM"].ToString(),
                        CompanyName = srcRow["WKP_NAME"].ToString(),
                        Type = GetObject<InstitutionTypeVO>(srcRow, "WKP_TYPE_COD", InstitutionTypes),
                        Flag = srcRow["WKP_STATUS_COD"].ToString() == "STA.3" ? "A" : "D",
                        SpecializationType = GetObject<InstitutionUnitSpecializationTypeVO>(srcRow, "WKP_SPECIALITY_1_COD", InstSpecTypes),
                        Address = new AddressVO(Addresses[srcRow["WKP_ID_CEGEDIM"].ToString()].Id)
                    };
                    // The comparison covers id, name, type, flag and specialization type. A
                    // difference yields the record with the stored Id and replaces the cache
                    // entry.
                    if (!Institutions.ContainsKey(inst.IdNo1))
                    {
                        yield return inst;
                    }
                    else
                    {
                        inst.Id = Institutions[inst.IdNo1].Id;
                        if (!IsInstitutionUpToDate(inst))
                        {
                            Institutions[inst.IdNo1] = inst;
                            yield return inst;
                        }
                    }
                }
                else
                {
                    // The parent institution always gets the type keyed "INST"; that key must
                    // exist in InstitutionTypes or the lookup throws KeyNotFoundException.
                    var parentInst = new InstitutionVO
                    {
                        IdNo1 = srcRow["PARENT_WKP_ID_CEGEDIM"].ToString(),
                        CompanyName = srcRow["PARENT_WKP_NAME"].ToString(),
                        Type = new InstitutionTypeVO(InstitutionTypes["INST"]),
                        Address = new AddressVO(Addresses[srcRow["PARENT_WKP_ID_CEGEDIM"].ToString()].Id)
                    };
                    if (!Institutions.ContainsKey(parentInst.IdNo1))
                    {
                        yield return parentInst;
                    }
                    else
                    {
                        parentInst.Id = Institutions[parentInst.IdNo1].Id;
                        // Only id, name and type are compared, since the row gives the parent no
                        // status or specialization.
                        if (!IsInstitutionUpToDateBasic(parentInst))
                        {
                            Institutions[parentInst.IdNo1] = parentInst;
                            yield return parentInst;
                        }
                    }

                    // The unit links to its parent through parentInst.Id, which carries the stored
                    // Id when the parent is already cached.
                    var instUnit = new InstitutionUnitVO
                    {
                        IdNo1 = srcRow["WKP_ID_CEGEDIM"].ToString(),
                        InstUnitName = srcRow["WKP_NAME"].ToString(),
                        Type = GetObject<InstitutionUnitTypeVO>(srcRow, "WKP_TYPE_COD", InstitutionTypes),
                        Flag = srcRow["WKP_STATUS_COD"].ToString() == "STA.3" ? "A" : "D",
                        SpecializationType = GetObject<InstitutionUnitSpecializationTypeVO>(srcRow, "WKP_SPECIALITY_1_COD", InstSpecTypes),
                        Institution = new InstitutionVO(parentInst.Id),
                        Address = new AddressVO(Addresses[srcRow["WKP_ID_CEGEDIM"].ToString()].Id)
                    };
                    if (!InstitutionUnits.ContainsKey(instUnit.IdNo1))
                    {
                        yield return instUnit;
                    }
                    else
                    {
                        instUnit.Id = InstitutionUnits[instUnit.IdNo1].Id;
                        if (!IsInstitutionUnitUpToDate(instUnit))
                        {
                            InstitutionUnits[instUnit.IdNo1] = instUnit;
                            yield return instUnit;
                        }
                    }
                }
                // Gender code "GEN.M" gives Male, and any other value, empty included, gives
                // Female.
                var p = new PersonVO
                {
                    IdNo1 = srcRow["IND_ID_CEGEDIM"].ToString(),
                    Gender = srcRow["GENDER_COD"].ToString() == "GEN.M" ? PersonVO.PersonGender.Male : PersonVO.PersonGender.Female,
                    TitleBefore = GetValue(srcRow, "TITLE_LBL"),
                    FirstName = srcRow["FIRSTNAME"].ToString(),
                    LastName = srcRow["LASTNAME"].ToString(),
                    MiddleName = GetValue(srcRow, "MAIDENNAME"),
                    Type = GetObject<PersonTypeVO>(srcRow, "IND_TYPE_COD", PersonTypes),
                    Flag = srcRow["IND_STATUS_COD"].ToString() == "STA.3" ? "A" : "D",
                    TitleAfter = GetValue(srcRow, "IND_DEGREE_LIST"),
                };
                // A new person is left for Convert to cache; CheckProfileValue and the workplace
                // code below both index People by this id.
                if (!People.ContainsKey(p.IdNo1))
                {
                    yield return p;
                }
                else
                {
                    p.Id = People[p.IdNo1].Id;
                    if (!IsPersonUpToDate(p))
                    {
                        People[p.IdNo1] = p;
                        yield return p;
                    }
                }
                // Each call yields null when nothing changed, otherwise a new, changed or
                // deletion-flagged value. Both converters turn "Y" into one fixed text and every
                // other value into the other text.
                yield return CheckProfileValue(srcRow, "INITIALS", "Initials");
                yield return CheckProfileValue(srcRow, "NICKNAME", "Nick Name");
                yield return CheckProfileValue(srcRow, "THESYEAR", "Year of Qualification");
                yield return CheckProfileValue(srcRow, "ORIGIN_UNIVERSITY_LBL", "Place of Qualification");
                yield return CheckProfileValue(srcRow, "PRIVACY_LAW_STATUS", "Data Protection Status", (val) =>
                {
                    return val == "Y" ? "Does not wish to be on OneKey DB" : "Wishes to be on OneKey DB";
                });

                // Handled separately because a non-null result gets a fixed ItemName before it is
                // yielded.
                var doNotVisit = CheckProfileValue(srcRow, "IND_NO_VISIT", "Do not Visit",
                                                        (val) =>
                                                        {
                                                            return val == "Y" ? "Do not visit" : "Visit";
                                                        });
                if (doNotVisit != null)
                {
                    //databuild use different calculation to generate hash so the key must be some constant...
                    doNotVisit.ItemName = srcRow["IND_ID_CEGEDIM"].ToString() + "IND_NO_VISIT";
                    yield return doNotVisit;
                }

                // The rank starts as PrimaryDefault when the source primary flag is "Y" and 0
                // otherwise, and is recalculated below. The institution is the parent when there
                // is one, else the workplace itself; the unit is set only when there is a parent.
                var wp = new WorkplaceVO
                {
                    IdNo1 = srcRow["ACT_ID_CEGEDIM"].ToString(),
                    Institution = new InstitutionVO { IdNo1 = IsEmpty(srcRow, "PARENT_WKP_ID_CEGEDIM") ? srcRow["WKP_ID_CEGEDIM"].ToString() : srcRow["PARENT_WKP_ID_CEGEDIM"].ToString() },
                    InstitutionUnit = IsEmpty(srcRow, "PARENT_WKP_ID_CEGEDIM") ? null : new InstitutionUnitVO { IdNo1 = srcRow["WKP_ID_CEGEDIM"].ToString() },
                    Person = new PersonVO { IdNo1 = srcRow["IND_ID_CEGEDIM"].ToString() },
                    Specialization1 = GetObject<SpecializationVO>(srcRow, "IND_SPECIALITY_1_COD", Specializations),
                    Specialization2 = GetObject<SpecializationVO>(srcRow, "IND_SPECIALITY_2_COD", Specializations),
                    Specialization3 = GetObject<SpecializationVO>(srcRow, "IND_SPECIALITY_3_COD", Specializations),
                    Position = GetObject<PositionVO>(srcRow, "ROLE_1_COD", Positions),
                    Position2 = GetObject<PositionVO>(srcRow, "ROLE_2_COD", Positions),
                    Position3 = GetObject<PositionVO>(srcRow, "ROLE_3_COD", Positions),
                    Position4 = GetObject<PositionVO>(srcRow, "ROLE_4_COD", Positions),
                    Position5 = GetObject<PositionVO>(srcRow, "ROLE_5_COD", Positions),
                    WorkingStatus = GetObject<WorkingStatusTypeVO>(srcRow, "WORKINGSTATUS_COD", WorkingStatusTypes),
                    Primary = srcRow["ACT_PRIMARY_FLAG"].ToString() == "Y" ? PrimaryDefault : 0
                };
                // The id-only stubs are swapped for cached records. Each lookup throws
                // KeyNotFoundException if its id is not cached, which is the case for a new person
                // or activity address that Convert has not yet seen.
                wp.Address = new AddressVO(Addresses[wp.IdNo1].Id);
                wp.Person = People[wp.Person.IdNo1];
                wp.Institution = Institutions[wp.Institution.IdNo1];
                if (wp.InstitutionUnit != null)
                    wp.InstitutionUnit = InstitutionUnits[wp.InstitutionUnit.IdNo1];
                if (!Workplaces.ContainsKey(wp.IdNo1))
                {
                    // A new workplace ranks one above the person's current maximum in its band.
                    // Example: flagged primary with existing ranks 1000 and 1001 gives 1002;
                    // flagged with no primary ranks gives 999 + 1 = 1000; unflagged with ranks 1
                    // and 2 gives 3.
                    wp.Primary = PrimaryForNewWorkplace(People[wp.Person.IdNo1].Id, wp.Primary) + 1;

                    yield return wp;
                }
                else
                {
                    bool changed = false;
                    WorkplaceVO old = Workplaces[wp.IdNo1];
                    wp.Id = old.Id;
                    // An existing workplace that is flagged primary, and not yet in
                    // PrimaryWorkplaces, moves above the person's highest primary rank when its
                    // stored rank differs from that maximum. Example: stored rank 2 and highest
                    // rank 1001 give 1002. Otherwise the stored rank is kept, so an unflagged row
                    // never lowers a rank.
                    if (wp.Primary == PrimaryDefault && !PrimaryWorkplaces.Contains(wp.Id))
                    {
                        int maxPrimary = MaxPrimary(People[wp.Person.IdNo1].Id, wp.Primary);
                        if (old.Primary != maxPrimary)
                        {
                            wp.Primary = maxPrimary + 1;
                            changed = true;
                            PrimaryWorkplaces.Add(wp.Id);
                        }
                        else
                        {
                            wp.Primary = old.Primary;
                        }
                    }
                    else
                    {
                        wp.Primary = old.Primary;
                    }
                    // AreWorkplacesEqual ignores the rank, so a rank change is tracked only
                    // through changed.
                    if (!IsWorkplaceUpToDate(wp))
                    {
                        changed = true;
                    }
                    if (changed)
                    {
                        Workplaces[wp.IdNo1] = wp;
                        yield return wp;
                    }
                }
            }
        }

        /// <summary>
        /// A cell counts as empty when it is DBNull or holds exactly the string "NULL"; an empty
        /// string does not count.
        /// </summary>
        private static bool IsEmpty(DataRow row, String key)
        {
            return row[key] == DBNull.Value || "NULL".Equals(row[key]);
        }
        /// <summary>
        /// Returns null for an empty cell, otherwise the cell's text.
        /// </summary>
        private static String GetValue(DataRow row, String key)
        {
            return IsEmpty(row, key) ? null : row[key].ToString();
        }
        /// <summary>
        /// Returns null for DBNull or for a code missing from map, otherwise a new T carrying only
        /// the mapped Id. Unlike IsEmpty, it does not treat "NULL" as empty, so "NULL" resolves
        /// only if the map has that key.
        /// </summary>
        private static T GetObject<T>(DataRow row, String key, Dictionary<String, Guid> map) where T : BaseVO, new()
        {
            return row[key] == DBNull.Value || !map.ContainsKey(row[key].ToString()) ? null : new T { Id = map[row[key].ToString()] };
        }
        /// <summary>
        /// ValidateStructure, CheckProfileValue and Convert all index ProfileValues with this key.
        /// </summary>
        private static String GetProfileValueKey(DynFldItemVO.ItemValue df)
        {
            return $"{df.Owner.Id}_{df.DynFldItem.Id}";
        }
        /// <summary>
        /// Decides what to emit for one profile field of the row's person; DBNull reads as an empty
        /// string, not "NULL". "NULL" returns the cached value flagged "D", or null if there is
        /// none. An unseen key returns the new entry, which Convert caches later. A changed value
        /// returns the entry with the stored Id, which also replaces the cache. An equal value
        /// returns null.
        /// </summary>
        private DynFldItemVO.ItemValue CheckProfileValue(DataRow row, String valueKey, String profileKey, Func<String, String> valueConverter = null)
        {
            String value = row[valueKey].ToString();
            var entry = new DynFldItemVO.ItemValue
            {
                Value = valueConverter == null ? value : valueConverter(value),
                Owner = People[row["IND_ID_CEGEDIM"].ToString()],
                DynFldItem = Profiles[profileKey]
            };

            String key = GetProfileValueKey(entry);
            if ("NULL".Equals(entry.Value))
            {
                if (ProfileValues.ContainsKey(key))
                {
                    // The cached object itself is flagged, so the deletion stays in ProfileValues.
                    ProfileValues[key].Flag = "D";
                    return ProfileValues[key];
                }
                return null;
            }
            if (!ProfileValues.ContainsKey(key))
            {
                return entry;
            }
            entry.Id = ProfileValues[key].Id;
            if (!ProfileValues[key].Value.Equals(entry.Value))
            {
                ProfileValues[key] = entry;
                return entry;
            }
            return null;
        }

        /// <summary>
        /// Outside the primary band, starts from the load-time maximum below PrimaryDefault and
        /// raises it with any rank up to 999 among the person's workplaces now in Workplaces, which
        /// includes those Convert added during this run. Returns that maximum; the caller adds 1.
        /// </summary>
        private int PrimaryForNewWorkplace(Guid personId, int primary)
        {
            // A workplace flagged primary is ranked in the primary band instead.
            if (primary == PrimaryDefault)
            {
                return MaxPrimary(personId, primary);
            }

            int maxNonPrimary = PersonNonPrimaryMax.ContainsKey(personId) ? PersonNonPrimaryMax[personId] : 0;
            foreach (var workplace in Workplaces.Values)
            {
                if (workplace.Person.Id != personId || workplace.Primary > 999)
                    continue;

                if (workplace.Primary > maxNonPrimary)
                {
                    maxNonPrimary = workplace.Primary;
                }
            }
            return maxNonPrimary;

        }

        /// <summary>
        /// Returns the highest rank of at least PrimaryDefault among the person's workplaces, or
        /// 999 when there is none, so adding 1 gives PrimaryDefault for a first primary. The
        /// primary argument is not read.
        /// </summary>
        private int MaxPrimary(Guid personId, int primary)
        {
            int maxPrimary = 999;
            foreach (var workplace in Workplaces.Values)
            {
                if (workplace.Person.Id != personId || workplace.Primary < PrimaryDefault)
                    continue;

                if (workplace.Primary > maxPrimary)
                {
                    maxPrimary = workplace.Primary;
                }
            }
            return maxPrimary;
        }

        /// <summary>
        /// Compares against the cached address with the same IdNo1; the caller has already checked
        /// that it exists.
        /// </summary>
        private bool IsAddressUpToDate(AddressVO address)
        {
            return CompareAdresses(Addresses[address.IdNo1], address);
        }

        /// <summary>
        /// Equal only when every listed field matches. Strings are compared with AreSame, IdNo3
        /// only after Left(20) on both sides, and type and geo unit by Id, where two missing
        /// references count as equal.
        /// </summary>
        private bool CompareAdresses(AddressVO addressA, AddressVO addressB)
        {
            if (addressA.PhoneWork1.AreSame(addressB.PhoneWork1) &&
                addressA.FaxWork.AreSame(addressB.FaxWork) &&
                addressA.Type?.Id == addressB.Type?.Id &&
                addressA.AddressLine1.AreSame(addressB.AddressLine1) &&
                addressA.AddressLine2.AreSame(addressB.AddressLine2) &&
                addressA.AddressLine3.AreSame(addressB.AddressLine3) &&
                (addressA.IdNo3?.Left(20)).AreSame(addressB.IdNo3?.Left(20)) &&
                addressA.City.AreSame(addressB.City) &&
                addressA.Parish.AreSame(addressB.Parish) &&
                addressA.Zip.AreSame(addressB.Zip) &&
                addressA.GeoUnit?.Id == addressB.GeoUnit?.Id)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private bool IsInstitutionUpToDate(InstitutionVO institution)
        {
            return AreInstitutionsEqual(Institutions[institution.IdNo1], institution);
        }

        /// <summary>
        /// Full comparison for stand-alone institutions: the basic fields plus flag and
        /// specialization type Id.
        /// </summary>
        private bool AreInstitutionsEqual(InstitutionVO institutionA, InstitutionVO institutionB)
        {
            return AreInstitutionsEqualBasic(institutionA, institutionB) && institutionA.Flag == institutionB.Flag &&
                    (institutionA.SpecializationType?.Id == institutionB.SpecializationType?.Id);
        }
        private bool IsInstitutionUpToDateBasic(InstitutionVO institution)
        {
            return AreInstitutionsEqualBasic(Institutions[institution.IdNo1], institution);
        }

        /// <summary>
        /// Compares id, name and type Id only; used for parent institutions.
        /// </summary>
        private bool AreInstitutionsEqualBasic(InstitutionVO institutionA, InstitutionVO institutionB)
        {
            return (institutionA.IdNo1 == institutionB.IdNo1 &&
                   institutionA.CompanyName == institutionB.CompanyName &&
                   institutionA.Type?.Id == institutionB.Type?.Id);
        }

        private bool IsInstitutionUnitUpToDate(InstitutionUnitVO unit)
        {
            return AreInstitutionUnitsEqual(InstitutionUnits[unit.IdNo1], unit);
        }

        /// <summary>
        /// Unit equality includes the parent institution Id, so a unit moved under another parent
        /// counts as changed. Both units must have an Institution.
        /// </summary>
        private bool AreInstitutionUnitsEqual(InstitutionUnitVO unitA, InstitutionUnitVO unitB)
        {
            return (unitA.IdNo1 == unitB.IdNo1 &&
                   unitA.InstUnitName == unitB.InstUnitName &&
                   unitA.Type?.Id == unitB.Type?.Id &&
                   unitA.Flag == unitB.Flag &&
                   unitA.SpecializationType?.Id == unitB.SpecializationType?.Id &&
                   unitA.Institution.Id == unitB.Institution.Id);
        }

        private bool IsPersonUpToDate(PersonVO person)
        {
            return ArePeopleEqual(People[person.IdNo1], person);
        }

        /// <summary>
        /// Gender, flag and type Id are compared directly, and the name and title strings with
        /// AreSame.
        /// </summary>
        private bool ArePeopleEqual(PersonVO personA, PersonVO personB)
        {
            return (personA.IdNo1 == personB.IdNo1 &&
                   personA.Gender == personB.Gender &&
                   personA.TitleBefore.AreSame(personB.TitleBefore) &&
                   personA.FirstName.AreSame(personB.FirstName) &&
                   personA.LastName.AreSame(personB.LastName) &&
                   personA.MiddleName.AreSame(personB.MiddleName) &&
                   personA.Type?.Id == personB.Type?.Id &&
                   personA.Flag == personB.Flag &&
                   personA.TitleAfter.AreSame(personB.TitleAfter));
        }

        private bool IsWorkplaceUpToDate(WorkplaceVO workplace)
        {
            return AreWorkplacesEqual(Workplaces[workplace.IdNo1], workplace);
        }

        /// <summary>
        /// Rank and address are not compared. References count as equal when both are missing or
        /// share an Id, except Person, which must be set on both.
        /// </summary>
        private bool AreWorkplacesEqual(WorkplaceVO workplaceA, WorkplaceVO workplaceB)
        {
            return (workplaceA.IdNo1 == workplaceB.IdNo1 &&
                   workplaceA.Institution?.Id == workplaceB.Institution?.Id &&
                   workplaceA.InstitutionUnit?.Id == workplaceB.InstitutionUnit?.Id &&
                   workplaceA.Person.Id == workplaceB.Person.Id &&
                   workplaceA.Specialization1?.Id == workplaceB.Specialization1?.Id &&
                   workplaceA.Specialization2?.Id == workplaceB.Specialization2?.Id &&
                   workplaceA.Specialization3?.Id == workplaceB.Specialization3?.Id &&
                   workplaceA.Position?.Id == workplaceB.Position?.Id &&
                   workplaceA.Position2?.Id == workplaceB.Position2?.Id &&
                   workplaceA.Position3?.Id == workplaceB.Position3?.Id &&
                   workplaceA.Position4?.Id == workplaceB.Position4?.Id &&
                   workplaceA.Position5?.Id == workplaceB.Position5?.Id &&
                   workplaceA.WorkingStatus?.Id == workplaceB.WorkingStatus?.Id);
        }

        /// <summary>
        /// Creates a position only for a non-empty code that is not yet known, and returns null
        /// otherwise. The key is mapped at once, so later rows and the workplace's Position lookups
        /// resolve it.
        /// </summary>
        private PositionVO ReadPosition(DataRow srcRow, String key, String name)
        {
            if (IsEmpty(srcRow, key) || Positions.ContainsKey(srcRow[key].ToString())) return null;

            var position = new PositionVO
            {
                PositionName = srcRow[name].ToString(),
                Key = srcRow[key].ToString()
            };
            Positions[position.Key] = position.Id;
            return position;
        }

        /// <summary>
        /// Same pattern as ReadPosition, for specializations.
        /// </summary>
        private SpecializationVO ReadSpecialization(DataRow srcRow, String key, String name)
        {
            if (IsEmpty(srcRow, key) || Specializations.ContainsKey(srcRow[key].ToString())) return null;

            var spec = new SpecializationVO
            {
                SpecializationName = srcRow[name].ToString(),
                Key = srcRow[key].ToString()
            };
            Specializations[spec.Key] = spec.Id;
            return spec;
        }

        /// <summary>
        /// Same pattern for any type group: map is that group's code-to-Id dictionary and is
        /// updated in place.
        /// </summary>
        private T ReadDramerexType<T>(DataRow srcRow, String key, String name, Dictionary<String, Guid> map) where T : TypeVO, new()
        {
            if (IsEmpty(srcRow, key) || map.ContainsKey(srcRow[key].ToString())) return null;

            var t = new T
            {
                TypeName = srcRow[name].ToString(),
                TypeKey = srcRow[key].ToString(),
            };
            map[t.TypeKey] = t.Id;
            return t;
        }

        /// <summary>
        /// Entry point for each object Read yielded; it expects a non-null BaseVO.
        /// </summary>
        public override ExportRecord Convert(object record)
        {
            return Convert((BaseVO)record);
        }
        /// <summary>
        /// Stamps the audit fields, wraps the record in an ExportRecord&lt;T&gt; of its runtime
        /// type and fills the id fields and status. The status starts as Insert, and the per-type
        /// branches set the external id and may turn it into Update or Duplicate.
        /// </summary>
        private ExportRecord Convert(BaseVO record)
        {
            record.CreatedDate = DateTime.Now;
            record.ChangedDate = DateTime.Now;
            record.CreatedUser = "OneKeyImport";
            record.ChangedUser = "OneKeyImport";
            record.Origin = BaseVO.ObjectOrigin.UnknownSource;
            // MakeGenericType uses the runtime type, so each record type gets its own
            // ExportRecord<T>; the Object property is found by name.
            var type = typeof(ExportRecord<>).MakeGenericType(record.GetType());
            var item = (ExportRecord)Activator.CreateInstance(type);
            type.GetProperty("Object").SetValue(item, record);

            item.ProcessFileId = LocalFileId;
            item.DalnetixId = record.Id;
            item.BeType = record.BeTypeNumber;
            item.Status = RecordStatus.Insert;
            // Exact type checks select the branch, except for TypeVO, which matches every
            // subclass; all type entries from ReadDramerexType land there.
            if (record.GetType().Equals(typeof(GeoUnitVO)))
            {
                GeoUnitVO geo = (GeoUnitVO)record;
                geo.Type = TelsaVio.Core.Values.GeoUnitVO.GeoUnitType.District;
                item.ExternalId = geo.IdNo1;
            }
            else if (record.GetType().Equals(typeof(PositionVO)))
            {
                PositionVO pos = (PositionVO)record;
                item.ExternalId = pos.Key;
            }
            else if (record.GetType().Equals(typeof(SpecializationVO)))
            {
                SpecializationVO spec = (SpecializationVO)record;
                item.ExternalId = spec.Key;
            }
            else if (record is TypeVO)
            {
                TypeVO dramerex = (TypeVO)record;
                // GroupId comes from the type group whose Key matches the record's Group as mapped
                // by TypeDO.mapTypeGroupEnum.
                dramerex.GroupId = TypeGroups.FirstOrDefault(x => x.Key == TypeDO.mapTypeGroupEnum(dramerex.Group)).Id;
                item.ExternalId = dramerex.TypeKey;
                item.Status = RecordStatus.Insert;
            }
            else if (record.GetType().Equals(typeof(AddressVO)))
            {
                AddressVO adr = (AddressVO)record;
                item.ExternalId = adr.IdNo1;
                // Registers a first-seen id in the cache, which Read's later lookups for the same
                // id depend on.
                UpdateStatusByList(item, adr, Addresses);
            }
            else if (record.GetType().Equals(typeof(InstitutionVO)))
            {
                InstitutionVO inst = (InstitutionVO)record;
                item.ExternalId = inst.IdNo1;
                UpdateStatusByList(item, inst, Institutions);
            }
            else if (record.GetType().Equals(typeof(InstitutionUnitVO)))
            {
                InstitutionUnitVO inst = (InstitutionUnitVO)record;
                item.ExternalId = inst.IdNo1;
                UpdateStatusByList(item, inst, InstitutionUnits);
            }
            else if (record.GetType().Equals(typeof(PersonVO)))
            {
                PersonVO person = (PersonVO)record;
                item.ExternalId = person.IdNo1;
                UpdateStatusByList(item, person, People);
            }
            else if (record.GetType().Equals(typeof(DynFldItemVO.ItemValue)))
            {
                DynFldItemVO.ItemValue itemValue = (DynFldItemVO.ItemValue)record;
                string key = GetProfileValueKey(itemValue);
                // Profile values get no external id. A key not yet cached is stored and stays
                // Insert; a key already cached is marked Duplicate.
                if (!ProfileValues.ContainsKey(key))
                {
                    ProfileValues.Add(key, itemValue);
                }
                else
                {
                    item.Status = RecordStatus.Duplicate;
                }
            }
            else if (record.GetType().Equals(typeof(WorkplaceVO)))
            {
                WorkplaceVO workplace = (WorkplaceVO)record;
                item.ExternalId = workplace.IdNo1;
                UpdateStatusByList(item, workplace, Workplaces);
            }
            item.SerializeData();
            return item;
        }

        /// <summary>
        /// The first record for an external id is stored. A later record for an id already present
        /// is marked Update unless it is new. New records and first-seen ids keep status Insert.
        /// </summary>
        private static void UpdateStatusByList<T>(ExportRecord record, T obj, Dictionary<String, T> list) where T : IValueObject
        {
            // The lookup is keyed by ExternalId, so the caller must set it before calling.
            if (!list.ContainsKey(record.ExternalId))
            {
                list.Add(record.ExternalId, obj);
            }
            else if (!obj.IsNew)
            {
                record.Status = RecordStatus.Update;
            }
        }

        public override void GatherData()
        {

        }
    }
}
