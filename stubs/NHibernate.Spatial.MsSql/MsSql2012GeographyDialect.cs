// Stand-in for NHibernate.Spatial.MsSql's MsSql2012GeographyDialect (package not served): SQL Server 2012 with
// geography columns read and written through MsSql2012GeographyType. The spatial query functions are not part of
// it: no query of the program uses them.
using System;
using NHibernate.Dialect;
using NHibernate.Spatial.Metadata;
using NHibernate.Spatial.Type;
using NHibernate.SqlCommand;
using NHibernate.Type;

namespace NHibernate.Spatial.Dialect
{
    public class MsSql2012GeographyDialect : MsSql2012Dialect, ISpatialDialect
    {
        public MsSql2012GeographyDialect()
        {
            // GeometryType finds its dialect through the last one created.
            SpatialDialect.LastInstantiated = this;
        }

        public IType GeometryType => new CustomType(typeof(MsSql2012GeographyType), null);

        public string MultipleQueriesSeparator => ";";

        public IGeometryUserType CreateGeometryUserType() => new MsSql2012GeographyType();

        public bool SupportsSpatialMetadata(MetadataClass metadataClass) => false;

        /// <summary>
        /// Each spatial SQL builder from here down throws NotSupportedException in this stub, where
        /// the library's dialect returns the SQL Server expression or statement for the operation,
        /// so any query or schema step that reaches one of them fails.
        /// </summary>
        public SqlString GetSpatialTransformString(object geometry, int srid) => throw NotPartOfStandIn();
        public SqlString GetSpatialAggregateString(object geometry, SpatialAggregate aggregate) => throw NotPartOfStandIn();
        public SqlString GetSpatialAnalysisString(object geometry, SpatialAnalysis analysis, object extraArgument) => throw NotPartOfStandIn();
        public SqlString GetSpatialValidationString(object geometry, SpatialValidation validation, bool criterion) => throw NotPartOfStandIn();
        public SqlString GetSpatialRelateString(object geometry, object anotherGeometry, object pattern, bool isStringPattern, bool criterion) => throw NotPartOfStandIn();
        public SqlString GetSpatialRelationString(object geometry, SpatialRelation relation, object anotherGeometry, bool criterion) => throw NotPartOfStandIn();
        public SqlString GetSpatialRelationString(object geometry, SpatialRelation relation, object anotherGeometry, object parameter, bool criterion) => throw NotPartOfStandIn();
        public SqlString GetSpatialFilterString(string tableAlias, string geometryColumnName, string primaryKeyColumnName, string tableName, Parameter parameter) => throw NotPartOfStandIn();
        public string GetSpatialCreateString(string schema) => throw NotPartOfStandIn();
        public string GetSpatialCreateString(string schema, string table, string column, int srid, string subtype, int dimension, bool isNullable) => throw NotPartOfStandIn();
        public string GetSpatialDropString(string schema) => throw NotPartOfStandIn();
        public string GetSpatialDropString(string schema, string table, string column) => throw NotPartOfStandIn();

        private static NotSupportedException NotPartOfStandIn() =>
            new("Spatial query functions are not part of the NHibernate.Spatial.MsSql stand-in.");
    }
}
