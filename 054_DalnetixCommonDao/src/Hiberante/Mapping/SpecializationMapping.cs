/*
 * Maps Specialization to T1001_SPECIALIZATION with key, name, three identifier columns and a sort
 * order.
 */
using Dalnetix.Core.Dao.Hibernate;
using FluentNHibernate.Mapping;
using Dalnetix.Common.Domain;

namespace Dalnetix.Common.Dao.Hiberante.Mapping;

/// <summary>
/// Mapping lékařské specializace

/// </summary>

public class SpecializationMapping : BaseMap<Specialization>
{
    public SpecializationMapping()
        : base(1001, Cluster.VersionId_1)
    {
        Table("`T1001_SPECIALIZATION`");
        Schema("dbo");

        // These are plain columns with no references, so each instance loads from its one row.
        Map(x => x.Key).Column("KEY_1001");
        Map(x => x.Name).Column("NAME_1001");
        Map(x => x.Idno1).Column("IDNO1_1001");
        Map(x => x.Idno2).Column("IDNO2_1001");
        Map(x => x.Idno3).Column("IDNO3_1001");
        Map(x => x.Sorder).Column("SORDER_1001");
    }
}
