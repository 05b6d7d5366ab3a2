/*
 * Loads the BinaryData rows whose Id is in the given list with a single IN query. Ids that match
 * nothing are simply absent, and the result order does not follow the order of ids.
 */
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using NHibernate.Criterion;
using System.Collections.Generic;
using System.Linq;
using Id = System.Collections.Generic.IList<System.Guid>;
using BinaryDataList = System.Collections.Generic.IList<Dalnetix.Common.Domain.BinaryData>;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class BinaryDataDao : Dalnetix.Core.Dao.Hibernate.HibernateDao<BinaryData>, IBinaryDataDao
    {
        #region IBinaryDataDao Members

        public BinaryDataList SearchByIds(Id ids)
        {
            var criteria = DoGetSession().CreateCriteria<BinaryData>();
            criteria.Add(Restrictions.In("Id", ids.ToArray()));
            return criteria.List<BinaryData>();
        }
        #endregion
    }
}
