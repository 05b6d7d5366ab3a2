/*
 * Reads dBASE files with a fixed code page and turns each record into a T by handing every
 * non-null field, with its field name, to a loader callback. It can also re-encode text through
 * UTF-7.
 */
using System;
using System.Collections.Generic;
using dBASE.NET;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Dalnetix.Core;

namespace Welvolor.SalesDataProcessor.Providers.Utils;

public static class DbfUtil
{
    public static Dbf OpenDbf(string filename)
    {
        var dbf = new Dbf(System.Text.Encoding.GetEncoding(852));
        dbf.Read(filename);
        return dbf;
    }
    
    public static string ChangeEncoding(string sourceText, System.Text.Encoding sourceEncoding)
    {
        byte[] buffer = sourceEncoding.GetBytes(sourceText);
        // Bytes from sourceEncoding are converted to UTF-7 and decoded back, so the result is
        // sourceText after a round trip through that encoding.
        byte[] convertedBuffer = System.Text.Encoding.Convert(sourceEncoding, System.Text.Encoding.UTF7, buffer);
        return System.Text.Encoding.UTF7.GetString(convertedBuffer);
    }

    public static IEnumerable<T> Read<T>(string filename, Action<string, object, T> loadCellFund) where T: InputRow, new()
    {
        // The file is opened and read on the first enumeration, before any record is yielded.
        var dbf = OpenDbf(filename); 
        foreach (var record in dbf.Records)
        {
            var parsed = new T();
            
            foreach (var field in dbf.Fields)
            {
                var val = record[field];
                if (val != DBNull.Value && val != null)
                {
                    loadCellFund(field.Name, val, parsed);
                }
            }

            yield return parsed;
        }
    }
}
