/*
 * Supplies lookups used while loading data: every person as an intermediary, an agent print name
 * for a contract, and a person's display name read through a configured SQL query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dao;
using Dalnetix.Contract.Service.Contract;
using Dalnetix.Contract.Service.Contract.Dto;
using Dalnetix.SYTEVIA.Service.Contract.Dto;
using Dalnetix.SYTEVIA.Service.Contract;
using Spring.Transaction.Interceptor;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Core.Dto;

namespace Dalnetix.SYTEVIA.Service
{
	public class SyteviaDataLoadStartegy : ISyteviaDataLoadStrategy
	{
		public IPersonDao PersonDao { get; set; }

		public IContractService ContractService { get; set; }
		
		public ISQLRunnerDao SqlRunner { get; set; }
		public IJOIContractService SYTEVIAContractService { get; set; }

		
		/// <summary>
		/// Runs in a read-only transaction and returns every person from PersonDao.List(true) as a
		/// simple DTO.
		/// </summary>
		[TransactionAttribute(ReadOnly = true)]
		public IList<PersonSimpleDto> GetIntermediary(Guid? viewerId)
		{
			return PersonDao.List(true).Select(x => x.CreateDto()).ToList();
		}

		public string GetOZ(ContractDto contract)
		{
			// Returns null when the contract is not among the contracts returned for a null agent
			// argument.
			return SYTEVIAContractService.GetContractsForAgent(null).FirstOrDefault(c => c.Id == contract.Id)?.AgentPrintName;
		}

		public string GetPersonDisplayName(Guid id)
		{
			var queryText= ContractService.GetSetting().PersonFromDatabaseDisplayNameQuery;
			var dictionary = 
			new Dictionary<string, object>
			{
				{
					"PersonId", id
				},
			};

			// Turns @ parameters into the : form, so Id = @PersonId becomes Id = :PersonId, before
			// the query runs with the same dictionary.
			foreach (var pair in dictionary) queryText = queryText.Replace("@" + pair.Key, ":" + pair.Key);
			
			return SqlRunner.ExecuteScalar(queryText,dictionary).ToString();
		}
	}
}
