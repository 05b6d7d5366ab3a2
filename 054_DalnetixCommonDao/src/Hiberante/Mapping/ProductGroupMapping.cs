/*
 * Maps a product group with its name, description, cost center, group type and items. The items
 * bag is inverse and keyed on ID_0607_PRODUCTGROUP, the same column that ProductGroupItemMapping's
 * ProductGroup reference writes, so an item joins a group by setting that reference.
 */
namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    using Dalnetix.Common.Domain;
    using Dalnetix.Core.Dao.Hibernate;

    /// <summary>
    /// Mapping of the ProductGroup business object
    /// </summary>
    public class ProductGroupMapping : BaseMap<ProductGroup>
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ProductGroupMapping"/> class.
        /// </summary>
        public ProductGroupMapping() : base(607, Cluster.VersionId_1)
        {
            this.Table("`T0607_PRODUCTGROUP`");
            this.Schema("dbo");
            this.LazyLoad();

            // Fields
            this.Map(x => x.Name, "NAME_0607");
            this.Map(x => x.Description, "DESCRIPTION_0607");

            // References
            this.References(x => x.CostCenter).Class(typeof(CostCenter)).Column("ID_0700_COSTCENTER").Fetch.Select();
            // The group type is a DramerexType row reached through its own column, and both
            // references load by separate selects.
            this.References(x => x.ProductGroupType).Class(typeof(DramerexType)).Column("ID_0023_PRODUCTGROUPTYPE").Fetch.Select();

            // Sets
            this.HasMany(x => x.ProductGroupItems).KeyColumn("ID_0607_PRODUCTGROUP").Inverse().AsBag().Fetch.Select();
        }

        #endregion

    }
}
