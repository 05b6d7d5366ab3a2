/*
 * File metadata: an id, names, MIME type and size. Here File means this record, not
 * System.IO.File.
 */
namespace PRIVONOR.DigisignApi;

public record File
{
    public string name { get; set; }
    public string originalName { get; set; }
    public string mimeType { get; set; }
    public long size { get; set; }
    public string id { get; set; }
}
