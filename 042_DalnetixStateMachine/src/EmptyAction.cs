/*
 * A DalnetixAction whose inner execution does no work and completes at once, handing the process's
 * Data to Done as the result.
 */
namespace Dalnetix.StateMachine
{
    using System.Threading;
    using System.Threading.Tasks;

    using Welvolor.StateMachine;

    using Dalnetix.Common.Domain;

    /// <summary>The empty action.</summary>
    public class EmptyAction : DalnetixAction
    {
        #region Methods

        /// <inheritdoc cref="DalnetixAction"/>
        protected override Task<IActionResult> InnerExecuteAsync(IDataProcess context, CancellationToken ct = default)
        {
            return Task.FromResult(Done(context.Data));
        }

        #endregion
    }
}
