/*
 * Maps issue links to T0852_ISSUE_LINK, tying an issue to an institution and storing a TOrderId
 * value.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Issues.Domain;
using FluentNHibernate.Mapping;

namespace Dalnetix.Issues.Dao.Mapping;

public class IssueLinkMapping : BaseMap<IssueLink>
{
    public IssueLinkMapping() : base(852u, Cluster.VersionId_1, true, true)
    {
        Table("`T0852_ISSUE_LINK`");
        Schema("dbo");

        References(x => x.Issue).Class(typeof(Issue)).Column("ID_0850_ISSUE").Fetch.Select();
        References(x => x.Institution).Class(typeof(Institution)).Column("ID_0012_INSTITUTION").Fetch.Select();
        // TOrderId is a plain column, not a reference, so no entity is loaded for it.
        Map(x => x.TOrderId).Column("ID_0651_TOINSTANCE");
    }
}
