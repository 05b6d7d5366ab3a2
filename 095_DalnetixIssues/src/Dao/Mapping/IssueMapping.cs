/*
 * Maps the Issue entity to T0850_ISSUE. It holds lookup references, two user references, scalar
 * fields, and three child collections. The collection rows are mapped by the comment, link and
 * state-log mappings, which join back through ID_0850_ISSUE.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Issues.Domain;
using FluentNHibernate.Mapping;

namespace Dalnetix.Issues.Dao.Mapping;

public class IssueMapping : BaseMap<Issue>
{
    public IssueMapping() : base(850u, Cluster.VersionId_1, true, true)
    {
        Table("`T0850_ISSUE`");
        Schema("dbo");

        // Type, state, priority and channel all point at DramerexType rows in separate columns.
        References(x => x.Type).Class(typeof(DramerexType)).Column("ID_0023_TYPE").Fetch.Select();
        References(x => x.State).Class(typeof(DramerexType)).Column("ID_0023_STATE").Fetch.Select();
        References(x => x.Priority).Class(typeof(DramerexType)).Column("ID_0023_PRIORITY").Fetch.Select();
        References(x => x.Channel).Class(typeof(DramerexType)).Column("ID_0023_CHANNEL").Fetch.Select();
        // Reporter and assignee are separate user columns, and each is fetched with its own select
        // rather than a join.
        References(x => x.ReportedBy).Class(typeof(User)).Column("ID_0090_REPORTEDBY").Fetch.Select();
        References(x => x.AssignedTo).Class(typeof(User)).Column("ID_0090_ASSIGNEDTO").Fetch.Select();

        Map(x => x.Description).Column("DESCRIPTION_0850");
        Map(x => x.IsCritical).Column("ISCRITICAL_0850");
        // Created, Resolved and DueDate use the same custom date type as the comment and state-log
        // dates.
        Map(x => x.Created).Column("CREATED_0850").CustomType<UtcDateTimeTypeWithConversion>();
        Map(x => x.Resolved).Column("RESOLVED_0850").CustomType<UtcDateTimeTypeWithConversion>();
        Map(x => x.DueDate).Column("DUEDATE_0850").CustomType<UtcDateTimeTypeWithConversion>();
        Map(x => x.InvoiceNumber).Column("INVOICENUMBER_0850");
        Map(x => x.DepositNumber).Column("DEPOSITNUMBER_0850");
        Map(x => x.IssueNumber).Column("ISSUENUMBER_0850");
        Map(x => x.ExternalLink).Column("EXTERNALLINK_0850");

        // Because this collection is inverse, NHibernate never writes ID_0850_ISSUE from it. A
        // comment's own Issue reference must be set for the key to be saved.
        var comments = HasMany(x => x.Comments).KeyColumn("ID_0850_ISSUE");
        // AsBag gives an unordered collection that allows duplicates and needs no index column.
        comments.Inverse().Fetch.Select().AsBag();

        var links = HasMany(x => x.Links).KeyColumn("ID_0850_ISSUE");
        links.Inverse().Fetch.Select().AsBag();

        // As with comments and links, a log's key comes only from its own Issue reference.
        var stateLogs = HasMany(x => x.StateLogs).KeyColumn("ID_0850_ISSUE");
        stateLogs.Inverse().Fetch.Select().AsBag();
    }
}
