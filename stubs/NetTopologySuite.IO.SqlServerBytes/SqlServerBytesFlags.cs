// Stand-in for NetTopologySuite.IO.SqlServerBytes (package not served): the property bits of SQL Server's serialized
// spatial values, shared by the reader and writer.
using System;

namespace NetTopologySuite.IO
{
    [Flags]
    internal enum SqlServerBytesFlags : byte
    {
        HasZ = 0x01,
        HasM = 0x02,
        IsValid = 0x04,
        IsSinglePoint = 0x08,
        IsSingleLineSegment = 0x10,
        IsWholeGlobe = 0x20
    }
}
