/*
 * Reads exchange rates through NHibernate criteria, starting each query from the active-flag
 * extension and, in the dated queries, the validity filter for the given date. A currency argument
 * matches a rate on either side of the pair, while GetRate constrains the from and to sides
 * separately and expects at most one match. SearchWithPaging builds the same filter as the dated
 * search and passes it to the inherited paging helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Criterion;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dto;



namespace Dalnetix.Common.Dao.Hibernate
{
    /// <summary>
    /// NHibernate implementation of IDao Pattern.
    /// </summary>
    public class ExchangeRateDao : HibernateDao<ExchangeRate>, IExchangeRateDao
    {


        public IList<ExchangeRate> Search(DateTime? date, string currency)
        {
            ICriteria crit = DoGetSession()
                .CreateCriteria<ExchangeRate>();
                crit.AddActiveFlag().AddValidityFilter(date);

            // An empty or null currency adds no restriction, so every active rate that passes the
            // validity filter is returned.
            if (!string.IsNullOrEmpty(currency))
            {
                crit.Add(Restrictions.Where<ExchangeRate>(x => x.CurrencyFrom == currency || x.CurrencyTo == currency));
                
            }
            return crit.List<ExchangeRate>();
        }

        /// <summary>
        /// Unlike the dated overload, this applies no validity filter, so active rates from every
        /// period are returned.
        /// </summary>
        public IList<ExchangeRate> Search(string currency)
        {
            ICriteria crit = DoGetSession()
                .CreateCriteria<ExchangeRate>()
                .AddActiveFlag()
            ;

            if (!string.IsNullOrEmpty(currency))
            {
                crit.Add(Restrictions.Where<ExchangeRate>(x => x.CurrencyFrom == currency || x.CurrencyTo == currency));
            }
            return crit.List<ExchangeRate>();
        }

        public PagedDataDto<ExchangeRate> SearchWithPaging(DateTime? date, string currency, PagingInfoDto paging, SortingInfoDto sorting)
        {
            ICriteria crit = DoGetSession()
                .CreateCriteria<ExchangeRate>();
                crit.AddActiveFlag().AddValidityFilter(date);

            if (!string.IsNullOrEmpty(currency))
            {
                crit.Add(Restrictions.Where<ExchangeRate>(x => x.CurrencyFrom == currency || x.CurrencyTo == currency));
            }
           
            // The one criteria object is passed as both by-ref arguments, and paging and sorting
            // values are read straight from the DTOs, so neither may be null.
            return GetPagedData(paging.PageIndex, paging.PageSize, sorting.SortingColumn, sorting.SortDirection, ref crit, ref crit);
        }


        public ExchangeRate GetRate(DateTime? date, string currencyFrom, string currencyTo)
        {
            ICriteria crit = DoGetSession()
                .CreateCriteria<ExchangeRate>();
                crit.AddActiveFlag().AddValidityFilter(date);

            if (!string.IsNullOrEmpty(currencyFrom))
            {
                crit.Add(Restrictions.Where<ExchangeRate>(x => x.CurrencyFrom == currencyFrom));
            }
            if (!string.IsNullOrEmpty(currencyTo))
            {
                crit.Add(Restrictions.Where<ExchangeRate>(x => x.CurrencyTo == currencyTo));
                
            }

            // UniqueResult yields null when nothing matches and throws if several rows match,
            // which can happen when an empty currency argument leaves that side unconstrained.
            return crit.UniqueResult<ExchangeRate>();
        }
    }


}
