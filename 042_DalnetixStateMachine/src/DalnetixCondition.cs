/*
 * Gives conditions a typed evaluation path: the untyped EvalAsync casts the context to
 * IDataProcess, and the generic subclass casts again to T before calling the subclass's check.
 */
using Welvolor.StateMachine;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Dalnetix.StateMachine
{
    public abstract class DalnetixCondition : AbstractCondition
    {
        protected internal string[] m_params;
        public virtual void SetParams(string parameters)
        {
            // Splits on commas and drops empty entries, so "a,,b," gives [a, b]. A null string
            // throws.
            m_params = parameters.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        }

        protected abstract Task<bool> EvalAsync(IDataProcess context, CancellationToken ct = default);

        public override async Task<bool> EvalAsync(IProcess context, object eventdata, CancellationToken ct = default)
        {
            // A context that is not an IDataProcess throws InvalidCastException.
            return  await EvalAsync((IDataProcess)context, ct).ConfigureAwait(false);
        }
    }

    public abstract class DalnetixCondition<T> : DalnetixCondition
        where T : class, IDataProcess
    {
        protected abstract Task<bool> EvalAsync(T context, CancellationToken ct = default);

        protected override async Task<bool> EvalAsync(IDataProcess context, CancellationToken ct = default)
        {
            return await EvalAsync((T)context, ct).ConfigureAwait(false);
        }
    }
}
