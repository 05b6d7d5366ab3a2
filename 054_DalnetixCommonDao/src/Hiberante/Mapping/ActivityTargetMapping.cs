/*
 * Maps activity targets in dbo table T0204_ACTIVITYTARGET, each with a sort order and its
 * activity, and picks the subclass for each row from a formula.
 */
using System.Linq.Expressions;
using Dalnetix.Common.Domain;
using FluentNHibernate.Conventions.Helpers;
using FluentNHibernate.Mapping;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    public class ActivityTargetMapping : BaseMap<ActivityTarget>
    {
        public ActivityTargetMapping()
            : base(204)
        {
            Table("`T0204_ACTIVITYTARGET`");
            Schema("dbo");
            Map(x => x.Sorder, "SORDER_0204");
            References<Activity>(x => x.Activity).Class(typeof(Activity)).Column("ID_0200_ACTIVITY").Fetch.Select();
            // A row with ID_0010_PERSON set, say to 42, gets 'PERSON', and a row where it is null
            // gets 'INSTITUTION'.
            DiscriminateSubClassesOnColumn("").Formula("(SELECT CASE WHEN ID_0010_PERSON IS NOT NULL THEN 'PERSON' WHEN ID_0010_PERSON IS NULL THEN 'INSTITUTION' END)");
        }
    }
}
