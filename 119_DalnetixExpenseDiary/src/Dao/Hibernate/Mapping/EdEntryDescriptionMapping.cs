/*
 * Maps EdEntryDescription to its table: an entry-type id, the Description text and the Sorder
 * value, each a plain column with no references.
 */
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.ExpenseDiary.Dao.Hibernate.Mapping
{
    public class EdEntryDescriptionMapping : BaseMap<Contract.Domain.EdEntryDescription>
    {
        public EdEntryDescriptionMapping() : base(3006)
        {
            Table("`T3006_EDENTRYDESCRIPTION`");
            Schema("dbo");
            Map(x => x.EntryType, "ID_0023_ENTRYTYPE");
            Map(x => x.Description, "DESCRIPTION_3006");
            Map(x => x.Sorder, "SORDER_3006");
        }
    }
}
