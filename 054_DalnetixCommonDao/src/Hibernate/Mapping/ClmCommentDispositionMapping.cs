/*
 * Maps a disposition and reason attached to a comment on a CLM presentation version. The comment,
 * version and author are kept as raw id columns.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
    public class ClmCommentDispositionMapping : BaseMap<ClmCommentDisposition>
    {
        public ClmCommentDispositionMapping()
            : base(358, Cluster.VersionId_1)
        {
            Table("`T0358_CLMCOMMENTDISPOSITION`");
            Schema("dbo");

            Map(x => x.CommentId).Column("ID_0071_COMMENT");
            Map(x => x.VersionId).Column("ID_0355_CLMPRESENTATIONVERSION");
            // ID_0355_CLMPRESENTATIONVERSION is mapped twice. The reference is ReadOnly, so only
            // the VersionId scalar is written, and setting Version alone saves nothing.
            References(x => x.Version).Class<CLMPresentationVersion>().Column("ID_0355_CLMPRESENTATIONVERSION").Fetch.Select().ReadOnly();
            Map(x => x.Disposition, "DISPOSITION_0358");
            Map(x => x.Reason, "REASON_0358");
            Map(x => x.AuthorId).Column("ID_0090_AUTHOR");
        }
    }
}
