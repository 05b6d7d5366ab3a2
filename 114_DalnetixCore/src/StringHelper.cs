/*
 * Helpers for ';'-separated text files, plus assorted string utilities. ReadFile splits each line
 * through SplitAndTrim and drops trailing blank rows; ParseFile takes the first row as the header,
 * locates columns with GetHeaderPositions and turns later rows into name-to-value dictionaries.
 * WriteToFile and WriteToCsv write the other way, through WriteLine and EscapeToCsv.
 */
using System.Data;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using Serilog;

namespace Dalnetix.Core;

public static partial class StringHelper
{
    private static readonly ILogger Log = Serilog.Log.ForContext(typeof(StringHelper));

    /// <summary>
    /// Null, DBNull.Value and "" all count as no value and match each other; otherwise
    /// newValue.Equals(dbValue) decides, so types must match: a boxed int 5 against a long 5 is
    /// false.
    /// </summary>
    public static bool AreSame(this object? dbValue, object? newValue)
    {
        return (newValue == null || newValue == DBNull.Value || string.Empty.Equals(newValue)) 
               && (dbValue == DBNull.Value || dbValue == null || string.Empty.Equals(dbValue))
               || (newValue != null && newValue.Equals(dbValue));
    }

    /// <summary>
    /// With a quote delimiter, pieces of a quoted value that were split at columnDelimiter are
    /// rejoined: `"a;b";c` splits to `"a`, `b"`, `c` and becomes `a;b`, `c`; an unclosed quote
    /// keeps its buffer as the last column.
    /// </summary>
    public static string?[] SplitAndTrim(this string line, char? delimiter = null, char columnDelimiter = ';')
    {
        var columns = line.Split(columnDelimiter);
        if (delimiter != null)
        {
            List<string?> requoted = [];
            string? buffer = null;
            var del = delimiter.Value.ToString();
            foreach (var column in columns)
            {
                if (buffer == null)
                {
                    if (column.StartsWith(del) && !column.EndsWith(del))
                    {
                        buffer = column[1..];
                        continue;
                    }
         
                    requoted.Add(column);
                }
                else
                {
                    buffer += columnDelimiter + column;
                    if (column.EndsWith(del))
                    {
                        buffer = buffer[..^1];
                        requoted.Add(buffer);
                        buffer = null;
                    }
                }
            }

            if (buffer != null)
            {
                requoted.Add(buffer);
            }

            columns = requoted.ToArray();
        }

        // Cells are trimmed of whitespace, NUL and, when a delimiter is given, all edge quote
        // chars; empty cells become null.
        for (int i = 0; i < columns.Length; i++)
        {
            columns[i] = columns[i]?.Trim().Trim('\0');
            if (delimiter != null)
            {
                columns[i] = columns[i]?.Trim(delimiter.Value).Trim();
            }

            if (columns[i] == string.Empty)
            {
                columns[i] = null;
            }
        }

        return columns;
    }
    /// <summary>
    /// With a null encoding, File.ReadAllLines detects a byte order mark and otherwise reads UTF-8.
    /// </summary>
    public static List<string?[]> ReadFile(this string srcFile, char? delimiter = null, Encoding? encoding = null, char columnDelimiter = ';')
    {
        Log.Information("Reading file: " + srcFile);
        var lines = encoding == null
            ? File.ReadAllLines(srcFile)
            : File.ReadAllLines(srcFile, encoding);
        Log.Information("Successfully read {0} lines", lines.Length);

        var rows = lines.Select(l => SplitAndTrim(l, delimiter, columnDelimiter)).ToList();

        // Only trailing blank or whitespace-only lines, which split to a single null cell, are
        // removed; blank lines in the middle remain.
        var last = rows.LastOrDefault();
        while (last != null && last is [null])
        {
            rows.RemoveAt(rows.Count - 1);
            last = rows.LastOrDefault();
        }

        return rows;
    }

    /// <summary>
    /// Matching is exact and case-sensitive; a missing name throws ArgumentOutOfRangeException, and
    /// a name required twice throws from Dictionary.Add.
    /// </summary>
    public static Dictionary<string, int> GetHeaderPositions(string?[] headerRow, params string?[] requiredColumns)
    {
        var headerPositions = new Dictionary<string, int>(requiredColumns.Length);
        foreach (var requiredColumn in requiredColumns)
        {
            int index = Array.IndexOf(headerRow, requiredColumn);
            if (index == -1)
            {
                throw new ArgumentOutOfRangeException("column", requiredColumn, "Required column is missing from header");
            }

            headerPositions.Add(requiredColumn, index);
        }

        return headerPositions;
    }
    
    /// <summary>
    /// This overload and the next two fill in ';' or a null encoding and call the full overload.
    /// </summary>
    public static List<Dictionary<string,string>> ParseFile(this string srcFile, char? delimiter, params string[] expectedColumns)
    {
        return ParseFile(srcFile, delimiter, ';', null, expectedColumns);
    }

    public static List<Dictionary<string,string>> ParseFile(this string srcFile, char? delimiter, 
        Encoding? encoding, params string[] expectedColumns)
    {
        return ParseFile(srcFile, delimiter, ';', encoding, expectedColumns);
    }

    public static List<Dictionary<string, string>> ParseFile(this string srcFile, char? delimiter, char columnDelimiter = ';', 
        params string[] expectedColumns)
    {
        return ParseFile(srcFile, delimiter, columnDelimiter, null, expectedColumns);
    }

    public static List<Dictionary<string, string>> ParseFile(this string srcFile, char? delimiter, char columnDelimiter,
        Encoding? encoding, params string[] expectedColumns)
    {
        var result = new List<Dictionary<string, string>>();

        var srcRows = ReadFile(srcFile, delimiter, encoding, columnDelimiter);
        // A header and at least one data row are needed; otherwise the result is empty.
        if (srcRows.Count < 2)
        {
            return result;
        }

        // Defaults to the header row, minus a blank last cell, e.g. `A;B;` gives columns A and B.
        if (expectedColumns == null || !expectedColumns.Any())
        {
            expectedColumns = (!string.IsNullOrEmpty(srcRows[0].Last())) ? srcRows[0] : srcRows[0].Take(srcRows[0].Length - 1).ToArray();
        }

        var header = GetHeaderPositions(srcRows[0], expectedColumns);

        // A row too short for a header index throws; the row and column are logged and the
        // exception is rethrown, aborting the whole parse.
        for (int i = 1; i < srcRows.Count; i++)
        {
            var row = new Dictionary<string, string>();
            foreach (var c in expectedColumns)
            {
                try
                {
                    row.Add(c, srcRows[i][header[c]]);
                }
                catch
                {
                    Log.Error("Can't parse row {0} and colum {1}", i, c);
                    throw;
                }
            }     
            result.Add(row);
        }

        return result;
    }

    public static string Left(this string src, int count)
    {
        return src.Length > count ? src[..count] : src;
    }

    /// <summary>
    /// Overwrites the file as UTF-8 with a byte order mark. Headers default to the first row's
    /// keys; rows follow in header order, with null for missing keys and extra keys dropped. No
    /// headers and no rows leave an empty file.
    /// </summary>
    public static void WriteToFile(string filename, char? delimiter, IEnumerable<Dictionary<string, string>> rows,
        IList<string>? headers = null)
    {
        var i = 0;
        using (var sw = new StreamWriter(filename, false, Encoding.UTF8))
        {
            if (headers != null)
            {
                WriteLine(sw, delimiter, headers);
            }

            foreach (var row in rows)
            {
                if (headers == null)
                {
                    headers = row.Keys.ToArray();
                    WriteLine(sw, delimiter, headers);
                }
                var columns = headers!.Select(h=> row.ContainsKey(h) ? row[h] : null).ToList();
                WriteLine(sw, delimiter, columns);
                i++;
            }
        }
        Log.Information("Writing {0} lines to file {1} successfully.", i, filename);
    }
    
    /// <summary>
    /// EscapeToCsv turns each run of CR, LF, tab or ';' into one space, so a value can't break its
    /// line or its cell.
    /// </summary>
    [GeneratedRegex("[\r\n\t;]+")]
    private static partial Regex CsvInvalidCharsRegex();

    /// <summary>
    /// Column names are written unescaped; cells go through EscapeToCsv.
    /// </summary>
    public static async Task WriteToCsv(string filename, DataTable dt)
    {
        await using var sw = new StreamWriter(filename, false);
        // First we will write the headers.

        await sw.WriteLineAsync(string.Join(';', dt.Columns.Cast<DataColumn>().Select(c => c.ColumnName))).ConfigureAwait(false);
        foreach (DataRow dr in dt.Rows)
        {
            await sw.WriteLineAsync(string.Join(';', dr.ItemArray.Select(EscapeToCsv))).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// DBNull's ToString is also empty. Values containing a space, including spaces made by the
    /// replacement, are quoted: `a;b` becomes `"a b"`.
    /// </summary>
    private static string EscapeToCsv(object? value)
    {
        if (value == null)
        {
            return string.Empty;
        }

        string valueStr = (value as string) ?? value.ToString()!;
        valueStr = CsvInvalidCharsRegex().Replace(valueStr, " ");

        if (!valueStr.Contains(' '))
        {
            return valueStr;
        }
        return "\"" + valueStr + "\"";
    }

    /// <summary>
    /// With a delimiter, cells are trimmed, newlines become ';', one pass collapses ';;', and the
    /// delimiter wraps each cell, so a null cell gives an empty pair.
    /// </summary>
    private static void WriteLine(TextWriter writer, char? delimiter, IEnumerable<string?> columns)
    {
        if (delimiter != null)
        {
            columns = columns.Select(c=>$"{delimiter}{c?.Trim().Replace('\n', ';').Replace(";;", ";")}{delimiter}");
        }
        writer.WriteLine(string.Join(";", columns));
    }

    /// <summary>
    /// Removes every char that is invalid in a file name or a path on the current OS; '/' is among
    /// them, so a path collapses into one name.
    /// </summary>
    public static string RemoveIllegalPathCharacters(string source)
    {
        return Path.GetInvalidFileNameChars()
            .Union(Path.GetInvalidPathChars())
            .Aggregate(source, (current, c) => current.Replace(c.ToString(), string.Empty));
    }

    /// <summary>
    /// Prepends a local `dd.MM. HH:mm: ` stamp and the message on its own line; a blank message
    /// returns src unchanged.
    /// </summary>
    public static string PrependMessage(string? src, string message, int maxLength = int.MaxValue)
    {
        if (string.IsNullOrWhiteSpace(message))
        {
            return src!;
        }

        message = $"{DateTime.Now:dd.MM. HH:mm}: {message}";

        // An over-long stamped message is cut on its own to maxLength with '...', and src is
        // dropped.
        if (message.Length > maxLength)
        {
            return message[..(maxLength - 3)] + "...";
        }
        if (string.IsNullOrWhiteSpace(src))
        {
            return message;
        }
        
        // For example, with a 20-char message, a 50-char src and maxLength 40, src[..16] is kept:
        // 20 + 1 + 16 + 3 = 40.
        if (src.Length + message.Length > maxLength)
        {
            return $"{message}\n{src[..Math.Max(0, maxLength - message.Length - 4)]}...";
        }

        return message + "\n" + src;
    }

    /// <summary>
    /// Keeps the maxParts longest whitespace-separated words; the stable sort keeps text order on
    /// ties, so `to be or not` with 3 gives not, to, be.
    /// </summary>
    public static string[] SplitStringForFullText(string text, int maxParts = 3)
    {
        if (string.IsNullOrEmpty(text))
        {
            return Array.Empty<string>();
        }
        return text?.Split()
            .Where(t => !string.IsNullOrEmpty(t))
            .OrderByDescending(t => t.Length)
            .Take(maxParts).ToArray();
    }

    /// <summary>
    /// Drops the combining marks that FormD splits off, so `Café` becomes `Cafe`, while `ø`, having
    /// no decomposition, stays; the result is not recomposed.
    /// </summary>
    public static string RemoveDiacritics(string s)
    {
        if (s == null)
        {
            return string.Empty;
        }

        s = s.Normalize(NormalizationForm.FormD);
        var stringBuilder = new StringBuilder();

        foreach (char t in s)
        {
            if (CharUnicodeInfo.GetUnicodeCategory(t) != UnicodeCategory.NonSpacingMark)
            {
                stringBuilder.Append(t);
            }
        }
        return stringBuilder.ToString().Trim();
    }

    /// <summary>
    /// To prevent timing attacks, the implementation does not feature any sort of short-circuit
    /// logic, but rather always iterates though the entirety of the input
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
    public static bool FixedTimeEquals(string left, string right)
    {
        // Unequal lengths return false before the loop; null arguments throw.
        if (left.Length != right.Length)
        {
            return false;
        }

        int length = left.Length;
        int accum = 0;
        for (int i = 0; i < length; i++)
        {
            // OR keeps the bits of any non-zero difference, so accum stays 0 only if every pair
            // matched.
            accum |= left[i] - right[i];
        }

        return accum == 0;
    }

    // Compares two byte arrays for equality. The method is specifically written so that the loop is not optimized.
    /// <summary>
    /// To prevent timing attacks, the implementation does not feature any sort of short-circuit
    /// logic, but rather always iterates though the entirety of the input
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
    public static bool FixedTimeEquals(byte[] left, byte[] right)
    {
        if (left.Length != right.Length)
        {
            return false;
        }

        int length = left.Length;
        int accum = 0;
        for (int i = 0; i < length; i++)
        {
            accum |= left[i] - right[i];
        }

        return accum == 0;
    }

    /// <summary>
    /// For example, `Query.sql` in assembly `Asm` reads the resource `Asm.Query.sql`.
    /// </summary>
    public static string ReadResource(Assembly ass, string name)
    {
        return ReadFullNameResource(ass,ass.GetName().Name + "." + name);
    }

    public static string ReadFullNameResource(Assembly ass, string name)
    {
        // An unknown name gives a null stream, so the StreamReader constructor throws
        // ArgumentNullException.
        using var resourceStream = ass.GetManifestResourceStream(name);
        using var sr = new StreamReader(resourceStream!);
        return sr.ReadToEnd();
    }

    /// <summary>
    /// Steps of 1024 use a strict '&gt;': 1024 prints `1024 B` and 1536 prints `1.50 kB`; decimals
    /// follow the current culture.
    /// </summary>
    public static string FormatFileSize(long size)
    {
        return size switch
        {
            > 1024 * 1024 * 1024 => $"{size / 1024.0 / 1024.0 / 1024.0:0.00} GB",
            > 1024 * 1024 => $"{size / 1024.0 / 1024.0:0.00} MB",
            > 1024 => $"{size / 1024.0:0.00} kB",
            _ => $"{size:0} B"
        };
    }
}
