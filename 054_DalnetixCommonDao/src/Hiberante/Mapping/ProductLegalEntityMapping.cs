/*
 * Maps a product's local SKU for a geo unit, a supplier and a legal entity.
 */
namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    using Dalnetix.Common.Domain;
    using Dalnetix.Core.Dao.Hibernate;

    /// <summary>
    /// Mapping of the ProductLegalEntity business object
    /// </summary>
    public class ProductLegalEntityMapping : BaseMap<ProductLegalEntity>
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ProductLegalEntityMapping"/> class.
        /// </summary>
        public ProductLegalEntityMapping() : base(618, Cluster.VersionId_1)
        {
            this.Table("`T0618_PRODUCTLEGENTITY`");
            this.Schema("dbo");
            this.LazyLoad();

            // Fields
            this.Map(x => x.LocalSku, "LOCALSKU_0618");

            // References
            this.References(x => x.Product).Class(typeof(Product)).Column("ID_0600_PRODUCT").Fetch.Select();
            // Product and geo unit load by separate selects, while the two references below are
            // joined into the main query.
            this.References(x => x.GeoUnit).Class(typeof(GeoUnit)).Column("ID_0110_GEOUNIT").Fetch.Select();
            // The Supplier property points to the Manufacturer class through ID_5040_MANUFACTURER.
            this.References(x => x.Supplier).Class(typeof(Manufacturer)).Column("ID_5040_MANUFACTURER").Fetch.Join();
            // The legal entity is a DramerexType row rather than its own entity class, and it is
            // fetched by outer join with the rest.
            this.References(x => x.LegalEntity).Class(typeof(DramerexType)).Column("ID_0023_LEGALENTITY").Fetch.Join();
        }

        #endregion

    }
}
