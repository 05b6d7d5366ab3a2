// Stand-in for NetTopologySuite.IO.SqlServerBytes' SqlServerBytesReader (package not served): turns SQL Server's
// serialized geography/geometry value into an NTS geometry. Handles points, line strings and polygons.
using System;
using System.Collections.Generic;
using System.IO;
using NetTopologySuite.Geometries;

namespace NetTopologySuite.IO
{
    public class SqlServerBytesReader
    {
        /// <summary>Geography values store latitude before longitude; geometry values store X before Y.</summary>
        public bool IsGeography { get; set; }

        public Geometry Read(byte[] bytes)
        {
            using var reader = new BinaryReader(new MemoryStream(bytes));
            int srid = reader.ReadInt32();
            byte version = reader.ReadByte();
            if (version != 1 && version != 2)
                throw new ParseException("Unsupported SQL Server spatial version " + version);
            var flags = (SqlServerBytesFlags)reader.ReadByte();
            bool hasZ = flags.HasFlag(SqlServerBytesFlags.HasZ), hasM = flags.HasFlag(SqlServerBytesFlags.HasM);
            var factory = new GeometryFactory(new PrecisionModel(), srid);

            int pointCount = flags.HasFlag(SqlServerBytesFlags.IsSinglePoint) ? 1
                : flags.HasFlag(SqlServerBytesFlags.IsSingleLineSegment) ? 2
                : reader.ReadInt32();
            var coords = new Coordinate[pointCount];
            for (int i = 0; i < pointCount; i++)
            {
                double a = reader.ReadDouble(), b = reader.ReadDouble();
                coords[i] = IsGeography ? new CoordinateZM(b, a, double.NaN, double.NaN) : new CoordinateZM(a, b, double.NaN, double.NaN);
            }
            if (hasZ) foreach (var c in coords) c.Z = reader.ReadDouble();
            if (hasM) foreach (CoordinateZM c in coords) c.M = reader.ReadDouble();

            if (flags.HasFlag(SqlServerBytesFlags.IsSinglePoint))
                return factory.CreatePoint(coords[0]);
            if (flags.HasFlag(SqlServerBytesFlags.IsSingleLineSegment))
                return factory.CreateLineString(coords);

            int figureCount = reader.ReadInt32();
            var figureStarts = new int[figureCount];
            for (int i = 0; i < figureCount; i++)
            {
                reader.ReadByte(); // figure attribute
                figureStarts[i] = reader.ReadInt32();
            }
            int shapeCount = reader.ReadInt32();
            var shapes = new List<(int parent, int figure, byte type)>();
            for (int i = 0; i < shapeCount; i++)
                shapes.Add((reader.ReadInt32(), reader.ReadInt32(), reader.ReadByte()));
            if (shapeCount == 0 || shapes[0].figure < 0)
                return factory.CreateGeometryCollection();

            Coordinate[] Figure(int f)
            {
                int end = f + 1 < figureCount ? figureStarts[f + 1] : pointCount;
                return coords[figureStarts[f]..end];
            }
            var shape = shapes[0];
            int lastFigure = shapeCount > 1 && shapes[1].figure >= 0 ? shapes[1].figure : figureCount;
            // Only the first shape is built, and only types 1 to 3 (point, line string, polygon);
            // multi-geometries and geometry collections, which the library's reader builds, throw
            // ParseException here.
            switch (shape.type)
            {
                case 1:
                    return factory.CreatePoint(Figure(shape.figure)[0]);
                case 2:
                    return factory.CreateLineString(Figure(shape.figure));
                case 3:
                    var shell = factory.CreateLinearRing(Figure(shape.figure));
                    var holes = new List<LinearRing>();
                    for (int f = shape.figure + 1; f < lastFigure; f++)
                        holes.Add(factory.CreateLinearRing(Figure(f)));
                    return factory.CreatePolygon(shell, holes.ToArray());
                default:
                    throw new ParseException("Unsupported SQL Server shape type " + shape.type);
            }
        }
    }
}
