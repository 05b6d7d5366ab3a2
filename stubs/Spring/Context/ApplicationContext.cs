// Stand-in for Spring.Context (IApplicationContext, IConfigurableApplicationContext, IApplicationContextAware,
// IMessageSource) and Spring.Context.Support (AbstractApplicationContext, ContextRegistry) from Spring.Core: the
// context the program registers its objects in and looks them up from, by name and by type.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Spring.Objects.Factory.Support;

namespace Spring.Context
{
    /// <summary>Resolves message codes to texts.</summary>
    public interface IMessageSource
    {
        string GetMessage(string name, CultureInfo culture, params object[] arguments);
    }

    public interface IApplicationContext : IMessageSource, IDisposable
    {
        string Name { get; }

        IApplicationContext ParentContext { get; }

        object GetObject(string name);

        object GetObject(string name, Type requiredType);

        bool ContainsObject(string name);

        bool ContainsObjectDefinition(string name);
    }

    public interface IConfigurableApplicationContext : IApplicationContext
    {
        DefaultListableObjectFactory ObjectFactory { get; }

        void Refresh();
    }

    /// <summary>Objects that are handed the context that created them.</summary>
    public interface IApplicationContextAware
    {
        IApplicationContext ApplicationContext { set; }
    }
}

namespace Spring.Context.Support
{
    public abstract class AbstractApplicationContext : IConfigurableApplicationContext
    {
        private const string MessageSourceName = "messageSource";

        protected AbstractApplicationContext(string name, bool caseSensitive, IApplicationContext parentContext)
        {
            Name = name ?? "spring.root";
            ParentContext = parentContext;
            ObjectFactory = new DefaultListableObjectFactory(caseSensitive, this);
        }

        public string Name { get; }

        public IApplicationContext ParentContext { get; }

        public DefaultListableObjectFactory ObjectFactory { get; }

        public virtual void Refresh()
        {
            ObjectFactory.PreInstantiate();
        }

        public object GetObject(string name) => ObjectFactory.GetObject(name);

        public object GetObject(string name, Type requiredType) => ObjectFactory.GetObject(name, requiredType);

        public bool ContainsObject(string name) => ObjectFactory.ContainsLocal(name) || (ParentContext?.ContainsObject(name) ?? false);

        public bool ContainsObjectDefinition(string name) => ObjectFactory.ContainsObjectDefinition(name);

        /// <summary>Asks the object named "messageSource" (or the parent's); a code no source knows stands for itself.</summary>
        public string GetMessage(string name, CultureInfo culture, params object[] arguments)
        {
            if (ContainsObject(MessageSourceName) && GetObject(MessageSourceName) is IMessageSource source && source != this)
                return source.GetMessage(name, culture, arguments);
            if (ParentContext != null) return ParentContext.GetMessage(name, culture, arguments);
            // A code that no message source knows comes back as itself, formatted with the
            // arguments when there are any, unlike Spring.NET, which throws NoSuchMessageException
            // for a missing message.
            return arguments is { Length: > 0 } ? string.Format(culture, name, arguments) : name;
        }

        /// <summary>
        /// Disposing does nothing in this stub: the object factory's singletons are not destroyed,
        /// unlike Spring.NET, where disposing the context destroys them.
        /// </summary>
        public virtual void Dispose()
        {
        }
    }

    /// <summary>The process-wide registry of contexts; the first one registered is the root.</summary>
    public static class ContextRegistry
    {
        private static readonly object Lock = new();
        private static readonly Dictionary<string, IApplicationContext> Contexts = new();
        private static IApplicationContext _root;

        public static IApplicationContext GetContext()
        {
            lock (Lock)
                return _root ?? throw new InvalidOperationException("No application context is registered.");
        }

        internal static void RegisterContext(IApplicationContext context)
        {
            lock (Lock)
            {
                if (Contexts.ContainsKey(context.Name))
                    throw new InvalidOperationException($"An application context named '{context.Name}' is already registered.");
                Contexts[context.Name] = context;
                _root ??= context;
            }
        }
    }
}
