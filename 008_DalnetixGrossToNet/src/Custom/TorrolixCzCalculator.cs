/*
 * Turns transfer orders into generated discounts and combines discount columns into one net
 * discount for each sales row. The constructor links the column keys E, F and IMPORTA to IMPORTF
 * to the nested discount classes. HandleTransferOrders searches orders in a date range and builds
 * one discount from each order that has qualifying items. It then passes those orders' ids to
 * GenerateDummySalesData in a single call. GetWrapper skips sales rows in excluded chains, and
 * TorrolixResultWrapper.CalculateTotal sums the column results by a fixed order of precedence.
 * Each nested discount class returns the negated BonusAbsolut for a matching item.
 */
using Dalnetix.Common.Business;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.GrossToNet.Domain;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using NHibernate.Criterion;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.GrossToNet.Custom
{
    public class TorrolixCzCalculator : TorraNiaCalculator
    {
        public TorrolixCzCalculator() : base()
        {
            // Columns E and F are redirected to TransferOrderTorrolixDiscount, so the discounts
            // built in HandleTransferOrders are matched by that class's date, distributor and
            // product rules.
            DbColumnMap["E"].DiscountType = typeof(TransferOrderTorrolixDiscount);
            DbColumnMap["F"].DiscountType = typeof(TransferOrderTorrolixDiscount);
            // IMPORTA and IMPORTD use ImportTorrolix, which matches only on the ValidTo day. The
            // other four use ImportTorrolixZC, which matches across the ValidFrom to ValidTo
            // range. Of these six, CalculateTotal adds only IMPORTB, IMPORTE and IMPORTF to its
            // total.
            DbColumnMap.Add("IMPORTA", new DiscountDetail("IMPORTA_DISTRBONUSM", typeof(ImportTorrolix), SummaryType.CenaVyrobce | SummaryType.UserProfiles));
            DbColumnMap.Add("IMPORTB", new DiscountDetail("IMPORTB_DISTRBONUS", typeof(ImportTorrolixZC), SummaryType.CenaVyrobce | SummaryType.UserProfiles));
            DbColumnMap.Add("IMPORTC", new DiscountDetail("IMPORTC_DNS", typeof(ImportTorrolixZC), SummaryType.CenaVyrobce | SummaryType.UserProfiles));
            DbColumnMap.Add("IMPORTD", new DiscountDetail("IMPORTD_PRICECHANGEM", typeof(ImportTorrolix), SummaryType.CenaVyrobce | SummaryType.UserProfiles));
            DbColumnMap.Add("IMPORTE", new DiscountDetail("IMPORTE_PRICECHANGE", typeof(ImportTorrolixZC), SummaryType.CenaVyrobce | SummaryType.UserProfiles));
            DbColumnMap.Add("IMPORTF", new DiscountDetail("IMPORTF_TRANSFER", typeof(ImportTorrolixZC), SummaryType.CenaVyrobce | SummaryType.UserProfiles));

        }

        /// <summary>
        /// Appends its discounts to the list it is given. A null to is passed through unchanged as
        /// DateTo of the search filter.
        /// </summary>
        protected override void HandleTransferOrders(List<BaseDiscount> discounts, DateTime since, DateTime? to)
        {
            var toService = ManageOrderService;
            var searchOrderFilter = new TransferOrderSearchFilterDto()
            {
                DateFrom = since,
                DateTo = to,
                States = ToStateIds == null
                ? new List<Guid>() { 
                    new Guid("63a99da9-ac67-4399-b71d-b47988b288ca"),
                    new Guid("412beca9-94a8-4a1b-a661-26ecbac04ba8"),
                    new Guid("1c0f2ac4-be8a-4646-bc79-3539e7dd3d1e")
                }
                : ToStateIds
            };
            // Items must be loaded, because the next line drops orders without items and every
            // later step reads order.Items.
            searchOrderFilter.LoadItems = true;
            var orders = toService.SearchOrderWithoutPaging(searchOrderFilter, new SortingInfoDto()).Where(x => x.Items.Any()).ToList();
            if (orders.Any())
            {
                // FirstOrDefault yields null if no template has this id, and every generated
                // discount then carries a null Template.
                var template = Service.GetTemplates()
                    .FirstOrDefault(x => x.Id == new Guid("ba054926-235d-4d8a-b5ec-cd015aa219e6"));

                var otcZa0Id = new Guid("3526B126-973C-4BC8-A901-06018596E0C1");
                // Collects only the orders that actually produced a discount, so dummy sales data
                // is requested just for those.
                var dummyGeneratedOrders = new List<Guid>();
                foreach (var order in orders)
                {
                    // The order's own template is fetched because its FSMTypeKey chooses the E or
                    // F discount type below.
                    order.Template = ManageOrderService.GetTemplate(order.TemplateId);
                    var discount = new G2NDiscountDto()
                    {
                        Template = template,
                        Date = order.Date.Date,
                        Owner = new Dalnetix.Security.Service.Contract.DTO.UserDto(order.Owner),
                        State = new DramerexTypeDto(new Guid("90419323-c4d5-4cd4-aa95-347be9e695e3")),
                    };
                    // E branch: keeps only items with a positive StoredDiscount and uses that
                    // value as the absolute bonus. Convert.ToInt32 rounds a fractional amount to
                    // the nearest integer, with ties going to even, so 2.5 becomes 2.
                    if (order.Template.FSMTypeKey == "TO_FSMTYPE_DEFAULT2")
                    {
                        discount.Type = new DramerexTypeDto(new Guid("cb46efe5-e4f3-e411-828b-28d24461b484")) { Key = "E_FB_TO_APPROVE" };
                        discount.Items = order.Items
                            .Where(x => x.StoredDiscount > 0)
                            .Select(x => new G2NDiscountItemDto()
                            {
                                Product = new ProductDto(x.ProductId),
                                Amount = Convert.ToInt32(x.Amount),
                                TransferOrderValueId = x.Id,
                                BonusAbsolut = x.StoredDiscount.Value
                            }).ToList();
                    }
                    else
                    {
                        // F branch: keeps items with a positive FinancialBonus or a positive
                        // Amount. For the otcZa0Id template the bonus is Amount × UnitPrice, for
                        // example 3 × 40 = 120; otherwise it is StoredDiscount, or 0 when that is
                        // null.
                        discount.Type = new DramerexTypeDto(new Guid("cc46efe5-e4f3-e411-828b-28d24461b484")) { Key = "F_FB_TO_AUTOMAT" };
                        discount.Items = order.Items
                            .Where(x => x.FinancialBonus > 0 || x.Amount > 0)
                            .Select(x => new G2NDiscountItemDto()
                            {
                                Product = new ProductDto(x.ProductId),
                                Amount = Convert.ToInt32(x.Amount),
                                TransferOrderValueId = x.Id,
                                BonusAbsolut = order.Template.Id == otcZa0Id ? x.Amount * x.UnitPrice : x.StoredDiscount.GetValueOrDefault()
                            }).ToList();

                    }
                    // Each discount gets exactly one distributor institution, taken from the
                    // order. DistributorId.Value throws InvalidOperationException if the order has
                    // no distributor.
                    discount.DistributorInstitutions = new List<G2NDiscountDistribInstDto>();
                    discount.DistributorInstitutions.Add(new G2NDiscountDistribInstDto()
                    {
                        DistributorId = order.DistributorId.Value,
                        DistributorInstitutionCode = order.DistribInstCode
                    });
                    // An order whose filter leaves no items adds no discount and is not passed on
                    // for dummy sales data.
                    if(discount.Items.Count > 0)
                    {
                        discounts.Add(CreateDiscount(discount));
                        dummyGeneratedOrders.Add(order.Id);
                    }
                }
                // Called once after the loop. The list can be empty when orders were found but
                // none yielded items.
                ManageOrderService.GenerateDummySalesData(dummyGeneratedOrders);
            }
        }

        public override Guid? GetDefaultInstitutionId()
        {
            return new Guid("9c6e83a5-56f0-4462-bbf1-ee1d32888e3d");
        }

        /// <summary>
        /// Sales rows in an excluded chain get a null wrapper instead of a TorrolixResultWrapper.
        /// </summary>
        protected override ResultWrapper GetWrapper(SalesData sd, List<BaseDiscount> discounts)
        {
            if (IsInChain(sd, SettingsProvider.Settings.ExcludedChains, GetChainProfileId()))
            {
                return null;
            }
            return new TorrolixResultWrapper(this, sd, discounts);
        }

        protected class TorrolixResultWrapper : ResultWrapper
        {
            public TorrolixResultWrapper(CyroraCzCalculator calculator, SalesData salesData, List<BaseDiscount> discounts)
                : base(calculator, salesData, discounts)
            {
            }

            /// <summary>
            /// The ACCGS block is checked first. If it yields any rows, only those are returned and
            /// every other column is ignored.
            /// </summary>
            public override GrossToNetResult CalculateTotal()
            {
                decimal evz = 0;
#region ACCGS

                //Akční eVZ ma přednost před G.Sup (ACCGS)
                var vyhodnutiAccgss = GetList("ACCGS").ToList();
                var vyhodnutiEvzs = GetList("ACCGSVYHOD").ToList();

                // ACCGSVYHOD takes precedence over ACCGS: when both lists have rows, only the
                // ACCGSVYHOD sum is used.
                if (vyhodnutiEvzs.Any())
                {
                    evz = vyhodnutiEvzs.Sum(r => r.Discount);
                }
                else if (vyhodnutiAccgss.Any())
                {
                    evz = vyhodnutiAccgss.Sum(r => r.Discount);
                }

                // The early return happens whenever either list has rows, even if their sum is 0.
                if (vyhodnutiEvzs.Any() || vyhodnutiAccgss.Any())
                {
                    return new GrossToNetResult { SalesData = SalesData, Discount = evz };
                }

#endregion

#region NEW RULES

                // b serves only as the last fallback for dns below.
                decimal b = Get("B", "ACCB");
                decimal e = Get("E", "F");
                //Akční slevy za distribuci ma přednost před DNS (ACCDNS)
                var vyhodnutiAccdnss = GetList("ACCDNS").ToList();
                var vyhodnutiAccdnsHs = GetList("ACCDNSHROMAD").ToList();

                decimal d;
                var vyhodnutiQBilans = GetList("Q").ToList();
                var vyhodnutiAccBilans = GetList("ACC0").ToList();
                var vyhodnutiBilans = GetList("0").ToList();
                // d uses the first non-empty source in this order: ACC0, then 0, then Q, then
                // Get("D", "ACCD"). For example, if both 0 and Q have rows, only the 0 sum counts.
                if(vyhodnutiAccBilans.Any())
                {
                    d = vyhodnutiAccBilans.Sum(r => r.Discount);
                }
                else if(vyhodnutiBilans.Any())
                {
                    d = vyhodnutiBilans.Sum(r => r.Discount);
                }
                else if (vyhodnutiQBilans.Any())
                {
                    d = vyhodnutiQBilans.Sum(r => r.Discount);
                }
                else
                {
                    d = Get("D", "ACCD");
                }

                // dns takes the ACCDNS sum if that list has rows, otherwise the ACCDNSHROMAD sum,
                // otherwise b.
                decimal dns = vyhodnutiAccdnss.Any()
                    ? vyhodnutiAccdnss.Sum(r => r.Discount)
                    : vyhodnutiAccdnsHs.Any()
                        ? vyhodnutiAccdnsHs.Sum(r => r.Discount)
                        : b;

                // Plain addition of the chosen parts. For example, dns 10, d 5, e −3 and three
                // imports of 0 give a total of 12.
                var total = dns + d + e + Get("IMPORTB") + Get("IMPORTE") + Get("IMPORTF");

                return new GrossToNetResult { SalesData = SalesData, Discount = total };
#endregion
            }
        }
        /// <summary>
        /// Matches a sales row when its date equals the discount date exactly, and a distributor
        /// institution has the row's Info1 code with the row's distributor or parent distributor.
        /// The product must also appear among the items.
        /// </summary>
        protected class TransferOrderTorrolixDiscount : BaseDiscount
        {
            public TransferOrderTorrolixDiscount(G2NDiscountDto data, CyroraCzCalculator calculator) : base(data, calculator, true)
            {

            }

            public override bool IsApplicable(ResultWrapper result)
            {
                var key = new AppliedKey(Data.Id, result.ProductId);

                if (result.Date != this.Data.Date)
                {
                    return false;
                }

                if (!this.Data.DistributorInstitutions.Any(di =>
                    di.DistributorInstitutionCode == result.SalesData.Info1 &&
                    (di.DistributorId == result.DistributorId || di.DistributorId == result.DistributorParentId)))
                {
                    return false;
                }

                if (Data.Items.All(i => i.Product.Id != result.ProductId))
                {
                    return false;
                }

                // The check and the add happen under one lock, so concurrent checks cannot both
                // claim a key. Only the first row for each pair of discount id and product returns
                // true.
                lock (_lock)
                {
                    if (akz.Contains(key))
                    {
                        return false;
                    }
                    else
                    {
                        akz.Add(key);
                    }
                }
                return true;
            }

            public override GrossToNetResult CalculateItem(ResultWrapper result, G2NDiscountItemDto item)
            {
                // Negates the stored bonus, so 120 becomes −120, and carries the item amount.
                return new GrossToNetResult { Discount = (-1) * item.BonusAbsolut, Amount = item.Amount };
            }
        }

        /// <summary>
        /// Applies only on the calendar day of ValidTo. ValidTo.Value throws
        /// InvalidOperationException if ValidTo is null.
        /// </summary>
        protected class ImportTorrolix : BaseDiscount
        {
            public ImportTorrolix(G2NDiscountDto data, CyroraCzCalculator calculator) : base(data, calculator, true)
            {

            }

            public override bool IsApplicable(ResultWrapper result)
            {
                var key = new AppliedKey(Data.Id, result.ProductId, result.DistributorId);

                if (result.Date != this.Data.ValidTo.Value.Date)
                {
                    return false;
                }

                // The distributor test and the product test check Items separately. The item that
                // matches the distributor, or has none set, need not be the one that lists the
                // product.
                if (!this.Data.Items.Any(di => !di.DistributorId.HasValue ||
                               (di.DistributorId == result.DistributorId || di.DistributorId == result.DistributorParentId)
                               ))
                {
                    return false;
                }

                if (Data.Items.All(i => i.Product.Id != result.ProductId))
                {
                    return false;
                }

                // The key here includes DistributorId, so the same discount and product can apply
                // once for each distributor.
                lock (_lock)
                {
                    if (akz.Contains(key))
                    {
                        return false;
                    }
                    else
                    {
                        akz.Add(key);
                    }
                }
                return true;
            }

            public override GrossToNetResult CalculateItem(ResultWrapper result, G2NDiscountItemDto item)
            {
                // Like the transfer-order discount, this returns the negated absolute bonus
                // together with the item amount.
                return new GrossToNetResult { Discount = (-1) * item.BonusAbsolut, Amount = item.Amount };
            }
        }

        protected class ImportTorrolixZC : BaseDiscount
        {
            /// <summary>
            /// Holds the ids of items already applied by this discount instance, so each item is
            /// counted at most once.
            /// </summary>
            private readonly List<Guid> _alreadyApplied = new List<Guid>();

            public ImportTorrolixZC(G2NDiscountDto data, CyroraCzCalculator calculator) : base(data, calculator, true)
            {

            }

            public override bool IsApplicable(ResultWrapper result)
            {
                // Bounds are inclusive. A null ValidFrom or ValidTo makes its lifted comparison
                // false, so that bound excludes nothing.
                if (result.Date < this.Data.ValidFrom || result.Date > this.Data.ValidTo)
                {
                    return false;
                }
                // One item must match on all three points together. An empty institution code or a
                // null distributor acts as a wildcard, the distributor may also match the parent,
                // and the product must be equal.
                var item = this.Data.Items.FirstOrDefault(di => ((string.IsNullOrEmpty(di.DistributorInstitutionCode) || di.DistributorInstitutionCode == result.SalesData.Info1)
                                                               && (!di.DistributorId.HasValue || di.DistributorId == result.DistributorId || di.DistributorId == result.DistributorParentId)
                               )&& di.Product.Id == result.ProductId);
                if(item == null)
                {
                    return false;
                }
                
                // The lock makes the test and the add on _alreadyApplied one step. A second sales
                // row that resolves to the same item returns false.
                lock (_lock)
                {
                    if (_alreadyApplied.Contains(item.Id))
                    {
                        return false;
                    }
                    else
                    {
                        _alreadyApplied.Add(item.Id);
                    }
                }
                return true;
            }

            public override GrossToNetResult CalculateItem(ResultWrapper result, G2NDiscountItemDto item)
            {
                // Negates the item's absolute bonus, so 50 becomes −50, and passes its amount
                // through.
                return new GrossToNetResult { Discount = (-1) * item.BonusAbsolut, Amount = item.Amount };
            }
        }
    }
}
