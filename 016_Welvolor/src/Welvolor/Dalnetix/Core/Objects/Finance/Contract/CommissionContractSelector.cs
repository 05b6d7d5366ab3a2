/*
 * Implements IContractSelector for commission contracts. ListContracts forwards the search text,
 * the current Contract and the SearchingProfiting flag to ContractService, so the service and both
 * properties must be set before searching. Results are displayed through their CustomDisplayName
 * member.
 */
using Dalnetix.Contract.Service.Contract;
using Dalnetix.Contract.Service.Contract.Dto;
using System.Collections.Generic;

namespace welvolor.dalnetix.Core.Objects.Finance.Contract
{
    public class CommissionContractSelector : IContractSelector
    {
        public IContractService ContractService { get; set; }
        public bool SearchingProfiting { get; set; }

        public string DisplayMember { get { return "CustomDisplayName"; } }
        public ContractDto Contract { get; set; }

        public List<ContractDto> ListContracts(string searchText)
        {
            return ContractService.SearchAvailableContractsForCommission(Contract, SearchingProfiting, searchText);
        }
    }
}
