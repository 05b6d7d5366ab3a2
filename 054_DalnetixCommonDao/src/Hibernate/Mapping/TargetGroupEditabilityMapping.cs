/*
 * Maps TargetGroupEditability rows, which tie a User to a DfItem with an editable window. Both
 * window bounds pass through UtcDateTimeTypeWithConversion, and both references are loaded by a
 * separate select.
 */
using FluentNHibernate.Mapping;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Common.Domain;
using System;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
    public class TargetGroupEditabilityMapping : BaseMap<TargetGroupEditability>
    {
        public TargetGroupEditabilityMapping() : base(3805u, Cluster.VersionId_1, true, true)
        {
            Table("`T3805_TARGETGROUPUSEREDITABILITY`");
            Schema("dbo");
            Map(x => x.From).Column("EDITABLEFROM_3805").CustomType<UtcDateTimeTypeWithConversion>();
            Map(x => x.To).Column("EDITABLETO_3805").CustomType<UtcDateTimeTypeWithConversion>();

            References(x => x.User).Class(typeof(User)).Column("ID_0090_USER").Fetch.Select();
            // Unlike the User link, the DfItem link is declared not-null, so the mapping requires
            // every row to reference a DfItem.
            References(x => x.DfItem).Class(typeof(DfItem)).Not.Nullable().Column("ID_0061_DFITEM").Fetch.Select();
        }
    }
}
