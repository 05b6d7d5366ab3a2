/*
 * A document with an id, name, tags, position and its attached File record.
 */
namespace PRIVONOR.DigisignApi;

public record Document
{
    public string id { get; set; }
    public string name { get; set; }
    public Tag[] tags { get; set; }
    public int position { get; set; }
    public File file { get; set; }
}
