/*
 * Reads and writes application sections, and each user's default and favourite sections, through
 * SQL Server stored procedures, turning result rows into AppSectionVO objects. One shared instance
 * is reached through Instance, and each public call gets a fresh connection from GetConnection.
 * The per-user methods build their commands inline and translate only DbException. Save, List,
 * FindById, Delete and FindByData take a ready-made command from a Get*Command factory, fill its
 * named parameters from the VO and wrap any exception. Every reader maps rows through
 * GetPopulatedVO, so the ColumnNames values must match what each procedure returns.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.VO;
using Microsoft.Data.SqlClient;

namespace Welvolor.Dalnetix.AdminTool.DAL
{
    /// <summary>
    /// Data access object for application sections; GetConnection, DbFactory, CreateDbParameter and
    /// GetCommand are inherited from DataAccessBase.
    /// </summary>
    public class AppSectionDO : DataAccessBase
    {
        /// <summary>
        /// Holds the single instance once Instance has been read for the first time; later reads
        /// return the same object.
        /// </summary>
        private static AppSectionDO _instance;

        public static AppSectionDO Instance
        {
            get
            {
                // The object is created on the first request only, and is then reused by every
                // later caller.
                if (_instance == null)
                {
                    _instance = new AppSectionDO();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Private, so other code can only reach the class through Instance.
        /// </summary>
        private AppSectionDO() { }

        /// <summary>
        /// Runs the per-user listing procedure for user.Id and maps each row with GetPopulatedVO.
        /// It returns an empty list, not null, when nothing matches. A null user fails at user.Id
        /// with a NullReferenceException, which is not a DbException and so is not wrapped.
        /// </summary>
        public List<AppSectionVO> ListByUser(UserVO user)
        {
            List<AppSectionVO> result = new List<AppSectionVO>();
            using (DbConnection connection = GetConnection())
            {
                try
                {
                    // The command is bound to the connection owned by the using block, so that
                    // connection is disposed when the method returns or throws.
                    DbCommand cmd = DbFactory.CreateCommand();
                    cmd.Connection = connection;
                    cmd.CommandText = "dbo.proc_T4050_APPSECTION_ListByUserId";
                    cmd.CommandType = CommandType.StoredProcedure;
                    // The user's id is the only input; CreateDbParameter builds the provider
                    // parameter from the name and value.
                    cmd.Parameters.Add(CreateDbParameter("@ID_0090_USER", user.Id));
                    cmd.Connection.Open();
                    DbDataReader reader = cmd.ExecuteReader();
                    // With no rows the loop never runs, and the empty list created above is
                    // returned.
                    if (reader.HasRows)
                    {
                        while (reader.Read())
                        {
                            AppSectionVO vo = GetPopulatedVO(reader);
                            result.Add(vo);
                        }
                    }
                    return result;
                }
                catch (DbException ex)
                {
                    // Only database errors are translated; the wrapper records the method name and
                    // typeof(UserVO) together with the original exception.
                    throw new DataAccessException("ListByUser", typeof(UserVO), ex);
                }
            }
        }

        /// <summary>
        /// Same flow as ListByUser but runs the default-section procedure. It returns an empty list
        /// when the user has no defaults.
        /// </summary>
        public List<AppSectionVO> ListDefaultByUser(UserVO user)
        {
            List<AppSectionVO> result = new List<AppSectionVO>();
            using (DbConnection connection = GetConnection())
            {
                try
                {
                    DbCommand cmd = DbFactory.CreateCommand();
                    cmd.Connection = connection;
                    cmd.CommandText = "dbo.proc_T4050_APPSECTION_List_default";
                    cmd.CommandType = CommandType.StoredProcedure;
                    // The procedure receives only the user id and decides which sections count as
                    // defaults.
                    cmd.Parameters.Add(CreateDbParameter("@ID_0090_USER", user.Id));
                    cmd.Connection.Open();
                    DbDataReader reader = cmd.ExecuteReader();
                    if (reader.HasRows)
                    {
                        while (reader.Read())
                        {
                            AppSectionVO vo = GetPopulatedVO(reader);
                            result.Add(vo);
                        }
                    }
                    return result;
                }
                catch (DbException ex)
                {
                    // The method name in the wrapper tells callers which of the per-user lists
                    // failed.
                    throw new DataAccessException("ListDefaultByUser", typeof(UserVO), ex);
                }
            }
        }

        /// <summary>
        /// Same flow as ListByUser but runs the favourite-section procedure. It returns an empty
        /// list when the user has none.
        /// </summary>
        public List<AppSectionVO> ListFavoriteByUser(UserVO user)
        {
            List<AppSectionVO> result = new List<AppSectionVO>();
            using (DbConnection connection = GetConnection())
            {
                try
                {
                    DbCommand cmd = DbFactory.CreateCommand();
                    cmd.Connection = connection;
                    cmd.CommandText = "dbo.proc_T4050_APPSECTION_List_favorite";
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(CreateDbParameter("@ID_0090_USER", user.Id));
                    cmd.Connection.Open();
                    DbDataReader reader = cmd.ExecuteReader();
                    if (reader.HasRows)
                    {
                        while (reader.Read())
                        {
                            AppSectionVO vo = GetPopulatedVO(reader);
                            result.Add(vo);
                        }
                    }
                    return result;
                }
                catch (DbException ex)
                {
                    // Only DbException is wrapped; other exceptions, such as one from a null user,
                    // propagate unchanged.
                    throw new DataAccessException("ListFavoriteByUser", typeof(UserVO), ex);
                }
            }
        }

        /// <summary>
        /// Marks sectionId as a default for the user through the T4051 procedure. The affected-row
        /// count from ExecuteNonQuery is discarded, so the caller cannot tell whether anything
        /// changed.
        /// </summary>
        public void SetDefaultForUser(UserVO user, Int32 sectionId)
        {
            using (DbConnection connection = GetConnection())
            {
                try
                {
                    DbCommand cmd = DbFactory.CreateCommand();
                    cmd.Connection = connection;
                    cmd.CommandText = "dbo.proc_T4051_DEFAULTSECTION_SetDefault";
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(CreateDbParameter("@ID_0090_USER", user.Id));
                    // The section id is passed without any check here; any validation of it
                    // happens in the procedure.
                    cmd.Parameters.Add(CreateDbParameter("@ID_0050_APPSECTION", sectionId));
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                }
                catch (DbException ex)
                {
                    throw new DataAccessException("SetDefaultForUser", typeof(UserVO), ex);
                }
            }
        }

        /// <summary>
        /// Removes the user's default link for sectionId. As with SetDefaultForUser, removing a
        /// link that is not there gives no signal to the caller.
        /// </summary>
        public void RemoveDefaultForUser(UserVO user, Int32 sectionId)
        {
            using (DbConnection connection = GetConnection())
            {
                try
                {
                    DbCommand cmd = DbFactory.CreateCommand();
                    cmd.Connection = connection;
                    cmd.CommandText = "dbo.proc_T4051_DEFAULTSECTION_RemoveDefault";
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(CreateDbParameter("@ID_0090_USER", user.Id));
                    cmd.Parameters.Add(CreateDbParameter("@ID_0050_APPSECTION", sectionId));
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                }
                catch (DbException ex)
                {
                    throw new DataAccessException("RemoveDefaultForUser", typeof(UserVO), ex);
                }
            }
        }

        /// <summary>
        /// Marks sectionId as a favourite of the user through the T4052 procedure; it returns
        /// nothing and ignores the row count.
        /// </summary>
        public void SetFavoriteForUser(UserVO user, Int32 sectionId)
        {
            using (DbConnection connection = GetConnection())
            {
                try
                {
                    DbCommand cmd = DbFactory.CreateCommand();
                    cmd.Connection = connection;
                    cmd.CommandText = "dbo.proc_T4052_FAVORITESECTION_SetFavorite";
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(CreateDbParameter("@ID_0090_USER", user.Id));
                    cmd.Parameters.Add(CreateDbParameter("@ID_0050_APPSECTION", sectionId));
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                }
                catch (DbException ex)
                {
                    throw new DataAccessException("SetFavoriteForUser", typeof(UserVO), ex);
                }
            }
        }

        /// <summary>
        /// Removes the user's favourite link for sectionId through the T4052 remove procedure, with
        /// the same parameters as SetFavoriteForUser.
        /// </summary>
        public void RemoveFavoriteForUser(UserVO user, Int32 sectionId)
        {
            using (DbConnection connection = GetConnection())
            {
                try
                {
                    DbCommand cmd = DbFactory.CreateCommand();
                    cmd.Connection = connection;
                    cmd.CommandText = "dbo.proc_T4052_FAVORITESECTION_RemoveFavorite";
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(CreateDbParameter("@ID_0090_USER", user.Id));
                    cmd.Parameters.Add(CreateDbParameter("@ID_0050_APPSECTION", sectionId));
                    cmd.Connection.Open();
                    cmd.ExecuteNonQuery();
                }
                catch (DbException ex)
                {
                    throw new DataAccessException("RemoveFavoriteForUser", typeof(UserVO), ex);
                }
            }
        }

        /// <summary>
        /// Lists the sections used for data import. It builds the command through the inherited
        /// GetCommand, with the procedure name given without the dbo prefix, and opens the
        /// command's own Connection property. Like the per-user lists, it returns an empty list
        /// rather than null.
        /// </summary>
        public List<AppSectionVO> ListForDataImport()
        {
            List<AppSectionVO> result = new List<AppSectionVO>();
            using (DbConnection connection = GetConnection())
            {
                try
                {
                    DbCommand cmd = GetCommand("proc_T4050_APPSECTION_ListForDataImport");
                    cmd.Connection.Open();
                    DbDataReader reader = cmd.ExecuteReader();
                    if (reader.HasRows)
                    {
                        while (reader.Read())
                        {
                            // Rows go through the same GetPopulatedVO mapping, so this procedure
                            // must return the same six columns.
                            AppSectionVO vo = GetPopulatedVO(reader);
                            result.Add(vo);
                        }
                    }
                    return result;
                }
                catch (DbException ex)
                {
                    throw new DataAccessException("ListForDataImport", typeof(UserVO), ex);
                }
            }
        }

        /// <summary>
        /// Guarda el objeto AppSectionVO en la base de datos
        /// </summary>
        /// <param name="pAppSection">AppSectionVO</param>
        public virtual void Save(AppSectionVO pAppSection)
        {
            // Declared outside the try so the finally block can reach the connection attached to
            // the command.
            DbCommand cmd = null;
            try
            {				
                // The returned command already holds all six parameters, with Id set to
                // InputOutput, and its connection is not yet open.
                cmd = GetSaveCommand();				
                // Parameters.Id builds a new SqlParameter on every access; only its ParameterName
                // is used here, to find the instance already in the collection.
                cmd.Parameters[Parameters.Id.ParameterName].Value = pAppSection.Id;
                // With no ParentSection the parent parameter keeps no assigned value, and the
                // procedure sees whatever that means for SqlClient.
                if (pAppSection.ParentSection != null)
                {
                    cmd.Parameters[Parameters.ParentSection.ParameterName].Value = pAppSection.ParentSection.Id;
                }
                cmd.Parameters[Parameters.Name.ParameterName].Value = pAppSection.Name;
                cmd.Parameters[Parameters.Key.ParameterName].Value = pAppSection.Key;
                cmd.Parameters[Parameters.SortOrder.ParameterName].Value = pAppSection.SortOrder;
                cmd.Parameters[Parameters.Description.ParameterName].Value = pAppSection.Description;
                // The connection is opened only after every value is in place, so a failure while
                // filling parameters never opens it.
                cmd.Connection.Open();
                cmd.ExecuteNonQuery();
                // The Id output replaces the VO's Id. For example, a section saved with Id null
                // comes back holding whatever value the procedure left in @ID_0050. A DBNull there
                // would make the Int32? cast throw InvalidCastException, which the catch below
                // wraps.
                pAppSection.Id = (System.Int32?)cmd.Parameters[Parameters.Id.ParameterName].Value;
            }
            catch (Exception ex)
            {
                // Any exception is wrapped, keeping its message and the inner exception, including
                // null-reference and cast failures.
                throw new DataAccessException(ex.Message, ex);
            }
            finally
            {
                // If GetSaveCommand itself threw, cmd is still null and nothing is disposed.
                // Otherwise the command's connection is disposed whether or not Open succeeded.
                if (cmd != null && cmd.Connection != null)
                {
                    cmd.Connection.Dispose();
                }
            }
        }
        /// <summary>
        /// Recupera todos los objetos AppSectionVO de la base de datos
        /// </summary>
        /// <returns>List&lt;AppSectionVO&gt;</returns>
        public virtual List<AppSectionVO> List()
        {
            // Stays null unless the reader has rows, so an empty table yields null from List,
            // unlike the per-user methods, which return an empty list.
            List<AppSectionVO> colAppSection = null;
            DbCommand cmd = null;

            try
            {				
                // GetListCommand adds no parameters; the procedure returns every section.
                cmd = GetListCommand();
                cmd.Connection.Open();
                DbDataReader reader = cmd.ExecuteReader();
                if (reader.HasRows)
                {
                    colAppSection = new List<AppSectionVO>();
                    while (reader.Read())
                    {
                        // Each row is mapped through the same GetPopulatedVO used by every other
                        // reader in the class.
                        AppSectionVO appSectionVO = GetPopulatedVO(reader);
                        colAppSection.Add(appSectionVO);
                    }
                }
                return colAppSection;
            }
            catch (Exception ex)
            {
                // Any failure is wrapped with its message; the original exception is kept as the
                // inner one.
                throw new DataAccessException(ex.Message, ex);
            }
            finally
            {
                if (cmd != null && cmd.Connection != null)
                {
                    cmd.Connection.Dispose();
                }
            }
        }
        /// <summary>
        /// Recupera el objeto AppSectionVO de la base de datos
        /// </summary>
        /// <param name="pId">Int32</param> 
        /// <returns>AppSectionVO</returns>        
        public virtual AppSectionVO FindById(System.Int32? pId)
        {
            // Remains null when no row matches pId, which is how callers learn that a section does
            // not exist.
            AppSectionVO appSectionVO = null;
            DbCommand cmd = null;

            try
            {			
                cmd = GetFindByIdCommand();
                // A null pId is passed through as the parameter value unchanged.
                cmd.Parameters[Parameters.Id.ParameterName].Value = pId;
                cmd.Connection.Open();
                DbDataReader reader = cmd.ExecuteReader();
                if (reader.HasRows)
                {
                    // Only the first row is read; any further rows from the procedure are ignored.
                    if(reader.Read())
                    {
                        appSectionVO = GetPopulatedVO(reader);
                    }
                }
                return appSectionVO;
            }
            catch (Exception ex)
            {
                // Any failure, including one in GetPopulatedVO, is wrapped with its message.
                throw new DataAccessException(ex.Message, ex);
            }
            finally
            {
                if (cmd != null && cmd.Connection != null)
                {
                    cmd.Connection.Dispose();
                }
            }
        }
        /// <summary>
        /// Elimina el objeto AppSectionVO de la base de datos
        /// </summary>
        /// <param name="pId">Int32</param> 
        public virtual void Delete(System.Int32? pId)
        {
            // Declared outside the try so the finally block can dispose the connection the command
            // carries.
            DbCommand cmd = null;

            try
            {
                cmd = GetDeleteCommand();
                // Id is the only parameter on the delete command.
                cmd.Parameters[Parameters.Id.ParameterName].Value = pId;
                cmd.Connection.Open();
                // The affected-row count is discarded, so deleting an id that does not exist
                // completes without an error from this method.
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new DataAccessException(ex.Message, ex);
            }
            finally
            {
                if (cmd != null && cmd.Connection != null)
                {
                    cmd.Connection.Dispose();
                }
            }
        }
        /// <summary>
        /// Busca con filtros sobre el objeto AppSectionVO de la base de datos
        /// </summary>
        /// <param name="pAppSection">AppSectionVO</param> 
        /// <returns>List&lt;AppSectionVO&gt;</returns>
        public virtual List<AppSectionVO> FindByData(AppSectionVO pAppSection)
        {
            DbCommand cmd = null;
            // Stays null when nothing matches, as in List.
            List<AppSectionVO> colAppSection = null;
            try
            {
                // The command carries the same six parameters as the save command, but all of them
                // are input-only.
                cmd = GetFindByDataCommand();
                cmd.Parameters[Parameters.Id.ParameterName].Value = pAppSection.Id;
                // A missing ParentSection leaves the parent parameter without an assigned value,
                // as in Save; how that filters is up to the procedure.
                if (pAppSection.ParentSection != null)
                {
                    cmd.Parameters[Parameters.ParentSection.ParameterName].Value = pAppSection.ParentSection.Id;
                }				
                // Name, Key, SortOrder and Description are copied as they are; the procedure
                // decides how null criteria are treated.
                cmd.Parameters[Parameters.Name.ParameterName].Value = pAppSection.Name;
                cmd.Parameters[Parameters.Key.ParameterName].Value = pAppSection.Key;
                cmd.Parameters[Parameters.SortOrder.ParameterName].Value = pAppSection.SortOrder;
                cmd.Parameters[Parameters.Description.ParameterName].Value = pAppSection.Description;
                cmd.Connection.Open();
                DbDataReader reader = cmd.ExecuteReader();
                if (reader.HasRows)
                {
                    colAppSection = new List<AppSectionVO>();
                    while (reader.Read())
                    {
                        AppSectionVO appSectionVO = GetPopulatedVO(reader);
                        colAppSection.Add(appSectionVO);
                    }
                }
                return colAppSection;
            }
            catch (Exception ex)
            {
                // Any failure is wrapped with its message and inner exception.
                throw new DataAccessException(ex.Message, ex);
            }
            finally
            {
                if (cmd != null && cmd.Connection != null)
                {
                    cmd.Connection.Dispose();
                }
            }
        }
        #region Private Methods

        /// <summary>
        /// Maps the reader's current row, so the caller must already have called Read. Id, Name,
        /// Key and SortOrder are cast directly, so a NULL in any of those columns throws
        /// InvalidCastException. ParentSection is always a new AppSectionVO built from the parent
        /// id, which is null for a row without a parent, so ParentSection itself is never null
        /// after loading.
        /// </summary>
        internal AppSectionVO GetPopulatedVO(DbDataReader pReader)
        {

            AppSectionVO vo = new AppSectionVO
            {
                Id = (System.Int32?)pReader[ColumnNames.Id],
                ParentSection = new AppSectionVO((pReader[ColumnNames.ParentSection] != DBNull.Value) ? (System.Int32?)pReader[ColumnNames.ParentSection] : null),
                Name = (System.String)pReader[ColumnNames.Name],
                Key = (System.String)pReader[ColumnNames.Key],
                SortOrder = (System.Int32?)pReader[ColumnNames.SortOrder],
                Description = (pReader[ColumnNames.Description] == System.DBNull.Value)? null:(pReader[ColumnNames.Description] as System.String)
            };

            // IsLoaded is set only after every field has been assigned.
            vo.IsLoaded = true;
            return vo;
        }

        /// <summary>
        /// Each property returns a new SqlParameter on every read, with its name, SQL type and
        /// size. Callers use ParameterName as the key to find the instance already added to a
        /// command.
        /// </summary>
        protected class Parameters
        {
            public static SqlParameter Id
            {
                // Size 0 on an Int parameter leaves the length to the type.
                get { return new SqlParameter("@ID_0050", System.Data.SqlDbType.Int, 0); }
            }

            public static SqlParameter ParentSection
            {
                get { return new SqlParameter("@ID_0050_PARENT", System.Data.SqlDbType.Int, 0); }
            }

            public static SqlParameter Name
            {
                // The name travels as NVarChar with a declared size of 100.
                get { return new SqlParameter("@NAME_0050", System.Data.SqlDbType.NVarChar, 100); }
            }

            public static SqlParameter Key
            {
                // The key is declared as VarChar with size 50, unlike the NVarChar used for name
                // and description.
                get { return new SqlParameter("@KEY_0050", System.Data.SqlDbType.VarChar, 50); }
            }

            public static SqlParameter SortOrder
            {
                get { return new SqlParameter("@SORDER_0050", System.Data.SqlDbType.Int, 0); }
            }

            public static SqlParameter Description
            {
                // The description travels as NVarChar with a declared size of 500.
                get { return new SqlParameter("@DESCRIPTION_0050", System.Data.SqlDbType.NVarChar, 500); }
            }
        }

        /// <summary>
        /// Result-set column names read by GetPopulatedVO and used as SourceColumn on the
        /// parameters; each is its parameter name without the @.
        /// </summary>
        public class ColumnNames
        {
            public const string Id = "ID_0050";
            public const string ParentSection = "ID_0050_PARENT";
            public const string Name = "NAME_0050";
            public const string Key = "KEY_0050";
            public const string SortOrder = "SORDER_0050";
            public const string Description = "DESCRIPTION_0050";
        }

        /// <summary>
        /// Builds an unopened command on a new connection from GetConnection; the caller owns that
        /// connection and must open and dispose it. Id is switched to InputOutput after
        /// CreateParameters, so that Save can read back the id the procedure leaves there.
        /// </summary>
        protected virtual DbCommand GetSaveCommand()
        {
            DbConnection connection = GetConnection();
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = connection;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "dbo.proc_T4050_APPSECTION_Save";
            CreateParameters(cmd);
            cmd.Parameters[Parameters.Id.ParameterName].Direction = ParameterDirection.InputOutput;
            return cmd;
        }

        /// <summary>
        /// Delete command with only the Id parameter. Its SourceColumn and SourceVersion matter
        /// only when the command is used with a DataAdapter; Delete sets the value directly.
        /// </summary>
        protected virtual DbCommand GetDeleteCommand()
        {
            DbConnection connection = GetConnection();
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = connection;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "dbo.proc_T4050_APPSECTION_Delete";
            cmd.Parameters.Add(Parameters.Id);
            cmd.Parameters[Parameters.Id.ParameterName].SourceColumn = ColumnNames.Id;
            cmd.Parameters[Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;
            return cmd;
        }

        /// <summary>
        /// List command with no parameters; the caller opens and disposes the connection.
        /// </summary>
        protected virtual DbCommand GetListCommand()
        {
            DbConnection connection = GetConnection();
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = connection;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "dbo.proc_T4050_APPSECTION_List";
            return cmd;
        }

        /// <summary>
        /// FindById command with only the Id parameter, which the caller fills in before opening
        /// the connection.
        /// </summary>
        protected virtual DbCommand GetFindByIdCommand()
        {
            DbConnection connection = GetConnection();
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = connection;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "dbo.proc_T4050_APPSECTION_FindById";
            cmd.Parameters.Add(Parameters.Id);
            cmd.Parameters[Parameters.Id.ParameterName].SourceColumn = ColumnNames.Id;
            cmd.Parameters[Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;
            return cmd;
        }

        /// <summary>
        /// Adds the same six input parameters as CreateParameters, in the same order, without
        /// switching Id to InputOutput.
        /// </summary>
        protected virtual DbCommand GetFindByDataCommand()
        {
            DbConnection connection = GetConnection();
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = connection;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "dbo.proc_T4050_APPSECTION_FindByData";
            cmd.Parameters.Add(Parameters.Id);
            cmd.Parameters[Parameters.Id.ParameterName].SourceColumn = ColumnNames.Id;
            cmd.Parameters[Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.ParentSection);
            cmd.Parameters[Parameters.ParentSection.ParameterName].SourceColumn = ColumnNames.ParentSection;
            cmd.Parameters[Parameters.ParentSection.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.Name);
            cmd.Parameters[Parameters.Name.ParameterName].SourceColumn = ColumnNames.Name;
            cmd.Parameters[Parameters.Name.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.Key);
            cmd.Parameters[Parameters.Key.ParameterName].SourceColumn = ColumnNames.Key;
            cmd.Parameters[Parameters.Key.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.SortOrder);
            cmd.Parameters[Parameters.SortOrder.ParameterName].SourceColumn = ColumnNames.SortOrder;
            cmd.Parameters[Parameters.SortOrder.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.Description);
            cmd.Parameters[Parameters.Description.ParameterName].SourceColumn = ColumnNames.Description;
            cmd.Parameters[Parameters.Description.ParameterName].SourceVersion = DataRowVersion.Current;
            return cmd;
        }

        /// <summary>
        /// Adds the six parameters in a fixed order, each with SourceColumn set to the matching
        /// ColumnNames entry and SourceVersion Current. All start as input parameters;
        /// GetSaveCommand changes the Id direction afterwards.
        /// </summary>
        protected virtual void CreateParameters(DbCommand cmd)
        {
            cmd.Parameters.Add(Parameters.Id);
            cmd.Parameters[Parameters.Id.ParameterName].SourceColumn = ColumnNames.Id;
            cmd.Parameters[Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.ParentSection);
            cmd.Parameters[Parameters.ParentSection.ParameterName].SourceColumn = ColumnNames.ParentSection;
            cmd.Parameters[Parameters.ParentSection.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.Name);
            cmd.Parameters[Parameters.Name.ParameterName].SourceColumn = ColumnNames.Name;
            cmd.Parameters[Parameters.Name.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.Key);
            cmd.Parameters[Parameters.Key.ParameterName].SourceColumn = ColumnNames.Key;
            cmd.Parameters[Parameters.Key.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.SortOrder);
            cmd.Parameters[Parameters.SortOrder.ParameterName].SourceColumn = ColumnNames.SortOrder;
            cmd.Parameters[Parameters.SortOrder.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.Description);
            cmd.Parameters[Parameters.Description.ParameterName].SourceColumn = ColumnNames.Description;
            cmd.Parameters[Parameters.Description.ParameterName].SourceVersion = DataRowVersion.Current;
        }

        #endregion
    }
}
