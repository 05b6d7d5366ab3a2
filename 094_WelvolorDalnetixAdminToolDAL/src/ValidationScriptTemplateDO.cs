/*
 * Reads validation script templates through a single list stored procedure; no write operations
 * are offered. List opens the command's connection, turns each row into a
 * ValidationScriptTemplateVO through GetPopulatedVO, and disposes the connection in a finally
 * block. Any error is rethrown as DataAccessException. A single shared instance is reached through
 * Instance.
 */
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.VO;

namespace Welvolor.Dalnetix.AdminTool.DAL
{

    #region ADO.NET Specific Imports
       using System;
    using System.Data;
    using System.Data.Common;

    #endregion

    /// <summary>
    /// ValidationScriptTemplateDO contains methods that encapsulate all data access operations required to manage
    /// ValidationScriptTemplateVO objects in the persistent cache.
    /// 
    /// </summary>
    public class ValidationScriptTemplateDO : DataAccessBase
    {
        #region Column Names Structure
        /// <summary>
        /// Column names read by GetPopulatedVO; the class is private, so only this class uses them.
        /// </summary>
        private class ColumnNames
        {
            public const string Id = "ID_0530";
            public const string SqlEntity = "ID_0505_SQLENTITY";
            public const string ChangeType = "ID_0502_CHANGETYPE";

            public const string Name = "NAME_0530";
            public const string Description = "DESCRIPTION_0530";
            public const string Script = "SCRIPT_0530";
            public const string ResultTextOk = "RESULTTEXTOK_0530";
            public const string ResultTextFail = "RESULTTEXTFAIL_0530";
            public const string Severity = "SEVERITY_0530";
            public const string Flag = "FLAG_0530";
            public const string ExecuteFirst = "EXECUTE_FIRST_0530";
            
        }
        #endregion

        #region Instance Maintenance Methods

        /// <summary>
        /// Filled lazily by Instance and reused afterwards.
        /// </summary>
        protected static ValidationScriptTemplateDO _instance = null;

        /// <summary>
        /// Returns all templates, or null rather than an empty list when the procedure returns no
        /// rows.
        /// </summary>
        public List<ValidationScriptTemplateVO> List()
        {
            List<ValidationScriptTemplateVO> _scriptList = null;
            DbCommand cmd = null;

            try
            {
                cmd = GetListCommand();
                cmd.Connection.Open();
                DbDataReader reader = cmd.ExecuteReader();

                if (reader.HasRows)
                {

                    _scriptList = new List<ValidationScriptTemplateVO>();

                    while (reader.Read())
                    {
                        ValidationScriptTemplateVO _scriptVO = GetPopulatedVO(reader);
                        _scriptList.Add(_scriptVO);
                    }
                }

                return _scriptList;
            }
            catch (Exception ex)
            {
                throw new DataAccessException(ex.Message, ex);
            }

            finally
            {
                // The null-conditional covers a failure that happens before cmd is assigned.
                if (cmd?.Connection != null)
                {
                    cmd.Connection.Dispose();
                }
            }

        }

        /// <summary>
        /// Builds one template from the current row. Only Description may be DBNull. The other
        /// string columns and ExecuteFirst are cast directly, so a DBNull in any of them throws,
        /// and List reports that as a DataAccessException. SqlEntity and ChangeType are built from
        /// their id columns alone.
        /// </summary>
        private ValidationScriptTemplateVO GetPopulatedVO(DbDataReader pReader)
        {
            ValidationScriptTemplateVO _newScript = new ValidationScriptTemplateVO
            {
                Id = (int?)pReader[ColumnNames.Id],
                SqlEntity = new SqlEntityVO((int?)pReader[ColumnNames.SqlEntity]),
                ChangeType = new ChangeTypeVO((int?)pReader[ColumnNames.ChangeType]),
                Name = (string)pReader[ColumnNames.Name],
                Description = pReader[ColumnNames.Description] == DBNull.Value ? null : (string)pReader[ColumnNames.Description],
                Script = (string)pReader[ColumnNames.Script],
                ResultTextOk = (string)pReader[ColumnNames.ResultTextOk],
                ResultTextFail = (string)pReader[ColumnNames.ResultTextFail],
                Severity = (string)pReader[ColumnNames.Severity],
                Flag = (string)pReader[ColumnNames.Flag],
                ExecuteFirst = (bool)pReader[ColumnNames.ExecuteFirst],
            };

            _newScript.IsLoaded = true;

            return _newScript;
        }

        /// <summary>
        /// The list procedure is called with no parameters.
        /// </summary>
        private DbCommand GetListCommand()
        {
            DbConnection con = base.GetConnection();
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = con;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = @"dbo.proc_T4530_VALIDATIONSCRIPTTEMPLATE_List";


            return cmd;
        }

        /// <summary>
        /// Creates the instance on first access and returns the same one on every later access.
        /// </summary>
        public static ValidationScriptTemplateDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ValidationScriptTemplateDO();
                }
                return _instance;
            }
        }
        /// <summary>
        /// Protected, so callers go through Instance.
        /// </summary>
        protected ValidationScriptTemplateDO()
        {
        }
        #endregion


    }
}
