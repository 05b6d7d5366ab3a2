/*
 * Options for ISecurityService.SaveUser; ValidFrom defaults to the local date, at midnight, on
 * which the object is created.
 */
using System;

namespace Dalnetix.Security.Service.Contract.DTO
{
    public class LicenseParameters
    {
        public DateTime ValidFrom { get; set; } = DateTime.Today;
        public decimal Discount { get; set; }
        public bool Exclude { get; set; }

    }
}
