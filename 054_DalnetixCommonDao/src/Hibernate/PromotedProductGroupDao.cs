/*
 * Lists the active promoted product groups for one org unit whose period covers a given date, with
 * period and org unit joined as inner sub-criteria.
 */
using NHibernate;
using NHibernate.Criterion;
using NHibernate.SqlCommand;
using Dalnetix.Common.Domain;
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class PromotedProductGroupDao : HibernateDao<PromotedProductGroup> ,IPromotedProductGroupDao
    {
        public IList<PromotedProductGroup> ListByDate(Guid orgUnit, DateTime date)
        {
            var session = DoGetSession(true);
            var c = session.CreateCriteria<PromotedProductGroup>()
            .Add(Restrictions.Eq("Flag", Core.Domain.ObjectState.Active));
            c.CreateSubCriteria<PromotedProductGroup>(x => x.Period, JoinType.InnerJoin)
            .Add(Restrictions.Where<Period>(x => x.DateFrom <= date && x.DateTo >= date));
            c.CreateSubCriteria<PromotedProductGroup>(x => x.OrgUnit, JoinType.InnerJoin)
            .Add(Restrictions.Where<OrgUnit>(x => x.Id == orgUnit));

            return c.List<PromotedProductGroup>();
        }
    }
}
