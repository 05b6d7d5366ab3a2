/*
 * Maps an attachment of an activity: its name and type, plus references to the owning activity and
 * to the row holding the binary content.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
    public class ActivityAttachmentMapping : BaseMap<ActivityAttachment>
    {
        public ActivityAttachmentMapping()
            : base(178, Cluster.VersionId_1)
        {
            Table("`T0178_ACTIVITY_ATTACHMENT`");
            Schema("dbo");

            Map(x => x.Name, "NAME_0178");
            Map(x => x.AttachmentType, "ATT_TYPE_0178");
            References(x => x.Activity).Class<Activity>().Column("ID_0200_ACTIVITY").Fetch.Select();
            // Select fetching keeps the binary row out of the attachment query; it is read with a
            // separate select rather than joined in.
            References(x => x.BinaryData).Class<BinaryData>().Column("ID_9140_BINARYDATA").Fetch.Select();
        }
    }
}
