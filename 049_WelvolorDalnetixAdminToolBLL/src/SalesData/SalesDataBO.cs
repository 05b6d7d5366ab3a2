/*
 * Loads the sales data module's lists and single records (brands, products, prices, sales plans,
 * product groups and assignments, promo groups, discounts, distributors, stock, molecules and
 * related lists) and saves sales uploads, through a lazily created singleton. Most methods follow
 * the same path: they load value objects from the core business or data layer, map each one
 * through SalesDataFactory into the admin-tool VO, optionally pass the result through the RPE step
 * of RequestObjectContainer, and then filter, sort or enrich it. Some methods build on others:
 * ListPrices uses ListProducts and ListBrands, ListProductMoleucles uses GetProducts and
 * GetMolecules, and ProductHasOwnProductGroup uses GetProductsForProductGroup. Every public method
 * except ProductHasOwnProductGroup catches any exception and rethrows it as a BusinessException
 * that keeps the original message and inner exception.
 */
using Welvolor.Dalnetix.AdminTool.BLHelper.Interface;
using Welvolor.Dalnetix.AdminTool.BLL.Factories;
using Welvolor.Dalnetix.AdminTool.BLL.Periods;
using Welvolor.Dalnetix.AdminTool.RPE;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.VO.CCManager;
using Welvolor.Dalnetix.AdminTool.VO.Periods;
using Welvolor.Dalnetix.AdminTool.VO.SalesData;
using Dalnetix.Consulting.Business;
using Seltevan.dalnetix.Communication.Synchronization;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.Finance;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values.Finance.Contract;
using TelsaVio.Data.Sql;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Welvolor.Dalnetix.AdminTool.BLL.SalesData
{
    /// <summary>
    /// Contains general operations for the sales data module.
    /// </summary>
    public class SalesDataBO : BaseBO, ISalesDataBO
    {
        #region Singeton Design Pattern

        /// <summary>
        /// Holds the single shared instance. It stays null until Instance is first read.
        /// </summary>
        private static SalesDataBO instance = null;

        /// <summary>
        /// Callers reach the object through this property because the constructor is protected. The
        /// first read creates the instance and later reads return that same object.
        /// </summary>
        public static SalesDataBO Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new SalesDataBO();
                }
                return instance;
            }
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        protected SalesDataBO()
        {
        }

        #endregion

        #region ISalesDataBO Members

        /// <summary>
        /// Returns all product brands mapped to admin-tool VOs. When pAddEmptyItem is true, an
        /// "All" entry with Guid.Empty is placed first, and when pApplyRPEData is true the list
        /// goes through the RPE step.
        /// </summary>
        public List<ProductBrandVO> ListBrands(bool pAddEmptyItem, bool pApplyRPEData)
        {
            try
            {
                List<ProductBrandVO> vResultList = new List<ProductBrandVO>();
                // Loads every brand through the generic BaseBO List over the brand data object. No
                // filter is applied here.
                IEnumerable<TelsaVio.Core.Values.ProductBrandVO> vList = welvolor.dalnetix.Core.Objects.BaseBO<TelsaVio.Core.Values.ProductBrandVO, TelsaVio.Data.Sql.ProductBrandDO>.List();
                vResultList = vList.Select(i => SalesDataFactory.CreateProductBrandVO(i)).ToList();

                // The "All" entry is inserted before the RPE step, so that step receives it as
                // part of the list. ListProducts does these two steps in the opposite order.
                if (pAddEmptyItem)
                {
                    ProductBrandVO vEmptyItem = new ProductBrandVO();
                    vEmptyItem.Id = Guid.Empty;
                    vEmptyItem.Name = "All";
                    vResultList.Insert(0, vEmptyItem);
                }

                if (pApplyRPEData)
                {
                    vResultList = RequestObjectContainer.ApplyChangesToList<ProductBrandVO>(vResultList, null, null);
                }

                return vResultList;
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        /// <summary>
        /// Lists products, optionally filtered by type and brand. It can place an "All" entry first
        /// and can fill in brand and type display names. Passing Guid.Empty for pProductTypeId or
        /// pBrandId means no filter on that field.
        /// </summary>
        public List<ProductVO> ListProducts(Guid pProductTypeId, Guid pBrandId, bool pAddEmptyItem, bool pApplyRPEData,
            bool withBrandNames = false, bool withTypes = false)
        {
            try
            {
                List<ProductVO> vResultList = new List<ProductVO>();
                // Each Guid.Empty filter becomes a null argument. For example, a brand id with an
                // empty type id lists every product of that brand, whatever its type.
                IEnumerable<TelsaVio.Core.Values.ProductVO> vAllProducts = TelsaVio.Core.Objects.ProductBO.list((pBrandId == Guid.Empty ? null : new TelsaVio.Core.Values.ProductBrandVO(pBrandId)), (pProductTypeId == Guid.Empty ? null : new TelsaVio.Core.Values.ProductTypeVO(pProductTypeId)));

                foreach (TelsaVio.Core.Values.ProductVO user in vAllProducts)
                {
                    vResultList.Add(SalesDataFactory.CreateProductVO(user));
                }

                // Here the RPE step runs through the two-argument ApplyChangesToList, which is not
                // defined in this class, and not through RequestObjectContainer. It also runs
                // before the "All" entry is added, so that entry never passes through it.
                if (pApplyRPEData)
                {
                    vResultList = ApplyChangesToList(vResultList, null);
                }

                if (pAddEmptyItem)
                {
                    ProductVO vEmptyItem = new ProductVO(Guid.Empty);
                    vEmptyItem.Name = "All";
                    vResultList.Insert(0, vEmptyItem);
                }


                // The brand lookup is built once as a dictionary from brand id to display name.
                // Products with a null or empty BrandId are skipped, and so are products whose
                // brand id is not in the lookup. Those keep their current BrandName.
                if (withBrandNames)
                {
                    // ToDictionary throws if the brand list holds two brands with the same Id. The
                    // catch below turns that into a BusinessException.
                    var brands = ProductBrandSL.Instance.List.ToDictionary(x => x.Id, x => x.DisplayName);
                    foreach (var product in vResultList
                        .Where(n => n.BrandId != null && n.BrandId != Guid.Empty))
                    {
                        if (brands.TryGetValue(product.BrandId.Value, out var brandName))
                        {
                            product.BrandName = brandName;
                        }
                    }
                }

                // Type names come from the Products type group. Products with no type, an empty
                // type id or an unknown type id keep their ProductTypeName unchanged.
                if (withTypes)
                {
                    var prodTypes = TelsaVio.Core.Objects.TypeBO.List(TelsaVio.Core.Values.TypeVO.TypeGroup.Products, true).ToDictionary(x => x.Id, x => x.DisplayName);
                    foreach (var product in vResultList
                        .Where(n => n.ProductTypeId != null && n.ProductTypeId != Guid.Empty))
                    {
                        if (prodTypes.TryGetValue(product.ProductTypeId.Value, out var brandName))
                        {
                            product.ProductTypeName = brandName;
                        }
                    }
                }

                return vResultList;
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        /// <summary>
        /// Returns every price of one product, newest DateValidFrom first. When pApplyRPEData is
        /// true, the RPE step runs with a predicate that limits it to this product's prices.
        /// </summary>
        public List<ProductPriceVO> ListPricesForProduct(Guid pProductId, bool pApplyRPEData)
        {
            try
            {
                List<ProductPriceVO> vResultList = new List<ProductPriceVO>();
                List<welvolor.dalnetix.Core.Values.ProductPriceVO> vAllPrices = welvolor.dalnetix.Core.Objects.ProductPriceBO.list(new TelsaVio.Core.Values.ProductVO(pProductId), null, true);

                foreach (welvolor.dalnetix.Core.Values.ProductPriceVO price in vAllPrices)
                {
                    vResultList.Add(SalesDataFactory.CreateProductPriceVO(price));
                }

                if (pApplyRPEData)
                {
                    vResultList = RequestObjectContainer.ApplyChangesToList<ProductPriceVO>(vResultList, p => (p.ProductId == pProductId), null);
                }

                // The delegate's parameters are named in reverse (p2, p1), so each result compares
                // the second item with the first, which gives descending order. A missing
                // DateValidFrom counts as DateTime.MinValue. For example, prices dated Mar 1, none
                // and Jan 1 sort as Mar 1, Jan 1, undated.
                vResultList.Sort(delegate (ProductPriceVO p2, ProductPriceVO p1)
                {
                    // When only the second item lacks a date, MinValue is compared with the first
                    // item's date. The result is negative, so the dated first item stays ahead of
                    // the undated one.
                    if (!p1.DateValidFrom.HasValue && p2.DateValidFrom.HasValue) { return DateTime.MinValue.CompareTo(p2.DateValidFrom); };
                    if (p1.DateValidFrom.HasValue && !p2.DateValidFrom.HasValue) { return p1.DateValidFrom.Value.CompareTo(DateTime.MinValue); }
                    // When both dates are missing, MinValue is compared with itself and gives 0,
                    // so the two items count as equal.
                    if (!p1.DateValidFrom.HasValue && !p2.DateValidFrom.HasValue) { return DateTime.MinValue.CompareTo(DateTime.MinValue); }
                    return p1.DateValidFrom.Value.CompareTo(p2.DateValidFrom);
                });

                return vResultList;
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        /// <summary>
        /// Lists sales plans between the two dates. If pGroupId is Guid.Empty, null is passed for
        /// the product group, which lists plans for all groups.
        /// </summary>
        public List<SalesPlanVO> ListSalesPlans(DateTime pDateFrom, DateTime pDateTo, Guid pGroupId, bool pApplyRPEData)
        {
            try
            {
                List<SalesPlanVO> vResultList = new List<SalesPlanVO>();
                List<TelsaVio.Core.Values.SalesPlanVO> vAllSalesPlans = SalesPlanBO.list(pDateFrom, pDateTo, (pGroupId == Guid.Empty ? null : new welvolor.dalnetix.Core.Values.ProductGroupVO(pGroupId)));

                foreach (TelsaVio.Core.Values.SalesPlanVO salesPlan in vAllSalesPlans)
                {
                    vResultList.Add(SalesDataFactory.CreateSalesPlanVO(salesPlan));
                }

                if (pApplyRPEData)
                {
                    vResultList = RequestObjectContainer.ApplyChangesToList(vResultList, null, null);
                }

                return vResultList;
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        /// <summary>
        /// Returns the users that ATCommonBO yields for the "REPRESENTATIVE" key. There is no RPE
        /// step here.
        /// </summary>
        public List<ATUserVO> ListReps()
        {
            try
            {
                return ATCommonBO.Instance.GetUsers("REPRESENTATIVE");
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        /// <summary>
        /// Returns only the Code of the primary currency that applies on the given date.
        /// </summary>
        public string  GetPrimaryCurrency(DateTime date)
        {
            try
            {
                return CurrencyBO.getPrimaryCurrencyForDate(date).Code;
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        /// <summary>
        /// Builds the price list for one product type and price type as of pDate. It merges stored
        /// prices with the prices left after the RPE step, and adds a price-less placeholder for
        /// each product of that type that would otherwise have no price. An empty or null currency
        /// means any currency.
        /// </summary>
        public List<ProductPriceVO> ListPrices(DateTime pDate, Guid pTypeId, Guid pPriceTypeId, bool pApplyRPEData,
            string currency = null)
        {
            try
            {
                List<ProductPriceVO> vResultList = new List<ProductPriceVO>();
                // The currency goes to the data call and is also checked again on each row. When
                // currency is null or empty, every row is kept.
                foreach (var price in welvolor.dalnetix.Core.Objects.ProductPriceBO.ListWithProductAndBrand(pDate,
                             new TelsaVio.Core.Values.ProductTypeVO(pTypeId),
                             new welvolor.dalnetix.Core.Values.ProductPriceTypeVO(pPriceTypeId), currency).Where(price =>
                             string.IsNullOrEmpty(currency) || price.Currency == currency))
                {
                    // Each loaded price gets a new price-type object that carries only the
                    // requested id, so the factory copies pPriceTypeId into the admin-tool VO.
                    price.Type = new welvolor.dalnetix.Core.Values.ProductPriceTypeVO { Id = pPriceTypeId };

                    vResultList.Add(SalesDataFactory.CreateProductPriceVO(price));
                }

                // All products of every type and brand are loaded once, with the same RPE flag.
                // They serve two purposes: checking each RPE price's product type, and finding the
                // products that still have no price.
                List<ProductVO> vAllProducts = ListProducts(Guid.Empty, Guid.Empty, false, pApplyRPEData);

                // This list starts empty, so it can only hold entries that come from the RPE step.
                // When pApplyRPEData is false, it stays empty and the removals below change
                // nothing.
                List<ProductPriceVO> rpePricesList = new List<ProductPriceVO>();
                if (pApplyRPEData)
                {
                    rpePricesList = RequestObjectContainer.ApplyChangesToList<ProductPriceVO>(rpePricesList, null, null);
                }
                //Remove price if date is after this date or produkttype is not the same OR pricetype is not the same
                rpePricesList.RemoveAll(rpePrice => rpePrice.DateValidFrom > pDate ||
                                                    vAllProducts.Find(prod => prod.Id == rpePrice.ProductId)?.ProductTypeId != pTypeId ||
                                                    rpePrice.PriceTypeId != pPriceTypeId);
                //Remove prices if this is not the latest price for the product
                rpePricesList.RemoveAll(rpePrice => rpePricesList.Exists(rpePrice2 =>
                    rpePrice.Id != rpePrice2.Id
                    && rpePrice.ProductId == rpePrice2.ProductId
                    && rpePrice.DateValidFrom != null
                    && rpePrice2.DateValidFrom != null
                    && (rpePrice.DateValidFrom < rpePrice2.DateValidFrom
                        || (rpePrice.DateValidFrom == rpePrice2.DateValidFrom
                            && string.CompareOrdinal(rpePrice.Id.ToString(), rpePrice2.Id.ToString()) < 0))));
                
                // The currency filter is applied to the RPE prices last, after the latest price
                // per product has been chosen.
                rpePricesList.RemoveAll(rpePrice => !string.IsNullOrEmpty(currency) && rpePrice.Currency != currency);
                
                //Remove prices in list with prices from rpeliststat
                //This is a list containing only one price for each product that has one
                vResultList.RemoveAll(price => rpePricesList.Exists(rpePrice => rpePrice.ProductId == price.ProductId));
                // The RPE price replaces every stored price of the same product. Stored prices for
                // products without an RPE price stay in the list.
                vResultList.AddRange(rpePricesList);
                //Add "virtual" prices for all products that are in the list, but does not have a price
                var productsWithoutPrices = vAllProducts.FindAll(prod => prod.ProductTypeId == pTypeId &&
                                                                         !vResultList.Exists(price =>
                                                                             price.ProductId == prod.Id));

                // Brands are needed only to name the placeholder prices. They go through the same
                // RPE flag as the products.
                List<ProductBrandVO> brands = ListBrands(false, pApplyRPEData);
                foreach (ProductVO prod in productsWithoutPrices)
                {
                    // A placeholder has no date or amount set here. It carries the requested price
                    // type and currency (which may be null) and the product's identifying numbers,
                    // so every product of the type appears in the result.
                    ProductPriceVO price = new ProductPriceVO();
                    price.ProductName = prod.Name;
                    price.B2BActive = prod.B2BActive;
                    price.ProductId = prod.Id;
                    price.PriceTypeId = pPriceTypeId;
                    price.Currency = currency;
                    price.Idno1 = prod.IdNo1;
                    price.Idno2 = prod.IdNo2;
                    price.Idno3 = prod.IdNo3;
                    if (prod.BrandId != null)
                    {
                        // The brand name is set only when the product has a BrandId and that id is
                        // found among the listed brands.
                        ProductBrandVO brand = brands.Find(b => b.Id == prod.BrandId);
                        if (brand != null)
                        {
                            price.ProductBrandName = brand.Name;
                        }
                    }
                    vResultList.Add(price);
                }

                return vResultList;
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        /// <summary>
        /// Builds product–molecule links with their mass and volume data. Each link gets full
        /// product and molecule VOs from GetProducts and GetMolecules, both loaded without the RPE
        /// step. The flag is applied only once, at the end, to the links.
        /// </summary>
        public List<ProductMoleculeVO> ListProductMoleucles(bool pApplyRPEData)
        {
            try
            {
                List<ProductMoleculeVO> results = new List<ProductMoleculeVO>();

                // Products and molecules are loaded once for the whole loop. Each link then looks
                // up its product and molecule by id in these lists.
                var products = GetProducts(false, false, false);

                var molecules = GetMolecules(false);

                IEnumerable<welvolor.dalnetix.Core.Values.ProductMoleculeVO> vAllProductMolecules = welvolor.dalnetix.Data.Sql.BaseDOgeneric<welvolor.dalnetix.Data.Sql.ProductMoleculeDO, welvolor.dalnetix.Core.Values.ProductMoleculeVO>.Instance.List();

                foreach (var item in vAllProductMolecules)
                {
                    ProductMoleculeVO pm = new ProductMoleculeVO(item.Id)
                    {
                        Mass = item.Mass,
                        MassUnit = item.MassUnit,
                        Volume = item.Volume,
                        VolumeUnit = item.VolumeUnit,
                        Idno1 = item.Idno1,
                        AddDate = item.CreatedDate,
                        AddUser = item.CreatedUser,
                        ChangeDate = item.ChangedDate,
                        ChangeUser = item.ChangedUser,
                        Product = products.FirstOrDefault(x => x.Id == item.Product.Id),
                        Molecule = molecules.FirstOrDefault(x => x.Id == item.Molecule.Id),
                    };

                    results.Add(pm);
                }

                // The RPE flag is handed to the ApplyChanges extension on the list. The result is
                // copied into a new list.
                return results.ApplyChanges(pApplyRPEData).ToList();
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        /// <summary>
        /// Lists every product group, sorted by name. Each group that points to a known cost center
        /// gets that center's number, group name and group number.
        /// </summary>
        public List<ProductGroupVO> ListProductGroups(bool pApplyRPEData)
        {
            try
            {
                // Cost centers are loaded for the current time and keyed by Id. ToDictionary
                // throws on a duplicate Id, and the catch below turns that into a
                // BusinessException.
                var ccGroups =
                    CostCenterBO.Instance.CostCenterList(true, DateTime.Now).ToDictionary(cc => cc.Id);

                List<ProductGroupVO> vResultList = new List<ProductGroupVO>();
                IEnumerable<welvolor.dalnetix.Core.Values.ProductGroupVO> vAllGroups = welvolor.dalnetix.Core.Objects.ProductGroupBO.List();

                foreach (welvolor.dalnetix.Core.Values.ProductGroupVO group in vAllGroups)
                {
                    vResultList.Add(SalesDataFactory.CreateProductGroupVO(group));
                }

                if (pApplyRPEData)
                {
                    vResultList = RequestObjectContainer.ApplyChangesToList(vResultList, null, null);
                }

                // Sorting happens after the RPE step, so groups added or renamed by that step end
                // up in name order too. The comparison is string.CompareTo on Name.
                vResultList.Sort(delegate (ProductGroupVO a, ProductGroupVO b) { return a.Name.CompareTo(b.Name); });

                foreach (var productGroup in vResultList)
                {
                    // A group with no CostCenterId, or with an id missing from the loaded cost
                    // centers, keeps its cost center fields unchanged.
                    if (productGroup.CostCenterId != null)
                    {
                        if (ccGroups.ContainsKey(productGroup.CostCenterId.Value))
                        {
                            CostCenterVO costCenter = ccGroups[productGroup.CostCenterId.Value];
                            productGroup.CcNumber = costCenter.Number;
                            productGroup.CcGroupName = costCenter.CcGroupName;
                            productGroup.CcGroupNumber = costCenter.CcGroupNumber;
                        }
                    }
                }

                return vResultList;
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        /// <summary>
        /// Loads one product group by id and always runs it through the RPE step for single items.
        /// This method has no flag to turn that off.
        /// </summary>
        public ProductGroupVO GetProductGroup(Guid pProductGroupId)
        {
            try
            {
                welvolor.dalnetix.Core.Objects.ProductGroupBO vBo = new welvolor.dalnetix.Core.Objects.ProductGroupBO();
                vBo.find(pProductGroupId);

                return RequestObjectContainer.ApplyChangesToItem(SalesDataFactory.CreateProductGroupVO(vBo.Values));
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }


        /// <summary>
        /// Lists product assignments whose validity overlaps [from, to] and, if groupIds is given,
        /// whose group is in that list. A null from or to leaves that end open.
        /// </summary>
        public List<ProductAssignmentVO> ListProductAssignments(List<Guid> groupIds, DateTime? from, DateTime? to,
            bool applyRpe)
        {
            try
            {
                DateTime start = from.HasValue ? from.Value : DateTime.MinValue;
                DateTime end = to.HasValue ? to.Value : DateTime.MaxValue;
                // Every assignment is loaded, and filtering happens in memory after the RPE step,
                // so items changed by that step are filtered too.
                var vResultList =
                    welvolor.dalnetix.Core.Objects.ProductAssignmentBO.list()
                        .Select(SalesDataFactory.CreateProductAssignmentVO).ToList();

                if (applyRpe)
                {
                    vResultList = RequestObjectContainer.ApplyChangesToList(vResultList, null, null);
                }

                // The overlap check includes both ends, and a null ValidFrom or ValidTo counts as
                // unbounded. For example, an assignment valid Mar 1 to May 31 is kept for a query
                // from May 31 to Jun 30. A null groupIds keeps all groups, while an empty list
                // keeps none, because it needs Count > 0.
                vResultList = vResultList.Where(pa =>
                        ((pa.ValidFrom == null || pa.ValidFrom <= end) && ((pa.ValidTo == null) || (pa.ValidTo >= start))))
                    .Where(pa =>
                        (groupIds == null) || (pa.GroupId != null && groupIds != null && groupIds.Count > 0 &&
                                               groupIds.Contains(pa.GroupId.Value))
                    ).ToList();
                return vResultList;
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        /// <summary>
        /// Lists promo groups whose period passes PeriodVO.IsValid(from, to), optionally limited to
        /// the given org units.
        /// </summary>
        public List<PromoGroupVO> ListPromoGroups(bool pApplyRPEData, List<Guid> pOrgUnitIds, DateTime from, DateTime to)
        {
            try
            {
                List<PromoGroupVO> pgList =
                    welvolor.dalnetix.Core.Objects.PromoGroupBO.List()
                        .Select(SalesDataFactory.CreatePromoGroupVO).ToList();

                if (pApplyRPEData)
                {
                    // When the flag is set, both list-level RPE calls run in sequence on the promo
                    // groups, and the same is done for the periods below.
                    pgList = RequestObjectContainer.ApplyChangesToList<PromoGroupVO>(pgList, null, null);
                    pgList = RequestObjectContainer.ApplyChangesFromRequestItems<PromoGroupVO>(pgList, null, null);
                }

                List<PeriodVO> pList = PeriodBO.Instance.ListPeriods(false, pApplyRPEData).ToList();

                if (pApplyRPEData)
                {
                    pList = RequestObjectContainer.ApplyChangesToList<PeriodVO>(pList, null, null);
                    pList = RequestObjectContainer.ApplyChangesFromRequestItems<PeriodVO>(pList, null, null);
                }

                
                // Only periods that pass IsValid for the requested range are kept. The join below
                // then drops every promo group whose PeriodId is not among them.
                pList = pList.Where(p => p.IsValid(from, to)).ToList();
                
                // A null or empty pOrgUnitIds means no org-unit filter. Otherwise groups without
                // an org unit are left out.
                pgList = pgList.Where(pg => (pOrgUnitIds == null) || (pOrgUnitIds.Count == 0) || (pg.OrgUnitId.HasValue && pOrgUnitIds.Contains(pg.OrgUnitId.Value))).ToList();
                
                // This inner join projects only the promo group. A group appears once for each
                // period in pList with a matching Id.
                var promoGroupVos = pgList.Join(pList, pg => pg.PeriodId, p => p.Id, (pg, p) => pg).ToList();
                
                return promoGroupVos;
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        /// <summary>
        /// Lists discounts for the date range straight from the discount data object, with an
        /// optional RPE step.
        /// </summary>
        public List<SalesDiscountVO> ListDiscounts(DateTime pDateFrom, DateTime pDateTo, bool pApplyRPEData)
        {
            try
            {
                List<SalesDiscountVO> vResultList =
                    welvolor.dalnetix.Data.Sql.SalesDiscountDO.Instance.ListForDates(pDateFrom, pDateTo)
                        .Select(SalesDataFactory.CreateSalesDiscountVO).ToList();

                if (pApplyRPEData)
                {
                    vResultList = RequestObjectContainer.ApplyChangesToList(vResultList, null, null);
                }

                return vResultList;
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        /// <summary>
        /// Lists discounts for the range together with product data. The transfer-order relations
        /// for the same range are loaded once and passed to the factory with each discount.
        /// </summary>
        public List<SalesDiscountVO> ListDiscountsWithProduct(DateTime pDateFrom, DateTime pDateTo, bool pApplyRPEData)
        {
            try
            {
                List<SalesDiscountVO> vResultList = new List<SalesDiscountVO>();
                List<welvolor.dalnetix.Core.Values.SalesDiscountVO> vAllDiscounts = welvolor.dalnetix.Core.Objects.SalesDiscountBO.ListWithProductForDates(pDateFrom, pDateTo);
                var relations = welvolor.dalnetix.Core.Objects.TransferOrders.SalesDiscountTORelBO.ListRelation(pDateFrom, pDateTo);

                foreach (welvolor.dalnetix.Core.Values.SalesDiscountVO dis in vAllDiscounts)
                {
                    vResultList.Add(SalesDataFactory.CreateSalesDiscountVO(dis, relations));
                }

                if (pApplyRPEData)
                {
                    vResultList = RequestObjectContainer.ApplyChangesToList(vResultList, null, null);
                }

                return vResultList;
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        /// <summary>
        /// Lists distributors from ListAT. pHideDeactivated is passed through unchanged.
        /// </summary>
        public List<DistributorVO> ListDistributors(bool pApplyRPEData, bool pHideDeactivated)
        {
            try
            {
                List<DistributorVO> vResultList = new List<DistributorVO>();

                foreach (var distributor in welvolor.dalnetix.Core.Objects.DistributorBO.ListAT(pHideDeactivated))
                {
                    vResultList.Add(SalesDataFactory.CreateDistributorVO(distributor));
                }

                if (pApplyRPEData)
                {
                    vResultList = RequestObjectContainer.ApplyChangesToList(vResultList, null, null);
                }

                return vResultList;
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        /// <summary>
        /// Returns null without reading IdTemplates or pApplyRPEData.
        /// </summary>
        public List<Guid> ListDistributorsFromTOTemplates(Guid IdTemplates, bool pApplyRPEData)
        {
            try
            {
                return null;
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        /// <summary>
        /// Returns the distributor with this id, or null when Find reports it was not found. By
        /// default the result goes through the RPE step for single items.
        /// </summary>
        public DistributorVO GetDistributor(Guid distributorId, bool applyChanges = true)
        {
            try
            {
                welvolor.dalnetix.Core.Objects.DistributorBO bo = new welvolor.dalnetix.Core.Objects.DistributorBO(new welvolor.dalnetix.Core.Values.DistributorVO(distributorId));

                // A null result is returned before the factory and the RPE step run, so
                // applyChanges has no effect for an unknown id.
                if (!bo.Find()) { return null; }

                DistributorVO distributorVO = SalesDataFactory.CreateDistributorVO(bo.Values);
                
                if (applyChanges)
                {
                    distributorVO = RequestObjectContainer.ApplyChangesToItem(distributorVO);
                }


                return distributorVO;
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        /// <summary>
        /// Lists all stock entries. Like ListProducts, it uses the two-argument ApplyChangesToList
        /// that is not defined in this class.
        /// </summary>
        public List<ProductStockVO> ListStock(bool pApplyRPEData)
        {
            try
            {
                List<ProductStockVO> vResultList = new List<ProductStockVO>();

                List<welvolor.dalnetix.Core.Values.ProductStockVO> vList = welvolor.dalnetix.Core.Objects.ProductStockBO.List().ToList();
                foreach (welvolor.dalnetix.Core.Values.ProductStockVO stock in vList)
                {
                    vResultList.Add(SalesDataFactory.CreateStockVO(stock));
                }

                if (pApplyRPEData)
                {
                    vResultList = ApplyChangesToList(vResultList, null);
                }

                return vResultList;
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        /// <summary>
        /// Loads one stock entry by id. find() is called for its effect on bo.Values. Its return
        /// value is not used.
        /// </summary>
        public ProductStockVO GetStock(Guid pStockId, bool pApplyRPEData)
        {
            try
            {
                welvolor.dalnetix.Core.Objects.ProductStockBO bo = new welvolor.dalnetix.Core.Objects.ProductStockBO(new welvolor.dalnetix.Core.Values.ProductStockVO(pStockId));
                bo.find();

                ProductStockVO vResult = SalesDataFactory.CreateStockVO(bo.Values);

                if (pApplyRPEData)
                {
                    vResult = RequestObjectContainer.ApplyChangesToItem(vResult);
                }

                return vResult;
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        /// <summary>
        /// Lists the minimum stock entries, using the same two-argument RPE call as ListStock.
        /// </summary>
        public List<StockMinimumVO> ListStockMin(bool pApplyRPEData)
        {
            try
            {
                List<StockMinimumVO> vResultList = new List<StockMinimumVO>();

                IEnumerable<welvolor.dalnetix.Core.Values.ProductStockMinVO> vList = welvolor.dalnetix.Core.Objects.ProductStockMinBO.List();
                foreach (welvolor.dalnetix.Core.Values.ProductStockMinVO stockMin in vList)
                {
                    vResultList.Add(SalesDataFactory.CreateStockMinimumVO(stockMin));
                }

                if (pApplyRPEData)
                {
                    vResultList = ApplyChangesToList(vResultList, null);
                }

                return vResultList;
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        /// <summary>
        /// Loads one minimum stock entry by id. As in GetStock, the return value of find() is not
        /// used before bo.Values is mapped.
        /// </summary>
        public StockMinimumVO GetStockMin(Guid pStockMinId, bool pApplyRPEData)
        {
            try
            {
                welvolor.dalnetix.Core.Objects.ProductStockMinBO bo = new welvolor.dalnetix.Core.Objects.ProductStockMinBO(new welvolor.dalnetix.Core.Values.ProductStockMinVO(pStockMinId));
                bo.find();

                StockMinimumVO vResult = SalesDataFactory.CreateStockMinimumVO(bo.Values);

                if (pApplyRPEData)
                {
                    vResult = RequestObjectContainer.ApplyChangesToItem(vResult);
                }

                return vResult;
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        /// <summary>
        /// Method returns information about the most recent sales data based on the sales date. May be null if no sales data is available.
        /// </summary>		
        public DateTime? GetLastSaleDate()
        {
            try
            {
                // Passes through the core SalesDataBO result unchanged, including null.
                return TelsaVio.Core.Objects.SalesDataBO.GetLastSaleDate();
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        /// <summary>
        /// Method returns information about uploaded sales data exports.
        /// </summary>		
        public List<SDUploadVO> ListUploads()
        {
            try
            {
                // Uploads are mapped straight from the core upload business objects. No RPE step
                // is offered for this list.
                List<SDUploadVO> vResultList = new List<SDUploadVO>();

                List<SalesUploadBO> vList = SalesUploadBO.list();
                foreach (SalesUploadBO upload in vList)
                {
                    vResultList.Add(SalesDataFactory.CreateSDUploadVO(upload));
                }

                return vResultList;
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        /// <summary>
        /// Method saves the given sales data upload.
        /// </summary>
        /// <param name="pVO">Sales data upload to save.</param>
        public void SaveUpload(SDUploadVO pVO)
        {
            try
            {
                // This factory overload works in the reverse direction, turning the admin-tool VO
                // into a SalesUploadBO that is then saved.
                SalesUploadBO bo = SalesDataFactory.CreateSDUploadVO(pVO);
                bo.save();
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        /// <summary>
        /// Lists all molecules through the generic BaseBO. The RPE step runs unless applyChanges is
        /// false.
        /// </summary>
        public List<MoleculeVO> GetMolecules(bool applyChanges = true)
        {
            try
            {
                List<MoleculeVO> results = welvolor.dalnetix.Core.Objects.BaseBO<welvolor.dalnetix.Core.Values.MoleculeVO, welvolor.dalnetix.Data.Sql.MoleculeDO>.List().Select(molecule => SalesDataFactory.CreateMolecule(molecule)).ToList();

                if (applyChanges)
                {
                    results = RequestObjectContainer.ApplyChangesToList(results, null, null);
                }

                return results;
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        /// <summary>
        /// Lists all products with no type or brand filter and no "All" entry. Unlike ListProducts,
        /// the RPE step here goes through RequestObjectContainer and runs by default.
        /// </summary>
        public List<ProductVO> GetProducts(bool applyRpe = true, bool withBrandNames = false,
            bool withTypeNames = false)
        {
            try
            {
                List<ProductVO> results = welvolor.dalnetix.Core.Objects.BaseBO<TelsaVio.Core.Values.ProductVO, TelsaVio.Data.Sql.ProductDO>.List().Select(SalesDataFactory.CreateProductVO).ToList();

                if (applyRpe)
                {
                    results = RequestObjectContainer.ApplyChangesToList(results, null, null);
                }

                // Brand and type names are filled in the same way as in ListProducts. Products
                // with a missing, empty or unknown id keep their current name.
                if (withBrandNames)
                {
                    var brands = ProductBrandSL.Instance.List.ToDictionary(x => x.Id, x => x.DisplayName);
                    foreach (var product in results
                        .Where(n => n.BrandId != null && n.BrandId != Guid.Empty))
                    {
                        if (brands.TryGetValue(product.BrandId.Value, out var brandName))
                        {
                            product.BrandName = brandName;
                        }
                    }
                }

                if (withTypeNames)
                {
                    var prodTypes = TelsaVio.Core.Objects.TypeBO
                        .List(TelsaVio.Core.Values.TypeVO.TypeGroup.Products, true).ToDictionary(x => x.Id, x => x.DisplayName);
                    foreach (var product in results
                        .Where(n => n.ProductTypeId != null && n.ProductTypeId != Guid.Empty))
                    {
                        if (prodTypes.TryGetValue(product.ProductTypeId.Value, out var brandName))
                        {
                            product.ProductTypeName = brandName;
                        }
                    }
                }

                return results;
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        /// <summary>
        /// Returns the products assigned to the product group with this ID, without any RPE step.
        /// Every assignment and every product is loaded on each call.
        /// </summary>
        public List<ProductVO> GetProductsForProductGroup(Guid ID)
        {
            try
            {
                List<welvolor.dalnetix.Core.Values.ProductAssignmentVO> allProductAssignmentVOs =
                    welvolor.dalnetix.Core.Objects.ProductAssignmentBO.list();

                // If no assignment refers to the group, an empty list is returned at once and the
                // product list is never loaded.
                if (!allProductAssignmentVOs.Select(assignment => assignment.Group.Id).Contains(ID))
                {
                    return new List<ProductVO>();
                }

                // GroupBy comes before ToDictionary so that a product assigned to the group more
                // than once gives one key instead of a duplicate-key exception.
                var productsDictionary = allProductAssignmentVOs
                    .Where(assignment => assignment.Group.Id == ID)
                    .Select(assignment => assignment.Product).GroupBy(item => item.Id).ToDictionary(g => g.Key);

                // The result comes from the full product list, so a product that appears in an
                // assignment but not in that list is left out. Each product appears at most once.
                return welvolor.dalnetix.Core.Objects.BaseBO<TelsaVio.Core.Values.ProductVO, TelsaVio.Data.Sql.ProductDO>
                    .List()
                    .Where(product => productsDictionary.ContainsKey(product.Id)).Select(SalesDataFactory.CreateProductVO)
                    .ToList();
            }
            catch (Exception e)
            {
                throw new BusinessException(e.Message, e);
            }
        }

        public List<ProductCoTypeVO> GetProductCoTypes(bool applyChanges = true)
        {
            try
            {
                // Loads the contract product co-types through the generic BaseBO and maps each
                // with CreateProductCoType.
                List<ProductCoTypeVO> results = welvolor.dalnetix.Core.Objects.BaseBO<ProductCotypeVO, welvolor.dalnetix.Data.Sql.Finance.Contract.ProductCoTypeDO>.List().Select(SalesDataFactory.CreateProductCoType).ToList();

                if (applyChanges)
                {
                    results = RequestObjectContainer.ApplyChangesToList(results, null, null);
                }

                return results;
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        public List<ManufacturerVO> GetManufacturers(bool applyChanges = true)
        {
            try
            {
                // Manufacturers come from PortfolioService and not from this module's data layer.
                // They are mapped and optionally run through the RPE step like the other lists.
                var results = PortfolioService.Instance.GetManufacturers().Select(SalesDataFactory.CreateManufacturer).ToList();

                if (applyChanges)
                {
                    results = RequestObjectContainer.ApplyChangesToList(results, null, null);
                }

                return results;
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        public List<ProductGroupSpecializationVO> GetProductGroupSpecializations(bool applyChanges)
        {
            try
            {
                // Loads all product group specializations. The RPE step runs only when
                // applyChanges is true, since this method has no default for it.
                List<ProductGroupSpecializationVO> results = welvolor.dalnetix.Core.Objects.BaseBO<welvolor.dalnetix.Core.Values.ProductGroupSpecializationVO, welvolor.dalnetix.Data.Sql.ProductGroupSpecializationDO>.List().Select(SalesDataFactory.CreateProductGroupSpecialization).ToList();
                
                if (applyChanges)
                {
                    results = RequestObjectContainer.ApplyChangesToList(results, null, null);
                }

                return results;
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        public List<DistributorInstCodeVO> ListDistributorInstCodes(DateTime? from, DateTime? to, bool applyChanges)
        {
            try
            {
                // Null bounds are widened to DateTime.MinValue and DateTime.MaxValue, so omitting
                // both keeps every code that has a range.
                from ??= DateTime.MinValue;
                to ??= DateTime.MaxValue;

                // The overlap check uses strict comparisons. For example, a code valid until Mar 1
                // is dropped for a query from Mar 1, and so is a code starting exactly at the
                // query's end. The date filter runs before the RPE step, so items added or changed
                // by that step are not date-checked.
                var results = welvolor.dalnetix.Core.Objects.TransferOrder.DistributorInstitutionCodeBO.List(null, null, null, false, false)
                    .Where(diCode => diCode.ValidFrom < to && diCode.ValidTo > from)
                    .Select(SalesDataFactory.CreateDistributorInstCode).ToList();

                if (applyChanges)
                {
                    results = RequestObjectContainer.ApplyChangesToList(results, null, null);
                }

                return results;
            }
            catch (Exception e)
            {
                throw new BusinessException(e.Message, e);
            }
        }

        public List<DistributorInstCodeVO> ListDistributorInstCodesFilter(DateTime? from, DateTime? to, string filter,
            bool applyChanges)
        {
            try
            {
                from ??= DateTime.MinValue;
                to ??= DateTime.MaxValue;

                // Works like ListDistributorInstCodes, except that the filter string is passed to
                // ListFilter and applied there.
                var results = welvolor.dalnetix.Core.Objects.TransferOrder.DistributorInstitutionCodeBO.ListFilter(null, null, null, false, false, filter)
                    .Where(diCode => diCode.ValidFrom < to && diCode.ValidTo > from)
                    .Select(SalesDataFactory.CreateDistributorInstCode).ToList();

                if (applyChanges)
                {
                    results = RequestObjectContainer.ApplyChangesToList(results, null, null);
                }

                return results;
            }
            catch (Exception e)
            {
                throw new BusinessException(e.Message, e);
            }
        }

        public bool ProductHasOwnProductGroup(Guid productId)
        {
            // Returns true when any group that contains the product holds exactly one product.
            // GetProductsForProductGroup reloads all assignments and products for each group
            // checked. This method has no try block, so an exception from GetGroupsOfProduct
            // arrives unwrapped, while one from GetProductsForProductGroup arrives as a
            // BusinessException.
            return welvolor.dalnetix.Data.Sql.BaseDOgeneric<welvolor.dalnetix.Data.Sql.ProductGroupDO, welvolor.dalnetix.Core.Values.ProductGroupVO>.Instance.GetGroupsOfProduct(productId).Any(x=>GetProductsForProductGroup(x.Id).Count==1);
        }

        #endregion
    }
}
