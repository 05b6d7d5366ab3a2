/*
 * Marks a property with the column name to use when sorting by that property.
 */
using System;

namespace WebClient.Core.Core.Attributes;

[AttributeUsage(AttributeTargets.Property)]
public class SortColumnAttribute : Attribute
{
    public SortColumnAttribute()
    {
    }

    public SortColumnAttribute(string column)
    {
        Column = column;
    }

    public string Column { get; set; }
}
