/*
 * Base class for actions. The public ExecuteAsync first runs the ArgumentNotNull check on the
 * process context, then awaits the subclass's InnerExecuteAsync, so subclasses write only the
 * inner step. The static Done and Fail helpers build ActionResult objects in the OK or Failed
 * state.
 */
using PRIVONOR.Core;

namespace Welvolor.StateMachine;

  public abstract class AbstractAction : IAction
    {
        public string Id { get; set; }  = null!;

        /// <summary>
        /// Holds the raw string passed to SetParams and stays null until SetParams is called.
        /// </summary>
        protected string? m_params;

        public virtual void SetParams(string parameters)
        {
            m_params = parameters;
        }

        public async Task<IActionResult> ExecuteAsync(IProcess context, object? eventdata = null, CancellationToken ct = default(CancellationToken))
        {
            PRIVONORAssertUtils.ArgumentNotNull(context, nameof(context));
            return await InnerExecuteAsync(context, eventdata, ct).ConfigureAwait(false);
        }
    
        protected abstract Task<IActionResult> InnerExecuteAsync(IProcess context, object? eventdata, 
            CancellationToken ct = default(CancellationToken)); 
    
        public static IActionResult Done(object result)
        {
            return new ActionResult() { ResultObject = result, State = ResultState.OK };
        }
    
        /// <summary>
        /// Success without a result object.
        /// </summary>
        public static IActionResult Done()
        {
            return Done(null!);
        }
    
        public static IActionResult Fail(object result)
        {
            return new ActionResult() { ResultObject = result, State = ResultState.Failed };
        }
    
        /// <summary>
        /// The messages are copied into a new list, so a call with no arguments gives an empty list
        /// rather than null.
        /// </summary>
        public static IActionResult Fail(params string[] messages)
        {
            return new ActionResult() { State = ResultState.Failed, Messages = [..messages] };
        }
    }
