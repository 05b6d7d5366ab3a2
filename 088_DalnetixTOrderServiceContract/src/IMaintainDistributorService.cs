/*
 * Declares the distributor service contract. It covers reading distributors and their customer
 * codes for institutions, reading and writing stock, loading institution chains, and creating or
 * finding institution codes. Many lookups take an optional institution id and a date. Both
 * stock-writing methods return nothing.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.Dto;
using System;
using System.Collections.Generic;

namespace Dalnetix.TOrder.Service.Contract
{
    /// <summary>
    /// Distibutors-related services
    /// </summary>
    public interface IMaintainDistributorService
    {
        /// <summary>
        /// Get all distributors
        /// </summary>
        /// <returns></returns>
        IList<DistributorDto> GetAllDistributors();

        /// <summary>
        /// Get distributors
        /// </summary>
        /// <param name="institutionId"></param>
        /// <returns></returns>
        IList<DistributorDto> GetDistributors(Guid? institutionId = null, bool loadcontacts = false, bool loadcodes = false, bool bytype = true);

        /// <summary>
        /// Takes only an id, while GetDistributorDetail adds an optional institution and a codes
        /// flag.
        /// </summary>
        DistributorDto GetDistributorSimple(Guid id);

        DistributorDto GetDistributorDetail(Guid id, Guid? institutionId = null, bool loadcodes = false);

        /// <summary>
        /// Get customer codes (=dist ord institution codes)
        /// 
        /// </summary>
        /// <param name="id">distributor.context.Id</param>
        /// <param name="institutionId">instittution.Id</param>
        /// <param name="customerCode"></param>
        /// <param name="date"></param>
        /// <param name="idno1"></param>
        /// <returns></returns>
        IList<DistribInstCodeDto> GetCustomerCodes(Guid? id, Guid? institutionId, string customerCode = null, DateTime? date = null, string idno1 = null, bool sortOrder = false);

        /// <summary>
        /// Goes the other way from GetCustomerCodes, resolving a distributor's customer code on a
        /// date to an institution.
        /// </summary>
        InstitutionDto GetInstitutionForCode(Guid distributorId, string customerCode, DateTime date);

        /// <summary>
        /// Overload keyed by a string identifier. A bare null second argument fits both
        /// GetCustomerCodes overloads and does not compile, so pass a typed value or a named
        /// argument.
        /// </summary>
        IList<DistribInstCodeDto> GetCustomerCodes(Guid? distributorId, string institutionIdentifier);

        List<DistribInstCodeWithValidityDto> GetApprovedCodes();

        /// <summary>
        /// UpdateStock
        /// </summary>
        /// <param name="date"></param>
        /// <param name="distributorId"></param>
        /// <param name="stock"></param>
        void UpdateStock(DateTime date, Guid distributorId, IList<StockInfoDto> stock);

        /// <summary>
        /// BulkInsertStock
        /// </summary>
        /// <param name="stock"></param>
        void BulkInsertStock(IEnumerable<StockInfoDto> stock);

        /// <summary>
        /// Loads institution chains
        /// </summary>
        /// <param name="institutionId"></param>
        /// <param name="date"></param>
        /// <returns></returns>
        IList<DistribInstCodeChainDto> GetChainsForInstitution(Guid institutionId, DateTime date);

        /// <summary>
        /// Every parameter is optional; IStockProvider.GetStockInfo takes a similar set plus cache
        /// and backup-distributor options.
        /// </summary>
        IEnumerable<StockInfoDto> GetStock(Guid? distributorId = null, Guid? institutionId = null, string distributorInstitutionCode = null, DateTime? date = null, bool loadMinimalStock = false, Guid? templateId = null, Guid? billToInstitutionId = null, string FSMTypeKey = null);
        /// <summary>
        /// Same inputs as IStockProvider.GetStockDistributorId, without the optional template id.
        /// </summary>
        Guid? GetStockDistributorId(Guid distributorId, Guid? institutionId, string distributorInstitutionCode);

        /// <summary>
        /// Same signature as IDistributorFilterProvider.GetDistributorsForTransferOrders.
        /// </summary>
        IList<DistributorDto> GetDistributorsForTransferOrders(Guid? institutionId);
        /// <summary>
        /// Returns a nullable int; the address and identification parts are passed as separate
        /// strings.
        /// </summary>
        int? CreateInstitutionCode(Guid institutionId, string distributorKey, DateTime date, string code, string city, string ico, string name, string street, string zip);
        /// <summary>
        /// approvedOnly is true unless the caller passes false; geoUnits and ico default to null.
        /// </summary>
        IList<DistribInstCodeDto> FindDistribInstitution(Guid? distributorId, string customerCodePart, DateTime date, IEnumerable<Guid> geoUnits = null, string ico = null, bool approvedOnly = true);
    }
}
