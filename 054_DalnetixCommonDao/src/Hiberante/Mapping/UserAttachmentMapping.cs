/*
 * Maps UserAttachment to dbo.T0173_USER_ATTACHMENT, keeping the user, attachment type and binary
 * data as raw id columns rather than entity references, so loading an attachment runs no further
 * queries for them.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    public class UserAttachmentMapping : BaseMap<UserAttachment>
    {
        public UserAttachmentMapping()
            : base(173, Cluster.VersionId_1, true, true)
        {
            Table("`T0173_USER_ATTACHMENT`");
            Schema("dbo");
            Map(x => x.UserId).Column("ID_0090_USER");
            Map(x => x.AttachmentTypeId).Column("ID_0023_TYPE");
            Map(x => x.BinaryDataId).Column("ID_9140_BINARYDATA");
            Map(x => x.Name).Column("NAME_0173");
        }
    }
}
