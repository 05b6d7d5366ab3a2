/*
 * Returns the active ToTemplateDistributor rows assigned to one template.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using NHibernate;
using NHibernate.Criterion;
using Dalnetix.Common.Domain;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.TOrder.Dao.Contract.Domain;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Dto;
using Dalnetix.Core.Domain;

namespace Dalnetix.TOrder.Dao.Hibernate
{
    public class ToTemplateDistributorDao : HibernateDao<ToTemplateDistributor>, IToTemplateDistributorDao
    {
        public IList<ToTemplateDistributor> FindDistributor(Guid templateid)
        {
            ICriteria cw = DoGetSession(true).CreateCriteria<ToTemplateDistributor>();
            // Inactive links are excluded, and an unknown template id simply yields an empty list.
            cw.Add(Restrictions.Where<ToTemplateDistributor>(x => x.Flag == ObjectState.Active));
            // ToTemplate is compared directly with the Guid, so this property holds the template
            // id itself rather than a mapped entity.
            cw.Add(Restrictions.Where<ToTemplateDistributor>(x => x.ToTemplate == templateid));
            return cw.List<ToTemplateDistributor>();
        }
    }
}
