using System;
using Dalnetix.Common.Domain;

namespace Dalnetix.TerritoryManagement.Domain
{
    /// <summary>
    /// Workplace row read with the visit counters of one user (owner) and one period; both ids are
    /// null for a workplace without a counter row.
    /// </summary>
    [Serializable]
    public class WorkplaceWithCounters : Workplace
    {
        public virtual Guid? PeriodId { get; set; }
        public virtual Guid? UserId { get; set; }
        public virtual int? VisitCount { get; set; }
        public virtual DateTime? LastVisit { get; set; }
        public virtual int? DaysFromLastVisit { get; set; }
    }
}
