// Stand-in for Spring.Core.IO.IResource / StringResource and Spring.Core.TypeResolution.TypeRegistry (Spring.Core).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Spring.Core.IO
{
    /// <summary>A source of configuration text.</summary>
    public interface IResource
    {
        Stream InputStream { get; }
    }

    /// <summary>A resource held in memory as a string.</summary>
    public class StringResource : IResource
    {
        private readonly string _content;
        private readonly Encoding _encoding;

        public StringResource(string content, Encoding encoding)
        {
            _content = content ?? string.Empty;
            _encoding = encoding ?? Encoding.UTF8;
        }

        public Stream InputStream => new MemoryStream(_encoding.GetBytes(_content));
    }
}

namespace Spring.Core.TypeResolution
{
    /// <summary>Aliases under which expressions and configuration may name a type.</summary>
    public static class TypeRegistry
    {
        private static readonly ConcurrentDictionary<string, Type> Aliases = new(StringComparer.Ordinal);

        static TypeRegistry()
        {
            foreach (var (alias, type) in new (string, Type)[]
                     {
                         ("int", typeof(int)), ("long", typeof(long)), ("short", typeof(short)), ("byte", typeof(byte)),
                         ("bool", typeof(bool)), ("decimal", typeof(decimal)), ("double", typeof(double)),
                         ("float", typeof(float)), ("string", typeof(string)), ("object", typeof(object)),
                         ("char", typeof(char)), ("DateTime", typeof(DateTime)), ("date", typeof(DateTime)),
                         ("TimeSpan", typeof(TimeSpan)), ("Guid", typeof(Guid)), ("Convert", typeof(Convert)),
                         ("String", typeof(string)), ("Int32", typeof(int)), ("Int64", typeof(long)),
                         ("Decimal", typeof(decimal)), ("Double", typeof(double)), ("Boolean", typeof(bool)),
                     })
                Aliases[alias] = type;
        }

        public static void RegisterType(Type type)
        {
            Aliases[type.Name] = type;
            Aliases[type.FullName!] = type;
        }

        internal static Type ResolveType(string name)
        {
            if (Aliases.TryGetValue(name, out var t)) return t;
            if (name.IndexOf('<') is var open and > 0) return ResolveGeneric(name, open);
            // "Type ,Assembly": each part of an assembly-qualified name is read without its spaces
            if (name.Contains(',') && !name.Contains('[')) name = string.Join(", ", name.Split(',').Select(p => p.Trim()));
            t = Type.GetType(name, false);
            if (t != null) return t;
            if (name.Contains(',')) return null;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                t = asm.GetType(name, false);
                if (t != null) return t;
            }
            return null;
        }

        /// <summary>Spring's generic form: "List&lt;Arg&gt;", "Dictionary&lt;[Key, Asm], Value&gt;, Asm".</summary>
        private static Type ResolveGeneric(string name, int open)
        {
            var close = name.LastIndexOf('>');
            if (close < open) return null;
            var args = new List<string>();
            int depth = 0, start = open + 1;
            for (var i = start; i < close; i++)
            {
                if (name[i] is '<' or '[') depth++;
                else if (name[i] is '>' or ']') depth--;
                else if (name[i] == ',' && depth == 0) { args.Add(name[start..i]); start = i + 1; }
            }
            args.Add(name[start..close]);
            var types = args.Select(a => a.Trim()).Select(a => a.StartsWith('[') && a.EndsWith(']') ? a[1..^1].Trim() : a)
                .Select(ResolveType).ToArray();
            if (types.Any(a => a == null)) return null;
            var definition = ResolveType(name[..open].Trim() + "`" + types.Length + name[(close + 1)..]);
            return definition?.MakeGenericType(types);
        }
    }
}
