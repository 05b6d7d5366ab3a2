/*
 * Carries a list of product Guids under a required templateid, optionally narrowed by distributor,
 * institution, code or date, with flags for special offers and stock.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Mobile.Queries.Order
{
    public class ProductDetailQuery
    {
        public List<Guid> id { get; set; }
        public Guid templateid { get; set; }
        public Guid? distributorId { get; set; }
        public Guid? institutionId { get; set; }
        public bool? loadspecialoffers { get; set; }
        public string distributorInstitutionCode { get; set; }
        public DateTime? date { get; set; }
        public bool? includestock { get; set; }
    }
}
