/*
 * Carries a required distribId plus optional institutionId and loadcodes values.
 */
using System;

namespace WebClient.Mobile.Queries.Order
{
    public class GetDistribDetailQuery
    {
        public Guid distribId { get; set; }
        public Guid? institutionId { get; set; }
        public bool? loadcodes { get; set; }
    }
}
