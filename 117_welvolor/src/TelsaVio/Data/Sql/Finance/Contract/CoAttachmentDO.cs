/*
 * Maps attachment rows of a contract between SQL Server stored procedures and CoAttachmentVO
 * objects, on top of the generic base data object. Reads go through ListForContract, which hands
 * each returned row to the base PopulateVO; PopulateColumn is the per-column hook that fills the
 * VO. Saves supply their parameters through PrepareSaveParameters, and DeleteAttachment calls its
 * own delete procedure.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.InteropServices;
using welvolor.dalnetix.Data.Sql;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.Contract;
using Microsoft.Data.SqlClient;

namespace TelsaVio.Data.Sql.Finance.Contract;

public class CoAttachmentDO : BaseDOgeneric<CoAttachmentDO, CoAttachmentVO>
{
    protected override int TableNo => 3131;

    protected override string TableName => "CONTRACTATTACHMENT";

    /// <summary>
    /// Matches on the column name alone, so any column not listed here is ignored. The contract is
    /// set as a new ContractVO built only from the key, not a loaded contract.
    /// </summary>
    public override void PopulateColumn(CoAttachmentVO vo, string columnName, object value)
    {
        switch (columnName)
        {
            case "ID_3131":
                vo.Id = (Guid)value;
                break;
            case "ID_3100_CONTRACT":
                vo.Contract = new ContractVO((Guid)value);
                break;
            case "ID_9140_BINARYDATA":
                vo.BinaryDataId = (Guid)value;
                break;
            case "NAME_3131":
                vo.Name = value.ToString();
                break;
        }
    }

    protected override List<SqlParameter> PrepareSaveParameters(CoAttachmentVO values)
    {
        int i = 0;
        List<SqlParameter> parameters = new List<SqlParameter>(4);
        // SetCount makes the four slots exist (as nulls) so the span below can assign them by
        // index; without it the span would be empty.
        CollectionsMarshal.SetCount(parameters, 4);
        Span<SqlParameter> para = CollectionsMarshal.AsSpan(parameters);
        // The id goes in as InputOutput so the procedure can hand back a key for a new row. The
        // order of these assignments follows the running index i.
        para[i++] = SqlHelper.createSqlParameter("@ID_3131", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, values.Id);
        para[i++] = SqlHelper.createSqlParameter("@ID_3100_CONTRACT", SqlDbType.UniqueIdentifier, getParameterValue(values.Contract));
        para[i++] = SqlHelper.createSqlParameter("@ID_9140_BINARYDATA", SqlDbType.UniqueIdentifier, 100, values.BinaryDataId);
        para[i++] = SqlHelper.createSqlParameter("@NAME_3131", SqlDbType.NVarChar, 255, values.Name);

        return parameters;
    }

    public List<CoAttachmentVO> ListForContract(ContractVO contract)
    {
        SqlParameter param = SqlHelper.createSqlParameter("@ID_3100_CONTRACT", SqlDbType.UniqueIdentifier, getParameterValue(contract));
        List<SqlParameter> para = new List<SqlParameter>(1);
        para.Add(param);

        DataSet ds = SqlHelper.ExecuteDataset("proc_T3131_CONTRACTATTACHMENT_listForContract", para, CommandType.StoredProcedure, COMMAND_TIMEOUT);

        List<CoAttachmentVO> attachments = new List<CoAttachmentVO>();
        foreach (DataRow row in ds.Tables[0].Rows)
        {
            CoAttachmentVO attachment = new CoAttachmentVO();
            PopulateVO(attachment, row, true);
            attachments.Add(attachment);
        }
        return attachments;
    }
    
    public void DeleteAttachment(CoAttachmentVO attachment, UserVO pChangeUser)
    {
        List<SqlParameter> para = new List<SqlParameter>();
        para.Add(SqlHelper.createSqlParameter("@ID_3131", SqlDbType.UniqueIdentifier, getParameterValue(attachment.Id)));
        // An empty login name is sent as SQL NULL instead of an empty string.
        para.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName));

        SqlHelper.ExecuteNonQuery("proc_T3131_CONTRACTATTACHMENT_delete", para, CommandType.StoredProcedure, COMMAND_TIMEOUT);
    }
}
