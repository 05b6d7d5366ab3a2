// Stand-in for NHibernate.Spatial.MsSql's geography user type (package not served): a geometry stored as SQL Server's
// serialized geography bytes, SRID 4326 unless the geometry has its own.
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;

namespace NHibernate.Spatial.Type
{
    public class MsSql2012GeographyType : GeometryTypeBase<byte[]>
    {
        public MsSql2012GeographyType()
            : base(NHibernateUtil.BinaryBlob)
        {
        }

        protected override byte[] FromGeometry(object value) =>
            value is Geometry geometry ? new SqlServerBytesWriter { IsGeography = true }.Write(geometry) : null;

        protected override Geometry ToGeometry(object value)
        {
            if (value is not byte[] bytes || bytes.Length == 0)
                return null;
            var geometry = new SqlServerBytesReader { IsGeography = true }.Read(bytes);
            SetDefaultSRID(geometry);
            return geometry;
        }
    }
}
