using Dalnetix.Common.Service.Contract;
using System;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// COmment disposition aka comment states
    /// </summary>
    public class ClmCommentDisposition : Core.Domain.BaseObject
    {
        /// <summary>
        /// Stamps the ClmCommentDisposition type number; one entry holds a comment's state and
        /// reason for one version.
        /// </summary>
        public ClmCommentDisposition()
        {
            BeTypeNumber = (int)BeTypes.ClmCommentDisposition;
        }

        /// <summary>
        /// Id of the comment
        /// </summary>
        public virtual Guid CommentId { get; set; }

        /// <summary>
        /// Version of the comment
        /// </summary>
        public virtual CLMPresentationVersion Version { get; set; }

        /// <summary>
        /// Id of a CLM version of comment
        /// </summary>
        public virtual Guid VersionId { get; set; }

        /// <summary>
        /// ClM disposition of the audit report i.e. Open, Aknowledged, Escalated, Closed
        /// </summary>
        public virtual string Disposition { get; set; }

        /// <summary>
        /// Reason for that status
        /// </summary>
        public virtual string Reason { get; set; }

        /// <summary>
        /// Id of the user that created this entity.
        /// </summary>
        public virtual Guid AuthorId { get; set; }
    }
}
