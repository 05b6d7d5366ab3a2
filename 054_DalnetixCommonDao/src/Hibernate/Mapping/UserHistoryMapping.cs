/*
 * Maps UserHistory to the quoted dbo user history table. It tracks only email and name, in columns
 * named with the 0090 suffix.
 */
using FluentNHibernate.Mapping;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
    public class UserHistoryMapping : BaseMap<UserHistory>
    {
        public UserHistoryMapping()
            : base(1090u, Cluster.VersionId_2, true, true)
        {
            Table("`T1090_USER_HISTORY`");
            Schema("dbo");

            Map(x => x.Email).Column("EMAIL_0090");
            Map(x => x.Name).Column("NAME_0090");
        }
    }
}
