// Stands in for RazorEngineCore's IRazorEngineCompiledTemplate (package not served): a compiled
// template that can be run any number of times, from any thread.
namespace RazorEngineCore;

public interface IRazorEngineCompiledTemplate
{
    /// <summary>
    /// Runs the template with the given object as <c>Model</c> and returns the text it writes.
    /// </summary>
    string Run(object model = null);
}
