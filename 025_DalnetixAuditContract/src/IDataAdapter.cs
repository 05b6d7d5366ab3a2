/*
 * Adapt takes an arbitrary object; GetData returns string-keyed pairs.
 */
namespace Dalnetix.Audit.Contract
{
    public interface IDataAdapter
    {
        void Adapt(Object data);
        IList<KeyValuePair<string, Object>> GetData();
    }
}
