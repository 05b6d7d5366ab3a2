/*
 * Supplies the table-specific pieces to BaseDOgeneric for contract type details: a table number
 * and name, a per-column mapping into CoTypeDetailVO, and the parameter list used to save one.
 */
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.Finance.Contract;
using Microsoft.Data.SqlClient;
using System;
using System.Data;
using System.Collections.Generic;

namespace welvolor.dalnetix.Data.Sql.Finance.Contract
{
    public class CoTypeDetailDO : BaseDOgeneric<CoTypeDetailDO, CoTypeDetailVO>
    {

    protected override int TableNo 
    {
        // 3122 matches the suffix used on this type's column names below.
        get { return 3122; }
    }

    protected override string TableName
    {
        get { return "COTYPEDETAIL"; }
    }
    #region Table specific property/methods

    /// <summary>
    /// Column names not listed are ignored. The casts assume a non-null value of the exact type;
    /// bool needs a bit column, and a mismatch throws InvalidCastException.
    /// </summary>
    public override void PopulateColumn(CoTypeDetailVO vo, string columnName, object value)
    {
        switch (columnName)
        {

            case "ID_3122":
                vo.Id = (Guid) value;
                break;

            case "ID_0023_COTYPE":
                vo.CoType = (Guid) value;
                break;

            case "ISFORPERSONS_3122":
                vo.IsForPersons = (bool) value;
                break;

            case "ISFORINSTITUTIONS_3122":
                vo.IsForInstitutions = (bool) value;
                break;

        }
    }

    /// <summary>
    /// Parameter names mirror the column names with an @ prefix, and all four VO properties are
    /// sent on every save.
    /// </summary>
    protected override List<SqlParameter> PrepareSaveParameters(CoTypeDetailVO values)
    {
        return new List<SqlParameter>()
            {
                SqlHelper.createSqlParameter("@ID_3122", SqlDbType.UniqueIdentifier, values.Id),
                SqlHelper.createSqlParameter("@ID_0023_COTYPE", SqlDbType.UniqueIdentifier, values.CoType),
                SqlHelper.createSqlParameter("@ISFORPERSONS_3122", SqlDbType.Bit, values.IsForPersons),
                SqlHelper.createSqlParameter("@ISFORINSTITUTIONS_3122", SqlDbType.Bit, values.IsForInstitutions)
            };
    }

    #endregion
    }
}
