/*
 * Runs the daemon steps for SYTEVIA contracts: profit commission on state contracts, yearly
 * anniversary commission on investment contracts, and the netto calculation.
 * ProcessVyroci_get_Todo gathers the anniversary rows, a map from each acquirer id to that person
 * and their managers, and the active framework contracts of all those people.
 * ProcessVyroci_execute is then called once per row with those shared collections. Each commission
 * amount goes through CalcCurrentCommission and then UpdateCommissions with the same framework
 * list. The profit and netto execute methods move a processed contract to its daemon state via
 * ChangeContractState, unless an explicit id is given; with an id, the state is kept and errors
 * are rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Welvolor.StateMachine;
using Dalnetix.Common.Business;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Contract.Service.Contract;
using Dalnetix.Contract.Service.Contract.Dto;
using Dalnetix.Contract.Service.Contract.ET;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.SYTEVIA.Service.Contract;
using Dalnetix.SYTEVIA.Service.Contract.Dto;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.Security.Service.Contract;
using Serilog;

namespace Dalnetix.SYTEVIA.Service
{
    public partial class SYTEVIAContractService : IJOIContractService
    {
        /// <summary>
        /// Creates and saves an EXT_COMMISSION contract in state OTEVRENA under parentContractId
        /// for supplierId, owned by the current user, then stores today's date as its CF_M_DAY
        /// value and returns the new id. If no Person matches supplierId, name is null and the
        /// contract is still created with a null Supplier.
        /// </summary>
        private Guid CreateCommissionContract(Guid parentContractId, Guid supplierId)
        {
            var name = Dao.GetQuery<Person>()
                .Where(p => p.Id == supplierId)
                .Select(p => p.PrintName)
                .FirstOrDefault();

            // Person and ParentContract are new objects that hold only an id.
            var newContract = new ContractDomain()
            {
                Person = new Person
                {
                    Id = supplierId
                },
                SupplierId = supplierId, //kontozds
                SupplierType = 10, //OZ
                Supplier = name,
                Type = new DramerexType(ContractTypes.ET["EXT_COMMISSION"].Id),
                State = new DramerexType(ContractStates.ET["OTEVRENA"].Id),
                ParentContract = new ContractDomain { Id = parentContractId },
                Owner = new User(SecurityService.CurrentUser.Id),
            };

            Log.Information(
                $"Creating commission contract for OZ '{name}'  OZ Id ='{supplierId}' Ramcova Smlouva Id = '{parentContractId}' Date = '{DateTime.Today:yyyy-MM-dd}'");


            // Save's result is used from here on: the CoValue below links to it and its Id is the
            // return value.
            newContract = ContractDao.Save(newContract);


            //set star date
            var dateField = CacheService.Get<ContractFieldDto>("SyteviaDateField");
            // The field id is looked up once and cached under "SyteviaDateField". First throws if
            // no active CF_M_DAY field exists.
            if (dateField is null)
            {
                var fid = Dao.GetQuery<CoField>().AddActiveFlag().Where(f => f.Key == "CF_M_DAY").Select(f => f.Id).First();
                dateField = new ContractFieldDto { Id = fid };
                CacheService.Add(dateField, "SyteviaDateField");
            }

            // The date is stored as a yyyy-MM-dd string, the same format the log line prints, and
            // the value takes the contract's type.
            var dayVal = new CoValue
            {
                Contract = newContract,
                Field = new CoField { Id = dateField.Id },
                Value = DateTime.Today.ToString("yyyy-MM-dd"),
                Label = string.Empty,
                Type = newContract.Type
            };
            CoValueDao.Save(dayVal);
            return newContract.Id;
        }

        /// <summary>
        /// Reads the acquirer person id, stored as text in the contract's CF_EX_OZ value. Throws if
        /// the value is missing, and new Guid throws if the text is not a GUID.
        /// </summary>
        private static Guid GetZiskatelPersonId(ContractDto contract)
        {
            var personIdValue = contract.Values.FirstOrDefault(v => v.Field.Key == "CF_EX_OZ");
            if (personIdValue is null)
            {
                throw new System.Exception($"Contract id: {contract.Id} has no CF_EX_OZ value");
            }

            return new Guid(personIdValue.Value);
        }


        /// <summary>
        /// Computes profit commission for one state contract. id selects no data: a non-null id
        /// only suppresses the state change and makes errors propagate, so test runs can repeat.
        /// Returns true on every path that does not rethrow, including skips and logged failures.
        /// </summary>
        [Spring.Transaction.Interceptor.Transaction()]
        public bool Action_SYTEVIA_STAV_COMMISSION_execute(StavCommissionTodo todo,
            Dictionary<Guid, List<Guid>> managers, Guid? id = null)
        {
            // If this state is missing, state is null and the later CreateDto call fails inside
            // the try, where it is logged or, with an id, rethrown.
            var state = DramerexTypeDao.FindByGroupKey("STATEMACHINE_CONTRACTS").FirstOrDefault(s => s.Key == "DAEMON_COMMISSION");

            // Loads active framework contracts for every distinct person across all manager lists.
            // This happens before the try, so failures here are never swallowed.
            var ramcoveSmlouvy = GetActiveRamcoveSmlouvy(managers.Values.SelectMany(v => v).Distinct());

            var code = todo;
            try
            {
                Log.Information("------PROCESSING " + SerializeArgument(code));
                // -1 marks a missing profit amount: a note is saved and true is returned without
                // changing the contract's state.
                if (code.BruttoZisk == -1)
                {
                    Log.Error(
                        "State contract '{0}' doesn't have bruttoZisk value, skipping",
                        code.Id);
                    
                    SaveNoteToContract(code.Id, "Provize ze zisku", "Smlouva nemá vyplněno pole Částka (SYTEVIA brutto zisk), nelze spočítat provizi ze zisku.");
                    return true;
                }

                Log.Information(
                    $"brutoZisk {code.BruttoZisk:g0}");

                //nizke invesice, zadne provize neplynou
                if (SyteviaConstants.MinimalInvestments.ContainsKey(code.ParentTypeKey))
                {
                    // Only parent types listed in MinimalInvestments have a threshold. The
                    // invested base is read from the parent contract as of code.Date. Below the
                    // threshold, a note is saved and the contract is moved to the daemon state
                    // without any commission.
                    var contract = GetContract(code.ParentId);
                    var currentInvesticeZaklad = GetValue(contract, true, code.Date);
                    if (currentInvesticeZaklad < SyteviaConstants.MinimalInvestments[code.ParentTypeKey])
                    {
                        Log.Information(
                            $"Nízká investovaná částka - pouze {currentInvesticeZaklad:g0} z {SyteviaConstants.MinimalInvestments[code.ParentTypeKey]:g0}, provize se nepočítají");
                            SaveNoteToContract(code.Id, "Provize ze zisku", $"Nízká investovaná částka - pouze {currentInvesticeZaklad:N0} z {SyteviaConstants.MinimalInvestments[code.ParentTypeKey]:N0}, provize se nepočítají");

                        //when running from tests, don't change state, to make sure test can run again and again from pg_restore state
                        if (id is null)
                        {
                            ChangeContractState(state.CreateDto(), code.Id);
                        }

                        return true;
                    }
                }


                // Uses the acquirer's person-and-managers list with the PerformanceFee selector; a
                // ZiskatelId missing from managers throws KeyNotFoundException, which is caught
                // below. UpdateCommissions then records PROFIT commissions on code.Id dated
                // code.Date.
                CalcCurrentCommission(code.BruttoZisk,
                    managers[code.ZiskatelId],
                    ramcoveSmlouvy,
                    smlouva => smlouva.PerformanceFee,
                    100M);

                UpdateCommissions(code.Id, "PROFIT", ramcoveSmlouvy, code.BruttoZisk, code.Date);

                //when running from tests, don't change state, to make sure test can run again and again from pg_restore state
                if (id is null)
                {
                    ChangeContractState(state.CreateDto(), code.Id);
                }
            }
            catch (System.Exception exc)
            {
                // Without an id, the error is only logged and the method still returns true.
                Log.Error(exc, $"Error for contract id: '{code.Id}'");
                // when running tests, we don't want to swallow error
                if (id != null)
                {
                    throw;
                }
            }

            return true;
        }

        /// <summary>
        /// Loads anniversary rows in a read-only transaction, passing today minus one year both as
        /// a yyyy-MM-dd string and as a date. managers maps each distinct acquirer id to a list
        /// holding that id first, then the ids returned by FindManagers. Example: rows for
        /// acquirers A, A and B give two keys, A → [A, A's managers] and B → [B, B's managers].
        /// </summary>
        [Spring.Transaction.Interceptor.Transaction(ReadOnly = true)]
        public void ProcessVyroci_get_Todo(out List<VyrociTodo> todo, out Dictionary<Guid, List<Guid>> managers,
            out List<RamcovaSmlouva> ramcoveSmlouvy)
        {
            var maxDate = DateTime.Today.AddYears(-1);
            var maxDateStr = maxDate.ToString("yyyy-MM-dd");
            Log.Information("maxDateStr = " + maxDateStr);
            todo = GetContractsForVyroci(maxDateStr, maxDate);

            Log.Information($"Loaded {todo.Count} rows");

            managers = todo.Select(c => c.ZiskatelId).Distinct().ToDictionary(z => z, z => new List<Guid> { z });
            // Only the list values change while the dictionary is enumerated, not its keys, so the
            // enumeration stays valid.
            foreach (var key in managers)
            {
                key.Value.AddRange(OrgStructureService.FindManagers(key.Key, false));
            }

            // The deduplicated framework contracts of every person in every list; all execute
            // calls share them.
            ramcoveSmlouvy = GetActiveRamcoveSmlouvy(managers.Values.SelectMany(v => v).Distinct());
        }


        /// <summary>
        /// Processes one anniversary row with the collections from ProcessVyroci_get_Todo. It
        /// changes no contract state, takes no id, and logs and swallows every exception.
        /// </summary>
        [Spring.Transaction.Interceptor.Transaction()]
        public void ProcessVyroci_execute(VyrociTodo todo,
            Dictionary<Guid, List<Guid>> managers,
            List<RamcovaSmlouva> ramcoveSmlouvy)
        {
            var contract = todo;
            try
            {
                Log.Information("--------PROCESSING " + SerializeArgument(contract));

                // A row is either the investment contract itself (no ParentId) or one of its
                // subcontracts, so the investment contract is loaded through ParentId when
                // present.
                var investicni = GetContract(contract.ParentId ?? contract.Id);
                Log.Information(
                    $"Investicni Date = '{investicni.Date:yyyy-MM-dd}' InitialValue = {investicni.InitialValue:g0} Value (aktualni stav) = {investicni.Value:g0} Investor = '{investicni.Owner.PrintName}' Type = '{investicni.Type.Name}' State = '{investicni.State.Name}' Number = '{investicni.Number}'");
                // Counting starts from the last commission date if there is one. Otherwise it
                // starts from the date of the row's own contract; for a subcontract that date
                // comes from investicni.Contracts, and First throws if it is absent.
                var lastVyrociDate = contract.LastCommissionDate
                                     ?? (contract.Id == investicni.Id
                                         ? investicni.Date
                                         : investicni.Contracts.First(c => c.Id == contract.Id).Date);

                // BASIC_SMLOUVA rows split each year into anniversary and deposit parts; every
                // other type uses the lowest-balance rule.
                if (contract.TypeKey == "BASIC_SMLOUVA")
                {
                    ProcessVyrociBasic(investicni, lastVyrociDate, contract.Id, contract.Value, managers[contract.ZiskatelId], ramcoveSmlouvy);
                }
                else
                {
                    ProcessVyrociTrading(investicni, lastVyrociDate, contract.Id, contract.Value, managers[contract.ZiskatelId], ramcoveSmlouvy);
                }
            }
            catch (System.Exception exc)
            {
                Log.Error(exc, "Error for " + SerializeArgument(contract));
            }
        }

        /// <summary>
        /// Books one anniversary commission per full year from lastVyrociDate up to today. The base
        /// is the lowest balance within that year minus a baseline, capped at value. Example: if
        /// lastVyrociDate lies two years and three months back, two anniversaries are booked, and
        /// the third, nine months ahead, ends the loop.
        /// </summary>
        private void ProcessVyrociTrading(SYTEVIAContractDto investicni, DateTime lastVyrociDate, Guid contractId, decimal value, List<Guid> managers, List<RamcovaSmlouva> ramcoveSmlouvy)
        {
            var contractDate = contractId == investicni.Id
                ? investicni.Date
                : investicni.Contracts.First(c => c.Id == contractId).Date;
            // The baseline is 0 for the investment contract itself. For a subcontract it is the
            // initial value plus the Add subcontracts dated strictly before contractDate and in a
            // required state. The lowest balance minus this baseline becomes the commission base.
            var baseline = (contractId == investicni.Id ? 0 : investicni.InitialValue) +
                           investicni.Contracts.Where(c => c.Type == SYTEVIASubContractDto.ContractType.Add
                                                           && c.Date < contractDate
                                                           && SyteviaConstants
                                                               .GetRequiredStateKeys(SYTEVIASubContractDto
                                                                   .ContractType
                                                                   .Add)
                                                               .Contains(c.State.Key))
                               .Sum(c => c.Value); //počáteční částka rámcové smlouvy + všechny dílčí vklady k výročí
            Log.Information($"contractDate (datum pred kterym pocitam navyseni) = {contractDate:yyyy-MM-dd}");
            Log.Information($"baseline = {baseline:g0}");
            // Each passed anniversary is handled in order, so missed years are caught up.
            // lastVyrociDate advances one year at the end of every iteration, including skipped
            // ones, which ends the loop.
            while (lastVyrociDate.AddYears(1) <= DateTime.Today)
            {
                //nizke invesice, nezapocitat
                if (SyteviaConstants.MinimalInvestments.ContainsKey(investicni.Type.Key))
                {
                    // The threshold is checked against the invested base at the year's start date.
                    // A low year gets a note and no commission.
                    var currentInvesticeZaklad = GetValue(investicni, true, lastVyrociDate);
                    if (currentInvesticeZaklad < SyteviaConstants.MinimalInvestments[investicni.Type.Key])
                    {
                        Log.Information(
                            $"Nízká investovaná částka - pouze {currentInvesticeZaklad:g0} z {SyteviaConstants.MinimalInvestments[investicni.Type.Key]:g0}, provize se nepočítají");
                        SaveNoteToContract(contractId, "Provize z výročí", $"Nízká investovaná částka - pouze {currentInvesticeZaklad:N0} z {SyteviaConstants.MinimalInvestments[investicni.Type.Key]:N0}, provize se nepočítají");
                        lastVyrociDate = lastVyrociDate.AddYears(1);
                        continue;
                    }
                }

                // The lowest balance starts at the year's start date and is lowered by the balance
                // at each distinct subcontract date within the year, both bounds included. For
                // logging, the earliest date with the lowest value is kept.
                decimal nejnizsiStavSmlouvy = GetContractValue(investicni, lastVyrociDate);
                Log.Information(
                    $"nejnizsiStavSmlouvy = {nejnizsiStavSmlouvy:g0} k lastVyrociDate {lastVyrociDate:yyyy-MM-dd}");
                var nejnizsiStavSmlouvyDate = lastVyrociDate;
                //projdi stavy smlouvy v datech mezi lastDate a lastDate + 1rok a najdi měsíc s nejnižším stavem.
                //vypočítej pro daný měsíc hodnotu vkladu k výročí.
                foreach (var currentDate in investicni.Contracts.Select(c => c.Date)
                    .Where(d => d >= lastVyrociDate && d <= lastVyrociDate.AddYears(1))
                    .Distinct().OrderBy(d => d))
                {
                    decimal amount = GetContractValue(investicni, currentDate);
                    Log.Information($"date {currentDate:yyyy-MM-dd} amount = {amount:g0}");
                    if (amount < nejnizsiStavSmlouvy)
                    {
                        nejnizsiStavSmlouvy = amount;
                        nejnizsiStavSmlouvyDate = currentDate;
                    }
                }

                Log.Information(
                    $"nejnizsiStavSmlouvy = {nejnizsiStavSmlouvy:g0} k datu {nejnizsiStavSmlouvyDate:yyyy-MM-dd}");


                Log.Information($"Zaklad provize = {nejnizsiStavSmlouvy - baseline:g0} = nejnizsiStavSmlouvy {nejnizsiStavSmlouvy:g0} - baseline {baseline:g0} (max hodnota smlouvy {value:g0})");
                
                // Clamped to the range 0 to value. Example: a lowest balance of 150000 with
                // baseline 100000 and value 40000 gives 50000, capped to 40000; a lowest balance
                // of 90000 gives −10000, raised to 0.
                nejnizsiStavSmlouvy -= baseline;
                if (nejnizsiStavSmlouvy < 0) nejnizsiStavSmlouvy = 0;
                else if (nejnizsiStavSmlouvy > value) nejnizsiStavSmlouvy = value; //kontrola na maximum


                // Commission uses the Vyroci selector and is recorded as ANNIVERSARY, dated at the
                // anniversary that closes this year.
                CalcCurrentCommission(nejnizsiStavSmlouvy,
                    managers,
                    ramcoveSmlouvy,
                    smlouva => smlouva.Vyroci,
                    5M);
                UpdateCommissions(contractId, "ANNIVERSARY", ramcoveSmlouvy, nejnizsiStavSmlouvy,
                    lastVyrociDate.AddYears(1));
               
                lastVyrociDate = lastVyrociDate.AddYears(1);
            }
        }

        /// <summary>
        /// Walks full years from lastVyrociDate like the trading variant, but a year is processed
        /// only once one month past its anniversary has also passed. Each year's balances are split
        /// into an anniversary part and a deposit part, and each part gets its own commission.
        /// </summary>
        private void ProcessVyrociBasic(SYTEVIAContractDto investicni, DateTime lastVyrociDate, Guid contractId,
            decimal value, List<Guid> managers, List<RamcovaSmlouva> ramcoveSmlouvy)
        {
            Log.Information($@"Processing Basic Vyroci pokud {lastVyrociDate.AddYears(1).AddMonths(1):yyyy-MM-dd} <= {DateTime.Today:yyyy-MM-dd}");
            while (lastVyrociDate.AddYears(1).AddMonths(1) <= DateTime.Today)
            {
                //dve veci - vklady a vyrocni
                decimal startValue = investicni.Date == lastVyrociDate
                    ? value
                    : GetContractValue(investicni, lastVyrociDate.AddDays(2));

                //navýšení je rozdíl mezi aktuálním stavem hlavní investiční smlouvy a hodnotou k minulému výročí
                decimal currentValue = GetContractValue(investicni, lastVyrociDate.AddYears(1).AddDays(2));
                // Balances are read two days after the year start and two days after the
                // anniversary; in the year that starts on the contract date, the passed value is
                // the start instead. The anniversary base is the smaller balance, floored at 0,
                // and the deposit base is only the growth. Example: start 100000 and current
                // 130000 give 100000 and 30000; current 80000 gives 80000 and 0.
                decimal investicniVyrociForCommision = Math.Max(0, Math.Min(currentValue, startValue));
                decimal nevyrociForCommission = Math.Max(0, currentValue-startValue);

                Log.Information($"LastVyrociDate {lastVyrociDate:yyyy-MM-dd} startValue {startValue:g0} currentValue {currentValue:g0} vyroci {investicniVyrociForCommision:g0} navyseni {nevyrociForCommission:g0}");

                //vyroci, pouziti investicni smlouvy
                CalcCurrentCommission(investicniVyrociForCommision,
                    managers,
                    ramcoveSmlouvy,
                    smlouva => smlouva.Vyroci,
                    5M);
                // The anniversary part is recorded right after its calculation, with the same
                // amount and framework list, before the deposit part is calculated.
                UpdateCommissions(contractId, "ANNIVERSARY", ramcoveSmlouvy, investicniVyrociForCommision,
                    lastVyrociDate.AddYears(1));

                //vklady
                CalcCurrentCommission(nevyrociForCommission,
                    managers,
                    ramcoveSmlouvy,
                    smlouva => smlouva.Vklad,
                    100M);
                // The deposit part uses the Vklad selector and is recorded as INITIAL_DEPOSIT on
                // the same contract and anniversary date.
                UpdateCommissions(contractId, "INITIAL_DEPOSIT", ramcoveSmlouvy, nevyrociForCommission,
                    lastVyrociDate.AddYears(1));

                lastVyrociDate = lastVyrociDate.AddYears(1);
            }
        }

        /// <summary>
        /// Returns an org unit's contracts, matched through the CF_EX_OZ field key.
        /// </summary>
        private IQueryable<ContractDomain> GetContractsForOrgUnit(string orgUnitName)
        {
            return ContractDao.GetContractsForOrgUnit(orgUnitName, "CF_EX_OZ");
        }

        /// <summary>
        /// Runs the embedded SyteviaNetto.sql with contractId set to id, or to null when no id is
        /// given, and returns its rows together with the DAEMON_NETTO state of the contract state
        /// machine. newState is null if that state is not active. The method always returns true.
        /// </summary>
        [Spring.Transaction.Interceptor.Transaction()]
        public bool Action_SYTEVIA_NETTO_CALC_get_Todo(out List<SyteviaNettoDto> todo,
            out Common.Service.Contract.Dto.DramerexTypeDto newState, Guid? id = default)
        {
            string sqlContract = StringHelper.ReadResource(Assembly.GetExecutingAssembly(), "SyteviaNetto.sql");
            Dictionary<string, Tuple<Type, object>> pars = new Dictionary<string, Tuple<Type, object>> { { "contractId", new Tuple<Type, object>(typeof(Guid), id.HasValue ? id.Value : null) } };

            var data = SqlRunner.ToList<SyteviaNettoDto>(sqlContract, pars);
            Log.Information($"Loaded {data.Count} rows");

            todo = data.ToList();

            var state = Dao.GetActive<Common.Domain.DramerexType>()
                .Where(t => t.Key == "DAEMON_NETTO" && t.DramerexTypeGroup.Key == "STATEMACHINE_CONTRACTS").FirstOrDefault();
            newState = state?.CreateDto();

            return true;
        }

        /// <summary>
        /// Id of the active CF_M_CASTKA field, looked up on first use and kept in
        /// _nettoCastkaFieldId, where Guid.Empty means not yet loaded. First throws if no such
        /// active field exists, and the lookup then repeats on the next call.
        /// </summary>
        private Guid NettoCastkaFieldId
        {
            get
            {
                if (_nettoCastkaFieldId == Guid.Empty)
                {
                    _nettoCastkaFieldId = Dao.GetActive<CoField>()
                        .Where(f => f.Key == "CF_M_CASTKA")
                        .First()
                        .Id;
                }
                return _nettoCastkaFieldId;
            }
        }

        /// <summary>
        /// Dispatches one netto row by ContractType, then moves the state contract SmlouvaStavId to
        /// newState unless an id is given. Returns false on any logged failure, such as an unknown
        /// type or a null newState reaching ChangeContractState. With an id, failures are rethrown
        /// instead.
        /// </summary>
        [Spring.Transaction.Interceptor.Transaction()]
        public bool Action_SYTEVIA_NETTO_CALC_execute(SyteviaNettoDto dto,
            Common.Service.Contract.Dto.DramerexTypeDto newState, Guid? id = default)
        {
            var result = true;
            
            try
            {
                Log.Information($"------- PROCESSING contract " + SerializeArgument(dto));
                
                switch (dto.ContractType)
                {
                    case "BASIC_STAV":
                        ProcessNettoForBasic(dto);
                        break;
                    case "TRADING_STAV":
                    case "GOLD_STAV":
                        ProcessNettoForTrading(dto);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(dto.ContractType), dto.ContractType, "Unknown type");
                }

                if (id is null)
                {
                    ChangeContractState(newState, dto.SmlouvaStavId);
                }
            }
            catch (System.Exception exc)
            {
                result = false;
                Log.Error(exc, $"Can't process netto for contract id: '{dto.SmlouvaStavId}'");
                // when running tests, we don't want to swallow error
                if (id != null)
                {
                    throw;
                }
            }


            return result;
        }

        /// <summary>
        /// The value written to the change-user columns: the MergeEventListener user prefix
        /// followed by the current user's login.
        /// </summary>
        private string ChangeUser
        {
            get
            {
                return $"{Locator.Get<MergeEventListener>("MergeEventListener").UserPrefix}{SecurityService.CurrentUser.Login}";
            }
        }

        /// <summary>
        /// Sets the contract's state through direct SQL. A single timestamp serves as the
        /// contract's change date and as the time of the history row saved by
        /// proc_T3106_COSTATE_save; proc_T0001_BE_refresh_for_sync then runs for the contract.
        /// newState must not be null, because its Id and Name are read.
        /// </summary>
        private void ChangeContractState(Common.Service.Contract.Dto.DramerexTypeDto newState, Guid contractId)
        {
            Dictionary<string, object> pars = new Dictionary<string, object>
            {
                { "contractId", contractId },
                { "typeId", newState.Id },
                { "changeUser", ChangeUser }
            };
            SqlRunner.ExecuteScalar(
@"DECLARE @now datetime;
select @now = CURRENT_TIMESTAMP;

UPDATE T3100_CONTRACT
SET ID_0023_COSTATETYPE = :typeId
	,CHANGEDATE_3100 = @now
	,CHANGEUSER_3100 = :changeUser
WHERE ID_3100 = :contractId;

exec proc_T3106_COSTATE_save null, :contractId, :typeId, @now, :changeUser;

EXEC proc_T0001_BE_refresh_for_sync @ID_0001 = :contractId, @ID_0002 = 3100, @CHANGEUSER_0001 = :changeUser, @SYNCFROMCLIENT = 1"
                , pars);

            Log.Information($"contract id: '{contractId}' change state to '{newState.Name}({newState.Key})'");
        }
    }
}
