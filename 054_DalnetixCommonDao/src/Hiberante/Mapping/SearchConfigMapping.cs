/*
 * Maps SearchConfig to T0120_SEARCHCONFIG: a caption, description, data payload, priority and
 * read-only flag. It also links to a DramerexType configuration type and a Period, each loaded by
 * a separate select.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hiberante.Mapping;

/// <summary>
/// Mapping konfigurace vyhledávání

/// </summary>
public class SearchConfigMapping : BaseMap<SearchConfig>
{
    public SearchConfigMapping()
        : base(120, Cluster.VersionId_3)
    {
        Table("`T0120_SEARCHCONFIG`");
        Schema("dbo");

        References(x => x.Type)
            .Class(typeof(DramerexType))
            .Column("ID_0023_CONFIGTYPE")
            .Fetch.Select();

        References(x => x.Period)
            .Class(typeof(Period))
            .Column("ID_3800_PERIOD")
            .Fetch.Select();

        Map(x => x.Caption).Column("CAPTION_0120");
        Map(x => x.Description).Column("DESC_0120");
        // Data is mapped as a single column value; its format is not interpreted by the mapping.
        Map(x => x.Data).Column("DATA_0120");
        Map(x => x.Priority).Column("PRIORITY_0120");
        Map(x => x.ReadOnly).Column("READONLY_0120");
    }
}
