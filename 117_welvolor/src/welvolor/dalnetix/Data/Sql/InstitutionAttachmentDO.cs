/*
 * Maps rows of the INSTITUTION_ATTACHMENT table, table number 172, to InstitutionAttachmentVO. The
 * class also lists attachments through two stored procedures, one by institution and one by
 * questionnaire result. The institution link is kept as an InstitutionVO. Binary data, the
 * questionnaire result and the owner are kept as bare Guids.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Microsoft.Data.SqlClient;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Data.Sql
{
  public class InstitutionAttachmentDO : BaseDOgeneric<InstitutionAttachmentDO, InstitutionAttachmentVO>
  {
    protected override int TableNo
    {
      get { return 172; }
    }

    protected override string TableName
    {
      get { return "INSTITUTION_ATTACHMENT"; }
    }

    public override void PopulateColumn(InstitutionAttachmentVO vo, string columnName, object value)
    {
      // ID_0090_OWNER lands in UserId, and NAME_0172 is read with ToString rather than cast, so a
      // non-string value is still accepted. Every other listed column must already hold a Guid.
      switch (columnName)
      {
        case "ID_0172":
          vo.Id = (Guid)value;
          break;
        case "ID_0012_INSTITUTION":
          vo.Institution = new InstitutionVO((Guid)value);
          break;
        case "ID_9140_BINARYDATA":
          vo.BinaryDataId = (Guid)value;
          break;
        case "NAME_0172":
          vo.Name = value.ToString();
          break;
        case "ID_0301_STDQNRRESULT":
          vo.StdQnrResultId = (Guid)value;
          break;
        case "ID_0090_OWNER":
          vo.UserId = (Guid)value;
          break;
      }
    }

    protected override List<SqlParameter> PrepareSaveParameters(InstitutionAttachmentVO values)
    {
      return new List<SqlParameter>
                   {                     
                     SqlHelper.createSqlParameter("@ID_0172", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, values.Id),
                     SqlHelper.createSqlParameter("@ID_0012_INSTITUTION", SqlDbType.UniqueIdentifier, getParameterValue(values.Institution)),
                     SqlHelper.createSqlParameter("@ID_9140_BINARYDATA", SqlDbType.UniqueIdentifier, 100, values.BinaryDataId),
                     SqlHelper.createSqlParameter("@NAME_0172",SqlDbType.NVarChar, 255, values.Name),
                     SqlHelper.createSqlParameter("@ID_0301_STDQNRRESULT", SqlDbType.UniqueIdentifier, values.StdQnrResultId),
                     SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier, values.UserId),
                   };
    }

    /// <summary>
    /// Runs the stored procedure once and fills the list eagerly, so the result is complete before
    /// it returns. Only the first result table is read, and one is assumed to exist.
    /// </summary>
    public List<InstitutionAttachmentVO> ListForInstitution(InstitutionVO owner)
    {
      var ivos = new List<InstitutionAttachmentVO>();

      var parameters = new SqlParameter[]{
                   TelsaVio.Data.Sql.SqlHelper.createSqlParameter("@ID_0012_INSTITUTION", SqlDbType.UniqueIdentifier, TelsaVio.Data.Sql.BaseDO.getParameterValue(owner))
                                         };

      var dataSet = TelsaVio.Data.Sql.SqlHelper.ExecuteDataset("proc_T0172_INSTITUTION_ATTACHMENT_listForInstitution", parameters, CommandType.StoredProcedure);
      foreach (DataRow row in dataSet.Tables[0].Rows)
      {
        var ivo = new InstitutionAttachmentVO();
        // This overload fills the new object created just above. ListForQnrResult uses the
        // overload that returns a fresh object.
        PopulateVO(ivo,row,true);
        ivos.Add(ivo);
      }
      return ivos;
    }

    /// <summary>
    /// Because this is an iterator, the stored procedure runs only when enumeration starts, and
    /// again on every new enumeration. A caller that walks the result twice therefore queries twice
    /// and gets separate objects each time.
    /// </summary>
    public System.Collections.Generic.IEnumerable<InstitutionAttachmentVO> ListForQnrResult(Guid qnrResultId)
    {
      var parameter = SqlHelper.createSqlParameter("@ID_0301_STDQNRRESULT", SqlDbType.UniqueIdentifier, qnrResultId);

      var dataSet = SqlHelper.ExecuteDataset("proc_T0172_INSTITUTION_ATTACHMENT_listForQnrResult", new[] { parameter }, CommandType.StoredProcedure);
      foreach (DataRow row in dataSet.Tables[0].Rows)
      {
        yield return PopulateVO(row, true);
      }
    }
  }
}
