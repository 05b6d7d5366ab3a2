/*
 * Reads all change types through one stored procedure and maps each row to a ChangeTypeVO. List
 * builds the command with GetListCommand, opens its connection, maps rows with GetPopulatedVO and
 * disposes the connection in finally. Any failure is rethrown as a DataAccessException that keeps
 * the original as its inner exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Welvolor.Dalnetix.AdminTool.VO;
using Microsoft.Data.SqlClient;
using System.Data.Common;

namespace Welvolor.Dalnetix.AdminTool.DAL
{
    /// <summary>
    /// DataObject.
    /// </summary>
    public class ChangeTypeDO : DataAccessBase
    {


        #region business methods
        /// <summary>
        /// Instance.
        /// </summary>
        protected static ChangeTypeDO _instance;

        /// <summary>
        /// Instance.
        /// </summary>
        public static ChangeTypeDO Instance
        {
            // The instance is created on first read and then reused. The protected constructor
            // keeps other code outside this class and its subclasses on this shared instance.
            get
            {
                if (_instance == null)
                {
                    _instance = new ChangeTypeDO();
                }

                return _instance;
            }
        }

        protected ChangeTypeDO() { /* nothing to do */ }

        #region List

        /// <summary>
        /// List all objects.
        /// </summary>
        /// <returns>List of ChangeTypeVO</returns>
        public virtual List<ChangeTypeVO> List()
        {
            // The result is null, not an empty list, when the procedure returns no rows, so
            // callers must check for null.
            List<ChangeTypeVO> list = null;
            DbCommand dbCommand = null;

            try
            {
                dbCommand = this.GetListCommand();
                dbCommand.Connection.Open();
                DbDataReader dbDataReader = dbCommand.ExecuteReader();

                if (dbDataReader.HasRows)
                {
                    list = new List<ChangeTypeVO>();
                    while (dbDataReader.Read())
                    {
                        ChangeTypeVO vo = GetPopulatedVO(dbDataReader);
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
                {
                    dbCommand.Connection.Dispose();
                }
            }
        }


        #endregion
        #endregion

        #region helper methods

        /// <summary>
        /// Id, Name and Key are cast straight from the row with no DBNull check. A null Name or Key
        /// in the data fails the string cast and ends the List call with a DataAccessException.
        /// </summary>
        internal ChangeTypeVO GetPopulatedVO(DbDataReader pReader)
        {
            ChangeTypeVO vo = new ChangeTypeVO();
            vo.Id = (int?)pReader[ChangeTypeDO.ColumnNames.Id];
            vo.Name = (string)pReader[ChangeTypeDO.ColumnNames.Name];
            vo.Key = (string)pReader[ChangeTypeDO.ColumnNames.Key];
            vo.IsLoaded = true;

            return vo;
        }

        #endregion

        #region sql

        /// <summary>
        /// The command carries no parameters, so the procedure is run as is and returns every
        /// change type.
        /// </summary>
        protected virtual DbCommand GetListCommand()
        {
            DbConnection con = this.GetConnection();
            DbCommand command = DataAccessBase.DbFactory.CreateCommand();

            command.Connection = con;
            command.CommandType = CommandType.StoredProcedure;
            command.CommandText = "dbo.proc_T4502_CHANGETYPE_List";

            return command;
        }
        #endregion


        #region columnnames to parameters mapping

        /// <summary>
        /// ColumnNames is private, so only this class uses these names; they must match the
        /// procedure's result columns exactly.
        /// </summary>
        private class ColumnNames
        {
            public const string Id = "ID_0502";
            public const string Name = "NAME_0502";
            public const string Key = "KEY_0502";
        }
        #endregion
    }
}
