using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
  /// <summary>
  /// Hibernate mapping class for the <see cref="Currency"/> domain class.
  /// </summary>
  public class CurrencyMapping : BaseMap<Currency>
  {
    /// <summary>Initializes a new instance of the <see cref="CurrencyMapping"/> class.</summary>
    public CurrencyMapping() : base(3600, Cluster.VersionId_1) {
      // The table name is quoted with backticks so NHibernate quotes the identifier in generated
      // SQL.
      Table("`T3600_CURRENCY`");
      Schema("dbo");
      Map(x => x.Name).Column("NAME_3600");
      Map(x => x.Code).Column("CODE_3600");
      Map(x => x.Abbrev).Column("ABBREV_3600");
      // Primary and secondary periods are each stored as a pair of from/to columns.
      Map(x => x.PrimaryFrom).Column("PRIMARYFROM_3600");
      Map(x => x.PrimaryTo).Column("PRIMARYTO_3600");
      Map(x => x.SecondaryFrom).Column("SECONDARYFROM_3600");
      Map(x => x.SecondaryTo).Column("SECONDARYTO_3600");
    }
  }
}
