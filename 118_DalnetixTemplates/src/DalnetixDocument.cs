/*
 * Rendered document that also carries the template's linked resources; the list starts empty, not
 * null.
 */
using Welvolor.Templates;
using System.Collections.Generic;

namespace Dalnetix.Templates;

public class DalnetixDocument : Document
{
    public DalnetixDocument(object data) : base(data)
    {
    }

    public IList<LinkedResource> Resources { get; set; } = new List<LinkedResource>();
}
