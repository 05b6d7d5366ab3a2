/*
 * Contract for exporting value objects to a string, with the items that failed returned through an
 * out parameter.
 */
using System.Collections.Generic;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Exporter;

public interface IExport<T> where T : IValueObject
{
    string Export(IEnumerable<T> objectsToExport, out IEnumerable<T> failedOrders, bool test = false);
}
