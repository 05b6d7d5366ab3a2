/*
 * Maps rows of the LICENSE table, table number 130, to LicenseVO and saves them through
 * parameters. ListForUser loads all licenses of one user through a stored procedure. Each row is
 * filled through the base class's PopulateVO, which applies the PopulateColumn mapping.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Microsoft.Data.SqlClient;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.Contract;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Data.Sql
{
  public class LicenseDO : BaseDOgeneric<LicenseDO, LicenseVO>
  {

    protected override int TableNo
    {
      get { return 130; }
    }

    protected override string TableName
    {
      get { return "LICENSE"; }
    }

    public override void PopulateColumn(LicenseVO vo, string columnName, object value)
    {
      // DISCOUNT_0130 must already be a decimal and EXCLUDE_0130 a bool, or the cast throws. The
      // two validity dates go through getDateTimeValue instead of a cast.
      switch (columnName)
      {
        case "ID_0130":
          vo.Id = (Guid)value;
          break;
        case "ID_0090_USER":
          vo.User = new UserVO((Guid)value);
          break;
        case "DISCOUNT_0130":
          vo.Discount = (decimal)value;
          break;
        case "VALIDFROM_0130":
          vo.ValidFrom = getDateTimeValue(value);
          break;
        case "VALIDTO_0130":
          vo.ValidTo = getDateTimeValue(value);
          break;
        case "EXCLUDE_0130":
          vo.Exclude= (bool)value;
          break;
      }
    }

    protected override List<SqlParameter> PrepareSaveParameters(LicenseVO values)
    {
      // Id is the only InputOutput parameter, and the user is passed through getParameterValue.
      // ValidFrom and ValidTo are sent as SqlDbType.Date.
      return new List<SqlParameter>
                   {                     
                     SqlHelper.createSqlParameter("@ID_0130", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, values.Id),
                     SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, getParameterValue(values.User)),
                     SqlHelper.createSqlParameter("@DISCOUNT_0115", SqlDbType.NVarChar, values.Discount),
                     SqlHelper.createSqlParameter("@VALIDFROM_0130", SqlDbType.Date, values.ValidFrom),
                     SqlHelper.createSqlParameter("@VALIDTO_0130", SqlDbType.Date, values.ValidTo),
                     SqlHelper.createSqlParameter("@EXCLUDE_0130", SqlDbType.Bit, values.Exclude),
                   };
    }

    public List<LicenseVO> ListForUser(Guid userId)
    {
      // The userId is wrapped by BaseDO.getParameterValue before being sent. Each row of the first
      // result table becomes one LicenseVO, in the order the procedure returns them.
      var licenses = new List<LicenseVO>();

      var parameters = new List<SqlParameter>();
      parameters.Add(SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(userId)));

      var dataSet = SqlHelper.ExecuteDataset("proc_T0130_LICENSE_list_for_user", parameters, CommandType.StoredProcedure);
      foreach (DataRow row in dataSet.Tables[0].Rows)
      {
        var licence = new LicenseVO();
        PopulateVO(licence, row, true);
        licenses.Add(licence);
      }
      return licenses;
    }
  }
}
