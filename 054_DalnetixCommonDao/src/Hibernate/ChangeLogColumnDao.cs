/*
 * Reads the column entries recorded under one change log.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Dalnetix.Core.Dao.Hibernate;
using NHibernate.SqlCommand;
using Dalnetix.Core.Dao;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dto;
using FluentNHibernate;
using NHibernate;
using NHibernate.Criterion;
using Spring.Data.NHibernate;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class ChangeLogColumnDao : HibernateDao<ChangeLogColumn>, IChangeLogColumnDao
    {
        public IEnumerable<ChangeLogColumn> List(Guid changeLogId)
        {
            // Only the parent ChangeLog's Id is compared, so every column of that entry is
            // returned, with no flag filter and in no set order.
            var c = DoGetSession().CreateCriteria<ChangeLogColumn>("ChangeLogColumns");
            c.Add(Restrictions.Where<ChangeLogColumn>(l => l.ChangeLog.Id == changeLogId));
            return c.List<ChangeLogColumn>();
        }
    }
}
