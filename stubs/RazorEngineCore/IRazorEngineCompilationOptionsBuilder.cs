// Stands in for RazorEngineCore's IRazorEngineCompilationOptionsBuilder (package not served):
// the assemblies and namespaces a template's type names are looked up in.
using System.Reflection;

namespace RazorEngineCore;

public interface IRazorEngineCompilationOptionsBuilder
{
    void AddAssemblyReference(Assembly assembly);

    void AddUsing(string namespaceName);
}
