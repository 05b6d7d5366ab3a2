/*
 * Maps DfValueHistory rows in T0065_DFVALUEHISTORY. Each row records a value, a change flag, a
 * change date and a change user for a required DfItem. The item's inverse DfValueHistory bag is
 * filled from this ID_0061_DFITEM reference.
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
    public class DfValueHistoryMapping : BaseMap<DfValueHistory>
    {
        public DfValueHistoryMapping() : base(65, Cluster.VersionId_1, true, true)
        {
            Table("`T0065_DFVALUEHISTORY`");
            Schema("dbo");
            // HFlag is an ObjectState that is written as a string through DescribedEnumStringType,
            // not as the enum's number.
            Map(x => x.HFlag).CustomType<DescribedEnumStringType<ObjectState>>().Column("FLAG_0064");
            Map(x => x.HChangedate).Column("CHANGEDATE_0064");
            Map(x => x.HChangeuser).Column("CHANGEUSER_0064");
            // User is a plain id column here, whereas DfValueMapping maps it as an entity
            // reference.
            Map(x => x.User).Column("ID_0090_USER");
            Map(x => x.Value).Column("VALUE_0064");
            References(x => x.DfItem).Class(typeof(DfItem)).Not.Nullable().Column("ID_0061_DFITEM").Fetch.Select();
            Map(x => x.Owner).Column("ID_0001_OWNER");
        }
    }
}
