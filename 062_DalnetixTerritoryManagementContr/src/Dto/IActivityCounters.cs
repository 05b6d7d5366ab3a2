/*
 * Declares visit counters shared by the person and institution DTOs; the date and numeric members
 * are nullable, so missing values stay null.
 */
using System;

namespace Dalnetix.TerritoryManagement.Contract.Dto
{
    public interface IActivityCounters
    {
        DateTime? LastVisit { get; set; }

        int? VisitCount { get; set; }

        int? PlannedFrequency { get; set; }

        int? DaysFromLastVisit { get; set; }

        string DaysFromLastVisitGroup { get; set; }
    }
}
