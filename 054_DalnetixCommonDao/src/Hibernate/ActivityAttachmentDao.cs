/*
 * Finds an activity's attachment, optionally limited to activities whose owner falls in a
 * data-owner subquery, and renames a row in T3131_CONTRACTATTACHMENT by its binary-data id with a
 * raw SQL update.
 */
namespace Dalnetix.Common.Dao.Hibernate
{
    using Dalnetix.Common.Dao.Contract;
    using Dalnetix.Common.Domain;
    using Dalnetix.Core.Dao.Hibernate;
    using Dalnetix.Core.Dto;
    using NHibernate.Criterion;
    using System.Linq;

    public class ActivityAttachmentDao : HibernateDao<ActivityAttachment>, IActivityAttachmentDao
    {
        public ActivityAttachment FindByActivityId(System.Guid activityId, DataOwnerInfo dataownerfilter = null)
        {
            var query = this.DoGetSession(true).CreateCriteria<ActivityAttachment>();
            query.Add(Restrictions.Eq("Flag", Core.Domain.ObjectState.Active));
            query.Add(Restrictions.Where<ActivityAttachment>(x => x.Activity.Id == activityId));

            // With no filter, or one that has no roles, no owner restriction is applied.
            if (dataownerfilter != null && dataownerfilter.HasRoles)
            {
                var activitycriteria = query.CreateCriteria("Activity", "Activity");
                var dataWherec = DataOwnerCacheDao.GetDataOwnerSubQuery(dataownerfilter.Watcher, dataownerfilter.Roles);
                activitycriteria.Add(Subqueries.PropertyIn("Owner.Id", dataWherec));
            }

            var lista = query.List<ActivityAttachment>();

            // No order is set, so when several attachments match, which one comes first depends on
            // the database.
            if (!lista.Any())
            {
                return null;
            }

            return lista[0];
        }

        public bool Rename(System.Guid id, string name)
        {
            var query = this.DoGetSession(true).CreateSQLQuery(@"UPDATE T3131_CONTRACTATTACHMENT SET NAME_3131 = :name WHERE ID_9140_BINARYDATA = :id");
            query.SetParameter("id", id);
            query.SetParameter("name", name);

            // True only when exactly one row changed; no match or several matches give false,
            // though several rows are still updated. The raw update bypasses the session, so an
            // already loaded entity keeps its old name.
            return query.ExecuteUpdate() == 1;
        }
    }
}
