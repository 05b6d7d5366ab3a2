/*
 * Reads import templates through stored procedures: all of them, one by numeric id, or one by key.
 * Each method opens the command's connection, maps reader rows with populateVO, disposes the
 * connection in a finally block and wraps any exception in a DataAccessException. Only the lookup
 * by id also fills the template's attributes and options, by calling ImportAttributeDO and
 * ImportOptionDO. A single lazily created instance is shared through Instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Welvolor.Dalnetix.AdminTool.VO;
using Welvolor.Dalnetix.AdminTool.VO.DataImport;
using DataRow = System.Data.DataRow;
using Microsoft.Data.SqlClient;
namespace Welvolor.Dalnetix.AdminTool.DAL
{
    public class ImportTemplateDO:DataAccessBase
    {
        #region Data Members

        /// <summary>
        /// Protected so a subclass can reach the shared instance; Instance fills it on first use.
        /// </summary>
        protected static ImportTemplateDO instance;

        /// <summary>
        /// Singleton instance of the ImportTemplateDO
        /// </summary>
        public static ImportTemplateDO Instance
        {
            get
            {
                if (instance == null) {
                    instance = new ImportTemplateDO();
                }
                return instance;
            }
        }

        #endregion

        #region Method

        /// <summary>
        /// Returns every template the procedure gives back, without attributes or options, and an
        /// empty result gives an empty list.
        /// </summary>
        public List<ImportTemplateVO> List()
        {
            var lList = new List<ImportTemplateVO>();
            DbCommand lCommand = null;

            try {

                lCommand = GetCommand("proc_T4600_IMPORTTEMPLATE_List");

                lCommand.Connection.Open();
                var lReader = lCommand.ExecuteReader();

                if (lReader.HasRows) {
                    while (lReader.Read()) {
                        var lVO = populateVO(lReader);
                        lList.Add(lVO);
                    }
                }

                return lList;

            } catch (Exception ex) {
                throw new DataAccessException(ex.Message, ex);
            } finally {
                if (lCommand != null && lCommand.Connection != null) {
                    lCommand.Connection.Dispose();
                }
            }
        }


        /// <summary>
        /// Find an import template by id
        /// </summary>
        /// <param name="pId">The id to find</param>
        /// <returns>The import template</returns>
        public ImportTemplateVO Find(int pId)
        {
            // Because the VO starts out with pId, a template that is not found still comes back
            // carrying the requested id instead of null.
            var lVO = new ImportTemplateVO(pId);
            DbCommand lCommand = null;

            try {

                lCommand = GetCommand("proc_T4600_IMPORTTEMPLATE_Find");

                lCommand.Parameters.Add(new SqlParameter("@TemplateId", SqlDbType.Int, 0));
                

                lCommand.Parameters["@TemplateId"].Value = pId;

                lCommand.Connection.Open();
                var lReader = lCommand.ExecuteReader();

                if (lReader.HasRows) {
                    // Only the first row is read, and any further rows are ignored.
                    lReader.Read();
                    lVO = populateVO(lReader);
                }

                // These lists load even when no template row was found.
                // ImportOptionDO.ListForTemplate opens a connection of its own while this method's
                // reader is still open.
                lVO.Attributes = ImportAttributeDO.Instance.ListForTemplate(pId);
                lVO.Options = ImportOptionDO.Instance.ListForTemplate(pId);

                return lVO;

            } catch (Exception ex) {
                throw new DataAccessException(ex.Message, ex);
            } finally {
                if (lCommand != null && lCommand.Connection != null) {
                    lCommand.Connection.Dispose();
                }
            }
        }

        /// <summary>
        /// Find an import template by key
        /// </summary>
        /// <param name="pKey">The key to find</param>
        /// <returns>The import template</returns>
        public ImportTemplateVO Find(string pKey)
        {
            // If the key matches no row, an empty VO with no id is returned rather than null.
            var lVO = new ImportTemplateVO();
            DbCommand lCommand = null;

            try {

                lCommand = GetCommand("proc_T4600_IMPORTTEMPLATE_FindByKey");

                lCommand.Parameters.Add(new SqlParameter("@TemplateKey", SqlDbType.NVarChar, 255));


                lCommand.Parameters["@TemplateKey"].Value = pKey;

                lCommand.Connection.Open();
                var lReader = lCommand.ExecuteReader();

                if (lReader.HasRows) {
                    lReader.Read();
                    lVO = populateVO(lReader);
                }

                // Unlike Find by id, this returns the template without loading its attributes or
                // options.
                return lVO;

            } catch (Exception ex) {
                throw new DataAccessException(ex.Message, ex);
            } finally {
                if (lCommand != null && lCommand.Connection != null) {
                    lCommand.Connection.Dispose();
                }
            }
        }


        public ImportTemplateVO populateVO(DbDataReader pReader)
        {

            var lVO = new ImportTemplateVO();

            // Columns are matched by the name in the first field of each schema row, and names
            // without a case are ignored.
            foreach (DataRow lRow in pReader.GetSchemaTable().Rows) {
                var lColumnName = lRow[0].ToString();
                switch (lColumnName) {
                    case "ID_0600":
                        lVO.Id = (int)pReader[lColumnName];
                        break;
                    case "ID_0023_TEMPLATETYPE":
                        // The template type and the app entity element are stored as VOs holding
                        // just their id.
                        lVO.TemplateType = new TypeVO((int?)pReader[lColumnName]);
                        break;
                    case "NAME_0600":
                        lVO.Name = pReader[lColumnName].ToString();
                        break;
                    case "KEY_0600":
                        lVO.Key = pReader[lColumnName].ToString();
                        break;
                    case "DEFAULT_STARTCOLUMN_0600":
                        // The stored start column is shifted up by one, so a stored 0 becomes 1
                        // and a stored 3 becomes 4; the start row below gets the same shift.
                        lVO.DefaultStartColumn = (int)pReader[lColumnName]+1;
                        break;
                    case "DEFAULT_STARTROW_0600":
                        lVO.DefaultStartRow = (int)pReader[lColumnName]+1;
                        break;
                    case "ID_0504_APPENTITYELEMENT":
                        lVO.AppEntityElement = new AppEntityElementVO((int?)pReader[lColumnName]);
                        break;
                    case "ID_0050_APPSECTION":
                        // Only the app section column is checked for NULL. There, continue skips
                        // to the next column and leaves AppSection unset.
                        if (pReader[lColumnName] == DBNull.Value) {
                            continue;
                        }
                        lVO.AppSection = new AppSectionVO((int?)pReader[lColumnName]);
                        break;
                    case "GENERATED_0600":
                        lVO.Generated = (bool)pReader[lColumnName];
                        break;
                    case "SERVER_0600":
                        lVO.Server = (bool)pReader[lColumnName];
                        break;
                }
            }
            return lVO;
       }


        #endregion
    }
}
