/*
 * Returns the active privileges attached to one order template, inside a read-only Spring
 * transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Spring.Transaction.Interceptor;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Mapping;
using Dalnetix.Common.Domain;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.TOrder.Dao.Contract.Domain;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;

namespace Dalnetix.TOrder.Dao.Hibernate
{
    public class ToTemplatePrivilegeDao : HibernateDao<ToTemplatePrivilege>, IToTemplatePrivilegeDao
    {
        /// <summary>
        /// Spring opens a read-only transaction around the call, so nothing here is expected to
        /// write through the session.
        /// </summary>
        [Transaction(ReadOnly = true)]
        public IList<ToTemplatePrivilege> FindByTemplate(Guid tmpid)
        {
            ICriteria ct = DoGetSession(true).CreateCriteria<ToTemplatePrivilege>();
            ct.Add(Restrictions.Eq("Flag", Core.Domain.ObjectState.Active));
            // The filter goes through the Template association's Id. A template with no active
            // privileges gives an empty list.
            ct.Add(Restrictions.Where<ToTemplatePrivilege>(x => x.Template.Id == tmpid));
            return ct.List<ToTemplatePrivilege>();
        }
    }
}
