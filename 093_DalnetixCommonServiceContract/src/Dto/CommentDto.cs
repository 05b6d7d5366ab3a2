/*
 * Immutable comment record holding author, format, HTML and plain bodies, resolve and delete
 * state, and nested Replies that form a thread tree.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public record CommentDto(Guid Id, Guid? ParentId, Guid AuthorId, string AuthorName,
        CommentFormat Format, string Html, string Plain, string State,
        Guid? ResolvedById, string ResolvedByName, DateTime? ResolvedOn,
        bool IsDeleted, string DeletedByName, bool IsSealed, bool HasHistory,
        DateTime AddDate, IList<CommentDto> Replies);
}
