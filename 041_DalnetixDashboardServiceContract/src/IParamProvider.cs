/*
 * Contract that produces a parameter dictionary from a context dictionary.
 */
namespace Dalnetix.Dashboard.Service.Contract
{
    using System.Collections.Generic;

    public interface IParamProvider
    {
        Dictionary<string, object> GetParams(IDictionary<string, object> ctx);
    }
}
