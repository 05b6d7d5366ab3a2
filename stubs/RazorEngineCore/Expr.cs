// Stands in for the C# expressions RazorEngineCore compiles (package not served): the expression
// tree of a template, evaluated with run-time binding as `dynamic` would do.
using System.Collections.Generic;
using System.Linq;

namespace RazorEngineCore;

internal abstract class Expr
{
    public abstract object Eval(Scope scope);
}

internal sealed class ConstExpr(object value) : Expr
{
    public override object Eval(Scope scope) => value;
}

/// <summary>
/// A variable; else a type; else the start of a namespace-qualified type name.
/// </summary>
internal sealed class NameExpr(string name) : Expr
{
    public string Name => name;

    public override object Eval(Scope scope)
    {
        if (scope.TryGet(name, out var value))
            return value;
        var type = scope.Types.Resolve(name);
        return type != null ? new TypeRef(type) : new NamespaceRef(name);
    }
}

internal sealed class MemberExpr(Expr target, string name, bool conditional) : Expr
{
    public override object Eval(Scope scope)
    {
        var value = target.Eval(scope);
        if (value == Runtime.ShortCircuit || (conditional && value == null))
            return Runtime.ShortCircuit;
        if (value is NamespaceRef ns)
        {
            var fullName = ns.Name + "." + name;
            var type = scope.Types.Resolve(fullName);
            return type != null ? new TypeRef(type) : new NamespaceRef(fullName);
        }
        return Runtime.GetMember(value, name);
    }
}

internal sealed class IndexExpr(Expr target, List<Expr> args, bool conditional) : Expr
{
    public override object Eval(Scope scope)
    {
        var value = target.Eval(scope);
        if (value == Runtime.ShortCircuit || (conditional && value == null))
            return Runtime.ShortCircuit;
        return Runtime.Index(Runtime.Value(value), args.Select(a => Runtime.Value(a.Eval(scope))).ToArray());
    }
}

internal sealed class CallExpr(Expr target, string name, List<Expr> args, bool conditional) : Expr
{
    public override object Eval(Scope scope)
    {
        var value = target.Eval(scope);
        if (value == Runtime.ShortCircuit || (conditional && value == null))
            return Runtime.ShortCircuit;
        if (value is NamespaceRef)
            Runtime.Value(value);
        return Runtime.Invoke(scope.Types, value, name, args.Select(a => Runtime.Value(a.Eval(scope))).ToArray());
    }
}

/// <summary>
/// Ends a member chain that holds ?. or ?[: a null met on the way makes the whole chain null.
/// </summary>
internal sealed class ChainExpr(Expr inner) : Expr
{
    public override object Eval(Scope scope)
    {
        var value = inner.Eval(scope);
        return value == Runtime.ShortCircuit ? null : value;
    }
}

internal sealed class UnaryExpr(string op, Expr operand) : Expr
{
    public override object Eval(Scope scope)
    {
        var value = Runtime.Value(operand.Eval(scope));
        return op == "!" ? !Runtime.ToBool(value) : Runtime.Negate(value);
    }
}

internal sealed class BinaryExpr(string op, Expr left, Expr right) : Expr
{
    public override object Eval(Scope scope)
    {
        switch (op)
        {
            case "&&":
                return Runtime.ToBool(left.Eval(scope)) && Runtime.ToBool(right.Eval(scope));
            case "||":
                return Runtime.ToBool(left.Eval(scope)) || Runtime.ToBool(right.Eval(scope));
            case "??":
                return Runtime.Value(left.Eval(scope)) ?? Runtime.Value(right.Eval(scope));
            default:
                return Runtime.Binary(op, Runtime.Value(left.Eval(scope)), Runtime.Value(right.Eval(scope)));
        }
    }
}

internal sealed class ConditionalExpr(Expr condition, Expr whenTrue, Expr whenFalse) : Expr
{
    public override object Eval(Scope scope)
    {
        return Runtime.ToBool(condition.Eval(scope)) ? Runtime.Value(whenTrue.Eval(scope)) : Runtime.Value(whenFalse.Eval(scope));
    }
}

internal sealed record TypeRef(System.Type Type);

internal sealed record NamespaceRef(string Name);
