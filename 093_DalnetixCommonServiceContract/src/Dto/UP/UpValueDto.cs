/*
 * UP value adding optional event, G2NDiscountId, car and product ids and a delete marker.
 */
using System;

namespace Dalnetix.Common.Service.Contract.Dto.UP
{
    public class UpValueDto : UpValueBaseDto
    {
        public Guid? EventId { get; set; }

        public Guid? G2NDiscountId { get; set; }

        public Guid? CarId { get; set; }

        public Guid? ProductId { get; set; }

        public bool MarkForDelete { get; set; }
    }
}
