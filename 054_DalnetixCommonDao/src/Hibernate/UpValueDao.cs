/*
 * Queries UpValueBase and UpValue rows through NHibernate criteria, each method narrowing only by
 * the arguments that are non-null.
 */
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using NHibernate;
using NHibernate.Criterion;
using Spring.Transaction.Interceptor;
using System;
using System.Collections.Generic;

namespace Dalnetix.Common.Dao.Hibernate;

public class UpValueDao : HibernateDao<UpValueBase>, IUpValueDao
{
    /// <summary>
    /// With activeonly false no flag filter is added; the Entry restriction is built from
    /// EdUpValue's Entry property but added to the UpValueBase criteria.
    /// </summary>
    public IList<UpValueBase> Search(Guid? entryId, bool activeonly = false)
    {
        var r = DoGetSession();
        var criteria = r.CreateCriteria<UpValueBase>();
        if (activeonly)
            criteria.AddActiveFlag();
        if (entryId != null)
            criteria.Add(Restrictions.Where<EdUpValue>(x => x.Entry == entryId));
        return criteria.List<UpValueBase>();
    }

    /// <summary>
    /// Runs inside a read-only Spring transaction.
    /// </summary>
    [Transaction(ReadOnly = true)]
    public IList<UpValue> FindValue(Guid? itemid, Guid? relatedobject, DateTime? date)
    {
        var s = DoGetSession();
        var valueCriteria = s.CreateCriteria<UpValue>();
        valueCriteria.Add(Restrictions.Eq("Flag", ObjectState.Active));
        // relatedobject matches a value when it equals any of six references: owner, product,
        // event attendee, event, car or G2NDiscountId.
        if (relatedobject != null)
            valueCriteria.Add(Restrictions.Where<UpValue>(
                x => x.Owner.Id == relatedobject || x.Product.Id == relatedobject || x.EventAttendeeId == relatedobject
                     || x.EventId == relatedobject || x.CarId == relatedobject || x.G2NDiscountId == relatedobject));
        var CrItem = valueCriteria.CreateCriteria("Item");

        if (itemid.HasValue)
            CrItem.Add(Restrictions.Where<UpItem>(x => x.Id == itemid));

        // date goes to AddValidityFilter on the Item join, not on the value itself.
        if (date != null)
            CrItem.AddValidityFilter(date);

        return valueCriteria.List<UpValue>();
    }
}
