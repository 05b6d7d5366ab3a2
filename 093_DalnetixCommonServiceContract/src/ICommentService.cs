/*
 * Contract for comment threads: reading threads, counts and history by root or comment id,
 * creating, replying, editing, resolving, reopening, deleting and sealing, and evaluating
 * permissions. Most calls take an optional CommentActionAuthorization defaulting to null; the
 * three writing calls also take an allowed editor mode defaulting to Both. Seal takes no
 * authorization.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.Common.Service.Contract
{
    public interface ICommentService
    {
        /// <summary>
        /// includeResolved defaults to true, so resolved threads are included unless a caller
        /// passes false.
        /// </summary>
        IList<Dto.CommentDto> GetThreads(IEnumerable<Guid> rootIds, bool includeResolved = true, CommentActionAuthorization? auth = null);

        Dto.CommentDto GetThread(Guid commentId, CommentActionAuthorization? auth = null);

        Guid GetRootId(Guid commentId);

        IList<Dto.CommentHistoryDto> GetHistory(Guid commentId, CommentActionAuthorization? auth = null);

        Dto.CommentCounts GetCounts(IEnumerable<Guid> rootIds, CommentActionAuthorization? auth = null);

        Dto.CommentDto CreateThread(Dto.CommentInput input, Dto.CommentEditorMode allowed = Dto.CommentEditorMode.Both, CommentActionAuthorization? auth = null);

        Dto.CommentDto Reply(Guid parentId, Dto.CommentInput input, Dto.CommentEditorMode allowed = Dto.CommentEditorMode.Both, CommentActionAuthorization? auth = null);

        Dto.CommentDto Edit(Guid commentId, Dto.CommentInput input, Dto.CommentEditorMode allowed = Dto.CommentEditorMode.Both, CommentActionAuthorization? auth = null);

        void Resolve(Guid commentId, CommentActionAuthorization? auth = null);

        void Reopen(Guid commentId, CommentActionAuthorization? auth = null);

        void Delete(Guid commentId, CommentActionAuthorization? auth = null);

        void Seal(IEnumerable<Guid> rootIds);

        bool IsSealed(Guid commentId);

        /// <summary>
        /// Returns a CommentPermissions flag set, so callers test individual rights by bit rather
        /// than by equality.
        /// </summary>
        CommentPermissions Evaluate(Guid? owner, CommentRoles roles);
    }
}
