/*
 * Reads and writes rows of the BEITYPE table through stored procedures and maps them to TypeVO
 * objects. Each public method gets a stored-procedure command from a protected factory method with
 * its parameters already added. It then fills the parameter values from its arguments, opens the
 * command's connection and runs it; for reads, each reader row becomes a TypeVO through
 * GetPopulatedVO. Any exception is rethrown as a DataAccessException wrapping the original, and
 * the connection is disposed in finally whether the call succeeded or not. The nested Parameters
 * class builds the parameter definitions anew on each access, and callers reach the object through
 * the lazily created Instance property.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.VO;

namespace Welvolor.Dalnetix.AdminTool.DAL
{
    /// <summary>
    /// DataObject-Template für die Datentabelle BEITYPE mit allen elementaren CRUD Datenbankzugriffen.
    /// </summary>
    public class TypeDO : DataAccessBase
    {
        #region Globale Variablen

        /// <summary>
        /// Holds the single shared object handed out by Instance; it stays null until the first
        /// access.
        /// </summary>
        protected static TypeDO _instance;

        #endregion

        #region Public Member

        /// <summary>
        /// Inserts or updates one type through the Save procedure and writes the Id from the
        /// InputOutput parameter back into pType, so a new record carries its database Id after the
        /// call. pType.TypeGroup must be set: unlike FindByData there is no null check here, so a
        /// missing group fails and surfaces as a DataAccessException.
        /// </summary>
        public virtual void Save(TypeVO pType)
        {
            DbCommand c = null;
            try
            {
                c = GetSaveCommand();
                c.Parameters[Parameters.Id.ParameterName].Value = pType.Id;
                c.Parameters[Parameters.TypeGroup.ParameterName].Value = pType.TypeGroup.Id;
                // Null values become DBNull.Value because ADO.NET treats a parameter whose Value
                // is null as not supplied rather than as SQL NULL. For ChangeDate, a DateTime?
                // without a value boxes to null, so it also becomes DBNull.
                c.Parameters[Parameters.Name.ParameterName].Value = (object)pType.Name ?? DBNull.Value;
                c.Parameters[Parameters.Key.ParameterName].Value = (object)pType.Key ?? DBNull.Value;
                c.Parameters[Parameters.ChangeDate.ParameterName].Value = (object)pType.ChangeDate ?? DBNull.Value;
                c.Parameters[Parameters.ChangeUser.ParameterName].Value = (object)pType.ChangeUser ?? DBNull.Value;
                c.Parameters[Parameters.Flag.ParameterName].Value = (object)pType.Flag ?? DBNull.Value;
                c.Connection.Open();
                c.ExecuteNonQuery();
                // Reads the value the procedure set on the way out; this works only because
                // GetSaveCommand marked the Id parameter InputOutput.
                pType.Id = (int?) c.Parameters[Parameters.Id.ParameterName].Value;
            }
            catch (Exception e)
            {
                throw new DataAccessException(e.Message, e);
            }
            finally
            {
                // Disposing the connection also closes it; the null checks cover a failure that
                // happened before the command or its connection existed.
                if( c != null && c.Connection != null ) { c.Connection.Dispose(); }
            }
        }

        /// <summary>
        /// Returns all rows of the List procedure as TypeVO objects. When the procedure returns no
        /// rows the result is null, not an empty list, so callers must check for null;
        /// ListForGroupKey, by contrast, returns an empty list.
        /// </summary>
        public virtual List<TypeVO> List()
        {
            List<TypeVO> l = null;
            DbCommand c = null;
            try
            {
                c = GetListCommand();
                c.Connection.Open();
                DbDataReader r = c.ExecuteReader();
                if (r.HasRows)
                {
                    l = new List<TypeVO>();
                    while (r.Read())
                    {
                        TypeVO t = GetPopulatedVO(r);
                        l.Add(t);
                    }
                }
                return l;
            }
            catch (Exception e)
            {
                throw new DataAccessException(e.Message, e);
            }
            finally
            {
                if( c != null && c.Connection != null ) { c.Connection.Dispose(); }
            }
        }

        /// <summary>
        /// Loads one type by Id, or returns null when no row matches. Only the first row is mapped;
        /// any further rows are ignored.
        /// </summary>
        public virtual TypeVO FindById(int? pId)
        {
            TypeVO t = null;
            DbCommand c = null;
            try
            {
                c = GetFindByIdCommand();
                c.Parameters[Parameters.Id.ParameterName].Value = pId;
                c.Connection.Open();
                DbDataReader r = c.ExecuteReader();
                if( r.HasRows && r.Read() )
                {
                    t = GetPopulatedVO(r);
                }
                return t;
            }
            catch (Exception e)
            {
                throw new DataAccessException(e.Message, e);
            }
            finally
            {
                if (c != null && c.Connection != null) { c.Connection.Dispose(); }
            }
        }

        /// <summary>
        /// Removes the row with the given Id through the Delete procedure. The affected row count
        /// from ExecuteNonQuery is not checked, so an Id that matches nothing raises no error here.
        /// </summary>
        public virtual void Delete(int? pId)
        {
            DbCommand c = null;
            try
            {
                c = GetDeleteCommand();
                c.Parameters[Parameters.Id.ParameterName].Value = pId;
                c.Connection.Open();
                c.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                throw new DataAccessException(e.Message, e);
            }
            finally
            {
                if( c != null && c.Connection != null ) { c.Connection.Dispose(); }
            }
        }

	    /// <summary>
	    /// Searches by example: every property of pType is sent as a parameter, including the null
	    /// ones, which go as DBNull. How null parameters narrow or widen the search is decided by
	    /// the FindByData procedure. Like List, this returns null rather than an empty list when no
	    /// row matches.
	    /// </summary>
	    public virtual List<TypeVO> FindByData(TypeVO pType)
	    {
		    DbCommand c = null;
		    List<TypeVO> l = null;
		    try
		    {
			    c = GetFindByDataCommand();
			    c.Parameters[Parameters.Id.ParameterName].Value = (object)pType.Id ?? DBNull.Value;
			    // A type without a group sends DBNull for the group parameter, as do the other
			    // null fields below.
			    if (pType.TypeGroup != null)
			    {
				    c.Parameters[Parameters.TypeGroup.ParameterName].Value = (object)pType.TypeGroup.Id ?? DBNull.Value;
			    }
			    else
			    {
				    c.Parameters[Parameters.TypeGroup.ParameterName].Value = DBNull.Value;
			    }
			    c.Parameters[Parameters.Name.ParameterName].Value = (object)pType.Name ?? DBNull.Value;
			    c.Parameters[Parameters.Key.ParameterName].Value = (object)pType.Key ?? DBNull.Value;
			    c.Parameters[Parameters.ChangeDate.ParameterName].Value = (object)pType.ChangeDate ?? DBNull.Value;
			    c.Parameters[Parameters.ChangeUser.ParameterName].Value = (object)pType.ChangeUser ?? DBNull.Value;
			    c.Parameters[Parameters.Flag.ParameterName].Value = (object)pType.Flag ?? DBNull.Value;
			    c.Connection.Open();
			    DbDataReader r = c.ExecuteReader();
			    if (r.HasRows)
			    {
				    l = new List<TypeVO>();
				    while (r.Read())
				    {
					    TypeVO t = GetPopulatedVO(r);
					    l.Add(t);
				    }
			    }
			    return l;
		    }
		    catch (Exception e)
		    {
			    throw new DataAccessException(e.Message, e);
		    }
		    finally
		    {
			    if( c != null && c.Connection != null ) { c.Connection.Dispose(); }
		    }
	    }

	    /// <summary>
	    /// Maps the row the reader currently stands on to a TypeVO, so the caller must have called
	    /// Read first. Id and the group Id are cast straight to int?, so a DBNull in either column
	    /// raises an InvalidCastException. The other columns are checked for DBNull and become
	    /// null. The group object is built from its Id alone, and IsLoaded is set to true on every
	    /// object returned. The column names must match the procedures' result sets.
	    /// </summary>
	    internal TypeVO GetPopulatedVO(DbDataReader pReader)
	    {
		    TypeVO t = new TypeVO
		    {
			    Id = (int?)pReader["ID_0023"],
			    TypeGroup = new TypeGroupVO((int?)pReader["ID_0024_BEITYPEGROUP"])
		    };
		    t.Name = pReader["NAME_0023"] == DBNull.Value ? null : (string)pReader["NAME_0023"];
		    t.Key = pReader["KEY_0023"] == DBNull.Value ? null : (string)pReader["KEY_0023"];
		    // Example: a row whose CHANGEDATE_0023 is DBNull gives ChangeDate null; otherwise the
		    // stored DateTime is cast into a DateTime?.
		    t.ChangeDate = pReader["CHANGEDATE_0023"] != DBNull.Value ? (DateTime?)pReader["CHANGEDATE_0023"] : default(DateTime?);
		    t.ChangeUser = pReader["CHANGEUSER_0023"] == DBNull.Value ? null : (string)pReader["CHANGEUSER_0023"];
		    t.Flag = pReader["FLAG_0023"] == DBNull.Value ? null : (string)pReader["FLAG_0023"];
		    t.IsLoaded = true;
		    return t;
	    }

	    #endregion

        #region protected Member

        /// <summary>
        /// Builds the Save command with the seven parameters from CreateParameters. Id is switched
        /// to InputOutput so the procedure can hand back the Id that Save then reads.
        /// </summary>
        protected virtual DbCommand GetSaveCommand()
        {
            DbConnection c = GetConnection();
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = c;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "dbo.proc_T4023_BEITYPE_Save";
            CreateParameters(cmd);
            cmd.Parameters[Parameters.Id.ParameterName].Direction = ParameterDirection.InputOutput;
            return cmd;
        }

        /// <summary>
        /// Delete needs only the Id parameter.
        /// </summary>
        protected virtual DbCommand GetDeleteCommand()
        {
            DbConnection c = GetConnection();
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = c;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "dbo.proc_T4023_BEITYPE_Delete";
            cmd.Parameters.Add(Parameters.Id);
            // SourceColumn and SourceVersion take effect only when a command is used with a
            // DataAdapter against a DataRow; the methods in this class set Value directly.
            cmd.Parameters[Parameters.Id.ParameterName].SourceColumn = "ID_0023";
            cmd.Parameters[Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;
            return cmd;
        }

        /// <summary>
        /// The List procedure is called without parameters.
        /// </summary>
        protected virtual DbCommand GetListCommand()
        {
            DbConnection c = GetConnection();
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = c;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "dbo.proc_T4023_BEITYPE_List";
            return cmd;
        }

        protected virtual DbCommand GetFindByIdCommand()
        {
            DbConnection c = GetConnection();
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = c;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "dbo.proc_T4023_BEITYPE_FindById";
            cmd.Parameters.Add(Parameters.Id);
            cmd.Parameters[Parameters.Id.ParameterName].SourceColumn = "ID_0023";
            cmd.Parameters[Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;
            return cmd;
        }

	    /// <summary>
	    /// Adds the same seven parameters as CreateParameters, written out again, so a change to
	    /// the parameter set must be made in both places.
	    /// </summary>
	    protected virtual DbCommand GetFindByDataCommand()
	    {
		    DbConnection c = GetConnection();
		    DbCommand cmd = DbFactory.CreateCommand();
		    cmd.Connection = c;
			cmd.CommandType = CommandType.StoredProcedure;
		    cmd.CommandText = "dbo.proc_T4023_BEITYPE_FindByData";
		    cmd.Parameters.Add(Parameters.Id);
		    cmd.Parameters[Parameters.Id.ParameterName].SourceColumn = "ID_0023";
		    cmd.Parameters[Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;
		    cmd.Parameters.Add(Parameters.TypeGroup);
		    cmd.Parameters[Parameters.TypeGroup.ParameterName].SourceColumn = "ID_0024_BEITYPEGROUP";
		    cmd.Parameters[Parameters.TypeGroup.ParameterName].SourceVersion = DataRowVersion.Current;
		    cmd.Parameters.Add(Parameters.Name);
		    cmd.Parameters[Parameters.Name.ParameterName].SourceColumn = "NAME_0023";
		    cmd.Parameters[Parameters.Name.ParameterName].SourceVersion = DataRowVersion.Current;
		    cmd.Parameters.Add(Parameters.Key);
		    cmd.Parameters[Parameters.Key.ParameterName].SourceColumn = "KEY_0023";
		    cmd.Parameters[Parameters.Key.ParameterName].SourceVersion = DataRowVersion.Current;
		    cmd.Parameters.Add(Parameters.ChangeDate);
		    cmd.Parameters[Parameters.ChangeDate.ParameterName].SourceColumn = "CHANGEDATE_0023";
		    cmd.Parameters[Parameters.ChangeDate.ParameterName].SourceVersion = DataRowVersion.Current;
		    cmd.Parameters.Add(Parameters.ChangeUser);
		    cmd.Parameters[Parameters.ChangeUser.ParameterName].SourceColumn = "CHANGEUSER_0023";
		    cmd.Parameters[Parameters.ChangeUser.ParameterName].SourceVersion = DataRowVersion.Current;
		    cmd.Parameters.Add(Parameters.Flag);
		    cmd.Parameters[Parameters.Flag.ParameterName].SourceColumn = "FLAG_0023";
		    cmd.Parameters[Parameters.Flag.ParameterName].SourceVersion = DataRowVersion.Current;
		    return cmd;
	    }

        /// <summary>
        /// Adds one parameter per table column, each bound to its source column name. Each
        /// Parameters property returns a new SqlParameter, so every command gets its own instances;
        /// a SqlParameter can belong to only one collection at a time.
        /// </summary>
        protected virtual void CreateParameters(DbCommand cmd)
        {
            cmd.Parameters.Add(Parameters.Id);
            cmd.Parameters[Parameters.Id.ParameterName].SourceColumn = "ID_0023";
            cmd.Parameters[Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.TypeGroup);
            cmd.Parameters[Parameters.TypeGroup.ParameterName].SourceColumn = "ID_0024_BEITYPEGROUP";
            cmd.Parameters[Parameters.TypeGroup.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.Name);
            cmd.Parameters[Parameters.Name.ParameterName].SourceColumn = "NAME_0023";
            cmd.Parameters[Parameters.Name.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.Key);
            cmd.Parameters[Parameters.Key.ParameterName].SourceColumn = "KEY_0023";
            cmd.Parameters[Parameters.Key.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.ChangeDate);
            cmd.Parameters[Parameters.ChangeDate.ParameterName].SourceColumn = "CHANGEDATE_0023";
            cmd.Parameters[Parameters.ChangeDate.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.ChangeUser);
            cmd.Parameters[Parameters.ChangeUser.ParameterName].SourceColumn = "CHANGEUSER_0023";
            cmd.Parameters[Parameters.ChangeUser.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.Flag);
            cmd.Parameters[Parameters.Flag.ParameterName].SourceColumn = "FLAG_0023";
            cmd.Parameters[Parameters.Flag.ParameterName].SourceVersion = DataRowVersion.Current;
        }

        #endregion

        #region Parameter Definition

        /// <summary>
        /// Every property builds a new SqlParameter on each get. Parameters.X.ParameterName
        /// therefore only supplies the name used to index a command's collection, and a value set
        /// on Parameters.X itself would be lost at once.
        /// </summary>
        protected class Parameters
        {
            public static Microsoft.Data.SqlClient.SqlParameter Id
            {
                get {
                    // A size of 0 is given for fixed-length types such as Int and DateTime, where
                    // SqlClient does not need a size.
                    return new Microsoft.Data.SqlClient.SqlParameter("@ID_0023", SqlDbType.Int, 0);
                }
            }

            public static Microsoft.Data.SqlClient.SqlParameter TypeGroup
            {
                get
                {
                    return new Microsoft.Data.SqlClient.SqlParameter("@ID_0024_BEITYPEGROUP", SqlDbType.Int, 0);
                }
            }

            public static Microsoft.Data.SqlClient.SqlParameter Name
            {
                get
                {
                    // Text sizes here and below are 250 for names, 20 for keys, 50 for the change
                    // user and one Char for the flag. A longer input string is truncated to that
                    // size when sent.
                    return new Microsoft.Data.SqlClient.SqlParameter("@NAME_0023", SqlDbType.NVarChar, 250);
                }
            }

            public static Microsoft.Data.SqlClient.SqlParameter Key
            {
                get
                {
                    return new Microsoft.Data.SqlClient.SqlParameter("@KEY_0023", SqlDbType.NVarChar, 20);
                }
            }

            public static Microsoft.Data.SqlClient.SqlParameter ChangeDate
            {
                get
                {
                    return new Microsoft.Data.SqlClient.SqlParameter("@CHANGEDATE_0023", SqlDbType.DateTime, 0);
                }
            }

            public static Microsoft.Data.SqlClient.SqlParameter ChangeUser
            {
                get
                {
                    return new Microsoft.Data.SqlClient.SqlParameter("@CHANGEUSER_0023", SqlDbType.NVarChar, 50);
                }
            }

            public static Microsoft.Data.SqlClient.SqlParameter Flag
            {
                get
                {
                    return new Microsoft.Data.SqlClient.SqlParameter("@FLAG_0023", SqlDbType.Char, 1);
                }
            }

	        /// <summary>
	        /// Holds the key of a type group rather than a column of this table; only the two
	        /// group-key lookups below use it.
	        /// </summary>
	        public static Microsoft.Data.SqlClient.SqlParameter GroupKey
			{
	            get
	            {
		            return new Microsoft.Data.SqlClient.SqlParameter("@GROUPKEY_0024", SqlDbType.NVarChar, 20);
	            }
	        }
		}

        #endregion

		#region ColumnNames Definition

		/// <summary>
		/// Public names of the columns that GetPopulatedVO reads and that the commands bind as
		/// SourceColumn. The code in this class repeats the string literals instead of using these
		/// constants, so a renamed column must be changed in both places.
		/// </summary>
		public class ColumnNames
        {
            public const string Id = "ID_0023";
            public const string TypeGroup = "ID_0024_BEITYPEGROUP";
            public const string Name = "NAME_0023";
            public const string Key = "KEY_0023";
            public const string ChangeDate = "CHANGEDATE_0023";
            public const string ChangeUser = "CHANGEUSER_0023";
            public const string Flag = "FLAG_0023";
        }

        #endregion Column Names Definition

        /// <summary>
        /// Protected, so objects come from Instance or from a subclass.
        /// </summary>
        protected TypeDO() : base()
        {
        }

        /// <summary>
        /// Creates the object on first access and returns that same object on every later access.
        /// </summary>
        public static TypeDO Instance
        {
            get { if (_instance == null) { _instance = new TypeDO(); } return _instance; }
        }

        /// <summary>
        /// Builds the lookup by type key and group key. Both Key and GroupKey are added as inputs,
        /// and only Key gets a source column.
        /// </summary>
        protected virtual DbCommand GetFindByKeyAndGroupKeyCommand()
        {
            DbConnection c = this.GetConnection();
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = c;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "dbo.proc_T4023_BEITYPE_FindByKeyAndGroupKey";
            cmd.Parameters.Add(Parameters.Key);
            cmd.Parameters[Parameters.Key.ParameterName].SourceColumn = "KEY_0023";
            cmd.Parameters[Parameters.Key.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.GroupKey);
            return cmd;
        }

        /// <summary>
        /// The ListForGroupKey procedure takes only the group key.
        /// </summary>
        protected virtual DbCommand GetListForGroupKeyCommand()
        {
            DbConnection c = this.GetConnection();
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = c;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "dbo.proc_T4023_BEITYPE_ListForGroupKey";
            cmd.Parameters.Add(Parameters.GroupKey);

			cmd.Parameters[Parameters.GroupKey.ParameterName].SourceColumn = "KEY_0023";
            cmd.Parameters[Parameters.GroupKey.ParameterName].SourceVersion = DataRowVersion.Current;
            return cmd;
        }

        /// <summary>
        /// Finds the type with key pKey inside the group whose key is pGroupKey, or returns null if
        /// none matches. Both arguments are assigned as given, without conversion to DBNull, and
        /// only the first returned row is mapped.
        /// </summary>
        public virtual TypeVO FindByKeyAndGroupKey(string pKey, string pGroupKey)
        {
            TypeVO vO = null;
            DbCommand command = null;
            try
            {
                command = this.GetFindByKeyAndGroupKeyCommand();
                command.Parameters[Parameters.Key.ParameterName].Value = pKey;
                command.Parameters[Parameters.GroupKey.ParameterName].Value = pGroupKey;
                command.Connection.Open();
                System.Data.Common.DbDataReader reader = command.ExecuteReader();
                if (reader.HasRows && reader.Read())
                {
                    vO = this.GetPopulatedVO(reader);
                }
                return vO;
            }
            catch (System.Exception ex)
            {
                throw new DataAccessException(ex.Message, ex);
            }
            finally
            {
                if (command != null && command.Connection != null) { command.Connection.Dispose(); }
            }
        }

        /// <summary>
        /// Returns every type of the group whose key is pGroupKey. The list is created before the
        /// query runs, so no match gives an empty list rather than null, unlike List and
        /// FindByData. This method is not virtual, so subclasses cannot override it.
        /// </summary>
        public List<TypeVO> ListForGroupKey(string pGroupKey)
        {
            List<TypeVO> list = new List<TypeVO>();
            DbCommand command = null;
            try
            {
                command = this.GetListForGroupKeyCommand();
                command.Parameters[Parameters.GroupKey.ParameterName].Value = pGroupKey;
                command.Connection.Open();
                DbDataReader reader = command.ExecuteReader();
                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        TypeVO vO = this.GetPopulatedVO(reader);
                        list.Add(vO);
                    }
                }
                return list;
            }
            catch (System.Exception ex)
            {
                throw new DataAccessException(ex.Message, ex);
            }
            finally
            {
                if (command != null && command.Connection != null) { command.Connection.Dispose(); }
            }
        }
    }
}
