/*
 * Maps Brand to the quoted table T0601_BRAND in schema dbo, passing the number 601 that also
 * prefixes every column to the shared base map. Five scalar columns map directly. Brand type,
 * molecule and manufacturer are many-to-one links, each loaded by its own select.
 */
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Common.Domain;

namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    public class BrandMapping : BaseMap<Brand>
    {
        public BrandMapping() : base(601, Cluster.VersionId_1, true, true)
        {
            this.Table("`T0601_BRAND`");
            this.Schema("dbo");
            _ = this.Map(x => x.Idno1).Column("IDNO1_0601");
            _ = this.Map(x => x.Idno2).Column("IDNO2_0601");
            _ = this.Map(x => x.Idno3).Column("IDNO3_0601");
            _ = this.Map(x => x.Name).Column("NAME_0601");
            _ = this.Map(x => x.No).Column("NO_0601");
            _ = this.References<DramerexType>(x => x.BrandType).Class(typeof(DramerexType)).Column("ID_0023_BRANDTYPE").Fetch.Select();
            // Inverse means the product side owns the ID_0601_BRAND foreign key, so adding a
            // product to this bag alone does not save the link. The product's own reference must
            // be set.
            _ = this.HasMany(x => x.Products).KeyColumn("ID_0601_BRAND")
                .Inverse()
                .Fetch.Select()
                .AsBag();
            _ = this.References<Molecule>(x => x.Molecule).Class(typeof(Molecule)).Column("ID_0602_MOLECULE").Fetch.Select();
            _ = this.References<Manufacturer>(x => x.Manufacturer).Class(typeof(Manufacturer)).Column("ID_5040_MANUFACTURER")
                .Fetch.Select();
        }
    }
}
