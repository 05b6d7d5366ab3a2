/*
 * Maps ChangeLogColumn to T9205_CHANGELOG_COLUMN. Each row records one changed column of a
 * change-log entry as old and new values and old and new ids.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    /// <summary>
    /// Maps changes logged for columns
    /// </summary>
    public class ChangeLogColumnMapping : BaseMap<ChangeLogColumn>
    {
        public ChangeLogColumnMapping() : base(9205, Cluster.VersionId_1, true, true)
        {
            this.Table("`T9205_CHANGELOG_COLUMN`");
            this.Schema("dbo");
            // Every column change must belong to a ChangeLog. The link is not-null and runs only
            // from this side, since ChangeLogMapping declares no collection.
            _ = this.References(x => x.ChangeLog).Class(typeof(ChangeLog)).Not.Nullable().Column("ID_9200_CHANGELOG").Fetch.Select();
            _ = this.Map(x => x.ColumnName).Column("COL_NAME_9205");
            _ = this.Map(x => x.OldValue).Column("VAL_OLD_9205");
            _ = this.Map(x => x.NewValue).Column("VAL_NEW_9205");
            _ = this.Map(x => x.OldId).Column("ID_OLD_9205");
            _ = this.Map(x => x.NewId).Column("ID_NEW_9205");
        }
    }
}
