using System;
using System.Collections.Generic;
using Dalnetix.Core.Dao;
using TOrderDomain = Dalnetix.TOrder.Dao.Contract.Domain;
using TOrderDto = Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.TOrder.Dao.Contract
{
    /// <summary>
    /// Dao for <see cref="TOrderDomain.DistributorInstitutionCode"/>
    /// </summary>
    public interface IDistributorInstitutionCodeDao : IDao<TOrderDomain.DistributorInstitutionCode>
    {
        /// <summary>
        /// Customer codes a distributor uses for an institution; a null institution or date widens
        /// or defaults the filter.
        /// </summary>
        IList<String> GetDistribInstCode(Guid id, Nullable<Guid> institutionId, Nullable<DateTime> date = null);

        /// <summary>
        /// Every filter is optional; the date narrows the results to codes valid then.
        /// </summary>
        IList<TOrderDomain.DistributorInstitutionCode> GetList(Nullable<Guid> id, Nullable<Guid> institutionId,
            string customerCode = null, Nullable<DateTime> date = null, string idno1 = null);

        /// <summary>
        /// Lookup by institution identifier; onlyApproved limits the results to approved codes.
        /// </summary>
        IList<TOrderDomain.DistributorInstitutionCode> GetList(Nullable<Guid> distributorId, string institutionIdentifier, bool onlyApproved=false);

        /// <summary>
        /// Najdi ID ustavu v dist. databazi na zaklade zadaneho kodu ustavu a ids distributora
        /// </summary>
        TOrderDomain.DistributorInstitutionCode GetDistribInstitution(Guid distributorId, string customerCode, DateTime date);

        /// <summary>
        /// Search on part of a customer code. By default only approved codes are returned.
        /// geoUnits, collate and ico narrow the search further when given.
        /// </summary>
        IEnumerable<Domain.DistributorInstitutionCode> FindDistribInstitution(Nullable<Guid> distributorId,
            string customerCodePart, DateTime date, IEnumerable<Guid> geoUnits = null, string collate = null, string ico=null, bool approvedOnly = true);

        /// <summary>
        /// Finds codes by a profile value, with an optional validity range.
        /// </summary>
        List<Domain.DistributorInstitutionCode> FindByProfileValue(Nullable<Guid> distributorId, Guid profileId,
            string profileValue, Nullable<DateTime> @from, Nullable<DateTime> to);
        
        /// <summary>
        /// Builds a DTO directly from an already loaded code.
        /// </summary>
        TOrderDto.DistribInstCodeDto FastLoadDto(TOrderDomain.DistributorInstitutionCode DIC);

        /// <summary>
        /// Vracia zoznam institucii pre tog distributora.
        /// </summary>
        /// <param name="distributorId">Id distributora</param>
        /// <param name="institutions">Ids insitutions</param>
        /// <param name="date">Dátum ; default= now()</param>
        IList<TOrderDomain.DistributorInstitutionCode> GetListForInstitutions(Guid? distributorId,
            List<Guid> institutions, Nullable<DateTime> date = null);

    }
}
