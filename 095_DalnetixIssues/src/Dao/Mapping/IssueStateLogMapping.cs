/*
 * Maps state-log entries to T0855_ISSUE_STATELOG, where each row records an issue, a state, an
 * owning user and a date.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Issues.Domain;
using FluentNHibernate.Mapping;

namespace Dalnetix.Issues.Dao.Mapping;

public class IssueStateLogMapping : BaseMap<IssueStateLog>
{
    public IssueStateLogMapping() : base(855u, Cluster.VersionId_1, true, true)
    {
        Table("`T0855_ISSUE_STATELOG`");
        Schema("dbo");

        // This reference supplies the foreign key for Issue.StateLogs, which is mapped inverse.
        References(x => x.Issue).Class(typeof(Issue)).Column("ID_0850_ISSUE").Fetch.Select();
        // Uses the same DramerexType lookup and column name as Issue's own State reference.
        References(x => x.State).Class(typeof(DramerexType)).Column("ID_0023_STATE").Fetch.Select();
        References(x => x.Owner).Class(typeof(User)).Column("ID_0090_OWNER").Fetch.Select();

        Map(x => x.Date).Column("DATE_0855").CustomType<UtcDateTimeTypeWithConversion>();
    }
}
