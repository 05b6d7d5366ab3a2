using System;
using Dalnetix.Common.Domain;
using Dalnetix.Core;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using FluentNHibernate.Mapping;
using NHibernate.Mapping.ByCode;


namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    public class DfGroupMapping : BaseMap<DfGroup>
    {
        public DfGroupMapping() : base(60, Cluster.VersionId_3, true, true)
        {
            Table("`T0060_DFGROUP`");
            Schema("dbo");
            Map(x => x.Attributes).Column("ATTRIBS_0060");
            Map(x => x.Idno1).Column("IDNO1_0060");
            Map(x => x.Key).Column("KEY_0060");
            Map(x => x.Level).Column("LEVEL_0060");
            Map(x => x.Name).Column("NAME_0060");
            // Self-reference; nullable so top-level groups carry no parent.
            References(x => x.ParentGroup).Class(typeof(DfGroup)).Nullable().Column("ID_0060_PARENT").Fetch.Select();
            Map(x => x.Sorder).Column("SORDER_0060");
            // Inverse means the items own the ID_0060_DFGROUP foreign key, so adding to this bag alone
            // does not write the link; set DfItem.DfGroup instead.
            HasMany(x => x.DfItems).Inverse().Fetch.Select().AsBag().KeyColumn("ID_0060_DFGROUP");
        }
    }
}
