/*
 * Extends SpringCalculation so that, after the base evaluation, a transfer order also gets
 * SummaryTotalLeveled. That value is the brutto sum of items with no discount, no free pieces and
 * a product outside the excluded groups. Initilize loads the excluded product ids and must run
 * before Eval.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Product.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using System.Collections;
using Dalnetix.Core.Dto;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Product.Service.Contract.ET;
using Dalnetix.Core.ServiceLocator;

namespace Dalnetix.TransferOrder.Common
{
    public class SpringCalculationGaltevanSK : SpringCalculation
    {
        #region Dependency Injection

        protected IProductSearchService ProductSearchService { get; set; }

        public List<Guid> RXProducts { get; set; }
      

        #endregion

        public override void Initilize()
        {
            // Collects product ids from all groups of the excluded-groups type; a product in
            // several groups is listed more than once, which Contains tolerates.
            RXProducts = ProductSearchService.GetProductGroupsByTypeKey(ProductGroupTypes.TO_ExcludedGroups.Key)
                .SelectMany(x => x.Items)
                .Select(x => x.Product.Id).ToList();

            base.Initilize();
        }
        public override void Eval(object o, IDictionary<string, object> variables)
        {
            base.Eval(o, variables);

            // Exact type check, so subclasses of TransferOrderDto skip this sum.
            if (o.GetType() == typeof(TransferOrderDto))
            {
                ((TransferOrderDto)o).SummaryTotalLeveled = ((TransferOrderDto)o).Items.Where(x => x.Discount == 0 && x.FreePieces == 0 && !RXProducts.Contains(x.Product.Id)).Sum(x => x.BruttoPrice);
            }
        }
       

      
    }
}
