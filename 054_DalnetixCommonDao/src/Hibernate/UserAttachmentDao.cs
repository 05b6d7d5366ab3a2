/*
 * Returns active user attachments, optionally narrowed to one user and one attachment type.
 */
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using NHibernate.Criterion;
using System;
using System.Collections.Generic;

namespace Dalnetix.Common.Dao.Hibernate;

public class UserAttachmentDao : HibernateDao<UserAttachment>, IUserAttachmentDao
{
    public IList<UserAttachment> Search(Guid? userId, Guid? attachmentType)
    {
        var r = DoGetSession();
        var criteria = r.CreateCriteria<UserAttachment>();

        criteria.Add(Restrictions.Eq("Flag", ObjectState.Active));

        // A null userId or attachmentType skips that filter; with both null every active
        // attachment is returned.
        if (userId.HasValue)
            criteria.Add(Restrictions.Eq("UserId", userId.Value));

        if (attachmentType.HasValue)
            criteria.Add(Restrictions.Eq("AttachmentTypeId", attachmentType.Value));

        return criteria.List<UserAttachment>();
    }
}
