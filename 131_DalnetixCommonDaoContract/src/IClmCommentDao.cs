/*
 * Adds a ClmComment lookup by comment id and a listing of root comment ids per contract, with an
 * optional version and a slide id.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using System;
using System.Collections.Generic;

namespace Dalnetix.Common.Dao.Contract
{
    public interface IClmCommentDao : IDao<ClmComment>
    {
        ClmComment FindByCommentId(Guid commentId);
        System.Collections.Generic.IList<System.Guid> ListRootIds(Guid contractId, Guid? versionId, string slideId);
    }
}
