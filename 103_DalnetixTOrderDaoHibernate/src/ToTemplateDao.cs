/*
 * Provides a query for active ToTemplate rows whose validity window overlaps a given date range.
 */
using System;
using System.Linq.Expressions;
using System.Collections.Generic;
using FluentNHibernate.Utils;
using NHibernate;
using NHibernate.Criterion;
using Dalnetix.Common.Domain;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.TOrder.Dao.Contract.Domain;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Dto;

namespace Dalnetix.TOrder.Dao.Hibernate
{
    public class ToTemplateDao : HibernateDao<ToTemplate>, IToTemplateDao
    {
        public IList<ToTemplate> FindByDate(DateTime date, DateTime? datefrom = null)
        {
            ICriteria criteria = DoGetSession(true).CreateCriteria<ToTemplate>();
            // When datefrom is omitted, the range collapses to the single point date.
            datefrom ??= date;
            criteria.Add(Restrictions.Eq("Flag", Core.Domain.ObjectState.Active));
            // A null ValidFrom or ValidTo counts as open-ended. For example, with datefrom at day
            // 1 and date at day 31, a template valid from day 15 to day 40 matches, but one ending
            // at day 0 does not.
            criteria.Add(Restrictions.Where<ToTemplate>(x => (x.ValidFrom == null || x.ValidFrom <= date) && (x.ValidTo == null || x.ValidTo >= datefrom)));
            return criteria.List<ToTemplate>();
        }
    }
}
