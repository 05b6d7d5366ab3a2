/*
 * Maps UserCostCenterRelation as the 'CCALLOC' subclass of a discriminated hierarchy, linking a
 * User and a CostCenter.
 */
using FluentNHibernate.Mapping;
using Dalnetix.Common.Domain;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
    public class UserCostCenterRelationMapping : SubclassMap<UserCostCenterRelation>
    {
        public UserCostCenterRelationMapping()
        {
            // Both references are ReadOnly, so NHibernate never inserts or updates these columns
            // through this subclass. It only reads them.
            References(x => x.User).Column("ID_0001_A").Class(typeof (User)).Fetch.Select()
                .ReadOnly();
            References(x => x.CostCenter).Column("ID_0001_B").Class(typeof (CostCenter)).Fetch.Select()
                .ReadOnly();
            DiscriminatorValue("CCALLOC");
        }
    }
}
