/*
 * Wraps one person's data and one associated workplace, handing storage and queries to the
 * PersonDO singleton. Instance loads fill the wrapped value through PersonDO and then swap
 * referenced items (person type, org units, geo units, manager) for entries from cached static
 * lists. Whenever a workplace is supplied through a constructor or the Workplace setter, its
 * values are also appended to Values.Workplaces. The SetStaticLinkedObjects flag decides whether
 * that linked-item resolution runs. Static members mostly forward to PersonDO, while FullSearch
 * and FindChangedPersons build PersonBO lists from DataSet rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.SearchObjects;
using TelsaVio.Data.Sql;
using TelsaVio.Core.Objects.StaticLists;
using System.Collections;
using TelsaVio.Core.Values.Finance.Contract;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.SearchObjects;
using welvolor.dalnetix.Core.Values.RelationMap;
using welvolor.dalnetix.Core.Values.ModuleSettings;

#pragma warning disable 1591

namespace TelsaVio.Core.Objects {
    public class PersonBO : IBusinessObject {
        /// <summary>
        /// Person data that every member reads and writes; find(Guid) and findByWorkplace replace
        /// it with a new PersonVO, dropping earlier data and workplaces.
        /// </summary>
        PersonVO _vo = new PersonVO();
        /// <summary>
        /// Starts as an empty workplace; findWithWorkplace and findByWorkplace fill its Values, but
        /// the parameterless constructor never adds it to Values.Workplaces.
        /// </summary>
        WorkplaceBO _workplace = new WorkplaceBO();
        #region Constructors

        public PersonBO() {
        }

        /// <summary>
        /// Only sets the id: neither find nor setLinkedStaticObjects runs, so callers need find or
        /// ensureLoaded before reading data.
        /// </summary>
        public PersonBO(Guid pId) {
            _vo = new PersonVO(pId);
        }

        public PersonBO(Guid pPersonId, Guid pWorkplaceId) {
            _vo = new PersonVO(pPersonId);
            _workplace = new WorkplaceBO(pWorkplaceId);
            // The workplace values become the first entry of Values.Workplaces, which GetOverview
            // and GetWorkplaceWithSpecificInstitution later read.
            Values.Workplaces.Add(_workplace.Values);
        }

        public PersonBO(PersonVO pVO) {
            // A null argument becomes an empty PersonVO so later members can dereference _vo
            // without checks.
            _vo = pVO == null ? new PersonVO() : pVO;
            // The flag defaults to true, so this immediately resolves the type and may query org
            // units, geo units and the manager.
            setLinkedStaticObjects();
        }

        public PersonBO(PersonVO pPerson, WorkplaceVO pWorkplace) {
            _vo = pPerson == null ? new PersonVO() : pPerson;
            _workplace = new WorkplaceBO(pWorkplace);
            Values.Workplaces.Add(_workplace.Values);
        }

        public PersonBO(PersonVO pVO, bool pSetLinkedStaticObjects) {
            _vo = pVO == null ? new PersonVO() : pVO;
            // The flag is stored before the call below, so passing false skips every lookup in
            // setLinkedStaticObjects.
            _SetStaticLinkedObjects = pSetLinkedStaticObjects;
            setLinkedStaticObjects();
        }
        #endregion

        #region Properties

        public PersonVO Values {
            get { return _vo; }
            // Replacing the value does not resolve linked objects or touch _workplace.
            set { _vo = value; }
        }

        public IValueObject ValuesVO {
            get {
                return _vo;
            }
        }

        public bool HasHomeAddress {
            get { return _vo.HomeAddress != null; }
        }

        public WorkplaceBO Workplace {
            get { return _workplace; }
            // Each assignment appends another entry, so setting the property twice leaves both
            // workplaces in Values.Workplaces.
            set { _workplace = value; Values.Workplaces.Add(_workplace.Values); }
        }

        /// <summary>
        /// Erster Arbeitsplatz der Pers. mit bestimmten Institutionstypen.
        /// Falls Ein Hauptarbeitsplatz existiert gibt es diesen zurück, falls nicht wird der erste Nicht-Hautpagitsplatz mit dieser Geschäftsstelle gegeben
        /// falls es keinen Arbeitsplatz mit dieser Geschäftsstelle gibt, null wird zurückgegeben
        /// </summary>
        /// <param name="institutionTypes"></param>
        /// <returns></returns>
        public WorkplaceBO GetWorkplaceWithSpecificInstitution(string institutionType) {
            // Deferred filter on the institution type key over all known workplaces; it is
            // enumerated twice below.
            var query = Values.Workplaces.Where(w => w.Institution.Type.TypeKey == institutionType);
            // Any non-zero Primary counts as primary. Example: A (type X, Primary 0) and B (type
            // X, Primary 1) gives B; with only A it falls back to A; with no type-X workplace the
            // result is null.
            var workplace = query.Where(w => w.Primary != 0).FirstOrDefault();
            if (workplace == null) {
                workplace = query.FirstOrDefault();
            }

            // Wraps the match in a new WorkplaceBO; the Workplace property and _workplace stay
            // unchanged.
            return workplace == null ? null : new WorkplaceBO(workplace);
        }

        public string PersonTypeCaption {
            get {
                if (_vo.Type != null)
                    return _vo.Type.TypeName;
                return "";
            }
        }

        public bool IsNew {
            get {
                return _vo.IsNew;
            }
        }

        public bool IsLoaded {
            get {
                return _vo.IsLoaded;
            }
        }

        /// <summary>
        /// Defaults to true, so constructors taking a PersonVO resolve linked objects unless this
        /// is turned off first.
        /// </summary>
        private bool _SetStaticLinkedObjects = true;
        public bool SetStaticLinkedObjects {
            get {
                return _SetStaticLinkedObjects;
            }
            set {
                _SetStaticLinkedObjects = value;
            }
        }

        public welvolor.dalnetix.Core.Values.TitleBeforeNameTypeVO TitleBeforeVO {
            get {
                // The title is stored as plain text, and the getter returns the cached type whose
                // TypeName matches it exactly; blank text or no match yields null.
                if (!string.IsNullOrWhiteSpace(Values.TitleBefore))
                    return DramerexTypeSL<welvolor.dalnetix.Core.Values.TitleBeforeNameTypeVO, DramerexTypeSL<welvolor.dalnetix.Core.Values.TitleBeforeNameTypeVO>>.Instance.List.FirstOrDefault(t => t.TypeName == Values.TitleBefore);
                return null;
            }
            set {
                // Only the TypeName is kept, so assigning null clears the stored title.
                Values.TitleBefore = value == null ? null : value.TypeName;
            }
        }

        public welvolor.dalnetix.Core.Values.TitleAfterNameTypeVO TitleAfterVO {
            get {
                // Same lookup as TitleBeforeVO, against the after-name title list.
                if (!string.IsNullOrWhiteSpace(Values.TitleAfter))
                    return DramerexTypeSL<welvolor.dalnetix.Core.Values.TitleAfterNameTypeVO, DramerexTypeSL<welvolor.dalnetix.Core.Values.TitleAfterNameTypeVO>>.Instance.List.FirstOrDefault(t => t.TypeName == Values.TitleAfter);
                return null;
            }
            set {
                Values.TitleAfter = value == null ? null : value.TypeName;
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns false for new persons without querying, and for unloaded persons that find(true)
        /// cannot locate. An already loaded person skips find, so only the type is refreshed here.
        /// </summary>
        public bool ensureLoaded(bool loadWorkplace = false, bool loadWorkplaceDetails = false, bool loadPersonHomeAddress = false) {
            if (_vo.IsNew)
                return false;
            else if (!_vo.IsLoaded && !find(true))
                return false;

            if (_vo.Type != null) {
                // Swaps the loaded type for the cached instance with the same id.
                _vo.Type = DramerexTypeSL<PersonTypeVO, DramerexTypeSL<PersonTypeVO>>.Instance.GetItemById(_vo.Type.Id);
            }

            if (loadWorkplace) {
                // One flag drives all four detail options of the workplace load, and its result is
                // ignored, so a failed workplace load still returns true.
                _workplace.ensureLoaded(
                        loadWorkplaceDetails,
                        loadWorkplaceDetails,
                        loadWorkplaceDetails,
                        loadWorkplaceDetails);
            }

            if (loadPersonHomeAddress) {
                // With loadPersonHomeAddress a missing home address makes the call return false,
                // and the address load result becomes the return value.
                if (_vo.HomeAddress == null)
                    return false;
                var addrBO = new AddressBO(_vo.HomeAddress);
                return addrBO.ensureLoaded();
            }
            return true;
        }

        /// <summary>
        /// Unlike ensureLoaded, this always queries and resolves only the type, not org units, geo
        /// units or the manager.
        /// </summary>
        public bool ensureLoadedDeactivated() {
            if (!findDeactivated())
                return false;

            if (_vo.Type != null) {
                _vo.Type = DramerexTypeSL<PersonTypeVO, DramerexTypeSL<PersonTypeVO>>.Instance.GetItemById(_vo.Type.Id);
            }

            return true;
        }

        public bool findDeactivated() {
            return PersonDO.Instance.findDeactivated(_vo);
        }

        /// <summary>
        /// Sucht im gesamten Datenbestand nach Personen und Arbeitsplätzen um, oder Selektiv dramerex Angabe der nötigen SearchObjekte (Name, Adresse usw.)
        /// haben für die Personendaten und für die Arbeitsplatzdaten nur die Adressdaten niemals einen Wert, aber auch mind. eines der beiden soll angegeben ein
        /// </summary>
        /// <param name="pSearchObj">Search Objekt mit Person,Adress,Matching und GeoUnit Parametern</param>
        /// <returns>Treffer im DataSet</returns>
        public static DataSet search(PersonSearchVO pSearchObj) {
            return PersonDO.Instance.search(pSearchObj);
        }

        /// <summary>
        /// Sucht im gesamten Datenbestand nach Personen und Arbeitsplätzen um, oder selektiv dramerex Angabe der nötigen SearchObjekte (Name, Adresse usw.)
        /// </summary>
        /// <param name="personSearchObj">Search Objekt mit Person,Adress,Matching und GeoUnit Parametern</param>
        /// <param name="profilesSearchObj">Erweiterung der Suche um (medizinische) Profil-Informationen</param>
        /// <param name="user">Für Adresse Matching wird die Disrtiktgruppe heurangezogen</param>
        /// <returns>Treffer im DataSet</returns>
        public static DataSet search(List<string> columnList, PersonSearchVO personSearchObj, ProfileSearchVO profilesSearchObj, VisitSearchVO visitSearchObj, TargetSearchVO targetSearchObj, MessageSearchVO messageSearchVO, bool searchTopClients, UserVO user, bool displayOnlyPrimaryWorkplace, OrgUnitVO selectedOrgUnit, bool filterByTag) {
            return PersonDO.Instance.search(columnList, personSearchObj, profilesSearchObj, visitSearchObj, targetSearchObj, messageSearchVO, null, searchTopClients, user, displayOnlyPrimaryWorkplace, selectedOrgUnit, filterByTag);
        }

        public static DataSet search(List<string> columnList, PersonSearchVO personSearchObj, ProfileSearchVO profilesSearchObj, VisitSearchVO visitSearchObj, TargetSearchVO targetSearchObj, MessageSearchVO messageSearchVO, SegmentationSearchVO segmentationSearchObj, bool searchTopClients, UserVO user, bool displayOnlyPrimaryWorkplace, OrgUnitVO selectedOrgUnit, bool filterByTag) {
            return PersonDO.Instance.search(columnList, personSearchObj, profilesSearchObj, visitSearchObj, targetSearchObj, messageSearchVO, segmentationSearchObj, searchTopClients, user, displayOnlyPrimaryWorkplace, selectedOrgUnit, filterByTag);
        }

        public static DataSet listByFirstLastNamesLetterDS(string pLastNameFirstLetter, Guid personId, Guid userId, bool onlyFromTG, DateTime activityDate, bool filterByTag) {
            return PersonDO.Instance.listByFirstLastNamesLetterDS(pLastNameFirstLetter, personId, userId, activityDate, onlyFromTG, false, filterByTag);
        }

        public static DataSet ListPersonsForUserActivities(UserVO owner, UserVO rep, DateTime date) {
            return PersonDO.Instance.ListPersonsForUserActivities(owner, rep, date);
        }

        public static DataSet searchFinance(IValueObject pSupplierVO, ContractSearchVO csVO) {
            return PersonDO.Instance.searchFinance(pSupplierVO, csVO);
        }

        /// <summary>
        /// Findet Daten einer Person und eines Arbeitsplatzes, der Wert der Person ID muß schon gesetzt sein
        /// sucht nur nach der Person, falls der Paarameter addToWorkplaces = true, wird der gefundene Bereich eingefügt in die Vo.Workplaces
        /// </summary>
        public bool findWithWorkplace(bool loadFirstWorkplace, bool addToWorkplaces = false) {
            // Fills both the person and _workplace.Values in one call; loadFirstWorkplace is
            // passed straight through.
            var retVal = PersonDO.Instance.find(_vo, _workplace.Values, true, loadFirstWorkplace);
            if (addToWorkplaces)
                Values.Workplaces.Add(_workplace.Values);
            return retVal;
        }

        ///<summary>
        /// Sucht nach einer bestimmten Person über einem bestimmten Arbeitsplatz. Ist die Combination aus Person und Arbeitsplatz nicht bekannt, so 
        /// wird die zuerst gefundene Person gefunden die als primär an diesem Arbeitsplatz hinerlegt ist
        /// Der Arbeitsplatz muß mit Person in Beziehung stehn und nicht ungültig sein
        /// Niemals bekannte Daten vor dem Aufruf löschen, füt die Person sind es immer alle, für den Arbeitsplatz immer die Adress- u InstitutionsDaten
        ///</summary>
        public bool findByWorkplace(Guid pWorkplaceId) {
            // The person is reset to empty so that only the workplace id drives the lookup; the
            // existing WorkplaceBO is kept but its values are replaced.
            _vo = new PersonVO();
            _workplace.Values = new WorkplaceVO(pWorkplaceId);
            return findWithWorkplace(false);
        }

        /// <summary>
        /// Findet alle Daten zur Person + UserStructure wenn gewünscht
        /// </summary>
        public bool find(bool loadUserStructure = true) {
            // find over DO
            if (PersonDO.Instance.find(_vo)) {
                // loadUserStructure only enables setLinkedStaticObjects, which is still gated by
                // SetStaticLinkedObjects.
                if (loadUserStructure) {
                    setLinkedStaticObjects();
                }
                return true;
            }
            return false;
        }

        public bool find(Guid pId) {
            // Discards the current person data; find() defaults to loading the linked objects.
            _vo = new PersonVO(pId);
            return find();
        }

        /// <summary>
        /// Findet alle Daten einer Person auf Basis der IDNo.
        /// Da auch dramerex gesetzen Ausweisnummern eindeutige Zusammenhänge aller Ausweisnummern bestehen, kann jede davon als Schlüssel verwendet werden, sofern sie nicht NULL ist.
        /// </summary>
        public bool findByIdNo() {
            // find over DO
            if (PersonDO.Instance.findByIdNo(_vo)) {
                // Linked objects are resolved on every hit, subject only to the
                // SetStaticLinkedObjects flag.
                setLinkedStaticObjects();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Findet alle Daten einer NIcht Gelöschten Person auf Basis der IDNo.
        /// Da auch dramerex gesetzen Ausweisnummern eindeutige Zusammenhänge aller Ausweisnummern bestehen, kann jede davon als Schlüssel verwendet werden, sofern sie nicht NULL ist.
        /// </summary>
        public static PersonVO findByIdNo(string idNo1, string idNo2, string idNo3) {
            // find over DO
            var person = new PersonVO();
            // All three numbers are copied onto a fresh VO; the static variant returns it
            // unresolved, or null when nothing matches.
            person.IdNo1 = idNo1;
            person.IdNo2 = idNo2;
            person.IdNo3 = idNo3;
            if (PersonDO.Instance.findByIdNo(person)) {
                return person;
            }
            return null;
        }

        public bool save(UserVO pChangeUser) {
            return PersonDO.Instance.save(_vo, pChangeUser);
        }

        public void loadOrgUnits() {
            // The related-item list is copied into a new ArrayList.
            _vo.OrgUnits = new ArrayList(OrgUnitBO.getListForRelatedItem(this._vo));
        }

        public void loadGeoUnits() {
            // Geo units are fetched by person id alone.
            _vo.GeoUnits = GeoUnitBO.getListForRelatedItem(_vo.Id);
        }

        public List<WorkplaceVO> ListAllWorkplaces(bool loadDeactivated = false) {
            return PersonDO.Instance.FindAllWorkplaces(_vo, loadDeactivated);
        }

        public List<PersonVO> listSubordinates() {
            // Values.Type must be set; area managers and representatives both pass onlyRep = true.
            bool onlyRep = Values.Type.IsAreaManager || Values.Type.IsRepresentative;
            return PersonDO.Instance.listSubordinates(this._vo, onlyRep, null);
        }

        public static List<PersonVO> listAllRepresentatives() {
            return PersonDO.Instance.listRepresentatives();
        }

        public static ArrayList listBum() {
            return PersonDO.Instance.listBum();
        }

        public static List<PersonVO> listAllUsers() {
            return PersonDO.Instance.listAllUsers();
        }

        public static List<BERelationREPMANAGERVO> ListManagers() {
            return PersonDO.Instance.ListManagers();
        }

        public static List<PersonVO> List() {
            return PersonDO.Instance.List();
        }

        public string getCompletePrintName() {
            return _vo.getAutoPrintName();
        }

        public static PersonVO.PersonGender mapGenderKey(string pKey) {
            return PersonDO.Instance.mapGenderKey(pKey);
        }

        public static string mapGenderEnum(PersonVO.PersonGender pGender) {
            return PersonDO.Instance.mapGenderEnum(pGender);
        }
        #endregion

        #region Private Methods
        public bool loadManager() {
            // The return value is PersonDO's result, and the manager's relation type is then
            // replaced by the cached RelTypeSL entry.
            var retVal = PersonDO.Instance.loadManager(this._vo);
            if (_vo.Manager != null && _vo.Manager.RelType != null)
                _vo.Manager.RelType = StaticLists.RelTypeSL.Instance.getItemById(_vo.Manager.RelType.Id);
            return retVal;
        }

        private void setLinkedStaticObjects() {
            // With the flag off, none of the linked objects are touched.
            if (!_SetStaticLinkedObjects) {
                return;
            }

            if (_vo.Type != null) {
                _vo.Type = DramerexTypeSL<PersonTypeVO, DramerexTypeSL<PersonTypeVO>>.Instance.GetItemById(_vo.Type.Id);
            }

            // Lists that already hold entries are kept as they are; OrgUnits and GeoUnits must not
            // be null.
            if (_vo.OrgUnits.Count == 0) {
                this.loadOrgUnits();
            }

            if (_vo.GeoUnits.Count == 0) {
                this.loadGeoUnits();
            }

            // Loads the manager only when none is set, so repeated calls do not query again.
            if (_vo.Manager == null) {
                this.loadManager();
            }
        }

        public static List<PersonBO> FullSearch(string search, bool showPrimaryWorkplace, bool showactivedWorkplace, int resultCount, UserVO owner, bool tgOnly, bool filterByTag) {
            DataSet persons = PersonDO.Instance.FullSearch(search, showPrimaryWorkplace, showactivedWorkplace, resultCount, owner, tgOnly, false, filterByTag);
            // No result or no table yields an empty list, never null.
            if (persons == null || persons.Tables.Count == 0) {
                return new List<PersonBO>();
            }

            // resultCount 0 means all rows. Example: limit 5 with 3 rows gives 3, and limit 5 with
            // 10 rows gives 5.
            int count = resultCount == 0 || resultCount > persons.Tables[0].Rows.Count ? persons.Tables[0].Rows.Count : resultCount;
            List<PersonBO> retVal = new List<PersonBO>();
            for (int i = 0; i < count; i++) {
                // Each row must carry non-null PERSON_ID and WORKPLACE_ID values, or the Guid
                // casts throw; the workplace is also appended to Values.Workplaces.
                PersonBO personBO = new PersonBO((Guid)persons.Tables[0].Rows[i]["PERSON_ID"], (Guid)persons.Tables[0].Rows[i]["WORKPLACE_ID"]);
                personBO.Values.Type = DramerexTypeSL<PersonTypeVO, DramerexTypeSL<PersonTypeVO>>.Instance.GetItemById(personBO.Values.Type.Id);
                // Runs find (and with it setLinkedStaticObjects) and loads the workplace with all
                // details; the home address is not loaded.
                personBO.ensureLoaded(true, true);
                if (personBO.Workplace.HasInstitutionUnit) {
                    // The InstitutionUnitBO exists only for this load call and is not kept.
                    new InstitutionUnitBO(personBO.Workplace.Values.InstitutionUnit).ensureLoaded(true);
                }
                retVal.Add(personBO);
            }

            return retVal;
        }

        /// <summary>
        /// Überein stimmungen werden unabhängig von Gross- u Kleinschreibung ermittelt
        /// </summary>
        /// <returns>Betroffene Werte auf Person und Arbeitsplatz</returns>
        public static List<PersonVO> SearchAT(string pFirstName, string pLastName, string pAddress, string pCity, string pId, List<Guid> pUsers) {
            return PersonDO.Instance.SearchAT(pFirstName, pLastName, pAddress, pCity, pId, pUsers);
        }

        public void DeleteLogical(UserVO changeUser) {
            PersonDO.Instance.DeleteLogical(Values, changeUser);
        }

        public void MergeWith(PersonVO toDie) {
            PersonDO.Instance.MergeWith(Values, toDie);
        }

        public Dictionary<string, int> EntityInfo() {
            return PersonDO.Instance.EntityInfo(Values);
        }

        public static List<PersonBO> FindChangedPersons(DateTime date) {
            var ds = Data.Sql.PersonDO.Instance.FindChangedPersons(date);
            if (ds == null || ds.Tables.Count == 0) {
                return new List<PersonBO>();
            }

            var persons = new List<PersonBO>();
            foreach (DataRow row in ds.Tables[0].Rows) {
                var personBO = new PersonBO();
                // One row holds person, workplace, address and institution columns, so every
                // populate call reads the same DataRow.
                Data.Sql.PersonDO.Instance.populateVO(personBO.Values, row, false);
                personBO.Values.Type = DramerexTypeSL<PersonTypeVO, DramerexTypeSL<PersonTypeVO>>.Instance.GetItemById(personBO.Values.Type.Id);

                // Fills personBO.Workplace, which the parameterless constructor left out of
                // Values.Workplaces, so that list does not gain this workplace.
                Data.Sql.WorkplaceDO.Instance.populateVO(personBO.Workplace.Values, row);
                Data.Sql.AddressDO.Instance.populateVO(personBO.Workplace.Values.Address, row);
                Data.Sql.InstitutionDO.Instance.populateVO(personBO.Workplace.Values.Institution, row, false);

                // Each referenced object is replaced by its cached static-list entry, matched by
                // object reference.
                personBO.Workplace.Values.Address.GeoUnit = GeoUnitSL.Instance.getDistrictByObjRef(personBO.Workplace.Values.Address.GeoUnit);
                personBO.Workplace.Values.Specialization1 = SpecializationSL.Instance.getItemByObjRef(personBO.Workplace.Values.Specialization1);
                personBO.Workplace.Values.Specialization2 = SpecializationSL.Instance.getItemByObjRef(personBO.Workplace.Values.Specialization2);
                personBO.Workplace.Values.Specialization3 = SpecializationSL.Instance.getItemByObjRef(personBO.Workplace.Values.Specialization3);
                personBO.Workplace.Values.Position = PositionSL.Instance.getItemByObjRef(personBO.Workplace.Values.Position);

                // Only workplaces that carry an institution unit trigger the extra load.
                if (personBO.Workplace.Values.InstitutionUnit != null) {
                    new InstitutionUnitBO(personBO.Workplace.Values.InstitutionUnit).ensureLoaded(true);
                }

                persons.Add(personBO);
            }
            return persons;
        }

        public static DataSet searchOnlyPersonalFinance(IValueObject SupplierVO, ContractSearchVO csVO) {
            return PersonDO.Instance.searchOnlyPersonalFinance(SupplierVO, csVO);
        }

        public bool OouAllowsAction(OouModuleSetting ms, SectionType section, ActionType action) {
            // The action is allowed unless a profile is set, the section/action pair is denied,
            // and the person's profile value is among the rejected values. Example: pair denied,
            // value "X", rejected {"X"} gives false; value "Y" gives true.
            if (!ms.ProfileId.HasValue) return true;
            if (!ms.DeniedActions.Contains(new KeyValuePair<SectionType, ActionType>(section, action))) return true;
            var ptvs = DynFldItemBO.findValue(ms.ProfileId.Value, _vo.Id);
            // A person with no value for the profile is allowed.
            if (ptvs == null) return true;
            return !ms.RejectedValues.Contains(ptvs.GetValueString());
        }

        public List<GeneralNodeDto> FindRelations(UserVO owner) => PersonDO.Instance.FindRelations(Values, owner);
        public List<GeneralEntityDto> GetOverview(UserVO owner) {
            var result = PersonDO.Instance.GetOverview(this.Values, owner);

            // Runs after the PersonDO call and resolves the type and the first workplace's
            // Specialization1; Workplaces must hold at least one entry.
            Values.Type = DramerexTypeSL<PersonTypeVO, DramerexTypeSL<PersonTypeVO>>.Instance.GetItemById(Values.Type.Id);
            // The ?. and ?? only guard a null Specialization1; the lookup still runs in that case.
            Values.Workplaces[0].Specialization1 = SpecializationSL.Instance.getItemById(Values.Workplaces[0].Specialization1?.Id ?? Guid.Empty);

            return result;
        }

        public static bool SyncSave(DataRow pRow) {
            return PersonDO.Instance.SyncSave(pRow);
        }

        public static DataSet GetEntityCounts(
            Guid refBE,
            Guid? ownerId = null,
            List<Guid> coStates = null,
            List<Guid> toStates = null,
            DateTime? dateFrom = null,
            DateTime? dateTo = null) {
            return PersonDO.Instance.GetEntityCounts(refBE, ownerId, coStates, toStates, dateFrom, dateTo);
        }

        public static void GetCustomDisplayName(Guid personId, string PersonDisplayNameQuery, out string DisplayName, out string ToolTip) {
            PersonDO.Instance.GetCustomDisplayName(personId, PersonDisplayNameQuery, out DisplayName, out ToolTip);
        }

        public static string getEmailWork(Guid personId) {
            // Deactivated workplaces are excluded.
            var works = PersonDO.Instance.FindAllWorkplaces(new PersonVO(personId), false);
            // Primary workplaces come first; empty emails are skipped, and the rest are trimmed,
            // de-duplicated and joined with ";", so "A " and "A" count once.
            return string.Join(";", works.OrderByDescending(w => w.Primary).Where(w => !string.IsNullOrEmpty(w?.Address?.EmailWork)).Select(w => w.Address.EmailWork.Trim()).Distinct());
        }

        public static bool IsInUserTags(Guid userId, Guid personId) {
            return PersonDO.Instance.IsInUserTags(userId, personId);
        }
    }

    #endregion
}
