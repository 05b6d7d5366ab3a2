using Dalnetix.Common.Domain;
using FluentNHibernate.Mapping;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
  /// <summary>
  /// Hibernate mapping class for the <see cref="EdUpValue"/> domain class.
  /// </summary>
  public class EdUpValueMapping : SubclassMap<EdUpValue>
  {
    /// <summary>Initializes a new instance of the <see cref="EdUpValueMapping"/> class.</summary>
    public EdUpValueMapping() {
      // Lazy loading makes Entry and the other properties load on first access instead of with the
      // query.
      LazyLoad();
      Map(x => x.Entry).Column("ID_3002_EDENTRY");
      // Rows with this discriminator value load as EdUpValue; the discriminator column is set by
      // the base class map.
      DiscriminatorValue("UPGROUP_EDENTRY");
    }
  }
}
