using Dalnetix.Core.Dao;
using Dalnetix.Issues.Domain;

namespace Dalnetix.Issues.Dao.Contract;

/// <summary>
/// Data access for the links of issues to institutions and transfer orders; only the generic IDao members.
/// </summary>
public interface IIssueLinkDao : IDao<IssueLink>
{
}
