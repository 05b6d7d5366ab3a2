using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text;
using Dalnetix.Core;

namespace Welvolor.SalesDataProcessor.Providers.Utils;

/// <summary>
/// Opens a delimited text file with a header row as a data reader; the column separator (';', ',',
/// tab or '|') is the one the header line holds most of, and values may be quoted with '"'.
/// </summary>
public static class CsvReader
{
    private static readonly char[] Separators = [';', ',', '\t', '|'];

    public static DbDataReader Open(string filename, Encoding encoding)
    {
        var header = File.ReadLines(filename, encoding ?? Encoding.UTF8).FirstOrDefault() ?? string.Empty;
        var separator = Separators.OrderByDescending(s => header.Count(c => c == s)).First();
        var table = new DataTable();
        foreach (var row in filename.ParseFile('"', separator, encoding))
        {
            if (table.Columns.Count == 0)
            {
                foreach (var column in row.Keys)
                {
                    table.Columns.Add(column, typeof(string));
                }
            }

            table.Rows.Add(row.Values.Cast<object>().ToArray());
        }

        return table.CreateDataReader();
    }
}
