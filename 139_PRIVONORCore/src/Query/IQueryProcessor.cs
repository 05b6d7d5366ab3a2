/*
 * Runs any query asynchronously, with the result type inferred from the query it is given.
 */
using System.Threading;
using System.Threading.Tasks;

namespace PRIVONOR.Core.Query
{
    public interface IQueryProcessor
    {
        Task<TResult> ProcessAsync<TResult>(IQuery<TResult> query, CancellationToken cancellationToken);
    }
}
