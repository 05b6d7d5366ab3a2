/*
 * Maps StdQnrResult to T0301_STDQNRRESULT: the stored result data, closed and completed flags with
 * their dates, a creation date and a note in RTF and plain text. Each result must have an owning
 * Activity and a StdQuestionaire, both loaded by separate selects.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hiberante.Mapping;

/// <summary>
/// Mapping výsledku dotazníku
/// </summary>
public class StdQnrResultMapping : BaseMap<StdQnrResult>
{
    public StdQnrResultMapping()
        : base(301, Cluster.VersionId_1)
    {
        Table("`T0301_STDQNRRESULT`");
        Schema("dbo");

        // BinaryData and Data are separate columns. The mapping does not say how they relate.
        Map(x => x.BinaryData).Column("BINARYDATA_0301");
        Map(x => x.Closed).Column("CLOSED_0301");
        Map(x => x.Completed).Column("COMPLETED_0301");
        Map(x => x.Data).Column("DATA_0301");
        Map(x => x.DateClosed).Column("DATECLOSED_0301");
        Map(x => x.DateCreated).Column("DATECREATED_0301");
        Map(x => x.DateCompleted).Column("DATECOMPLETED_0301");
        Map(x => x.NoteRtf).Column("NOTE_RTF_0301");
        Map(x => x.NoteText).Column("NOTE_TEXT_0301");

        // The owner is an Activity, not a generic owner entity, and Not.Nullable makes a save
        // without one fail.
        References(x => x.Owner)
            .Class(typeof(Activity))
            .Not.Nullable()
            .Column("ID_0001_OWNER")
            .Fetch.Select();

        References(x => x.StdQuestionaire)
            .Class(typeof(StdQuestionaire))
            .Not.Nullable()
            .Column("ID_0300_STDQNR")
            .Fetch.Select();
    }
}
