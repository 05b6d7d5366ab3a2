/*
 * Adds to IDao<ActivityAttachment> a lookup of one attachment per activity id, with an optional
 * DataOwnerInfo filter, and a bool-returning rename.
 */
using System;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Dao.Contract
{
    public interface IActivityAttachmentDao : IDao<ActivityAttachment>
    {
        ActivityAttachment FindByActivityId(Guid activityId, DataOwnerInfo dataownerfilter = null);

        bool Rename(Guid id, string name);
    }
}
