/*
 * Contract for a provider with a settable Sql string that returns data from a context dictionary.
 */
namespace Dalnetix.Dashboard.Service.Contract
{
    using System.Collections.Generic;

    public interface IDataProvider
    {
        string Sql { get; set; }

        object GetData(IDictionary<string, object> ctx);

        List<string> SupportedExternalParameters { get; }
    }
}
