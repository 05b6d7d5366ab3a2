/*
 * Builds search-result DTOs that carry visit counters. Each method first builds the DTO with
 * CreateDto, then copies LastVisit, VisitCount and DaysFromLastVisit only when the row is the
 * counters subtype.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.TerritoryManagement.Contract.Dto;
using Dalnetix.TerritoryManagement.Domain;

namespace Dalnetix.TerritoryManagement.Dto.Helper
{
    /// <summary>
    /// Search results with their visit counters: the counters come from the rows read with
    /// counters (InstitutionWithCounters, WorkplaceWithCounters); other rows give none.
    /// </summary>
    public static class ActivityCountersHelper
    {
        public static InstitutionWithCountersDto CreateInstitutionWithCountersDto(Institution obj)
        {
            var dto = obj.CreateDto<InstitutionWithCountersDto>();
            dto.CompType = obj.CompType;
            dto.IBAN = obj.IBAN;
            dto.Name = obj.Name;
            // A plain Institution also passes through here, but this method gives its DTO no
            // counter values.
            if (obj is InstitutionWithCounters counters)
            {
                dto.LastVisit = counters.LastVisit;
                dto.VisitCount = counters.VisitCount;
                dto.DaysFromLastVisit = counters.DaysFromLastVisit;
            }
            return dto;
        }

        public static PersonWithCountersDto CreatePersonWithCountersDto(this Workplace obj)
        {
            // The DTO describes the workplace's person, but the counters come from the workplace
            // row, so the person shows the counters of the workplace passed in.
            var dto = obj.Person.CreateDto<PersonWithCountersDto>();
            if (obj is WorkplaceWithCounters counters)
            {
                dto.LastVisit = counters.LastVisit;
                dto.VisitCount = counters.VisitCount;
                dto.DaysFromLastVisit = counters.DaysFromLastVisit;
            }
            return dto;
        }
    }
}
