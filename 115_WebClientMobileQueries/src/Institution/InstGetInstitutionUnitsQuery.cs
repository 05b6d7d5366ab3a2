/*
 * Carries a single required institution Guid.
 */
using System;

namespace WebClient.Mobile.Queries.Institution
{
    public class InstGetInstitutionUnitsQuery
    {
        public Guid id { get; set; }
    }
}
