/*
 * A tag name shared by many tagged objects, compared without regard to case, so "Invoice" and
 * "invoice" are the same element, also in hash-based sets.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.Templates.Tag;

public class TagElement
{
    private string tag { get; set; }
    private IList<TaggedObject> _objects = new List<TaggedObject>();

    public TagElement(string atag)
    {
        tag = atag;
    }

    public bool Is(string t)
    {
        return tag.Equals(t, StringComparison.InvariantCultureIgnoreCase);
    }

    /// <summary>
    /// Links both ways: the object receives this element unless it already has a tag of that name,
    /// and the object is always appended here.
    /// </summary>
    public void Add(TaggedObject o)
    {
        if (!o.HasTag(tag))
            o.AddTag(this);
        _objects.Add(o);
    }

    public IList<TaggedObject> Get()
    {
        return _objects;
    }

    public override bool Equals(object obj)
    {
        return Equals(obj as TagElement);
    }

    public bool Equals(TagElement obj)
    {
        return obj != null && obj.Is(tag);
    }

    public override int GetHashCode()
    {
        return tag == null ? 0 : StringComparer.InvariantCultureIgnoreCase.GetHashCode(tag);
    }
}
