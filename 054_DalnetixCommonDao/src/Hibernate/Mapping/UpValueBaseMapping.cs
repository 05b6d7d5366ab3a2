/*
 * Maps the shared value table for UpValueBase and its subclasses. It holds the common data, note
 * and value columns plus item and owner references, and it sorts rows into subclasses with a
 * computed discriminator.
 */
using FluentNHibernate.Mapping;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
    public class UpValueBaseMapping : BaseMap<UpValueBase>
    {
        public UpValueBaseMapping() : base(142u, Cluster.VersionId_1, true, true)
        {
            Table("`T0142_UPVALUE`");
            Schema("dbo");
            Map(x => x.Data).Column("ID_9140_DATA");
            Map(x => x.Note).Column("NOTE_0142");
            Map(x => x.Value).Column("VALUE_0142");

            References(x => x.Item).Column("ID_0141_UPITEM").Class(typeof(UpItem)).Fetch.Select();
            References(x => x.Owner).Column("ID_0090_OWNER").Class(typeof(User)).Fetch.Select();

            // The discriminator is a SQL formula, not a stored column. Rows with ID_3002_EDENTRY
            // set yield 'UPGROUP_EDENTRY' and all others yield 'UPGROUP_USER', the value
            // UpValueMapping claims. A saved row therefore reads back as whatever subclass its
            // ID_3002_EDENTRY value implies.
            DiscriminateSubClassesOnColumn("")
                .Formula($"(SELECT CASE WHEN ID_3002_EDENTRY IS NOT NULL THEN 'UPGROUP_EDENTRY' WHEN ID_3002_EDENTRY IS NULL THEN 'UPGROUP_USER' END)");
        }
    }
}
