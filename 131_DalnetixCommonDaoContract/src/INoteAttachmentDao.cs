/*
 * Adds a search of NoteAttachment rows by nullable note id, with an optional DataOwnerInfo filter,
 * and a lookup by attachment id.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using System;
using System.Collections.Generic;

namespace Dalnetix.Common.Dao.Contract
{
    public interface INoteAttachmentDao : IDao<NoteAttachment>
    {
        IList<NoteAttachment> Search(Guid? noteId, DataOwnerInfo dataownerfilter = null);
        NoteAttachment FindByAttId(Guid id);
    }
}
