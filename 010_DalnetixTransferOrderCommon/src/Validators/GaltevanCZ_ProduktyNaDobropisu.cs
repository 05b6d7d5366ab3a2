/*
 * For orders whose template FSM type key is in the configured list, fails orders with fewer than
 * two items; other orders and non-order objects pass.
 */
using System;
using Spring.Validation;
using Dalnetix.TOrder.Service.Contract.Dto;
using System.Collections.Generic;
using Dalnetix.Core.Dto;
using System.Linq;

namespace Dalnetix.TransferOrder.Common.Validators
{        
    public class GaltevanCZ_ProduktyNaDobropisu : BaseSimpleValidator
    {
        public virtual IList<string> FSMType { get; set; }

        protected override bool Validate(object objectToValidate)
        {
            var transferOrderDto = objectToValidate as TransferOrderDto;
            if (!(transferOrderDto != null && FSMType.Contains(transferOrderDto.Template.FSMTypeKey)))
                return true;

            // With at most one item there is at most one distinct product, so the inner check
            // holds for both an empty list and a single item.
            if (transferOrderDto.Items.Count <= 1)
            {
                if (transferOrderDto.Items.Select(x => x.Product.Id).Distinct().Count() <= 1)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
