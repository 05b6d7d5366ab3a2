using System;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.ActivityCR.Service.Contract
{
    /// <summary>The focus anchor of a CLMeeting comment.</summary>
    public sealed record ClmCommentAnchor(
        Guid ContractId,
        Guid? VersionId,
        string? SlideId,
        double? PosX,
        double? PosY,
        double? PosW,
        double? PosH);

    /// <summary>Contract/version/slide scope for comment queries.</summary>
    public sealed record ClmCommentScope(Guid ContractId, Guid? VersionId = null, string? SlideId = null);

    /// <summary>
    /// A CLMeeting comment with its focus anchor and the caller's per-item permission flags.
    /// </summary>
    public sealed record ClmCommentDto(
        CommentDto Comment,
        ClmCommentAnchor Anchor,
        CommentPermissions Permissions = CommentPermissions.None);

    /// <summary>MLR comment disposition.</summary>
    public sealed record ClmCommentDispositionDto(
        Guid Id,
        Guid CommentId,
        Guid VersionId,
        string Disposition,
        string? Reason,
        Guid AuthorId,
        string AuthorName,
        DateTime AddDate);

    /// <summary>Minimal content-version reference for version-switch resolution.</summary>
    public sealed record ClmVersionRef(Guid Id, string Version, int Seq, bool IsMajor);

    /// <summary>
    /// Result of the download decision: whether the version is MLR-signed, the stamped
    /// content to serve, and whether the download is blocked.
    /// </summary>
    public sealed record ClmDownloadDecision(bool IsMlr, byte[]? StampedContent, bool Blocked);
}
