/*
 * Declares an async handler for one query type whose result type must match the result type that
 * query declares through IQuery.
 */
using System.Threading;
using System.Threading.Tasks;

namespace PRIVONOR.Core.Query;

public interface IQueryHandler<in TQuery, TResult> : IQueryHandler where TQuery : IQuery<TResult>
{
    Task<TResult> ExecuteQueryAsync(TQuery query, CancellationToken cancellationToken);
}
