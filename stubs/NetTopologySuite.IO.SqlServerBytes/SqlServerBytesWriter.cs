// Stand-in for NetTopologySuite.IO.SqlServerBytes' SqlServerBytesWriter (package not served): writes an NTS point,
// line string or polygon in SQL Server's serialized geography/geometry form.
using System;
using System.Collections.Generic;
using System.IO;
using NetTopologySuite.Geometries;

namespace NetTopologySuite.IO
{
    public class SqlServerBytesWriter
    {
        /// <summary>Geography values store latitude before longitude and default to SRID 4326.</summary>
        public bool IsGeography { get; set; }

        public byte[] Write(Geometry geometry)
        {
            var figures = new List<Coordinate[]>();
            byte shapeType;
            // Only Point, LineString and Polygon are written in this stub; the library's writer
            // also writes multi-geometries and geometry collections, which throw ArgumentException
            // here.
            switch (geometry)
            {
                case Point p: figures.Add(new[] { p.Coordinate }); shapeType = 1; break;
                case LineString l: figures.Add(l.Coordinates); shapeType = 2; break;
                case Polygon g:
                    figures.Add(g.Shell.Coordinates);
                    foreach (var hole in g.Holes) figures.Add(hole.Coordinates);
                    shapeType = 3; break;
                default: throw new ArgumentException("Unsupported geometry " + geometry?.GeometryType, nameof(geometry));
            }
            var coords = new List<Coordinate>();
            foreach (var f in figures) coords.AddRange(f);
            bool hasZ = coords.Exists(c => !double.IsNaN(c.Z));

            var flags = SqlServerBytesFlags.IsValid;
            if (hasZ) flags |= SqlServerBytesFlags.HasZ;
            bool singlePoint = shapeType == 1, singleSegment = shapeType == 2 && coords.Count == 2;
            if (singlePoint) flags |= SqlServerBytesFlags.IsSinglePoint;
            if (singleSegment) flags |= SqlServerBytesFlags.IsSingleLineSegment;

            using var ms = new MemoryStream();
            using var w = new BinaryWriter(ms);
            w.Write(geometry.SRID != 0 ? geometry.SRID : IsGeography ? 4326 : 0);
            w.Write((byte)1);
            w.Write((byte)flags);
            if (!singlePoint && !singleSegment) w.Write(coords.Count);
            foreach (var c in coords)
            {
                w.Write(IsGeography ? c.Y : c.X);
                w.Write(IsGeography ? c.X : c.Y);
            }
            if (hasZ) foreach (var c in coords) w.Write(c.Z);
            if (!singlePoint && !singleSegment)
            {
                w.Write(figures.Count);
                int start = 0;
                for (int i = 0; i < figures.Count; i++)
                {
                    w.Write((byte)(shapeType == 3 ? (i == 0 ? 2 : 0) : 1)); // exterior ring, interior ring or stroke
                    w.Write(start);
                    start += figures[i].Length;
                }
                w.Write(1);
                w.Write(-1);
                w.Write(0);
                w.Write(shapeType);
            }
            w.Flush();
            return ms.ToArray();
        }
    }
}
