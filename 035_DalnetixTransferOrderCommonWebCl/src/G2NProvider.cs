/*
 * Looks up gross-to-net discounts for a distributor and institution code, caches the raw service
 * result per pair, and flattens it into per-product calculator rows. Search checks the cache under
 * a key built from both values. On a miss it calls G2NService.SearchObject with the configured
 * States and stores the result wrapped in a StoredG2NDto; on a hit it reuses the stored discount
 * list. CreateDto turns either list into the flat output.
 */
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Core.Dto;
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Contract.Dto;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.TransferOrder.Common.WebClient
{
    public class G2NProvider : IG2NProvider
    {
        private const string CacheRegionName = "G2NProvider";

        public IG2NService G2NService { get; set; }

        public ICacheService CacheService { get; set; }

        public List<Guid> States { get; set; }

        public List<G2NCalculatorDto> Search(Guid distributor, string code)
        {
            var s = new DiscountSearchDto();
            s.DistributorID = distributor;
            s.DistributorInstituttionCode = code;
            s.States = States;

            // The key joins both values, for example "G2NProviderStoredG2N_" plus the Guid text
            // plus "_ABC". A missing entry is treated as an empty list, so the service path runs.
            var stored = this.CacheService.Get<List<StoredG2NDto>>("G2NProviderStoredG2N_" + distributor.ToString()+"_" + code);

            if (stored == null)
                stored = new List<StoredG2NDto>();

            List<G2NCalculatorDto> t;
            if (stored == null || !stored.Where(x => x.DistributorId == distributor && x.DistributorInstitutionCode == code).Any())
            {
                var s2 = this.G2NService.SearchObject(s);
                stored.Add(new StoredG2NDto()
                {
                    DiscountList = s2,
                    DistributorId = distributor,
                    DistributorInstitutionCode = code
                });
                // Any previous entry under the key is removed before Add stores the list that now
                // holds the fetched discounts.
                this.CacheService.Remove("G2NProviderStoredG2N_" + distributor.ToString() + "_" + code);
                CacheService.Add(stored, "G2NProviderStoredG2N_" + distributor.ToString() + "_" + code);
                t = CreateDto(s2);
            }
            else
            {
                t = CreateDto(stored.Where(x => x.DistributorId == distributor && x.DistributorInstitutionCode == code).Select(x => x.DiscountList).FirstOrDefault());
            }
            
            return t;
        }

        /// <summary>
        /// Produces one row per discount item, copying State and Type from its parent discount. Two
        /// discounts with three items and one item give four rows, and a discount with no items
        /// adds nothing.
        /// </summary>
        private static List<G2NCalculatorDto> CreateDto(List<G2NDiscountDto> list)
        {
            // create condensed output structure
            var ret = new List<G2NCalculatorDto>();

            foreach (G2NDiscountDto g2nd in list)
            {
                foreach (G2NDiscountItemDto g2ndi in g2nd.Items)
                {
                    var g2ncd = new G2NCalculatorDto();
                    g2ncd.State = g2nd.State;
                    g2ncd.Type = g2nd.Type;
                    g2ncd.ProductId = g2ndi.Product.Id;
                    g2ncd.LoweredPrice = g2ndi.LoweredPrice;
                    g2ncd.FinancialBonus = g2ndi.FinancialBonus;

                    ret.Add(g2ncd);
                }
            }

            return ret;
        }
    }

    /// <summary>
    /// Cache payload that pairs a distributor and institution code with the discounts fetched for
    /// them. DiscountList starts as an empty list.
    /// </summary>
    public class StoredG2NDto
    {
        public StoredG2NDto()
        {
            this.DiscountList = new List<G2NDiscountDto>();
        }
        public Guid DistributorId { get; set; }
        public string DistributorInstitutionCode { get; set; }
        public List<G2NDiscountDto> DiscountList { get; set; }
    }
}
