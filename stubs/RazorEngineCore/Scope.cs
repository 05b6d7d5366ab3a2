// Stands in for RazorEngineCore's generated template class (package not served): the variables
// of one block of a running template, and the text it writes.
using System;
using System.Collections.Generic;
using System.Text;

namespace RazorEngineCore;

internal sealed class Scope
{
    private readonly Dictionary<string, object> _variables = new();
    private readonly Scope _parent;

    public Scope(TypeResolver types, StringBuilder output)
    {
        Types = types;
        Output = output;
    }

    private Scope(Scope parent) : this(parent.Types, parent.Output)
    {
        _parent = parent;
    }

    public TypeResolver Types { get; }

    public StringBuilder Output { get; }

    public Scope Child() => new(this);

    public bool TryGet(string name, out object value)
    {
        for (var s = this; s != null; s = s._parent)
        {
            if (s._variables.TryGetValue(name, out value))
                return true;
        }
        value = null;
        return false;
    }

    public void Declare(string name, object value)
    {
        if (TryGet(name, out _))
            throw new InvalidOperationException($"A local variable named '{name}' is already defined");
        _variables[name] = value;
    }

    public void Assign(string name, object value)
    {
        for (var s = this; s != null; s = s._parent)
        {
            if (s._variables.ContainsKey(name))
            {
                s._variables[name] = value;
                return;
            }
        }
        throw new InvalidOperationException($"The name '{name}' does not exist in the current context");
    }
}
