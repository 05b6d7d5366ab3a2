/*
 * Maps cost centers to T0700_COSTCENTER: identifying and organisational columns, a required group
 * reference and an inverse collection of relations.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
  /// <summary>
  /// Hibernate mapping class for the <see cref="CostCenter"/> domain class.
  /// </summary>
  public class CostCenterMapping : BaseMap<CostCenter>
  {
    /// <summary>Initializes a new instance of the <see cref="CostCenterMapping"/> class.</summary>
    public CostCenterMapping() : base(700, Cluster.VersionId_2) {
      Table("`T0700_COSTCENTER`");
      Schema("dbo");
      Map(x => x.Name).Column("NAME_0700");
      Map(x => x.No).Column("NO_0700");
      Map(x => x.Idno1).Column("IDNO1_0700");
      Map(x => x.Idno2).Column("IDNO2_0700");
      Map(x => x.Idno3).Column("IDNO3_0700");
      Map(x => x.Pc).Column("PC_0700");
      Map(x => x.Barea).Column("BAREA_0700");
      Map(x => x.CompCode).Column("COMPCODE_0700");
      Map(x => x.ResPerson).Column("RESPERSON_0700");
      Map(x => x.InVoicePoint).Column("INVOICEPOINT_0700");
      Map(x => x.Corporate).Column("CORPORATE_0700");
      
      // Not.Nullable makes NHibernate reject a flush of a cost center that has no group. The group
      // is loaded by its own select.
      References(x => x.CcGroup).Class(typeof(CcGroup)).Not.Nullable().Column("ID_0701_CCGROUP").Fetch.Select();
      
      // The collection is inverse, so the related rows own the ID_0001_B key and adding to
      // Relations alone writes nothing. AsBag gives an unordered collection that allows
      // duplicates.
      HasMany(x => x.Relations).KeyColumn("ID_0001_B").Inverse().Fetch.Select().AsBag();
    }
  }
}
