using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Contract.Service.Contract.Dto;
using Dalnetix.Contract.Service.Dto.Helper;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.SYTEVIA.Service.Contract;
using Spring.Transaction.Interceptor;

namespace Dalnetix.SYTEVIA.Service
{
    /// <summary>
    /// The gathering steps of the statement daemon: which contracts the calculation, the profit
    /// commission and the anniversary commission work on, and the bulk state switch.
    /// </summary>
    public partial class SYTEVIAContractService : IJOIContractService
    {
        private const string ContractStateGroupKey = "STATEMACHINE_CONTRACTS";

        /// <summary>
        /// With an id only that contract is calculated (whatever its state); without one, every
        /// statement waiting in DAEMON_INPUT. The fields are all active contract fields, the new state
        /// is DAEMON_CALC and the copied fields come from the module settings.
        /// </summary>
        [Transaction(ReadOnly = true)]
        public void Action_SYTEVIA_CALC_get_todo(out List<ContractDto> todo, out List<ContractFieldDto> fields,
            out DramerexTypeDto newState, out List<KeyValuePair<string, string>> SYTEVIA_CALC_fiels_copied_from_parent,
            Guid? id = null)
        {
            var types = SyteviaConstants.StavTypes.Concat(SyteviaConstants.NavyseniTypes).Concat(SyteviaConstants.VyberTypes).ToArray();
            var ids = id.HasValue
                ? Dao.GetActive<ContractDomain>().Where(c => c.Id == id.Value && types.Contains(c.Type.Key)).Select(c => c.Id).ToList()
                : Dao.GetActive<ContractDomain>()
                    .Where(c => SyteviaConstants.StavTypes.Contains(c.Type.Key) && c.State.Key == SyteviaConstants.StavDAEMON_INPUTStateKey)
                    .Select(c => c.Id).ToList();
            Log.Information($"Loaded {ids.Count} contracts to calculate");

            todo = ids.Select(i => ContractService.Find(i)).Where(c => c != null).ToList();
            fields = Dao.GetActive<CoField>().ToList().Select(f => f.CreateDto()).ToList();
            newState = DramerexTypeDao.FindByGroupKey(ContractStateGroupKey)
                .FirstOrDefault(s => s.Key == SyteviaConstants.StavDAEMON_CALCStateKey)?.CreateDto();
            SYTEVIA_CALC_fiels_copied_from_parent = SyteviaSettingsProvider.Settings.SYTEVIA_CALC_fiels_copied_from_parent;
        }

        /// <summary>
        /// Statements whose profit commission is due: with an id only that statement, without one
        /// those in DAEMON_NETTO or DAEMON_COMMISSION. A statement is kept only when it has no
        /// commission yet, when its acquirer, brutto or netto changed after its commissions, or when
        /// the number of commissions differs from the acquirer's chain. managers maps each acquirer
        /// to himself followed by his managers.
        /// </summary>
        [Transaction(ReadOnly = true)]
        public bool Action_SYTEVIA_STAV_COMMISSION_get_Todo(out List<StavCommissionTodo> todo,
            out Dictionary<Guid, List<Guid>> managers, Guid? id)
        {
            string[] states = { SyteviaConstants.StavDAEMON_NETTOStateKey, SyteviaConstants.StavDAEMON_COMMISSIONStateKey };
            var stavs = Dao.GetActive<ContractDomain>()
                .Where(c => SyteviaConstants.StavTypes.Contains(c.Type.Key) && (id.HasValue ? c.Id == id.Value : states.Contains(c.State.Key)))
                .Select(c => new { c.Id, ParentId = c.ParentContract.Id, ParentTypeKey = c.ParentContract.Type.Key, Investor = c.ParentContract.Person.PrintName })
                .ToList();
            var contractIds = stavs.Select(s => s.Id).Concat(stavs.Select(s => s.ParentId)).Distinct().ToList();

            string[] keys = { SyteviaConstants.ZiskatelFieldKey, SyteviaConstants.BruttoZiskSyteviaFieldKey, SyteviaConstants.ValueField, SyteviaConstants.DateField };
            var values = Dao.GetActive<CoValue>()
                .Where(v => contractIds.Contains(v.Contract.Id) && keys.Contains(v.Field.Key))
                .Select(v => new { ContractId = v.Contract.Id, v.Field.Key, v.Value, v.Changedate })
                .ToList();
            var commissions = Dao.GetActive<ContractCommission>()
                .Where(c => contractIds.Contains(c.SourceContract.Id) && c.SystemCalculated && c.CommissionType.Key == SyteviaConstants.CommissionStavTypeKey)
                .Select(c => new { SourceId = c.SourceContract.Id, c.Changedate })
                .ToList();

            var rows = new List<StavCommissionTodo>();
            foreach (var s in stavs)
            {
                var own = values.Where(v => v.ContractId == s.Id).ToList();
                // The acquirer is read from the statement and, when it has none, from its parent.
                var ziskatel = own.FirstOrDefault(v => v.Key == SyteviaConstants.ZiskatelFieldKey)
                    ?? values.FirstOrDefault(v => v.ContractId == s.ParentId && v.Key == SyteviaConstants.ZiskatelFieldKey);
                var brutto = own.FirstOrDefault(v => v.Key == SyteviaConstants.BruttoZiskSyteviaFieldKey);
                var netto = own.FirstOrDefault(v => v.Key == SyteviaConstants.ValueField);
                var day = own.FirstOrDefault(v => v.Key == SyteviaConstants.DateField);
                var stavCommissions = commissions.Where(c => c.SourceId == s.Id).ToList();

                rows.Add(new StavCommissionTodo
                {
                    Id = s.Id,
                    ParentId = s.ParentId,
                    ParentTypeKey = s.ParentTypeKey,
                    Investor = s.Investor,
                    ZiskatelId = Guid.TryParse(ziskatel?.Value, out var z) ? z : Guid.Empty,
                    // -1 marks a missing brutto, which the execute step reports.
                    BruttoZisk = decimal.TryParse(brutto?.Value, out var b) ? b : -1,
                    Date = DateTime.TryParse(day?.Value, out var d) ? d : DateTime.Today,
                    ZiskatelChangedate = ziskatel?.Changedate,
                    BruttoChangedate = brutto?.Changedate,
                    NettoChangedate = netto?.Changedate,
                    CommissionsCount = stavCommissions.Count,
                    CommissionsMinChangedate = stavCommissions.Min(c => c.Changedate)
                });
            }

            todo = new List<StavCommissionTodo>();
            foreach (var row in rows)
            {
                if (!todo.Any(new TodoScope { row = row }.IsSameTodo))
                {
                    todo.Add(row);
                }
            }

            managers = todo.Select(c => c.ZiskatelId).Distinct().ToDictionary(z => z, z => new List<Guid> { z });
            foreach (var key in managers)
            {
                key.Value.AddRange(OrgStructureService.FindManagers(key.Key, false));
            }

            todo = todo.Where(new ManagersScope { managers = managers }.NeedsRecalculation).ToList();
            Log.Information($"Loaded {todo.Count} statements for profit commission");
            return true;
        }

        /// <summary>
        /// Moves every statement in the input state to the output state; an unknown output state
        /// switches nothing.
        /// </summary>
        [Transaction]
        public void SwitchStateForStavContracts(string inputStateKeys, string outputStateKey)
        {
            var scope = new StateKeysScope { inputStateKeys = inputStateKeys, outputStateKey = outputStateKey };
            var newState = DramerexTypeDao.FindByGroupKey(ContractStateGroupKey).FirstOrDefault(scope.IsOutputState);
            if (newState == null)
            {
                Log.Error($"State '{outputStateKey}' not found, no statement switched");
                return;
            }

            var ids = Dao.GetActive<ContractDomain>()
                .Where(c => SyteviaConstants.StavTypes.Contains(c.Type.Key) && c.State.Key == inputStateKeys)
                .Select(c => c.Id)
                .ToList();
            foreach (var contractId in ids)
            {
                ChangeContractState(newState.CreateDto(), contractId);
            }
        }

        /// <summary>
        /// Active investment contracts and their top-ups whose last anniversary commission, or when
        /// none was paid their start day, is not later than the cut-off. The acquirer is read from the
        /// contract and, when it has none, from its parent.
        /// </summary>
        private List<VyrociTodo> GetContractsForVyroci(string maxDateStr, DateTime maxDate)
        {
            var types = SyteviaConstants.TradingTypesForVyroci.Append(SyteviaConstants.BasicType).ToArray();
            string[] states = { SyteviaConstants.InvesticniAktivniStateKey, SyteviaConstants.InvesticniZmenaUdajuStateKey, SyteviaConstants.NavyseniAktivniStateKey };
            var contracts = Dao.GetActive<ContractDomain>()
                .Where(c => types.Contains(c.Type.Key) && states.Contains(c.State.Key))
                .Select(c => new { c.Id, TypeKey = c.Type.Key, ParentId = (Guid?)c.ParentContract.Id, InvestorName = c.Person.PrintName })
                .ToList();
            var contractIds = contracts.Select(c => c.Id).Concat(contracts.Where(c => c.ParentId.HasValue).Select(c => c.ParentId.Value)).Distinct().ToList();

            string[] keys = { SyteviaConstants.ZiskatelFieldKey, SyteviaConstants.ValueField, SyteviaConstants.DateField };
            var values = Dao.GetActive<CoValue>()
                .Where(v => contractIds.Contains(v.Contract.Id) && keys.Contains(v.Field.Key))
                .Select(v => new { ContractId = v.Contract.Id, v.Field.Key, v.Value })
                .ToList();
            var lastCommissions = Dao.GetActive<ContractCommission>()
                .Where(c => contractIds.Contains(c.SourceContract.Id) && c.SystemCalculated && c.CommissionType.Key == SyteviaConstants.CommissionVyrociTypeKey)
                .Select(c => new { SourceId = c.SourceContract.Id, c.Date })
                .ToList()
                .GroupBy(c => c.SourceId)
                .ToDictionary(g => g.Key, g => g.Max(c => c.Date));

            string Value(Guid contractId, string key) => values.FirstOrDefault(v => v.ContractId == contractId && v.Key == key)?.Value;

            var result = new List<VyrociTodo>();
            foreach (var c in contracts)
            {
                DateTime? last = lastCommissions.TryGetValue(c.Id, out var date) ? date : null;
                // Days are stored as yyyy-MM-dd, so they compare as text.
                var day = Value(c.Id, SyteviaConstants.DateField);
                if (last.HasValue ? last.Value > maxDate : day == null || string.CompareOrdinal(day, maxDateStr) > 0)
                {
                    continue;
                }

                var ziskatel = Value(c.Id, SyteviaConstants.ZiskatelFieldKey)
                    ?? (c.ParentId.HasValue ? Value(c.ParentId.Value, SyteviaConstants.ZiskatelFieldKey) : null);
                if (!Guid.TryParse(ziskatel, out var ziskatelId))
                {
                    Log.Warning($"Contract '{c.Id}' has no acquirer, anniversary skipped");
                    continue;
                }

                result.Add(new VyrociTodo
                {
                    Id = c.Id,
                    TypeKey = c.TypeKey,
                    ParentId = c.ParentId,
                    InvestorName = c.InvestorName,
                    ZiskatelId = ziskatelId,
                    Value = decimal.TryParse(Value(c.Id, SyteviaConstants.ValueField), out var v) ? v : 0,
                    LastCommissionDate = last
                });
            }

            return result;
        }
    }
}
