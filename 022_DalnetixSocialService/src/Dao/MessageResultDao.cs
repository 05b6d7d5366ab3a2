/*
 * Looks up active MessageResult rows for a message. FindBy and FindByAsync look them up for one
 * user and share the criteria built by FindByInt; FindByMessage looks them up for all users.
 * Institution and person ids are optional extra filters. When both are given a row must match
 * both, and a null id adds no condition.
 */
using System;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Social.Service.Dao.Contract;
using Dalnetix.Social.Service.Domain;
using NHibernate.Criterion;
using Dalnetix.Core.Domain;
using System.Collections.Generic;
using System.Threading.Tasks;
using NHibernate;
using NHibernate.Linq;

namespace Dalnetix.Social.Service.Dao
{
    public class MessageResultDao : HibernateDao<MessageResult>, IMessageResultDao
    {
        public IList<MessageResult> FindBy(Guid userid, Guid msg, Guid? instId = null, Guid? personId = null)
        {
            return FindByInt(userid, msg, instId, personId).List<MessageResult>();
        }

        public async Task<IList<MessageResult>> FindByAsync(Guid userid, Guid msg, Guid? instId = null, Guid? personId = null)
        {
            return await FindByInt(userid, msg, instId, personId).ListAsync<MessageResult>().ConfigureAwait(false);
        }

        /// <summary>
        /// Builds the criteria without executing it, so the synchronous and asynchronous callers
        /// apply identical restrictions.
        /// </summary>
        private ICriteria FindByInt(Guid userid, Guid msg, Guid? instId = null, Guid? personId = null)
        {
            ICriteria criteria = DoGetSession(true).CreateCriteria<MessageResult>("Result");
            criteria.Add(Restrictions.Eq("Flag", ObjectState.Active));
            // userid and msg are non-nullable, so these two conditions are added on every call.
            criteria.Add(Restrictions.Where<MessageResult>(x => x.UserId == userid && x.Message.Id == msg));
            if (instId != null)
            {
                criteria.Add(Restrictions.Where<MessageResult>(x => x.InstitutionId == instId));
            }

            if (personId != null)
            {
                criteria.Add(Restrictions.Where<MessageResult>(x => x.PersonId == personId));
            }
            return criteria;
        }

        /// <summary>
        /// Repeats FindByInt's optional institution and person filters without the user condition,
        /// and runs only synchronously.
        /// </summary>
        public  IList<MessageResult> FindByMessage(Guid msg, Guid? instId = null, Guid? personId = null)
        {
            ICriteria criteria = DoGetSession(true).CreateCriteria<MessageResult>("Result");
            criteria.Add(Restrictions.Eq("Flag", ObjectState.Active));
            criteria.Add(Restrictions.Where<MessageResult>(x => x.Message.Id == msg));
            if (instId != null)
            {
                criteria.Add(Restrictions.Where<MessageResult>(x => x.InstitutionId == instId));
            }

            if (personId != null)
            {
                criteria.Add(Restrictions.Where<MessageResult>(x => x.PersonId == personId));
            }
            return  criteria.List<MessageResult>();
        }
    }
}
