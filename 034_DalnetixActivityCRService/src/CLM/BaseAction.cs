/*
 * Abstract base for presentation actions: it holds the action's id and its initial and final
 * flags. Subclasses supply execution, the intake of expressions and parameters, and the merging of
 * parameters against an execution context.
 */
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Core;

namespace Dalnetix.ActivityCR.Service.CLM;

public abstract class BaseAction : IPresentationAction
{
    public string Id { get; set; }

    public bool IsInitial { get; set; }

    public bool IsFinal { get; set; }

    public abstract PresentationActionResultDto Execute(string name, IPresentationExecutionContext ctx);

    public abstract void SetExpressions(IDictionary<string, string> exps);

    public abstract void SetParameters(IDictionary<string, object> pars);

    protected abstract Dictionary<string, object> MergeParameters(IPresentationExecutionContext ctx);
}
