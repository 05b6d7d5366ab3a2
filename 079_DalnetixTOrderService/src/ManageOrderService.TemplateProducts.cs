/*
 * Reads order templates in two ways: a paged, brand-grouped product list for one template, and the
 * order-item detail for one product on a template. GetTemplateProducts collects the template's
 * qualifying items by brand. For templates that are neither Locked nor Unlocked it merges in the
 * active catalog, then flags promoted products, applies exclusions and text search, drops empty
 * brands, sorts and pages. GetTemplateProductDetail starts from the template item, or from the
 * bare product when promoted products are allowed, and adds defaults, unit price, cost price,
 * special offers and price history. Both methods match the module's FSM configuration by the
 * template's FSM type id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using NHibernate;
using Spring.Util;
using Spring.Objects;
using Spring.Transaction.Interceptor;

using Serilog;

using Dalnetix.Core;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.Core.Dao;

using Dalnetix.Audit.Contract;

using Dalnetix.Common.Domain;

using Dalnetix.Common.Service;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;

using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.Dto;
using Dalnetix.Security.Service.Contract.ET;

using Dalnetix.EnumerationTables;

using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.OrgStructure.Service.Contract.Dto;
using Dalnetix.OrgStructure.Service.Dto.Helper;

using Dalnetix.Validation.Service.Contract;
using Dalnetix.Validation.Service.Contract.Dto;

using Dalnetix.ActivityCR.Service.Contract;

using Dalnetix.ModuleSettings;

using Dalnetix.Product.Service.Contract;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Product.Service.Contract.ET;
using Dalnetix.Product.Service.Dto.Helper;

using Dalnetix.Cache.Service.Contract;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.TOrder.Dao.Contract.Domain;

using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.ET;
using Dalnetix.TOrder.Service.Contract.Exception;
using Dalnetix.TOrder.Service.Dto.Helper;
using Dalnetix.TOrder.Service.Settings;

using Dalnetix.Tools.Service.Contract;
using Dalnetix.Tools.Service.Contract.Dto;

using Dalnetix.Templates;

using Welvolor.Templates;
using Welvolor.Notification;
using Welvolor.FilterChain;
using Welvolor.StateMachine;

namespace Dalnetix.TOrder.Service
{
    public partial class ManageOrderService : IManageOrderService
    {
        #region Template

        [Transaction]
        public PagedDataDto<BrandDto> GetTemplateProducts(TransferOrderProductSearchFilterDto tfilter)
        {
            // Paging and sorting info must be present; both are dereferenced only at the end, in
            // the sort and page steps.
            AssertUtils.ArgumentNotNull(tfilter.PagingInfo, "paging");
            AssertUtils.ArgumentNotNull(tfilter.SortingInfo, "sorting");

            SecurityService.ThrowIfNotAuthenticated();

            // A null exclusion list becomes empty so the promoted-product and final filters can
            // call Contains without null checks.
            if (tfilter.ExcludedProducts == null)
                tfilter.ExcludedProducts = new List<Guid>();

            // The domain template supplies the items, while the DTO from GetTemplate supplies the
            // FSM type used to pick the FSM configuration.
            ToTemplate tmpl = ToTemplateDao.Find(tfilter.TemplateId);
            AssertUtils.ArgumentNotNull(tmpl, "Template not found.");
            TransferOrderTemplateDto template = GetTemplate(tfilter.TemplateId, false, true);
            // fsmsettings is null when no FSM config has the template's FSM type id; the
            // module-wide RemoveB2BInactiveProducts then stands unchanged.
            FSMConfigDto fsmsettings = GetModuleSetting().FSMtypes.FirstOrDefault(x => x.Id == template.FSMType.Id);

            bool removeB2BInactiveProducts = GetModuleSetting().RemoveB2BInactiveProducts;

            // An FSM config can only switch the B2B removal off, never on.
            if (fsmsettings != null && fsmsettings.KeepB2BInactiveProducts)
                removeB2BInactiveProducts = false;

            var result = new List<BrandDto>();
            // Maps brand id to the brand DTO being built, so all items of one brand land in a
            // single BrandDto.
            var dorgs = new Dictionary<Guid, BrandDto>();

            foreach (var itm in tmpl.Items)
            {
                // An item is kept when it is active and its Enabled and Visible flags are not
                // explicitly false; a null flag counts as true. LoadDisabled or LoadInvisible
                // lifts the matching check. While B2B removal is on, the product must also have
                // B2BActive true.
                if (itm.Flag == ObjectState.Active && (itm.Enabled != false || tfilter.LoadDisabled) && (itm.Visible != false || tfilter.LoadInvisible) && (itm.Product.B2BActive == true || !removeB2BInactiveProducts))
                {
                    BrandDto org = null;
                    // The first item of a brand creates the brand DTO with an empty product list;
                    // later items of the same brand reuse it.
                    if (!dorgs.ContainsKey(itm.Product.Brand.Id))
                    {
                        org = BrandExt.CreateDto(itm.Product.Brand);
                        org.Products = new List<ProductDto>();
                        dorgs[org.Id] = org;
                    }
                    else
                    {
                        org = dorgs[itm.Product.Brand.Id];
                    }

                    var p = BrandExt.CreateDto(itm.Product, false, false, false);

                    // The product shows as enabled only if neither flag is false; for example,
                    // Visible null with Enabled false gives false, even though the item passed the
                    // filter because LoadDisabled was set.
                    if (itm.Visible.GetValueOrDefault(true) && itm.Enabled.GetValueOrDefault(true))
                        p.Enabled = true;
                    else
                        p.Enabled = false;

                    p.Sorder = itm.Sorder;

                    // Without a production price type no price is looked up; when a lookup returns
                    // several prices, the first one is used.
                    if (Dalnetix.Product.Service.Contract.ET.ProductPriceTypes.ProductionPrice != null)
                    {
                        var pp = ProductSearchService.GetProductPrice(p.Id, Dalnetix.Product.Service.Contract.ET.ProductPriceTypes.ProductionPrice.Id, false, null);
                        if (pp != null && pp.Count > 0)
                        {
                            p.Price = pp[0].Price;
                        }
                    }

                    org.Products.Add(p);
                    
                }
            }
            var brands = new List<BrandDto>();
            // Templates other than Locked and Unlocked also offer the whole active catalog, so any
            // product can be picked; Locked and Unlocked templates offer only their own items.
            if (tmpl.TemplateType.Id != TransferOrderTypes.Locked.Id && tmpl.TemplateType.Id != TransferOrderTypes.Unlocked.Id)
            {
                var fltrp = new ProductSearchFilterDto();
                // The catalog search uses the same B2B removal flag, so catalog products follow
                // the rule applied to template items.
                fltrp.B2BOnly = removeB2BInactiveProducts;
                fltrp.IncludePrice = GetModuleSetting().ShowProductPrice;
                fltrp.ActiveOnly = true;

                var search = ProductSearchService.Search(fltrp, new PagingInfoDto(0, 0), null);
                foreach (var b in search.CurrentData)
                {
                    BrandDto org = null;
                    // A brand not seen among the template items is taken as the search returned
                    // it, with its products.
                    if (!dorgs.ContainsKey(b.Id))
                    {
                        org = b;
                        dorgs[org.Id] = org;

                    }
                    else
                    {
                        org = dorgs[b.Id];
                    }

                    foreach (var p in b.Products)
                    {
                        // A catalog product is added only when the brand's list holds no equal
                        // DTO, as decided by ProductDto's equality.
                        if (!org.Products.Contains(p))
                        {
                            org.Products.Add(p);
                        }
                    }
                }

                brands = dorgs.Values.ToList();
            }
            else
            {
                brands = dorgs.Values.ToList();
            }

            //add promoted products to the model
            var pitms = new List<ProductDto>();
            if (tfilter.LoadPromoted != null && tfilter.LoadPromoted.Value)
            {
                // Loading promoted products needs both org unit and period; the .Value calls below
                // rely on these asserts.
                AssertUtils.ArgumentNotNull(tfilter.PersonOrgUnit, "orgunit");
                AssertUtils.ArgumentNotNull(tfilter.PeriodId, "period");

                pitms = GetPromotedProducts(tfilter.PersonOrgUnit.Value, tfilter.PeriodId.Value, tfilter.Search).ToList();
                // Excluded products are dropped before they are merged into brands.
                pitms = pitms.Where(x => !tfilter.ExcludedProducts.Contains(x.Id)).ToList();

                if (pitms.Any())
                {
                    // On open templates a promoted product goes under its brand, and a BrandDto
                    // with only name and id is created when the brand is absent. A product already
                    // listed under an existing brand is only flagged as promoted.
                    if (tmpl.TemplateType.Id != TransferOrderTypes.Locked.Id && tmpl.TemplateType.Id != TransferOrderTypes.Unlocked.Id)
                    {
                        foreach (var p in pitms)
                        {
                            var b = brands.FirstOrDefault(x => x.Id == p.Brand.Id);
                            if (b == null)
                            {
                                b = new BrandDto();
                                b.Name = p.Brand.Name;
                                b.Id = p.Brand.Id;
                                b.Products = new List<ProductDto>();
                                b.Products.Add(p);
                                brands.Add(b);
                            }
                            else
                            {
                                var tdto = b.Products.FirstOrDefault(x => x.Id == p.Id);
                                if (tdto == null)
                                {
                                    p.Promoted = true;
                                    b.Products.Add(p);
                                }
                                else
                                {
                                    tdto.Promoted = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        // On Locked and Unlocked templates promotion only flags products already
                        // on the template; other promoted products are ignored.
                        foreach (var p in pitms)
                        {
                            var b = brands.FirstOrDefault(x => x.Id == p.Brand.Id);
                            if (b != null)
                            {
                                var tdto = b.Products.FirstOrDefault(x => x.Id == p.Id);
                                if (tdto != null)
                                {
                                    tdto.Promoted = true;
                                }
                            }
                        }
                    }
                }
            }            

            foreach (var b in brands)
            {
                // Drops excluded ids and, when search text is given, keeps a product if its own
                // name or its brand's name contains the text, ignoring case; search "ab" keeps
                // every product of brand "Abc".
                b.Products = b.Products.Where(x => !tfilter.ExcludedProducts.Contains(x.Id) && (string.IsNullOrEmpty(tfilter.Search) || x.Name.ToLower().Contains(tfilter.Search.ToLower()) || b.Name.ToLower().Contains(tfilter.Search.ToLower()))).ToList();
            }

            //exclude brands without products
            brands = brands.Where(x => x.Products.Count > 0).ToList();

            // The count is taken after filtering but before paging, so it is the total number of
            // brands across all pages.
            int count = brands.Count();

            // Sorting runs before paging, so each page is cut from the requested sort order.
            brands = brands
                .Sort(tfilter.SortingInfo.SortingColumn, tfilter.SortingInfo.SortDirection)
                .ToList();

            // A page size of zero or less returns every brand. Otherwise the page index is
            // zero-based: index 2 with size 10 skips 20 brands and takes up to 10.
            if (tfilter.PagingInfo.PageSize > 0)
            {
                brands = brands
                    .Skip(tfilter.PagingInfo.PageIndex * tfilter.PagingInfo.PageSize)
                    .Take(tfilter.PagingInfo.PageSize)
                    .ToList();
            }

            return new PagedDataDto<BrandDto>(brands, count);
        }

        [Transaction(ReadOnly = true)]
        public TransferOrderItemDto GetTemplateProductDetail(Guid productid, Guid templateid, SpecialOffersSearchFilterDto filter = null, DateTime? date = null, Guid? institutionId = null)
        {
            TransferOrderItemDto res = null;
            ToTemplate dtmpl = ToTemplateDao.Find(templateid);
            AssertUtils.ArgumentNotNull(dtmpl, "Template");
            // Only an active item for the product counts; an item in any other state is treated as
            // missing.
            ToItem itm = dtmpl.Items.FirstOrDefault(x => x.Product.Id == productid && x.Flag == ObjectState.Active);
            if (itm == null)
            {
                var settings = GetModuleSetting();
                FSMConfigDto fsmsettings = settings.FSMtypes.FirstOrDefault(x => x.Id == dtmpl.FsmType.Id);

                // A product absent from the template is accepted when the template is Dynamic, the
                // FSM UI settings allow promoted products, or the module setting does. Because &&
                // binds tighter than ||, the module setting applies even when no FSM config
                // matched.
                if (dtmpl.TemplateType.Id == TransferOrderTypes.Dynamic.Id || (fsmsettings != null && fsmsettings.UiSettings.AllowPromotedProducts || settings.AllowPromotedProducts))
                {

                    //allow promoted products
                    var p = ProductSearchService.GetProductDetail(productid, false, false, false);
                    res = new TransferOrderItemDto();
                    res.Product = p;
                    res.IsEnabled = p.Enabled;
                    // Max discount comes from the FSM config, else 100, and the sales-discount cap
                    // starts equal to it.
                    if (fsmsettings != null)
                    {
                        res.MaxDiscount = fsmsettings.MaxItemDiscount;
                    }
                    else
                    {
                        res.MaxDiscount = 100;
                    }

                    res.MaxDiscountBySalesDiscount = res.MaxDiscount;
                }
                else
                {
                    // The product is loaded here only so its name can go into the
                    // TemplateException along with the template name.
                    var p = ProductSearchService.GetProductDetail(productid, false, false, false);

                    throw new Contract.Exception.TemplateException("Missing Product on Template", dtmpl.Name, p.Name); ;
                }
                
            }
            else
            {
                res = TransferOrderExt.CreateDto(itm);
                // A product DTO from the Products.ET lookup is preferred; otherwise one is built
                // from the domain product.
                var p = Products.ET[itm.Product.Id];
                if (p != null)
                {
                    res.Product = p;
                }
                else
                {
                    res.Product = BrandExt.CreateDto(itm.Product, false, false, false);
                    //full default dto has no brand, as this is a template item
                    res.Product.Brand = BrandExt.CreateDto(itm.Product.Brand);
                }

                res.HasRatios = false;

                // Ratios are exposed only when the item has a non-empty SettingsConfiguration and
                // its Settings carry at least one ratio.
                if (!String.IsNullOrEmpty(itm.SettingsConfiguration) && itm.Settings != null && itm.Settings.Ratios != null && itm.Settings.Ratios.Count > 0)
                {
                    res.AvailableRatios = itm.Settings.Ratios.Select(x => TransferOrderExt.CreateDto(x)).ToList();
                    res.HasRatios = true;
                }

            }


            // Grouping and the default amount and discount below apply only to template items; a
            // promoted product carries none of them.
            if(itm != null)
            {
                if (GetModuleSetting().ShowProductsInGroups)
                {
                    TransferOrderExt.PopulateToItemGroup(itm, res);
                }
            }
            if (itm != null)
            {
                // Locked templates preset the amount and default discount, and a missing default
                // discount gives 0.
                if (dtmpl.TemplateType.Id == TransferOrderTypes.Locked.Id)
                {
                    res.Amount = itm.DefaultValue;
                    res.Discount = itm.DefaultDiscount.GetValueOrDefault();
                }
            }

            // Any item with a default discount gets it, whatever the template type.
            if (itm != null && itm.DefaultDiscount.HasValue)
                res.Discount = itm.DefaultDiscount.Value;

            // An item's own price wins. Otherwise the price list provider is resolved by name,
            // asked for the institution's list for this template, and matched by product id. A
            // missing factory or provider is only logged and leaves UnitPrice as created.
            if (itm != null && itm.Price != null)
            {
                res.UnitPrice = itm.Price.Value;
            }
            else
            {
                ProductPriceDto product = null;
                var factory = Resolver.Resolve<Dalnetix.TOrder.Service.Contract.PriceList.IPriceListProviderFactory>("PriceListProviderFactory");
                if (factory != null)
                {
                    var provider = factory.GetProvider();
                    if (provider != null)
                    {
                        var tmpl = TransferOrderExt.CreateDto(dtmpl);
                        product = provider.GetPriceList(institutionId, tmpl).FirstOrDefault(x => x.ProductId == res.Product.Id);
                    }
                    else
                    {
                        Log.Error("No PriceListProvider found");
                    }
                }
                else
                {
                    Log.Error("PriceListProviderFactory is not configured");
                }

                // A price taken from the price list also sets the currency; an item's own price
                // does not.
                if (product != null)
                {
                    res.UnitPrice = product.Price;
                    res.Currency = product.Currency;
                }
            }
                

            ProductPriceDto costByProduct = null;
            // When the cost price type is defined, the first cost-price entry for the product is
            // used.
            if (Dalnetix.Product.Service.Contract.ET.ProductPriceTypes.CostPrice != null)
            {
                var cp = ProductSearchService.GetProductPrice(res.Product.Id, Dalnetix.Product.Service.Contract.ET.ProductPriceTypes.CostPrice.Id, false, null);
                if (cp != null && cp.Count > 0)
                {
                    costByProduct = cp[0];
                }
            }

            if (costByProduct != null)
            {
                res.CostPrice = costByProduct.Price;
            }

            // Special offers are loaded only when a filter is passed; HasSpecialOffer is true only
            // if at least one offer comes back.
            if (filter != null)
            {
                //Special Offers

                res.SpecialOffers = GetSpecialOffers(filter);
                res.HasSpecialOffer = res.SpecialOffers != null && res.SpecialOffers.Count > 0;
            }

            //Price History
            var setting = SettingsProvider.Settings.GetUsePriceHistory(dtmpl.FsmType.Id);
            // When price history is allowed for the template's FSM type, prices of the configured
            // type are taken newest ValidTo first and cut to setting.Depth; a depth of 3 keeps the
            // three latest.
            if (setting != null && setting.Allowed)
            {
                res.PriceHistory = ProductSearchService.GetProductPrice(productid, Dalnetix.Product.Service.Contract.ET.ProductPriceTypes.ET[setting.PriceType].Id, true, null).OrderByDescending(p => p.ValidTo).Take(setting.Depth).ToList();
            }
            
            return res;
        }
        #endregion
    }
}
