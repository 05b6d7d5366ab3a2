/*
 * Answers read-only queries over the product catalogue: brands with their products, product
 * details, prices, molecules, product groups and promoted groups, each mapped from DAO entities to
 * DTOs through CreateDto. All collaborators are settable properties and must be assigned before
 * any method runs. Price lists, promoted groups per org unit and groups per type key are kept in
 * CacheService for CacheInterval minutes, keyed by their arguments. Search reuses
 * GetProductPrice's cached list, while GetProductList(filter) and GetBrandsForProductGroup are
 * built on Search and GetProductGroupDetail. Several lookups take groups, molecules or brands from
 * ET tables indexed by id instead of reloading them.
 */
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.Product.Service.Contract;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Product.Service.Contract.ET;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Product.Service.Dto.Helper;
using Dalnetix.Security.Service.Contract;
using Spring.Transaction.Interceptor;
using Spring.Util;
using Serilog;
using System;
using Dalnetix.EnumerationTables;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.Product.Service
{
	/// <summary>
	/// Service for searching products
	/// </summary>
  public class ProductSearchService:IProductSearchService
  {
    private static readonly ILogger log = Log.ForContext<ProductSearchService>();

    /// <summary>
    /// Lifetime in minutes of every cache entry this service adds; read at the moment of each Add,
    /// so a change affects only later entries.
    /// </summary>
    private int _interval = 60;
    
    #region Properties

    public ISecurityService SecurityService { get; set; }
    
    public IManageOrgStructureService ManageOrgStructureService { get; set; }

    public IBrandDao BrandDao { get; set; }

    public IProductDao ProductDao { get; set; }

    public IProductPriceDao ProductPriceDao { get; set; }

    public ICacheService CacheService { get; set; }

    public IProductGroupDao ProductGroupDao { get; set; }

    public IDao<ProductGroupItem> ProductGroupItemDao { get; set; }

    public IProductGroupSpecializationDao ProductGroupSpecializationDao { get; set; }

    public IMoleculeDao MoleculeDao { get; set; }

    public IDao<ProductMolecule> ProductMoleculeDao { get; set; }

    public IPromotedProductGroupDao PromotedProductGroupDao { get; set; }

    public int CacheInterval
    {
      get
      {
        return _interval;
      }
      set
      {
        _interval = value;
      }
    }

    #endregion


    [Transaction(ReadOnly=true)]
    public PagedDataDto<BrandDto> Search(ProductSearchFilterDto search,PagingInfoDto pi,SortingInfoDto si)
    {
      AssertUtils.ArgumentNotNull(search,"filter");
      AssertUtils.ArgumentNotNull(pi,"paging");
      
     // The user check runs before any query, so an anonymous call fails with
     // UnauthorizedAccessException without touching the database.
     if(SecurityService.CurrentUser == null)
      {
        var errMessage = "User is not authorized.";
        log.Error(errMessage);
        throw new UnauthorizedAccessException(errMessage);
      }

      IList<Brand> l = null;
      
      // All matching brands are loaded at once; paging is then applied in memory.
      l = BrandDao.FindByNameAndType(search.Name,search.Types,search.B2BOnly,search.Sukl,search.Ean);

      // The total is taken before paging and before the ActiveOnly check, so it also counts
      // deleted brands that are skipped from the page below.
      var c = l.Count;

      // A PageSize of zero or less returns every match; otherwise, for example, PageIndex 2 and
      // PageSize 10 skip 20 brands and keep the next 10.
      if (pi.PageSize>0)
      {
        l = l.Skip(pi.PageIndex * pi.PageSize).Take(pi.PageSize).ToList();
      }

      var result = new List<BrandDto>();
      foreach (var b in l)
      {
        // A deleted brand, or a deleted product further down, is dropped only when ActiveOnly is
        // true; otherwise it is returned with its flag.
        if (b.Flag == ObjectState.Deleted)
        {
          if (search.ActiveOnly==true)
          {
            continue;
          }
        }
        var brand = b.CreateDto();
        brand.Products = new List<ProductDto>();
        foreach (var p in b.Products)
        {
          if (p.Flag == ObjectState.Deleted)
          {
            if (search.ActiveOnly == true)
            {
              continue;
            }
          }
          var product = p.CreateDto();

          if (search.IncludePrice)
          {
            // With includehist false, GetProductPrice serves one cached production price list for
            // all products and filters it by this id, so a page of products costs at most one
            // price query per cache period.
            var prices = GetProductPrice(product.Id, ProductPriceTypes.ProductionPrice.Id, false, null);
            if (prices != null && prices.Count > 0)
            {
              // Only the first price returned is used, so which price wins depends on the order
              // the DAO gives.
              var px = prices[0];
              product.Price = px.Price;
              product.Currency = px.Currency;
            }
          }

          brand.Products.Add(product);
        }
        result.Add(brand);
      }

      var dto = new PagedDataDto<BrandDto>(result, c);
      return dto;
    }

    #region Product

    [Transaction(ReadOnly=true)]
    public ProductDto GetProductDetail(Guid id,bool loadMolecules=false,bool loadTypes=false,bool loadDetail=false)
    {
      var l = ProductDao.Find(id);
      // A missing product makes the assertion throw instead of returning null.
      AssertUtils.ArgumentNotNull(l,"product not found");
      var product = l.CreateDto(loadTypes);
      if (l.Brand != null)
      {
        product.Brand = l.Brand.CreateDto();
      }


      // Molecules and manufacturer are loaded only on request, so callers that omit the flags get
      // null for these members.
      if (loadMolecules)
      {
        product.Molecules = new List<MoleculeDto>();
        foreach (var x in l.Molecules)
        {
          var mdto = x.CreateDto();
          product.Molecules.Add(mdto);
        }
      }

      if (loadDetail && l.Manufacturer != null)
      {
        product.Manufacturer = l.Manufacturer.CreateDto();
      }


      return product;
    }

    [Transaction(ReadOnly = true)]
    public IEnumerable<ProductPriceDto> GetProductPrices(Guid idProduct, Guid? idGeoUnit, string currencyCode)
    {
      // Selects the floor price type; the Select is deferred, so DTOs are created when the caller
      // enumerates the result.
      return ProductPriceDao.GetPrices(idProduct, idGeoUnit, currencyCode, ProductPriceTypes.FloorPrice.Id).Select(c => { return c.CreateDto(); });
    }

    [Transaction(ReadOnly = true)]
    public IEnumerable<ProductPriceDto> GetProductCompetitorPrices(Guid idProduct, Guid idGeoUnit, string currencyCode)
    {
      return ProductPriceDao.GetPrices(idProduct, idGeoUnit, currencyCode, ProductPriceTypes.CompetitorPrice.Id).Select(c => { return c.CreateDto(); });
    }

    [Transaction(ReadOnly = true)]
    public IEnumerable<ProductPriceDto> GetProductPrices(Guid idProduct, Guid? idGeoUnit, string currencyCode, DramerexTypeDto productPriceType)
    {
      // The price type comes from the caller, so productPriceType must not be null.
      return ProductPriceDao.GetPrices(idProduct, idGeoUnit, currencyCode, productPriceType.Id).Select(c => { return c.CreateDto(); });
    }

    [Transaction(ReadOnly = true)]
    public IEnumerable<ProductLegalEntityDto> GetProductLegalEntities(Guid productId, Guid geoUnitId)
    {
      // ToList builds all DTOs before the method returns.
      return ProductDao.GetProductLegalEntities(productId, geoUnitId).Select(x => x.CreateDto()).ToList();
    }

    [Transaction(ReadOnly = true)]
    public ProductLegalEntityDto GetProductLegalEntity(Guid productLegalEntityId)
    {
      // The DAO result goes straight to CreateDto without a not-found check.
      return ProductDao.GetProductLegalEntity(productLegalEntityId).CreateDto();
    }


    #endregion


    #region Brand

    [Transaction(ReadOnly=true)]
    public BrandDto GetBrandDetail(Guid id)
    {
      BrandDto result = null;
      
      var l = BrandDao.Find(id);
      // A missing brand makes the assertion throw.
      AssertUtils.ArgumentNotNull(l,"brand not found");
      
      result = l.CreateDto();

      result.Products = new List<ProductDto>();
      foreach (var p in l.Products)
      {
        var dpp = p.CreateDto();
        // Products without a brand DTO get a stub carrying only the brand id, so each product
        // still refers back to its brand without a full copy.
        if (dpp.Brand == null)
        {
          dpp.Brand = new BrandDto { Id = result.Id };
        }
        result.Products.Add(dpp);
      }
      
      return result;
    }
    #endregion

    #region Product Price

    [Transaction(ReadOnly=true)]
    public IList<ProductPriceDto> GetProductPrice(Guid? productid, Guid pricetype, bool includehist, DateTime? historyFrom)
    {
      // Without history the product id is dropped to null, so all products share one cached list
      // per price type; with history the list is cached per product. For example, price calls for
      // products A and B with includehist false both use key PSS_{Guid.Empty}_type_False_ and hit
      // the DAO once.
      var pId = includehist ? productid : null;
      var result = CacheService.Get<IList<ProductPriceDto>>(GetCacheKey(pId, pricetype, includehist, historyFrom));
      if (result == null)
      {
        var l = ProductPriceDao.FindPriceList(pId, pricetype, includehist, historyFrom);
        if (l != null)
        {
          result = l.Select(BrandExt.CreateDto).ToList();
          // Entries expire at an absolute time, now plus CacheInterval minutes.
          CacheService.Add(result, GetCacheKey(pId, pricetype, includehist, historyFrom), new DateTimeOffset(DateTime.Now.AddMinutes(CacheInterval)));
        }
      }
      // The ids differ only when history is off and a product id was given, so the shared list is
      // narrowed to that product here.
      if (pId != productid)
      {
        result = result.Where(x => x.ProductId == productid).ToList();
      }
      return result;
    }

    private static string GetCacheKey(Guid? productid, Guid pricetype, bool includehist, DateTime? date)
    {
      // A null id becomes Guid.Empty, and the date keeps only its short date text in the current
      // culture, so two times on the same day share one entry.
      return string.Format("PSS_{0}_{1}_{2}_{3}", productid ?? Guid.Empty, pricetype, includehist, date.HasValue ? date.Value.ToShortDateString() : null);
    }

    #endregion

    #region Promoted Product Groups

    public IList<BrandDto> GetPromotedBrandsForUser(Guid personId, DateTime date)
    {
      // Promoted groups of every org unit the person belongs to are merged, each unit read through
      // the cached PromotedProductGroupList.
      var ouList = ManageOrgStructureService.GetOgrUnitForEmp(personId);

      var resul = new List<ProductGroupDto>();
      foreach (var orgUnit in ouList)
      {
        resul.AddRange(PromotedProductGroupList(orgUnit.Id, date));
      }

      // Brands are flattened from all group items; removing duplicates depends on how BrandDto
      // defines equality.
      return resul.SelectMany(x => x.Items).Select(x => x.Product.Brand).Distinct().ToList();

    }

    public IList<ProductGroupDto> GetPromotedProductGroups(Guid orgunit,Guid period,Guid? grouptype,string search)
    {
      // The DAO yields keys that are loaded one by one with Find; a null result gives an empty
      // list.
      var l = ProductGroupDao.FindPromotedProductGroups(orgunit,period,grouptype,search);

      List<ProductGroupDto> result = new List<ProductGroupDto>();
      if(l==null)
        return result;
      
      foreach(var x in l)
      {
        var p = ProductGroupDao.Find(x).CreateDto(false);
        result.Add(p);
      }
      return result;
    }

    public IList<ProductGroupDto> PromotedProductGroupList(Guid orgunit,DateTime date)
    {
      // The key holds the org unit and only the calendar date of date, so all times on one day
      // share an entry.
      var cacheGetKey = "ProductSearchService_PromotedProductGroupList_" + orgunit.ToString() + "_" + date.Date.ToShortDateString();
      var cgResult = CacheService.Get<IList<ProductGroupDto>>(cacheGetKey);
      if (cgResult != null)
      {
        return cgResult;
      }

      var l = PromotedProductGroupDao.ListByDate(orgunit,date);

      List<ProductGroupDto> result = new List<ProductGroupDto>();
      if(l!=null)
      {
        foreach(var x in l)
        {
          // Groups come from the ET table by id rather than the database, and ids with no entry
          // there are skipped.
          var p = Contract.ET.ProductGroups.ET[x.ProductGroup.Id];

          if (p!=null)
          {
            result.Add(p);
          }
        }
      }

      // An empty result is cached as well, so org units without promotions are not queried again
      // until the entry expires.
      CacheService.Add(result, cacheGetKey, new DateTimeOffset(DateTime.Now.AddMinutes(CacheInterval)));

      return result;
    }

    #endregion


    #region ProductGroup

    [Transaction(ReadOnly=true)]
    public ProductGroupDto GetProductGroupDetail(Guid id,bool loadbrand=false)
    {
      // reload
      var l = ProductGroupDao.Find(id);
      AssertUtils.ArgumentNotNull(l,"productgroup not found");
      
      // create result
      var result = l.CreateDto(false);
      
      // load items
      result.Items = new List<ProductGroupItemDto>();
      // Only active items are returned, each with a product DTO and, when loadbrand is set, the
      // product's brand.
      foreach (var i in l.ProductGroupItems.Where(i => i.Flag == ObjectState.Active))
      {
        var di = i.CreateDto();

        di.Product = i.Product.CreateDto(false);
        if (loadbrand)
        {
          di.Product.Brand = i.Product.Brand.CreateDto();
        }
        
        result.Items.Add(di);
      }
      
      return result;
    }

    [Transaction(ReadOnly=true)]
    public IList<BrandDto> GetBrandsForProductGroup(Guid productgroupid)
    {
      // Brands are reduced to id-only DTOs; whether duplicates collapse depends on BrandDto
      // equality.
      return GetProductGroupDetail(productgroupid,loadbrand:true).Items.Select(x => new BrandDto{Id = x.Product.Brand.Id}).Distinct().ToList(); ;
    }

    [Transaction(ReadOnly=true)]
    public IList<ProductGroupSpecializationDto> GetProductGroupSpecialization(Guid specializationid)
    {
      var result = new List<ProductGroupSpecializationDto>();

      // A null DAO result yields an empty list; each entry gets its group and specialization
      // filled in.
      var l = ProductGroupSpecializationDao.FindBySpecialization(specializationid);
      if (l != null)
      {
        foreach (var pgs in l)
        {
          var dto = pgs.CreateDto();
          dto.ProductGroup = pgs.ProductGroup.CreateDto(false);
          dto.Specialization = pgs.Specialization.CreateDto();
          result.Add(dto);
        }
      }

      return result;
    }

    #endregion

    #region ProductList

    /// <summary>
    /// Method for loading product list
    /// </summary>
    /// <returns>IList<ProductDto> list</returns>
    [Transaction(ReadOnly=true)]
    public IList<ProductDto> GetProductList(bool activeOnly=false)
    {
      var result = new List<ProductDto>();

      // All product-molecule links are read in one query and grouped into product id to molecule
      // DTOs taken from the ET table, which avoids a query per product.
      var productMolecules = ProductMoleculeDao.List(true).GroupBy(pm => pm.Product.Id).ToDictionary(g => g.Key, g => g.Select(m => Contract.ET.Molecules.ET[m.Molecule.Id]).ToList());

      var all = ProductDao.List(true);
      foreach (var x in all)
      {
        // With activeOnly, only products whose B2BActive is true are kept; a null value counts as
        // inactive.
        if (!activeOnly || (x.B2BActive != null && (bool) x.B2BActive))
        {
          var i = x.CreateDto(true, true);
          if (productMolecules.ContainsKey(i.Id))
          {
            i.Molecules = productMolecules[i.Id];
          }

          // The brand's molecule is swapped for the full ET entry, so the brand must be present on
          // every product DTO.
          if (i.Brand.Molecule != null)
          {
            i.Brand.Molecule = Contract.ET.Molecules.ET[i.Brand.Molecule.Id];
          }

          result.Add(i);
        }
      }

      return result;
    }

    #endregion

    #region MoleculeList

    /// <summary>
    /// Method for loading molecule list
    /// </summary>
    /// <returns>IList<MoleculeDto>list</returns>
    [Transaction(ReadOnly=true)]
    public IList<MoleculeDto> GetMoleculeList()
    {
      var result = new List<MoleculeDto>();

      var all = MoleculeDao.List(true);
      foreach (var x in all)
      {
        var i = x.CreateDto();
        result.Add(i);
      }

      return result;
    }
    #endregion

    #region ProductGroupList

    /// <summary>
    /// Method for loading product group list
    /// </summary>
    /// <returns>IList<ProductGroupDto> list</returns>
    [Transaction(ReadOnly=true)]
    public IList<ProductGroupDto> GetProductGroupList()
    {
      var result = new List<ProductGroupDto>();

      // A null argument lists items of every group; items are gathered into groups in order of the
      // group's first appearance.
      foreach (ProductGroupItem item in this.ProductGroupDao.ListProductGroupItems(null))
      {
        if (item.Flag == ObjectState.Active)
        {
          var i = item.CreateDto();
          if (item.Product != null && item.Product.Brand != null)
          {
            // The ET brand is looked up, but only its id is copied to the item's product.
            var brand = Contract.ET.Brands.ET[item.Product.Brand.Id];
            i.Product.Brand = new BrandDto { Id = brand.Id };
          }

          // Groups are found by a linear scan of the result built so far.
          var ogs = result.FirstOrDefault(x => x.Id == item.ProductGroup.Id);
          if (ogs == null)
          {
            ogs = item.ProductGroup.CreateDto(false);
            ogs.Items = new List<ProductGroupItemDto>();
            ogs.Items.Add(i);

            result.Add(ogs);
          }
          else
          {
            ogs.Items.Add(i);
          }
        }
      }

      return result;
    }


    #endregion

    #region ProductGroupTypeList

    /// <summary>
    /// Method for loading type product groups
    /// </summary>
    /// <returns>IList<ProductGroupDto> list</returns>
    [Transaction(ReadOnly = true)]
    public IList<ProductGroupDto> GetProductGroupsByTypeKey(string typeKey)
    {
      // get from cache if possible
      var cacheKey = "ProductSearchService_GetProductGroupsByTypeKey_" + typeKey;
      // Results are cached per type key, including empty ones.
      var cgResult = CacheService.Get<IList<ProductGroupDto>>(cacheKey);
      if (cgResult != null)
      {
        return cgResult;
      }

      var result = new List<ProductGroupDto>();
      var all = ProductGroupDao.GetGroupsByTypeKey(typeKey);
      foreach (var x in all)
      {
        var c = x.CreateDto(false);
        // Items are kept only when active and accepted by IsDateValidIn for their own ValidFrom
        // and ValidTo.
        c.Items = x.ProductGroupItems.Where(i => i.Flag == ObjectState.Active && i.IsDateValidIn(i.ValidFrom, i.ValidTo)).Select(y => y.CreateDto()).ToList();
        result.Add(c);
      }

      CacheService.Add(result, cacheKey, new DateTimeOffset(DateTime.Now.AddMinutes(CacheInterval)));

      return result;
    }

    #endregion

    #region Search

    public ProductGroupDto GetSeparatedGroup(Guid productId)
    {
      var groupId = ProductGroupDao.GetSeparatedGroupIdForProduct(productId);

      if (groupId != null)
      {
        // Only the id is filled; null means the product has no separated group.
        return new ProductGroupDto() { Id = (Guid)groupId };
      }

      return null;
    }

    public IList<ProductDto> GetProductList(ProductSearchFilterDto pf)
    {
      // With a page size of zero, Search returns every matching brand.
      var paging = new PagingInfoDto(0, 0);
      var sorting = new SortingInfoDto("Name", SortDirection.Ascending);

      var brands = this.Search(pf, paging, sorting);

      var result = new List<ProductDto>();

      foreach (var brand in brands.CurrentData)
      {
        foreach (var product in brand.Products)
        {
          // Each product points back to the brand DTO that holds it.
          product.Brand = brand;
          result.Add(product);
        }
      }

      // Brand product lists are cleared only after both loops, since clearing inside would remove
      // the list being iterated; this leaves products with a brand that no longer holds them.
      result.ForEach(x => x.Brand.Products = null);

      return result;
    }

    #endregion

  }

}
