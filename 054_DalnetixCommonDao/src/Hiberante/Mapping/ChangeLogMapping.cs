/*
 * Maps ChangeLog to T9200_CHANGELOG. Each entry records which table and record changed and the
 * change type. The per-column details are held in T9205 rows that point back here.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    /// <summary>
    /// Maps change-log.
    /// </summary>
    public class ChangeLogMapping : BaseMap<ChangeLog>
    {
        public ChangeLogMapping() : base(9200, Cluster.VersionId_1, true, true)
        {
            this.Table("`T9200_CHANGELOG`");
            this.Schema("dbo");
            _ = this.Map(x => x.TableId).Column("TAB_ID_9200");
            _ = this.Map(x => x.RecordId).Column("REC_ID_9200");
            _ = this.Map(x => x.ChangeType).Column("CHANGETYPE_9200");
        }
    }
}
