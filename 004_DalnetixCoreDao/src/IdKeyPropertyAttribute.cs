namespace Dalnetix.Core.Dao;

/// <summary>
/// Marks the property that holds an object's id key.
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public class IdKeyPropertyAttribute : Attribute
{
}
