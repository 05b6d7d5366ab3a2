/*
 * Maps InstitutionAttachment rows in T0172_INSTITUTION_ATTACHMENT: a name, the institution, binary
 * data and owner as raw ids, and an optional StdQnrResult reference.
 */
using System;
using Dalnetix.Common.Domain;
using Dalnetix.Core;
using Dalnetix.Core.Dao.Hibernate;


namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    public class InstitutionAttachmentMapping : BaseMap<InstitutionAttachment>
    {
        public InstitutionAttachmentMapping() : base(172, Cluster.VersionId_1, true, true)
        {
            Table("`T0172_INSTITUTION_ATTACHMENT`");
            Schema("dbo");
            Map(x => x.InstitutionId).Column("ID_0012_INSTITUTION");
            Map(x => x.BinaryDataId).Column("ID_9140_BINARYDATA");
            Map(x => x.Name).Column("NAME_0172");
            // Nullable allows an attachment without a StdQnrResult. InstitutionId and BinaryDataId
            // are plain columns, so neither the institution nor the binary data is loaded along
            // with the attachment.
            References(x => x.StdQnrResult).Class(typeof(StdQnrResult)).Nullable().Column("ID_0301_STDQNRRESULT").Fetch.Select();
            Map(x => x.OwnerId).Column("ID_0090_OWNER");
        }
    }
}
