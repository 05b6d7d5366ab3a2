/*
 * Declares a member-less marker attribute that can be applied only to classes.
 */
using System;

namespace Welvolor.SalesDataProcessor.Service.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ImportSupportAttribute : Attribute
    {
    }
}
