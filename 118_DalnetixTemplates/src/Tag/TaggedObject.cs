/*
 * An item with an id and a name that holds its tag elements and checks them by case-insensitive
 * name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.Templates.Tag;


public class TaggedObject
{
    public TaggedObject(string id, string name)
    {
        Id = id;
        Name = name;
    }

    public string Id { get; set; }

    public string Name { get; set; }

    protected List<TagElement> tags { get; set; } = new List<TagElement>();

    public bool HasTag(string h)
    {
        return tags.Any(x => x.Is(h));
    }

    public void AddTag(TagElement t)
    {
        tags.Add(t);
    }

    /// <summary>
    /// Returns the live list, not a copy.
    /// </summary>
    public IList<TagElement> Describe()
    {
        return tags;
    }

    /// <summary>
    /// The Guid constructor throws when Id is not in a GUID format.
    /// </summary>
    public Guid AsGuid()
    {
        return new Guid(Id);
    }
}
