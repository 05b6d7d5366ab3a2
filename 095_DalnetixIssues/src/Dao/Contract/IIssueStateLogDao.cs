using Dalnetix.Core.Dao;
using Dalnetix.Issues.Domain;

namespace Dalnetix.Issues.Dao.Contract;

/// <summary>
/// Data access for the state changes of issues; only the generic IDao members.
/// </summary>
public interface IIssueStateLogDao : IDao<IssueStateLog>
{
}
