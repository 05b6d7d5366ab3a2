/*
 * Maps ToAttachment, a named attachment tied to one ToInstance, onto its dbo table.
 */
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.TOrder.Dao.Contract.Domain;

namespace Dalnetix.TOrder.Dao.Hibernate.Mapping
{
    public class ToAttachmentMapping : BaseMap<ToAttachment>
    {
        public ToAttachmentMapping()
            : base(177,Cluster.VersionId_1)
        {
            Table("T0177_TO_ATTACHMENT");
            Schema("dbo");

            // The binary data is kept as a plain id value rather than a mapped reference, so it is
            // not loaded with the attachment.
            Map(x => x.BinaryDataId, "ID_9140_BINARYDATA");
            Map(x => x.Name, "NAME_0177");

            References(x => x.ToInstance).Class(typeof(ToInstance)).Column("ID_0651_TOINSTANCE").Fetch.Select();
        }
    }
}
