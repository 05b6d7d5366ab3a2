// Stand-in for Spring.Core.IO.IResource / StringResource and Spring.Core.TypeResolution.TypeRegistry (Spring.Core).
using System;
using System.Collections.Concurrent;
using System.IO;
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
    }
}
