using System;
using Dalnetix.Common.Domain;

namespace Dalnetix.TerritoryManagement.Domain
{
    /// <summary>
    /// Institution row read with the visit counters of one user (owner) and one period; both ids are
    /// null for a institution without a counter row.
    /// </summary>
    [Serializable]
    public class InstitutionWithCounters : Institution
    {
        public virtual Guid? PeriodId { get; set; }
        public virtual Guid? UserId { get; set; }
        public virtual int? VisitCount { get; set; }
        public virtual DateTime? LastVisit { get; set; }
        public virtual int? DaysFromLastVisit { get; set; }
    }
}
