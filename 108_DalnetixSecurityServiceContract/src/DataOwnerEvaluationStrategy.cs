/*
 * Base for named asynchronous checks over a DataOwnersEvaluationContext. Name starts as "default",
 * and Eval completes with the decision.
 */
using System.Threading.Tasks;

namespace Dalnetix.Security.Service.Contract
{
    public abstract class DataOwnerEvaluationStrategy
    {
        public string Name { get; set; } = "default";

        protected DataOwnerEvaluationStrategy()
        {
        }

        public abstract Task<bool> Eval(DataOwnersEvaluationContext ctx);
    }
}
