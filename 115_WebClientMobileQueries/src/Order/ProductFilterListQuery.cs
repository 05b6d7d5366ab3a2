/*
 * Product list filter with search text and a required templateid, an optional products Guid list,
 * paging and sorting, and a loadpromoted flag. The distributor appears both as a nullable Guid and
 * as a code string.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Mobile.Queries.Order
{
    public class ProductFilterListQuery
    {
        public string search { get; set; }
        public Guid templateid { get; set; }
        public IList<Guid> products { get; set; }
        public int? page { get; set; }
        public string sortcolumn { get; set; }
        public bool? loadpromoted { get; set; }
        public Guid? distributorId { get; set; }
        public Guid? institutionId { get; set; }
        public string distributorInstitutionCode { get; set; }
    }
}
