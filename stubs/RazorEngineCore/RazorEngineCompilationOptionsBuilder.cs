// Stands in for RazorEngineCore's compilation options (package not served): collects the
// referenced assemblies and usings, and resolves type names against them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace RazorEngineCore;

internal sealed class RazorEngineCompilationOptionsBuilder : IRazorEngineCompilationOptionsBuilder
{
    public List<Assembly> Assemblies { get; } = new() { typeof(object).Assembly, typeof(Enumerable).Assembly, typeof(Uri).Assembly };

    public List<string> Usings { get; } = new() { "System", "System.Linq", "System.Collections.Generic" };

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

    public TypeResolver CreateResolver() => new(Assemblies.ToArray(), Usings);
}

/// <summary>
/// Finds types by C# alias, full name or a name under one of the usings, and the extension
/// methods of the static classes in those namespaces.
/// </summary>
internal sealed class TypeResolver
{
    private static readonly Dictionary<string, Type> Aliases = new()
    {
        ["string"] = typeof(string), ["object"] = typeof(object), ["bool"] = typeof(bool), ["char"] = typeof(char),
        ["int"] = typeof(int), ["long"] = typeof(long), ["decimal"] = typeof(decimal), ["double"] = typeof(double),
        ["float"] = typeof(float), ["byte"] = typeof(byte), ["short"] = typeof(short)
    };

    private readonly Assembly[] _assemblies;
    // Shared with the template's parser, which adds the template's own @using lines.
    private readonly List<string> _usings;

    public TypeResolver(Assembly[] assemblies, List<string> usings)
    {
        _assemblies = assemblies;
        _usings = usings;
    }

    public Type Resolve(string name)
    {
        if (Aliases.TryGetValue(name, out var alias))
            return alias;
        foreach (var candidate in _usings.Select(u => u + "." + name).Prepend(name))
        {
            foreach (var assembly in _assemblies)
            {
                var type = assembly.GetType(candidate, false);
                if (type != null && type.IsPublic)
                    return type;
            }
        }
        return null;
    }

    public IEnumerable<MethodInfo> ExtensionMethods(string name)
    {
        return _assemblies
            .SelectMany(a => a.GetExportedTypes())
            .Where(t => t.IsAbstract && t.IsSealed && _usings.Contains(t.Namespace))
            .SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Static))
            .Where(m => m.Name == name && m.IsDefined(typeof(System.Runtime.CompilerServices.ExtensionAttribute), false));
    }
}
