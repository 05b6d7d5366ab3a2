/*
 * Maps UpRight, which holds read and write flags and three access-scope flags (subordinates, all,
 * only mine). Each right is tied to a Role, an UpGroup and a Group, and all three are loaded by
 * separate selects.
 */
using FluentNHibernate.Mapping;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
    public class UpRightMapping : BaseMap<UpRight>
    {
        public UpRightMapping()
            : base(144u, Cluster.VersionId_1, true, true)
        {
            Table("`T0144_UPRIGHT`");
            Schema("dbo");

            Map(x => x.ReadRight).Column("RIGHT_READ_0144");
            Map(x => x.WriteRight).Column("RIGHT_WRITE_0144");
            Map(x => x.AccessSubordinates).Column("ACCESS_SUBORD_0144");
            Map(x => x.AccessAll).Column("ACCESS_ALL_0144");
            Map(x => x.AccessOnlyMy).Column("ACCESS_ONLYMY_0144");
            References(x => x.Role).Class(typeof (Role)).Column("ID_0096_ROLE").Fetch.Select();
            // This ID_0140_UPGROUP column is the key behind UpGroupMapping's inverse Rights bag.
            // Setting UpGroup here is what places a right in that collection in the database.
            References(x => x.UpGroup).Class(typeof (UpGroup)).Column("ID_0140_UPGROUP").Fetch.Select();
            References(x => x.RoleGroup).Class(typeof (Group)).Column("ID_0092_GROUP").Fetch.Select();
        }
    }
}
