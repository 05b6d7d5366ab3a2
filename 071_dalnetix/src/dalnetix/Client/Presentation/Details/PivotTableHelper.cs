/*
 * Turns a DataTable into an Infragistics flat pivot data source. It builds a runtime type with one
 * property per visible configured column, copies each row into an instance of that type, then
 * describes each property in cube metadata as a measure or as a dimension. Column groups passed in
 * as hierarchies become multi-level hierarchies that replace single-column descriptors of the same
 * name. Any exception is shown to the user and yields null. A companion extension clears the
 * initial pivot areas before it loads saved customizations.
 */
using Infragistics.Olap.FlatData;
using Serilog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using welvolor.dalnetix.Core.Values.SearchConfig;
using TelsaVio.Client.Win.Base.Services;

using dalnetix.Client.Win.SharedStrings.Resources;
using System.Linq.Expressions;
using Infragistics.Olap;
using welvolor.dalnetix.Core.Values;

namespace Dalnetix.Client.Presentation.Details
{
    public static class PivotTableHelper
    {
        private static readonly ILogger log = Log.ForContext(typeof(PivotTableHelper));

        /// <summary>
        /// measures must hold at least one name, because First() on an empty sequence throws and
        /// the catch turns that into an error message and a null result. Each string[] in
        /// hierarchies is one ordered group of column keys.
        /// </summary>
        public static FlatDataSource BuildPivotTableDataSource(DataTable data, SearchConfigVO config, IEnumerable<string[]> hierarchies, IEnumerable<string> measures)
        {
            try
            {
                DynamicTypeBuilder typeGenerator = new DynamicTypeBuilder();

                typeGenerator.DynamicAssemblyName = "PivotTableDynamicAssembly";
                typeGenerator.DynamicTypeName = "Data";

                // Only columns whose name matches a non-hidden field key, ignoring case, get a
                // property: column "Amount" matches field key "AMOUNT", but a column with no field
                // or a hidden field is left out.
                IList<DynamicTypePropertyInfo> properties = data.Columns.Cast<DataColumn>()
                                                                        .Where(column => config.Fields.Any(f => !f.Hidden && f.Key.Equals(column.ColumnName, StringComparison.InvariantCultureIgnoreCase)))
                                                                        .Select(column => new DynamicTypePropertyInfo() { PropertyName = column.ColumnName, PropertyType = column.DataType })
                                                                        .ToList();

                Type dynamicType = typeGenerator.GenerateType(properties);

                // The list is built through reflection as List<T> of the runtime type, so the
                // items source is typed to the generated class.
                var transformedData = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(dynamicType));

                foreach (DataRow row in data.Rows)
                {
                    var dynamicRow = Activator.CreateInstance(dynamicType);

                    foreach (DataColumn column in data.Columns)
                    {
                        var property = dynamicType.GetProperty(column.ColumnName);

                        // Columns left out of the type give a null property and are skipped;
                        // DBNull cells are not set, so the property keeps its default value.
                        if ((property != null) && (row[column] != DBNull.Value))
                        {
                            property.SetValue(dynamicRow, row[column], null);
                        }
                    }

                    transformedData.Add(dynamicRow);
                }

                FlatDataSource dataSourceTest = new FlatDataSource()
                {
                    ItemsSource = transformedData,
                    Cube = DataSourceBase.GenerateInitialCube("Cube"),
                    Measures = DataSourceBase.GenerateInitialItems(measures.First()),
                };

                CubeMetadata cube = new CubeMetadata()
                {
                    DataTypeFullName = dynamicType.FullName,
                };

                // Each property is paired with its first config field, matched ignoring case. The
                // Contains check on measures is case-sensitive, so a measure name must match the
                // column name exactly or the column becomes a plain dimension.
                cube.DimensionSettings.AddRange(properties
                                                    .Select(prop => new { prop, field = config.Fields.FirstOrDefault(f => f.Key.Equals(prop.PropertyName, StringComparison.InvariantCultureIgnoreCase)) })
                                                    .Where(a => a.field != null)
                                                    .Select(a => CreateCubeDimension(a.prop.PropertyName, dynamicType, a.field.Caption, measures.Contains(a.prop.PropertyName) ? DimensionType.Measure : DimensionType.Dimension)));

                dataSourceTest.CubesSettings.Add(cube);

                // add dimensions to Flat data source properties
                dataSourceTest.HierarchyDescriptors.AddRange(cube.DimensionSettings.SelectMany(d => d.HierarchyDescriptors));

                foreach (var hierarchyColumns in hierarchies)
                {
                    var hierarchy = CreateCubeHierarchy(data, hierarchyColumns, config);

                    if (hierarchy != null)
                    {
                        // Any descriptor with the same name is removed first, so the composite
                        // hierarchy is not added alongside one of the same name.
                        dataSourceTest.HierarchyDescriptors.RemoveAll(h => h.HierarchyName == hierarchy.HierarchyName);
                        dataSourceTest.AddHierarchyDescriptor(hierarchy);
                    }
                }

                return dataSourceTest;
            }
            catch (Exception ex)
            {
                // After the error is shown, control falls through to return null.
                AppSession.showErrorMessage(ex);
            }

            return null;
        }

        /// <summary>
        /// When a cube is set, the initial values of the four areas are cleared before loading,
        /// including the first measure set by BuildPivotTableDataSource; without a cube nothing is
        /// cleared.
        /// </summary>
        public static void LoadCustomizationsSafe(this DataSourceBase dataSource, string customizations)
        {
            if (dataSource.Cube != null)
            {
                dataSource.Measures.InitialValue = null;
                dataSource.Rows.InitialValue = null;
                dataSource.Columns.InitialValue = null;
                dataSource.Filters.InitialValue = null;
            }

            dataSource.LoadCustomizations(customizations);
        }


        /// <summary>
        /// Keeps the given column order and drops null keys. A key must match both a config field
        /// and a DataTable column (ignoring case) and must not be hidden. For ["Region", null,
        /// "City"] with both visible, the result has two column levels; if City is hidden, only one
        /// is left and the method returns null.
        /// </summary>
        private static HierarchyDescriptor CreateCubeHierarchy(DataTable data, IEnumerable<string> columns, SearchConfigVO config)
        {
            var hierarchyColumns = columns
                                        .Where(key => key != null)
                                        .Join(config.Fields, k => k.ToUpperInvariant(), f => f.Key.ToUpperInvariant(), (key, f) => new { key, f })
                                        .Join(data.Columns.Cast<DataColumn>(), a => a.key.ToUpperInvariant(), dc => dc.ColumnName.ToUpperInvariant(), (a, dc) => new { f = a, dc })
                                        .Where(a => a.f.f.Hidden == false)
                                        .Select(a => new KeyValuePair<string, string>(a.dc.ColumnName, a.f.f.Caption))
                                        .ToList();

            if (hierarchyColumns.Count < 2)
            {
                return null;
            }

            // The hierarchy takes its name from the first column's caption and reads its source
            // property from that column.
            var hierarchy = new HierarchyDescriptor(hierarchyColumns[0].Value)
            {
                SourcePropertyName = hierarchyColumns[0].Key,
            };

            // An "all" level sits above the column levels, so the hierarchy can be shown
            // uncollapsed.
            hierarchy.AddLevel(Strings.MeasureFilterAllText,  Strings.MeasureFilterAllText);

            hierarchy.LevelDescriptors.AddRange(hierarchyColumns.Select(c => new HierarchyLevelDescriptor()
                                                                        {
                                                                            LevelExpressionPath = c.Key,
                                                                            LevelName = c.Value,
                                                                        }));

            return hierarchy;
        }

        /// <summary>
        /// Chooses one of three shapes. A measure gets a number format. A DateTime column gets an
        /// all level and a date level. Any other column gets an all level and one level on its own
        /// value.
        /// </summary>
        private static DimensionMetadata CreateCubeDimension(string columnName, Type dataType, string caption, DimensionType dimensionType)
        {
            DimensionMetadata dimension = new DimensionMetadata()
            {
                SourcePropertyName = columnName,
                DisplayName = caption,
            };

            // GetProperty returns null for an unknown name and this line would then throw; the
            // caller only passes names of generated properties.
            Type propertyType = dataType.GetProperty(columnName).PropertyType;

            if (dimensionType == DimensionType.Measure)
            {
                dimension.DimensionType = Infragistics.Olap.FlatData.DimensionType.Measure;
                // Integers show with no decimals and every other type with two; 1234.5 shows as
                // "1,234.50" under an en-US culture.
                dimension.DisplayFormat = propertyType == typeof(int) ? "{0:n0}" : "{0:n2}";
            }
            else  if (propertyType == typeof(DateTime))
            {
                HierarchyDescriptor hierarchy = new HierarchyDescriptor()
                {
                    SourcePropertyName = columnName,
                    AppliesToPropertiesOfType = typeof(DateTime),
                    HierarchyDisplayName = caption,
                };

                Expression<Func<DateTime, DateTime>> orderExpression = dt => dt;

                hierarchy.AddLevel<DateTime>(dt => Strings.MeasureFilterAllText, Strings.MeasureFilterAllText);
                hierarchy.AddLevel<DateTime>(dt => dt.Date, "Date");

                // Index 1 is the Date level, since index 0 is the all level added first; dates are
                // ordered by their value and shown in the short date format "d".
                hierarchy.LevelDescriptors[1].OrderByKeyExpression = orderExpression;
                hierarchy.LevelDescriptors[1].DisplayFormat = "d";

                dimension.HierarchyDescriptors.Add(hierarchy);
            }
            else
            {
                var hierarchy = new HierarchyDescriptor(dimension.DisplayName)
                        {
                            SourcePropertyName = columnName
                        };

                hierarchy.AddLevel(Strings.MeasureFilterAllText,  Strings.MeasureFilterAllText);
                hierarchy.LevelDescriptors.Add(new HierarchyLevelDescriptor()
                {
                    LevelExpressionPath = columnName,
                    LevelName = dimension.DisplayName
                });
                dimension.HierarchyDescriptors.Add(hierarchy);
            }

            return dimension;
        }
    }
}
