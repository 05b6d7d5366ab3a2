// Stand-in for Spring.Threading.IThreadStorage / LogicalThreadContext (Spring.Core): named data slots of the
// current logical thread, kept in a replaceable storage (thread-local until a caller sets another one).
using System;
using System.Collections;

namespace Spring.Threading
{
    public interface IThreadStorage
    {
        object GetData(string name);

        void SetData(string name, object value);

        void FreeNamedDataSlot(string name);
    }

    public static class LogicalThreadContext
    {
        /// <summary>
        /// Slots default to thread-static storage, so a value does not follow an await onto another
        /// thread. Spring.NET's default storage is based on CallContext.
        /// </summary>
        private static IThreadStorage _storage = new ThreadStaticStorage();

        public static void SetStorage(IThreadStorage storage)
        {
            _storage = storage ?? throw new ArgumentNullException(nameof(storage));
        }

        public static object GetData(string name) => _storage.GetData(name);

        public static void SetData(string name, object value) => _storage.SetData(name, value);

        public static void FreeNamedDataSlot(string name) => _storage.FreeNamedDataSlot(name);

        private sealed class ThreadStaticStorage : IThreadStorage
        {
            [ThreadStatic] private static Hashtable _data;

            private static Hashtable Data => _data ??= new Hashtable();

            public object GetData(string name) => Data[name];

            public void SetData(string name, object value) => Data[name] = value;

            public void FreeNamedDataSlot(string name) => Data.Remove(name);
        }
    }
}
