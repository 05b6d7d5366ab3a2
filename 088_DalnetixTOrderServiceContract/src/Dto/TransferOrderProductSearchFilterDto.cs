/*
 * Carries the parameters of a product search within one template: free text, products to exclude,
 * paging and sorting, and load switches. The nullable bools can be true, false or unset, while
 * LoadInvisible and LoadDisabled default to false.
 */
#region

using System;
using System.Collections.Generic;
using Dalnetix.Core.Dto;

#endregion


namespace Dalnetix.TOrder.Service.Contract.Dto
{
    public class TransferOrderProductSearchFilterDto
    {
        public string Search { get; set; }
        public Guid TemplateId { get; set; }
        public Guid? InstanceId { get; set; }
        /// <summary>
        /// Nothing here creates this list, so it stays null until a caller assigns it.
        /// </summary>
        public IList<Guid> ExcludedProducts { get; set; }

        public PagingInfoDto PagingInfo { get; set; }
        public SortingInfoDto SortingInfo { get; set; }

        public bool? LoadDetails { get; set; }

        public bool? LoadPromoted { get; set; }

        public Guid? PersonOrgUnit { get; set; }

        public Guid? PeriodId { get; set; }
        
        public bool LoadInvisible { get; set; }

        public bool LoadDisabled { get; set; }
    }
}
