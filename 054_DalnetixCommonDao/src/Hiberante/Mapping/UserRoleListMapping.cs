/*
 * Gives a read-only view of dbo.T0090_USER, the table UserMapping writes; every column is
 * ReadOnly, so NHibernate never inserts or updates them through this class.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    public class UserRoleListMapping : BaseMap<UserRoleList>
    {
        public UserRoleListMapping()
            : base(90, 0, false, true)
        {
            Table("T0090_USER");
            Schema("dbo");
            Map(x => x.Name).Column("NAME_0090").ReadOnly();
            Map(x => x.Email).Column("EMAIL_0090").ReadOnly();
            Map(x => x.Login).Column("LOGIN_0090").ReadOnly();
            Map(x => x.PersonId).Column("ID_0010_PERSON").ReadOnly();
        }
    }
}
