// Stands in for RazorEngineCore's RazorEngine (package not served). As the real library does, it
// turns the template into a C# class with the Razor compiler (RazorProjectEngine), compiles that
// with Roslyn against the referenced assemblies and loads it; the class derives from
// RazorEngineTemplateBase, whose Model is dynamic.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Microsoft.AspNetCore.Razor.Language;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;

namespace RazorEngineCore;

public class RazorEngine
{
    public IRazorEngineCompiledTemplate Compile(string content, Action<IRazorEngineCompilationOptionsBuilder> builderAction = null)
    {
        if (content == null)
            throw new ArgumentNullException(nameof(content));

        var options = new RazorEngineCompilationOptionsBuilder();
        builderAction?.Invoke(options);

        var source = new StringBuilder();
        source.AppendLine("@inherits " + typeof(RazorEngineTemplateBase).FullName);
        foreach (var @using in options.Usings)
            source.AppendLine("@using " + @using);
        source.Append(content);

        var projectEngine = RazorProjectEngine.Create(RazorConfiguration.Default, RazorProjectFileSystem.Create("."),
            builder => builder.SetNamespace("TemplateNamespace"));
        var fileName = Path.GetRandomFileName();
        var codeDocument = projectEngine.Process(RazorSourceDocument.Create(source.ToString(), fileName), null,
            Array.Empty<RazorSourceDocument>(), Array.Empty<TagHelperDescriptor>());
        var generatedCode = codeDocument.GetCSharpDocument().GeneratedCode;

        var compilation = CSharpCompilation.Create(fileName,
            new[] { CSharpSyntaxTree.ParseText(generatedCode) },
            options.Assemblies.Select(a => MetadataReference.CreateFromFile(a.Location)),
            new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary));

        using var assemblyStream = new MemoryStream();
        var emitted = compilation.Emit(assemblyStream);
        if (!emitted.Success)
        {
            var errors = emitted.Diagnostics.Where(d => d.Severity == DiagnosticSeverity.Error);
            throw new InvalidOperationException("Unable to compile template: " + string.Join(Environment.NewLine, errors));
        }

        var assembly = Assembly.Load(assemblyStream.ToArray());
        return new RazorEngineCompiledTemplate(assembly.GetType("TemplateNamespace.Template", true));
    }
}
