/*
 * Queries active note attachments, optionally by note and by the owner of that note, and finds one
 * attachment by its binary data id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Criterion;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using NHibernate.SqlCommand;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class NoteAttachmentDao : HibernateDao<NoteAttachment>, INoteAttachmentDao
    {
        public IList<NoteAttachment> Search(Guid? noteId, DataOwnerInfo dataownerfilter = null)
        {
            ICriteria criteria = DoGetSession(true).CreateCriteria<NoteAttachment>();
            criteria.Add(Restrictions.Eq("Flag", ObjectState.Active));
            // A null noteId returns attachments of every note.
            if (noteId != null)
            {
                criteria.Add(Restrictions.Eq("Note.Id", noteId.Value));
            }
            if (dataownerfilter != null && dataownerfilter.HasRoles)
            {
                var dataOwnerSubQuery = DataOwnerCacheDao.GetDataOwnerSubQuery(dataownerfilter.Watcher, dataownerfilter.Roles);
                
                // Note is joined as alias n so the owner subquery can compare n.Owner.Id; when the
                // filter has no roles, this join is skipped.
                criteria.CreateAlias("Note", "n", JoinType.LeftOuterJoin).Add(Subqueries.PropertyIn("n.Owner.Id", dataOwnerSubQuery));
            }

            return criteria.List<NoteAttachment>();
        }

        public NoteAttachment FindByAttId(Guid id)
        {
            // Matches BinaryDataId rather than the attachment's own Id, and returns null when
            // nothing matches.
            return Query(true).FirstOrDefault(x => x.BinaryDataId == id);
        }
    }
}
