namespace Dalnetix.ActivityCR.Service.Contract
{
    /// <summary>
    /// CLM Version Control v1: snapshot versions, edit modes (plugin-logic),
    /// the published/approved pointer moved by MLR_APPROVED, and the stamping decision
    /// for delivery.
    /// </summary>
    public interface IClmVersionService
    {
        bool IsUnderMlr(Guid mediaId);
        // Ensures media has a Baseline v1 snapshot; backfills legacy media/contracts.
        ClmVersionRef EnsureBaselineVersion(Guid mediaId);
        // Creates + publishes a new version from a zip edit.
        ClmVersionRef CreateDraftVersion(Guid mediaId, byte[] data, string mediaType, string? url, string? manifest, byte[] icon);
        // Publishes an existing version (the MLR_APPROVED side effect).
        ClmVersionRef PublishVersion(Guid mediaId, Guid contractId);
        ClmVersionRef GetPublished(Guid mediaId);
        void AuditMlrTransition(Guid contractId, string verdict, Guid approverUserId, string? note);
        ClmDownloadDecision GetDownloadDecision(Guid mediaId, bool blockUnstamped);
    }
}
