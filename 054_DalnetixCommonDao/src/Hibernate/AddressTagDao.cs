/*
 * Returns the active tags of one address, matched on the tag's AddressId.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dao.Hibernate;
using NHibernate.Criterion;
using Spring.Transaction.Interceptor;
using Dalnetix.Core.Domain;
namespace Dalnetix.Common.Dao.Hibernate
{
    public class AddressTagDao : HibernateDao<AddressTag>, IAddressTagDao, IDao<AddressTag>
    {
        [TransactionAttribute(ReadOnly = true)]
        public IList<AddressTag> GetAddressTags(Guid entityId)
        {
            var crit = this.DoGetSession().CreateCriteria<AddressTag>();
            crit.AddActiveFlag();
            // AddressId is a plain property here, so no join to the address is made.
            crit.Add(Restrictions.Where<AddressTag>(x => x.AddressId == entityId));
            return crit.List<AddressTag>();
        }
    }
}
