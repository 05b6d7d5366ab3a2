/*
 * Adds the IActivityCounters visit counters to the person DTO as plain auto-properties, so code
 * working through the interface can fill person and institution DTOs alike.
 */
using Dalnetix.Common.Service.Contract.Dto;
using System;

namespace Dalnetix.TerritoryManagement.Contract.Dto
{
    public class PersonWithCountersDto : PersonSimpleDto, IActivityCounters
    {
        public DateTime? LastVisit { get; set; }

        public int? VisitCount { get; set; }

        public int? PlannedFrequency { get; set; }

        public int? DaysFromLastVisit { get; set; }

        public string DaysFromLastVisitGroup { get; set; }
    }
}
