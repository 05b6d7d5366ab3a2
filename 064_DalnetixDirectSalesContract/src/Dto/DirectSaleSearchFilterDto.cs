/*
 * Filters a transaction search; every criterion is nullable, so each can be left unset.
 */
using System;

namespace Dalnetix.DirectSales.Contract.Dto
{
    public class DirectSaleSearchFilterDto
    {
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public Guid? OwnerId { get; set; }
        public Guid? SubjectId { get; set; }
    }
}
