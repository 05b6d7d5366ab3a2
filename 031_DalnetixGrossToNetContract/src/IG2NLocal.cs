/*
 * Declares local G2N lookups. It imports discount items from raw bytes into an ImportResultDto and
 * finds distributor-institution codes by date, customer code part, geo units, ico or profile
 * value. It also lists chains, reads module settings and distributors, and finds institutions by
 * profile value.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.Dto;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.GrossToNet.Contract
{
    public interface IG2NLocal
    {
        ImportResultDto ImportDiscountItems(G2NDiscountDto discount, byte[] data);

        /// <summary>
        /// geoUnits and ico default to null and distributorId is nullable, so callers can filter by
        /// date and customer code part alone.
        /// </summary>
        IEnumerable<DistribInstCodeDto> GetDistributorInstitutionsList(DateTime date, Guid? distributorId, string customerCodePart, IEnumerable<Guid> geoUnits = null, string ico = null);

        /// <summary>
        /// profileId and profileValue must be given, while distributorId and both period ends are
        /// nullable.
        /// </summary>
        IEnumerable<DistribInstCodeDto> FindByProfileValue(Guid? distributorId, Guid profileId, string profileValue, DateTime? from, DateTime? to);

        G2NModuleSettingDto GetG2NModuleSettings();

        List<string> ListChains();

        List<string> ListSecondaryChain();

        DistributorDto GetDistributorFromCache(string distKey);

        /// <summary>
        /// Returns a single code for one distributor and customer code at one date, unlike the
        /// list-returning lookups.
        /// </summary>
        DistribInstCodeDto GetDistributorInstitutionCode(Guid distributorId, string customerCode, DateTime date);

        IEnumerable<InstitutionDto> FindInstitutionByProfileValue(Guid profileId, string profileValue, DateTime? from, DateTime? to);
    }
}
