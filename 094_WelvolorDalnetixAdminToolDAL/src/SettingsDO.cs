/*
 * Reads and writes settings rows (id, key, value, description) through three SQL Server stored
 * procedures, using the single object that Instance creates on first use. Each public method
 * builds a new command on a new connection from the base class, opens the connection, runs the
 * procedure and disposes the connection in its finally block, so no connection outlives a call.
 * List and FindByKey both turn reader rows into SettingsVO objects through GetPopulatedVO. Save
 * writes the id the procedure returns back into the caller's object. Database failures reach
 * callers as DataAccessException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Microsoft.Data.SqlClient;
using Welvolor.Dalnetix.AdminTool.VO;

namespace Welvolor.Dalnetix.AdminTool.DAL
{
    /// <summary>
    /// Data object implementation class for Domain Object [SettingsDO]
    /// </summary>
    public class SettingsDO : DataAccessBase
    {
        #region Singleton pattern implementation
        /// <summary>
        /// Holds the one object that Instance hands out; it stays null until Instance is first
        /// read.
        /// </summary>
        private static SettingsDO _instance = null;

        public static SettingsDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SettingsDO();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Private, so Instance is the only way to get an object of this class.
        /// </summary>
        private SettingsDO()
        { }
        #endregion

        /// <summary>
        /// Copies the four fields into the save command, runs it, then copies the id from the
        /// input-output parameter back into pSettings. Any failure is rethrown as
        /// DataAccessException with the original as inner exception, including a null pSettings or
        /// a DBNull id from the procedure, where the int cast throws.
        /// </summary>
        public void Save(SettingsVO pSettings)
        {
            DbCommand objCmd = null;

            try
            {
                // Prepare SP call.
                objCmd = GetSaveCommand();
                // Lookup by ParameterName works because CreateParameters added parameters with
                // these names; each Parameters property builds a new SqlParameter, so this only
                // reads its name.
                objCmd.Parameters[Parameters.Id.ParameterName].Value = pSettings.Id;
                objCmd.Parameters[Parameters.Key.ParameterName].Value = pSettings.Key;
                objCmd.Parameters[Parameters.Value.ParameterName].Value = pSettings.Value;
                objCmd.Parameters[Parameters.Description.ParameterName].Value = pSettings.Description;
                // Execute.
                objCmd.Connection.Open();
                objCmd.ExecuteNonQuery();
                // Reads the id back only after ExecuteNonQuery, once output values have been
                // filled in.
                pSettings.Id = (int)objCmd.Parameters[Parameters.Id.ParameterName].Value;
            }
            catch (Exception lex)
            {
                throw new DataAccessException(lex.Message, lex);
            }
            finally
            {
                // Disposing the connection also closes it. The null checks cover a failure inside
                // GetSaveCommand, where objCmd is never assigned.
                if (objCmd != null && objCmd.Connection != null)
                {
                    objCmd.Connection.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns null, not an empty list, when the procedure yields no rows, so callers must
        /// check for null. Otherwise it returns one object per row, in reader order.
        /// </summary>
        public List<SettingsVO> List()
        {
            List<SettingsVO> lstMain = null;
            DbCommand objCmd = null;

            try
            {
                objCmd = GetListCommand();
                objCmd.Connection.Open();
                DbDataReader objReader = objCmd.ExecuteReader();

                if (objReader.HasRows)
                {
                    lstMain = new List<SettingsVO>();
                    while (objReader.Read())
                    {
                        var objVO = GetPopulatedVO(objReader);
                        lstMain.Add(objVO);
                    }
                }
                return lstMain;
            }
            catch (Exception lex)
            {
                throw new DataAccessException(lex.Message, lex);
            }
            finally
            {
                if (objCmd != null && objCmd.Connection != null)
                {
                    objCmd.Connection.Dispose();
                }
            }

        }

        /// <summary>
        /// The Key and Value casts throw InvalidCastException on a DBNull column; only Description
        /// maps DBNull to null. IsLoaded is set to mark the object as filled from a row.
        /// </summary>
        private SettingsVO GetPopulatedVO(DbDataReader pReader)
        {
            SettingsVO objVO = new SettingsVO
            {
                Id = (int)pReader[ColumnNames.Id],
                Key = (string)pReader[ColumnNames.Key],
                Value = (string)pReader[ColumnNames.Value],
                Description = pReader[ColumnNames.Description] == DBNull.Value ? null : (string)pReader[ColumnNames.Description]
            };
            objVO.IsLoaded = true;
            return objVO;
        }

        /// <summary>
        /// Id must be InputOutput for Save to read the procedure's id back; with a plain input
        /// direction the value read after execution would be the one that was sent.
        /// </summary>
        private DbCommand GetSaveCommand()
        {
            DbConnection objConn = GetConnection();
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = objConn;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "dbo.proc_T9030_SETTINGS_Save";
            CreateParameters(cmd);
            cmd.Parameters[Parameters.Id.ParameterName].Direction = ParameterDirection.InputOutput;
            return cmd;
        }

        private DbCommand GetListCommand()
        {
            DbConnection objConn = GetConnection();
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = objConn;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "dbo.proc_T9030_SETTINGS_List";
            return cmd;
        }

        /// <summary>
        /// Adds the four parameters in a fixed order. Each Parameters call returns a new instance,
        /// so these parameters belong to this command alone.
        /// </summary>
        private void CreateParameters(DbCommand cmd)
        {
            cmd.Parameters.Add(Parameters.Id);
            cmd.Parameters[Parameters.Id.ParameterName].SourceColumn = ColumnNames.Id;
            cmd.Parameters[Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.Key);
            cmd.Parameters[Parameters.Key.ParameterName].SourceColumn = ColumnNames.Key;
            cmd.Parameters[Parameters.Key.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.Value);
            cmd.Parameters[Parameters.Value.ParameterName].SourceColumn = ColumnNames.Value;
            cmd.Parameters[Parameters.Value.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.Description);
            cmd.Parameters[Parameters.Description.ParameterName].SourceColumn = ColumnNames.Description;
            cmd.Parameters[Parameters.Description.ParameterName].SourceVersion = DataRowVersion.Current;
        }

        /// <summary>
        /// Returns a single SettingsVO object filled with data read using the KEY.
        /// </summary>
        /// <returns>SettingsVO</returns>
        public SettingsVO FindByKey(string key)
        {
            // Only DbException is wrapped here, with the method name and VO type; any other
            // exception passes through unchanged. Returns null when no row matches, and reads only
            // the first row when several do.
            DbConnection objConn = GetConnection();

            try
            {
                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = objConn;
                cmd.CommandText = "dbo.proc_T9030_SETTINGS_FindByKey";
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(CreateDbParameter(Parameters.Key.ParameterName, key));

                // Execute Stored Procedure and use a Data Reader.
                cmd.Connection.Open();
                DbDataReader objReader = cmd.ExecuteReader();
                SettingsVO vo = null;

                if (objReader.HasRows && objReader.Read())
                {
                    vo = GetPopulatedVO(objReader);
                }
                return vo;
            }
            catch (DbException lex)
            {
                throw new DataAccessException("FindByKey", typeof(SettingsVO), lex);
            }
            finally
            {
                if (objConn != null)
                {
                    objConn.Dispose();
                }
            }
        }

        /// <summary>
        /// Each getter returns a new SqlParameter on every call, so one instance is never added to
        /// two commands, which a SqlParameterCollection rejects.
        /// </summary>
        private class Parameters
        {
            public static SqlParameter Id
            {
                get
                {
                    return new SqlParameter("@ID_9030", SqlDbType.Int, 0);
                }
            }

            public static SqlParameter Key
            {
                get
                {
                    return new SqlParameter("@KEY_9030", SqlDbType.VarChar, 50);
                }
            }

            public static SqlParameter Value
            {
                get
                {
                    // No size is given, so the length is taken from the value set before
                    // execution.
                    return new SqlParameter("@VALUE_9030", SqlDbType.NVarChar);
                }
            }

            public static SqlParameter Description
            {
                get
                {
                    return new SqlParameter("@DESCRIPTION_9030", SqlDbType.NVarChar, 500);
                }
            }
        }

        /// <summary>
        /// Result column names read by GetPopulatedVO and used as SourceColumn; they match the
        /// parameter names without the @ prefix.
        /// </summary>
        private class ColumnNames
        {
            public const string Id = "ID_9030";
            public const string Key = "KEY_9030";
            public const string Value = "VALUE_9030";
            public const string Description = "DESCRIPTION_9030";
        }
    }
}
