/*
 * Turns a comma-separated list of trial result ids into payable contracts, one per doctor. Run
 * parses and deduplicates the ids and loads each result. It keeps payable results with no contract
 * link whose own period is paid, or that share trial and patient with a payable, paid result of
 * equal or later period order. It then groups them by DoctorId and builds a contract per group
 * with default type and state, an initial state record and the supplier's user as owner.
 * HandleSingleContract links the results, creates one entry per trial cost center, fills custom
 * fields, saves the contract and then saves the results and links.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Contract.Service.Contract;
using Dalnetix.Core.ServiceLocator;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.Trials;
using welvolor.dalnetix.Core.Values.Finance.Contract;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using welvolor.dalnetix.Core.Values.Trials;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.Finance;
using TelsaVio.Core.Objects.Finance.Contract;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;
using TelsaVio.Core.Values.Finance.Contract;
using Serilog;
using dalnetix.Core.Objects.Trials;
using dalnetix.Core.Values.Trials;

namespace Dalnetix.CustomDataProcessor
{
    public class DalrirexTrialResultPayableProcessor : ICustomDataProcessor
    {
        /// <summary>
        /// One logger tagged with this type, shared by all instances.
        /// </summary>
        private static readonly ILogger Log = Serilog.Log.ForContext(typeof(DalrirexTrialResultPayableProcessor));

        /// <summary>
        /// Acting user for every save and delete below; it is not set in this class.
        /// </summary>
        public UserVO ChangeUser { get; set; }
        /// <summary>
        /// Run process for payables
        /// </summary>
        /// <param name="obj">result guid as string comma separated</param>
        public void Run(object obj)
        {
            try
            {
                // parse input parameter
                var guidList = obj?.ToString().Split(',').ToList().Select(p => new Guid(p)).Distinct().ToList();

                // check input
                if (guidList == null)
                {
                    Log.Warning("Null input received.");
                    return;
                }

                // get setting
                DataProcessorModuleSetting setting = new DataProcessorModuleSetting();
                // A missing setting ends the run with a warning rather than an exception, unlike a
                // missing doctor below.
                if (!new ModuleSettingBO(setting).FindByKey(setting.SettingsKey))
                {
                    Log.Warning("DataProcessorModuleSetting not found.");
                    return;
                }

                // load results
                List<ResultVO> results = guidList.Select(p => new ResultVO(p)).ToList();
                foreach (ResultVO result in results)
                {
                    new ResultBO(result).EnsureLoaded(true);
                }
                Log.Debug($"{results.Count} results received");

                // run validations
                results = results.Where(p => p != null && p.Payable == 1 && (p.Questionnaire.Period.IsPaid == 1 || results.Any(x => x.Questionnaire.Period.Trial.Id == p.Questionnaire.Period.Trial.Id &&
                ((x.Patient == null ? Guid.Empty : x.Patient.Id) == (p.Patient == null ? Guid.Empty : p.Patient.Id)) &&
                x.Questionnaire.Period.Order >= p.Questionnaire.Period.Order &&
                x.Questionnaire.Period.IsPaid == 1 && x.Payable == 1)) && (p.ContractTrialResult == null || p.ContractTrialResult.ContractId == default)).ToList();
                Log.Debug($"{results.Count} results will be proccessed");

                // get primary currency
                CurrencyVO priCur = CurrencyBO.getPrimaryCurrencyForDate(DateTime.Now.Date);

                // process payables
                foreach (var grp in results.GroupBy(r => r.DoctorId).ToDictionary(g => g.Key, g => g.ToList()))
                {
                    // check supplier
                    PersonBO supplier = new PersonBO(grp.Key);
                    // A doctor who cannot be loaded throws and stops the remaining groups. Earlier
                    // groups' contracts were already saved inside this loop.
                    if (!supplier.ensureLoaded(true, false, false))
                    {
                        throw new Exception("Can't find the doctor with ID: " + grp.Key.ToString());
                    }

                    // setup Finance.Contract
                    ContractBO contri = new ContractBO();
                    contri.fillWithSupplier(supplier.Values);
                    contri.Values.Type = new CoTypeVO(setting.Contract_DefaultTypeId);
                    contri.Values.State = new CoStateTypeVO(setting.Contract_DefaultStateId);
                    // Adds a state record for the default state, timestamped now and flagged as
                    // updated.
                    CoStateVO coState = new CoStateVO(contri.Values, contri.Values.State, DateTime.Now);
                    coState.IsUpdated = true;
                    contri.Values.States.Add(coState);

                    // set owner
                    UserBO owner = new UserBO();
                    // The owner is the user found for the supplier person, not an id supplied by
                    // the caller.
                    owner.find(supplier.Values);
                    contri.Values.Owner = owner.Values;

                    Log.Debug("Contract created with ID: {0}", contri.Values.Id);

                    // set contract to results and entries
                    HandleSingleContract(contri, grp.Value, priCur, true);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Can't process trial result payments");
                throw;
            }
        }

        /// <summary>
        /// The as-cast leaves list null for a null input or any other IList type. That case is
        /// logged, and the first loop over list then throws NullReferenceException.
        /// </summary>
        public void HandleSingleContract(ContractBO contr, IList results, CurrencyVO cur, bool fillCustomFields)
        {
            List<ResultVO> list = results as List<ResultVO>;
            if (list == null)
            {
                Log.Error("Wrong input for method HandleSingleContract, parameter results");
            }

            // load contract module setting
            var setting = Locator.Get<IContractService>("ContractService").GetSetting();

            // delete old entries
            if (!contr.Values.IsNew)
            {
                // A stored contract is marked dirty and its entries cleared, so the entries built
                // here replace them.
                contr.Values.SetDirty();
                contr.DeleteAllEntries();
            }

            // mark results
            foreach (ResultVO res in list)
            {
                // delete old links
                if (res.ContractTrialResult != null && res.ContractTrialResult.IsForDelete)
                {
                    ContractTrialResultBO rsp = new ContractTrialResultBO();
                    rsp.Values = res.ContractTrialResult;
                    rsp.Delete(ChangeUser);
                    Log.Debug("ContractTrialResult deleted: {0}", rsp.Values.Id);
                }
                else if (res.ContractTrialResult == null)
                {
                    // create new link
                    res.ContractTrialResult = new ContractTrialResultVO { ContractId = contr.Values.Id, TrialResultId = res.Id };
                }
                else
                {
                    res.ContractTrialResult.ContractId = contr.Values.Id;
                }
            }

            // create contract entities
            foreach (var grp in list.Where(p => p.ContractTrialResult != null && !p.ContractTrialResult.IsForDelete).GroupBy(p => p.Questionnaire.Period.Trial.CostCenter.Id).ToDictionary(g => g.Key, g => g.ToList()))
            {
                // save entry
                CoEntryVO coEntry = new CoEntryVO
                {
                    ContractId = contr.Values.Id,
                    CostCenter = new CostCenterVO(grp.Key),
                    No = contr.NewEntryNo,
                    Currency = cur.Code
                };
                // A null Price counts as 0; otherwise Price.Value is converted to double.
                coEntry.Amount = grp.Value.Sum(p => p.Questionnaire.Period.Price == null ? 0 : Convert.ToDouble(p.Questionnaire.Period.Price.Value));

                // add entry description
                if (grp.Value.Count > 0)
                {
                    // Different trials can share a cost center, in which case only the first
                    // result's trial InternalOrder becomes the description.
                    coEntry.AmountDesc = grp.Value[0].Questionnaire.Period.Trial.InternalOrder;
                }
                contr.addEntry(coEntry);

                Log.Debug("Contract entry created with ID: {0} and amount {1}", coEntry.Id, coEntry.Amount);
            }

            // check custom fields
            if (contr.CustomFields == null)
            {
                contr.CustomFields = new List<CoFieldValueVO>();
            }

            // save custom fields
            if (fillCustomFields)
            {
                // Each pair maps a contract field Id (Key) to a profile item (Value) looked up for
                // the supplier; pairs with no value are skipped.
                foreach (var cfPair in setting.CustomFieldDynamicProfilePairs)
                {
                    DynFldItemVO.ItemValue itemValue = DynFldItemBO.findValue(cfPair.Value, contr.Values.BeSupplier.Id);
                    if (itemValue != null && itemValue.Value != null)
                    {
                        CoFieldValueVO coFld = new CoFieldValueVO { IdContract = contr.Values.Id, IdCoType = contr.Values.Type.Id, COField = new CoFieldVO(cfPair.Key) };
                        coFld.Value = itemValue.Value.ToString();
                        coFld.SetDirty();
                        contr.CustomFields.Add(coFld);
                        Log.Debug($"Contract field created with ID: {coFld.Id.ToString()} and value {coFld.Value}");
                    }
                }
            }

            // save contract
            contr.save(ChangeUser, true);
            Log.Debug($"Contract saved with ID: {contr.Values.Id.ToString()}");

            // save flags on results
            foreach (ResultVO res in list)
            {
                // Only results that are changed or new are written back.
                if (res.IsDirty || res.IsNew)
                {
                    ResultBO rsb = new ResultBO(res);
                    rsb.Save(ChangeUser);
                    Log.Debug($"Result saved with ID: {rsb.Values.Id.ToString()}");
                }

                // the link could be deleted
                if (res.ContractTrialResult != null && !res.ContractTrialResult.IsForDelete)
                {
                    ContractTrialResultBO rsp = new ContractTrialResultBO();
                    rsp.Values = res.ContractTrialResult;
                    rsp.Save(ChangeUser);
                    Log.Debug($"ContractTrialResult saved with ID: {rsp.Values.Id.ToString()}");
                }
            }
        }
    }
}
