/*
 * Maps ToTemplate to the quoted table T0650_TOTEMPLATE in schema dbo: two plain columns, two
 * many-to-one links to the DramerexType lookup, and two child collections, with every link loaded
 * by a separate select rather than a join.
 */
using Dalnetix.TOrder.Dao.Contract.Domain;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Common.Domain;

namespace Dalnetix.TOrder.Dao.Hibernate.Mapping
{
    public class ToTemplateMapping : BaseMap<ToTemplate>
    {
        public ToTemplateMapping()
            : base(0x28A, 3, true, true)
        {
            // The backticks make NHibernate quote the table name in the SQL it generates.
            Table("`T0650_TOTEMPLATE`");
            Schema("dbo");
            Map(x => x.Name, "NAME_0650");
            Map(x => x.Sorder, "SORDER_0650");
            References(x => x.FsmType)
                .Class(typeof(DramerexType))
                .Column("ID_0023_FSMTYPE")
                .Fetch.Select();
            References(x => x.TemplateType)
                .Class(typeof(DramerexType))
                .Column("ID_0023_TEMPLATETYPE")
                .Fetch.Select();
            // Instances and Items are inverse bags that share the key column name
            // ID_0650_TOTEMPLATE, so adding to either collection writes no key. The key is stored
            // only from the child side, and the bags keep no order and allow duplicates.
            HasMany(x => x.Instances)
                .KeyColumn("ID_0650_TOTEMPLATE")
                .Inverse()
                .Fetch.Select()
                .AsBag();
            HasMany(x => x.Items)
                .KeyColumn("ID_0650_TOTEMPLATE")
                .Inverse()
                .Fetch.Select()
                .AsBag();
        }
    }
}
