/*
 * Pairs a date with an institution, as listed for offline work or returned by Init.
 */
using System;

namespace Dalnetix.DirectSales.Contract.Dto
{
    public class PrefetchedInstitutionDto
    {
        public DateTime Date { get; set; }
        public Guid InstitutionId { get; set; }
        public string InstitutionName { get; set; }
    }
}
