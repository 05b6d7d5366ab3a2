/*
 * Creates and saves one finance contract for a person from a JSON payload holding PersonId, UserId
 * and PeriodId. Run loads the supplier person and the module setting, then builds a ContractBO
 * with the setting's default type and state and with the user as owner. ListEntries runs the
 * setting's SQL query with the three ids and turns each row of the first result table into an
 * entry in the primary currency. HandleSingleContract clears old entries of a stored contract,
 * adds the new ones, copies supplier profile values into custom fields and saves with ChangeUser.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text.Json;
using Dalnetix.Contract.Service.Contract;
using Dalnetix.Core.ServiceLocator;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.Finance;
using TelsaVio.Core.Objects.Finance.Contract;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;
using TelsaVio.Core.Values.Finance.Contract;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;
using Serilog;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values.Finance.Contract;
using welvolor.dalnetix.Core.Values.ModuleSettings;

namespace Dalnetix.CustomDataProcessor
{
    public class CalteviaBrandPromoterProcessor : ICustomDataProcessor
    {
        /// <summary>
        /// One logger tagged with this class, shared by all instances.
        /// </summary>
        private static readonly ILogger Log = Serilog.Log.ForContext<CalteviaBrandPromoterProcessor>();
        /// <summary>
        /// Acting user passed to the contract save; Run never assigns it, so the caller must set
        /// it.
        /// </summary>
        public UserVO ChangeUser { get; set; }

        public void Run(object obj)
        {
            try
            {
                // The as-cast gives null for non-string input, and the type check below rejects
                // that case before deserialization.
                string JsonString = obj as string;

                // check type of parameter
                if (obj is not string)
                    throw new Exception("Null parameter");

                // Values come back as JsonElement objects, and ToString on a JSON string element
                // returns its text, so each id must be a Guid-formatted JSON string. A missing key
                // throws KeyNotFoundException, which is logged and rethrown below.
                Dictionary<string, object> inputDic = JsonSerializer.Deserialize<Dictionary<string, object>>(JsonString);
                Guid PersonId = new Guid(inputDic["PersonId"].ToString());
                Guid UserId = new Guid(inputDic["UserId"].ToString());
                Guid PeriodId = new Guid(inputDic["PeriodId"].ToString());

                // check supplier
                PersonBO supplier = new PersonBO(PersonId);
                // If the person cannot be loaded, the run stops before any contract is built.
                if (!supplier.ensureLoaded(true, false, false))
                    throw new Exception("Can't find the doctor with ID: " + PersonId.ToString());


                #region CreateContract
                // get setting
                DataProcessorModuleSetting setting = new DataProcessorModuleSetting();
                // The setting supplies its own key, and the default type, state and query are read
                // from it afterwards.
                if (!new ModuleSettingBO(setting).FindByKey(setting.SettingsKey))
                    throw new Exception("Can't find module setting: " + setting.SettingsKey);

                // setup Finance.Contract
                ContractBO contri = new ContractBO();
                // HandleSingleContract later reads Values.BeSupplier to look up custom field
                // values for this supplier.
                contri.fillWithSupplier(supplier.Values);
                contri.Values.Type = new CoTypeVO(setting.Contract_DefaultTypeId);
                contri.Values.State = new CoStateTypeVO(setting.Contract_DefaultStateId);

                // set owner
                UserBO owner = new UserBO(new UserVO(UserId));
                owner.ensureLoaded();
                contri.Values.Owner = owner.Values;
                // Primary currency for today's date; its Code is stamped on every entry.
                CurrencyVO priCur = CurrencyBO.getPrimaryCurrencyForDate(DateTime.Now.Date);

                Log.Debug(string.Format("Creating contract with ID: {0} For Person ID:{1} and Period ID:{2} From User Id:{3}", contri.Values.Id.ToString(), PersonId.ToString(), PeriodId.ToString(), UserId.ToString()));




                // Create entries
                List<CoEntryVO> entries = ListEntries(setting, contri.Values, priCur, PersonId,PeriodId,UserId);

                // ListEntries returns null only when the query gives no DataSet or no tables. An
                // empty first table gives an empty list, and a contract with no entries is still
                // saved.
                if (entries == null)
                    throw new Exception("Error getting contract entries");

                // set contract to results and entries
                HandleSingleContract(contri, entries, priCur, true);
                #endregion
            }
            catch (Exception ex)
            {
                // The bare throw rethrows with the original stack, so the caller still sees the
                // failure after it is logged.
                Log.Error(ex, "Can't create contract concept");
                throw;
            }
        }

        private List<CoEntryVO> ListEntries(DataProcessorModuleSetting setting, ContractVO contract, CurrencyVO priCur, Guid PersonId, Guid PeriodId, Guid UserId)
        {
            List<CoEntryVO> ContractEntries = new List<CoEntryVO>();
            List<SqlParameter> sqlParams = new List<SqlParameter>();

            sqlParams.Add(SqlHelper.createSqlParameter("@doctorid", SqlDbType.UniqueIdentifier, PersonId));
            sqlParams.Add(SqlHelper.createSqlParameter("@periodId", SqlDbType.UniqueIdentifier, PeriodId));
            sqlParams.Add(SqlHelper.createSqlParameter("@userId", SqlDbType.UniqueIdentifier, UserId));

            // Only Tables[0] is read; any further result sets are ignored.
            DataSet ds = SqlHelper.ExecuteDataset(setting.ContractAmountDataQuery, sqlParams);

            if (ds == null || ds.Tables.Count == 0)
                return null;

            // save entry
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                CoEntryVO coEntry = new CoEntryVO();
                // The unboxing casts need a SQL float (double) amount column and a
                // uniqueidentifier cost center column. DBNull or any other type throws
                // InvalidCastException.
                coEntry.Amount = (double)row["AMOUNT_3105"]; 
                coEntry.CostCenter = new CostCenterVO((Guid)row["ID_0700_COSTCENTER"]);
                // Entries are linked to the contract by Id before the contract itself is saved.
                coEntry.ContractId = contract.Id;
                coEntry.Currency = priCur.Code;
                ContractEntries.Add(coEntry);
            }
            return ContractEntries;
        }

        /// <summary>
        /// The direct cast throws InvalidCastException for any IList other than
        /// List&lt;CoEntryVO&gt;. Steps run in order: clear old entries, add new ones, fill custom
        /// fields, save.
        /// </summary>
        public void HandleSingleContract(ContractBO contr, IList results, CurrencyVO cur, bool fillCustomFields)
        {
            List<CoEntryVO> list = (List<CoEntryVO>)results;
            if (list == null)
            {
                Log.Error("Wrong input for method HandleSingleContract, parameter results");
            }

            // delete old entries
            if (!contr.Values.IsNew)
            {
                // A stored contract is marked dirty and emptied, so the new list replaces its
                // entries rather than adding to them.
                contr.Values.SetDirty();
                contr.DeleteAllEntries();
            }

            // create contract entities
            foreach (CoEntryVO entry in list) {
                contr.addEntry(entry);

                Log.Debug($"Contract entry created with ID: {entry.Id} and amount {entry.Amount}, costcenter {entry.CostCenter.Id}");
            }

            // check custom fields
            if (contr.CustomFields == null)
            {
                // Makes sure the collection exists before custom fields are appended to it.
                contr.CustomFields = new List<CoFieldValueVO>();
            }

            // save custom fields
            if (fillCustomFields)
            {
                // load contract module setting
                var setting = Locator.Get<IContractService>("ContractService").GetSetting();

                // Each pair maps a contract field Id (Key) to a dynamic profile item (Value)
                // looked up for the supplier. Pairs with no value, or a null value, create no
                // field.
                foreach (var cfPair in setting.CustomFieldDynamicProfilePairs)
                {
                    DynFldItemVO.ItemValue itemValue = DynFldItemBO.findValue(cfPair.Value, contr.Values.BeSupplier.Id);
                    if (itemValue != null && itemValue.Value != null)
                    {
                        CoFieldValueVO coFld = new CoFieldValueVO { IdContract = contr.Values.Id, IdCoType = contr.Values.Type.Id, COField = new CoFieldVO(cfPair.Key) };
                        coFld.Value = itemValue.Value.ToString();
                        // Marked dirty so the new field is persisted with the contract save below.
                        coFld.SetDirty();
                        contr.CustomFields.Add(coFld);
                        Log.Debug($"Contract field created with ID: {coFld.Id} and value {coFld.Value}");
                    }
                }
            }
            // save contract
            contr.save(ChangeUser, true);
            Log.Debug($"Contract saved with ID: {contr.Values.Id.ToString()}");            
        }
    }
}
