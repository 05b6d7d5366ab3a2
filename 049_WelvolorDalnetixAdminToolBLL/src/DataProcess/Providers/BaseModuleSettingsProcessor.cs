/*
 * Reads the local Excel file and lazily yields one dictionary per row. Each key is the column name
 * lowercased with spaces turned into hyphens. Each value is the cell after DBNull becomes null,
 * passed through the subclass's TransformData together with the original, unaltered column name.
 */
using Welvolor.SalesDataProcessor.Providers.Utils;
using System;
using System.Collections.Generic;
using System.Data;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers
{
    public abstract class BaseModuleSettingsProcessor : BaseFileInputProvider
    {
        public override IEnumerable<object> Read()
        {
            DataTable excelTable = ExcelUtil.Read(LocalFile);
            foreach (DataRow row in excelTable.Rows)
            {
                var dic = new Dictionary<string, object>();
                foreach (DataColumn col in row.Table.Columns)
                {
                    // For example, header "Valid From" becomes key "valid-from". Headers that
                    // differ only in case or in space versus hyphen map to the same key, and Add
                    // then throws.
                    dic.Add(col.ColumnName.ToLowerInvariant().Replace(' ', '-'), TransformData(col.ColumnName, row[col] == DBNull.Value ? null : row[col]));
                }
                yield return dic;
            }
        }

        protected abstract object TransformData(string columnName, object o);

        public override void Finished()
        {
            base.Finished();
        }

        public override void GatherData()
        {

        }
    }
}
