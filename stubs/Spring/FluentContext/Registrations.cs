// Stand-in for Spring.FluentContext.ContextRegistrations / BinderExtensions / ContextRegistry, IFluentApplicationContext
// and IContextConfigurator (Spring.FluentContext): registering objects in a context by name, by default name (the type's
// full name) or under a generated name, aliases, validator error keys, and creating and registering a fluent context.
using System;
using System.Collections.Generic;
using System.Threading;
using Spring.Context;
using Spring.Context.Support;
using Spring.FluentContext.Binders;
using Spring.FluentContext.Builders;
using Spring.FluentContext.BuildingStages;
using Spring.FluentContext.BuildingStages.Objects;
using Spring.FluentContext.Definitions;
using Spring.Objects.Factory.Support;
using Spring.Validation;
using Spring.Validation.Actions;

namespace Spring.FluentContext
{
    public static class ContextRegistrations
    {
        private static int _unique;

        public static IInstantiationBuildStage<T> RegisterNamed<T>(this IConfigurableApplicationContext ctx, string name)
        {
            var definition = new ObjectDefinition { ObjectType = typeof(T) };
            ctx.ObjectFactory.RegisterObjectDefinition(name, definition);
            return new ObjectStage<T>(definition);
        }

        /// <summary>Registers T under its default name, which ToRegisteredDefault refers to.</summary>
        public static IInstantiationBuildStage<T> RegisterDefault<T>(this IConfigurableApplicationContext ctx) =>
            RegisterNamed<T>(ctx, DefaultListableObjectFactory.DefaultName(typeof(T)));

        public static IInstantiationBuildStage<T> RegisterUniquelyNamed<T>(this IConfigurableApplicationContext ctx) =>
            RegisterNamed<T>(ctx, typeof(T).FullName + "#" + Interlocked.Increment(ref _unique));

        public static IAliasLinkingBuildStage<T> RegisterNamedAlias<T>(this IConfigurableApplicationContext ctx, string alias) =>
            new AliasStage<T>(ctx.ObjectFactory, alias);

        /// <summary>On failure the validator adds the message with this key under the "error" provider.</summary>
        public static IObjectConfigurationBuildStage<T> AddError<T>(this IObjectConfigurationBuildStage<T> stage, string errorKey) where T : BaseValidator
        {
            var definition = ((ObjectStage<T>)stage).Definition;
            var action = new ErrorMessageAction(errorKey, "error");
            var existing = definition.Properties.Find(p => p.Key == nameof(BaseValidator.Actions)).Value as ManagedList;
            var items = existing?.Items ?? new List<object>();
            items.Add(action);
            definition.SetProperty(nameof(BaseValidator.Actions), new ManagedList(typeof(IValidationAction), items));
            return stage;
        }

        private sealed class AliasStage<T>(DefaultListableObjectFactory factory, string alias) : IAliasLinkingBuildStage<T>
        {
            public void ToRegistered(string objectName) => factory.RegisterAlias(objectName, alias);

            public void ToRegistered<TReference>(string objectName) where TReference : T => ToRegistered(objectName);

            public void ToRegisteredDefault<TReference>() where TReference : T => ToRegistered(DefaultListableObjectFactory.DefaultName(typeof(TReference)));
        }
    }

    public static class BinderExtensions
    {
        public static TBuilder ToList<TBuilder, TItem>(this IBinder<TBuilder> binder, params IDefinition<TItem>[] items) =>
            ((IBindRaw<TBuilder>)binder).Bind(Def.RawOf(Def.List(items)));

        public static TBuilder ToDictionary<TBuilder, TKey, TValue>(this IReferenceBinder<TBuilder, IDictionary<TKey, TValue>> binder,
            Action<IDictionaryDefinitionBuilder<TKey, TValue>> build) => ToDictionary<TBuilder, TKey, TValue>((IBinder<TBuilder>)binder, build);

        public static TBuilder ToDictionary<TBuilder, TKey, TValue>(this IBinder<TBuilder> binder, Action<IDictionaryDefinitionBuilder<TKey, TValue>> build) =>
            ((IBindRaw<TBuilder>)binder).Bind(Def.RawOf(Def.Dictionary(build)));
    }

    /// <summary>A context filled by fluent registrations.</summary>
    public interface IFluentApplicationContext : IConfigurableApplicationContext
    {
    }

    /// <summary>Short registrations on a fluent context: by name, by default name, or under a generated name.</summary>
    public static class FluentApplicationContextExtensions
    {
        public static IInstantiationBuildStage<T> Object<T>(this IFluentApplicationContext ctx, string name) => ctx.RegisterNamed<T>(name);

        public static IInstantiationBuildStage<T> Object<T>(this IFluentApplicationContext ctx) => ctx.RegisterDefault<T>();

        public static IInstantiationBuildStage<T> Object<T>(this IFluentApplicationContext ctx, Action<IInstantiationBuildStage<T>> configure)
        {
            var stage = ctx.RegisterUniquelyNamed<T>();
            configure(stage);
            return stage;
        }

        /// <summary>Registers, under a generated name, the dictionary the builder fills.</summary>
        public static void Register<TBuilder>(this IFluentApplicationContext ctx, Action<TBuilder> build)
        {
            if (!typeof(TBuilder).IsGenericType || typeof(TBuilder).GetGenericTypeDefinition() != typeof(IDictionaryDefinitionBuilder<,>))
                throw new NotSupportedException($"'{typeof(TBuilder).Name}' is not a definition builder.");
            var args = typeof(TBuilder).GetGenericArguments();
            var builder = Activator.CreateInstance(typeof(DictionaryDefinitionBuilder<,>).MakeGenericType(args));
            build((TBuilder)builder);
            var dictionary = ((IManagedDictionarySource)builder).Dictionary;
            var type = typeof(Dictionary<,>).MakeGenericType(args);
            var factory = ctx.ObjectFactory;
            factory.RegisterObjectDefinition(type.FullName + "#" + Guid.NewGuid().ToString("N"),
                new ObjectDefinition { ObjectType = type, FactoryMethod = () => factory.Resolve(dictionary, type, null) });
        }
    }

    /// <summary>Code that registers a program's objects in a context.</summary>
    public interface IContextConfigurator
    {
        void LoadObjectDefinitions(IConfigurableApplicationContext ctx);
    }

    public static class ContextRegistry
    {
        /// <summary>Creates the root context, lets the callback register its objects, creates them, and registers the context.</summary>
        public static void RegisterContext(Action<IFluentApplicationContext> configure)
        {
            var context = new FluentApplicationContext();
            configure(context);
            context.Refresh();
            Spring.Context.Support.ContextRegistry.RegisterContext(context);
        }

        private sealed class FluentApplicationContext() : AbstractApplicationContext(null, true, null), IFluentApplicationContext;
    }
}

namespace Spring.FluentContext.BuildingStages
{
    public interface IAliasLinkingBuildStage<T>
    {
        void ToRegistered(string objectName);

        void ToRegistered<TReference>(string objectName) where TReference : T;

        /// <summary>Links the alias to the object registered as the default of TReference.</summary>
        void ToRegisteredDefault<TReference>() where TReference : T;
    }
}
