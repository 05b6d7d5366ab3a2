namespace Dalnetix.StateMachine
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    using Welvolor.StateMachine;

    /// <summary>
    /// Check if object is newly created and has unrevealed it's full peronse
    /// </summary>
    public class IsNewCondition : AbstractCondition
    {
        #region Public Methods and Operators

        /// <inheritdoc cref="AbstractCondition"/>
        public override Task<bool> EvalAsync(IProcess context, object eventdata, CancellationToken ct = default)
        {
            // An object counts as new when the process has no id or the empty Guid as its id.
            return Task.FromResult(
                string.IsNullOrEmpty(context.Id) || context.Id.Equals(Guid.Empty.ToString()));
        }

        #endregion
    }
}
