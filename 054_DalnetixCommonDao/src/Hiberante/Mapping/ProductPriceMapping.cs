/*
 * Maps ProductPrice to T0606_PRODUCTPRICE: a price and its currency for one product. The price
 * type, geographic unit and manufacturer are join-fetched. This makes a loaded price carry its
 * price type, region and manufacturer from one outer-joined query, while the owning product comes
 * by a separate select.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hiberante.Mapping;

/// <summary>
/// Mapping ceník

/// </summary>
public class ProductPriceMapping : BaseMap<ProductPrice>
{
    public ProductPriceMapping()
        : base(606, Cluster.VersionId_3)
    {
        Table("`T0606_PRODUCTPRICE`");
        Schema("dbo");

        Map(x => x.Price).Column("PRICE_0606");

        References(x => x.Product)
            .Class(typeof(Common.Domain.Product))
            .Column("ID_0600_PRODUCT")
            .Fetch.Select();

        // Fetch.Join pulls the DramerexType row into the same SQL through an outer join.
        References(x => x.PriceType)
            .Class(typeof(DramerexType))
            .Column("ID_0023_PRICETYPE")
            .Fetch.Join();

        References(x => x.GeoUnit)
            .Class(typeof(GeoUnit))
            .Column("ID_0110_GEOUNIT")
            .Fetch.Join();

        References(x => x.Manufacturer)
            .Class(typeof(Manufacturer))
            .Column("ID_5040_MANUFACTURER")
            .Fetch.Join();

        Map(x => x.Currency).Column("CURRENCY_0606");
    }
}
