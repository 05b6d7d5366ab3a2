/*
 * Finds the cooperation contract of the contract owner and keeps the contract's
 * expected-commission field value in line with an amount computed by a subclass. The run takes the
 * contract from the process, searches the owner's contracts of type OwnerContractTypeKey in any
 * state listed in OwnerContractStateKeys, and passes the first match to
 * UpdateExpectedCommissionAmount. The result is written as an invariant-culture decimal string
 * into the value whose field key is ExpectedCommissionFieldKey. The keys are settable properties
 * with defaults, so a configured instance can point at other types, states or fields.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Contract.Service.Contract;
using Dalnetix.Contract.Service.Contract.Dto;
using Dalnetix.Contract.Service.Contract.ET;
using Dalnetix.Contract.Service.Dto.Helper;
using Dalnetix.Contract.Service.StateMachine;
using Dalnetix.EnumerationTables;
using Welvolor.StateMachine;
using Dalnetix.Contract.Dao.Contract;
using Serilog;
using Spring.Transaction.Interceptor;

namespace Dalnetix.Contract.Service.Calculators
{
    public abstract class BaseFinancialCommissionAction : ContractAction
    {
        private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<BaseFinancialCommissionAction>();

        public IContractService ContractService { get; set; }
        public ICoValueDao CoValueDao { get; set; }
        public ICoFieldDao CoFieldDao { get; set; }

        /// <summary>
        /// Contract type key used to find the owner's contract; together with
        /// OwnerContractStateKeys it narrows the search.
        /// </summary>
        public string OwnerContractTypeKey { get; set; } = "COWORK";
        public string[] OwnerContractStateKeys { get; set; } = ["ACCEPTED"];

        public string CommissionTypeKey { get; set; } = "GENERAL";

        public string ExpectedCommissionFieldKey { get; set; } = "CF_EXP_COMM";
        /// <summary>
        /// Formatted with string.Format and a zero-based index, so index 1 yields
        /// "CF_RECEIVED_COMM_AMOUNT1"; the state template below is filled the same way.
        /// </summary>
        public string ReceivedCommissionFieldTemplateKey { get; set; } = "CF_RECEIVED_COMM_AMOUNT{0}";
        public string ReceivedCommissionStateFieldTemplateKey { get; set; } = "CF_RECEIVED_COMM_STATE{0}";

        public string ReceivedCommissionStateOkValue { get; set; } = "OK";

        /// <summary>
        /// Returns the expected commission for the contract; ownerContract is null when no matching
        /// owner contract was found.
        /// </summary>
        protected abstract decimal UpdateExpectedCommissionAmount(ContractDto contract, ContractDto ownerContract);

        protected abstract IEnumerable<ContractCommissionDto> UpdateReceivedCommission(ContractDto contract,
            ContractDto ownerContract,
            List<ContractCommissionDto> existingCommissions);

        [Transaction]
        protected override Task<IActionResult> InnerExecuteAsync(ContractProcess context, CancellationToken ct = default)
        {
            var contract = context.Contract;
            // 1) vyhledat vlastnicku spolupraci
            var ownerContractStateIds = ContractStates.ET.Where(s => OwnerContractStateKeys.Contains(s.Key)).Select(s => s.Id).ToList();
            // Only the first search result is used, and FirstOrDefault leaves it null when nothing
            // matches.
            var ownerContract = ContractService.Search(contract.Owner.PersonId, ownerContractStateIds, false, OwnerContractTypeKey).FirstOrDefault();
            // 2) update vypoctu

            UpdateExpectedCommission(contract, ownerContract);

            var commissionTypeIds = new List<Guid> { ContractCommissionTypes.ET[CommissionTypeKey].Id };
            var existingCommissions = ContractService.ListContractCommissionsForContract(contract.Id, commissionTypeIds).ToList();

            for (var i = 0; i < 3; i++)
            {
                if (contract.Values.FirstOrDefault(v => v.Field.Key == string.Format(ReceivedCommissionFieldTemplateKey, i)) == null)
                    throw new NotImplementedException("tady kontrola obdrzene vs ocekavane");

            }
            return Task.FromResult(Done(context.Contract));
        }

        private void UpdateExpectedCommission(ContractDto contract, ContractDto ownerContract)
        {
            // The amount is always computed, even when nothing is stored afterwards.
            var expectedCommissionAmount = UpdateExpectedCommissionAmount(contract, ownerContract);
            //2) ulozeni ocekavane provize
            var expectedCommission = contract.Values.FirstOrDefault(v => v.Field.Key == ExpectedCommissionFieldKey);
            // A missing field value is created only for a non-zero amount; a zero amount with no
            // existing value leaves the contract untouched, while an existing value is still
            // overwritten with "0" below.
            if (expectedCommission == null && expectedCommissionAmount != 0)
            {
                var expectedCommissionField = CoFieldDao.Find(ExpectedCommissionFieldKey);
                // When the field definition is missing, a warning is logged and the amount is not
                // stored.
                if (expectedCommissionField == null)
                {
                    Log.Warning("Missing expected commission amount contract field");
                    return;
                }
                expectedCommission = new ContractValueDto
                {
                    Field = expectedCommissionField.CreateDto(),
                    Contract = contract, Type = contract.Type
                };
                contract.Values.Add(expectedCommission);
            }

            // O: zkontrolovat shodu se soucasnymi
            if (expectedCommission != null && (string.IsNullOrEmpty(expectedCommission.Value) || decimal.Parse(expectedCommission.Value, CultureInfo.InvariantCulture) != expectedCommissionAmount))
            {
                expectedCommission.Value = expectedCommissionAmount.ToString(CultureInfo.InvariantCulture);
            }
        }
    }
}
