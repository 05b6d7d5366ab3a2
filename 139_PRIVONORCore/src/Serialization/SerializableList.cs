using System;
using System.Collections.Generic;

namespace PRIVONOR.Core.Serialization;

/// <summary>
/// A list that can be serialized with the objects that hold it.
/// </summary>
[Serializable]
public class SerializableList<T> : List<T>
{
    public SerializableList()
    {
    }

    public SerializableList(IEnumerable<T> collection) : base(collection)
    {
    }
}
