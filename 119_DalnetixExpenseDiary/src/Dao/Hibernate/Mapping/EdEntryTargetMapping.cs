/*
 * Maps EdEntryTarget rows in dbo T3003_EDENTRYTARGET. Each row is linked to one EdEntry through
 * ID_3002_EDENTRY, the column on which EdEntry's inverse Targets bag is keyed.
 */
using FluentNHibernate.Mapping;
using Dalnetix.ExpenseDiary.Dao.Contract.Domain;
using ED = Dalnetix.ExpenseDiary.Dao.Contract.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.ExpenseDiary.Dao.Hibernate.Mapping
{
    public class EdEntryTargetMapping : BaseMap<EdEntryTarget>
    {
        public EdEntryTargetMapping() : base(3003, Cluster.VersionId_1, true, true)
        {
            Table("`T3003_EDENTRYTARGET`");

            Schema("dbo");

            // Unlike the diary link on EdEntry, this reference is not marked Not.Nullable.
            References(x => x.EdEntry)
                .Class(typeof(ED.EdEntry))
                .Column("ID_3002_EDENTRY")
                .Fetch.Join();

            // Target and TargetType are mapped as plain values, not references, so no join is made
            // and no related object is loaded from these ID columns.
            Map(x => x.Target, "ID_0001_TARGET");

            Map(x => x.TargetType, "ID_0002_TARGET");

            Map(x => x.No, "NO_3003");

            Map(x => x.Name, "NAME_3003");

            Map(x => x.Idno1, "IDNO1_3003");

            Map(x => x.Ico, "ICO_3003");
        }
    }
}
