// Stands in for RazorEngineCore's compiled template (package not served): a new instance of the
// compiled template class for each run, with the given object as its Model.
using System;

namespace RazorEngineCore;

internal sealed class RazorEngineCompiledTemplate : IRazorEngineCompiledTemplate
{
    private readonly Type _templateType;

    public RazorEngineCompiledTemplate(Type templateType)
    {
        _templateType = templateType;
    }

    public string Run(object model = null)
    {
        var instance = (RazorEngineTemplateBase)Activator.CreateInstance(_templateType);
        instance.Model = model;
        instance.ExecuteAsync().GetAwaiter().GetResult();
        return instance.Result();
    }
}
