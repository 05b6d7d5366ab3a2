/*
 * Declares the main contract DAO over ContractDomain. It covers paged and text search, counting,
 * detail and subcontract loads, field value reads by string key, state history, and building
 * template replacement data. Search and Count share the supplier, state, type and filter
 * parameters, so one set of filter arguments can drive both the page and the total.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dalnetix.Common.Domain;
using Dalnetix.Contract.Service.Contract.Dto;
using Dalnetix.Security.Service.Contract.Dto;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.Contract.Dao.Contract.Domain;

namespace Dalnetix.Contract.Dao.Contract
{
    public interface IContractDao : IDao<ContractDomain>
    {
        /// <summary>
        /// Every parameter is optional, so a call with no arguments is allowed by the signature.
        /// </summary>
        PagedDataDto<ContractDomain> Search(Guid? supplierId = null, IList<Guid> stateIds = null, IList<Guid> typeIds = null, PagingInfoDto paging = null, SortingInfoDto sorting = null, ContractSearchFilterDto filter = null, List<Guid> filterByTags = null, Guid? parentContractId = null);
        int Count(Guid? supplierId = null, IList<Guid> stateIds = null, IList<Guid> typeIds = null, ContractSearchFilterDto filter = null);
        /// <summary>
        /// This returns flat key-to-object pairs, while BuildMergeFieldsForReplacements returns
        /// named DataTables for the same contract and template pair.
        /// </summary>
        Dictionary<string, object> BuildDictionaryForReplacements(Guid contractId, Guid templateId);
        ContractDomain GetDetail(Guid id);
        IList<CoField> GetFields(IEnumerable<Guid> contractIds);

        IEnumerable<ContractDomain> FindSubcontracts(Guid contractId);
        Person GetUserInfo(Guid contractId);
        IEnumerable<ContractDomain> Search(string searchText, List<Guid> types);
        Dictionary<string, DataTable> BuildMergeFieldsForReplacements(Guid contractId, Guid templateId);
        /// <summary>
        /// This returns IQueryable, so callers can add further query operators to the result.
        /// </summary>
        IQueryable<ContractDomain> GetContractsForOrgUnit(string orgUnitName, string ZiskatelFieldKey);
        ContractDomain GetLatest(Guid person, Guid coType);
        string GetCoValue(Guid contractId, string coFieldKey);
        Guid GetParentId(Guid contractId);

        CoValue GetValue(Guid contractId, string coFieldKey);
        /// <summary>
        /// Returns a ContractDomain, unlike the usual save in IDao, and its name says the document
        /// number is skipped.
        /// </summary>
        ContractDomain SaveWithoutDocNumber(ContractDomain entity);
        void SaveStateHistory(ContractDomain contract);
		/// <summary>
		/// Returns a map from string to CoState for one contract and state key, not a single state.
		/// </summary>
		IDictionary<string, CoState> GetLatestCoStateForContract(Guid contractId, string stateKey);
	}
}
