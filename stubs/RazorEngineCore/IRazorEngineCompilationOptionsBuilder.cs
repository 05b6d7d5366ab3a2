// Stands in for RazorEngineCore's IRazorEngineCompilationOptionsBuilder (package not served):
// the assemblies a template is compiled against and the namespaces it uses.
using System.Reflection;

namespace RazorEngineCore;

public interface IRazorEngineCompilationOptionsBuilder
{
    void AddAssemblyReference(Assembly assembly);

    void AddUsing(string namespaceName);
}
