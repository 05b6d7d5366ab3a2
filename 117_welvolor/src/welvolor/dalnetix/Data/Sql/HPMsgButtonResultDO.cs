/*
 * Maps rows of the MSGRESULT table, table number 907, to HPMsgButtonResultVO and back.
 * PopulateColumn fills one property from one column name and value, and PrepareSaveParameters
 * turns a whole value object into named SQL parameters. Both are overrides, so the loading and
 * saving flow that calls them lives in BaseDOgeneric.
 */
using System;
using System.Data;
using System.Collections.Generic;
using welvolor.dalnetix.Core.Values;
using System.Data.Common;
using Microsoft.Data.SqlClient;

namespace welvolor.dalnetix.Data.Sql
{
  public class HPMsgButtonResultDO : BaseDOgeneric<HPMsgButtonResultDO, HPMsgButtonResultVO>
  {
    protected override int TableNo
    {
      get { return 907; }
    }

    protected override string TableName
    {
      get { return "MSGRESULT"; }
    }

    public override void PopulateColumn(HPMsgButtonResultVO vo, string columnName, object value)
    {
      // Column names not listed here fall through the switch and are ignored. Each cast needs the
      // value's runtime type to match, so a string arriving under ID_0907 would throw
      // InvalidCastException.
      switch (columnName)
      {
        case "ID_0907":
          vo.Id = (Guid)value;
          break;
        case "ID_0900_MESSAGE":
          vo.Message = new TelsaVio.Core.Values.HPmessageVO((Guid)value);
          break;
        case "ID_0090_USER":
          vo.User = new TelsaVio.Core.Values.UserVO((Guid)value);
          break;
        case "KEY_0906":
          vo.ButtonKey = (string)value;
          break;
        case "TEXT_0906":
          vo.ButtonText = (string)value;
          break;
        case "DESCRIPTION_0900":
          vo.MessageText = (string)value;
          break;
        case "ID_0012_INSTITUTION":
          // Unlike the direct casts above, this parses the value's text form, so it accepts a Guid
          // or a string in Guid format; any other text throws FormatException.
          vo.InstitutionId = new Guid(value.ToString());
          break;
        case "ID_0010_PERSON":
          vo.PersonId = new Guid(value.ToString());
          break;
      }
    }

    protected override List<SqlParameter> PrepareSaveParameters(HPMsgButtonResultVO values)
    {
      // Message and User must be non-null because their Id is read directly, whereas InstitutionId
      // and PersonId go through BaseDO.getParameterValue. MessageText and ButtonKey get explicit
      // sizes of 1000 and 50, ButtonText none, and no parameter here is given an explicit
      // direction.
      return new List<SqlParameter>
                   {                     
                     TelsaVio.Data.Sql.SqlHelper.createSqlParameter("@ID_0907", SqlDbType.UniqueIdentifier, values.Id),
                     TelsaVio.Data.Sql.SqlHelper.createSqlParameter("@TEXT_0906", SqlDbType.NVarChar, values.ButtonText),
                     TelsaVio.Data.Sql.SqlHelper.createSqlParameter("@DESCRIPTION_0900", SqlDbType.NVarChar, 1000, values.MessageText),
                     TelsaVio.Data.Sql.SqlHelper.createSqlParameter("@ID_0900_MESSAGE", SqlDbType.UniqueIdentifier, values.Message.Id),
                     TelsaVio.Data.Sql.SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, values.User.Id),
                     TelsaVio.Data.Sql.SqlHelper.createSqlParameter("@KEY_0906", SqlDbType.VarChar, 50, values.ButtonKey),                     
                     TelsaVio.Data.Sql.SqlHelper.createSqlParameter("@ID_0012_INSTITUTION", SqlDbType.UniqueIdentifier, TelsaVio.Data.Sql.BaseDO.getParameterValue(values.InstitutionId)),
                     TelsaVio.Data.Sql.SqlHelper.createSqlParameter("@ID_0010_PERSON", SqlDbType.UniqueIdentifier, TelsaVio.Data.Sql.BaseDO.getParameterValue(values.PersonId)),
                   };
    }
  }
}
