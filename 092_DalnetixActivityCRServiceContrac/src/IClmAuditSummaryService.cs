using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Core.Dto;

namespace Dalnetix.ActivityCR.Service.Contract
{
    /// <summary>
    /// Read side of the media review audit for a project, media and optional version.
    /// </summary>
    public interface IClmAuditSummaryService
    {
        ClmAuditSummaryDto GetSummary(Guid projectId, Guid mediaId, Guid? versionId);
        IList<ClmAuditItemRefDto> ListItems(Guid projectId);
        IList<ClmAuditVersionRefDto> ListVersions(Guid mediaId);
        // Streams the version's BLOB so the Approved modal can show the media as a whole
        // (original for deviated configs, per-area crops for approved ones).
        ClmAuditFileDto GetFileAsApproved(Guid versionId);
    }
}
