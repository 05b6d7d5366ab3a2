/*
 * Queries active product prices in several shapes: a filtered list that can include history, the
 * prices valid on a date, the prices for one product, currency and price type, and a per-product
 * dictionary of simple price DTOs. The criteria methods build on the inherited session and filter
 * on the Active flag. GetPricesByProduct instead works in memory on the result of the inherited
 * GetActive(false).
 */
namespace Dalnetix.Common.Dao.Hibernate
{
    using Dalnetix.Common.Dao.Contract;
    using Dalnetix.Common.Domain;
    using Dalnetix.Common.Service.Contract.ET;
    using Dalnetix.Core.Dao;
    using Dalnetix.Core.Dao.Hibernate;
    using Dalnetix.Product.Service.Contract.Dto;
    using Dalnetix.Product.Service.Contract.ET;
    using NHibernate;
    using NHibernate.Criterion;
    using Spring.Transaction.Interceptor;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class ProductPriceDao : HibernateDao<ProductPrice> ,IProductPriceDao
    {
        [Transaction(ReadOnly = true)]
        public IList<ProductPrice> FindPriceList(Guid? productid, Guid? pricetype = null, bool includehistory = false, DateTime? historyFrom = null)
        {
                var c = base.DoGetSession(true)
                    .CreateCriteria<ProductPrice>()
                    .Add(Restrictions.Eq("Flag", Core.Domain.ObjectState.Active));

                // The currency is the first currency type whose primary range includes the current
                // moment. If none qualifies, no currency filter is added and prices in every
                // currency come back.
                var cur = CurrencyTypes.ET.IsDateValidInclusive(cur => DateTime.Now, cur => cur.PrimaryFrom, cur => cur.PrimaryTo)
                    .FirstOrDefault();
                if (cur != null)
                    c.Add(Restrictions.Eq("Currency", cur.Code));

                // A null productid or pricetype leaves that filter off, so FindPriceList(null)
                // lists prices across all products.
                if (productid != null)
                    c.Add(Restrictions.Eq("Product.Id", productid.Value));
                if (pricetype != null)
                    c.Add(Restrictions.Eq("PriceType.Id", pricetype.Value));

                // Without history, the inherited validity filter is applied with historyFrom. With
                // history, rows are kept whose ValidFrom is unset or falls on or after the date
                // part of historyFrom, so a 2 p.m. value still keeps rows that start at midnight
                // that day.
                if (!includehistory)
                    c.AddValidityFilter(historyFrom);
                else
                {
                    if (historyFrom.HasValue)
                        c.Add(Restrictions.Or(Restrictions.IsNull("ValidFrom"),Restrictions.Ge("ValidFrom", historyFrom.Value.Date)));


                    // History is ordered by product and then by latest ValidFrom, so each
                    // product's newest price leads its block.
                    c.AddOrder(Order.Asc("Product.Id"));
                    c.AddOrder(Order.Desc("ValidFrom"));
                }
                return c.List<ProductPrice>();
        }

        public IList<ProductPrice> GetAllPrices(Guid productId, DateTime valid)
        {
                var c = DoGetSession(true).CreateCriteria<ProductPrice>()
                    .Add(Restrictions.Eq("Flag", Core.Domain.ObjectState.Active));
                // Valid on the given date: start on or before it, end strictly after it; null bounds are
                // open. Only the date part of the valid argument is used.
                var validDate = valid.Date;
                c.Add(Restrictions.Where<ProductPrice>(x => (x.ValidFrom == null || x.ValidFrom <= validDate) && (x.ValidTo == null || x.ValidTo > validDate)));
                c.Add(Restrictions.Eq("Product.Id", productId));
                // Newest start date comes first, so the first element is the most recently started
                // price among those valid on the date.
                c.AddOrder(Order.Desc("ValidFrom"));
            return c.List<ProductPrice>();
        }

        public IList<ProductPrice> GetPrices(Guid productId,Guid? geounitId,string currencyCode,Guid priceTypeId)
        {
               var pptd = ProductPriceTypes.ProductionPrice;
                var c = DoGetSession(true).CreateCriteria<ProductPrice>()
                    .Add(Restrictions.Eq("Flag", Core.Domain.ObjectState.Active));
                // Unlike FindPriceList, the currency comes from the caller and must match exactly;
                // a null geounitId matches any geo unit.
                c.Add(Restrictions.Eq("Currency", currencyCode));
                c.Add(Restrictions.Eq("Product.Id", productId));
                if (geounitId != null)
                {
                    c.Add(Restrictions.Eq("GeoUnit.Id", geounitId));
                }

                c.Add(Restrictions.Eq("PriceType.Id", priceTypeId));

                // No validity filter is applied here: every active price for the combination comes
                // back, oldest start first.
                c.AddOrder(Order.Asc("ValidFrom"));
            return c.List<ProductPrice>();
        }

        [Transaction(ReadOnly = true)]
        public Dictionary<Guid,List<SimpleProductPriceDto>> GetPricesByProduct(Guid priceTypeId)
        {
            // Groups the matching prices by product ID and turns open bounds into
            // DateTime.MinValue and DateTime.MaxValue, so each DTO carries concrete dates. A
            // product with no price of this type gets no key.
            return this.GetActive(false).Where(pp => pp.PriceType.Id == priceTypeId).GroupBy(pp => pp.Product.Id).ToDictionary(
                g => g.Key,
                g => g.Select(pp => new SimpleProductPriceDto() { Price = pp.Price, ValidFrom = pp.ValidFrom ?? DateTime.MinValue, ValidTo = pp.ValidTo ?? DateTime.MaxValue }).ToList()
                );
        }
    }
}
