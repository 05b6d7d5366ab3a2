using System;
using System.Collections.Generic;

namespace Dalnetix.Common.Service.Contract
{
    /// <summary>
    /// CLM implements this per anchor type (Presentation, ...). The MSA
    /// library is dumb about who owns the comment data and how the sealing
    /// condition is defined — it just asks.
    /// </summary>
    public interface ICommentBinding<TAnchor> where TAnchor : class
    {
        // Registry key — must match the <c>Key</c> the consuming application
        // passes to <c>services.RegisterCommentBinding(KEY, ...)</c>.
        // Choose values that fit your own namespace and stay stable for the
        // life of the data they tag (they're persisted on every comment).
        string Key { get; }
        // Value the MSA library persists in the *Comment.Section
        // column (nvarchar(255)) on every comment that anchors against this
        // anchor type. Must match Dalnetix.Commons.AuditSections entries
        // exactly (case-sensitive) so callers can filter comments via
        // AuditSections.All.
        string AuditSection { get; }

        /// <summary>Create the persistence row that anchors this root comment.</summary>
        void Bind(Guid rootCommentId, TAnchor anchor);

        /// <summary>All root comment ids anchored to this anchor.</summary>
        IList<Guid> ListRoots(TAnchor anchor);

        /// <summary>Whether any underlying presentation is approved.</summary>
        bool IsSealed(TAnchor anchor);
    }
}
