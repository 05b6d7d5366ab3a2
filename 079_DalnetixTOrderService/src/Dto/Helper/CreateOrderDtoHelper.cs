/*
 * Turns transfer-order templates, order instances and order state changes into DTOs for callers.
 * Product, price and special-offer data come from the `.ET` lookups, and module and FSM settings
 * come from `ManageOrderService`. `CreateTemplateDto` filters template items, then resolves each
 * item's product, unit price, cost price and offers, and adds the FSM config and price history
 * when asked. `CreateOrderDto` copies order fields and active values, can flag promoted products
 * for the owner's org unit, and hands offer loading to `LoadSpecialOffers`. The services are set
 * through properties and used without null checks, so they must be assigned before any of these
 * methods run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Domain;
using Dalnetix.EnumerationTables;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.Product.Service.Contract;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Product.Service.Contract.ET;
using Dalnetix.Security.Service.Contract;
using Dalnetix.TOrder.Dao.Contract.Domain;
using Dalnetix.TOrder.Export.Contract;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.ET;
using Serilog;
using Dalnetix.Core.Dto;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Product.Service.Dto.Helper;
using Dalnetix.Common.Dto.Helper;
namespace Dalnetix.TOrder.Service.Dto.Helper
{
    public class CreateOrderDtoHelper
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<CreateOrderDtoHelper>();

        public virtual IProductSearchService ProductSearchService { get; set; }
        public virtual IManageOrderService ManageOrderService { get; set; }
        public ISecurityService SecurityService { get; set; }
        public IManageContactDetailService ManageContactDetailService { get; set; }
        public IManageOrgStructureService ManageOrgStructureService { get; set; }

        /// <summary>
        /// The `load*` flags choose which parts are filled. A non-null `date` switches to the dated
        /// price list, limits prices and offers to that date, and sorts offers by name. `spfilter`
        /// decides whether offers come from the service or from the cache. The elapsed time is
        /// logged at the end.
        /// </summary>
        public TransferOrderTemplateDto CreateTemplateDto(ToTemplate to, bool loaditems = false, bool loadfsm = false, bool loadoffers = false, bool loadinvisible = false, bool loaddisabled = false, SpecialOffersSearchFilterDto spfilter=null, DateTime? date = null)
        {
            var sw = Stopwatch.StartNew();
            var dto = to.CreateDto();
            // This is null when the module settings have no entry for the template's FSM type. It
            // is used here for `KeepB2BInactiveProducts` and again later for the `loadfsm` result.
            var templatefsm = ManageOrderService.GetModuleSetting().FSMtypes.FirstOrDefault(x => x.Id == to.FsmType.Id);



            ProductPriceHistoryConfig priceHistoryConfig;
            if (loaditems)
            {
                dto.Items = new List<TransferOrderItemDto>();
                
                var showgroups = ManageOrderService.GetModuleSetting().ShowProductsInGroups;
                var removeB2BInactiveProducts = ManageOrderService.GetModuleSetting().RemoveB2BInactiveProducts;
                // A template FSM setting can override the module-wide rule, keeping disabled
                // products that would otherwise be dropped.
                if (templatefsm != null && templatefsm.KeepB2BInactiveProducts) removeB2BInactiveProducts = false;

                // The key's second part is whether a date was given, so dated requests read a
                // different list. That list is then trimmed to prices whose ValidFrom..ValidTo
                // range contains the date, with both ends inclusive.
                IEnumerable<ProductPriceDto> prices = ProductPrices.ET[new ProductPricesKey(ProductPriceTypes.ProductionPrice.Id, date.HasValue)];
                if (date.HasValue)
                {
                    prices = prices.IsDateValidInclusive(_ => date.Value, pp=>pp.ValidFrom, pp=>pp.ValidTo);
                }
                // When no CostPrice type exists, the key stays null and items keep whatever cost
                // price `CreateDto` gave them.
                var pColedKey = ProductPriceTypes.CostPrice == null ? null :new ProductPricesKey(ProductPriceTypes.CostPrice.Id, false);
                
                foreach (var item in to.Items)
                {
                    // Only active items are used. Disabled or invisible items are included only
                    // when the matching flag asks for them.
                    if (item.Flag != ObjectState.Active) continue;
                    if (item.Enabled == false && !loaddisabled) continue;
                    if (item.Visible == false && !loadinvisible) continue;
                    var vdto = item.CreateDto();
                    if (item.Product != null)
                    {
                        // The cached product is preferred. The fallback builds a product and its
                        // brand straight from the domain object.
                        var product = Products.ET[item.Product.Id];
                        if (product != null)
                        {
                            vdto.Product = product;
                        }
                        else
                        {
                           
                            vdto.Product = item.Product.CreateDto(false, false, false);
                            vdto.Product.Brand = item.Product.Brand.CreateDto();
                        }

                        // The enabled check runs after the product is resolved, so it sees the
                        // cached product's state when one exists.
                        if (!vdto.Product.Enabled && removeB2BInactiveProducts) continue;
                    }
                    if (showgroups) item.PopulateToItemGroup(vdto);


                    // Ratios are attached only when the settings string is non-empty and at least
                    // one ratio exists. Setting `HasRatios` on the template as well tells callers
                    // that some item has ratios.
                    if (!string.IsNullOrEmpty(item.SettingsConfiguration) && item.Settings != null && item.Settings.Ratios != null && item.Settings.Ratios.Count > 0)
                    {
                        vdto.AvailableRatios = item.Settings.Ratios.Select<Dalnetix.TOrder.Dao.Contract.Domain.Ratio, Dalnetix.TOrder.Service.Contract.Dto.Ratio>(x=>x.CreateDto())
                            .ToList();
                        vdto.HasRatios = true;
                        dto.HasRatios = true;
                    }
                    
                    // Locked templates always take the template defaults, with a missing discount
                    // becoming 0. The two checks below apply defaults for any type: a default
                    // discount when set, and an amount only when it is non-zero. For example, a
                    // Locked item with DefaultValue 0 gets Amount 0, while a non-locked item keeps
                    // the amount from `CreateDto`.
                    if (dto.Type.Id == TransferOrderTypes.Locked.Id)
                    {
                        vdto.Amount = item.DefaultValue;
                        vdto.Discount = item.DefaultDiscount ?? 0;
                    }
                    if (item.DefaultDiscount.HasValue)
                    {
                        vdto.Discount = item.DefaultDiscount.Value;
                    }
                    if (item.DefaultValue != 0)
                    {
                        vdto.Amount = item.DefaultValue;
                    }
                    // A price set on the template item wins. Otherwise the first price-list entry
                    // for the product is used, and if there is none, UnitPrice is left unchanged.
                    if (item.Price.HasValue)
                    {
                        vdto.UnitPrice = item.Price.Value;
                    }
                    else
                    {
                        var pp = prices.FirstOrDefault(pp => pp.ProductId == vdto.Product.Id);
                        if (pp != null)
                        {
                            vdto.UnitPrice = pp.Price;
                        }
                    }
                    
                    if (pColedKey != null)
                    {
                        // Cost prices always come from the undated list, whatever `date` is.
                        var cpp = ProductPrices.ET[pColedKey].FirstOrDefault(pp => pp.ProductId == vdto.Product.Id);
                        if (cpp != null)
                        {
                            vdto.CostPrice = cpp.Price;
                        }
                    }

                    if (loadoffers)
                    {
                        if (spfilter != null)
                        {
                            // The caller's filter is changed for each item, so after the loop its
                            // ProductId holds the last loaded item's id.
                            spfilter.ProductId = vdto.ProductId;
                            vdto.SpecialOffers = ManageOrderService.GetSpecialOffers(spfilter);
                            // With a date, offers that ended before it are removed and the rest
                            // sorted by name. Without a date, the service order is kept.
                            if (date.HasValue) vdto.SpecialOffers = vdto.SpecialOffers.Where(x => !x.ValidTo.HasValue || x.ValidTo.Value >= date.Value).OrderBy(x=>x.Name).ToList();
                            vdto.HasSpecialOffer = vdto.SpecialOffers!=null && vdto.SpecialOffers.Count>0;
                        }
                        else
                        {
                            // Cached offers are keyed by template id and date, using today in UTC
                            // when no date is given, and then narrowed to this item's product.
                            vdto.SpecialOffers = SpecialOffers.ET[new DateIdKey { Id =to.Id, Date = date.HasValue ? date.Value : DateTime.Today.ToUtcDate() }]
                                .Where(x => x.ProductId == vdto.ProductId).ToList();

                            if (date.HasValue) vdto.SpecialOffers = vdto.SpecialOffers.Where(x => !x.ValidTo.HasValue || x.ValidTo.Value >= date.Value).OrderBy(x => x.Name).ToList();
                            vdto.HasSpecialOffer = vdto.SpecialOffers != null && vdto.SpecialOffers.Count > 0;
                        }
                        
                    }
                    dto.Items.Add(vdto);
                    
                }
                // Items are sorted by SortOrder only after all of them have been added.
                dto.Items = dto.Items.OrderBy(x => x.SortOrder).ToList();
            }
            if(loadfsm)
            {
                // With no matching FSM setting, a placeholder config named "_Default_" is built
                // from the module's UI settings and custom calculation script.
                dto.FSMType = templatefsm;
                if(dto.FSMType == null)
                {
                    var moduleSetting = ManageOrderService.GetModuleSetting();
                    dto.FSMType = new Dalnetix.TOrder.Service.Contract.Dto.FSMConfigDto()
                    {
                        Id = to.FsmType.Id,
                        Name = "_Default_",
                        UiSettings = moduleSetting.GetUiSettings(),
                        JsCustomCalculation = moduleSetting.JsCustomCalculation,
                    };
                }
            }

            // Price history is applied whether or not `loaditems` was set. Each item gets at most
            // Depth entries from the dated list of the configured price type, newest ValidTo
            // first. For example, with Depth 3 and five prices, the three latest remain.
            priceHistoryConfig = ManageOrderService.GetModuleSetting().GetUsePriceHistory(to.FsmType.Id);
            if (priceHistoryConfig != null && priceHistoryConfig.Allowed)
            {
                var productionPrices = ProductPrices.ET[new ProductPricesKey(ProductPriceTypes.ET[priceHistoryConfig.PriceType].Id, true)];
                foreach (var ditem in dto.Items)
                {
                    ditem.PriceHistory = productionPrices.Where(p => p.ProductId == ditem.Product.Id).OrderByDescending(p => p.ValidTo).Take(priceHistoryConfig.Depth).ToList();
                }
            }
            sw.Stop();
            Log.Information("CreateTemplateDto finished in {ExecTime} ms", sw.ElapsedMilliseconds);
                    
            return dto;
        }

        /// <summary>
        /// Builds an order DTO. Items are filled only when `loaditems` is set. `loadpromoted` marks
        /// products promoted for the owner's org unit in the current period, and `loadoffers` fills
        /// offer data through `LoadSpecialOffers`.
        /// </summary>
        public TransferOrderDto CreateOrderDto(ToInstance to, bool loaditems = false, bool loadoffers = false, bool loadpromoted=false)
        {
            var dto = to.CreateDto();
            dto.Institution = to.Institution.CreateDto();
            dto.BillToInstitution = to.BillToInstitution?.CreateDto();
            dto.FSMType = to.ToTemplate?.FsmType?.CreateDto();
            // Detail profiles need both the FSM type and the institution, so they are skipped when
            // the order's template has no FSM type.
            if (dto.FSMType != null)
                dto.DetailProfiles = ManageOrderService.LoadOrderDetailProfiles(dto.FSMType.Id, dto.Institution.Id);

            
            #region Copy simple properties
            dto.Items = new List<TransferOrderItemDto>();          
            dto.PointsCalculated = to.PointsCalculated;
            dto.PointsConfirmed = to.PointsConfirmed;
            dto.PointsNotAvailable = to.PointsNotAvailable;
            dto.PointsExpired = to.PointsExpired;
            dto.PointsRedeemed = to.PointsRedeemed;
            dto.PointsNotAvailableDate = to.PointsNotAvailableDate;
            dto.PointsExpiredDate = to.PointsExpiredDate;
            dto.SequenceNumber = to.SequenceNumber;
            dto.SequenceLength = to.SequenceLength;
            dto.ExporterFile1 = to.ExporterFile1;
            dto.ExporterFile2 = to.ExporterFile2;
            dto.FtpFailureDate = to.FtpFailureDate;
            dto.Incident = to.Incident;
            dto.NegativePlatform = to.NegativePlatform;
            #endregion

            if(loaditems)
            {
                IList<ProductDto> promotedproducts = new List<ProductDto>();
                
                if(loadpromoted)
                {
                    // The owner's person is used when the order has an owner and that user is
                    // found. Otherwise the current user's person is used.
                    var personid = dto.Owner != Guid.Empty ? SecurityService.GetUser(dto.Owner)?.PersonId ?? SecurityService.CurrentUser.PersonId : SecurityService.CurrentUser.PersonId;

                    // Only the first org unit is used. When there is no org unit or no current
                    // period, the list stays empty and every product ends up not promoted.
                    var empOrgUnit = ManageOrgStructureService.GetOgrUnitForEmp(personid).FirstOrDefault();
                    if (empOrgUnit != null)
                    {
                        var period = ManageOrderService.GetCurrentPeriod();
                        if(period!=null)
                        {
                            promotedproducts = ManageOrderService.GetPromotedProducts(empOrgUnit.Id, period.Id, null);
                        }
                    }
                }

                dto.OwnerName = to.Owner.Name;
                dto.OwnerLastName = to.Owner.Person?.LastName;

                var settings = ManageOrderService.GetModuleSetting();

                // When the order has no template with an FSM type, no FSM setting matches.
                var templatefsm = settings.FSMtypes.FirstOrDefault(x => x.Id == dto.FSMType?.Id);
                // With no FSM setting, the discount cap defaults to 100.
                var defaultmax = templatefsm != null ? templatefsm.MaxItemDiscount : 100;
                foreach (var value in to.Values)
                {
                    if (value.Flag != ObjectState.Active) continue;
                    var vdto = value.CreateDto();
                    // Values tied to a template item copy that item's settings. Values added
                    // outside the template are shown and enabled, and on Dynamic templates they
                    // get the FSM discount cap.
                    if (value.ToItem != null)
                    {
                        value.ToItem.PopulateDto(vdto);
                        if (settings.ShowProductsInGroups)
                        {
                            value.ToItem.PopulateToItemGroup(vdto);
                        }
                    }
                    else
                    {
                        vdto.Visible = true;
                        vdto.IsEnabled = true;
                        if (to.ToTemplate?.TemplateType?.Id == TransferOrderTypes.Dynamic.Id)
                        {
                            vdto.MaxDiscount = defaultmax;
                            vdto.MaxDiscountBySalesDiscount = vdto.MaxDiscount;
                        }
                    }
                    // The product comes from the value first, then from its template item. A value
                    // with neither is rejected with an exception.
                    if (value.Product != null)
                    {
                        vdto.Product = value.Product.CreateDto(false, false, false);
                        vdto.Product.Brand = value.Product.Brand?.CreateDto();
                    }
                    else if (value.ToItem != null)
                    {
                        vdto.Product = value.ToItem.Product.CreateDto(false, false, false);
                        vdto.Product.Brand = value.ToItem.Product.Brand?.CreateDto();

                    }
                    else throw new ArgumentNullException("Product");

                    if (loadpromoted) vdto.Product.Promoted = promotedproducts.Any(x=>x.Id== vdto.Product.Id);
                    dto.Items.Add(vdto);
                }
                //Adjust order 
                dto.Items = dto.Items.OrderBy(x => x.Product.Name).ToList();
                //load offers

                if (loadoffers)
                {
                    // Offers are loaded after the name sort, so every item in the final list is
                    // updated.
                    LoadSpecialOffers(dto);
                }
            }
            
            return dto;
        }

        
        /// <summary>
        /// Builds one history entry for an order state change. A missing date becomes
        /// `DateTime.MinValue`. The user's org units are looked up as of the change date, and only
        /// when the user is found.
        /// </summary>
        public TransferOrderStateExDto CreateOrderStateExDto(ToInstanceState state)
        {
            var dto = new TransferOrderStateExDto();
            dto.Id = state.Id;
            dto.Date = state.Date.GetValueOrDefault();
            dto.State = state.State.CreateDto();
            dto.ChangeUser = state.Changeuser;
            dto.User = SecurityService.GetUser(dto.ChangeUser);
            if (dto.User != null)
            {
                dto.UserOrgUnits = ManageOrgStructureService.GetOgrUnitForEmp(dto.User.PersonId, dto.Date.Date).ToList();
            }
            return dto;
        }

        /// <summary>
        /// Uses one shared filter for every item, built from the order's date, template,
        /// distributor, institution and the institution's cached discount profiles. Only ProductId
        /// changes from item to item.
        /// </summary>
        public void LoadSpecialOffers(TransferOrderDto order)
        {
            var filter = new SpecialOffersSearchFilterDto();
            filter.Date = order.Date;
            filter.TemplateId = order.TemplateId;
            filter.DistributorId = order.DistributorId;
            filter.Profiles = InstitutionSalesDiscountProfiles.ET[order.InstitutionId];
            filter.InstitutionId = order.InstitutionId;

            foreach(var item in order.Items)
            {
                filter.ProductId = item.Product.Id;
                // Each item needs its own service call with the order's template, date and
                // institution.
                var titem = ManageOrderService.GetTemplateProductDetail(item.Product.Id, order.TemplateId, filter, order.Date, order.Institution.Id);
                // When no template detail is found, the item's currency, offers and cost price
                // stay unchanged.
                if(titem!=null)
                {
                    item.Currency = titem.Currency;
                    item.SpecialOffers = titem.SpecialOffers;
                    item.HasSpecialOffer = titem.HasSpecialOffer;
                    item.CostPrice = titem.CostPrice;
                }
            }
        }
    }
}
