// Stand-in for Spring.Objects.Factory.Support.DefaultListableObjectFactory (Spring.Core): creates registered
// objects, wires their constructor arguments and properties, keeps singletons, resolves names and aliases,
// hands out factory-object products, and runs the registered post-processors (AOP proxies, placeholders).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Spring.Context;
using Spring.Expressions;
using Spring.Objects.Factory;
using Spring.Objects.Factory.Config;

namespace Spring.Objects.Factory.Support
{
    public class DefaultListableObjectFactory
    {
        private readonly Dictionary<string, ObjectDefinition> _definitions;
        private readonly List<string> _names = new();
        private readonly Dictionary<string, string> _aliases;
        private readonly Dictionary<string, object> _singletons;
        private readonly Dictionary<string, object> _products;
        private readonly HashSet<string> _inCreation;
        private readonly Dictionary<string, object> _early = new();
        private readonly object _lock = new();
        private List<IObjectPostProcessor> _postProcessors;
        private int _innerCount;

        internal DefaultListableObjectFactory(bool caseSensitive, IApplicationContext context)
        {
            var comparer = caseSensitive ? StringComparer.Ordinal : StringComparer.OrdinalIgnoreCase;
            _definitions = new Dictionary<string, ObjectDefinition>(comparer);
            _aliases = new Dictionary<string, string>(comparer);
            _singletons = new Dictionary<string, object>(comparer);
            _products = new Dictionary<string, object>(comparer);
            _inCreation = new HashSet<string>(comparer);
            Context = context;
        }

        internal IApplicationContext Context { get; }

        internal DefaultListableObjectFactory Parent => (Context?.ParentContext as Spring.Context.Support.AbstractApplicationContext)?.ObjectFactory;

        internal Dictionary<Type, TypeConverter> Converters { get; } = new();

        public void RegisterObjectDefinition(string name, ObjectDefinition definition)
        {
            lock (_lock)
            {
                if (!_definitions.ContainsKey(name)) _names.Add(name);
                _definitions[name] = definition;
                _singletons.Remove(name);
                _products.Remove(name);
            }
        }

        internal void RegisterAlias(string name, string alias)
        {
            lock (_lock) _aliases[alias] = name;
        }

        private string Canonical(string name)
        {
            var seen = 0;
            while (_aliases.TryGetValue(name, out var target) && seen++ < 32) name = target;
            return name;
        }

        internal bool ContainsObjectDefinition(string name) => _definitions.ContainsKey(Canonical(name.TrimStart('&')));

        internal bool ContainsLocal(string name)
        {
            name = Canonical(name.TrimStart('&'));
            return _definitions.ContainsKey(name) || _singletons.ContainsKey(name);
        }

        internal IEnumerable<string> ObjectNamesForType(Type type)
        {
            foreach (var name in _names.ToList())
            {
                var def = _definitions[name];
                var t = def.ObjectType;
                if (t != null && typeof(IFactoryObject).IsAssignableFrom(t))
                    t = (GetObject("&" + name) as IFactoryObject)?.ObjectType;
                if (t != null && type.IsAssignableFrom(t)) yield return name;
            }
        }

        internal object GetObject(string name, Type requiredType = null)
        {
            var wantFactory = name.StartsWith("&", StringComparison.Ordinal);
            var canonical = Canonical(name.TrimStart('&'));
            object instance;
            lock (_lock)
            {
                if (!_definitions.TryGetValue(canonical, out var def))
                {
                    if (_singletons.TryGetValue(canonical, out var registered)) instance = registered;
                    else if (Parent != null && Parent.ContainsLocalOrAncestor(name)) return Parent.GetObject(name, requiredType);
                    else throw new NoSuchObjectDefinitionException(name, $"No object named '{name}' is defined");
                }
                else if (def.IsSingleton)
                {
                    if (_early.TryGetValue(canonical, out var early)) return early;
                    if (!_singletons.TryGetValue(canonical, out instance))
                    {
                        instance = CreateObject(canonical, def);
                        _singletons[canonical] = instance;
                    }
                }
                else instance = CreateObject(canonical, def);

                if (!wantFactory && instance is IFactoryObject factoryObject)
                {
                    if (!factoryObject.IsSingleton) instance = factoryObject.GetObject();
                    else if (!_products.TryGetValue(canonical, out var product))
                        _products[canonical] = instance = factoryObject.GetObject();
                    else instance = product;
                }
            }
            // A result of the wrong type throws InvalidCastException in this stub, where
            // Spring.NET throws its ObjectNotOfRequiredTypeException.
            if (requiredType != null && instance != null && !requiredType.IsInstanceOfType(instance))
                throw new InvalidCastException($"Object named '{name}' is of type '{instance.GetType().FullName}', not '{requiredType.FullName}'.");
            return instance;
        }

        private bool ContainsLocalOrAncestor(string name) => ContainsLocal(name) || (Parent?.ContainsLocalOrAncestor(name) ?? false);

        /// <summary>Creates the post-processors and then every eager singleton.</summary>
        internal void PreInstantiate()
        {
            foreach (var name in _names.ToList())
                if (typeof(IObjectFactoryPostProcessor).IsAssignableFrom(_definitions[name].ObjectType ?? typeof(object)))
                    ((IObjectFactoryPostProcessor)GetObject(name)).PostProcessObjectFactory(this);
            foreach (var name in _names.ToList())
                if (_definitions[name].ObjectType is { } t && typeof(IObjectPostProcessor).IsAssignableFrom(t))
                    GetObject(name);
            _postProcessors = null;
            foreach (var name in _names.ToList())
                if (_definitions[name] is { IsSingleton: true, IsLazyInit: false })
                    GetObject(name);
        }

        internal IEnumerable<ObjectDefinition> Definitions => _definitions.Values;

        private List<IObjectPostProcessor> PostProcessors =>
            _postProcessors ??= _names.Where(n => _singletons.ContainsKey(n) && _singletons[n] is IObjectPostProcessor)
                .Select(n => (IObjectPostProcessor)_singletons[n]).OrderBy(p => p.Order).ToList();

        private object CreateObject(string name, ObjectDefinition def)
        {
            if (!_inCreation.Add(name))
                throw new ObjectCurrentlyInCreationException(name);
            try
            {
                object instance;
                if (def.FactoryMethod != null) instance = def.FactoryMethod();
                else
                {
                    var type = def.ObjectType ?? throw new FatalObjectException($"Object '{name}' has no type.");
                    var (ctor, args) = SelectConstructor(type, def, name);
                    var hook = PostProcessors.OfType<IInstantiationHook>().FirstOrDefault(h => h.Matches(name, type));
                    instance = hook != null ? hook.Instantiate(this, type, args) : ctor.Invoke(args);
                }
                if (def.IsSingleton) _early[name] = instance;
                foreach (var (propName, raw) in def.Properties)
                    SetProperty(instance, propName, raw, name);
                // IApplicationContextAware is the only lifecycle callback this stub honours.
                // Spring.NET also calls IObjectNameAware and IObjectFactoryAware setters,
                // IInitializingObject.AfterPropertiesSet and a configured init method, and none of
                // these run here.
                if (instance is IApplicationContextAware aware && Context != null)
                    aware.ApplicationContext = Context;
                if (instance is not IObjectPostProcessor)
                    foreach (var processor in PostProcessors)
                        instance = processor.PostProcessAfterInitialization(instance, name, this);
                return instance;
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                throw new ObjectCreationException(name, ex.InnerException);
            }
            finally
            {
                _inCreation.Remove(name);
                _early.Remove(name);
            }
        }

        /// <summary>Creates an inner (unnamed) object from its definition.</summary>
        internal object CreateInner(ObjectDefinition def)
        {
            lock (_lock) return CreateObject("(inner)#" + ++_innerCount, def);
        }

        private (ConstructorInfo, object[]) SelectConstructor(Type type, ObjectDefinition def, string name)
        {
            var count = def.ArgumentCount;
            (ConstructorInfo Ctor, object[] Raw, int Score) best = default;
            foreach (var ctor in type.GetConstructors(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
            {
                var parameters = ctor.GetParameters();
                if (parameters.Length != count) continue;
                var raw = new object[count];
                var used = new bool[def.TypedArguments.Count];
                var score = ctor.IsPublic ? 1 : 0;
                var ok = true;
                for (var i = 0; i < count && ok; i++)
                {
                    var p = parameters[i];
                    if (def.IndexedArguments.TryGetValue(i, out var v) || (p.Name != null && def.NamedArguments.TryGetValue(p.Name, out v)))
                        raw[i] = v;
                    else
                    {
                        var j = Enumerable.Range(0, used.Length).Where(k => !used[k] && def.TypedArguments[k].Key == p.ParameterType)
                            .Concat(Enumerable.Range(0, used.Length).Where(k => !used[k] && p.ParameterType.IsAssignableFrom(def.TypedArguments[k].Key)))
                            .DefaultIfEmpty(-1).First();
                        if (j < 0) { ok = false; break; }
                        used[j] = true;
                        raw[i] = def.TypedArguments[j].Value;
                    }
                    var fit = Fit(raw[i], p.ParameterType);
                    if (fit < 0) ok = false;
                    score += fit;
                }
                if (ok && (best.Ctor == null || score > best.Score)) best = (ctor, raw, score);
            }
            if (best.Ctor == null)
                throw new FatalObjectException($"No constructor of '{type.FullName}' takes the {count} argument(s) given for object '{name}'.");
            var parms = best.Ctor.GetParameters();
            return (best.Ctor, best.Raw.Select((r, i) => Resolve(r, parms[i].ParameterType, name)).ToArray());
        }

        private static bool IsOrHas(Type type, Type genericInterface) =>
            type.IsGenericType && type.GetGenericTypeDefinition() == genericInterface
            || type.GetInterfaces().Any(t => t.IsGenericType && t.GetGenericTypeDefinition() == genericInterface);

        /// <summary>How well a bound value fits a parameter: -1 not at all, 2 as it is, 1 after conversion or resolution.</summary>
        private static int Fit(object raw, Type parameterType)
        {
            switch (raw)
            {
                case null: return 1;
                case ManagedDictionary: return IsOrHas(parameterType, typeof(IDictionary<,>)) || typeof(System.Collections.IDictionary).IsAssignableFrom(parameterType) || parameterType == typeof(object) ? 1 : -1;
                case ManagedList: return parameterType != typeof(string) && typeof(System.Collections.IEnumerable).IsAssignableFrom(parameterType) || parameterType == typeof(object) ? 1 : -1;
                case ObjectReference or ObjectDefinition or TypedString: return 1;
            }
            if (parameterType.IsInstanceOfType(raw)) return 2;
            var target = Nullable.GetUnderlyingType(parameterType) ?? parameterType;
            if (raw is string && (target.IsPrimitive || target.IsEnum || target == typeof(Type) || target == typeof(IExpression))) return 1;
            if (raw is IConvertible && target.IsPrimitive && raw is not string) return 1;
            return -1;
        }

        private void SetProperty(object instance, string propName, object raw, string objectName)
        {
            var type = instance.GetType();
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
            // Spring sets non-public properties too, also those a base class declares (e.g. behind a proxy subclass).
            const BindingFlags declared = flags | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            PropertyInfo property = null;
            for (var t = type; t != null && property == null; t = t.BaseType)
                property = t.GetProperty(propName, declared) ?? t.GetProperty(propName, declared | BindingFlags.IgnoreCase);
            if (property != null && property.CanWrite)
            {
                property.SetValue(instance, Resolve(raw, property.PropertyType, objectName));
                return;
            }
            var field = type.GetField(propName, flags) ?? type.GetField(propName, flags | BindingFlags.IgnoreCase);
            if (field == null)
                throw new FatalObjectException($"Object '{objectName}' of type '{type.FullName}' has no writable property '{propName}'.");
            field.SetValue(instance, Resolve(raw, field.FieldType, objectName));
        }

        /// <summary>Turns a bound value (reference, inner definition, list, dictionary, text) into a value of the target type.</summary>
        internal object Resolve(object raw, Type target, string objectName)
        {
            switch (raw)
            {
                case null:
                    return null;
                case ObjectReference r:
                    return GetObject(r.Name ?? DefaultName(r.DefaultOf ?? target));
                case ObjectDefinition inner:
                    return CreateInner(inner);
                case ManagedList list:
                    return BuildList(list, target, objectName);
                case ManagedDictionary dict:
                    return BuildDictionary(dict, target, objectName);
                case TypedString s:
                    return ConvertValue(s.Value, target);
                default:
                    return ConvertValue(raw, target);
            }
        }

        internal static string DefaultName(Type type) => type.FullName;

        private object BuildList(ManagedList list, Type target, string objectName)
        {
            var elementType = ElementTypeOf(target) ?? list.ElementType ?? typeof(object);
            var items = list.Items.Select(i => Resolve(i, elementType, objectName)).ToList();
            return ToCollection(items, elementType, target);
        }

        private static Type ElementTypeOf(Type target)
        {
            if (target.IsArray) return target.GetElementType();
            var enumerable = target.IsGenericType && target.GetGenericTypeDefinition() == typeof(IEnumerable<>)
                ? target
                : target.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            return enumerable?.GetGenericArguments()[0];
        }

        private static object ToCollection(IList<object> items, Type elementType, Type target)
        {
            if (target.IsArray)
            {
                var array = Array.CreateInstance(elementType, items.Count);
                for (var i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                return array;
            }
            var concrete = target.IsInterface || target.IsAbstract ? typeof(List<>).MakeGenericType(elementType) : target;
            var collection = Activator.CreateInstance(concrete);
            if (collection is IList nonGeneric)
                foreach (var item in items) nonGeneric.Add(item);
            else
            {
                var add = concrete.GetMethod("Add", new[] { elementType }) ?? throw new InvalidCastException($"Cannot fill a '{target.FullName}'.");
                foreach (var item in items) add.Invoke(collection, new[] { item });
            }
            return collection;
        }

        private object BuildDictionary(ManagedDictionary dict, Type target, string objectName)
        {
            var args = target.IsGenericType ? target.GetGenericArguments() : null;
            var generic = target.GetInterfaces().Append(target)
                .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IDictionary<,>));
            if (generic != null) args = generic.GetGenericArguments();
            var keyType = args?[0] ?? dict.KeyType ?? typeof(object);
            var valueType = args?[1] ?? dict.ValueType ?? typeof(object);
            var concrete = target.IsInterface || target.IsAbstract || target == typeof(object)
                ? typeof(Dictionary<,>).MakeGenericType(keyType, valueType)
                : target;
            var result = (IDictionary)Activator.CreateInstance(concrete);
            foreach (var (key, value) in dict.Entries)
                result[Resolve(key, keyType, objectName)] = Resolve(value, valueType, objectName);
            return result;
        }

        internal object ConvertValue(object value, Type target)
        {
            if (value == null || target == typeof(object) || target.IsInstanceOfType(value)) return value;
            var type = Nullable.GetUnderlyingType(target) ?? target;
            if (Converters.TryGetValue(type, out var custom) && custom.CanConvertFrom(value.GetType()))
                return custom.ConvertFrom(null, CultureInfo.InvariantCulture, value);
            if (value is string s)
            {
                if (type == typeof(IExpression)) return Expression.Parse(s);
                if (type == typeof(Type)) return Type.GetType(s, true);
                if (type.IsEnum) return Enum.Parse(type, s, true);
                if (ElementTypeOf(type) is { } et && type != typeof(string))
                    return ToCollection(s.Split(',').Select(p => ConvertValue(p.Trim(), et)).ToList(), et, type);
                var converter = TypeDescriptor.GetConverter(type);
                if (converter.CanConvertFrom(typeof(string)))
                    return converter.ConvertFromInvariantString(s);
            }
            if (value is IEnumerable items && ElementTypeOf(type) is { } elementType && value is not string)
                return ToCollection(items.Cast<object>().Select(i => ConvertValue(i, elementType)).ToList(), elementType, type);
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type))
                return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            throw new InvalidCastException($"Cannot convert '{value.GetType().FullName}' to '{target.FullName}'.");
        }
    }

    internal sealed class ObjectCurrentlyInCreationException(string name)
        : FatalObjectException($"Object '{name}' is currently in creation: its wiring refers back to it.");

    internal sealed class ObjectCreationException(string name, Exception inner)
        : FatalObjectException($"Error creating object '{name}': {inner.Message}", inner);
}

namespace Spring.Objects.Factory
{
    public class NoSuchObjectDefinitionException : Exception
    {
        public NoSuchObjectDefinitionException(string name, string message) : base(message)
        {
            ObjectName = name;
        }

        public string ObjectName { get; }
    }

    /// <summary>An object that makes the object handed out under its name.</summary>
    internal interface IFactoryObject
    {
        object GetObject();

        Type ObjectType { get; }

        bool IsSingleton { get; }
    }
}

namespace Spring.Objects.Factory.Config
{
    using Spring.Objects.Factory.Support;

    /// <summary>Runs on the definitions before any object is created.</summary>
    internal interface IObjectFactoryPostProcessor
    {
        void PostProcessObjectFactory(DefaultListableObjectFactory factory);
    }

    /// <summary>Sees (and may replace) every object after it is wired.</summary>
    internal interface IObjectPostProcessor
    {
        int Order { get; }

        /// <summary>
        /// This stub declares and calls only the after-initialization callback. Spring.NET's
        /// IObjectPostProcessor also has PostProcessBeforeInitialization, and its callbacks take no
        /// factory argument.
        /// </summary>
        object PostProcessAfterInitialization(object instance, string name, DefaultListableObjectFactory factory);
    }

    /// <summary>A post-processor that creates the objects it matches itself (inheritance-based proxies).</summary>
    internal interface IInstantiationHook
    {
        bool Matches(string name, Type type);

        object Instantiate(DefaultListableObjectFactory factory, Type type, object[] args);
    }
}

namespace Spring.Objects
{
    public class FatalObjectException : Exception
    {
        public FatalObjectException(string message) : base(message)
        {
        }

        public FatalObjectException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
