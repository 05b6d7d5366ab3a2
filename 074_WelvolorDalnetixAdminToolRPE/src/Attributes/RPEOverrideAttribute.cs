/*
 * Marker attribute for properties and fields that stores no data, so only its presence on a member
 * can be read.
 */
using System;
namespace Welvolor.Dalnetix.AdminTool.RPE.Attributes
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class RPEOverrideAttribute : Attribute
    {
        public RPEOverrideAttribute() { }
    }
}
