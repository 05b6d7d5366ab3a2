/*
 * Maps rows of the CLMDATADEFINITION table (number 351) onto PresentationDataVO objects and loads
 * every definition row that belongs to one presentation. ListForPresentation runs a stored
 * procedure and passes each returned row to the inherited PopulateVO. PopulateColumn is the
 * per-column override that fills the VO's properties from those rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;

using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.CLM;

namespace welvolor.dalnetix.Data.Sql.CLM
{
    public class PresentationDataDO : BaseDOgeneric<PresentationDataDO, PresentationDataVO>
    {
        protected override int TableNo { get { return 351; } }
        protected override string TableName { get { return "CLMDATADEFINITION"; } }

        /// <summary>
        /// Compares the column name exactly against the ten known names. Any other column matches
        /// no case and leaves the VO unchanged. Guid columns are cast directly, so a value of
        /// another type throws InvalidCastException.
        /// </summary>
        public override void PopulateColumn(PresentationDataVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_0351":
                    vo.Id = (Guid)value;
                    break;
                case "ID_0350_CLMPRESENTATION":
                    vo.PresentationId = (Guid)value;
                    break;
                case "GROUPKEY_0351":
                    vo.GroupKey = value.ToString();
                    break;
                case "FRAMEKEY_0351":
                    vo.FrameKey = value.ToString();
                    break;
                case "QUESTIONKEY_0351":
                    vo.QuestionKey = value.ToString();
                    break;
                case "ACTIONTYPE_0351":
                    vo.ActionType = value.ToString();
                    break;
                case "PRESENTATIONVERSION_0351":
                    // The value is turned into text and then parsed, so a numeric column and a
                    // numeric string both work: 3 becomes "3" and then 3. Text that is not an
                    // integer throws FormatException.
                    vo.PresentationVersion = int.Parse(value.ToString());
                    break;
                case "ATTRIBUTENAME_0351":
                    vo.AttributeName = value.ToString();
                    break;
                case "ATTRIBUTEKEY_0351":
                    vo.AttributeKey = value.ToString();
                    break;
                case "ATTRIBUTETYPE_0351":
                    vo.AttributeType = value.ToString();
                    break;
            }
        }
        protected override List<SqlParameter> PrepareSaveParameters(PresentationDataVO values)
        {
            List<SqlParameter> result = new List<SqlParameter>();
            return result;
        }

        public List<PresentationDataVO> ListForPresentation(Guid presentationId)
        {
            List<PresentationDataVO> result = new List<PresentationDataVO>();
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@ID_0350_CLMPRESENTATION", SqlDbType.UniqueIdentifier, getParameterValue(presentationId)));
            
            // Only the first result table is read, so the procedure must return at least one
            // result set. Zero rows give an empty list, and the list keeps the order in which the
            // procedure returns the rows.
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0351_CLMDATADEFINITION_list_for_presentation", parameters, CommandType.StoredProcedure);
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                PresentationDataVO newPresentationDataVO = new PresentationDataVO();
                PopulateVO(newPresentationDataVO, row, true);
                result.Add(newPresentationDataVO);
            }
            return result;
        }
    }
}
