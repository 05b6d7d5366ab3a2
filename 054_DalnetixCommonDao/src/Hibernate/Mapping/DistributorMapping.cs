/*
 * Maps distributors to T5010_DISTRIBUTOR with a key, nine numbered identifier columns, a name and
 * a sales data id. The institution, a parent distributor in the same table and the distributor
 * type are references loaded by separate selects. All three pairs of validity dates go through the
 * UtcDateTimeTypeWithConversion custom type.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
  /// <summary>
  /// Hibernate mapping class for the <see cref="Distributor"/> domain class.
  /// </summary>
  public class DistributorMapping:BaseMap<Distributor>
  {
    /// <summary>Initializes a new instance of the <see cref="DistributorMapping"/> class.</summary>
    public DistributorMapping():base(5010, Cluster.VersionId_1){
      Table("`T5010_DISTRIBUTOR`");
      Schema("dbo");

      Map(x => x.Key).Column("KEY_5010");
      Map(x => x.Idno1).Column("IDNO1_5010");
      Map(x => x.Idno2).Column("IDNO2_5010");
      Map(x => x.Idno3).Column("IDNO3_5010");
      Map(x => x.Idno4).Column("IDNO4_5010");
      Map(x => x.Idno5).Column("IDNO5_5010");
      Map(x => x.Idno6).Column("IDNO6_5010");
      Map(x => x.Idno7).Column("IDNO7_5010");
      Map(x => x.Idno8).Column("IDNO8_5010");
      Map(x => x.Idno9).Column("IDNO9_5010");
      Map(x => x.Name).Column("NAME_5010");
      // This is a plain id with no reference mapping, so no related row is loaded.
      Map(x => x.SalesDataId).Column("ID_5000_DISTRIB");

      References(x => x.Institution).Class(typeof(Institution)).Column("ID_0012_INSTITUTION").Fetch.Select();
      // This self-reference is not marked Not.Nullable, so a distributor may have no parent.
      // Walking up the chain issues one select per level.
      References(x => x.Parent).Class(typeof(Distributor)).Column("ID_5010_PARENT").Fetch.Select();
      // The distributor type is loaded as a DramerexType through a column named for table 0023.
      References(x => x.DistributorType).Class(typeof(DramerexType)).Column("ID_0023_DISTRIBUTORTYPE").Fetch.Select();
      // Any new date column here should use the same custom type to stay consistent with these
      // six.
      Map(x => x.ToValidFrom).Column("TO_VALIDFROM_5010").CustomType<UtcDateTimeTypeWithConversion>();
      Map(x => x.ToValidTo).Column("TO_VALIDTO_5010").CustomType<UtcDateTimeTypeWithConversion>();
      Map(x => x.SdValidFrom).Column("SD_VALIDFROM_5010").CustomType<UtcDateTimeTypeWithConversion>();
      Map(x => x.SdValidTo).Column("SD_VALIDTO_5010").CustomType<UtcDateTimeTypeWithConversion>();
      Map(x => x.TenderValidFrom).Column("TENDER_VALIDFROM_5010").CustomType<UtcDateTimeTypeWithConversion>();
      Map(x => x.TenderValidTo).Column("TENDER_VALIDTO_5010").CustomType<UtcDateTimeTypeWithConversion>();
    }
  }
}
