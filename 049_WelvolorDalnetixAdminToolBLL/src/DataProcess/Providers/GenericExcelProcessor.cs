/*
 * Validates Excel workbooks against a column list that subclasses supply through Columns, then
 * yields each row as a string dictionary that Convert turns into an XML insert record.
 * ValidateStructure walks every worksheet and checks each configured column for presence, empty
 * cells, duplicates and custom value rules. It queues one message per problem and calls
 * CheckIfError only after all sheets are done. Read opens the same worksheets again and loads each
 * into a DataTable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using Welvolor.SalesDataProcessor.Providers.Utils;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;
using Syncfusion.XlsIO;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers;

public class GenericExcelProcessor : BaseFileInputProvider
{

    public class ColumnConfig
    {
        public ColumnConfig(string columnName, bool mandatory, bool required,
            bool emptyToNull, bool uniqueValuesOnly = false, Func<object, bool> valueChecker = null)
        {
            ColumnName = columnName;
            EmptyToNull = emptyToNull;
            Mandatory = mandatory;
            Required = required;
            UniqueValuesOnly = uniqueValuesOnly;
            ValueChecker = valueChecker;
        }

        public string ColumnName { get; private set; }

        public bool EmptyToNull { get; private set; }

        public bool Mandatory { get; private set; }

        public bool Required { get; private set; }

        public bool UniqueValuesOnly { get; private set; }
        
        public Func<object, bool> ValueChecker { get; private set; }
    }

    protected virtual List<ColumnConfig> Columns
    {
        get { return null; }
    }

    /// <summary>
    /// Substitutes val and val1 into {0} and {1} of the format string after doubling single quotes,
    /// runs it as a scalar query and returns true when the integer result is above zero; a null
    /// val1 formats as an empty string.
    /// </summary>
    public static bool SqlCheck(string sql, object val, string val1 = null)
    {
        return (int)SqlHelper.ExecuteScalar(string.Format(sql, QuoteSqlText(val), QuoteSqlText(val1))) > 0;
    }

    /// <summary>
    /// Doubles each apostrophe so the text fits inside a SQL string literal, e.g. it's becomes
    /// it''s; null stays null.
    /// </summary>
    private static string QuoteSqlText(object val)
    {
        return val?.ToString().Replace("'", "''");
    }

    public override void ValidateStructure()
    {
        foreach (var wsh in ExcelUtil.Open(LocalFile).Worksheets)
        {
            var data = ExcelUtil.Read(LocalFile, wsh.Name);
            foreach (var col in Columns)
            {
                // Filled lazily and shared by the checks of this one column, so Required and
                // UniqueValuesOnly read the column only once.
                List<string> colValues = null;
                if (col.Mandatory)
                {
                    CheckColumnExists(wsh, col.ColumnName);
                }

                if (col.Required)
                {
                    if (colValues == null)
                    {
                        colValues = GetAllColumnValues(data, col.ColumnName);
                    }

                    var cnt = colValues.Count(v => string.IsNullOrEmpty(v));
                    if (cnt > 0)
                    {
                        AddToErrorProcessingMessage(
                            $"Sheet '{wsh.Name}': mandatory column '{col.ColumnName}' contains {cnt} empty values.");
                    }
                }

                if (col.UniqueValuesOnly)
                {
                    if (colValues == null)
                    {
                        colValues = GetAllColumnValues(data, col.ColumnName);
                    }

                    // Groups identical strings: for the values A, empty, A, B the result is just
                    // A, while several empty cells would count as one duplicate empty value. The
                    // query is lazy and runs again for Any, Count and Join.
                    IEnumerable<string> duplicates = colValues
                        .GroupBy(x => x)
                        .Where(group => group.Count() > 1)
                        .Select(group => group.Key);
                    if (duplicates.Any())
                    {
                        AddToErrorProcessingMessage(
                            $"Sheet '{wsh.Name}': column '{col.ColumnName}' contains {duplicates.Count()} duplicate value(s): {string.Join(",", duplicates.Select(s => "'" + s + "'"))}.");
                    }
                }

                if (col.ValueChecker != null)
                {
                    // If no earlier check loaded the column, only distinct non-empty values are
                    // fetched. Otherwise the full list is reduced the same way (A, empty, A, B
                    // becomes A, B), so each value is checked and reported once.
                    if (colValues == null)
                    {
                        colValues = GetDistinctNonemptyColumnValues(data, col.ColumnName);
                    }
                    else
                    {
                        colValues = colValues.Where(s => !string.IsNullOrEmpty(s)).Distinct().ToList();
                    }
                    foreach (var val in colValues)
                    {
                        if (!col.ValueChecker(val))
                        {
                            AddToErrorProcessingMessage(
                                $"Sheet '{wsh.Name}': column '{col.ColumnName}' contains invalid value(s): '{val}'.");
                        }
                    }
                }
            }
        }

        // Runs after every sheet and column has been checked, so one pass reports all problems
        // together.
        CheckIfError();
    }

    public override IEnumerable<object> Read()
    {
        var workbook = ExcelUtil.Open(LocalFile);
        foreach (var wsh in workbook.Worksheets)
        {
            var dt = ExcelUtil.Read(LocalFile, wsh.Name);
            foreach (object rowO in ReadSheet(dt, LocalFile))
            {
                yield return rowO;
            }
        }
    }

    IEnumerable<object> ReadSheet(DataTable sheet, string fileName)
    {
        foreach (DataRow row in sheet.Rows)
        {
            var rowRecord = new SerializableStringDictionary();
            foreach (DataColumn col in sheet.Columns)
            {
                rowRecord[col.ColumnName] = getValueFromRow(row, col);
            }
            yield return rowRecord;
        }
    }

    /// <summary>
    /// DBNull cells become an empty string and all other cells their ToString text, so row
    /// dictionaries hold strings; a column missing from the row's table gives null.
    /// </summary>
    private string getValueFromRow(DataRow row, DataColumn column)
    {
        if (!row.Table.Columns.Contains(column.ColumnName))
        {
            return null;
        }

        if (!(row[column] is System.DBNull))
        {
            return row[column].ToString();

        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Anything other than a SerializableStringDictionary yields null. Otherwise the dictionary is
    /// serialized to XML and sent as a new DynProfile insert with empty GUID identifiers, linked to
    /// the file through LocalFileId.
    /// </summary>
    public override ExportRecord Convert(object record)
    {
        var srd = record as SerializableStringDictionary;
        if (srd == null)
        {
            return null;
        }

        var strXml = srd.Serialize();
        var xDoc = XDocument.Parse(strXml);
        return new ExportRecord()
        {
            BeType = BussinessEntity.DynProfile,
            Data = xDoc,
            Status = RecordStatus.Insert,
            DalnetixId = Guid.Empty,
            ProcessFileId = this.LocalFileId,
            ExternalId = Guid.Empty.ToString(),
        };
    }

    public override void GatherData()
    {
        throw new NotSupportedException();
    }
}
