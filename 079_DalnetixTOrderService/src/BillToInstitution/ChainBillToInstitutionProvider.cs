/*
 * Returns billing institutions by looking up the given institution's id in a static chain table.
 * The results are wrapped as one paged result.
 */
using Dalnetix.EnumerationTables;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.BillToInstitution;
using System;
using Dalnetix.Core.Dto;

namespace Dalnetix.TOrder.Service.BillToInstitution
{
	public class ChainBillToInstitutionProvider : IBillToInstitutionProvider
	{
        /// <summary>
        /// Vrati zoznam instituci, ktore je mozne pouzit ako fakturacne
        /// </summary>
        public PagedDataDto<InstitutionDto> GetBillToInstitutions(string filter, Guid institutionId, PagingInfoDto pi, SortingInfoDto si)
        {
            var result = Common.Service.Contract.ET.InstitutionChainProviders.ET[institutionId];
            // The whole list forms one page, so the total count equals the number of institutions
            // returned.
            return new PagedDataDto<InstitutionDto>(result, result.Count);
        }
    }
}
