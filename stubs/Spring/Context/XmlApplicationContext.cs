// Stand-in for Spring.Context.Support.XmlApplicationContext / XmlApplicationContextArgs (Spring.Core): a context
// read from Spring XML - <objects> with object, property, constructor-arg, ref, value, list, dictionary, alias, and
// the validation schema (v:group, v:validator, v:condition, v:required, v:property, v:message, v:param).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Spring.Core.IO;
using Spring.Core.TypeResolution;
using Spring.Expressions;
using Spring.Objects.Factory.Support;
using Spring.Validation;
using Spring.Validation.Actions;

namespace Spring.Context.Support
{
    public class XmlApplicationContextArgs
    {
        public string Name { get; set; }

        public bool CaseSensitive { get; set; } = true;

        public IResource[] ConfigurationResources { get; set; }

        public bool Refresh { get; set; } = true;

        public IApplicationContext ParentContext { get; set; }
    }

    public class XmlApplicationContext : AbstractApplicationContext
    {
        private const string ValidationNs = "http://www.springframework.net/validation";

        public XmlApplicationContext(XmlApplicationContextArgs args)
            : base(args.Name, args.CaseSensitive, args.ParentContext)
        {
            foreach (var resource in args.ConfigurationResources ?? Array.Empty<IResource>())
            {
                using var stream = resource.InputStream;
                Load(XDocument.Load(stream).Root);
            }
            if (args.Refresh) Refresh();
        }

        private void Load(XElement root)
        {
            foreach (var element in root.Elements())
            {
                switch (element.Name.LocalName)
                {
                    case "alias":
                        ObjectFactory.RegisterAlias((string)element.Attribute("name"), (string)element.Attribute("alias"));
                        break;
                    case "object":
                        ObjectFactory.RegisterObjectDefinition(IdOf(element), ParseObject(element));
                        break;
                    // Other elements outside the validation namespace, import among them, are
                    // skipped without error here, whereas Spring.NET loads imports and rejects
                    // elements its schema does not allow.
                    default:
                        if (element.Name.NamespaceName == ValidationNs)
                            ObjectFactory.RegisterObjectDefinition(IdOf(element), ParseValidator(element));
                        break;
                }
            }
        }

        /// <summary>
        /// An element with neither id nor name is stored under a new random Guid, so its name
        /// differs on each load, unlike Spring.NET, which derives one from the type name; a name
        /// attribute is taken whole, where Spring.NET splits it into aliases.
        /// </summary>
        private static string IdOf(XElement e) => (string)e.Attribute("id") ?? (string)e.Attribute("name") ?? Guid.NewGuid().ToString();

        private static Type ResolveType(string name) =>
            TypeRegistry.ResolveType(name.Trim()) ?? throw new TypeLoadException($"Type '{name}' could not be loaded.");

        private ObjectDefinition ParseObject(XElement e)
        {
            var def = new ObjectDefinition { ObjectType = ResolveType((string)e.Attribute("type")) };
            if ((string)e.Attribute("singleton") is { } singleton) def.IsSingleton = bool.Parse(singleton);
            if ((string)e.Attribute("lazy-init") is { } lazy) def.IsLazyInit = bool.Parse(lazy);
            foreach (var child in e.Elements())
            {
                switch (child.Name.LocalName)
                {
                    case "property":
                        def.SetProperty((string)child.Attribute("name"), ParseValue(child));
                        break;
                    case "constructor-arg":
                        if ((string)child.Attribute("index") is { } index) def.IndexedArguments[int.Parse(index)] = ParseValue(child);
                        else if ((string)child.Attribute("name") is { } name) def.NamedArguments[name] = ParseValue(child);
                        else def.IndexedArguments[def.IndexedArguments.Count] = ParseValue(child);
                        break;
                }
            }
            return def;
        }

        /// <summary>The value of a property, constructor-arg or entry: value/ref attributes or one child element.</summary>
        private object ParseValue(XElement e)
        {
            if ((string)e.Attribute("ref") is { } reference) return new ObjectReference(reference, null);
            if ((string)e.Attribute("value") is { } value) return new TypedString(value);
            var child = e.Elements().FirstOrDefault();
            return child == null ? new TypedString(e.Value) : ParseElement(child);
        }

        private object ParseElement(XElement e)
        {
            switch (e.Name.LocalName)
            {
                case "ref":
                    return new ObjectReference((string)e.Attribute("object") ?? (string)e.Attribute("local"), null);
                case "value":
                    return new TypedString(e.Value);
                case "null":
                    return null;
                case "object":
                    return ParseObject(e);
                case "list":
                    var elementType = (string)e.Attribute("element-type") is { } et ? ResolveType(et) : null;
                    return new ManagedList(elementType, e.Elements().Select(ParseElement).ToList());
                case "dictionary":
                    var keyType = (string)e.Attribute("key-type") is { } kt ? ResolveType(kt) : null;
                    var valueType = (string)e.Attribute("value-type") is { } vt ? ResolveType(vt) : null;
                    var entries = e.Elements().Where(x => x.Name.LocalName == "entry")
                        .Select(x => new KeyValuePair<object, object>(new TypedString((string)x.Attribute("key")),
                            (string)x.Attribute("value-ref") is { } vr ? new ObjectReference(vr, null) : ParseValue(x)))
                        .ToList();
                    return new ManagedDictionary(keyType, valueType, entries);
                default:
                    throw new NotSupportedException($"Element <{e.Name.LocalName}> is not supported in object values.");
            }
        }

        private ObjectDefinition ParseValidator(XElement e)
        {
            var type = e.Name.LocalName switch
            {
                "group" => typeof(ValidatorGroup),
                "condition" => typeof(ConditionValidator),
                "required" => typeof(RequiredValidator),
                "validator" => ResolveType((string)e.Attribute("type")),
                _ => throw new NotSupportedException($"Validation element <v:{e.Name.LocalName}> is not supported."),
            };
            var def = new ObjectDefinition { ObjectType = type };
            if (!string.IsNullOrWhiteSpace((string)e.Attribute("test"))) def.SetProperty("Test", Expression.Parse((string)e.Attribute("test")));
            if (!string.IsNullOrWhiteSpace((string)e.Attribute("when"))) def.SetProperty("When", Expression.Parse((string)e.Attribute("when")));
            var validators = new List<object>();
            var actions = new List<object>();
            foreach (var child in e.Elements())
            {
                switch (child.Name.LocalName)
                {
                    case "property":
                        def.SetProperty((string)child.Attribute("name"), ParseValue(child));
                        break;
                    case "message":
                        var action = new ErrorMessageAction((string)child.Attribute("id"),
                            ((string)child.Attribute("providers") ?? "error").Split(',').Select(p => p.Trim()).ToArray());
                        foreach (var param in child.Elements().Where(p => p.Name.LocalName == "param"))
                            action.Parameters.Add(Expression.Parse((string)param.Attribute("value")));
                        actions.Add(action);
                        break;
                    default:
                        validators.Add(ParseValidator(child));
                        break;
                }
            }
            if (actions.Count > 0) def.SetProperty("Actions", new ManagedList(typeof(IValidationAction), actions));
            if (validators.Count > 0) def.SetProperty("Validators", new ManagedList(typeof(IValidator), validators));
            return def;
        }
    }
}
