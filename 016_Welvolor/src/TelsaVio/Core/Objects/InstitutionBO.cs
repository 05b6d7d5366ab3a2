using System;
using System.Collections;
using System.Collections.Generic;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.CombinedVOs;
using TelsaVio.Core.Values.SearchObjects;
using TelsaVio.Data.Sql;
using TelsaVio.Shared;
using System.Data;
using System.Linq;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using welvolor.dalnetix.Core.Values.RelationMap;
using System.Globalization;

namespace TelsaVio.Core.Objects
{
    /// <summary> Representation of internal business object </summary>
    public class InstitutionBO : IBusinessObject
    {
        private InstitutionVO _vo;

        public InstitutionUnitBO InstitutionUnit { get; set; } = new InstitutionUnitBO();
        

        /// <summary> Create Business object with new Value object </summary>
        public InstitutionBO()
        {
            _vo = new InstitutionVO();
        }

        /// <summary> Create Business object with new Value object initialized to supplementary
        /// identification </summary>
        public InstitutionBO(Guid pInstitutionId)
        {
            _vo = new InstitutionVO(pInstitutionId);
        }

        /// <summary> Create Business object with specific Value object </summary>
        public InstitutionBO(InstitutionVO pVO)
        {
            _vo = pVO == null ? new InstitutionVO() : pVO;
            setLinkedStaticObjects();
        }

        /// <summary> Value object providing object field access </summary>
        public InstitutionVO Values
        {
            get { return _vo; }
            set { _vo = value; }
        }

        public IValueObject ValuesVO
        {
            get { return _vo; }
        }

        /// <summary> Determinate if business object is completely initialized </summary>
        /// <value> Return true if no information could be in persisted place </value>
        public bool IsNew
        {
            get { return _vo.IsNew; }
        }

        /// <summary> Determinate if business object is completely initialized </summary>
        /// <value> Returns true if business object contains all informations available in persisted place </value>
        public bool IsLoaded
        {
            get { return _vo.IsLoaded; }
        }

        public string InstitutionTypeCaption
        {
            get { return _vo.Type == null ? "" : _vo.Type.TypeName; }
        }

        public bool HasAddress
        {
            get { return _vo.Address != null; }
        }

        public bool HasDistrict
        {
            get { return _vo.Address != null &&
                         _vo.Address.GeoUnit != null &&
                         !_vo.Address.GeoUnit.IsNew;
            }
        }

        public bool ensureLoaded()
        {
            if (_vo.IsNew) return false;
            if (!_vo.IsLoaded)
            {
                if (!find()) return false;
            }
            return true;
        }

        /// <summary> Find enrichment information in persisted place </summary>
        public bool find()
        {
            if (InstitutionDO.Instance.find(_vo, true))
            {
                setLinkedStaticObjects();
                return true;
            }

            return false;
        }

        /// <summary> Find enrichment information in persisted place using specific identification </summary>
        /// <param name="pId">Instance identification</param>
        public bool find(Guid pId)
        {
            _vo = new InstitutionVO(pId);
            return find();
        }

        public bool findByIdno()
        {
            return InstitutionDO.Instance.findByIdNo(_vo);
        }

        public static InstitutionVO findByIdNoWithAddress(string idNo1, string idNo2, string idNo3)
        {
            return InstitutionDO.Instance.findByIdNoWithAddress(idNo1, idNo2, idNo3).FirstOrDefault();
        }

        public static List<InstitutionVO> findByNameWithAddress(string pName, string pAddress)
        {
            return InstitutionDO.Instance.findByNameWithAddress(pName, pAddress);
        }

        public bool findByVDL()
        {
            return InstitutionDO.Instance.findByVDL(_vo);
        }

        /// <summary>
        /// Vracia zoznam inštitúcií podľa iterovaného reťazca Názvu a start dátumu úkonu
        /// </summary>
        /// <param name="pNameFirstLetter">Prvé písmená názvu alebo #</param>
        /// <param name="personId">Id osoby ku ktorej má byť inštitúcia zobrazená</param>
        /// <param name="userId">Id usera, ktorý filtruje federálne inštitúcie</param>
        /// <param name="filterOnlyInTG"></param>
        /// <param name="activityDate"></param>
        /// <param name="filterByTag"></param>
        /// <returns>Dataset s Id a zobrazovacím reťazcom</returns>
        public static DataSet listByFirstNamesLetterDS(string pNameFirstLetter, Guid personId, Guid userId, bool filterOnlyInTG, DateTime activityDate, bool filterByTag)
        {
            return InstitutionDO.Instance.listByFirstNamesLetterDS(pNameFirstLetter, personId, userId, filterOnlyInTG, activityDate, filterByTag);
        }

        public static DataSet ListInstitutionsForUserActivities(UserVO owner, UserVO rep, DateTime date)
        {
            return InstitutionDO.Instance.ListInstitutionsForUserActivities(owner, rep, date);
        }

        /// <summary> Save business object. Data are persisted under checking rules for allowed identification. </summary>
        /// <param name="pChangeUser">Requested attempt source of audit trail</param>
        /// <returns>True if save salve was successfull</returns>
        public bool save(UserVO pChangeUser)
        {
            return InstitutionDO.Instance.save(_vo, pChangeUser);
        }

        public static DataSet search(InstitutionSearchVO pSearchObj)
        {
            return InstitutionDO.Instance.search(pSearchObj);
        }

        public static DataSet search(List<string> pColumnList,
            InstitutionSearchVO pInstitutionSearchObj, ProfileSearchVO pProfileSearchObj,
            VisitSearchVO pVisitSearchObj, TargetSearchVO pTargetSearchObj, MessageSearchVO pMessageSearchObj,
            bool pSearchTopClients, UserVO user, OrgUnitVO selectedOrgUnit, bool filterByTag)
        {
            return InstitutionDO.Instance.search(pColumnList, pInstitutionSearchObj, pProfileSearchObj, pVisitSearchObj, pTargetSearchObj, pMessageSearchObj, pSearchTopClients, user, selectedOrgUnit, filterByTag);
        }

        public string getDistrictName()
        {
            if (_vo.Address == null || _vo.Address.GeoUnit == null) return "";
            if (!_vo.Address.GeoUnit.IsLoaded)
                _vo.Address.GeoUnit = GeoUnitSL.Instance.getDistrictById(_vo.Address.GeoUnit.Id);
            return _vo.Address.GeoUnit.GeoUnitName;
        }
        public string getAddressName()
        {
            if (_vo.Address == null) return "";
            return _vo.Address.PrintName;
        }

        public DataSet getPersonsListDS()
        {
            return PersonDO.Instance.listForInstitutionDS(_vo.Id, true);
        }

        public IEnumerable<PersonVO> getPersonsList(bool onlyActive = true)
        {
            var personTable = PersonDO.Instance.listForInstitutionDS(_vo.Id, onlyActive);

            var personList = new List<PersonVO>(0);

            // Each row yields only an id and a position key, and find then fills in the rest. That
            // costs one extra lookup per person.
            foreach (DataRow @personRow in personTable.Tables[0].Rows)
            {
                var personVO = new PersonVO
                {
                    Id = (Guid)@personRow["Pers_Id"],
                    PositionKey = personRow["Position_Key"].ToString()
                };
                PersonDO.Instance.find(personVO);
                personList.Add(personVO);
            }

            return personList;
        }

        public IEnumerable<PersonVO> getPersonsListOrderedBySpec()
        {
            var personTable = PersonDO.Instance.listForInstitutionDS(_vo.Id, true);

            var personList = new List<PersonVO>(0);
            var ordList = new List<PersonVO>();

            foreach (DataRow @personRow in personTable.Tables[0].Rows)
            {
                var personVO = new PersonVO
                {
                    Id = (Guid)@personRow["Pers_Id"],
                    PositionKey = personRow["Position_Key"].ToString()
                };
                PersonDO.Instance.find(personVO);
                personVO.Workplaces = PersonDO.Instance.FindAllWorkplaces(personVO, false);
                personList.Add(personVO);
            }

            ordList = new List<PersonVO>();
            // Persons whose first workplace has the specialization with this fixed id are listed
            // first.
            var docId = new Guid("B2AD01CB-48A0-4B7B-9A61-E7090D0E8DDD");
            foreach (var p in personList.ToList())
            {
                // Only the first workplace of each person is checked, and the loop stops at the
                // first match, so at most one person is moved to the front. A person whose
                // Workplaces list is empty is skipped here.
                if (p.Workplaces != null && p.Workplaces.Count > 0 && p.Workplaces[0].Specialization1 != null && p.Workplaces[0].Specialization1.Id == docId)
                {
                    ordList.Add(p);
                    break;
                }
            }
            // Everyone else keeps the order returned by listForInstitutionDS. Contains compares by
            // reference, so the person already placed first is not added twice.
            foreach (var p in personList.ToList())
            {
                if (!ordList.Contains(p))
                    ordList.Add(p);
            }


            return personList = ordList;
        }

        public void loadChain()
        {
            // Each list is loaded only while it is still null, so repeated calls reuse the cached
            // chain. ChainLoaded is set even when the loads leave the lists unchanged.
            if (Values.ChainMembers == null)
            {
                InstitutionDO.Instance.loadChainMembers(Values);
                // Members are sorted once, at load time. Members added later are appended and left
                // unsorted.
                Values.ChainMembers.Sort(new InstitutionVO.InstitutionSortComparer());
            }

            if (Values.ChainProviders == null)
            {
                InstitutionDO.Instance.loadChainProviders(Values);
            }

            Values.ChainLoaded = true;
        }

        public bool addChainProvider(InstitutionVO pProviderVO, UserVO pChangeUser, bool save)
        {

            loadChain();

            // A provider is rejected when it is already a provider, already a member, or this
            // institution itself. In any of these cases false is returned and nothing is written.
            foreach (InstitutionVO i in Values.ChainProviders)
            {
                if (i.Id.Equals(pProviderVO.Id)) return false;
            }

            foreach (InstitutionVO i in Values.ChainMembers)
            {
                if (pProviderVO.Id.Equals(i.Id)) return false;
            }

            // Ma byt provider len iny ako tento objekt
            if (pProviderVO.Id.Equals(Values.Id)) return false;

            // With save false only the in-memory list changes, and the store is left as it was.
            if (save)
            {
                InstitutionDO.Instance.addChainProvider(Values, pProviderVO, pChangeUser);
            }

            Values.ChainProviders.Add(pProviderVO);
            return true;
        }

        public void addChainMember(ArrayList pMemberList, UserVO pChangeUser, bool save)
        {
            loadChain();

            // The candidates are copied so that entries can be removed from the copy while the
            // caller's list is being iterated.
            var saveList = new ArrayList();

            // nech nepridavam aktualny kolekci
            foreach (InstitutionVO i in pMemberList)
            {
                saveList.Add(i);
            }


            // Moze to byt nejaky Member - preskoc
            foreach (InstitutionVO i in Values.ChainMembers)
            {
                foreach (InstitutionVO i2 in pMemberList)
                {
                    if (i2.Id.Equals(i.Id))
                    {
                        saveList.Remove(i2);
                    }
                }
            }

            // Moze to byt nejaky Provider - preskoc
            foreach (InstitutionVO i in Values.ChainProviders)
            {
                foreach (InstitutionVO i2 in pMemberList)
                {
                    if (i2.Id.Equals(i.Id))
                    {
                        saveList.Remove(i2);
                    }
                }
            }

            foreach (InstitutionVO i in pMemberList)
            {
                // Ma byt member len iny ako tento objekt
                if (i.Id.Equals(Values.Id))
                {
                    saveList.Remove(i);
                }
            }

            // Every candidate that survives is written one by one when save is set. Duplicates
            // inside the caller's list itself are not filtered out.
            foreach (InstitutionVO i2 in saveList)
            {
                if (save)
                {
                    InstitutionDO.Instance.addChainMember(Values, i2, pChangeUser);
                }

                Values.ChainMembers.Add(i2);
            }
        }

        public bool addChainMember(InstitutionVO pMember, UserVO pChangeUser, bool save)
        {
            loadChain();

            foreach (InstitutionVO i in Values.ChainMembers)
            {
                if (pMember.Id.Equals(i.Id)) return false;
            }

            foreach (InstitutionVO i in Values.ChainProviders)
            {
                if (pMember.Id.Equals(i.Id)) return false;
            }

            // Ma byt member len iny ako tento objekt
            if (pMember.Id.Equals(Values.Id)) return false;

            if (save)
            {
                InstitutionDO.Instance.addChainMember(Values, pMember, pChangeUser);
            }

            Values.ChainMembers.Add(pMember);
            return true;
        }

        /// <summary> remove chain provider (from DB, and local) </summary>
        public bool removeChainProvider(InstitutionVO pProviderVO, UserVO pChangeUser, bool save)
        {

            loadChain();

            bool founded = false;
            // The check matches by Id, but Remove below removes by reference. A different instance
            // with the same Id therefore returns true while the local list stays unchanged.
            foreach (InstitutionVO i in Values.ChainProviders)
            {
                if (i.Id.Equals(pProviderVO.Id)) founded = true;
            }

            // Nebola najdena v provideroch - nema co removovat
            if (!founded) return false;

            if (save)
            {
                InstitutionDO.Instance.removeChainProvider(Values, pProviderVO, pChangeUser);
            }

            Values.ChainProviders.Remove(pProviderVO);
            return true;
        }

        /// <summary> remove one or more members from list </summary>
        public void removeChainMember(ArrayList pMemberList, UserVO pChangeUser, bool save)
        {
            loadChain();

            // kolekcia, prvkov ktore su v zozname v parmetroch a teda aktualne su aj v DB
            var saveList = new ArrayList();

            // nech nepridavam aktualny kolekci
            foreach (InstitutionVO i in pMemberList)
            {
                saveList.Add(i);
            }


            // Odhada sa (preskoci) ten prvok zo zoznamu parametrov, ktory nie je v ChainMemberoch
            InstitutionVO memberFounded;
            // Entries that are not current members are dropped, so only existing members are
            // removed from the store.
            foreach (InstitutionVO i in pMemberList)
            {
                memberFounded = i;
                foreach (InstitutionVO i2 in Values.ChainMembers)
                {
                    if (i.Id.Equals(i2.Id))
                    {
                        memberFounded = null;
                    }
                }

                // ak nebol v prvkoch v DB, odober z kolekcie aktualnej
                if (memberFounded != null)
                {
                    saveList.Remove(i);
                }
            }

            foreach (InstitutionVO i in saveList)
            {
                if (save)
                {
                    InstitutionDO.Instance.removeChainMember(Values, i, pChangeUser);
                }

                // Removal is by reference, so a caller instance that is not the cached member
                // object leaves the local list unchanged.
                Values.ChainMembers.Remove(i);
            }
        }

        public bool removeChainMember(InstitutionVO pMember, UserVO pChangeUser, bool save)
        {
            loadChain();

            bool founded = false;
            foreach (InstitutionVO i in Values.ChainMembers)
            {
                if (pMember.Id.Equals(i.Id)) founded = true;
            }

            // Nebol najdeny medzi membermi - nema co removovat
            if (!founded) return false;

            if (save)
            {
                InstitutionDO.Instance.removeChainMember(Values, pMember, pChangeUser);
            }

            // As above, a caller instance that is not the cached object is removed in the store
            // but remains in the local list.
            Values.ChainMembers.Remove(pMember);
            return true;
        }

        /// <summary> list of institutions that are in this provider's chain but it is no longer in TG in time
        /// when first visit was taken in that provider
        /// when same instituion is used in more than one visits, results are distinct'd at before return </summary>
        public List<InstitutionForMergeCVO> ListInstitutionsForMerge()
        {
            return InstitutionDO.Instance.ListInstitutionsForMerge();
        }

        /// <summary> Vracia zoznam vazieb inštítúcie do inštitucionalnej jednotky (s info o typ. väzbe podľa default CK)</summary>
        public DataSet getInstitutionUnitListDS()
        {
            return InstitutionUnitDO.Instance.listForInstitutionDS(_vo.Id);
        }

        /// <summary>
        /// Type and district are swapped for the shared static-list instances by Id, which replaces
        /// the partially filled objects loaded with the record.
        /// </summary>
        void setLinkedStaticObjects()
        {
            if (_vo.Type != null)
            {
                _vo.Type =
                    DramerexTypeSL<InstitutionTypeVO>.Instance.GetItemById(_vo.Type.Id);
            }

            if (_vo.Address?.GeoUnit != null)
            {
                _vo.Address.GeoUnit = GeoUnitSL.Instance.getDistrictById(_vo.Address.GeoUnit.Id);
            }
        }

        public static List<InstitutionVO> FindAllVDL()
        {
            return InstitutionDO.Instance.FindAllVDL();
        }

        public static List<InstitutionVO> FindByType(string typeKey)
        {
            var type = DramerexTypeSL<InstitutionTypeVO>.Instance.GetItemByKey(typeKey);
            return type != null ? FindByType(type) : null;
        }

        public static List<InstitutionVO> FindByType(InstitutionTypeVO type)
        {
            return InstitutionDO.Instance.FindByType(type);
        }

        public static IEnumerable<InstitutionVO> ListWithAddresses()
        {
            return InstitutionDO.Instance.ListWithAddresses();
        }

        public static List<InstitutionVO> ListForTypeWithAddresses(Guid pInstTypeId)
        {
            return InstitutionDO.Instance.ListForTypeWithAddresses(pInstTypeId);
        }

        public static List<InstitutionVO> FullSearch(string search, int resultCount, UserVO owner, bool tgOnly,
            bool onlyActive, bool filterByTag)
        {
            var results = InstitutionDO.Instance.FullSearch(search, resultCount, owner, tgOnly, onlyActive, filterByTag);
            foreach (var result in results)
            {
                // Type is dereferenced without a null check. Each result gets its chain loaded,
                // and its first provider is loaded fully so it can be displayed.
                result.Type = DramerexTypeSL<InstitutionTypeVO>.Instance.GetItemById(result.Type.Id);
                new InstitutionBO(result).loadChain();
                if (result.ChainProviders?.Count > 0)
                    new InstitutionBO((InstitutionVO)result.ChainProviders[0]).ensureLoaded();
            }

            return results;
        }

        public static List<InstitutionWithProfilesVO> SearchAT(string pName, string pAddress, string pCity, string pId, List<Guid> pUsers, string zipCode = null, string pSearchText = null, List<Guid> pTargetGroups = null)
        {
            return InstitutionDO.Instance.SearchAT(pName, pAddress, pCity, pId, pUsers, zipCode, pSearchText, pTargetGroups);
        }

        public void MergeWith(InstitutionVO toDie, bool preserveDeletedIdNo1 = false)
        {
            // Both records must exist and be loaded. If either is missing, the merge silently does
            // nothing.
            if (!new InstitutionBO(toDie).ensureLoaded()) return;
            if (!this.ensureLoaded()) return;
            // Only one of the two institutions may carry a VDL code, otherwise the merge is
            // refused.
            if (Values.VDL!=null && toDie.VDL!=null) throw new BaseException("Both institutions have VDL codes! Can't merge");

            InstitutionDO.Instance.MergeWith(Values, toDie, preserveDeletedIdNo1);
        }

        public Dictionary<string, int> EntityInfo()
        {
            return InstitutionDO.Instance.EntityInfo(Values);
        }

        public void DeleteLogical(UserVO changeUser)
        {
            InstitutionDO.Instance.DeleteLogical(Values, changeUser);
        }

        public List<InstitutionVO> FindInstitutionWithSameValue()
        {
            var settingsModule = new UpdateRequestModuleSetting();
            // When the duplicity setting cannot be found, no duplicates are reported at all.
            if (!new ModuleSettingBO(settingsModule).FindByKey(settingsModule.SettingsKey)) return new List<InstitutionVO>();
            var result = new List<InstitutionVO>();
            foreach (var setting in settingsModule.InstitutionColumnDuplicityWarning)
            {
                object value;
                switch (setting)
                {
                    case "ICO_0012":
                        value = Values.Ico;
                        break;
                    case "DIC_0012":
                        value = Values.Dic;
                        break;
                    case "IBAN_0012":
                        value = Values.IBAN;
                        break;
                    case "IDNO2_0012":
                        value = Values.IdNo2;
                        break;
                    default:
                        // The configured keys must be among the four handled here. Any other key
                        // aborts the whole check.
                        throw new NotImplementedException($"Column name '{setting}' is not supported.");
                }

                // Null values are skipped, so an empty field never matches other records.
                if (value != null)
                {
                    result.AddRange(InstitutionDO.Instance.FindByColumnValue(setting, value));
                }
            }
            
            // Distinct relies on the equality of InstitutionVO. A record matched by several
            // columns is listed once only if that equality holds for its instances.
            return result.Distinct().ToList();
        }

        public static List<InstitutionVO> FindChangedInstitutions(DateTime date)
        {
            var results = InstitutionDO.Instance.FindChangedInstitutions(date);
            foreach (var result in results)
            {
                result.Type = DramerexTypeSL<InstitutionTypeVO>.Instance.GetItemById(result.Type.Id);
                // Address and GeoUnit are dereferenced without null checks for every changed
                // institution.
                result.Address.GeoUnit = GeoUnitSL.Instance.getDistrictByObjRef(result.Address.GeoUnit);
                new InstitutionBO(result).loadChain();
                if (result.ChainProviders?.Count > 0)
                    new InstitutionBO((InstitutionVO)result.ChainProviders[0]).ensureLoaded();
            }

            return results;
        }
        public List<GeneralNodeDto> FindRelations(UserVO owner)
        {
            return InstitutionDO.Instance.FindRelations(Values, owner);
        }
        public List<GeneralEntityDto> GetOverview(UserVO owner)
        {
            var overview = InstitutionDO.Instance.GetOverview(Values, owner);
            // Type is re-resolved after the overview is read, so the caller gets the shared type
            // instance.
            Values.Type = DramerexTypeSL<InstitutionTypeVO>.Instance.GetItemById(Values.Type.Id);
            return overview;
        }

        /// <summary>Vráti Dictionary, kde Key sú definované názvy replacementov a Value sú vytiahnuté hodnoty z db</summary>
        public Dictionary<string, object> BuildDictionaryForReplacements(PrintTemplateVO template)
        {
            var mergedDataSet = new DataSet();
            var ds = InstitutionDO.Instance.BuildDictionaryForReplacements(this.Values, template);

            // An empty result yields an empty dictionary, and in that case there is no
            // MergedDataSet key either.
            if (ds.Tables.Count == 0)
            {
                return new Dictionary<string, object>();
            }

            var result = new Dictionary<string, object>();

            foreach (DataRow row in ds.Tables[0].Rows)
            {
                // Nulls become empty strings. A value that cannot be converted keeps its raw text
                // because the exception is swallowed.
                var value = row["VALUE"] == DBNull.Value ? "" : row["VALUE"].ToString();
                try
                {
                    switch (row["Type"].ToString())
                    {
                        case "Date":
                            // Stored values are parsed invariantly but printed in the current
                            // culture's short date or number format.
                            value = Convert.ToDateTime(value, CultureInfo.InvariantCulture).ToShortDateString();
                            break;
                        case "DecimalNumber":
                            value = Convert.ToDecimal(value, CultureInfo.InvariantCulture).ToString();
                            break;
                    }
                }
                catch (Exception)
                {
                    // ignored
                }

                // Add throws on a duplicate placeholder name.
                result.Add(row["PLACEHOLDER"].ToString(), value);
            }

            // Druhy vracany dataset je 'TABLENAMES', tj. co maju byt nazvy ostatnych datasetov
            // Preto ich menujeme podla TABLENAMES
            if (ds.Tables.Count > 1)
            {
                for (var i = 0; i < ds.Tables[1].Rows.Count; i++)
                {
                    var tableName = ds.Tables[1].Rows[i][0].ToString();
                    // ked vraciaju v subdottazoch count 0, tak DS nevrati tabulku, preto overujeme
                    if (ds.Tables.Count > 2)
                    {
                        var dt = ds.Tables[2];
                        // The table is detached first, because a DataTable can belong to only one
                        // DataSet.
                        ds.Tables.Remove(dt);
                        dt.TableName = tableName;
                        mergedDataSet.Tables.Add(dt);
                    }
                }
            }

            result.Add("MergedDataSet", mergedDataSet);


            return result;
        }

        /// <summary> Vytvorí nový záznam inštitúcie, alebo prepíše atribúty stávajúceho inštitúcie ak zdrojový záznam
        /// pochádza zo satelitnej DB na základe záznamy upravenom v satelitnej DB </summary>
        public static bool SyncSave(DataRow pRow)
        {
            return InstitutionDO.Instance.SyncSave(pRow);
        }

        public void DeleteWorkplaces(UserVO changeUser)
        {
            InstitutionDO.Instance.DeleteWorkplaces(Values.Id, changeUser);
        }
        public static DataSet SearchPersons(InstitutionVO pInstitution, List<string> columnList)
        {
            return InstitutionDO.Instance.SearchPersons(pInstitution, columnList);
        }

        public static void GetCustomDisplayName(Guid institutionId, string InstitutionDisplayNameQuery, out string DisplayName, out string ToolTip)
        {
            InstitutionDO.Instance.GetCustomDisplayName(institutionId, InstitutionDisplayNameQuery, out DisplayName,
                out ToolTip);
        }

        public static bool IsInUserTags(Guid userId, Guid institutionId)
        {
            return InstitutionDO.Instance.IsInUserTags(userId, institutionId);
        }
    }
}
