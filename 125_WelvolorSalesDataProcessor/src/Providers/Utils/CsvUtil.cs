/*
 * Parses a delimited file into rows keyed by column name and lazily builds one T per row, passing
 * each non-null cell to the caller's loader.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Dalnetix.Core;

namespace Welvolor.SalesDataProcessor.Providers.Utils;

public static class CsvUtil
{
    public static IEnumerable<T> Read<T>(string filename, Action<string, object, T> loadCellFund, char? delimiter = null, char columnDelimiter = ';',
        System.Text.Encoding encoding = null, params string[] expectedColumns) where T : InputRow, new()
    {
        var lines = StringHelper.ParseFile(filename, delimiter, columnDelimiter, encoding, expectedColumns);
        // An empty file yields no rows.
        if (lines.Any() == false)
            yield break;
        
        foreach (var line in lines)
        {
            var parsed = new T();

            // Column names come from the first parsed row, so every row is read with that row's
            // column set.
            foreach (var column in lines[0].Keys)
            {
                object val = line[column];
                if (val != DBNull.Value && val != null)
                {
                    loadCellFund(column, val, parsed);
                }
            }
            
            yield return parsed;
        }
    }
}
