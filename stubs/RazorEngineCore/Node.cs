// Stands in for the C# that RazorEngineCore generates from a template (package not served): the
// statements of a parsed template.
using System;
using System.Collections;
using System.Collections.Generic;

namespace RazorEngineCore;

internal abstract class Node
{
    public abstract void Run(Scope scope);

    public static void RunAll(List<Node> nodes, Scope scope)
    {
        foreach (var node in nodes)
            node.Run(scope);
    }
}

internal sealed class TextNode(string text) : Node
{
    public override void Run(Scope scope) => scope.Output.Append(text);
}

internal sealed class WriteNode(Expr expr) : Node
{
    public override void Run(Scope scope)
    {
        var value = Runtime.Value(expr.Eval(scope));
        if (value != null)
            scope.Output.Append(value);
    }
}

internal sealed class BlockNode(List<Node> body) : Node
{
    public override void Run(Scope scope) => RunAll(body, scope.Child());
}

internal sealed class IfNode(List<(Expr Condition, List<Node> Body)> branches, List<Node> elseBody) : Node
{
    public override void Run(Scope scope)
    {
        foreach (var (condition, body) in branches)
        {
            if (Runtime.ToBool(condition.Eval(scope)))
            {
                RunAll(body, scope.Child());
                return;
            }
        }
        if (elseBody != null)
            RunAll(elseBody, scope.Child());
    }
}

internal sealed class ForeachNode(string variable, Expr source, List<Node> body) : Node
{
    public override void Run(Scope scope)
    {
        var items = Runtime.Value(source.Eval(scope));
        if (items == null)
            throw new NullReferenceException("foreach over a null value");
        if (items is not IEnumerable enumerable)
            throw new InvalidOperationException($"foreach cannot operate on a value of type '{items.GetType().Name}'");
        foreach (var item in enumerable)
        {
            var child = scope.Child();
            child.Declare(variable, item);
            RunAll(body, child);
        }
    }
}

internal sealed class DeclareNode(string name, Expr value) : Node
{
    public override void Run(Scope scope) => scope.Declare(name, Runtime.Value(value.Eval(scope)));
}

internal sealed class AssignNode(string name, Expr value) : Node
{
    public override void Run(Scope scope) => scope.Assign(name, Runtime.Value(value.Eval(scope)));
}

internal sealed class EvalNode(Expr expr) : Node
{
    public override void Run(Scope scope) => Runtime.Value(expr.Eval(scope));
}
