/*
 * Loads the options that belong to one import template and maps each row of a stored procedure's
 * result into an ImportOptionVO. ListForTemplate opens the command's connection, passes each
 * reader row to populateVO and disposes the connection in a finally block, wrapping failures in a
 * DataAccessException. Linked records such as the option type, client table and app entity element
 * are set as VOs that hold only their id. A single lazily created instance is shared through
 * Instance.
 */
using Welvolor.Dalnetix.AdminTool.VO;
using Welvolor.Dalnetix.AdminTool.VO.DataImport;
using DataRow = System.Data.DataRow;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;


namespace Welvolor.Dalnetix.AdminTool.DAL
{
    public class ImportOptionDO:DataAccessBase
    {
        private static ImportOptionDO instance = null;
        public static ImportOptionDO Instance
        {
            get
            {
                if (instance == null) {
                    instance = new ImportOptionDO();
                }
                return instance;
            }
        }

       
      

        /// <summary>
        /// Find options for a template
        /// </summary>
        /// <param name="pTemplateId">The template id</param>
        /// <returns>The list of options</returns>
        public List<ImportOptionVO> ListForTemplate(int pTemplateId)
        {
            var lOptionVOList = new List<ImportOptionVO>();
            DbCommand lCommand = null;
            
            try {
                lCommand = GetCommand("proc_T4610_IMPORTOPTION_ListForTemplate");
                lCommand.Parameters.Add(new SqlParameter("@TemplateId", SqlDbType.Int, 0));
                
                lCommand.Parameters["@TemplateId"].Value = pTemplateId;
                

                // The parameter is filled before the connection opens, and an empty result returns
                // an empty list.
                lCommand.Connection.Open();
                var lReader = lCommand.ExecuteReader();
                
                if (lReader.HasRows) {
                    while (lReader.Read()) {
                        var lVO = populateVO(lReader);
                        lOptionVOList.Add(lVO);
                    }
                }

              

                return lOptionVOList;
            } catch (Exception ex) {
                throw new DataAccessException(ex.Message, ex);
            } finally {
                if (lCommand != null && lCommand.Connection != null) {
                    lCommand.Connection.Dispose();
                }
            }
        }

        /// <summary>
        /// Maps the row the reader is currently on, so the caller must already have called Read.
        /// </summary>
        public ImportOptionVO populateVO(DbDataReader pReader)
        {

            var lVO = new ImportOptionVO();

            // Each result column is looked up by the name in the first field of its schema row; a
            // column that matches no case is ignored.
            foreach (DataRow lRow in pReader.GetSchemaTable().Rows) {
                var lColumnName = lRow[0].ToString();
                switch (lColumnName) {
                    case "ID_0610":
                        lVO.Id = (int)pReader[lColumnName];
                        break;
                    case "KEY_0610":
                        // Text columns use ToString, so a NULL here becomes an empty string rather
                        // than null.
                        lVO.Key = pReader[lColumnName].ToString();
                        break;
                    case "TITLE_0610":
                        lVO.Title = pReader[lColumnName].ToString();
                        break;
                    case "DESCRIPTION_0610":
                        lVO.Description = pReader[lColumnName].ToString();
                        break;
                    case "ID_0023_OPTIONTYPE":
                        lVO.OptionType = new TypeVO((int?)pReader[lColumnName]);
                        break;
                    case "MANDATORY_0610":
                        lVO.Mandatory = (bool)pReader[lColumnName];
                        break;
                    case "ID_0603_CLIENTTABLE":
                        // Only the three optional link columns are checked for NULL. For those,
                        // continue moves on to the next column and leaves the property unset.
                        if (pReader[lColumnName] == DBNull.Value) {
                            continue;
                        }
                        lVO.ClientTable = new ClientTableVO((int)pReader[lColumnName]);
                        break;
                    case "ID_0504_APPENTITYELEMENT":
                        if (pReader[lColumnName] == DBNull.Value) {
                            continue;
                        }
                        lVO.AppEntityElement = new AppEntityElementVO((int)pReader[lColumnName]);
                        break;
                    case "ID_0601_IMPORTATTRIBUTE":
                        if (pReader[lColumnName] == DBNull.Value) {
                            continue;
                        }
                        // For the import attribute only the id is kept, whereas the client table
                        // and app entity element are wrapped in VOs.
                        lVO.ImportAttributeId = (int)pReader[lColumnName];
                        break;
                    case "CUSTOMWHERE_0610":
                        lVO.CustomWhere = pReader[lColumnName].ToString();
                        break;
                    case "CUSTOMSQL_0610":
                        lVO.CustomSQL = pReader[lColumnName].ToString();
                        break;
                }
            }
            return lVO;
       }

    }
}
