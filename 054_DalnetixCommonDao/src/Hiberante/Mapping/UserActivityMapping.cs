/*
 * Declares UserActivity as a subclass in a discriminator hierarchy, adding a select-fetched User
 * reference stored in ID_0001_REFBE.
 */
namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    using Dalnetix.Common.Domain;
    using Dalnetix.Core.Dao.Hibernate;
    
    public class UserActivityMapping : FluentNHibernate.Mapping.SubclassMap<UserActivity> 
    {
        public UserActivityMapping()
        {
            this.References<User>(x => x.User).Class(typeof(User)).Column("ID_0001_REFBE").Fetch.Select();
            // Rows holding this discriminator value load as UserActivity.
            this.DiscriminatorValue(0x5a);
        }
    }
}
