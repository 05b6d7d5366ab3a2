/*
 * Maps TargetGroupOrgUnit rows, which tie an OrgUnit to a required DfItem with an editable window.
 * The window bounds go through UtcDateTimeTypeWithConversion, and the structure matches the user
 * editability mapping.
 */
using FluentNHibernate.Mapping;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Common.Domain;
using System;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
    public class TargetGroupOrgUnitMapping : BaseMap<TargetGroupOrgUnit>
    {
        public TargetGroupOrgUnitMapping() : base(3804u, Cluster.VersionId_1, true, true)
        {
            Table("`T3804_TARGETGROUPORGUNITREL`");
            Schema("dbo");
            Map(x => x.EditableFrom).Column("EDITABLEFROM_3804").CustomType<UtcDateTimeTypeWithConversion>();
            Map(x => x.EditableTo).Column("EDITABLETO_3804").CustomType<UtcDateTimeTypeWithConversion>();

            References(x => x.OUnit).Class(typeof(OrgUnit)).Column("ID_0100_ORGUNIT").Fetch.Select();
            // Only DfItem is declared not-null, so a row may lack an org unit but the mapping
            // demands a DfItem on every row.
            References(x => x.DfItem).Class(typeof(DfItem)).Not.Nullable().Column("ID_0061_DFITEM").Fetch.Select();
        }
    }
}
