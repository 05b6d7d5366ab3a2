// Stands in for RazorEngineCore's RazorEngine (package not served). Instead of generating and
// compiling C#, it parses the template into a tree once and interprets it on each run. It knows
// the Razor forms the project's templates use: @expr, @(expr), @* *@, @@, @{ }, @if/else,
// @foreach, @using, @: and <text>, with C# expressions made of member access, indexers, method
// calls (extension methods included), literals and the usual operators, bound at run time like
// dynamic. Output is written as is, not HTML-encoded.
using System;

namespace RazorEngineCore;

public class RazorEngine
{
    public IRazorEngineCompiledTemplate Compile(string content, Action<IRazorEngineCompilationOptionsBuilder> builderAction = null)
    {
        if (content == null)
            throw new ArgumentNullException(nameof(content));

        var options = new RazorEngineCompilationOptionsBuilder();
        builderAction?.Invoke(options);

        var nodes = TemplateParser.Parse(content, options.Usings);
        return new RazorEngineCompiledTemplate(nodes, options.CreateResolver());
    }
}
