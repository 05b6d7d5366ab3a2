/*
 * Maps ProductConversion with ProductConversionId as its key and a many-to-one Distributor
 * reference.
 */
using FluentNHibernate.Mapping;
using Welvolor.SalesDataProcessor.Domain;

namespace Welvolor.SalesDataProcessor.Dao.Hibernate
{
    /// <summary>
    /// There is no Table call, so the table name comes from Fluent NHibernate's default naming.
    /// </summary>
    public class ProductConversionMap : ClassMap<ProductConversion>
    {
        public ProductConversionMap()
        {
            Id(x => x.Id).Column("ProductConversionId");
            Map(x => x.Name);
            Map(x => x.Code);
            Map(x => x.ModifiedActor);
            Map(x => x.ModifiedDate);
            Map(x => x.ProductDalnetixId);
            Map(x => x.ValidTo);
            References(x => x.Distributor).Column("DistributorId");
        }
    }
}
