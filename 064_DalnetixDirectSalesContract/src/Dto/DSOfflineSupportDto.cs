/*
 * Bundles what is handed over for offline work: prefetched institutions, a validation
 * configuration as a plain string and the module settings. The institution list starts empty and
 * the other two start null.
 */
using System.Collections.Generic;
using Dalnetix.DirectSales.Contract.Settings;

namespace Dalnetix.DirectSales.Contract.Dto
{
    public class DSOfflineSupportDto
    {
        public DSOfflineSupportDto()
        {
            PrefetchedInstitutions = new List<PrefetchedInstitutionDto>();
        }

        public IList<PrefetchedInstitutionDto> PrefetchedInstitutions { get; set; }

        public string ValidationConfiguration { get; set; }

        public DirectSalesSettingsDto ModuleSettings { get; set; }
    }
}
