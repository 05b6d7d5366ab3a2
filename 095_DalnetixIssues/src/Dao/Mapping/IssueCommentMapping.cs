/*
 * Maps issue comments to the dbo T0851_ISSUE_COMMENT table, with each row tied to one issue and
 * one owning user and holding a date and text.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Issues.Domain;
using FluentNHibernate.Mapping;

namespace Dalnetix.Issues.Dao.Mapping;

public class IssueCommentMapping : BaseMap<IssueComment>
{
    public IssueCommentMapping() : base(851u, Cluster.VersionId_1, true, true)
    {
        // The backticks make NHibernate quote the table name.
        Table("`T0851_ISSUE_COMMENT`");
        Schema("dbo");

        // The Issue's Comments collection is mapped inverse, so this reference alone writes
        // ID_0850_ISSUE.
        References(x => x.Issue).Class(typeof(Issue)).Column("ID_0850_ISSUE").Fetch.Select();
        References(x => x.Owner).Class(typeof(User)).Column("ID_0090_OWNER").Fetch.Select();

        Map(x => x.Date).Column("DATE_0851").CustomType<UtcDateTimeTypeWithConversion>();
        Map(x => x.Text).Column("TEXT_0851");
    }
}
