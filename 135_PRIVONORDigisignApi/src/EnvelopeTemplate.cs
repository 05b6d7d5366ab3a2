/*
 * A named template with an id and its Document array.
 */
namespace PRIVONOR.DigisignApi;

public record EnvelopeTemplate
{
    public string id { get; set; }
    public string name { get; set; }
    public Document[] documents { get; set; }
}
