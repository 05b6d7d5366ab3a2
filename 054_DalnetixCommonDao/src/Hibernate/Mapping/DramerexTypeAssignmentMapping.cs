using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
    /// <summary>
    /// Assigns a DramerexType to a group; both ends are required and join-fetched.
    /// </summary>
    public class DramerexTypeAssignmentMapping : BaseMap<DramerexTypeAssignment>
    {
        public DramerexTypeAssignmentMapping()
            : base(33, Cluster.VersionId_3)
        {
            Table("`T0033_BEITYPE_ASSIGNMENT`");
            Schema("dbo");

            References(x => x.DramerexType).Class<DramerexType>().Not.Nullable().Column("ID_0023_BEITYPE").Fetch.Join();
            References(x => x.Group).Class<Group>().Not.Nullable().Column("ID_0092_GROUP").Fetch.Join();
        }
    }
}
