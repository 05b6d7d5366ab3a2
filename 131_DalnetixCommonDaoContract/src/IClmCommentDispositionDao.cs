/*
 * Adds a listing of ClmCommentDisposition rows per version and a lookup of the single disposition
 * for a comment and version pair.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using System;
using System.Collections.Generic;

namespace Dalnetix.Common.Dao.Contract
{
    public interface IClmCommentDispositionDao : IDao<ClmCommentDisposition>
    {
        IList<ClmCommentDisposition> ListForVersion(Guid versionId);

        ClmCommentDisposition Find(Guid commentId, Guid versionId);
    }
}
