/*
 * Lists the institutions that can be billed by passing the caller's name filter and the configured
 * type list to the injected institution search service. Paging and sorting go through to the
 * search unchanged.
 */
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.TOrder.Service.Contract.BillToInstitution;
using System;
using System.Collections.Generic;

namespace Dalnetix.TOrder.Service.BillToInstitution
{
    public class BelsatraCZBillTOInstitutionProvider : IBillToInstitutionProvider
    {
        public IInstitutionSearchService InstitutionSearchService { get; set; }
        /// <summary>
        /// Filter pro instituce typu Type
        /// </summary>
        public List<Guid> TypeFilter { get; set; }
        /// <summary>
        /// Vrati zoznam instituci, ktore je mozne pouzit ako fakturacne
        /// </summary>
        public PagedDataDto<InstitutionDto> GetBillToInstitutions(string filter, Guid institutionId, PagingInfoDto pi, SortingInfoDto si)
        {
            // InstitutionSearchService must be set before this call. A null TypeFilter is handed
            // to the search as it is.
            return InstitutionSearchService.SearchFullInstitutions(new InstitutionSearchFilterDto() { Name = filter, Types = TypeFilter }, pi, si, true);
        }
    }
}
