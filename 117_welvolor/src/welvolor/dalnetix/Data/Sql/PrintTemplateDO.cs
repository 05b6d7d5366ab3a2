/*
 * Reads and writes rows of the PRINTTEMPLATE table through PrintTemplateVO: PopulateColumn maps
 * each known column to a property, and PrepareSaveParameters builds the insert and update
 * parameters. Three finder methods share one pattern. Each builds a parameter list and runs a
 * named stored procedure with the default timeout, then creates a fresh VO for every row of the
 * first result table and fills it with PopulateVO. A procedure that returns no rows therefore
 * yields an empty list, not null. The finders filter by TOTemplate id, by name text, and by a role
 * list plus a date range.
 */
using System;
using System.Collections.Generic;
using welvolor.dalnetix.Core.Values;
using System.Data;
using Microsoft.Data.SqlClient;
using TelsaVio.Data.Sql;

namespace welvolor.dalnetix.Data.Sql
{
    public class PrintTemplateDO : BaseDOgeneric<PrintTemplateDO, PrintTemplateVO>
    {
        protected override int TableNo
        {
            get { return 150; }
        }

        protected override string TableName
        {
            get { return "PRINTTEMPLATE"; }
        }

        public override void PopulateColumn(PrintTemplateVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_0150":
                    vo.Id = (System.Guid)value;
                    break;
                case "ID_0023_PRINTTEMPLATETYPE":
                    // The template type is represented by a PrintTemplateTypeVO constructed from
                    // the foreign-key id only.
                    vo.PrintTemplateType = new PrintTemplateTypeVO((System.Guid)value);
                    break;
                case "DATA_0150":
                    // The template content is taken as a raw byte array; the cast throws if the
                    // column holds anything other than binary data.
                    vo.Data = (byte[])value;
                    break;
                case "NAME_0150":
                    vo.Name = value.ToString();
                    break;
                case "EXTENSION_0150":
                    vo.Extension = value.ToString();
                    break;
                case "COMPRESSED_0150":
                    // The flag goes through the base helper getBooleanValue instead of a direct
                    // cast.
                    vo.Compressed = getBooleanValue(value);
                    break;
                default:
                    break;
            }
        }

        // Prepare the insert and update parameters
        protected override List<SqlParameter> PrepareSaveParameters(PrintTemplateVO values)
        {
            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            // InputOutput lets the procedure return the row id through this parameter.
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_0150", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, values.Id));
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_0023_PRINTTEMPLATETYPE", SqlDbType.UniqueIdentifier, getParameterValue(values.PrintTemplateType)));
            // The numbers passed with the string parameters, 100 for the name and 10 for the
            // extension, are their declared lengths.
            sqlParameters.Add(SqlHelper.createSqlParameter("@NAME_0150", SqlDbType.NVarChar, 100, values.Name));
            sqlParameters.Add(SqlHelper.createSqlParameter("@EXTENSION_0150", SqlDbType.NVarChar, 10, values.Extension));
            sqlParameters.Add(SqlHelper.createSqlParameter("@COMPRESSED_0150", SqlDbType.Bit, values.Compressed));

            return sqlParameters;
        }

        /// <summary>
        /// method that returns all templates that could be used with the TOTemplate
        /// </summary>
        /// <param name="toTemplateId">id of the TOTemplate</param>
        /// <returns>list of print templates that match the criteria</returns>
        public List<PrintTemplateVO> FindTemplatesForTOTemplate(Guid toTemplateId)
        {
            List<PrintTemplateVO> ptVOs = new List<PrintTemplateVO>();

            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            // Here the Guid is wrapped with the static BaseDO.getParameterValue before becoming
            // the procedure's only parameter.
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_0650_TOTEMPLATE", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(toTemplateId)));

            // Rows from this procedure are mapped as PrintTemplateVO, so only result columns named
            // like the PRINTTEMPLATE columns in PopulateColumn reach the VO; any other column
            // falls to the default branch and is ignored.
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0150_PRINTTEMPLATEROLE_find_templates_for_TOtemplate", sqlParameters,
                                                      CommandType.StoredProcedure, SQL_COMMAND_DEFAULT_TIMEOUT);

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                PrintTemplateVO ptVO = new PrintTemplateVO();
                this.PopulateVO(ptVO, dr, true);
                ptVOs.Add(ptVO);
            }

            return ptVOs;
        }

        /// <summary>
        /// method that returns all templates that put into their name the given text
        /// </summary>
        /// <param name="templateName">text that should the name of the template contain</param>
        /// <returns>list of print templates that match the criteria</returns>
        public List<PrintTemplateVO> FindTemplatesByName(string templateName)
        {
            List<PrintTemplateVO> ptVOs = new List<PrintTemplateVO>();

            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            // Unlike the save parameters, the name filter is given no length, and the text
            // matching itself is done inside the stored procedure.
            sqlParameters.Add(SqlHelper.createSqlParameter("@NAME_0150", SqlDbType.NVarChar, BaseDO.getParameterValue(templateName)));
            
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0150_PRINTTEMPLATE_findByName", sqlParameters, 
                                                      CommandType.StoredProcedure, SQL_COMMAND_DEFAULT_TIMEOUT);

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                PrintTemplateVO ptVO = new PrintTemplateVO();
                this.PopulateVO(ptVO, dr, true);
                ptVOs.Add(ptVO);
            }

            return ptVOs;
        }

        /// <summary>
        /// method that returns all templates that can be viewed by any of the roles in the roles list between the given dates
        /// </summary>
        /// <param name="roles">list of roles to be used in the search</param>
        /// <param name="pDateFrom">start date</param>
        /// <param name="pDateTo">end date</param>
        /// <returns>list of templates that match the criteria</returns>
        public List<PrintTemplateVO> FindTemplatesForRolesAndDates(List<RoleVO> roles, DateTime pDateFrom, DateTime pDateTo)
        {
            List<PrintTemplateVO> ptVOs = new List<PrintTemplateVO>();

            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            // All role ids go into one NVarChar value built by buildIdListSQL, so the procedure
            // receives the whole list as a single text parameter, as in PrintTemplateRoleDO.
            sqlParameters.Add(SqlHelper.createSqlParameter("@LIST_ID_0096_ROLE", SqlDbType.NVarChar, buildIdListSQL(roles, false)));
            // Both dates pass through getParameterValue and are sent as DateTime; how the range
            // bounds are applied is up to the procedure.
            sqlParameters.Add(SqlHelper.createSqlParameter("@DATEFROM", SqlDbType.DateTime, getParameterValue(pDateFrom)));
            sqlParameters.Add(SqlHelper.createSqlParameter("@DATETO", SqlDbType.DateTime, getParameterValue(pDateTo)));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0150_PRINTTEMPLATE_find_templates_for_roles_and_dates", sqlParameters, 
                                                      CommandType.StoredProcedure, SQL_COMMAND_DEFAULT_TIMEOUT);

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                PrintTemplateVO ptVO = new PrintTemplateVO();
                this.PopulateVO(ptVO, dr, true);
                ptVOs.Add(ptVO);
            }

            return ptVOs;
        }
    }
}
