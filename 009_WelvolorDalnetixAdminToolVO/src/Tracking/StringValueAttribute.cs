/*
 * Attaches one fixed string to a field, which reflection can read back through StringValue.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO.Tracking;

[AttributeUsage(AttributeTargets.Field)]
public class StringValueAttribute : Attribute
{
    /// <summary>
    /// The protected setter lets only this class and subclasses change the string after
    /// construction.
    /// </summary>
    public string StringValue { get; protected set; }

    public StringValueAttribute(string value)
    {
        StringValue = value;
    }
}
