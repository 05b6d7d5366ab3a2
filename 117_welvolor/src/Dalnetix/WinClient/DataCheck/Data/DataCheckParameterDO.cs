using Dalnetix.WinClient.DataCheck.Value;
using System;
using System.Collections.Generic;
using Microsoft.Data.SqlClient;
using welvolor.dalnetix.Data.Sql;
using TelsaVio.Data.Sql;

namespace Dalnetix.WinClient.DataCheck.Data
{
    /// <summary>
    /// Read-only mapping of DATACHECK_PARAMETER rows, the parameters of a data check; the check is
    /// filled with its Id only.
    /// </summary>
    public class DataCheckParameterDO : BaseDOgeneric<DataCheckParameterDO, DataCheckParameterVO>
    {
        protected override int TableNo { get { return 194; } }
        protected override string TableName { get { return "DATACHECK_PARAMETER"; } }

        public override void PopulateColumn(DataCheckParameterVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_0194":
                    vo.Id = (Guid)value;
                    break;
                case "NAME_0194":
                    vo.Name = (string)value;
                    break;
                case "DATATYPE_0194":
                    vo.DataType = (string)value;
                    break;
                case "DEFAULTSQL_0194":
                    vo.DefaultSql = (string)value;
                    break;
                case "ID_0190_DATACHECK":
                    vo.DataCheck = new DataCheckVO { Id = (Guid)value };
                    break;
            }
        }

        protected override List<SqlParameter> PrepareSaveParameters(DataCheckParameterVO values)
        {
            // The parameters are defined on the server with their checks; the client only reads them.
            throw new NotSupportedException("Saving data check parameters is not supported.");
        }
    }
}
