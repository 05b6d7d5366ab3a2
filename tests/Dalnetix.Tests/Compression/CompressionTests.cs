/*
 * Tests ZipHelper: string and byte round-trips in GZip and BZip2, detection of the format from
 * leading bytes, DataTable round-trips, and extraction of zip archives into a directory.
 */
using System.Data;
using ICSharpCode.SharpZipLib.Zip;
using Welvolor.Helper.Compression;

namespace Dalnetix.Tests.Compression;

public class CompressionTests
{
    [Fact]
    public void Gzip_and_bzip2_round_trip_and_are_told_apart_by_their_preamble()
    {
        var gz = ZipHelper.CompressString("Příliš žluťoučký kůň");
        Assert.Equal("Příliš žluťoučký kůň", ZipHelper.DecompressString(gz, ZipHelper.BinaryFormat.GZip));
        // GetBinaryFormat tells the two formats apart by their first bytes. Two zero bytes match
        // neither and throw ArgumentException.
        Assert.Equal(ZipHelper.BinaryFormat.GZip, ZipHelper.GetBinaryFormat(gz));

        var bz = ZipHelper.Compress(new byte[] { 1, 2, 3, 3, 3 });
        Assert.Equal(new byte[] { 1, 2, 3, 3, 3 }, ZipHelper.Decompress(bz));
        Assert.Equal(ZipHelper.BinaryFormat.BinaryFormatterBZip, ZipHelper.GetBinaryFormat(bz));
        Assert.Throws<ArgumentException>(() => ZipHelper.GetBinaryFormat(new byte[] { 0, 0 }));
    }

    [Fact]
    public void DataTable_round_trips_with_its_schema()
    {
        var table = new DataTable("T");
        table.Columns.Add("Qty", typeof(int));
        table.Rows.Add(5);

        // The column keeps typeof(int), so the schema travels with the rows.
        var copy = ZipHelper.DecompressDataTableFromBinary(ZipHelper.CompressDataTableToByteArray(table));

        Assert.Equal(typeof(int), copy.Columns["Qty"]!.DataType);
        Assert.Equal(5, copy.Rows[0]["Qty"]);
    }

    [Fact]
    public void DecompressToDirectory_extracts_entries_and_rejects_paths_outside_the_target()
    {
        var target = Directory.CreateTempSubdirectory().FullName;
        ZipHelper.DecompressToDirectory(Zip("sub/a.txt"), target);
        Assert.Equal("data", File.ReadAllText(Path.Combine(target, "sub", "a.txt")));

        // An entry named '../evil.txt' would land outside target. Extraction throws
        // InvalidDataException, and no file appears in the parent directory.
        Assert.Throws<InvalidDataException>(() => ZipHelper.DecompressToDirectory(Zip("../evil.txt"), target));
        Assert.False(File.Exists(Path.Combine(target, "..", "evil.txt")));
    }

    private static byte[] Zip(string entryName)
    {
        var ms = new MemoryStream();
        // IsStreamOwner false keeps ms open when the zip stream is disposed, which finishes the
        // archive. ToArray after the using block then returns the complete zip.
        using (var zip = new ZipOutputStream(ms) { IsStreamOwner = false })
        {
            zip.PutNextEntry(new ZipEntry(entryName));
            zip.Write("data"u8.ToArray());
        }
        return ms.ToArray();
    }
}
