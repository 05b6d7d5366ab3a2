/*
 * Reads change log entries for one record of one table.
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
    public class ChangeLogDao : HibernateDao<ChangeLog>, IChangeLogDao
    {
        public IList<ChangeLog> ListChangesForObject(int tableId, Guid recordId)
        {
            var c = DoGetSession().CreateCriteria<ChangeLog>("ChangeLog");
            // Both conditions are AND-ed, so the table id and record id together pick one record's
            // history. No order or active-flag filter is applied, so the caller gets every entry
            // in no set order.
            c.Add(Restrictions.Where<ChangeLog>(l => l.TableId == tableId));
            c.Add(Restrictions.Where<ChangeLog>(l => l.RecordId == recordId));
            return c.List<ChangeLog>();
        }
    }
}
