/*
 * Maps WorkplacePlan onto the dbo view vw_T0017_WORKPLACE_plan as a read-only NHibernate class.
 * The constructor sets the view name, read-only mode, explicit polymorphism and schema. It then
 * calls MapProperties for the workplace's own columns and references, and MapExtProperties for the
 * plan columns the view adds.
 */
using Dalnetix.CyclePlan.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.CyclePlan.Dao.Mapping
{
    public class WorkplacePlanMapping : BaseMap<WorkplacePlan>
    {
        public WorkplacePlanMapping(): base(17, Cluster.VersionId_1, true, false)
        {
            Table(@"`vw_T0017_WORKPLACE_plan`");

            // Read-only makes NHibernate treat loaded instances as immutable, so changes made to
            // them are not written back to the view.
            ReadOnly();
            // With explicit polymorphism, these rows are returned only by queries that name
            // WorkplacePlan, not by queries on a base class or interface.
            Polymorphism.Explicit();
            Schema("dbo");

            MapProperties();
            MapExtProperties();
        }

        /// <summary>
        /// Adds the period, owner, target group and cycle plan ids, plus the visit count, last
        /// visit date, days since last visit, frequency and activity count, from the view's
        /// columns.
        /// </summary>
        protected void MapExtProperties()
        {
            Map(x => x.PeriodId, "ID_3800");
            Map(x => x.UserId, "ID_0001_OWNER");
            Map(x => x.VisitCount, "visit_count");
            Map(x => x.LastVisit, "last_visit_date");
            Map(x => x.DaysFromLastVisit, "days_from_last_visit");
            Map(x => x.TargetGroupId, "ID_0061_TARGETGROUP");
            Map(x => x.Frequency, "FREQ");
            Map(x => x.ActivityCount, "actcount");
            Map(x => x.CyclePlanId, "ID_0213");
        }

        protected void MapProperties()
        {
            Map(x => x.Data, "DATA_0017");
            Map(x => x.Idno1, "IDNO01_0017");
            Map(x => x.Idno2, "IDNO02_0017");
            Map(x => x.Idno3, "IDNO03_0017");
            Map(x => x.Primary, "PRIMARY_0017");
            Map(x => x.Sorder, "SORDER_0017");

            References(x => x.Spec1, "ID_1001_SPEC1").Class(typeof(Common.Domain.Specialization)).Fetch.Select();
            References(x => x.Spec2, "ID_1001_SPEC2").Class(typeof(Common.Domain.Specialization)).Fetch.Select();
            References(x => x.Spec3, "ID_1001_SPEC3").Class(typeof(Common.Domain.Specialization)).Fetch.Select();
            // Address, institution and person are declared not-null, unlike the three
            // specializations, the institution unit and the position.
            References(x => x.Address).Class(typeof(Common.Domain.Address)).Not.Nullable().Column("ID_0011_ADDRESS").Fetch.Select();
            References(x => x.Institution).Class(typeof(Common.Domain.Institution)).Not.Nullable().Column("ID_0012_INSTITUTION").Fetch.Select();
            References(x => x.InstUnit).Class(typeof(Common.Domain.InstitutionUnit)).Column("ID_0014_INSTUNIT").Fetch.Select();
            References(x => x.Person).Class(typeof(Common.Domain.Person)).Not.Nullable().Column("ID_0010_PERSON").Fetch.Select();
            References(x => x.Position).Class(typeof(Common.Domain.Position)).Column("ID_0015_POSITION").Fetch.Select();
        }
    }
}
