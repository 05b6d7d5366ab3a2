/*
 * Maps CoAttachment to the quoted table T3131_CONTRACTATTACHMENT, holding a name, the owning
 * contract and a binary data id that is kept as a plain column rather than a reference.
 */
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Contract.Dao.Hibernate.Mapping;

public class CoAttachmentMapping : BaseMap<CoAttachment>
{
    public CoAttachmentMapping()
        : base(3131, Cluster.VersionId_1, true, true)
    {
        Table("`T3131_CONTRACTATTACHMENT`");
        Schema("dbo");

        References(x => x.Contract).Class(typeof(ContractDomain)).Column("ID_3100_CONTRACT").Fetch.Select();

        Map(x => x.BinaryDataId, "ID_9140_BINARYDATA");
        Map(x => x.Name, "NAME_3131");        
    }
}
