/*
 * Maps EdEntryAttachment: a BinaryDataId and a Name, with the owning EdEntry fetched by Select, a
 * separate query, unlike the join fetches elsewhere.
 */
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.ExpenseDiary.Dao.Hibernate.Mapping
{
    public class EdEntryEdEntryAttachmentMapping : BaseMap<Contract.Domain.EdEntryAttachment>
    {
        public EdEntryEdEntryAttachmentMapping()
            : base(174)
        {
            Table("`T0174_ED_ATTACHMENT`");
            Schema("dbo");
            Map(x => x.BinaryDataId, "ID_9140_BINARYDATA");
            Map(x => x.Name, "NAME_0174");
            References(x => x.EdEntry).Class(typeof(Contract.Domain.EdEntry)).Column("ID_3002_EDENTRY").Fetch.Select();
        }
    }
}
