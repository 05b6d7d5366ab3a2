/*
 * Lists client table definitions through a stored procedure and maps each row to a ClientTableVO
 * by column name. List opens the command's connection, reads every row through populateVO and
 * disposes the connection in finally. Failures are rethrown as a DataAccessException.
 */
using System;
using System.Collections.Generic;
using Microsoft.Data.SqlClient;
using Welvolor.Dalnetix.AdminTool.VO;
using Welvolor.Dalnetix.AdminTool.VO.Administration;
using System.Data;
using Welvolor.Dalnetix.AdminTool.VO.DataImport;
using DataRow = System.Data.DataRow;
using DataTable = System.Data.DataTable;
using System.Data.Common;

namespace Welvolor.Dalnetix.AdminTool.DAL
{
    public class ClientTableDO:DataAccessBase
    {
        protected static ClientTableDO instance;
        public static ClientTableDO Instance
        {
            // The instance is created on first access and reused after that; there is no other way
            // to reach it here.
            get
            {
                if (instance == null)
                    instance = new ClientTableDO();

                return instance;
            }
        }

        public List<ClientTableVO> List()
        {
            // Returns an empty list, never null, when no rows come back.
            List<ClientTableVO> list = new List<ClientTableVO>();
            DbCommand dbCommand = null;
            try
            {
                dbCommand = this.GetCommand("proc_T4603_CLIENTTABLE_List");
                dbCommand.Connection.Open();
                DbDataReader dbDataReader = dbCommand.ExecuteReader();
                if (dbDataReader.HasRows)
                {
                    while (dbDataReader.Read())
                    {
                        ClientTableVO vo = this.populateVO(dbDataReader);
                        list.Add(vo);
                    }
                }
                return list;
            }
            catch (Exception exception)
            {
                throw new DataAccessException(exception.Message, exception);
            }
            finally
            {
                if (dbCommand != null && dbCommand.Connection != null)
                    dbCommand.Connection.Dispose();
            }
        }


        /// <summary>
        /// populateVO is public, so other code can map any reader positioned on a row. It walks the
        /// schema's column names, so column order does not matter, and it ignores columns it does
        /// not know.
        /// </summary>
        public ClientTableVO populateVO(DbDataReader pReader)
        {
            ClientTableVO vo = new ClientTableVO();
            DataTable schema = pReader.GetSchemaTable();
            foreach (DataRow row in schema.Rows)
            {
                string colName = row[0].ToString();
                switch (colName)
                {
                    case "ID_0603":
                        {
                            // Id and UseView are cast directly and would fail on DBNull. The text
                            // columns go through ToString, which turns DBNull into an empty
                            // string.
                            vo.Id = (int)pReader[colName];
                            break;
                        }
                    case "TABLENAME_0603":
                        {
                            vo.TableName = pReader[colName].ToString();
                            break;
                        }
                    case "TABLEPOSTFIX_0603":
                        {
                            vo.TablePostFix = pReader[colName].ToString();
                            break;
                        }
                    case "DISPLAYCOLUMN_0603":
                        {
                            vo.DisplayColumnName = pReader[colName].ToString();
                            break;
                        }
                    case "USEVIEW_0603":
                        {
                            vo.UseView = (bool)pReader[colName];
                            break;
                        }
                    default:
                        {
                            break;
                        }

                }
            }
            return vo;
        }

    }
}
