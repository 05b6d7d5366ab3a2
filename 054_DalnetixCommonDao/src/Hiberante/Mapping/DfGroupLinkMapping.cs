/*
 * Maps DfGroupLink rows in T0062_DFGROUPLINK, tying a LinkBeKey value to one DfGroup.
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
    public class DfGroupLinkMapping : BaseMap<DfGroupLink>
    {
        public DfGroupLinkMapping() : base(62, Cluster.VersionId_1, true, true)
        {
            Table("`T0062_DFGROUPLINK`");
            Schema("dbo");
            Map(x => x.LinkBeKey).Column("LINKBEKEY_0062");
            // Not.Nullable makes ID_0060_DFGROUP required, so a link needs its DfGroup set before
            // saving; the group is loaded with a separate select rather than a join.
            References(x => x.DfGroup).Class(typeof(DfGroup)).Not.Nullable().Column("ID_0060_DFGROUP").Fetch.Select();
        }
    }
}
