/*
 * Lists the active links between entry types and user groups whose group belongs to a given group
 * type, optionally limited to a list of allowed group ids.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.ExpenseDiary.Dao.Contract;
using Dalnetix.ExpenseDiary.Dao.Contract.Domain;
using NHibernate;
using NHibernate.Criterion;

namespace Dalnetix.ExpenseDiary.Dao.Hibernate
{
    public class EdEntryTypeUpGroupDao : HibernateDao<EdEntryTypeUpGroup>, IEdEntryTypeUpGroupDao
    {
        public IList<EdEntryTypeUpGroup> Search(System.Guid groupTypeId, List<System.Guid> allowedGroups = null)
        {
            ICriteria ret = DoGetSession().CreateCriteria<EdEntryTypeUpGroup>();

            ret.AddActiveFlag();

            // Both group restrictions go on this UpGroup join rather than on the link rows.
            ICriteria upg = ret.CreateCriteria("UpGroup");

            upg.Add(Restrictions.Where<UpGroup>(x => x.GroupType.Id == groupTypeId));

            // A null or empty allowedGroups list applies no group restriction instead of matching
            // nothing.
            if (allowedGroups != null && allowedGroups.Any())
                upg.Add(Restrictions.On<UpGroup>(x => x.Id).IsIn(allowedGroups.ToArray()));

            return ret.List<EdEntryTypeUpGroup>();
        }
    }
}
