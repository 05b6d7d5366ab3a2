/*
 * Maps rows of the PRINTTEMPLATEROLE table, which link a print template to a role with a default
 * marker and a validity period, to PrintTemplateRoleVO objects. PopulateColumn fills the VO from a
 * row, and PrepareSaveParameters supplies the insert and update parameters. FindForRoles runs a
 * stored procedure for a list of roles and fills one VO per result row.
 */
using System;
using System.Collections.Generic;
using welvolor.dalnetix.Core.Values;
using System.Data;
using Microsoft.Data.SqlClient;
using TelsaVio.Data.Sql;

namespace welvolor.dalnetix.Data.Sql
{
    public class PrintTemplateRoleDO : BaseDOgeneric<PrintTemplateRoleDO, PrintTemplateRoleVO>
    {
        protected override int TableNo
        {
            get { return 152; }
        }

        protected override string TableName
        {
            get { return "PRINTTEMPLATEROLE"; }
        }

        public override void PopulateColumn(PrintTemplateRoleVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_0152":
                    vo.Id = (System.Guid)value;
                    break;
                case "ID_0150_PRINTTEMPLATE":
                    // Both links are built from their foreign-key ids alone, so after this mapping
                    // the template and role VOs carry only an id.
                    vo.PrintTemplate = new PrintTemplateVO ((System.Guid)value);
                    break;
                case "ID_0096_ROLE":
                    vo.Role = new RoleVO ((System.Guid)value);
                    break;
                case "DEFAULT_0152":
                    // Convert.ToInt32 accepts several column types; a bit value of true, for
                    // example, becomes 1 and false becomes 0.
                    vo.Default = Convert.ToInt32 (value);
                    break;
                case "VALIDFROM_0152":
                    // Dates go through the base helper getDateTimeValue rather than a direct cast.
                    vo.ValidFrom = getDateTimeValue (value);
                    break;
                case "VALIDTO_0152":
                    vo.ValidTo = getDateTimeValue (value);
                    break;
                default:
                    break;
            }
        }

        // Prepare the insert and update parameters
        protected override List<SqlParameter> PrepareSaveParameters(PrintTemplateRoleVO values)
        {
            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            // InputOutput lets the procedure return the row id through this parameter.
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_0152", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, values.Id));
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_0150_PRINTTEMPLATE", SqlDbType.UniqueIdentifier, getParameterValue(values.PrintTemplate)));
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_0096_ROLE", SqlDbType.UniqueIdentifier, getParameterValue(values.Role)));
            sqlParameters.Add(SqlHelper.createSqlParameter("@DEFAULT_0152", SqlDbType.Int, values.Default));

            return sqlParameters;
        }

        /// <summary>
        /// method that returns templates available for a given list of roles
        /// </summary>
        /// <param name="roles">list of roles</param>
        /// <returns>list of templates satisfying the criteria</returns>
        public List<PrintTemplateRoleVO> FindForRoles(List<RoleVO> roles)
        {
            List<PrintTemplateRoleVO> ptroles = new List<PrintTemplateRoleVO>();

            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            // The role list is flattened by buildIdListSQL into one NVarChar value, the same way
            // PrintTemplateDO passes roles.
            sqlParameters.Add(SqlHelper.createSqlParameter("@LIST_ID_0096_ROLE", SqlDbType.NVarChar, buildIdListSQL(roles, false)));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0150_PRINTTEMPLATEROLE_find_templates_for_roles", sqlParameters,
                                                      CommandType.StoredProcedure, SQL_COMMAND_DEFAULT_TIMEOUT);

            // Only the first result table is read; a result with no rows gives an empty list.
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                PrintTemplateRoleVO ptroleVO = new PrintTemplateRoleVO();
                this.PopulateVO(ptroleVO, dr, true);
                ptroles.Add(ptroleVO);
            }

            return ptroles;
        }
    }
}
