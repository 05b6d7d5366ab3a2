/*
 * Holds one template line: a product, its price, an optional validity window and two
 * MaxBonus/MinMargin decimal pairs, which are declared virtual so subclasses can override them.
 */
using Dalnetix.Core.Dto;
using Dalnetix.Product.Service.Contract.Dto;
using System;

namespace Dalnetix.GrossToNet.Contract.Dto
{
    public class G2NTemplateItemDto : ObjectWithIdDto
    {
        public ProductDto Product { get; set; }

        public decimal Price { get; set; }

        public DateTime? ValidFrom { get; set; }

        public DateTime? ValidTo { get; set; }

        public virtual decimal MaxBonus1 { get; set; }

        public virtual decimal MinMargin1 { get; set; }

        public virtual decimal MaxBonus2 { get; set; }

        public virtual decimal MinMargin2 { get; set; }
    }
}
