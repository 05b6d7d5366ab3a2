/*
 * Maps a comment placed on a slide of a CLM presentation version. It stores the comment, contract
 * and version ids and the comment's position and size on the slide.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
    public class ClmCommentMapping : BaseMap<ClmComment>
    {
        public ClmCommentMapping()
            : base(356, Cluster.VersionId_1)
        {
            Table("`T0356_CLMCOMMENT`");
            Schema("dbo");

            Map(x => x.CommentId).Column("ID_0071_COMMENT");
            Map(x => x.ContractId).Column("ID_3100_CONTRACT");
            Map(x => x.VersionId).Column("ID_0355_CLMPRESENTATIONVERSION");
            // As with VersionId above, this read-only reference shares its column, so writes go
            // through VersionId. Version may be null when no version id is set.
            References(x => x.Version).Class<CLMPresentationVersion>().Nullable().Column("ID_0355_CLMPRESENTATIONVERSION").Fetch.Select().ReadOnly();
            Map(x => x.SlideId, "SLIDEID_0356");
            Map(x => x.PosX, "POS_X_0356");
            Map(x => x.PosY, "POS_Y_0356");
            Map(x => x.PosW, "POS_W_0356");
            Map(x => x.PosH, "POS_H_0356");
        }
    }
}
