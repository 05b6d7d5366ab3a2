/*
 * Maps EdEntryTypeUpGroup to dbo T3018_EDENTRYTYPE_UPGROUP. Each row links an UpGroup to a
 * DramerexType entry type and, optionally, to an EdEntryDescription, and all three are loaded by
 * join together with the row.
 */
using FluentNHibernate.Mapping;
using Dalnetix.ExpenseDiary.Dao.Contract.Domain;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.ExpenseDiary.Dao.Hibernate.Mapping
{
    public class EdEntryTypeUpGroupMapping : BaseMap<EdEntryTypeUpGroup>
    {
        public EdEntryTypeUpGroupMapping() : base(3018, Cluster.VersionId_1, true, true)
        {
            Table("`T3018_EDENTRYTYPE_UPGROUP`");

            Schema("dbo");

            References(x => x.UpGroup)
                .Class(typeof(UpGroup))
                .Not.Nullable()
                .Column("ID_0140_UPGROUP")
                .Fetch.Join();

            // This is the only optional link here: a row may have no description, while UpGroup
            // and EdEntryType are both required.
            References(x => x.EdEntryDescription)
                .Class(typeof(EdEntryDescription))
                .Nullable()
                .Column("ID_3006_EDENTRYDESCRIPTION")
                .Fetch.Join();

            References(x => x.EdEntryType)
                .Class(typeof(DramerexType))
                .Not.Nullable()
                .Column("ID_0023_EDENTRYTYPE")
                .Fetch.Join();
        }
    }
}
