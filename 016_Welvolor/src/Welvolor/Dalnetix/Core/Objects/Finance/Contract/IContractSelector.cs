/*
 * Contract picker: a display member name, the selected contract DTO, and a text search returning
 * matching contracts.
 */
using System.Collections.Generic;
using Dalnetix.Contract.Service.Contract.Dto;

namespace welvolor.dalnetix.Core.Objects.Finance.Contract
{
	public interface IContractSelector
	{
		string DisplayMember { get; }
		Dalnetix.Contract.Service.Contract.Dto.ContractDto Contract { get; set; }
		List<ContractDto> ListContracts(string searchText);
	}
}
