/*
 * Persists the contract from the process and records its state history. Values are saved one by
 * one afterwards. The domain object is created for an empty id or loaded otherwise, filled from
 * the DTO, saved without values, and history is written. Each earlier value is then compared with
 * what is stored for its field and saved if missing or changed. The process contract is finally
 * replaced by a fresh DTO from the saved domain.
 */
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Contract.Service.Dto.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.StateMachine;
using Welvolor.StateMachine;
using System.Threading;
using System.Threading.Tasks;
using Dalnetix.Security.Service.Contract;

namespace Dalnetix.Contract.Service.StateMachine
{
    public class ContractSwitchStateAction : ContractAction
    {
        public IContractDao ContractDao { get; set; }
        public ISecurityService SecurityService { get; set; }
        public ICoValueDao CoValueDao { get; set; }

        protected override Task<IActionResult> InnerExecuteAsync(ContractProcess context, CancellationToken ct = default)
        {
            var contract = context.Contract;

            // An empty id means a contract that is not stored yet; it starts as a new domain
            // object with no add date.
            var contractDomain = contract.Id == Guid.Empty ? new ContractDomain { Adddate = null } : ContractDao.Find(contract.Id, false);

            contractDomain.PopulateFromDto(contract);

            // With Discard set, no earlier values are written back.
            var oldValues = contract.Discard ? new List<CoValue>() : contractDomain.Values;
            contractDomain.Values = null;
            contractDomain = ContractDao.Save(contractDomain);
            ContractDao.SaveStateHistory(contractDomain);

            // Values are read back by the saved contract's id, which also covers a newly created
            // contract.
            var newValues = CoValueDao.ListValuesFor(contractDomain.Id);

            foreach (var value in oldValues)
            {

                var newValue = newValues.FirstOrDefault(v => v.Field.Id == value.Field.Id);
                // Values whose field is already stored with the same label and value are skipped,
                // so unchanged values cause no save.
                if (newValue != null && newValue.Label == value.Label && newValue.Value == value.Value)
                    continue;
                    // With no stored value for the field, the earlier value object itself is
                    // saved.
                    if(newValue == null) newValue = value;
                newValue.Label = value.Label;
                newValue.Value = value.Value;
                CoValueDao.Save(newValue);
            }

            contract = contractDomain.CreateDto();
            context.Contract = contract;

            return Task.FromResult(Done(contract));
        }
    }
}
