/*
 * Declares the operations of the product search service, returning the DTOs of this contract:
 * search, product, brand and group details, promoted brands and groups, prices, molecules and
 * legal entities.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Core.Dto;

namespace Dalnetix.Product.Service.Contract
{
    public interface IProductSearchService
    {
        /// <summary>
        /// Takes a product filter with paging and sorting but returns a page of BrandDto, not
        /// ProductDto.
        /// </summary>
        PagedDataDto<BrandDto> Search(ProductSearchFilterDto search, PagingInfoDto pi, SortingInfoDto si);
        /// <summary>
        /// Each load flag defaults to false, so a call with just an id asks for none of the extra
        /// parts; Inns and Strengths on the result read null whenever Molecules comes back null.
        /// </summary>
        ProductDto GetProductDetail(Guid id, bool loadMolecules = false, bool loadTypes = false, bool loadDetail = false);
        BrandDto GetBrandDetail(Guid id);
        IList<BrandDto> GetPromotedBrandsForUser(Guid personId, DateTime date);
        IList<ProductGroupDto> GetPromotedProductGroups(Guid orgunit, Guid period, Guid? grouptype, string search);
        IList<ProductGroupDto> PromotedProductGroupList(Guid orgUnit, DateTime date);
        IList<ProductPriceDto> GetProductPrice(Guid? productid, Guid pricetype, bool includehist, DateTime? historyFrom);
        ProductGroupDto GetProductGroupDetail(Guid id, bool loadbrand = false);
        IList<BrandDto> GetBrandsForProductGroup(Guid productgroupid);
        IList<ProductGroupSpecializationDto> GetProductGroupSpecialization(Guid specializationid);
        /// <summary>
        /// Two overloads: this one takes a bare activeOnly flag defaulting to false, the other a
        /// full ProductSearchFilterDto whose ActiveOnly is nullable.
        /// </summary>
        IList<ProductDto> GetProductList(bool activeOnly = false);
        IList<MoleculeDto> GetMoleculeList();
        IList<ProductGroupDto> GetProductGroupList();
        IEnumerable<ProductLegalEntityDto> GetProductLegalEntities(Guid productId, Guid geoUnitId);
        ProductLegalEntityDto GetProductLegalEntity(Guid productLegalEntityId);
        /// <summary>
        /// The overload below adds a DramerexTypeDto price type; this one takes none.
        /// </summary>
        IEnumerable<ProductPriceDto> GetProductPrices(Guid idProduct, Guid? idGeoUnit, string currencyCode);
        IEnumerable<ProductPriceDto> GetProductCompetitorPrices(Guid idProduct, Guid idGeoUnit, string currencyCode);
        IEnumerable<ProductPriceDto> GetProductPrices(Guid idProduct, Guid? idGeoUnit, string currencyCode, Dalnetix.Common.Service.Contract.Dto.DramerexTypeDto productPriceType);
        IList<ProductGroupDto> GetProductGroupsByTypeKey(string typeKey);
        ProductGroupDto GetSeparatedGroup(Guid productId);
        IList<ProductDto> GetProductList(ProductSearchFilterDto pf);
    }
}
