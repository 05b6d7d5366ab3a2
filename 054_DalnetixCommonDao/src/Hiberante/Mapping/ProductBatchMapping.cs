/*
 * Maps a product batch with its batch code, Sapnumber, expiration and checkpoint dates, and its
 * product. The product uses Fetch.Join, so it arrives in the same query as the batch through an
 * outer join instead of a later select.
 */
namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    using Dalnetix.Common.Domain;
    using Dalnetix.Core.Dao.Hibernate;

    /// <summary>
    /// Mapping of the ProductBatch business object
    /// </summary>
    public class ProductBatchMapping : BaseMap<ProductBatch>
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ProductBatchMapping"/> class.
        /// </summary>
        public ProductBatchMapping() : base(613, Cluster.VersionId_1)
        {
            this.Table("`T0613_PRODUCTBATCH`");
            this.Schema("dbo");
            this.LazyLoad();

            // Fields
            this.Map(x => x.Batch, "BATCH_0613");
            this.Map(x => x.Sapnumber, "SAPNUMBER_0613");
            // Both dates pass through the custom UTC date type.
            this.Map(x => x.ExpirationDate, "EXPIRATIONDATE_0613").CustomType<UtcDateTimeTypeWithConversion>();
            this.Map(x => x.CheckpointDate, "CHECKPOINTDATE_0613").CustomType<UtcDateTimeTypeWithConversion>();

            // References
            this.References(x => x.Product).Class(typeof(Product)).Column("ID_0600_PRODUCT").Fetch.Join();
        }

        #endregion

    }
}
