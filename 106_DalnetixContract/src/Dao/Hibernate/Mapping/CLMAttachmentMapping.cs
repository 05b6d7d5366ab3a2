/*
 * Maps CLMAttachment to table T3132_CLMATTACHMENT and links it to a questionnaire, a contract and
 * a presentation version, each loaded by a separate select.
 */
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Common.Domain;

namespace Dalnetix.Contract.Dao.Hibernate.Mapping
{
    public class CLMAttachmentMapping : BaseMap<CLMAttachment>
    {
        public CLMAttachmentMapping() : base(3132, Cluster.VersionId_1, true, true)
        {
            Table("T3132_CLMATTACHMENT");
            Schema("dbo");

			References(x => x.Questionaire).Class<StdQuestionaire>().Column("ID_0300_STDQUESTIONAIRE").Fetch.Select();
            References(x => x.Contract).Class<ContractDomain>().Column("ID_3100_CONTRACT").Fetch.Select();

            // Only this reference is declared Nullable, so an attachment may have no version.
            References(x => x.Version).Class<CLMPresentationVersion>().Nullable().Column("ID_0355_VERSION").Fetch.Select();
        }
    }
}
