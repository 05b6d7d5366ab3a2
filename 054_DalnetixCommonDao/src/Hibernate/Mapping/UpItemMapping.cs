/*
 * Maps UpItem, an item inside an UpGroup. It stores display, sort, list and default-value columns,
 * several flags, dynamic SQL and formula text, and dependency columns. It links to its type, its
 * group and three other UpItems, and it exposes the value rows recorded against it as an inverse
 * bag.
 */
using FluentNHibernate.Mapping;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
    public class UpItemMapping : BaseMap<UpItem>
    {
        public UpItemMapping()
            : base(141u, Cluster.VersionId_3, true, true)
        {
            Table("`T0141_UPITEM`");
            Schema("dbo");
            Map(x => x.Name).Column("NAME_0141");
            Map(x => x.Description).Column("DESCR_0141");
            Map(x => x.ListValues).Column("LISTVALUES_0141");
            Map(x => x.DefaultValue).Column("DEFAULTVALUE_0141");
            Map(x => x.Encrypted).Column("ENCRYPTED_0141");
            Map(x => x.LogHistory).Column("LOGHISTORY_0141");
            Map(x => x.Sorder).Column("SORDER_0141");
            Map(x => x.ShowInDetail).Column("SHOWINDETAIL_0141");
            Map(x => x.Key).Column("KEY_0141");
            Map(x => x.ShowNote).Column("SHOWNOTE_0141");
            Map(x => x.IsDynamic).Column("IS_DYNAMIC_0141");
            Map(x => x.DynamicSql).Column("DYNAMICSQL_0141");
            Map(x => x.DependsOnProfiles).Column("DEPENDSONPROFILES_0141");
            Map(x => x.DependsOnDfProfiles).Column("DEPENDSONDFPROFILES_0141");
            Map(x => x.DependsOnModules).Column("DEPENDSONMODULES_0141");
            Map(x => x.Formula).Column("FORMULA_0141");
            // Type is joined into the item query. The group and the three self-references each
            // load by a separate select.
            References(x => x.Type).Class(typeof (DramerexType)).Column("ID_0023_TYPE").Fetch.Join();
            References(x => x.Group).Class(typeof (UpGroup)).Column("ID_0140_UPGROUP").Fetch.Select();
            // Predecessor, Parent and FormulaTarget all point back into the UpItem table, so items
            // can form chains and trees. Each uses its own key column, and none is declared
            // not-null.
            References(x => x.Predecessor).Class(typeof (UpItem)).Column("ID_0141_PREDECESSOR").Fetch.Select();
            References(x => x.Parent).Class(typeof (UpItem)).Column("ID_0141_PARENT").Fetch.Select();
            References(x => x.FormulaTarget).Class(typeof (UpItem)).Column("ID_0141_FORMULA_TARGET").Fetch.Select();
            // The bag is inverse. UpValueBaseMapping maps its Item reference to this same
            // ID_0141_UPITEM column and owns the key, so values have to be saved through that side
            // to appear here.
            HasMany(x => x.Values).KeyColumn("ID_0141_UPITEM").Fetch.Select().Inverse().AsBag();
        }
    }
}
