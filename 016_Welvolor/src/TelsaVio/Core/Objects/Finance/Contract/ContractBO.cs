/*
 * Wraps a single ContractVO and carries out the contract's business rules on it: supplier and
 * provider filling, entry numbering and totals, state changes, loading, saving and validation.
 * Reads and writes go through ContractDO.Instance, and vocabulary items (states, types, cost
 * centers) are swapped for the shared instances held in the static lists. A typical edit loads
 * with find or ensureLoaded, changes entries, states or custom fields, checks with
 * CheckDataComplete, and finishes with save, which renumbers entries and reloads the VO. Module
 * settings come from an IContractService located on first use, and a set of static helpers reads
 * and writes the semicolon-separated person and institution target lists kept in custom field
 * values.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using Dalnetix.Core.Dao.Hibernate;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values.Finance.Contract;
using TelsaVio.Data.Sql.Finance.Contract;
using TelsaVio.Core.Values.SearchObjects;
using TelsaVio.Core.Objects.Finance;
using TelsaVio.Core.Values;
using System.Data;
using TelsaVio.Core.Values.Finance;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.Contract.Service.Contract;
using Dalnetix.Contract.Service.Contract.Dto;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.Finance.Contract;
using System.Globalization;
using System.Security.Cryptography;
using welvolor.Common.Utils;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.Finance.Contract;
using welvolor.dalnetix.Core.Objects.Finance.Contract.StaticLists;
using TelsaVio.Core.Objects;
using Seltevan.Common.Utils;

namespace TelsaVio.Core.Objects.Finance.Contract
{
    /// <summary>
    /// Every instance method reads and writes the one ContractVO held in _vo, so replacing Values
    /// or calling find(Guid) or findByNumber(String) swaps the whole state this object works on.
    /// </summary>
    public class ContractBO : IBusinessObject

    {
        /// <summary>
        /// Left null until ContractSettings first needs it, and then resolved once through the
        /// service locator under the name "ContractService".
        /// </summary>
        private IContractService _contractService { get; set; }
        private ContractVO _vo = new ContractVO();
        /// <summary>
        /// Starts as "WinClient" and can be reassigned by callers; no method here reads it.
        /// </summary>
        public string Source { get; set; } = "WinClient";

        /// <summary>
        /// DateTime.MinValue stands for "not set", the same sentinel the date checks below use for
        /// signature and state dates.
        /// </summary>
        public DateTime PotentialSignDate
        {
            get { return _potentialSignDate; }
            set { _potentialSignDate = value; }
        }

        DateTime _potentialSignDate = DateTime.MinValue;

        /// <summary>
        /// The service is located only once, but GetSetting is called again on every read of this
        /// property, so each use gets whatever the service returns at that moment.
        /// </summary>
        private ContractModuleSettingDto ContractSettings
        {
            get
            {
                if (_contractService == null)
                {
                    _contractService = Locator.Get<IContractService>("ContractService");
                }

                return _contractService.GetSetting();
            }
        }
        public String StateShiftParameter { get; set; }
        #region Constructors
        /// <summary>
        /// konstruktor po defaultu
        /// </summary>
        public ContractBO()
            : base()
        {
        }

        /// <summary>
        /// Konstruktor koji setuje VO kontrakta
        /// </summary>
        /// <param name="pVO">ContractVO koji ce se setovat</param>
        public ContractBO(ContractVO pVO)
            : this()
        {
            // A null argument gives a fresh empty ContractVO, so Values is never null right after
            // construction.
            _vo = (pVO == null) ? new ContractVO() : pVO;
        }
        #endregion

        #region Accessors
        public ContractVO Values
        {
            get { return _vo; }
            set { _vo = value; }
        }

        /// <summary>
        /// Exposes the same VO as Values, typed as IValueObject for code that handles business
        /// objects in general.
        /// </summary>
        public IValueObject ValuesVO
        {
            get { return _vo; }
        }

        public int NewEntryNo
        {	//generira redni broj za novu stavku
            get
            {
                // Scans DisplayEntries rather than Entries and returns the highest No plus one;
                // for numbers 1, 3 and 4 the result is 5, and with no entries it is 1.
                int max = 0;
                IEnumerator e = Values.DisplayEntries.GetEnumerator();
                while (e.MoveNext())
                {
                    int i = ((CoEntryVO)e.Current).No;
                    if (i > max) max = i;
                }
                return max + 1;
            }
        }

        public double Amount
        {	//returns the ammount on the contract
            get
            {
                // Sums Amount over DisplayEntries only; with no entries the total is 0.0.
                double iAmount = 0.0;
                IEnumerator e = Values.DisplayEntries.GetEnumerator();
                while (e.MoveNext())
                    iAmount += ((CoEntryVO)e.Current).Amount;
                return iAmount;
            }
        }

        // Metoda get_amount_without_entry (returns the ammount on the contract, but without selected entry).
        public double GetAmountWithoutEntry(CoEntryVO pCoEntry)
        {
            // Adds up every displayed entry whose Id differs from pCoEntry.Id, so for entries of
            // 100, 200 and 300 with the 200 one passed in, the result is 400; when pCoEntry is
            // null nothing is added and 0.0 comes back.
            double iAmount = 0.0;
            IEnumerator e = Values.DisplayEntries.GetEnumerator();
            while (e.MoveNext())
            {
                // The null test sits inside the loop, so a null argument skips every entry instead
                // of counting them all.
                if (pCoEntry != null)
                    if (!((CoEntryVO)e.Current).Id.Equals(pCoEntry.Id))
                        iAmount += ((CoEntryVO)e.Current).Amount;
            }
            return iAmount;
        }

        public List<TrialQuestionaireForContractDisplayObject> TrialQuestionairesForDisplay { get; set; }

        #endregion

        #region Methods
        /// <summary>
        /// metoda koja ucitava contract ukoliko nije novi i nije od prije ucitan. Vraca TRUE ako je contract ucitan
        /// i u suprotnom vraca FALSE
        /// </summary>
        /// <returns>bool</returns>
        public bool ensureLoaded()
        {
            // A new contract has nothing stored yet, so no query is made and false is returned; an
            // already loaded one returns true without touching storage.
            if (Values.IsNew)
                return false;
            return (Values.IsLoaded) ? true : find();
        }

        /// <summary>
        /// BeSupplier is assigned before the type test, so it keeps the given value even when the
        /// method returns false for something that is neither an institution nor a person.
        /// </summary>
        public bool fillWithSupplier(IValueObject beSupplier)
        {
            _vo.BeSupplier = beSupplier;
            if (beSupplier is InstitutionVO)
            {
                InstitutionVO instSupplier = (InstitutionVO)beSupplier;
                _vo.Supplier = instSupplier.CompanyName;
                _vo.Address = instSupplier.Address;
                // Street, city and zip are copied as separate values next to the Address
                // reference, so they can later be changed on their own through write-through
                // custom fields.
                _vo.Street = instSupplier.Address.AddressLine1;
                _vo.City = instSupplier.Address.City ;
                _vo.Zip = instSupplier.Address.Zip;

                // Provider data depends on the institution just stored in BeSupplier, so this call
                // has to follow that assignment.
                LoadProviderData();

                return true;
            }
            else if (beSupplier is PersonVO)
            {
                PersonVO personSupplier = (PersonVO)beSupplier;

                // The flag is set before PrintName is read, so the supplier name comes from the
                // print name with the override in effect.
                personSupplier.IsPrintNameOverriden = true;

                _vo.Supplier = personSupplier.PrintName;
                _vo.Person = personSupplier;

                if (personSupplier.Workplaces != null && personSupplier.Workplaces.Count > 0)
                {
                    // Ordering by the boolean Primary descending puts a primary workplace first;
                    // when none is primary the first workplace in list order is used.
                    var workPlace = personSupplier.Workplaces.OrderByDescending(w => w.Primary).FirstOrDefault();

                    // When the chosen workplace has no address, the address fields keep whatever
                    // values they had before.
                    if(workPlace != null && workPlace.Address != null)
                    {
                        _vo.Address = workPlace.Address;
                        _vo.Street = workPlace.Address.AddressLine1;
                        _vo.City = workPlace.Address.City;
                        _vo.Zip = workPlace.Address.Zip;
                    }
                }
                
                return true;
            }
            return false;
        }

        /// <summary>
        /// Clears the supplier name, address parts and provider fields that fillWithSupplier and
        /// LoadProviderData fill in.
        /// </summary>
        public void ResetSupplier()
        {
            _vo.BeSupplier = null;
            _vo.Supplier = "";
            _vo.Address = null;
            _vo.Street = "";
            _vo.City = "";
            _vo.Zip = "";
            _vo.Provider = null;
            _vo.ProviderName = "";
            _vo.ProviderAddress = "";
        }

        //Loads Provider data on contrct for display in contract detail
        public void LoadProviderData()
        {
            // Provider fields are emptied first, so a person supplier, or an institution with no
            // chain provider, ends with no provider and blank provider text.
            _vo.Provider = null;
            _vo.ProviderName = "";
            _vo.ProviderAddress = "";

            InstitutionVO trialInstitution = _vo.BeSupplier as InstitutionVO;
            if (trialInstitution == null)
                return;

            InstitutionBO trialInstitutionBo = new InstitutionBO(trialInstitution);
            // The supplier institution is loaded before ChainProviders is read, because a
            // reference that holds only an id may not have its providers filled in yet.
            trialInstitutionBo.ensureLoaded();
            // Only institutions in ChainProviders are considered, and the first of them becomes
            // the provider; a null ChainProviders list gives no provider.
            InstitutionVO provider = trialInstitutionBo.Values.ChainProviders?.OfType<InstitutionVO>().FirstOrDefault();
            if (provider != null)
                _vo.Provider = provider;

            if (_vo.Provider != null)
            {
                InstitutionBO providerBO = new InstitutionBO(_vo.Provider);
                // The provider is loaded before its address and display name are read, so both
                // come from stored data.
                providerBO.ensureLoaded();

                _vo.ProviderAddress = _vo.Provider.Address.PrintName;

                _vo.ProviderName = _vo.Provider.DisplayName;
            }
        }

        /// <summary>
        /// repairs entries numbers after deleting one
        /// </summary>
        public void repairEntriesNo()
        {
            // Starts with the next free number as an upper bound; entries whose No is at or above
            // it are never chosen, and deleted entries are skipped even though they still count
            // toward the loop limit of Entries.Count.
            int id = 1;
            int max = NewEntryNo; // largest id number
            // For each position id, the live entry with the smallest No that is still at least id
            // gets moved down to id. With live numbers 1, 3 and 4 and max 5: id 1 keeps 1, id 2
            // turns 3 into 2, id 3 turns 4 into 3, and id 4 finds nothing, which leaves 1, 2, 3.
            while (id <= Values.Entries.Count)
            {
                // looking next larger id
                int nextMin = max;
                CoEntryVO nextEntryVo = null;
                foreach (CoEntryVO entry in Values.Entries)
                {
                    if (!entry.IsDeleted && entry.No >= id && nextMin > entry.No)
                    {
                        nextMin = entry.No;
                        nextEntryVo = entry;
                    }
                }
                // modifying it
                if (nextEntryVo != null && nextMin != id)
                {
                    nextEntryVo.No = id;
                }

                id++;
            }
        }

        /// <summary>
        /// Metoda menja state stavke u contracts_state prema id-ju stanja prosledjenog kao argument
        /// </summary>
        /// <param name="pStateTypeVO">CoStateTypeVO</param>
        /// <param name="pDate">DateTime</param>
        private void changeStateItem(CoStateTypeVO pStateTypeVO, DateTime pDate)
        {
            // Each state type gets at most one row: an existing row for the type has its date
            // replaced and is flagged IsUpdated, and a new row is added only when none exists.
            IEnumerator _states_enum = Values.States.GetEnumerator();
            while (_states_enum.MoveNext())
            {
                CoStateVO _state = (CoStateVO)_states_enum.Current;
                if (_state.State.Id == pStateTypeVO.Id)
                {
                    _state.IsUpdated = true;
                    _state.Date = pDate;
                    return;
                }
            }

            // The new row is also flagged IsUpdated, so a later save treats both paths the same
            // way.
            CoStateVO newState = new CoStateVO(_vo, pStateTypeVO, pDate);
            newState.IsUpdated = true;
            Values.States.Add(newState);
        }

        /// <summary>
        /// Gets the config state date for state type.
        /// </summary>
        /// <param name="pStateType">state type vo</param>
        /// <returns>date of state, if state date is not set returns minimum DateTime value</returns>
        public DateTime getStateDate(TypeVO pStateType)
        {
            // A null state type returns DateTime.MinValue, which callers read as "no date".
            if (pStateType == null)
            {
                return DateTime.MinValue;
            }

            IEnumerator _states_enum = this.Values.States.GetEnumerator();
            
            while (_states_enum.MoveNext())
            {
                CoStateVO coState = (CoStateVO)_states_enum.Current;

                // Rows with a null State or a MinValue date are skipped, so the first row that
                // matches the type and has a real date wins.
                if (coState.State != null && coState.State.Id == pStateType.Id && coState.Date != DateTime.MinValue)
                {
                    return coState.Date;
                }
            }

            return DateTime.MinValue;
        }
        
        /// <summary>
        /// Metoda menja status ugovoru. 
        /// pState = stanje u CONTRACTS_STATE_TYPE tabeli(koja se nalazi u vocab-u)
        /// pUser = userVO objekat
        /// </summary>
        /// <param name="pState">TypeVO</param>
        /// <param name="pUser">UserVO</param>
        public void changeState(TypeVO pState, UserVO pUser)
        {
            // Stamps the change with the current local time through the overload below.
            changeState(pState, pUser, DateTime.Now);
        }
        /// <summary>
        /// Metoda menja status ugovoru. 
        /// pState = stanje u CONTRACTS_STATE_TYPE tabeli(koja se nalazi u vocab-u)
        /// pUser = userVO objekat
        /// </summary>
        /// <param name="pState">TypeVO</param>
        /// <param name="pUser">UserVO</param>
        /// <param name="pDate">DateTime</param>
        public void changeState(TypeVO pState, UserVO pUser, DateTime pDate)
        {

            // The state is looked up again by id in the state-type static list, so the stored row
            // and the contract both point at the shared list instance and not at the TypeVO passed
            // in.
            CoStateTypeVO newStateVO = CoStateTypeSL.Instance.getItemById(pState.Id);

            // The state history row is updated before the contract's current State is set; neither
            // step persists anything, which is left to saveState or save.
            changeStateItem(newStateVO, pDate);
            Values.State = newStateVO; // menjam state u contract-u
        }

        /// <summary>
        /// Metoda cuva state kontrakta 
        /// </summary>
        /// <param name="pChangeUser">userVO</param>
        public void saveState(UserVO pChangeUser)
        {
            // Persists only the contract state through the data object, separately from the full
            // save path.
            ContractDO.Instance.saveState(_vo, pChangeUser);
        }

        public void saveType(UserVO pChangeUser)
        {
            ContractDO.Instance.saveType(_vo, pChangeUser);
        }

        /// <summary>
        /// The Id decides duplicates: an entry already in Entries is not added again and false is
        /// returned.
        /// </summary>
        public bool addEntry(CoEntryVO pCoEntryVO)
        {
            if (getEntryById(pCoEntryVO.Id) == null)
            {
                // The number comes from the displayed entries, so a new entry goes after the
                // highest displayed number.
                pCoEntryVO.No = NewEntryNo;
                pCoEntryVO.ContractId = _vo.Id;
                Values.Entries.Add(pCoEntryVO);
                // Adding to Entries makes the displayed list out of date, so IsDisplayActual is
                // cleared.
                Values.IsDisplayActual = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Metoda vraca COEntriesVO element po prosledenom guid-u iz liste Entries u kontraktu
        /// </summary>
        /// <param name="pId">Guid</param>
        /// <returns>COEntriesVO stavka</returns>
        public CoEntryVO getEntryById(Guid pId)
        {
            // Does a linear scan of Entries, deleted ones included, and returns the first entry
            // with a matching Id, or null.
            IEnumerator _entryenum = Values.Entries.GetEnumerator();
            while (_entryenum.MoveNext())
            {
                if (((CoEntryVO)_entryenum.Current).Id == pId)
                    return ((CoEntryVO)_entryenum.Current);
            }
            return null;
        }

        public void deleteEntryById(Guid pId)
        {
            CoEntryVO entry = getEntryById(pId);

            // Deletion only sets a flag and the entry stays in Entries, so the data object can
            // still see it when saving.
            entry.IsDeleted = true;

            Values.IsDisplayActual = false;
            // Renumbering runs straight away, so the remaining entries close the gap left by the
            // deleted one.
            repairEntriesNo();
        }

        public void DeleteAllEntries()
        {
            // Each call only flags an entry and renumbers, without adding or removing items, so
            // Entries can be walked while this runs.
            foreach (CoEntryVO e in Values.Entries)
            {
                deleteEntryById(e.Id);
            }
        }

        /// <summary>
        /// traži contract za prosledeni ID
        /// </summary>
        /// <param name="pId">ID od contract-a koji trazimo</param>
        /// <returns>True ukoliko nadje zapis False u protivnom</returns>
        public bool find(Guid pId)
        {
            // Replaces the current VO with a new one holding only the id, so any unsaved changes
            // in this object are dropped before loading.
            _vo = new ContractVO(pId);
            return find();
        }

        public bool findByNumber(String pNumber)
        {
            // Same idea as find(Guid): a fresh VO that carries only the number serves as the
            // search key.
            _vo = new ContractVO();
            _vo.Number = pNumber;
            return findByNumber();
        }
        /// <summary>
        /// traži contract po ID-ju koji se nalazi u _vo
        /// </summary>
        /// <returns>True ukoliko nadje zapis False u protivnom</returns>
        public bool find()
        {
            // Referenced objects are linked only when a record is found; on a miss the VO is left
            // as the data object leaves it.
            if (ContractDO.Instance.find(_vo))
            {
                linkReferencedObjects();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Metoda za pronalazenje contract-a po ID-ju ali bez loadovanja referenciranih objekata.
        ///</summary>
        /// <returns>True ukoliko nadje zapis False u protivnom</returns>
        public bool find(bool loadReferencedObjects)
        {
            if (ContractDO.Instance.find(_vo))
            {
                // Passing false loads the contract row alone; linkReferencedObjects uses this for
                // the parent contract so loading does not climb further up the parent chain.
                if (loadReferencedObjects)
                    linkReferencedObjects();
                return true;
            }
            return false;
        }

        public bool findByNumber()
        {
            if (ContractDO.Instance.findByNumber(_vo))
            {
                linkReferencedObjects();
                return true;
            }
            return false;
        }

        public bool getLatest(Guid pId0001Supplier)
        {
            // The data object fills the current VO with the latest contract for the given supplier
            // id and reports whether one was found.
            return ContractDO.Instance.getLatest(_vo, pId0001Supplier);
        }
        /// <summary>
        /// Vraca listu kontrakata po prosledjenim kriterijumima
        /// </summary>
        /// <param name="personSearchObj">Search objekat</param>
        /// <returns>Data set sa rezultatima pretrage</returns>
        public static DataSet search(
            PersonSearchVO personSearchObj, InstitutionSearchVO institutionSearchObj, ContractSearchVO contractSearchObj, IValueObject supplier, Boolean bAmountsAndCConly, List<String> pColumnList, List<string> pCoFieldsColumnList, DateTime pActualDate, List<String> pCoStatesColumnList, List<String> pCoCostCentersColumnList, string ParentContractDisplayNameQuery, List<string> pCoFieldsParentColumnList, List<string> pPersonFromDatabaseColumnList, List<String> pDynFldColumnList, bool filterByTag)
        {
            // Hands every filter through unchanged and adds the complete custom field definition
            // list from COFieldSL, which callers do not pass in.
            return ContractDO.Instance.search(
                personSearchObj, institutionSearchObj, contractSearchObj, supplier, bAmountsAndCConly, pColumnList, pCoFieldsColumnList, pActualDate, pCoStatesColumnList, pCoCostCentersColumnList, welvolor.dalnetix.Core.Objects.Finance.Contract.StaticLists.COFieldSL.Instance.List, ParentContractDisplayNameQuery, pCoFieldsParentColumnList, pPersonFromDatabaseColumnList, pDynFldColumnList, filterByTag);
        }

        /// <summary>
        /// metoda koja snima postojeci ContractVO
        /// </summary>
        /// <param name="pChangeUser">UserVO</param>
        /// <param name="pChangeLog">Boolean</param>
        /// <returns>Boolean</returns>
        public Boolean save(UserVO pChangeUser, Boolean pChangeLog)
        {
            // All writes share one transaction scope, and Complete is called only when every step
            // reported success; otherwise the scope is disposed without completing.
            using (NHibernateTransactionScope s = new NHibernateTransactionScope())
            {
                Boolean saveOk = true;
                // Renumbering comes before the dirty check so entry numbers are closed up even if
                // nothing else changed.
                repairEntriesNo(); // repairing entries number
                if (this.Values.IsNew || this.Values.IsDirty)
                {
                    saveOk = ContractDO.Instance.save(_vo, pChangeUser, pChangeLog);
                    if (saveOk)
                    {
                        _vo.ResetDirty();
                        // After a successful write the dirty flags are reset and the contract is
                        // reloaded, so the VO shows stored values such as generated ids and
                        // numbers.
                        find();
                    }
                }

                //CustomFields save ---
                if (CustomFields != null)
                {
                    // An empty CF_VAR_SYMBOL field gets a default taken from the contract number
                    // from its fifth character on; for a number "AB12345678" the value becomes
                    // "345678".
                    var defCf = CustomFields.FirstOrDefault(c => c.COField.Key == "CF_VAR_SYMBOL" && c.Value == string.Empty);
                    if (defCf != null)
                    {
                        defCf.Value = this.Values.Number.Substring(4);
                        // Marking it dirty makes sure the loop below saves the filled-in default.
                        defCf.SetDirty();
                    }

                    foreach (CoFieldValueVO cf in CustomFields)
                    {
                        // A field is saved when it was changed, or when it is new and holds a
                        // value; new empty fields are not written.
                        if (cf.IsDirty || (cf.IsNew && !string.IsNullOrEmpty(cf.Value)))
                        {
                            // Type and contract id are set here because the contract may only have
                            // received its id in the save above.
                            cf.IdCoType = this.Values.Type.Id; //inserting IdCOType to CF for stored procedure
                            cf.IdContract = this.Values.Id;//inserting id_contract to CF for stored procedure
                            // Results are combined with &=, so one failing field makes the whole
                            // save return false and leaves the transaction uncompleted.
                            saveOk &= CoFieldBO.SaveValue(cf, pChangeUser);
                            cf.ResetDirty();
                        }
                    }
                }
                if (saveOk)
                {
                    s.Complete();
                }

                return saveOk;
            }
        }

        /// <summary>
        /// Metoda koja snima postojeci ContractVO
        /// </summary>
        /// <returns>Boolean</returns>

        public Boolean saveSync()
        {
            // Works like save but uses the sync write paths and takes no user or change-log
            // arguments.
            using (NHibernateTransactionScope s = new NHibernateTransactionScope())
            {
                Boolean saveOk = true;
                repairEntriesNo(); // repairing entries number
                if (this.Values.IsNew || this.Values.IsDirty)
                {
                    // Only the contract's own SyncSave result sets saveOk; the custom field writes
                    // below do not change it.
                    saveOk = ContractDO.Instance.SyncSave(_vo);
                    if (saveOk)
                    {
                        _vo.ResetDirty();
                        find();
                    }
                }

                //CustomFields save ---
                if (CustomFields != null)
                {
                    foreach (CoFieldValueVO cf in CustomFields)
                    {
                        if (cf.IsDirty || (cf.IsNew && !string.IsNullOrEmpty(cf.Value)))
                        {
                            cf.IdCoType = this.Values.Type.Id; //inserting IdCOType to CF for stored procedure
                            cf.IdContract = this.Values.Id;//inserting id_contract to CF for stored procedure
                            CoFieldBO.SyncSaveValue(cf);
                            cf.ResetDirty();
                        }
                    }
                }

                if (saveOk)
                {
                    s.Complete();
                }

                return saveOk;
            }
        }

        public void RecalculateEntriesToPrimaryCurrency(DateTime primaryCurrrencyDate)
        {
            // The primary currency is read once for the given date and its code is written onto
            // every entry.
            CurrencyVO primaryCurrency = CurrencyBO.getPrimaryCurrencyForDate(primaryCurrrencyDate);

            foreach(CoEntryVO singleEntry in Values.Entries)
            {
                // Amounts are converted before Currency is overwritten, because the conversion
                // needs the entry's original currency; swapping these lines would convert from the
                // primary currency to itself.
                singleEntry.Amount = CurrencyBO.getAmountInPrimaryCurrencyForDate(singleEntry.Amount, singleEntry.Currency, primaryCurrrencyDate);
                singleEntry.AmountProposed = CurrencyBO.getAmountInPrimaryCurrencyForDate(singleEntry.AmountProposed, singleEntry.Currency, primaryCurrrencyDate);
                singleEntry.Currency = primaryCurrency.Code;
            }
        }

        public static bool SyncSave(ContractVO pVO)
        {
            // Static pass-through that syncs a given VO without building a ContractBO around it.
            return ContractDO.Instance.SyncSave(pVO);
        }

        /// <summary>
        /// Metoda koja poziva SPSyncSave za contract
        /// </summary>
        /// <param name="pData">DataRow</param>
        /// <returns>Boolean</returns>
        public static Boolean SyncSave(DataRow pData)
        {
            // Same as above for a raw DataRow, handed straight to the data object's sync save.
            return ContractDO.Instance.SyncSave(pData);
        }

        /// <summary>
        /// metoda koja puni temeljne objekte(prebacivanje id-ja u objekat)
        /// </summary>
        public void linkReferencedObjects()
        {
            // After a load, references that hold only ids are filled in: owner and person through
            // their own business objects, vocabulary items through the static lists. Items still
            // marked new are left as they are.
            if (_vo.Owner != null && !_vo.Owner.IsNew)
            {
                UserBO o = new UserBO(_vo.Owner);
                o.findDeactivatedWithDetails();
            }

            if (_vo.Person != null && !_vo.Person.IsNew)
            {
                PersonBO o = new PersonBO(_vo.Person);
                // Loads the person together with workplace data, which fillWithSupplier and
                // GetSupplierEmail read later.
                o.findWithWorkplace(true, true);
            }

            if (_vo.State != null && !_vo.State.IsNew)
                _vo.State = CoStateTypeSL.Instance.getItemById(_vo.State.Id);

            if (_vo.Type != null && !_vo.Type.IsNew)
                _vo.Type = CoTypeSL.Instance.getItemById(_vo.Type.Id);

            // Every state history row gets the shared state-type instance, the same way
            // changeState sets them.
            IEnumerator _enum = Values.States.GetEnumerator();
            while (_enum.MoveNext())
            {
                CoStateVO cs = ((CoStateVO)_enum.Current);
                cs.State = CoStateTypeSL.Instance.getItemById(cs.State.Id);
            }

            _enum = Values.Entries.GetEnumerator();
            while (_enum.MoveNext())
            {
                CoEntryVO ce = ((CoEntryVO)_enum.Current);
                // The AmountFor lookup is guarded for null, but the cost center lookup below runs
                // for every entry.
                if (ce != null && ce.AmountFor != null)
                    ce.AmountFor = CoEntryAmountForTypeSL.Instance.getItemById(ce.AmountFor.Id);

                // The entry's cost center is matched by id against the cost center static list and
                // swapped for the list instance; if no id matches, the loaded reference stays.
                foreach (CostCenterVO cc in CostCenterSL.Instance.List)
                {
                    if (ce.CostCenter != null)
                    {
                        if (ce.CostCenter.Id.Equals(cc.Id))
                        {
                            ((CoEntryVO)_enum.Current).CostCenter = cc;
                            break;
                        }
                    }
                }
            }
            if (_vo.Signator != null)
                _vo.Signator = ContractSignerBO.LoadSigner(_vo.Signator, Values.CreatedDate);

            if (_vo.ParentContract != null)
            {
                // The parent VO is loaded in place without linking its own references, so only its
                // own row data is filled in here.
                new ContractBO(_vo.ParentContract).find(false);

                if (_vo.ParentContract != null && _vo.ParentContract.Type != null)
                {
                    // The parent's type and state are swapped for static list instances by hand,
                    // since find(false) skipped linking them.
                    _vo.ParentContract.Type = CoTypeSL.Instance.getItemById(_vo.ParentContract.Type.Id);
                    _vo.ParentContract.State = CoStateTypeSL.Instance.getItemById(_vo.ParentContract.State.Id);
                }
            }
        }

        /// <summary>
        /// Metoda koja ucitava sablon tipa ugovora
        /// </summary>
        /// <param name="pContractTypeId">Guid</param>
        /// <returns>DataSet</returns>
        public static DataSet getTemplate(Guid pContractTypeId)
        {
            // Returns the template data for a contract type as a DataSet straight from the data
            // object.
            return ContractDO.Instance.getTemplate(pContractTypeId);
        }
        /// <summary>
        /// Metoda vraca log stranicu
        /// </summary>
        /// <param name="includeCommissions">bool</param>
        /// <returns>ChangeLogColumnVO</returns>
        public List<ChangeLogColumnVO> getLogDeep(bool includeCommissions)
        {
            ChangeLogBO changeLogBO = new ChangeLogBO();
            // Builds the full change log for this contract id, optionally including commissions.
            return changeLogBO.getCompleteLogForContract(_vo.Id, includeCommissions);
        }

        /// <summary>
        /// Vraca maksimalan broj stavki u ugovoru
        /// </summary>
        /// <returns>Integer</returns>
        public static Int32 MaxEntryCount
        {
            get
            {
                // A static property cannot reach an instance's service field, so a throwaway
                // instance is built just to read the setting.
                return new ContractBO().ContractSettings.MaxEntriesCount;
            }
        }

        /// <summary>
        /// Metoda provera da li ugovor ima iznos
        /// </summary>
        /// <returns>Bool</returns>
        public Boolean CheckAmount()
        {
            // Contract types listed in DontCheckAmountFields always pass; all other types, and a
            // contract with no type, need a total Amount above zero.
            foreach(string t in ContractSettings.DontCheckAmountFields)
                if(Values.Type != null && t.Equals(Values.Type.TypeKey))
                    return true;

            return Amount > 0;
        }

        /// <summary>
        /// Metoda za provjeru nedovrsenog budzeta
        /// </summary>
        /// <returns>Object</returns>
        public Object getRemainingBudgetValue(Guid pPeriodId, List<string> excludedStates)
        {
            // The query is scoped by contract type, period, supplier and this contract's id, with
            // the given state keys excluded.
            return ContractDO.Instance.getRemainingBudgetValue(_vo.Type.Id, pPeriodId, _vo.BeSupplier.Id, _vo.Id, excludedStates);
        }

        public static Dictionary<string, int> getNotificationCountsForUser(UserBO pUser)
        {
            //5.16. – Koliko je ugovora čeka vašu reakciju ili su vratili natrag? Prikazati u boji“ 
            Dictionary<string, int> allContractCountsForUser = new Dictionary<string, int>();

            // Counts are only looked up for users who hold an Update role for contracts; anyone
            // else gets an empty dictionary.
            List<RoleVO> roles = pUser.FindRole(ApplicationType.contract, SectionType.Contracts, ActionType.Update);

            if (roles == null || roles.Count == 0)
                return allContractCountsForUser;

            return ContractDO.Instance.getNotificationCountsForUserAndRoles(pUser.Values, roles);
        }

        /// <summary>
        /// Returns every failure as translated text, with most messages ending in "\r\n"; an empty
        /// string means all checks passed. Per-field checks run over listForCheck, while listAll is
        /// used only to find comparison fields by key. Contract-level limits, parent rules and the
        /// budget check follow after the loop.
        /// </summary>
        public string CheckDataComplete(List<CoFieldValueVO> listForCheck, List<CoFieldValueVO> listAll, string TeritoryData, ContractModuleSettingDto MS, DateTime potentialSignatureDate)
        {
            //uses ValidationType and ValidationTarget:

            //VALUE_TYPE								VALUE_TARGET	   CONTROL FORMAT
            //BANK_CODE									nothing			Checks if value is valid code for specific bank in CZ
            //ACCOUNT_NO								nothing			Checks if value is valid bank account in cz
            //RC										nothing			Checks if value is valid RC (Rodne cislo) in cz
            //IBAN										nothing			Checks if value is valid IBAN for cz

            String ToReturn = "";


            // The amount check runs before any field check, so its message is always first in the
            // result.
            if (!CheckAmount())
                ToReturn += SharedStringsHelper.Text("msgAmount", "Amount") + "\r\n";

            // Each total collects the values of fields tagged with one SUM_* validation type and
            // is compared with Amount after the loop.
            double SumForEqualCOAmount = 0;
            double SumForLowerCOAmount = 0;
            double SumForGreaterCOAmount = 0;
            double SumForLowerEqualCOAmount = 0;
            double SumForGreaterEqualCOAmount = 0;
            double SumForField = 0;

            foreach (CoFieldValueVO CoFieldValue in listForCheck)
            {
                // Reset for each field so a failed parse adds nothing to any of the totals.
                SumForField = 0;
                // Empty values and fields without a validation key skip the switch; the mandatory
                // check after the switch still covers them.
                if (CoFieldValue.Value != "" && CoFieldValue.COField.ValidationType != null && CoFieldValue.COField.ValidationType.TypeKey != "")
                {
                    switch (CoFieldValue.COField.ValidationType.TypeKey)
                    {
                        case "BANK_CODE":
                            if (!ValidatorHelper.isBankCodeValid(CoFieldValue.Value, TeritoryData))
                                ToReturn += SharedStringsHelper.Text(CoFieldValue.COField.Key, CoFieldValue.COField.DisplayName) + "\r\n";
                            break;
                        case "ACCOUNT_NO":
                            if (!ValidatorHelper.isAccountValid(CoFieldValue.Value, TeritoryData))
                                ToReturn += SharedStringsHelper.Text(CoFieldValue.COField.Key, CoFieldValue.COField.DisplayName) + "\r\n";
                            break;
                        case "RC":
                            if (!ValidatorHelper.isPinValid(CoFieldValue.Value))
                                ToReturn += SharedStringsHelper.Text("CO_RC_Missing_with_format", CoFieldValue.COField.DisplayName) + "\r\n";
                            break;
                        case "IBAN":
                            if (!ValidatorHelper.isIbanValid(CoFieldValue.Value, TeritoryData))
                                ToReturn += SharedStringsHelper.Text(CoFieldValue.COField.Key, CoFieldValue.COField.DisplayName) + "\r\n";
                            break;
                        case "PESEL":
                            if (!ValidatorHelper.isPESELValid(CoFieldValue.Value))
                                ToReturn += string.Format(SharedStringsHelper.Text("PESEL_invalid_format", CoFieldValue.COField.DisplayName), CoFieldValue.COField.DisplayName) + "\r\n";
                            break;
                        case "PESEL_AGE_MIN_21":
                            // An invalid PESEL fails this case straight away; a valid one also
                            // fails when the birth date it yields is under 21 whole years before
                            // today.
                            if (!ValidatorHelper.isPESELValid(CoFieldValue.Value) || ValidatorHelper.GetYearDifference(ValidatorHelper.getBirthDateFromPESEL(CoFieldValue.Value), DateTime.Today) < 21)
                                ToReturn += string.Format(SharedStringsHelper.Text("PESEL_talvetix_below_21_years", CoFieldValue.COField.DisplayName), CoFieldValue.COField.DisplayName) + "\r\n";
                            break;
                        case "PL_IBAN_OR_BANK_ACC":
                            if (!ValidatorHelper.IsValidPLIbanOrIbanWithoutCountryCode(CoFieldValue.Value))
                                ToReturn += string.Format(SharedStringsHelper.Text("Invalid_PL_IBAN_or_bank_account", CoFieldValue.COField.DisplayName), CoFieldValue.COField.DisplayName) + "\r\n";
                            break;
                        case "DATE_GREQ_PREV_FIELD":
                            // Finds the last date or datetime field that comes before this one in
                            // listForCheck order; if this field is not itself in that filtered
                            // set, TakeWhile runs to the end and the last date field is used.
                            var prevSiblingValue = listForCheck
                                .Where(f => f.COField.Type == "date" || f.COField.Type == "datetime") // only date fields
                                .TakeWhile(x => x.Id != CoFieldValue.Id)
                                .LastOrDefault();

                            if (prevSiblingValue == null)
                                break;

                            DateTime prevSiblingDate = default;
                            DateTime currentFieldDate = default;

                            // Both values are parsed with the invariant culture, and a value that
                            // does not parse skips the check rather than reporting an error.
                            if (DateTime.TryParse(prevSiblingValue.Value, CultureInfo.InvariantCulture, DateTimeStyles.None, out prevSiblingDate)
                                && DateTime.TryParse(CoFieldValue.Value, CultureInfo.InvariantCulture, DateTimeStyles.None, out currentFieldDate)
                                && prevSiblingDate > currentFieldDate)
                            {
                                ToReturn += string.Format
                                (
                                    SharedStringsHelper.Text("INVALID_DATE_GREQ_PREV_FIELD", "Date must be greater or equal to '{0}', value in '{1}'"),
                                    prevSiblingDate,
                                    prevSiblingValue.COField?.DisplayName
                                );
                            }
                            break;

                        case "TARGETS_ONLY_PERSON": //list can contains only persons
                            if (CoFieldValue.COField.Type != "targets_from_database")
                                break;

                            // The value holds targets such as "P_<guid>;I_<guid>"; any entry that
                            // is not a person is named in the message, with names joined by
                            // commas.
                            var targets = ContractBO.CreateTargetFromDatabaseListWithoutDisplayNameFromValue(CoFieldValue.Value);
                            if (targets == null || targets.Count <= 0)
                                break;

                            // Display names are resolved only for the offending targets, so valid
                            // person entries cost no lookups.
                            var namesOfNonPersons = string.Join(",", targets.Where(t => t.TargetType != ContractBO.TargetFromDatabaseInfo.TargetTypeEnum.Person).Select(t => ContractBO.CreateTargetFromDatabaseInfoDisplayName(t.TargetType, t.Id, MS.PersonFromDatabaseDisplayNameQuery, MS.InstitutionFromDatabaseDisplayNameQuery)));

                            if (string.IsNullOrEmpty(namesOfNonPersons))
                                break;

                            ToReturn += string.Format
                                (
                                    SharedStringsHelper.Text("INVALID_TARGETS_ONLY_PERSON", "Field must contains only persons, please remove '{0}'"),
                                    namesOfNonPersons
                                );

                            break;

                        case "TARGETS_ONLY_INST": //list can contains only institutions
                            if (CoFieldValue.COField.Type != "targets_from_database")
                                break;

                            // Mirror of the person-only check: every target that is not an
                            // institution is listed.
                            var targetsInst = ContractBO.CreateTargetFromDatabaseListWithoutDisplayNameFromValue(CoFieldValue.Value);
                            if (targetsInst == null || targetsInst.Count <= 0)
                                break;

                            var namesOfNonInst = string.Join(",", targetsInst.Where(t => t.TargetType != ContractBO.TargetFromDatabaseInfo.TargetTypeEnum.Institution).Select(t => ContractBO.CreateTargetFromDatabaseInfoDisplayName(t.TargetType, t.Id, MS.PersonFromDatabaseDisplayNameQuery, MS.InstitutionFromDatabaseDisplayNameQuery)));

                            if (string.IsNullOrEmpty(namesOfNonInst))
                                break;

                            ToReturn += string.Format
                                (
                                    SharedStringsHelper.Text("INVALID_TARGETS_ONLY_INST", "Field must contains only institutions, please remove '{0}'"),
                                    namesOfNonInst
                                );
                            break;
                        
                        case "RELATED_CONTRNUM":
                            ContractBO existingVar = new ContractBO();

                            // Dashes are removed before the lookup, so "12-345" is searched as
                            // "12345"; a number that matches no contract reports the field.
                            if (!existingVar.findByNumber(CoFieldValue.Value.Replace("-", "")))
                                ToReturn += SharedStringsHelper.Text(CoFieldValue.COField.Key, CoFieldValue.COField.DisplayName) + "\r\n";

                            break;

                        case "MANDATORY_FOR_PERSON":
                            // The switch is reached only for non-empty values, so the empty test
                            // here never holds; the mandatory check after the switch reports these
                            // fields when empty.
                            if (this.Values.BeSupplier is PersonVO && CoFieldValue.Value == "")
                                ToReturn += SharedStringsHelper.Text(CoFieldValue.COField.Key, CoFieldValue.COField.DisplayName) + "\r\n";
                            break;

                        case "RC_MANDATORY_FOR_PER":
                            if (this.Values.BeSupplier is PersonVO && !ValidatorHelper.isPinValid(CoFieldValue.Value))
                                ToReturn += SharedStringsHelper.Text("CO_RC_Missing_with_format", CoFieldValue.COField.DisplayName) + "\r\n";
                            break;

                        case "MANDATORY_FOR_INST_O":
                            if (this.Values.BeSupplier is InstitutionVO && CoFieldValue.Value == "")
                                ToReturn += SharedStringsHelper.Text(CoFieldValue.COField.Key, CoFieldValue.COField.DisplayName) + "\r\n";
                            break;

                        #region colume sum validations

                        case "SUM_EQUALS_COAMMOUNT":
                            // A value that does not parse as a number is skipped, so it neither
                            // fails validation nor adds to the total.
                            if (!Double.TryParse(CoFieldValue.Value, out SumForField))
                                break;

                            SumForEqualCOAmount += SumForField;
                            break;

                        case "SUM_LOWER_COAMMOUNT":
                            if (!double.TryParse(CoFieldValue.Value, out SumForField))
                                break;

                            SumForLowerCOAmount += SumForField;
                            break;

                        case "SUM_GREAT_COAMMOUNT":
                            if (!double.TryParse(CoFieldValue.Value, out SumForField))
                                break;

                            SumForGreaterCOAmount += SumForField;
                            break;

                        case "SUM_LOW_EQ_COAMMOUNT":
                            if (!double.TryParse(CoFieldValue.Value, out SumForField))
                                break;

                            SumForLowerEqualCOAmount += SumForField;
                            break;

                        case "SUM_GRE_EQ_COAMMOUNT":
                            if (!double.TryParse(CoFieldValue.Value, out SumForField))
                                break;

                            SumForGreaterEqualCOAmount += SumForField;
                            break;

                        case "EQORLESS:ADV_DATE_TO":

                            // Both interval ends are taken from listAll by fixed keys; the field
                            // is reported when its date lies before ADV_DATE_FROM or after
                            // ADV_DATE_TO, and missing or unparsable values skip the check.
                            // Parsing uses the current culture.
                            CoFieldValueVO ADDateTo = listAll.Find(delegate (CoFieldValueVO p) { return p.COField.Key == "ADV_DATE_TO"; });
                            CoFieldValueVO ADDateFrom = listAll.Find(delegate (CoFieldValueVO p) { return p.COField.Key == "ADV_DATE_FROM"; });
                            DateTime AvDF = DateTime.MinValue;
                            DateTime AvDT = DateTime.MinValue;
                            DateTime AvDLF = DateTime.MinValue;
                            if (ADDateTo != null && ADDateFrom != null
                                && DateTime.TryParse(ADDateTo.Value, out AvDT)
                                && DateTime.TryParse(ADDateFrom.Value, out AvDF)
                                && DateTime.TryParse(CoFieldValue.Value, out AvDLF)
                                && (AvDLF > AvDT || AvDLF < AvDF))
                                ToReturn += string.Format(SharedStringsHelper.Text("CO_CFDateIsOutOfBorders", "Date of {0} is outside the interval defined by start and end of contract."), CoFieldValue.COField.DisplayName) + "\r\n";
                            break;

                        case "GROREQ_SIGNATURE":
                            // Reports in this order: a value that is not a date, then a missing
                            // contract signature date, then a date earlier than the signature
                            // date; an equal date passes.
                            if (!DateTime.TryParse(CoFieldValue.Value, out DateTime LocalDT))
                                ToReturn += CoFieldValue.COField.DisplayName + "\r\n";
                            else if (this.Values.SignatureDate == default)
                                ToReturn += SharedStringsHelper.Text("clSIGNATURE_DATE_3100", "Signature date") + "\r\n";
                            else if (LocalDT.CompareTo(this.Values.SignatureDate) < 0)
                                ToReturn += string.Format(SharedStringsHelper.Text("CO_CFOlderThanSignature", "Date in field {0} is older than signature date"), CoFieldValue.COField.DisplayName) + "\r\n";
                            break;

                        case "CHECK_MAXIMAL_VALUE":
                            // Applies only to fields that have a configured maximum; the first
                            // matching setting is used.
                            if (MS.MaxCFValueInPeriod.Any(p => p.CustomFieldId == CoFieldValue.COField.Id))
                            {
                                ContracSettingMaxCFValue maxValue = MS.MaxCFValueInPeriod.First(p => p.CustomFieldId == CoFieldValue.COField.Id);
                                // Sums this field across the supplier's contracts in the period,
                                // without this value's own id, and adds the current value parsed
                                // with the invariant culture. With 800 already used, 300 entered
                                // and a limit of 1000, 1100 is over the limit and the field is
                                // reported.
                                bool excessLimit = CoFieldBO.GetSumForCFInTime(this.Values.BeSupplier.Id, maxValue.CustomFieldId, CoFieldValue.Id, maxValue.DateFrom, maxValue.DateTo, maxValue.ExcludedStatesKeys)
                                    + Decimal.Parse(CoFieldValue.Value, CultureInfo.InvariantCulture) > maxValue.MaxValue;

                                if (excessLimit)
                                    ToReturn += SharedStringsHelper.Text(CoFieldValue.COField.Key, CoFieldValue.COField.DisplayName) + " > " + maxValue.MaxValue.ToString("N2") + "\r\n";
                            }
                            break;

                        case "EMAIL":
                            if (!ValidatorHelper.isEmailValid(CoFieldValue.Value))
                            {
                                ToReturn += string.Format(SharedStringsHelper.Text("INVALID_EMAIL", "{0}:Invalid email format"), CoFieldValue.COField.DisplayName) + "\r\n";
                            }
                            break;

                        #endregion

                        default:
                            // Keys shaped like "<=:" plus another field's key compare against that
                            // field; "<=:ADV_DATE_TO" takes the three-character prefix off and
                            // leaves "ADV_DATE_TO".
                            if (CoFieldValue.COField.ValidationType.TypeKey.StartsWith("<=:"))
                            {
                                String coFieldToCompareKey = CoFieldValue.COField.ValidationType.TypeKey.Substring(3); // prefix length
                                CoFieldValueVO coFieldToCompare = listAll.Find(delegate (CoFieldValueVO p) { return p.COField.Key == coFieldToCompareKey; });
                                if (coFieldToCompare != null)
                                {
                                    // Only fields typed "date" are compared; for other types this
                                    // check does nothing.
                                    if (CoFieldValue.COField.Type == "date")
                                    {
                                        DateTime fromDate;
                                        DateTime toDate;

                                        if (DateTime.TryParse(coFieldToCompare.Value, out toDate) && DateTime.TryParse(CoFieldValue.Value, out fromDate) && fromDate > toDate)
                                            ToReturn += string.Format(SharedStringsHelper.Text("CO_CFDateIsBiggerThanShouldBe", "Date of {0} is bigger than the date defined by {1}."), CoFieldValue.COField.DisplayName, coFieldToCompare.COField.DisplayName) + "\r\n";
                                    }
                                }
                            }
                            break;
                    }
                }

                // The mandatory check runs for every field, whether or not a validation type is
                // set. Fields mandatory only for a person or an institution supplier are checked
                // here too, since the switch above skips empty values.
                if ((CoFieldValue.COField.IsMandatory
                    || (this.Values.BeSupplier is PersonVO && CoFieldValue.COField.ValidationType?.TypeKey == "MANDATORY_FOR_PERSON")
                    || (this.Values.BeSupplier is InstitutionVO && CoFieldValue.COField.ValidationType?.TypeKey == "MANDATORY_FOR_INST_O")) && CoFieldValue.Value == "")
                    ToReturn += SharedStringsHelper.Text(CoFieldValue.COField.Key, CoFieldValue.COField.DisplayName) + "\r\n";
            }

            // A total of zero is read as "no tagged fields" and skips the comparison, so fields
            // whose values really are zero are not checked. For example, an equal-tagged sum of
            // 500 against an Amount of 450 produces this message.
            if (SumForEqualCOAmount != 0 && SumForEqualCOAmount != Amount)
                ToReturn += SharedStringsHelper.Text("CO_SumOnCFIsNotEqualCoAmount", "Sum of amounts on tagged Custom fields is not equal to the sum of amounts on contract.") + "\r\n";

            if (SumForGreaterCOAmount != 0 && SumForGreaterCOAmount <= Amount)
                ToReturn += SharedStringsHelper.Text("CO_SumOnCFIsLoweOrEqualThanCoAmount", "Sum of amounts on tagged Custom fields is lower or equal to the sum of amounts on contract.") + "\r\n";

            if (SumForLowerCOAmount != 0 && SumForLowerCOAmount >= Amount)
                ToReturn += SharedStringsHelper.Text("CO_SumOnCFIsBiggerOrEqualThanCoAmount", "Sum of amounts on tagged Custom fields is bigger or equal to the sum of amounts on contract.") + "\r\n";

            if (SumForLowerEqualCOAmount != 0 && SumForLowerEqualCOAmount > Amount)
                ToReturn += SharedStringsHelper.Text("CO_SumOnCFIsBiggerThanCoAmount", "Sum of amounts on tagged Custom fields is bigger than sum of amounts on contract.") + "\r\n";

            if (SumForGreaterEqualCOAmount != 0 && SumForGreaterEqualCOAmount < Amount)
                ToReturn += SharedStringsHelper.Text("CO_SumOnCFIsLowerThanCoAmount", "Sum of amounts on tagged Custom fields is lower than sum of amounts on contract.") + "\r\n";


            // Control max contracts count for supplier in period
            if (MS.MaxCOCountForTargetTypeAndPeriod.Any(p =>
                (";" + p.ContractTypeKey + ";").Contains(";" + this.Values.Type.TypeKey + ";") &&
                p.DateFrom <= (this.Values.SignatureDate == DateTime.MinValue ? this.Values.CreatedDate : this.Values.SignatureDate) &&
                p.DateTo >= (this.Values.SignatureDate == DateTime.MinValue ? this.Values.CreatedDate : this.Values.SignatureDate)))
            {
                int currentContractsCount = 0;
                ContractSettingMaxCOCount settings = MS.MaxCOCountForTargetTypeAndPeriod.First(p =>
                (";" + p.ContractTypeKey + ";").Contains(";" + this.Values.Type.TypeKey + ";") &&
                p.DateFrom <= (this.Values.SignatureDate == DateTime.MinValue ? this.Values.CreatedDate : this.Values.SignatureDate) &&
                p.DateTo >= (this.Values.SignatureDate == DateTime.MinValue ? this.Values.CreatedDate : this.Values.SignatureDate));

                // A setting can list several type keys, and the count is summed over all of them
                // for this supplier and period.
                foreach (string type in settings.ContractTypeKey.Split(';'))
                {
                    currentContractsCount += ContractBO.GetContractCountForTargetTypeAndPeriod(
                        Values.BeSupplier.Id,
                        type,
                        settings.DateFrom,
                        settings.DateTo,
                        settings.ExcludedStatesKeys);
                }

                //Removes contract which are in validation on this supplier count current contracts and false when is beeing updated 
                currentContractsCount -= !this.Values.IsNew ? 1 : 0;

                // Reports when the count, already lowered by one for a stored contract, reaches
                // MaxCount: with MaxCount 3 and a stored contract counted at 4, the adjusted 3
                // triggers the message.
                if (settings.MaxCount <= currentContractsCount)
                    ToReturn += string.Format(SharedStringsHelper.Text("msgTooMuchContracts", "There is already too much contracts of selected type for this Supplier. Limit is {0}."), settings.MaxCount) + Environment.NewLine;
            }

            // Control max contracts count for supplier for Parent contract in period
            if (this.Values.ParentContract != null && MS.MaxCOCountForTargetParentTypeTypeAndPeriod.Any(p =>
                (";" + p.ContractTypeKey + ";").Contains(";" + this.Values.Type.TypeKey + ";") &&
                (";" + p.ParentContractTypeKey + ";").Contains(";" + this.Values.ParentContract.Type.TypeKey + ";") &&
                p.DateFrom <= (this.Values.SignatureDate == DateTime.MinValue ? this.Values.CreatedDate : this.Values.SignatureDate) &&
                p.DateTo >= (this.Values.SignatureDate == DateTime.MinValue ? this.Values.CreatedDate : this.Values.SignatureDate)))
            {
                int currentContractsCount = 0;
                ContractSettingMaxCOCount settings = MS.MaxCOCountForTargetParentTypeTypeAndPeriod.First(p =>
                (";" + p.ContractTypeKey + ";").Contains(";" + this.Values.Type.TypeKey + ";") &&
                (";" + p.ParentContractTypeKey + ";").Contains(";" + this.Values.ParentContract.Type.TypeKey + ";") &&
                p.DateFrom <= (this.Values.SignatureDate == DateTime.MinValue ? this.Values.CreatedDate : this.Values.SignatureDate) &&
                p.DateTo >= (this.Values.SignatureDate == DateTime.MinValue ? this.Values.CreatedDate : this.Values.SignatureDate));

                foreach (string type in settings.ContractTypeKey.Split(';'))
                {
                    currentContractsCount += ContractBO.GetContractCountForTargetTypeAndPeriod(
                        null,
                        type,
                        settings.DateFrom,
                        settings.DateTo,
                        settings.ExcludedStatesKeys,
                        this.Values.ParentContract.Id);
                }

                //Removes contract which are in validation on this supplier count current contracts and false when is beeing updated 
                currentContractsCount -= !this.Values.IsNew ? 1 : 0;

                if (settings.MaxCount <= currentContractsCount)
                    ToReturn += string.Format(SharedStringsHelper.Text("msgTooMuchContractsForParent", "There is already too much contracts of selected type for selected Parent contract. Limit is {0}."), settings.MaxCount) + Environment.NewLine;
            }

            // Maximalni celkova castka
            if (MS.MaximalTotalAmountForContractType.ContainsKey(this.Values.Type.TypeKey))
            {
                // The message goes out only when the type has a configured maximum and Amount is
                // strictly above it; it is not followed by a line break.
                double maxAmount = double.NaN;
                if (MS.MaximalTotalAmountForContractType.TryGetValue(this.Values.Type.TypeKey, out maxAmount) && this.Amount > maxAmount)
                {
                    ToReturn += string.Format(SharedStringsHelper.Text("msgMaxForCoTypeExceeded", "You have exceeded the Amount limit for this contract type. The limit is {0}."), maxAmount.ToString("N2"));
                }
            }

            if (MS.MandatoryParentForContractType.Contains(this.Values.Type.TypeKey))
            {
                // A parent with an empty Guid counts as missing, the same as no parent at all.
                if (this.Values.ParentContract == null || this.Values.ParentContract.Id == Guid.Empty)
                {
                    ToReturn += SharedStringsHelper.Text("msgParentIsMandatory", "Parent contract is mandatory for this contract type.");
                }
            }

            // The budget check runs last with a new entry object; any budget message is appended
            // after all the others.
            ToReturn += IsAmountInBudget(new CoEntryVO(), potentialSignatureDate, MS);

            return ToReturn;

        }

        public static int GetContractCountForTargetTypeAndPeriod(Guid? pSupplierId, string pContracTypeKey, DateTime pDateFrom, DateTime pDateTo, string pExcludedStates, Guid? pParentContractId = null)
        {
            // Pass-through to the data object; a null supplier id is used by the parent check
            // above to count by parent contract instead.
            return ContractDO.Instance.GetContractCountForTargetTypeAndPeriod(pSupplierId, pContracTypeKey, pDateFrom, pDateTo, pExcludedStates, pParentContractId);
        }

        /// <summary>
        /// metoda koja vraca kontrakt za matièni broj
        /// </summary>
        /// <param name="pNumber">String</param>
        /// <returns>List of ContractsVO</returns>
        public static List<ContractVO> ListContractsForNumber(string pNumber, List<string> allowedTypeKeys = null)
        {
            // Type and state of each result are swapped for static list instances so callers can
            // use their keys and names.
            List<ContractVO> listOfContracts = ContractDO.Instance.ListContractsForNumber(pNumber, allowedTypeKeys);
            foreach (ContractVO contract in listOfContracts)
            {
                contract.Type = CoTypeSL.Instance.getItemById(contract.Type.Id);
                contract.State = CoStateTypeSL.Instance.getItemById(contract.State.Id);
            }
            return listOfContracts;
        }

        public string IsAmountInBudget(CoEntryVO pCoEntry, DateTime potentialSignatureDate, ContractModuleSettingDto MS)
        {
            string result = "";

            // Stays at its default when no budget date field is configured for the type or its
            // value does not parse; the default then means "use another date".
            DateTime cfDate = default(DateTime);

            // Selecting corresponding date custom field
            if (MS.CustomFieldTakenForValidationOfBudget.ContainsKey(this.Values.Type.TypeKey)
                && this.CustomFields != null
                && this.CustomFields.Exists(p =>
                    p.COField.Id == MS.CustomFieldTakenForValidationOfBudget[this.Values.Type.TypeKey]))
            {
                DateTime.TryParse(this.CustomFields.Find(p =>
                    p.COField.Id == MS.CustomFieldTakenForValidationOfBudget[this.Values.Type.TypeKey]).Value, CultureInfo.InvariantCulture, DateTimeStyles.None, out cfDate);
            }

            // The date that selects budget periods is the first one set among: the configured
            // custom field date, potentialSignatureDate, the signature date, and the creation
            // date.
            List<PeriodVO> periods = PeriodBO.listAllPeriodsForDate(cfDate != default(DateTime) ? cfDate : (potentialSignatureDate != DateTime.MinValue ? potentialSignatureDate : (this.Values.SignatureDate != DateTime.MinValue ? this.Values.SignatureDate : this.Values.CreatedDate)));

            if (periods != null && periods.Count > 0)
            {
                //Summing one entry specified in method variables due to ammount change in quick edit

                double sumOtherStates = this.GetAmountWithoutEntry(pCoEntry) + pCoEntry.Amount;
                // if check on more than one periods, it iterates through all of the periods
                foreach (PeriodVO period in periods)
                {
                    object remainingBudgetObject = this.getRemainingBudgetValue(period.Id, MS.ListOfStatesOutOfBudget);
                    //is remaining budget set
                    if (remainingBudgetObject != DBNull.Value && (remainingBudgetObject is decimal))
                    {
                        if (sumOtherStates > (double)(decimal)remainingBudgetObject)
                        {
                            CurrencyVO currency = CurrencyBO.getPrimaryCurrencyForDate(Values.SignatureDate != DateTime.MinValue ? Values.SignatureDate : Values.CreatedDate);
                            // result is overwritten for each exceeding period, so when several
                            // fail only the last one's message is returned; a negative remaining
                            // budget is shown as "0".
                            result = string.Format(SharedStringsHelper.Text("msgMaxContractAmountExceeded", "Sum of all contract entries is {0} {1} at most."),
                                ((double)(decimal)remainingBudgetObject > 0.0 ? ((double)(decimal)remainingBudgetObject).ToString("N2") : "0"),
                                currency != null ? currency.Abbreviation : "");
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Set by callers; save skips custom fields when it is null, and the budget check and
        /// number generation read it.
        /// </summary>
        public List<CoFieldValueVO> CustomFields { get; set; }

        public string CalculateContrnum_MedCZ(string cfKey, string typeConstant, List<string> typesKeysInGroup)
        {
            //The year of the number is taken from CF_CONTRACT_TO, if it is not set the current year is used
            //from CO_FIELD_VALUES take the highest number for the year within the group of contract types, if there is no any number, then year + constant + 000
            //ADD 1 to number

            CoFieldValueVO CF_Contract_to = CustomFields.FirstOrDefault(p => p.COField.Key == "CF_CONTRACT_TO");
            DateTime contractTo = DateTime.MinValue;
            // The two-digit year defaults to the current year and is replaced by the year of
            // CF_CONTRACT_TO when that field parses with the invariant culture.
            string year = DateTime.Now.Year.ToString().Substring(2, 2);
            if (CF_Contract_to != null && DateTime.TryParse(CF_Contract_to.Value, System.Globalization.CultureInfo.InvariantCulture, DateTimeStyles.None, out contractTo))
            {
                year = contractTo.Year.ToString().Substring(2, 2);
            }
            // Only six-character values starting with the year are considered, and they are ranked
            // by their last three characters as strings, which sorts correctly because those
            // digits have fixed width.
            var highestCodeByYear = ContractDO.Instance.GetListCFValueForKeyAndContractType(cfKey, typesKeysInGroup).Where(p => p.Value.Length == 6 && p.Value.Substring(0, 2) == year).OrderByDescending(p => p.Value.Substring(3, 3)).FirstOrDefault();
            // With no number for the year, a seed of year + constant (or "0") + "000" is used:
            // year "47" and constant "5" give "475000".
            string contres = highestCodeByYear != null ? highestCodeByYear.Value : year + (string.IsNullOrEmpty(typeConstant) ? "0" : typeConstant) + "000";

            // Keeps the first three characters and adds one to the last three, padded to three
            // digits, so "475000" becomes "475001" and "47A012" becomes "47A013".
            return contres.Substring(0, 3) + (int.Parse(contres.Substring(3, 3)) + 1).ToString().PadLeft(3, '0');
        }

        public static void HandleWriteThroughCF(ContractBO _contract, CoFieldValueVO coFieldValueVO)
        {
            // The write-through type is reloaded from its static list when only its id is present,
            // since its TypeKey is needed by the switch.
            if (!coFieldValueVO.COField.WriteThroughType.IsLoaded)
            {
                coFieldValueVO.COField.WriteThroughType = CoWriteThroughTypeSL.Instance.getItemById(coFieldValueVO.COField.WriteThroughType.Id);
            }

            // Copies the custom field value onto the matching contract column and marks the
            // contract dirty only when the value differs, so an unchanged field does not trigger a
            // contract save.
            switch (coFieldValueVO.COField.WriteThroughType.TypeKey)
            {
                case "CF_SUPPL_NAME":
                    if (_contract.Values.Supplier != coFieldValueVO.Value)
                    {
                        _contract.Values.Supplier = coFieldValueVO.Value;
                        _contract.Values.SetDirty();
                    }
                    break;
                // Two key spellings are accepted for the street, and the city case below does the
                // same.
                case "CF_SUPPL_ADDRESS_STR":
                case "CF_SUPPL_ADDRESS_STREET":
                    if (_contract.Values.Street != coFieldValueVO.Value)
                    {
                        _contract.Values.Street = coFieldValueVO.Value;
                        _contract.Values.SetDirty();
                    }
                    break;
                case "CF_SUPPL_ADDRESS_CIT":
                case "CF_SUPPL_ADDRESS_CITY":
                    if (_contract.Values.City != coFieldValueVO.Value)
                    {
                        _contract.Values.City = coFieldValueVO.Value;
                        _contract.Values.SetDirty();
                    }
                    break;
                case "CF_SUPPL_ADDRESS_ZIP":
                    if (_contract.Values.Zip != coFieldValueVO.Value)
                    {
                        _contract.Values.Zip = coFieldValueVO.Value;
                        _contract.Values.SetDirty();
                    }
                    break;
                // This key writes to the Rc column of the contract.
                case "CF_SUPPL_BIRTHDATE":
                    if (_contract.Values.Rc != coFieldValueVO.Value)
                    {
                        _contract.Values.Rc = coFieldValueVO.Value;
                        _contract.Values.SetDirty();
                    }
                    break;
                case "CF_SUPPL_BANK_CODE":
                    if (_contract.Values.Bank != coFieldValueVO.Value)
                    {
                        _contract.Values.Bank = coFieldValueVO.Value;
                        _contract.Values.SetDirty();
                    }
                    break;
                case "CF_SUPPL_ACCOUNT_NO":
                    if (_contract.Values.AccountNumber != coFieldValueVO.Value)
                    {
                        _contract.Values.AccountNumber = coFieldValueVO.Value;
                        _contract.Values.SetDirty();
                    }
                    break;
                case "CF_SIGNATURE_DATE":
                    // The signature date is parsed with the current culture; a value that does not
                    // parse leaves the contract unchanged.
                    if (DateTime.TryParse(coFieldValueVO.Value, out DateTime cfTime) && _contract.Values.SignatureDate != cfTime)
                    {
                        _contract.Values.SignatureDate = cfTime;
                        _contract.Values.SetDirty();
                    }
                    break;
            }
        }

        public void LoadProductData()
        {
            // Loads the product in place so the VO's product reference holds its stored data.
            ProductBO productBo = new ProductBO(_vo.Product);
            productBo.ensureLoaded();
        }

        public bool ClearTrialConnection(UserVO pChangeUser)
        {
            // The data object clears the trial link for this contract, recording the given user.
            return ContractDO.Instance.ClearTrialConnection(Values, pChangeUser);
        }

        public List<ManufacturerVO> GetManufacturersForContrtactType()
        {
            return ContractDO.Instance.GetManufacturersForContrtactType(_vo);
        }

        public static System.Collections.Generic.IEnumerable<ContractVO> GetContractsOfPerson(Guid personId)
        {
            return ContractDO.Instance.GetContractsOfPerson(personId);
        }

        public static string GetParentContractDisplayName(ContractBO _contract, ContractModuleSettingDto MS)
        {
            // No parent gives an empty string; without a configured query the parent's own number,
            // type and state text is used, and otherwise the query is run for this single parent.
            if (_contract.Values.ParentContract == null)
            {
                return string.Empty;
            }
            else if (string.IsNullOrEmpty(MS.ParentContractDisplayNameQuery))
            {
                return _contract.Values.ParentContract.NumberAndTypeAndState;
            }
            else
            {
                List<ContractVO> parentContractList = new List<ContractVO>();
                parentContractList = ExecuteParentContractDisplayNameQuery(MS.ParentContractDisplayNameQuery, null, null, Guid.Empty, _contract.Values.ParentContract, true);

                if (parentContractList != null && parentContractList.Count > 0)
                {
                    return parentContractList[0].CustomDisplayName;
                }

                return string.Empty;
            }
        }

        public static List<ContractVO> ListParentContracts(ContractBO _contract, ContractModuleSettingDto MS, string pSearchText, out string DisplayMember)
        {
            List<string> allowedTypes = null;
            // Allowed parent types are the keys of ParentChildTypePairs whose value is this
            // contract's type key; when no pair matches, allowedTypes stays null.
            if (MS.ParentChildTypePairs.Any(x => x.Value == _contract.Values.Type.TypeKey))
            {
                allowedTypes = MS.ParentChildTypePairs.Where(x => x.Value == _contract.Values.Type.TypeKey).Select(x => x.Key).ToList();
            }
            List<ContractVO> parentContractList = new List<ContractVO>();
            if (string.IsNullOrEmpty(MS.ParentContractDisplayNameQuery))
            {
                //old way
                parentContractList = ListContractsForNumber(pSearchText, allowedTypeKeys: allowedTypes);
                // Without the query, candidates are limited to the same supplier only when no
                // target field supplier check is set up for this type; with such a check,
                // checkParentContractSupplierForThisContract covers supplier matching instead.
                List<string> supplierKeys = ListTargetFromDatabaseKeysForSupplierCheck(_contract.Values, MS);
                if (supplierKeys.Count == 0)
                {
                    parentContractList = parentContractList.Where(p => p.BeSupplier.Id == _contract.Values.BeSupplier.Id).ToList();
                }
                // DisplayMember tells the caller which VO property to bind as display text, and it
                // matches the path that built the list.
                DisplayMember = "NumberAndTypeAndState";
            }
            else
            {
                // The configured query does the filtering by search text, allowed types and
                // supplier on the data side.
                parentContractList = ExecuteParentContractDisplayNameQuery(MS.ParentContractDisplayNameQuery, pSearchText, allowedTypes, _contract.Values.BeSupplier.Id, null, false);
                DisplayMember = "CustomDisplayName";
            }

            return parentContractList;
        }

        private static List<ContractVO> ExecuteParentContractDisplayNameQuery(string ParentContractDisplayNameQuery, string pSearchText, List<string> allowedTypes, Guid supplierId, ContractVO parentContract, bool SingleResult)
        {
            return ContractDO.Instance.ExecuteParentContractDisplayNameQuery(ParentContractDisplayNameQuery, pSearchText, allowedTypes, supplierId, parentContract, SingleResult);
        }

        public static IEnumerable<CoFieldValueVO> GetAvailableContractFields(ContractVO contract, List<RoleVO> roles)
        {
            // Flattens the custom fields of every groupbox visible to the given roles for the
            // contract.
            return CoGroupboxVisibilityBO.ListGroupboxesForContract(contract, roles).SelectMany(x => x.CoGroupbox.CoFields);
        }

        public static IEnumerable<CoFieldValueVO> GetAvailableContractFields(ContractVO contract, CoTypeVO contractType, List<RoleVO> roles)
        {
            // Same as above, but with the contract type given explicitly.
            return CoGroupboxVisibilityBO.ListGroupboxesForContract(contract, contractType, roles).SelectMany(x => x.CoGroupbox.CoFields);
        }


        #endregion

        public List<ContractVO> GetChildren()
        {
            // Returns contracts whose parent is this contract, looked up by this contract's id.
            return ContractDO.Instance.GetChildrenContract(Values.Id);
        }

        public int GetChildrenCount()
        {
            return ContractDO.Instance.GetChildrenCount(Values.Id);
        }

        public string GetSupplierEmail()
        {
            // An institution supplier uses the work email of its own address; a person uses the
            // address of a primary workplace, or the first workplace when none is primary. Any
            // other case returns null.
            if (_vo.BeSupplier is InstitutionVO)
            {
                InstitutionBO instSupplier = new InstitutionBO((InstitutionVO)_vo.BeSupplier);
                instSupplier.ensureLoaded();
                return instSupplier.Values.Address?.EmailWork;
            }
            else if (_vo.BeSupplier is PersonVO)
            {
                PersonBO personAct = new PersonBO((PersonVO)_vo.BeSupplier);
                var workPlaces = personAct.ListAllWorkplaces(false).OrderByDescending(w => w.Primary).ToList();
                if (workPlaces.Count > 0)
                {
                    return workPlaces[0].Address?.EmailWork;
                }
            }
            return null;
        }

        /// <summary>
        /// One entry of a target list stored in a custom field value: its kind, its id and an
        /// optional display name.
        /// </summary>
        public class TargetFromDatabaseInfo
        {
            public enum TargetTypeEnum { Unknown, Person, Institution }
            public TargetTypeEnum TargetType { get; set; }
            public Guid Id { get; set; }
            public string DisplayName { get; set; }

            public TargetFromDatabaseInfo(TargetTypeEnum targetType, Guid id, string displayName)
            {
                TargetType = targetType;
                Id = id;
                DisplayName = displayName;
            }
        }

        public static List<TargetFromDatabaseInfo> CreateTargetFromDatabaseListWithoutDisplayNameFromValue(string targetsId)
        {
            // Null input returns null, while an empty string returns an empty list because empty
            // parts are dropped by the split.
            if (targetsId == null)
                return null;

            List<TargetFromDatabaseInfo> list = new List<TargetFromDatabaseInfo>();

            foreach (string s in targetsId.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // The first character picks the kind, 'I' for institution and 'P' for person; any
                // other first character gives Unknown and the part is skipped.
                TargetFromDatabaseInfo.TargetTypeEnum type = s[0] == 'I' ? TargetFromDatabaseInfo.TargetTypeEnum.Institution : (s[0] == 'P' ? TargetFromDatabaseInfo.TargetTypeEnum.Person : TargetFromDatabaseInfo.TargetTypeEnum.Unknown);
                if (type != TargetFromDatabaseInfo.TargetTypeEnum.Unknown)
                {
                    // Substring(2) skips the type letter and the separator after it, so "P_<guid>"
                    // yields the guid text; text that is not a valid Guid makes the constructor
                    // throw.
                    Guid id = new Guid(s.Substring(2));
                    list.Add(new TargetFromDatabaseInfo(type, id, null));
                }
            }

            return list;
        }

        public static List<TargetFromDatabaseInfo> CreateTargetFromDatabaseListFromValue(string targetsId, string PersonDisplayNameQuery, string InstitutionDisplayNameQuery)
        {
            if (targetsId == null)
                return null;

            // The display names are filled in afterwards, one lookup per target.
            List<TargetFromDatabaseInfo> list = CreateTargetFromDatabaseListWithoutDisplayNameFromValue(targetsId);

            foreach (var f in list)
            {
                f.DisplayName = CreateTargetFromDatabaseInfoDisplayName(f.TargetType, f.Id, PersonDisplayNameQuery, InstitutionDisplayNameQuery);
            }

            return list;
        }
        public static List<TargetFromDatabaseInfo> GetTooFrequentTargetsFromDatabaseCount(List<Guid> targetIds, Guid contractId, List<string> fieldKeys, Dictionary<string, List<string>> contractTypeAndExcludedStatesConfiguration, int maxCount, string procedureName = null)
        {
            // The data object returns target list strings; each one is expanded, and with null
            // queries the names come from loading each person or institution.
            var resultCount = ContractDO.Instance.GetTooFrequentTargetsFromDatabase(targetIds: targetIds, contractId: contractId, fieldKeys: fieldKeys, contractTypeAndExcludedStatesConfiguration: contractTypeAndExcludedStatesConfiguration, maxCount: maxCount, procedureName: procedureName);

            List<TargetFromDatabaseInfo> targets = new List<TargetFromDatabaseInfo>();
            foreach (string value in resultCount)
            {
                targets.AddRange(CreateTargetFromDatabaseListFromValue(value, null, null));
            }
            return targets;
        }

        public static string CreateValueFromTargetFromDatabaseList(List<TargetFromDatabaseInfo> _TargetList)
        {
            // Writes the same "P_" or "I_" prefixed format the parser reads, joined with ';'; a
            // target of type Unknown has no arm in the switch expression, which makes it throw.
            return string.Join(";", _TargetList.Select(i => "" + i.TargetType switch
            {
                TargetFromDatabaseInfo.TargetTypeEnum.Person => "P_",
                TargetFromDatabaseInfo.TargetTypeEnum.Institution => "I_"
            } + i.Id.ToString()).ToList());
        }

        public static string CreateLabelFromTargetFromDatabaseList(List<TargetFromDatabaseInfo> _TargetList)
        {
            // Joins display names with ';' in list order, so labels line up position by position
            // with the value built above.
            return string.Join(";", _TargetList.Select(i => i.DisplayName).ToList());
        }

        public static string CreateTargetFromDatabaseInfoDisplayName(TargetFromDatabaseInfo.TargetTypeEnum type, Guid id, string PersonDisplayNameQuery, string InstitutionDisplayNameQuery)
        {
            string displayName = "";
            string defaultDisplayName = "";
            // For each kind the configured display name query is tried first, then the object's
            // own DisplayName after loading it, and finally the Guid text when both give nothing.
            if (type == TargetFromDatabaseInfo.TargetTypeEnum.Person)
            {
                if (!string.IsNullOrEmpty(PersonDisplayNameQuery))
                {
                    PersonBO.GetCustomDisplayName(id, PersonDisplayNameQuery, out displayName, out defaultDisplayName);
                }
                if (string.IsNullOrEmpty(displayName))
                {
                    PersonBO personBO = new PersonBO(new PersonVO(id));
                    if (personBO.find(loadUserStructure: true))
                    {
                        displayName = personBO.Values.DisplayName;
                    }
                }
            }
            if (type == TargetFromDatabaseInfo.TargetTypeEnum.Institution)
            {
                if (!string.IsNullOrEmpty(InstitutionDisplayNameQuery))
                {
                    InstitutionBO.GetCustomDisplayName(id, InstitutionDisplayNameQuery, out displayName, out defaultDisplayName);
                }
                if (string.IsNullOrEmpty(displayName))
                {
                    InstitutionBO institutionBo = new InstitutionBO(new InstitutionVO(id));
                    if (institutionBo.find())
                    {
                        displayName = institutionBo.Values.DisplayName;
                    }
                }
            }
            if (string.IsNullOrEmpty(displayName))
            {
                displayName = id.ToString();
            }

            return displayName;
        }
        public static TargetFromDatabaseInfo CreateTargetFromDatabaseInfo(TargetFromDatabaseInfo.TargetTypeEnum type, Guid id, string PersonDisplayNameQuery, string InstitutionDisplayNameQuery)
        {
            // Builds a complete target, display name included, by reusing the name lookup above.
            string displayName = CreateTargetFromDatabaseInfoDisplayName(type, id, PersonDisplayNameQuery, InstitutionDisplayNameQuery);

            return new TargetFromDatabaseInfo(type, id, displayName);
        }

        public static BaseVO CreateVOFromTargetFromDatabaseInfo(TargetFromDatabaseInfo target)
        {
            // Returns a VO that holds only the id; null and Unknown targets give null.
            if (target == null)
                return null;

            if (target.TargetType == TargetFromDatabaseInfo.TargetTypeEnum.Institution)
                return new InstitutionVO(target.Id);

            if (target.TargetType == TargetFromDatabaseInfo.TargetTypeEnum.Person)
                return new PersonVO(target.Id);

            return null;
        }

        /// <summary>
        /// Metoda za kontrolu supplier-a na child i parent kontraktu
        /// </summary>
        /// <param name="childContract"></param>
        /// <param name="parentContract"></param>
        /// <param name="MS"></param>
        /// <param name="roles"> </param>
        /// <param name="fieldKeys">NOT NULL keys of CustomFields from which we found Supplier</param>
        /// <param name="targets">NOT NULL list of Targets holded in child CF or loaded from supplier</param>
        /// <returns>True if child contract supplier is integrated with parent contract targets</returns>
        public static bool checkParentContractSupplierForThisContract(ContractVO childContract, ContractVO parentContract, ContractModuleSettingDto MS, List<RoleVO> roles, out List<string> fieldKeys, out List<TargetFromDatabaseInfo> targets)
        {
            // Both out lists start empty, so every early return hands back non-null lists.
            targets = new List<TargetFromDatabaseInfo>();
            fieldKeys = new List<string>();

            // With no child supplier or no parent there is nothing to compare, so the check
            // passes.
            if (childContract.BeSupplier == null)
                return true;

            if (parentContract == null)
                return true;


            fieldKeys = ListTargetFromDatabaseKeysForSupplierCheck(childContract, MS);

            // No configured field keys for the child's type means no supplier check, which passes.
            if (fieldKeys?.Count == 0)
                return true;

            List<string> fieldKeysToCheck = fieldKeys;

            // Only parent fields visible to the given roles and keyed as configured are read;
            // identical values are collapsed before parsing.
            var parentTargetsString = GetAvailableContractFields(parentContract, roles)
                .Where(v => fieldKeysToCheck.Any(f => f == v.COField.Key))
                .Select(v => v.Value)
                .Distinct().ToList();

            // A parent with no values in those fields does not limit the supplier, so the check
            // passes.
            if (!parentTargetsString.Any())
                return true;

            foreach (string targetString in parentTargetsString)
            {
                targets.AddRange(CreateTargetFromDatabaseListFromValue(targetString, MS.PersonFromDatabaseDisplayNameQuery, MS.InstitutionFromDatabaseDisplayNameQuery));
            }

            // Passes when the child's supplier id appears among the parsed parent targets; targets
            // stays filled so callers can show the allowed names.
            return targets.Any(t => t.Id == childContract.BeSupplier.Id);
        }

        public static List<string> ListTargetFromDatabaseKeysForSupplierCheck(ContractVO contract, ContractModuleSettingDto MS)
        {
            List<string> fieldKeys = new List<string>();

            // Settings pairs are keyed by child contract type key, and their values name the
            // custom fields to check; a contract with no type matches no key and gives an empty
            // list.
            if (MS.ChildTypeTargetsFromDatabaseSupplierCheck.Any(x => x.Key == contract.Type?.TypeKey))
            {
                fieldKeys = MS.ChildTypeTargetsFromDatabaseSupplierCheck.Where(x => x.Key == contract.Type?.TypeKey).Select(x => x.Value).Distinct().ToList();
            }

            return fieldKeys;
        }

    }
}
