/*
 * Picks an IDataAdapter for a section, action and payload.
 */
namespace Dalnetix.Audit.Contract
{
    public interface IDataAdapterFactory
    {
        IDataAdapter GetDataAdapter(string section, string action, Object data);
    }
}
