namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    using Dalnetix.Common.Domain;
    using Dalnetix.Core.Dao.Hibernate;

    /// <summary>
    /// Mapping of the ProductGroupItem business object
    /// </summary>
    public class ProductGroupItemMapping : BaseMap<ProductGroupItem>
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ProductGroupItemMapping"/> class.
        /// </summary>
        public ProductGroupItemMapping() : base(608, Cluster.VersionId_3)
        {
            // Quoted table name, kept verbatim by NHibernate.
            this.Table("`T0608_PRODUCTGROUP_ITEM`");
            this.Schema("dbo");
            this.LazyLoad();

            // References
            this.References(x => x.Product).Class(typeof(Product)).Column("ID_0600_PRODUCT").Fetch.Select();

            // Fields
            this.Map(x => x.Weight, "WEIGHT_0608");
            // This column is the key of ProductGroup.ProductGroupItems, which is inverse, so
            // setting ProductGroup here is what saves the membership.
            this.References(x => x.ProductGroup).Class(typeof(ProductGroup)).Column("ID_0607_PRODUCTGROUP").Fetch.Select();
        }

        #endregion

    }
}
