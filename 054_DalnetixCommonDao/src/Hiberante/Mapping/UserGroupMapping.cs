/*
 * Maps the UserGroup link table dbo.T0093_USERGROUP, where each row pairs one User with one Group.
 */
namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    using Dalnetix.Common.Domain;
    using Dalnetix.Core.Dao.Hibernate;
    
    public class UserGroupMapping : BaseMap<UserGroup> 
    {
        public UserGroupMapping() : base(93, Cluster.VersionId_1, true, true) 
        {
            this.Table("`T0093_USERGROUP`");
            this.Schema("dbo");
            // Not.Nullable marks both foreign keys as required, so a membership needs both ends
            // set before it is saved.
            this.References<User>(x => x.User).Class(typeof(User)).Not.Nullable().Column("ID_0090_USER").Fetch.Select();
            this.References<Group>(x => x.Group).Class(typeof(Group)).Not.Nullable().Column("ID_0092_GROUP").Fetch.Select();
        }
    }
}
