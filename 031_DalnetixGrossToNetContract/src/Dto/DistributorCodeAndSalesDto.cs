/*
 * Holds a distributor and an institution together with a distributor code, display text and a
 * decimal volume.
 */
using System;

namespace Dalnetix.GrossToNet.Contract.Dto
{
    public class DistributorCodeAndSalesDto
    {
        public Guid? DistributorId { get; set; }
        public string DisplayText { get; set; }
        public string DistributorCode { get; set; }
        public decimal Volume { get; set; }
        public Guid? InstitutionId { get; set; }
    }
}
