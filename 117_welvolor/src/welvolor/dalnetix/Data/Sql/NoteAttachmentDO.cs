/*
 * Maps rows of the NOTE_ATTACHMENT table to NoteAttachmentVO objects and builds their save
 * parameters, on top of the generic base data-object class. Each attachment links a note and a
 * binary data record by Guid and carries a name. ListForNote runs a stored procedure for one
 * owning note and turns each returned row into a VO.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;
using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Data.Sql
{
    public class NoteAttachmentDO : BaseDOgeneric<NoteAttachmentDO, NoteAttachmentVO>
    {
        protected override int TableNo
        {
            get { return 179; }
        }

        protected override string TableName
        {
            get { return "NOTE_ATTACHMENT"; }
        }

        public override void PopulateColumn(NoteAttachmentVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_0179": vo.Id = (Guid)value; break;
                // Only a NoteVO built from the Guid is attached, so no other note fields are
                // filled here.
                case "ID_0070_NOTE": vo.Note = new TelsaVio.Core.Values.NoteVO((Guid)value); break;
                case "ID_9140_BINARYDATA": vo.BinaryDataId = (Guid)value; break;
                case "NAME_0179": vo.Name = value.ToString(); break;
            }
        }

        protected override List<SqlParameter> PrepareSaveParameters(NoteAttachmentVO values)
        {
            // The ID is InputOutput so a value written by the procedure can be read back. The note
            // reference goes through getParameterValue rather than its raw Guid.
            List<SqlParameter> parameterList = new List<SqlParameter>
            {
                SqlHelper.createSqlParameter("@ID_0179", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, values.Id),
                SqlHelper.createSqlParameter("@ID_0070_NOTE", SqlDbType.UniqueIdentifier, getParameterValue(values.Note)),
                SqlHelper.createSqlParameter("@ID_9140_BINARYDATA", SqlDbType.UniqueIdentifier, 100, values.BinaryDataId),
                SqlHelper.createSqlParameter("@NAME_0179", SqlDbType.NVarChar, 255, values.Name),
            };

            return parameterList;
        }

        public IEnumerable<NoteAttachmentVO> ListForNote(TelsaVio.Core.Values.NoteVO owner)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter(
                                "@ID_0070_NOTE",
                                SqlDbType.UniqueIdentifier,
                                BaseDO.getParameterValue(owner)));

            // The dataset is fetched at call time, but Select is deferred, so PopulateVO runs only
            // when the result is enumerated, and again on every enumeration.
            return SqlHelper.ExecuteDataset("proc_T0179_NOTE_ATTACHMENT_listForNote",
                                            parameters,
                                            CommandType.StoredProcedure).Tables[0].Rows.Cast<DataRow>().Select(r => PopulateVO(r, true));
        }
    }
}
