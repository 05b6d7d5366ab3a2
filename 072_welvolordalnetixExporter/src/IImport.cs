/*
 * Internal contract for reading a list of items from a named file; saving them to a database is
 * off by default.
 */
using System.Collections.Generic;

namespace welvolor.dalnetix.Exporter;

internal interface IImport<T>
{
    List<T> Import(string filename, bool saveToDatabase = false);
}
