/*
 * An envelope's id, name, status, metadata, completion time, template and email body, all stored
 * as strings, plus its Document array.
 */
using System.Net.Http;

namespace PRIVONOR.DigisignApi;

public record Envelope
{
    public string id { get; set; }
    public string name { get; set; }
    public string status { get; set; }
    public string metadata { get; set; }
    public string completedAt { get; set; }
    public Document[] documents { get; set; }
    public string template { get; set; }
    public string emailBody { get; set; }
}
