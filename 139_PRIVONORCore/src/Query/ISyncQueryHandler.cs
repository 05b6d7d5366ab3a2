/*
 * Declares a synchronous query handler that returns the result of the query it is given directly.
 */
namespace PRIVONOR.Core.Query;

public interface ISyncQueryHandler<in TQuery, TResult> : IQueryHandler where TQuery : IQuery<TResult>
{
    TResult ExecuteQuery(TQuery query);
}
