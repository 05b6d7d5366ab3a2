using System;
using System.Data;
using System.Globalization;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text;
using Dalnetix.Core;

namespace Welvolor.SalesDataProcessor.Providers.Utils;

/// <summary>
/// Opens a delimited text file with a header row as a data reader; the column separator (';', ',',
/// tab or '|') is the one the header line holds most of, and values may be quoted with '"'. A
/// column whose values are all numbers reads as double, as converters expect of numeric cells;
/// the others read as text.
/// </summary>
public static class CsvReader
{
    private static readonly char[] Separators = [';', ',', '\t', '|'];

    public static DbDataReader Open(string filename, Encoding encoding)
    {
        var header = File.ReadLines(filename, encoding ?? Encoding.UTF8).FirstOrDefault() ?? string.Empty;
        var separator = Separators.OrderByDescending(s => header.Count(c => c == s)).First();
        var rows = filename.ParseFile('"', separator, encoding);
        var table = new DataTable();
        if (rows.Count > 0)
        {
            foreach (var column in rows[0].Keys)
            {
                var numeric = rows.All(r => string.IsNullOrWhiteSpace(r[column]) || TryNumber(r[column], out _));
                table.Columns.Add(column, numeric ? typeof(double) : typeof(string));
            }
        }

        foreach (var row in rows)
        {
            table.Rows.Add(table.Columns.Cast<DataColumn>()
                .Select(c => string.IsNullOrWhiteSpace(row[c.ColumnName]) ? DBNull.Value
                    : c.DataType == typeof(double) && TryNumber(row[c.ColumnName], out var number) ? number : (object)row[c.ColumnName])
                .ToArray());
        }

        return table.CreateDataReader();
    }

    private static bool TryNumber(string text, out double number)
        => double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number)
           || double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out number);
}
