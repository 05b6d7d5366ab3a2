/*
 * Backs Spring's logical thread context with an AsyncLocal hashtable, so named values follow the
 * async flow rather than a single thread. Call Set to register it; BeginScope starts a fresh
 * table.
 */
using System.Collections;
using System.Threading;
using Spring.Threading;

namespace Welvolor.Spring
{
    public class AsyncLocalStorage : IThreadStorage
    {
        private static readonly AsyncLocal<Hashtable> _data = new AsyncLocal<Hashtable>();

        public static void Set()
        {
            LogicalThreadContext.SetStorage(new AsyncLocalStorage());
        }

        public static void BeginScope()
        {
            _data.Value = new Hashtable();
        }

        /// <summary>
        /// Created lazily. Flows sharing one table see each other's writes, and missing names read
        /// as null.
        /// </summary>
        private static Hashtable Data => (_data.Value ??= new Hashtable());

        public object GetData(string name)
        {
            return Data[name];
        }

        public void SetData(string name, object value)
        {
            Data[name] = value;
        }

        public void FreeNamedDataSlot(string name)
        {
            Data.Remove(name);
        }
    }
}
