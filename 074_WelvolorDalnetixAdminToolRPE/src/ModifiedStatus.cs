/*
 * Flags enum for kinds of change, combinable with |; Default is the empty set.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.RPE
{
    [Flags]
    public enum ModifiedStatus
    {
        Default = 0,
        New = 1,
        Update = 2,
        Delete = 4,
        All = 1073741855
    }
}
