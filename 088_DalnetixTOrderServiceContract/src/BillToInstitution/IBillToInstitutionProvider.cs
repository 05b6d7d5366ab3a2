/*
 * Declares a provider that returns bill-to institutions as a paged, sorted result filtered by text
 * and an institution id.
 */
using Dalnetix.Core.Dto;
using Dalnetix.Common.Service.Contract.Dto;
using System;

namespace Dalnetix.TOrder.Service.Contract.BillToInstitution
{
    public interface IBillToInstitutionProvider
    {
        PagedDataDto<InstitutionDto> GetBillToInstitutions(string filter, Guid institutionId, PagingInfoDto pi, SortingInfoDto si);
    }
}
