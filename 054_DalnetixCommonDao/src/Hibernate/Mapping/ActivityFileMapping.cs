/*
 * Maps a file record tied to an activity and a CLM presentation. It stores a resource id, an
 * expiry time, the first and last access times and an access count.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
    public class ActivityFileMapping : BaseMap<ActivityFile>
    {
        public ActivityFileMapping()
            : base(210, Cluster.VersionId_1)
        {
            Table("`T0210_ACTIVITY_FILE`");
            Schema("dbo");

            Map(x => x.ResourceId, "RESOURCE_ID_0210");
            Map(x => x.ValidUntil, "VALID_UNTIL_0210");
            Map(x => x.AccessFirst, "ACCESSED_FIRST_0210");
            Map(x => x.AccessLast, "ACCESSED_LAST_0210");
            Map(x => x.AccessCount, "ACCESSED_COUNT_0210");
            References(x => x.Activity).Class<Activity>().Column("ID_0200_ACTIVITY").Fetch.Select();
            // Both references load through separate selects instead of joins, so reading file rows
            // does not pull in the activity or presentation tables.
            References(x => x.ClmPresentation).Class<CLMPresentation>().Column("ID_0350_CLMPRESENTATION").Fetch.Select();
        }
    }
}
