/*
 * Covers three helpers: the separator-and-quote text parser, the SYLK parser that keys cells by a
 * header row, and TimingEqualizer, which pads only failing calls to a minimum duration. Both
 * parsers read from temp files written by TempFile.
 */
using System.Diagnostics;
using System.Text;
using Dalnetix.Core;

namespace Dalnetix.Tests.Core;

public class CoreHelperTests
{
    private static string TempFile(string content)
    {
        var path = Path.GetTempFileName();
        File.WriteAllText(path, content);
        return path;
    }

    [Fact]
    public void ParseFile_maps_rows_by_header_and_keeps_quoted_separators()
    {
        // The header ends with a separator, the first data cell holds a quoted ';', the Code cell
        // has surrounding spaces, and blank lines trail; only two data rows result.
        var file = TempFile("Name;Code;\n\"Aspirin; 500\";  A1 ;\n\"Ibalgin\";;\n\n");
        var rows = StringHelper.ParseFile(file, '"');
        Assert.Equal(2, rows.Count);
        Assert.Equal("Aspirin; 500", rows[0]["Name"]);
        Assert.Equal("A1", rows[0]["Code"]);
        // An empty cell reads as null.
        Assert.Null(rows[1]["Code"]);
        // Requiring a column the header lacks (Price) throws.
        Assert.Throws<ArgumentOutOfRangeException>(() => StringHelper.ParseFile(file, '"', "Name", "Price"));
    }

    [Fact]
    public void SylkParser_reads_cells_keyed_by_the_header_row()
    {
        // F records move to row Y and column X, and C records set the cell text there; row 1 is
        // the header, row 2 the data, and K5 reads as "5".
        var file = TempFile("ID;P\nF;Y1;X1\nC;K\"Name\"\nF;Y1;X2\nC;K\"Qty\"\nF;Y2;X1\nC;K\"Aspirin\"\nF;Y2;X2\nC;K5\n");
        var row = Assert.Single(SylkParser.ParseFileWithHeader(file, Encoding.UTF8));
        Assert.Equal("Aspirin", row["Name"]);
        Assert.Equal("5", row["Qty"]);
        Assert.Throws<ArgumentOutOfRangeException>(() => SylkParser.ParseFileWithHeader(file, Encoding.UTF8, 7));
        // The format record for Y2;X2 has no C record after it, so no Qty cell appears and the row
        // holds only Name.
        var formatOnly = TempFile("ID;P\nF;Y1;X1\nC;K\"Name\"\nF;Y2;X2\nF;Y2;X1\nC;K\"Aspirin\"\n");
        Assert.Equal("Aspirin", Assert.Single(SylkParser.ParseFileWithHeader(formatOnly, Encoding.UTF8))["Name"]);
    }



    [Fact]
    public void TimingEqualizer_pads_failures_only()
    {
        var sw = Stopwatch.StartNew();
        // The predicate marks a false result as failure, so the call lasts at least about 150 ms;
        // the check allows 10 ms slack.
        Assert.False(TimingEqualizer.Run(() => false, ok => !ok, 150));
        Assert.True(sw.ElapsedMilliseconds >= 140);

        sw.Restart();
        // A success returns at once despite the 5000 ms budget.
        Assert.True(TimingEqualizer.Run(() => true, ok => !ok, 5000));
        Assert.True(sw.ElapsedMilliseconds < 2000);
    }
}
