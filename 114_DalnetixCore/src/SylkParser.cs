/*
 * Reads a text file of line records where an F record with Y and X numbers sets the current cell
 * and the next C;K record gives its value. ParseFileInternal builds a row-number to column-number
 * to text map. ParseFile turns that map into ordered value lists, and ParseFileWithHeader turns it
 * into dictionaries keyed by a header row's text.
 */
using System.Text;
using System.Text.RegularExpressions;
using Serilog;

namespace Dalnetix.Core
{
    public static partial class SylkParser
    {
        private static readonly ILogger Log = Serilog.Log.ForContext(typeof(SylkParser));

        public static IList<IList<string>> ParseFile(string srcFile, Encoding encoding)
        {
            var data = ParseFileInternal(srcFile, encoding);

            var rows = new List<IList<string>>();
            // Rows come in ascending row number; missing rows and columns are skipped rather than
            // padded, so cells at X 1 and 3 give a two-item list.
            foreach (var rowIndex in data.Keys.OrderBy(k=>k))
            {
                var dataRow = data[rowIndex];
                if (dataRow.Count == 0)
                {
                    continue;
                }
                var maxIndex = dataRow.Max(x => x.Key);
                var row = new List<string>();
                for (int i = 0; i <= maxIndex; i++)
                {
                    if (!dataRow.TryGetValue(i, out var value))
                    {
                        continue;
                    }
                    row.Add(value);
                }
                rows.Add(row);
            }

            return rows;
        }

        public static List<Dictionary<string, string>> ParseFileWithHeader(string srcFile, Encoding encoding, int headerAtRow = 1)
        {
            var data = ParseFileInternal(srcFile, encoding);
            Dictionary<int, string> headers;
            if (!data.TryGetValue(headerAtRow, out headers!))
            {
                throw new ArgumentOutOfRangeException(nameof(headerAtRow), headerAtRow, "Header row doesn't exist");
            }

            // Cells map through headers by X, so a cell under a column the header lacks throws
            // KeyNotFoundException; rows before the header are ignored.
            return data.Where(x=> x.Key > headerAtRow).OrderBy(x=> x.Key)
                    .Select(x => x.Value.ToDictionary(y => headers[y.Key], y => y.Value)).ToList();
        }

        private static Dictionary<int, Dictionary<int, string>> ParseFileInternal(string srcFile, Encoding encoding)
        {
            var rows = new Dictionary<int, Dictionary<int, string>>();
            var matchedFormatLine = false;
            var x = 0;
            var y = 0;
            var i = 0;
            foreach (var line in File.ReadLines(srcFile, encoding))
            {
                i++;
                Match? match;
                // An F record arms the next C;K line with its X and Y; lines seen while unarmed
                // are skipped.
                match = FormatLineRegex().Match(line);
                if (match.Success)
                {
                    x = int.Parse(match.Groups["x"].Value);
                    y = int.Parse(match.Groups["y"].Value);
                    matchedFormatLine = true;
                    continue;
                }
                if (!matchedFormatLine)
                {
                    continue;
                }

                match = LineRegex().Match(line);
                if (match.Success)
                {
                    matchedFormatLine = false;
                    if (!rows.TryGetValue(y, out var row))
                    {
                        row = [];
                        rows[y] = row;
                    }

                    // A repeated X and Y overwrites the earlier value.
                    row[x] = match.Groups["data"].Value;
                }
                else if (line.StartsWith("C;K"))
                {
                    Log.ForContext("Line", line)
                        .Warning("Unknown content at line {Count}", i);
                    matchedFormatLine = false;
                }
            }
            Log.Information("Processed {Records} from {Lines} from {File}",
                rows.Count, i, srcFile);
            return rows;
        }

        /// <summary>
        /// Y must come before X, e.g. `F;P0;FG0G;Y3;X2` gives y 3 and x 2.
        /// </summary>
        [GeneratedRegex("^F;(.+;)*Y(?<y>\\d+);X(?<x>\\d+)")]
        private static partial Regex FormatLineRegex();
        
        /// <summary>
        /// An optional pair of quotes is stripped: `C;K"Name"` gives Name, and `C;K42` gives 42.
        /// </summary>
        [GeneratedRegex("^C;K\"?(?<data>[^\"]*)\"?$")]
        private static partial Regex LineRegex();
    }
}
