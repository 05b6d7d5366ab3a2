using System;
using System.Collections.Generic;
using Dalnetix.Core.Dto;

namespace Dalnetix.ActivityCR.Service.Contract.Dto
{
    /// <summary>
    /// The "Audit & Version History" export bundle for one CLM item, read-only.
    /// </summary>
    public class ClmAuditSummaryDto
    {
        /// <summary>
        /// ProjectId and MediaId together identify the item this bundle describes.
        /// </summary>
        public Guid ProjectId { get; set; }

        public Guid MediaId { get; set; }

        /// <summary>What the caller opened — a single version, or the newest leaf when absent.</summary>
        public Guid? VersionId { get; set; }

        public ClmAuditItemBlockDto Item { get; set; }

        public ClmAuditIdentifiersBlockDto Identifiers { get; set; }

        /// <summary>Items referenced by this summary.</summary>
        public IList<ClmAuditItemRefDto> Items { get; set; } = new List<ClmAuditItemRefDto>();

        /// <summary>Every version of this item.</summary>
        public IList<ClmAuditVersionRefDto> Versions { get; set; } = new List<ClmAuditVersionRefDto>();

        /// <summary>Approval actions recorded against this version, oldest first.</summary>
        public IList<ClmAuditApprovalRowDto> Approvals { get; set; } = new List<ClmAuditApprovalRowDto>();

        /// <summary>The launch-setting snapshot taken at the approval that published this version.</summary>
        public IList<ClmAuditManifestRowDto> ManifestAsApproved { get; set; } = new List<ClmAuditManifestRowDto>();

        /// <summary>
        /// Filled only when CommentsAvailable is true. An empty list with CommentsAvailable false
        /// means comments were not loaded, not that none exist.
        /// </summary>
        public IList<ClmAuditCommentRowDto> Comments { get; set; } = new List<ClmAuditCommentRowDto>();

        /// <summary>True when a Version Archive ("File as approved") attachment exists for the selected version.</summary>
        public bool FileAsApprovedAvailable { get; set; }

        /// <summary>
        /// Lets a reader tell "no comments" apart from "comments not included" in the Comments
        /// list.
        /// </summary>
        public bool CommentsAvailable { get; set; }
    }

    /// <summary>
    /// One entry in the summary's Items list. The inherited Id is the item's id.
    /// </summary>
    public class ClmAuditItemRefDto : ObjectWithIdDto
    {
        public string Name { get; set; }

        public string JobCodeRoot { get; set; }

        public string PublishedVersion { get; set; }

        public string CurrentState { get; set; }
    }

    /// <summary>
    /// One version row. Seq orders the versions, and Version is display text.
    /// </summary>
    public class ClmAuditVersionRefDto : ObjectWithIdDto
    {
        /// <summary>
        /// Sort by Seq rather than Version, because Version is a string and "10.0" sorts before
        /// "9.0" as text.
        /// </summary>
        public int Seq { get; set; }

        public string Version { get; set; }

        public bool IsMajor { get; set; }

        public string StateCode { get; set; }

        public bool IsPublished { get; set; }

        public bool IsLegacyBaseline { get; set; }

        public DateTime? DateOfPreparation { get; set; }
    }

    /// <summary>
    /// Header block describing the selected version, or the newest leaf when VersionId is null.
    /// </summary>
    public class ClmAuditItemBlockDto
    {
        public string ItemName { get; set; }

        public string JobCode { get; set; }

        public string Version { get; set; }

        public DateTime? DateOfPreparation { get; set; }

        public string CurrentState { get; set; }

        /// <summary>The approval that moved the version to published, null when not yet approved.</summary>
        public DateTime? ApprovedOn { get; set; }

        public bool IsLegacyBaseline { get; set; }
    }

    /// <summary>
    /// Cross-references for the selected version. Each link object is null when no such link
    /// exists.
    /// </summary>
    public class ClmAuditIdentifiersBlockDto
    {
        public string ProjectNumber { get; set; }

        public Guid ProjectContractId { get; set; }

        public string DigiSignRef { get; set; }

        /// <summary>The parent reference project, when one is set.</summary>
        public ClmAuditRefLinkDto ParentReferenceProject { get; set; }

        /// <summary>The version this version was derived from, when one exists.</summary>
        public ClmAuditVersionLinkDto PreviousVersion { get; set; }

        /// <summary>The version derived from this one, when one exists — only when this version has been derived again.</summary>
        public ClmAuditVersionLinkDto NextVersion { get; set; }
    }

    public class ClmAuditRefLinkDto
    {
        public Guid Id { get; set; }

        public string Label { get; set; }
    }

    public class ClmAuditVersionLinkDto
    {
        public Guid VersionId { get; set; }

        public string Version { get; set; }
    }

    /// <summary>
    /// One approval action. ActedOn has no null, so every row records a time.
    /// </summary>
    public class ClmAuditApprovalRowDto
    {
        public string Approver { get; set; }

        /// <summary>
        /// Null when the approver does not map to a user record. Approver still carries the name.
        /// </summary>
        public Guid? ApproverUserId { get; set; }

        /// <summary>Project role of the approver, empty when the approver is no project participant.</summary>
        public string Role { get; set; }

        /// <summary>Approved, Rejected, Withdrawn or Abstained.</summary>
        public string Verdict { get; set; }

        public string ToState { get; set; }

        public DateTime ActedOn { get; set; }

        public string SignatureReference { get; set; }

        /// <summary>The approver's note; rejection and withdrawal have one by obligation.</summary>
        public string Note { get; set; }
    }

    /// <summary>
    /// One launch setting. ValueAtApproval is the snapshot value and CurrentValue is the live
    /// value.
    /// </summary>
    public class ClmAuditManifestRowDto
    {
        public string Group { get; set; }

        public string Setting { get; set; }

        public string ValueAtApproval { get; set; }

        /// <summary>
        /// Flags a difference between ValueAtApproval and CurrentValue.
        /// </summary>
        public bool ChangedSinceApproval { get; set; }

        public string CurrentValue { get; set; }
    }

    public class ClmAuditCommentRowDto
    {
        public string Screen { get; set; }

        public string Author { get; set; }

        public string Comment { get; set; }

        public string ResolvedBy { get; set; }

        public DateTime? ResolvedOn { get; set; }
    }

    /// <summary>
    /// Downloadable file, such as the "File as approved" archive, with its media type for the
    /// response.
    /// </summary>
    public class ClmAuditFileDto
    {
        public byte[] Content { get; set; }

        public string FileName { get; set; }

        public string ContentType { get; set; }
    }
}
