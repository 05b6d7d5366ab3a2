/*
 * Caches all product prices, loaded through the business-object layer with the true flag, and
 * offers lookups plus a filter by product and price type.
 */
using welvolor.dalnetix.Core.Values;

using TelsaVio.Core.Values;

using System;
using System.Collections.Generic;
using System.Linq;

namespace welvolor.dalnetix.Core.Objects.StaticLists;

public class ProductPriceSL
{
    public static readonly ProductPriceSL Instance = new ProductPriceSL();

    private List<ProductPriceVO> list;
    public List<ProductPriceVO> List
    {
        // Bypasses the cache when static lists are disabled, so each access reloads from the
        // business-object layer.
        get => BaseVO.DisableStaticLists ? ProductPriceBO.List(true) : list;
        private set => list = value;
    }

    private ProductPriceSL()
    {
        Reload();
    }

    public void Reload()
    {
        List = ProductPriceBO.List(true);
    }

    public ProductPriceVO Find(Guid id)
    {
        return List.Find(i => i.Id == id);
    }

    public ProductPriceVO Find(IValueObject vo)
    {
        return List.Find(i => i.Equals(vo));
    }

    public IEnumerable<ProductPriceVO> GetPricesForProductAndType(ProductVO product, ProductPriceTypeVO.Types type)
    {
        // Compares the stored type key with the string mapped from the enum, and matches products
        // by id. Filtering is deferred until the result is enumerated.
        return List.Where(p => p.Type.TypeKey == ProductPriceTypeVO.mapTypesToString(type) && p.Product.Id.Equals(product.Id));
    }
}
