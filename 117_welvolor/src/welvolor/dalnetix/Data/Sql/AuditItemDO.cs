/*
 * Maps rows of the audit item table to AuditItemVO and back. The base class's PopulateVO calls
 * PopulateColumn once for each non-null column. PrepareSaveParameters supplies the table's own
 * parameters, and the base Save and SyncSave methods add change-user or audit parameters to them
 * before running the save procedure.
 */
using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;

namespace welvolor.dalnetix.Data.Sql
{
    public class AuditItemDO : BaseDOgeneric<AuditItemDO, AuditItemVO>
    {
        protected override int TableNo => 181;
        protected override string TableName => "AUDIT_ITEM";

        public override void PopulateColumn(AuditItemVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_0181":
                    vo.Id = (Guid)value;
                    break;
                case "ID_0180_AUDIT":
                    // Only the foreign key is in this row, so the audit becomes a new AuditVO that
                    // carries just that id.
                    vo.Audit = new AuditVO((Guid)value);
                    break;
                case "KEY_0181":
                    vo.Key = (string)value;
                    break;
                case "VALUE_0181":
                    vo.Value = (string)value;
                    break;
                case "NUMERICVALUE_0181":
                    vo.NumericValue = (decimal)value;
                    break;
                case "DATEVALUE_0181":
                    vo.DateValue = getDateTimeValue(value);
                    break;
            }
        }

        protected override List<SqlParameter> PrepareSaveParameters(AuditItemVO values)
        {
            // A capacity of 7 covers the six parameters added here plus the "@CHANGEUSER_0001"
            // that Save appends.
            var pa = new List<SqlParameter>(7);
            {
                // This parameter has to stay first and InputOutput, because the base Save methods
                // cast pa[0].Value back into vo.Id after the procedure runs.
                pa.Add(SqlHelper.createSqlParameter("@ID_0181",
                    System.Data.ParameterDirection.InputOutput, System.Data.SqlDbType.UniqueIdentifier, values.Id));
                pa.Add(SqlHelper.createSqlParameter(
                    "@ID_0180_AUDIT",
                    System.Data.SqlDbType.UniqueIdentifier, getParameterValue(values.Audit)));
                pa.Add(SqlHelper.createSqlParameter("@KEY_0181", System.Data.SqlDbType.NVarChar, 250, values.Key));
                pa.Add(SqlHelper.createSqlParameter("@VALUE_0181", System.Data.SqlDbType.NVarChar, -1, values.Value));
                pa.Add(SqlHelper.createSqlParameter("@NUMERICVALUE_0181", System.Data.SqlDbType.Decimal, getParameterValue(values.NumericValue)));
                pa.Add(SqlHelper.createSqlParameter("@DATEVALUE_0181", System.Data.SqlDbType.DateTime, getParameterValue(values.DateValue)));
            }
            return pa;
        }
    }
}
