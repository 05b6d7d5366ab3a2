/*
 * Creates a fresh DataAdapter for each audit payload.
 */
using Dalnetix.Audit.Contract;

namespace Dalnetix.Audit
{
    public class DataAdapterFactory : IDataAdapterFactory
    {
        /// <summary>
        /// Section and action are ignored here. The method is virtual, so an override can choose an
        /// adapter per section or action.
        /// </summary>
        public virtual IDataAdapter GetDataAdapter(string section, string action, object data)
        {
            DataAdapter dataAdapter = new DataAdapter();
            dataAdapter.Adapt(data);
            return dataAdapter;
        }
    }
}
