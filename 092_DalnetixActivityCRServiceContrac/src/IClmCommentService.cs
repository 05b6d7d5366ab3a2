using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.ActivityCR.Service.Contract
{
    /// <summary>
    /// Threaded review comments on media areas, with per-version dispositions for root findings.
    /// </summary>
    public interface IClmCommentService
    {
        IList<ClmCommentDto> List(ClmCommentScope scope, bool includeResolved = true);
        ClmCommentDto Add(ClmCommentAnchor anchor, CommentInput input);
        CommentDto Reply(Guid parentId, CommentInput input);
        CommentDto Edit(Guid commentId, CommentInput input);
        void Delete(Guid commentId);
        void Resolve(Guid commentId);
        void Reopen(Guid commentId);
        /// <summary>
        /// Disposition is recorded against a root comment and the prepared version it applies to.
        /// </summary>
        void SetDisposition(Guid rootCommentId, Guid preparedVersionId, string disposition, string? reason = null);
        IList<ClmCommentDispositionDto> GetDispositions(Guid preparedVersionId);
        // Delivery close loop — stamps the comments' round with the contract (null version) and
        // closes the round; automatic only once every finding has a disposition.
        void SealRound(Guid contractId);
        // Per-area permissions for the comment UI (add / reply / edit / edit-all / resolve) — the frontend
        // reads these and never recomputes role rules; the backend re-checks on every command.
        CommentPermissions GetPermissions(ClmCommentScope scope);
    }
}
