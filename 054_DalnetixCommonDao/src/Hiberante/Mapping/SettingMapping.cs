/*
 * Maps Setting to T0091_SETTING as key/value pairs with an owner column.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hiberante.Mapping;

/// <summary>
/// Mapping nastavení

/// </summary>

public class SettingMapping : BaseMap<Setting>
{
    public SettingMapping()
        : base(91, Cluster.VersionId_1)
    {
        Table("`T0091_SETTING`");
        Schema("dbo");

        Map(x => x.Key).Column("KEY_0091");
        Map(x => x.Value).Column("VALUE_0091");
        // Owner is a plain value of the ID_0001_OWNER column, not a reference, so no owner entity
        // is loaded.
        Map(x => x.Owner).Column("ID_0001_OWNER");
    }
}
