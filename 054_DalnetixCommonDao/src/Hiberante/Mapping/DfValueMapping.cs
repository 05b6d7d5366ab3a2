/*
 * Maps DfValue rows in T0064_DFVALUE: one value for a required DfItem, with an owner id and an
 * optional User. The DfItem reference writes the key that the item's inverse DfValues bag reads.
 */
using System;
using Dalnetix.Common.Domain;
using Dalnetix.Core;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using NHibernate.Mapping.ByCode;


namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    public class DfValueMapping : BaseMap<DfValue>
    {
        public DfValueMapping() : base(64, Cluster.VersionId_1, true, true)
        {
            Table("`T0064_DFVALUE`");
            Schema("dbo");
            Map(x => x.Value).Column("VALUE_0064");
            References(x => x.DfItem).Class(typeof(DfItem)).Not.Nullable().Column("ID_0061_DFITEM").Fetch.Select();
            Map(x => x.Owner).Column("ID_0001_OWNER");
            // User has no Not.Nullable, so a value can be saved without a user.
            References(x => x.User).Class(typeof(Dalnetix.Common.Domain.User)).Column("ID_0090_USER").Fetch.Select();
        }
    }
}
