/*
 * Finds active sales discounts whose validity period overlaps a date range, optionally narrowed by
 * institution, distributor, product group and discount type.
 */
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.TOrder.Dao.Contract.Domain;
using NHibernate.Criterion;
using System;
using System.Collections.Generic;

namespace Dalnetix.TOrder.Dao.Hibernate
{
    public class SalesDiscountDao : HibernateDao<SalesDiscount>, ISalesDiscountDao
    {
        public IList<SalesDiscount> FindSalesDiscount(
                    Guid? institutionId, 
                    Guid? distributorId = null,
                    Guid? productGroupId = null,
                    Guid? salesDiscountTypeId = null,
                    DateTime? validFrom =  null,
                    DateTime? validTo = null)
        {
            // A missing bound defaults to today's date marked as UTC, so with neither bound given
            // the result is the discounts valid today.
            if (!validFrom.HasValue)
                validFrom = DateTime.SpecifyKind(DateTime.Now.Date, DateTimeKind.Utc);
            if (!validTo.HasValue)
                validTo = DateTime.SpecifyKind(DateTime.Now.Date, DateTimeKind.Utc);

            var criteria = DoGetSession(true).CreateCriteria<SalesDiscount>();
            criteria.Add(Restrictions.Where<SalesDiscount>(x => x.Flag == ObjectState.Active));
            // Overlap test where a null end is open; a discount from day 1 to day 10 and a range
            // from day 5 to day 20 pass, since day 1 ≤ day 20 and day 10 ≥ day 5.
            criteria.Add(Restrictions.Where<SalesDiscount>(x =>
                        (x.ValidFrom == null || x.ValidFrom <= validTo) &&
                        (x.ValidTo == null || x.ValidTo >= validFrom)));
            // A null institutionId adds no filter, even though it is the only parameter without a
            // default.
            if (institutionId.HasValue)
                criteria.Add(Restrictions.Where<SalesDiscount>(x => x.Institution.Id == institutionId.Value));
            if (distributorId.HasValue)
                criteria.Add(Restrictions.Where<SalesDiscount>(x => x.Distributor.Id == distributorId.Value));
            if (productGroupId.HasValue)
                criteria.Add(Restrictions.Where<SalesDiscount>(x => x.ProductGroup.Id == productGroupId.Value));
            if (salesDiscountTypeId.HasValue)
                criteria.Add(Restrictions.Where<SalesDiscount>(x => x.Type.Id == salesDiscountTypeId.Value));

            var result = criteria.List<SalesDiscount>();
            return result;
        }
    }
}
