/*
 * Holds a transition's Id, description, source state Guid and action ids; Equals and GetHashCode
 * use only Id, so equal non-null Ids make instances equal regardless of their other fields.
 */
using System.Diagnostics;

namespace Dalnetix.Core.StateMachine;

#nullable enable

[DebuggerDisplay("{Id}, {Description}")]
public class TransitionDto
{
    public string? Id { get; set; }
    public string? Description { get; set; }
    public Guid StateFrom { get; set; }
    public IList<string>? ActionIds { get; set; }

    public override bool Equals(object? obj)
    {
        return obj is TransitionDto item && Id != null && Id.Equals(item.Id);
    }

    public override int GetHashCode()
    {
        return Id == null ? base.GetHashCode() : Id.GetHashCode();
    }
}
