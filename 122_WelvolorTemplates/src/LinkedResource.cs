/*
 * A named binary resource attached to a template, sent by the PDF renderer alongside the index
 * page.
 */
using System;
using System.Diagnostics.CodeAnalysis;
namespace Welvolor.Templates;

public class LinkedResource
{
    public string Name { get; set; }
    public string ContentType { get; set; }
    public byte[] Data { get; set; }
    public string Id { get; set; }

    /// <summary>
    /// Throws on the first null among Data, ContentType and Name, in that order; Id may stay null.
    /// </summary>
    [MemberNotNull(nameof(Data), nameof(ContentType), nameof(Name))]
    public void ThrowIfNull()
    {
        ArgumentNullException.ThrowIfNull(Data);
        ArgumentNullException.ThrowIfNull(ContentType);
        ArgumentNullException.ThrowIfNull(Name);
    }
}
