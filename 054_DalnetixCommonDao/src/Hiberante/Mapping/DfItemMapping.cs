/*
 * Maps DfItem rows in T0061_DFITEM: many scalar setting columns, a required parent DfGroup, an
 * optional Period, and two inverse bags of values and value history that point back through
 * ID_0061_DFITEM. Predecessor and ProductId are raw id columns, not entity references, so nothing
 * is loaded or cascaded for them.
 */
using System;
using Dalnetix.Common.Domain;
using Dalnetix.Core;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using FluentNHibernate.Mapping;
using NHibernate.Mapping.ByCode;


namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    public class DfItemMapping : BaseMap<DfItem>
    {
        public DfItemMapping() : base(61, Cluster.VersionId_3, true, true)
        {
            // Items belong to exactly one group through ID_0060_DFGROUP, the same column as the
            // key the group's DfItems bag uses.
            Table("`T0061_DFITEM`");
            Schema("dbo");
            Map(x => x.Attributes).Column("ATTRIBS_0061");
            Map(x => x.DataType).Column("DATATYPE_0061");
            Map(x => x.DependsOnModules).Column("DEPENDSONMODULES_0061");
            Map(x => x.DependsOnProfiles).Column("DEPENDSONPROFILES_0061");
            Map(x => x.DynamicSql).Column("DYNAMICSQL_0061");
            Map(x => x.HistoryInMonths).Column("HISTORYINMONTHS_0061");
            Map(x => x.HistoryItemCount).Column("HISTORYITEMCOUNT_0061");
            Map(x => x.Idno1).Column("IDNO1_0061");
            Map(x => x.IsDynamic).Column("IS_DYNAMIC_0061");
            Map(x => x.Key).Column("KEY_0061");
            Map(x => x.LogHistory).Column("LOGHISTORY_0061");
            Map(x => x.Name).Column("NAME_0061");
            // Predecessor is a plain column holding an item id, so no other DfItem is loaded
            // through it.
            Map(x => x.Predecessor).Column("ID_0061_PREDECESSOR");
            Map(x => x.ReadOnly).Column("READONLY_0061");
            Map(x => x.Searchable).Column("SEARCHABLE_0061");
            Map(x => x.ShowOnCard).Column("SHOWONCARD_0061");
            Map(x => x.Sorder).Column("SORDER_0061");
            Map(x => x.ValueList).Column("VALUELIST_0061");
            Map(x => x.ProductId).Column("ID_0600_PRODUCT");
            References(x => x.DfGroup).Class(typeof(DfGroup)).Not.Nullable().Column("ID_0060_DFGROUP").Fetch.Select();
            // Both bags are inverse. DfValueHistory and DfValue rows write ID_0061_DFITEM from
            // their own DfItem reference, so adding an object to one of these bags does not store
            // a link by itself.
            HasMany(x => x.DfValueHistory).Inverse().Fetch.Select().AsBag().KeyColumn("ID_0061_DFITEM");
            HasMany(x => x.DfValues).Inverse().Fetch.Select().AsBag().KeyColumn("ID_0061_DFITEM");
            // There is no Not.Nullable here, so ID_3800_PERIOD may be null; the Period is read
            // with a separate select rather than a join.
            References(x => x.Period).Class(typeof(Period)).Column("ID_3800_PERIOD").Fetch.Select();
        }
    }
}
