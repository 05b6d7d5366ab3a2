/*
 * Maps rows of the PERSON_ATTACHMENT table to PersonAttachmentVO objects, and VO values back to
 * stored-procedure parameters, supplying the generic base class with the table number and name.
 * PopulateColumn is the per-column hook: it sets one property for each recognised column name and
 * skips any other column. PrepareSaveParameters builds the insert and update parameter list. The
 * two list methods run stored procedures and turn each row of the first result table into a VO;
 * one collects them into a list and the other yields them lazily.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Data.Sql
{
    /// <summary>
    /// Class that handles the access to the PERSON_ATTACHMENT table
    /// </summary>
    public class PersonAttachmentDO : BaseDOgeneric<PersonAttachmentDO, PersonAttachmentVO>
    {
        // Table definition
        protected override int TableNo
        {
            get { return 171; }
        }
        protected override string TableName
        {
            get { return "PERSON_ATTACHMENT"; }
        }

        // Column mapping
        public override void PopulateColumn(PersonAttachmentVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_0171":
                    // Each Guid column is cast directly, so a value of another type throws
                    // InvalidCastException rather than being converted.
                    vo.Id = (System.Guid)value;
                    break;
                case "ID_0010_PERSON":
                    // Only the person's id comes from this row, so the PersonVO is built from that
                    // id alone and nothing else about the person is read here.
                    vo.Person = new PersonVO((System.Guid)value);
                    break;
                case "ID_9140_BINARYDATA":
                    vo.BinaryDataId = (System.Guid)value;
                    break;
                case "NAME_0171":
                    vo.Name = value.ToString();
                    break;
                case "ID_0301_STDQNRRESULT":
                    vo.StdQnrResultId = (System.Guid)value;
                    break;
                case "ID_0090_OWNER":
                    vo.UserId = (System.Guid)value;
                    break;
                default:
                    break;
            }
        }

        // Prepare the insert and update parameters
        protected override List<SqlParameter> PrepareSaveParameters(PersonAttachmentVO values)
        {
            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            // The id is InputOutput, so the procedure can send a value back through this parameter
            // after the save.
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_0171", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, values.Id));
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_0010_PERSON", SqlDbType.UniqueIdentifier, getParameterValue(values.Person)));
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_9140_BINARYDATA", SqlDbType.UniqueIdentifier, 100, values.BinaryDataId));
            sqlParameters.Add(SqlHelper.createSqlParameter("@NAME_0171", SqlDbType.NVarChar, 255, values.Name));
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_0301_STDQNRRESULT", SqlDbType.UniqueIdentifier, values.StdQnrResultId));
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier, values.UserId));

            return sqlParameters;
        }

        /// <summary>
        /// method that finds the list of attachments for at person 
        /// </summary>
        /// <param name="owner">Person for whom to search the attachments</param>
        /// <returns>list of attachments for the provided person</returns>
        public List<PersonAttachmentVO> ListForPerson(PersonVO owner)
        {
            List<PersonAttachmentVO> attachmentVOs = new List<PersonAttachmentVO>();

            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            // The person filter goes through the base helper getParameterValue, as the save
            // parameters do, rather than passing the VO itself.
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_0010_PERSON", SqlDbType.UniqueIdentifier, getParameterValue(owner)));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0171_PERSON_ATTACHMENT_listForPerson", sqlParameters, CommandType.StoredProcedure, SQL_COMMAND_DEFAULT_TIMEOUT);

            // Only the first result table is read, and a procedure that returned no table at all
            // would make Tables[0] throw; zero rows give an empty list.
            foreach(DataRow dr in ds.Tables[0].Rows)
            {
                PersonAttachmentVO attachment = new PersonAttachmentVO();
                this.PopulateVO(attachment, dr, true);
                attachmentVOs.Add(attachment);
            }

            return attachmentVOs;
        }

        /// <summary>
        /// As an iterator, this method runs the procedure only when the caller starts enumerating,
        /// and runs it again on each new enumeration; errors from the query also surface at that
        /// point instead of at the call.
        /// </summary>
        public IEnumerable<PersonAttachmentVO> ListForQnrResult(Guid qnrResultId)
        {
            SqlParameter sqlParameter = SqlHelper.createSqlParameter("@ID_0301_STDQNRRESULT", SqlDbType.UniqueIdentifier, qnrResultId);
            DataSet dataSet = SqlHelper.ExecuteDataset("proc_T0171_PERSON_ATTACHMENT_listForQnrResult", new SqlParameter[] { sqlParameter }, CommandType.StoredProcedure, SQL_COMMAND_DEFAULT_TIMEOUT);

            foreach (DataRow row in dataSet.Tables[0].Rows)
            {
                // The PopulateVO overload used here creates and returns the VO itself, whereas
                // ListForPerson creates one and passes it in.
                yield return PopulateVO(row, true);
            }
        }
    }
}
