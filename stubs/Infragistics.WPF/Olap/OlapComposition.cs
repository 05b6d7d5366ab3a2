// Stand-in for Infragistics for WPF (Infragistics.Olap): the connection abstractions and the
// composition by which a kind of connection settings names the parts (data source, data
// provider, connection, command) built on it. The container keeps the compositions registered
// for each settings type.
using System;
using System.Collections.Generic;

namespace Infragistics.Olap;

public interface IConnectionSettings
{
}

public interface IOlapConnectionSettings : IConnectionSettings
{
}

public interface IOlapConnection
{
    IConnectionSettings ConnectionSettings { get; }
}

/// <summary>The parts of one composition, in the order added, each with the types its constructor takes.</summary>
public class OlapComposition
{
    private readonly List<KeyValuePair<Type, Type[]>> _parts = new();

    public void AddOlapPart<T>(params Type[] dependencies) => _parts.Add(new KeyValuePair<Type, Type[]>(typeof(T), dependencies));
}

/// <summary>The compositions that build a T, by the type they are registered for.</summary>
public class OlapContainer<T>
{
    private readonly Dictionary<Type, OlapComposition> _compositions = new();

    public static OlapContainer<T> Instance { get; } = new();

    public void Register(Type key, OlapComposition composition) => _compositions[key] = composition;
}
