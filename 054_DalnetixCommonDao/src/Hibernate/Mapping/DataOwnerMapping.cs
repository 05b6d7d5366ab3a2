using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hibernate.Mapping {

  /// <summary>
  /// Hibernate mapping class for the <see cref="DataOwner"/> domain class.
  /// </summary>
  public class DataOwnerMapping : BaseMap<DataOwner> {

    /// <summary>Initializes a new instance of the <see cref="DataOwnerMapping"/> class.</summary>
    public DataOwnerMapping() : base(30, 0, false, true) {
      this.Table("`T0030_DATAOWNERS`");
      this.Schema("dbo");
    }
  }
}
