using System;
using System.Collections.Generic;
using System.Data.OleDb;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;

namespace Welvolor.SalesDataProcessor.Providers.Providers
{
    /// <summary>
    /// Base of converters that read an MS Access database: each row of DatasetTable becomes a
    /// sales row, filled field by field by the derived converter. Access is read through the ACE
    /// OLE DB provider, so these files are read on Windows only.
    /// </summary>
    public abstract class AccessInputFileConverterProvider : InputFileConverterProvider
    {
        protected AccessInputFileConverterProvider()
        {
            ProcessAsReader = false;
        }

        /// <summary>
        /// The table the rows are read from.
        /// </summary>
        protected string DatasetTable { get; set; }

        protected IEnumerable<SalesInputRow> ReadSales(string path, Action<string, object, SalesInputRow> populate)
        {
            using var connection = new OleDbConnection($"Provider=Microsoft.ACE.OLEDB.12.0;Data Source={path};Persist Security Info=False;");
            connection.Open();
            using var command = new OleDbCommand($"SELECT * FROM [{DatasetTable}]", connection);
            using var reader = command.ExecuteReader();
            while (reader.Read())
            {
                var row = new SalesInputRow();
                for (var i = 0; i < reader.FieldCount; i++)
                {
                    var value = reader.GetValue(i);
                    if (value != DBNull.Value)
                    {
                        populate(reader.GetName(i), value, row);
                    }
                }

                yield return row;
            }
        }
    }
}
