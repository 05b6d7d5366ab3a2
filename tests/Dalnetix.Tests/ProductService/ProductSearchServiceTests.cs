/*
 * Tests the product search service with fake DAOs and a fake security service. It covers brand
 * search paging with filtering of deleted items, loading prices once per type through a cache, and
 * mapping brand detail. Fakes answer by member name, so the property getter is faked as
 * "get_CurrentUser".
 */
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.Product.Service;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.Tests.Fakes;
using ProductEntity = Dalnetix.Common.Domain.Product;

namespace Dalnetix.Tests.ProductService;

public class ProductSearchServiceTests
{
    /// <summary>
    /// products comes last as params so a brand's products can be listed inline.
    /// </summary>
    private static Brand Brand(string name, ObjectState flag = ObjectState.Active, params ProductEntity[] products)
    {
        var b = new Brand { Id = Guid.NewGuid(), Name = name, Flag = flag };
        foreach (var p in products) b.Products.Add(p);
        return b;
    }

    private static ProductEntity Product(string name, ObjectState flag = ObjectState.Active) => new() { Id = Guid.NewGuid(), Name = name, Flag = flag };

    [Fact]
    public void Search_pages_the_brands_and_leaves_out_deleted_ones_only_when_asked()
    {
        // A is active with one deleted product, B is deleted, and C is active with no products.
        var brands = new List<Brand>
        {
            Brand("A", ObjectState.Active, Product("a1"), Product("a2", ObjectState.Deleted)),
            Brand("B", ObjectState.Deleted, Product("b1")),
            Brand("C"),
        };
        string askedName = null;
        var service = new ProductSearchService
        {
            SecurityService = Fake.Of<ISecurityService>(("get_CurrentUser", _ => new UserDto())),
            BrandDao = Fake.Of<IBrandDao>(("FindByNameAndType", a => { askedName = (string)a[0]; return brands; }))
        };

        // The page is cut from all brands first (A and B), then B is removed, so one brand remains
        // while TotalItems still counts all three. a2 is dropped from A's products.
        var page = service.Search(new ProductSearchFilterDto("x") { ActiveOnly = true }, new PagingInfoDto(0, 2), null);
        Assert.Equal("x", askedName);
        Assert.Equal(3, page.TotalItems);
        var a = Assert.Single(page.CurrentData);
        Assert.Equal(["a1"], a.Products.Select(p => p.Name));

        // Without ActiveOnly nothing is removed, and page 1 of size 2 holds only C.
        var all = service.Search(new ProductSearchFilterDto("x"), new PagingInfoDto(1, 2), null);
        Assert.Equal(["C"], all.CurrentData.Select(b => b.Name));
        // A page size of 0 returns every brand.
        Assert.Equal(3, service.Search(new ProductSearchFilterDto("x"), new PagingInfoDto(0, 0), null).CurrentData.Count());

        // A security fake with no current user leads to UnauthorizedAccessException; a null filter
        // throws ArgumentNullException.
        service.SecurityService = Fake.Of<ISecurityService>();
        Assert.Throws<UnauthorizedAccessException>(() => service.Search(new ProductSearchFilterDto("x"), new PagingInfoDto(), null));
        Assert.Throws<ArgumentNullException>(() => service.Search(null, new PagingInfoDto(), null));
    }

    [Fact]
    public void Current_prices_are_loaded_once_per_type_and_filtered_to_the_product()
    {
        var type = new DramerexType(Guid.NewGuid(), "Floor", "FLOOR");
        ProductEntity p1 = Product("p1"), p2 = Product("p2");
        var cache = new Dictionary<string, object>();
        var asked = new List<Guid?>();
        var service = new ProductSearchService
        {
            CacheService = Fake.Of<ICacheService>(("Get", a => cache.GetValueOrDefault((string)a[0])), ("Add", a => cache[(string)a[1]] = a[0])),
            ProductPriceDao = Fake.Of<IProductPriceDao>(("FindPriceList", a =>
            {
                // Records which product the DAO is asked for; null means the whole list for the
                // price type.
                asked.Add((Guid?)a[0]);
                return new List<ProductPrice> { new() { Product = p1, PriceType = type, Price = 10 }, new() { Product = p2, PriceType = type, Price = 20 } };
            }))
        };

        // Current prices load the full list once, with product null, and then filter it by
        // product; a null product returns every entry.
        Assert.Equal([20m], service.GetProductPrice(p2.Id, type.Id, false, null).Select(x => x.Price));
        Assert.Equal([10m], service.GetProductPrice(p1.Id, type.Id, false, null).Select(x => x.Price));
        Assert.Equal(2, service.GetProductPrice(null, type.Id, false, null).Count);
        Assert.Equal([null], asked);

        // With history set, the cached list is bypassed and the DAO is asked for that product
        // directly.
        service.GetProductPrice(p1.Id, type.Id, true, null);
        Assert.Equal([null, p1.Id], asked);
    }

    [Fact]
    public void Brand_detail_lists_its_products_pointing_back_at_the_brand()
    {
        var brand = Brand("A", ObjectState.Active, Product("a1"));
        var service = new ProductSearchService { BrandDao = Fake.Of<IBrandDao>(("Find", a => (Guid)a[0] == brand.Id ? brand : null)) };

        var dto = service.GetBrandDetail(brand.Id);
        // Each product DTO's Brand points back at the brand. An unknown id makes Find return null,
        // and the service then throws ArgumentNullException.
        Assert.Equal(brand.Id, Assert.Single(dto.Products).Brand.Id);
        Assert.Throws<ArgumentNullException>(() => service.GetBrandDetail(Guid.NewGuid()));
    }
}
