/*
 * Maps UserSearchConfig rows in dbo.T0122_USERSEARCHCONFIG, each linking a User to a SearchConfig.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    public class UserSearchConfigMapping : BaseMap<UserSearchConfig>
    {
        public UserSearchConfigMapping()
            : base(122, Cluster.VersionId_1, true, true)
        {
            Table("`T0122_USERSEARCHCONFIG`");
            Schema("dbo");
            References(x => x.User).Class(typeof(User)).Column("ID_0090_USER").Fetch.Select();
            // The search configuration is join-fetched with the row, while the user is loaded by a
            // separate select.
            References(x => x.SearchConfig).Class(typeof(SearchConfig)).Column("ID_0120_SEARCHCONFIG").Fetch.Join();
        }
    }
}
