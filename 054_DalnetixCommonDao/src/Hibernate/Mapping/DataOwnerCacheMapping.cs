using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
  /// <summary>
  /// Hibernate mapping class for the <see cref="DataOwnerCache"/> domain class.
  /// </summary>
  public class DataOwnerCacheMapping : BaseMap<DataOwnerCache>
  {
    /// <summary>Initializes a new instance of the <see cref="DataOwnerCacheMapping"/> class.</summary>
    public DataOwnerCacheMapping() : base(9930, Cluster.VersionId_1) {
      // All four references load lazily with separate selects, so reading a cache row does not
      // join roles or users.
      Table("`T9930_DATAOWNERCACHE`");
      Schema("dbo");

      References(x => x.Role).Class(typeof(Role)).Column("ID_0096_ROLE").Fetch.Select();
      References(x => x.RoleDefinition).Class(typeof(RoleDefinition)).Column("ID_0098_ROLEDEFINITION").Fetch.Select();
      // Owner and Watcher both point to the user table through different columns.
      References(x => x.Owner).Class(typeof(User)).Column("ID_0090_OWNER").Fetch.Select();
      References(x => x.Watcher).Class(typeof(User)).Column("ID_0090_WATCHER").Fetch.Select();
    }
  }
}
