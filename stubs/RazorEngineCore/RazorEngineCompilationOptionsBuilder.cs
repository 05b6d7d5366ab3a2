// Stands in for RazorEngineCore's compilation options (package not served): collects the
// assemblies a template is compiled against and the namespaces it uses, starting from the real
// library's defaults, with System besides.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace RazorEngineCore;

internal sealed class RazorEngineCompilationOptionsBuilder : IRazorEngineCompilationOptionsBuilder
{
    public List<Assembly> Assemblies { get; } = new()
    {
        typeof(object).Assembly,
        Assembly.Load(new AssemblyName("Microsoft.CSharp")),
        typeof(RazorEngineTemplateBase).Assembly,
        Assembly.Load(new AssemblyName("System.Runtime")),
        typeof(System.Collections.IList).Assembly,
        typeof(IEnumerable<>).Assembly,
        Assembly.Load(new AssemblyName("System.Collections")),
        typeof(Enumerable).Assembly,
        Assembly.Load(new AssemblyName("System.Linq.Expressions")),
        Assembly.Load(new AssemblyName("netstandard"))
    };

    public List<string> Usings { get; } = new() { "System", "System.Linq", "System.Collections", "System.Collections.Generic" };

    public void AddAssemblyReference(Assembly assembly)
    {
        if (!Assemblies.Contains(assembly))
            Assemblies.Add(assembly);
    }

    public void AddUsing(string namespaceName)
    {
        if (!Usings.Contains(namespaceName))
            Usings.Add(namespaceName);
    }
}
