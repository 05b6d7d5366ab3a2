using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
  /// <summary>
  /// Hibernate mapping class for the <see cref="CostCenterTree"/> domain class.
  /// </summary>
  public class CostCenterTreeMapping : BaseMap<CostCenterTree>
  {
    /// <summary>Initializes a new instance of the <see cref="CostCenterTreeMapping"/> class.</summary>
    public CostCenterTreeMapping() : base(703, Cluster.VersionId_3) {
      Table("`T0703_COSTCENTERTREE`");
      Schema("dbo");

      // Each tree row is one parent-to-child edge between two cost centres; both ends are required
      // and are loaded in the same query.
      References(x => x.Parent).Class(typeof(CostCenter)).Not.Nullable().Column("ID_0700_PARENT").Fetch.Join();
      References(x => x.Child).Class(typeof(CostCenter)).Not.Nullable().Column("ID_0700_CHILD").Fetch.Join();
    }
  }
}
