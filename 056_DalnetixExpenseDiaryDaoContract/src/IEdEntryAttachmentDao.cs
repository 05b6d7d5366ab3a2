/*
 * Data access for EdEntryAttachment. Search takes a nullable edid and a typeKey that defaults to
 * null, and FindByAttId takes a single id.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dao;
using Dalnetix.ExpenseDiary.Dao.Contract.Domain;

namespace Dalnetix.ExpenseDiary.Dao.Contract
{
    public interface IEdEntryAttachmentDao : IDao<EdEntryAttachment>
    {
        IList<EdEntryAttachment> Search(Guid? edid,string typeKey = null);

        EdEntryAttachment FindByAttId(Guid id);
    }
}
