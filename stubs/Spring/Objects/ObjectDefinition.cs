// Stand-in for Spring.Objects.Factory.Support.ObjectDefinitionBuilder / object definitions (Spring.Core): the
// recipe for one registered object - its type or factory, constructor arguments, property values, scope.
using System;
using System.Collections.Generic;

namespace Spring.Objects.Factory.Support
{
    /// <summary>How to create and wire one object.</summary>
    public class ObjectDefinition
    {
        public Type ObjectType { get; set; }

        internal Func<object> FactoryMethod { get; set; }

        internal bool IsSingleton { get; set; } = true;

        internal bool IsLazyInit { get; set; }

        /// <summary>Property name and value, in the order they were bound (a later binding of one name wins).</summary>
        internal List<KeyValuePair<string, object>> Properties { get; } = new();

        internal SortedDictionary<int, object> IndexedArguments { get; } = new();

        internal Dictionary<string, object> NamedArguments { get; } = new(StringComparer.OrdinalIgnoreCase);

        internal List<KeyValuePair<Type, object>> TypedArguments { get; } = new();

        internal int ArgumentCount => IndexedArguments.Count + NamedArguments.Count + TypedArguments.Count;

        internal void SetProperty(string name, object value)
        {
            Properties.RemoveAll(p => p.Key == name);
            Properties.Add(new KeyValuePair<string, object>(name, value));
        }
    }

    /// <summary>Marks the kind of definition a builder starts from.</summary>
    public interface IObjectDefinitionFactory
    {
    }

    public class DefaultObjectDefinitionFactory : IObjectDefinitionFactory
    {
    }

    public class ObjectDefinitionBuilder
    {
        private ObjectDefinitionBuilder(Type type)
        {
            ObjectDefinition = new ObjectDefinition { ObjectType = type };
        }

        public ObjectDefinition ObjectDefinition { get; }

        public ObjectDefinition RawObjectDefinition => ObjectDefinition;

        public static ObjectDefinitionBuilder GenericObjectDefinition() => new(null);

        public static ObjectDefinitionBuilder RootObjectDefinition(IObjectDefinitionFactory factory, Type objectType) => new(objectType);

        public ObjectDefinitionBuilder SetSingleton(bool singleton)
        {
            ObjectDefinition.IsSingleton = singleton;
            return this;
        }

        public ObjectDefinitionBuilder SetLazyInit(bool lazy)
        {
            ObjectDefinition.IsLazyInit = lazy;
            return this;
        }

        public ObjectDefinitionBuilder AddPropertyReference(string name, string objectName)
        {
            ObjectDefinition.SetProperty(name, new ObjectReference(objectName, null));
            return this;
        }

        public ObjectDefinitionBuilder AddPropertyValue(string name, object value)
        {
            ObjectDefinition.SetProperty(name, value);
            return this;
        }
    }

    /// <summary>A value that is another registered object, by name or (name null) the default object of a type.</summary>
    internal sealed record ObjectReference(string Name, Type DefaultOf);

    /// <summary>A list whose items are resolved when the owner is created.</summary>
    internal sealed record ManagedList(Type ElementType, List<object> Items);

    /// <summary>A dictionary whose keys and values are resolved when the owner is created.</summary>
    internal sealed record ManagedDictionary(Type KeyType, Type ValueType, List<KeyValuePair<object, object>> Entries);

    /// <summary>A configuration text, converted to the target type when it is set (XML values).</summary>
    internal sealed record TypedString(string Value);
}
