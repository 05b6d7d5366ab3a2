/*
 * A named provider that asynchronously writes product and customer code lists to a given file
 * name, with cancellation.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Dalnetix.TOrder.Export.Contract;

public interface ICodeListProvider
{
    string Name { get; }
    
    Task ExportProducts(string filename, CancellationToken ct);
    
    Task ExportCustomers(string filename, CancellationToken ct);
}
