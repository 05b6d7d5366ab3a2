using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
  /// <summary>
  /// Hibernate mapping class for the <see cref="DataOwnerDomain"/> domain class.
  /// </summary>
  public class DataOwnerDomainMapping : BaseMap<DataOwnerDomain>
  {
    /// <summary>Initializes a new instance of the <see cref="DataOwnerDomainMapping"/> class.</summary>
    public DataOwnerDomainMapping() : base(30, Cluster.VersionId_1) {
      // This table is also mapped by DataOwnerMapping; both classes read the same rows, so a
      // schema change affects both.
      Table("`T0030_DATAOWNERS`");
      Schema("dbo");
      // The three access flags are separate columns, so more than one can be set for the same row.
      Map(x => x.OnlyMy).Column("ACCESS_ONLYMY_0030");
      Map(x => x.All).Column("ACCESS_ALL_0030");
      Map(x => x.Subordinate).Column("ACCESS_SUBORD_0030");
      
      References(x => x.Role).Class(typeof(Role)).Column("ID_0096_ROLE").Fetch.Select();
      References(x => x.Group).Class(typeof(Group)).Column("ID_0092_GROUP").Fetch.Select();
    }
  }
}
