// Stand-in for Spring.FluentContext building stages and binders (Spring.FluentContext): typed fluent chains that
// fill an object definition - constructor arguments, properties, scope, factory method - bound to values,
// registered objects, inline objects, lists and dictionaries.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Spring.FluentContext.Binders;
using Spring.FluentContext.Builders;
using Spring.FluentContext.Definitions;
using Spring.Objects.Factory.Support;

namespace Spring.FluentContext.BuildingStages.Objects
{
    public interface IObjectConfigurationBuildStage<T>
    {
        IReferenceBinder<IObjectConfigurationBuildStage<T>, TProperty> BindProperty<TProperty>(Expression<Func<T, TProperty>> property);

        IReferenceBinder<IObjectConfigurationBuildStage<T>, TProperty> BindPropertyNamed<TProperty>(string propertyName);

        IObjectConfigurationBuildStage<T> AsPrototype();

        IObjectConfigurationBuildStage<T> AsSingleton();

        /// <summary>Creates the object as TImplementation.</summary>
        IObjectConfigurationBuildStage<T> Using<TImplementation>() where TImplementation : T;
    }

    public interface ILooseCtorDefinitionBuildStage<T> : IObjectConfigurationBuildStage<T>
    {
        /// <summary>The constructor argument of this type.</summary>
        IReferenceBinder<ILooseCtorDefinitionBuildStage<T>, TArgument> BindConstructorArg<TArgument>();

        IReferenceBinder<ILooseCtorDefinitionBuildStage<T>, TArgument> BindConstructorArg<TArgument>(int index);

        IReferenceBinder<ILooseCtorDefinitionBuildStage<T>, object> BindConstructorArg(int index);

        new ILooseCtorDefinitionBuildStage<T> AsPrototype();

        new ILooseCtorDefinitionBuildStage<T> AsSingleton();
    }

    public interface IInstantiationBuildStage<T> : ILooseCtorDefinitionBuildStage<T>
    {
        IObjectConfigurationBuildStage<T> UseStaticFactoryMethod(Func<T> factoryMethod);
    }

    internal sealed class ObjectStage<T> : IInstantiationBuildStage<T>
    {
        public ObjectStage(ObjectDefinition definition)
        {
            Definition = definition;
        }

        public ObjectDefinition Definition { get; }

        public IReferenceBinder<IObjectConfigurationBuildStage<T>, TProperty> BindProperty<TProperty>(Expression<Func<T, TProperty>> property)
        {
            var body = property.Body is UnaryExpression { NodeType: ExpressionType.Convert } convert ? convert.Operand : property.Body;
            if (body is not MemberExpression member)
                throw new ArgumentException($"'{property}' does not name a property.", nameof(property));
            return BindPropertyNamed<TProperty>(member.Member.Name);
        }

        public IReferenceBinder<IObjectConfigurationBuildStage<T>, TProperty> BindPropertyNamed<TProperty>(string propertyName) =>
            new ReferenceBinder<IObjectConfigurationBuildStage<T>, TProperty>(this, v => Definition.SetProperty(propertyName, v));

        public IReferenceBinder<ILooseCtorDefinitionBuildStage<T>, TArgument> BindConstructorArg<TArgument>() =>
            new ReferenceBinder<ILooseCtorDefinitionBuildStage<T>, TArgument>(this,
                v => Definition.TypedArguments.Add(new KeyValuePair<Type, object>(typeof(TArgument), v)));

        public IReferenceBinder<ILooseCtorDefinitionBuildStage<T>, TArgument> BindConstructorArg<TArgument>(int index) =>
            new ReferenceBinder<ILooseCtorDefinitionBuildStage<T>, TArgument>(this, v => Definition.IndexedArguments[index] = v);

        public IReferenceBinder<ILooseCtorDefinitionBuildStage<T>, object> BindConstructorArg(int index) => BindConstructorArg<object>(index);

        public ILooseCtorDefinitionBuildStage<T> AsPrototype()
        {
            Definition.IsSingleton = false;
            return this;
        }

        public ILooseCtorDefinitionBuildStage<T> AsSingleton()
        {
            Definition.IsSingleton = true;
            return this;
        }

        IObjectConfigurationBuildStage<T> IObjectConfigurationBuildStage<T>.AsPrototype() => AsPrototype();

        IObjectConfigurationBuildStage<T> IObjectConfigurationBuildStage<T>.AsSingleton() => AsSingleton();

        public IObjectConfigurationBuildStage<T> Using<TImplementation>() where TImplementation : T
        {
            Definition.ObjectType = typeof(TImplementation);
            return this;
        }

        public IObjectConfigurationBuildStage<T> UseStaticFactoryMethod(Func<T> factoryMethod)
        {
            Definition.FactoryMethod = () => factoryMethod();
            return this;
        }
    }
}

namespace Spring.FluentContext.Binders
{
    using Spring.FluentContext.BuildingStages.Objects;

    /// <summary>The part of a binder that does not depend on the bound member's type.</summary>
    public interface IBinder<TBuilder>
    {
    }

    /// <summary>Binds one property or constructor argument, then returns to the building stage.</summary>
    public interface IReferenceBinder<TBuilder, TProperty> : IBinder<TBuilder>
    {
        TBuilder ToValue(TProperty value);

        TBuilder ToRegistered(string objectName);

        TBuilder ToRegistered<TReference>(string objectName) where TReference : TProperty;

        /// <summary>The object registered as the default of the member's type.</summary>
        TBuilder ToRegisteredDefault();

        TBuilder ToRegisteredDefault<TReference>() where TReference : TProperty;

        TBuilder ToInlineDefinition<TInline>(Action<IInstantiationBuildStage<TInline>> configure = null) where TInline : TProperty;

        TBuilder To(IDefinition definition);

        TBuilder ToList<TItem>(params IDefinition<TItem>[] items);
    }

    internal interface IBindRaw<TBuilder>
    {
        TBuilder Bind(object raw);
    }

    internal sealed class ReferenceBinder<TBuilder, TProperty> : IReferenceBinder<TBuilder, TProperty>, IBindRaw<TBuilder>
    {
        private readonly TBuilder _builder;
        private readonly Action<object> _bind;

        public ReferenceBinder(object builder, Action<object> bind)
        {
            _builder = (TBuilder)builder;
            _bind = bind;
        }

        public TBuilder Bind(object raw)
        {
            _bind(raw);
            return _builder;
        }

        public TBuilder ToValue(TProperty value) => Bind(value);

        public TBuilder ToRegistered(string objectName) => Bind(new ObjectReference(objectName, null));

        public TBuilder ToRegistered<TReference>(string objectName) where TReference : TProperty => ToRegistered(objectName);

        public TBuilder ToRegisteredDefault() => Bind(new ObjectReference(null, typeof(TProperty)));

        public TBuilder ToRegisteredDefault<TReference>() where TReference : TProperty => Bind(new ObjectReference(null, typeof(TReference)));

        public TBuilder ToInlineDefinition<TInline>(Action<IInstantiationBuildStage<TInline>> configure = null) where TInline : TProperty =>
            To(Def.Object(configure));

        public TBuilder To(IDefinition definition) => Bind(Def.RawOf(definition));

        public TBuilder ToList<TItem>(params IDefinition<TItem>[] items) => To(Def.List(items));
    }
}

namespace Spring.FluentContext.Builders
{
    public interface IDictionaryDefinitionBuilder<TKey, TValue>
    {
        IDictionaryDefinitionBuilder<TKey, TValue> Set(IDefinition<TKey> key, IDefinition<TValue> value);
    }

    internal interface IManagedDictionarySource
    {
        ManagedDictionary Dictionary { get; }
    }

    internal sealed class DictionaryDefinitionBuilder<TKey, TValue> : IDictionaryDefinitionBuilder<TKey, TValue>, IManagedDictionarySource
    {
        public ManagedDictionary Dictionary { get; } = new(typeof(TKey), typeof(TValue), new List<KeyValuePair<object, object>>());

        public IDictionaryDefinitionBuilder<TKey, TValue> Set(IDefinition<TKey> key, IDefinition<TValue> value)
        {
            Dictionary.Entries.Add(new KeyValuePair<object, object>(Def.RawOf(key), Def.RawOf(value)));
            return this;
        }
    }
}

namespace Spring.FluentContext.Definitions
{
    using Spring.FluentContext.BuildingStages.Objects;

    /// <summary>A value to bind: a literal, a registered object, an inline object, a list or a dictionary.</summary>
    public interface IDefinition
    {
    }

    public interface IDefinition<out T> : IDefinition
    {
    }

    internal interface IRawDefinition
    {
        object Raw { get; }
    }

    internal sealed class Definition<T>(object raw) : IDefinition<T>, IRawDefinition
    {
        public object Raw { get; } = raw;
    }

    public static class Def
    {
        internal static object RawOf(IDefinition definition) => ((IRawDefinition)definition)?.Raw;

        public static IDefinition<T> Value<T>(T value) => new Definition<T>(value);

        public static IDefinition<T> Reference<T>(string objectName) => new Definition<T>(new ObjectReference(objectName, null));

        public static IDefinition<T> Object<T>(Action<IInstantiationBuildStage<T>> configure = null)
        {
            var stage = new ObjectStage<T>(new ObjectDefinition { ObjectType = typeof(T) });
            configure?.Invoke(stage);
            return new Definition<T>(stage.Definition);
        }

        public static IDefinition<List<T>> List<T>(params IDefinition<T>[] items) =>
            new Definition<List<T>>(new ManagedList(typeof(T), items.Select(RawOf).ToList()));

        public static IDefinition<IDictionary<TKey, TValue>> Dictionary<TKey, TValue>(Action<IDictionaryDefinitionBuilder<TKey, TValue>> build)
        {
            var builder = new DictionaryDefinitionBuilder<TKey, TValue>();
            build(builder);
            return new Definition<IDictionary<TKey, TValue>>(builder.Dictionary);
        }
    }
}
