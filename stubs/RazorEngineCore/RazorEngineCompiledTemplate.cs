// Stands in for RazorEngineCore's compiled template (package not served): runs the parsed
// template tree against a model.
using System.Collections.Generic;
using System.Text;

namespace RazorEngineCore;

internal sealed class RazorEngineCompiledTemplate : IRazorEngineCompiledTemplate
{
    private readonly List<Node> _nodes;
    private readonly TypeResolver _types;

    public RazorEngineCompiledTemplate(List<Node> nodes, TypeResolver types)
    {
        _nodes = nodes;
        _types = types;
    }

    public string Run(object model = null)
    {
        var scope = new Scope(_types, new StringBuilder());
        scope.Declare("Model", model);
        Node.RunAll(_nodes, scope);
        return scope.Output.ToString();
    }
}
