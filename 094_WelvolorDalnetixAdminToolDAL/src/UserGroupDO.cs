/*
 * Maps rows of a user-to-group link table to UserGroupVO objects through SQL Server stored
 * procedures, and offers group-membership queries and updates keyed by user and group ids. Each
 * public method builds a stored-procedure command, either from a Get...Command helper or inline.
 * It then fills the parameters from the arguments, opens the command's connection, runs it, and
 * disposes that connection in a finally block, so no connection outlives a call. Link rows become
 * value objects through GetPopulatedVO, and user rows go through UserDO's populator. CRUDL methods
 * rethrow every error as DataAccessException, while the extended methods wrap only DbException.
 */
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.VO;


namespace Welvolor.Dalnetix.AdminTool.DAL
{

    #region ADO.NET Specific Imports
    using System;
    using System.Data;
    using Microsoft.Data.SqlClient;
    using System.Data.Common;

    #endregion

    /// <summary>
    /// UserGroupDO contains methods that encapsulate all data access operations required to manage
    /// UserGroupVO objects in the persistent cache.
    /// 
    /// </summary>
    public class UserGroupDO : DataAccessBase
    {

        #region Instance Maintenance Methods

        /// <summary>
        /// Holds the one shared instance; it is filled lazily by Instance and never reset in this
        /// class.
        /// </summary>
        protected static UserGroupDO _instance = null;

        public static UserGroupDO Instance
        {
            get
            {
                // The instance is created on the first read of this property, and the same object
                // is returned on every later read.
                if (_instance == null)
                {
                    _instance = new UserGroupDO();
                }
                return _instance;
            }
        }
        /// <summary>
        /// Protected, so callers go through Instance while subclasses can still be constructed.
        /// </summary>
        protected UserGroupDO()
        {
        }
        #endregion

        #region CRUDL Methods

        /// <summary>
        /// Save creates a new UserGroupVO, if the Id property in pUserGroup is null.
        /// When the Id property is not null, Save updates an existing UserGroupVO.
        /// </summary>
        /// <param name="pUserGroup">UserGroupVO object to save</param>
        public virtual void Save(UserGroupVO pUserGroup)
        {
            DbCommand cmd = null;
            try
            {
                // The save command carries Id, User, Group and AddDate parameters; AddDate is
                // given no value here.
                cmd = GetSaveCommand();
                cmd.Parameters[Parameters.Id.ParameterName].Value = pUserGroup.Id;
                // User and Group must be non-null; a null reference here surfaces as a
                // DataAccessException from the catch below.
                cmd.Parameters[Parameters.User.ParameterName].Value = pUserGroup.User.Id;
                cmd.Parameters[Parameters.Group.ParameterName].Value = pUserGroup.Group.Id;
                cmd.Connection.Open();
                cmd.ExecuteNonQuery();
                // Id is an InputOutput parameter, so after execution it holds whatever value the
                // procedure left in it, and that value is written back into pUserGroup.
                pUserGroup.Id = (int)cmd.Parameters[Parameters.Id.ParameterName].Value;
            }
            catch (Exception ex)
            {
                // Every failure, including connection, null-reference and cast errors, is wrapped
                // with the original message and the original exception as inner exception.
                throw new DataAccessException(ex.Message, ex);
            }

            finally
            {
                // Disposing the connection closes it whether the call succeeded or threw; cmd
                // stays null only when building the command failed.
                if (cmd != null && cmd.Connection != null)
                {
                    cmd.Connection.Dispose();
                }
            }
        }


        /// <summary>
        /// List returns a collection populated with _instance data associated to all 
        /// UserGroup persisted to persistent cache.
        /// </summary>
        /// <returns>List(UserGroupVO) containing all persisted UserGroupVO objects.</returns>
        public virtual List<UserGroupVO> List()
        {
            // Stays null when the procedure returns no rows, so callers get null rather than an
            // empty list.
            List<UserGroupVO> _userGroupList = null;
            DbCommand cmd = null;

            try
            {
                cmd = GetListCommand();
                cmd.Connection.Open();
                DbDataReader reader = cmd.ExecuteReader();

                if (reader.HasRows)
                {

                    _userGroupList = new List<UserGroupVO>();

                    while (reader.Read())
                    {
                        UserGroupVO _userGroupVO = GetPopulatedVO(reader);
                        _userGroupList.Add(_userGroupVO);
                    }
                }

                return _userGroupList;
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
        /// Looks up one link by primary key and returns it, or null when no row comes back; if
        /// several rows come back, only the first is read.
        /// </summary>
        public virtual UserGroupVO FindById(int? pId)
        {

            UserGroupVO _userGroupVO = null;
            DbCommand cmd = null;

            try
            {
                cmd = GetFindByIdCommand();
                cmd.Parameters[Parameters.Id.ParameterName].Value = pId;
                cmd.Connection.Open();
                DbDataReader reader = cmd.ExecuteReader();

                if (reader.HasRows && reader.Read())
                {
                    _userGroupVO = GetPopulatedVO(reader);
                }

                return _userGroupVO;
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
        /// Deletes an existing UserGroupVO from persistent cache.
        /// </summary>
        /// <param name="pId">Value of primary key that identifies the UserGroup.</param>
	public virtual void Delete (int? pId)
        {
            DbCommand cmd = null;
            try
            {
                cmd = GetDeleteCommand();
                cmd.Parameters[Parameters.Id.ParameterName].Value = pId;
                cmd.Connection.Open();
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
        /// Searches links by example and returns null, not an empty list, when nothing matches.
        /// </summary>
        public virtual List<UserGroupVO> FindByData(UserGroupVO pUserGroup)
        {
           List<UserGroupVO> _userGroupList = null;
		   
            DbCommand cmd = null;

            try
            {
                cmd = GetFindByDataCommand();

                // Id is always sent, even when it is null.
                cmd.Parameters[Parameters.Id.ParameterName].Value = pUserGroup.Id;

				// An unset User or Group leaves that parameter's Value untouched, so a pUserGroup
				// with only Group set sends the Id and the group id alone.
				if(pUserGroup.User != null)
					cmd.Parameters[Parameters.User.ParameterName].Value = pUserGroup.User.Id;
				if(pUserGroup.Group != null)
					cmd.Parameters[Parameters.Group.ParameterName].Value = pUserGroup.Group.Id;
		
				

                cmd.Connection.Open();
                DbDataReader reader = cmd.ExecuteReader();

                if (reader.HasRows)
                {

                    _userGroupList = new List<UserGroupVO>();

                    while (reader.Read())
                    {
                        UserGroupVO _userGroupVO = GetPopulatedVO(reader);
                        _userGroupList.Add(_userGroupVO);
                    }
                }

                return _userGroupList;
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
        #endregion

        #region Population Methods


        /// <summary>
        /// Builds a UserGroupVO from the reader's current row; List, FindById and FindByData all
        /// rely on it.
        /// </summary>
        internal virtual UserGroupVO GetPopulatedVO(DbDataReader pReader)
        {
            UserGroupVO _newUserGroup = new UserGroupVO();
                _newUserGroup.Id = (int?)pReader[ColumnNames.Id];
                // User and Group are constructed from their id columns alone. The Id, User and
                // Group columns are read by name and cast to int?, so every result set passed here
                // must contain them.
                _newUserGroup.User = new UserVO((int?)pReader[ColumnNames.User]);
                _newUserGroup.Group = new GroupVO((int?)pReader[ColumnNames.Group]);

                // AddDate is optional: it is read only when the result set has that column and the
                // value is not DBNull; otherwise the property keeps its default.
                if ((hasColumn(pReader, ColumnNames.AddDate)) && (pReader[ColumnNames.AddDate] != DBNull.Value))
                {
                    _newUserGroup.AddDate = (DateTime?)pReader[ColumnNames.AddDate];
                }

            // Marks the object as filled from the database.
            _newUserGroup.IsLoaded = true;

            return _newUserGroup;
        }
        #endregion

        #region Stored Procedure Commands

        /// <summary>
        /// Creates a command object for the database stored procedure
        /// proc_T4093_USERGROUP_Save
        /// in preparation for saving data in a new UserGroupVO object.
        /// 
        /// Ids:
        /// 0093 - USERGROUP
        /// 
        /// </summary>
        /// <returns></returns>
        protected virtual DbCommand GetSaveCommand()
        {
            DbConnection con = base.GetConnection();
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = con;
            cmd.CommandType = CommandType.StoredProcedure;
            // Parameters come from CreateParameters, and the Id parameter is then made InputOutput
            // so Save can read the stored key back into the value object.
            cmd.CommandText = @"dbo.proc_T4093_USERGROUP_Save";

            //Create Parameters
            CreateParameters(cmd);

            //Set Parameters Direction
            cmd.Parameters[Parameters.Id.ParameterName].Direction = ParameterDirection.InputOutput;


            return cmd;
        }




        /// <summary>
        /// Builds the delete command with only the Id parameter, the single value Delete sets.
        /// </summary>
        protected virtual DbCommand GetDeleteCommand()
        {
            DbConnection con = base.GetConnection();
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = con;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = @"dbo.proc_T4093_USERGROUP_Delete";

            cmd.Parameters.Add(Parameters.Id);
            cmd.Parameters[Parameters.Id.ParameterName].SourceColumn = ColumnNames.Id;
            cmd.Parameters[Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;


            return cmd;
        }

        /// <summary>
        /// The list procedure is called with no parameters.
        /// </summary>
        protected virtual DbCommand GetListCommand()
        {
            DbConnection con = base.GetConnection();
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = con;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = @"dbo.proc_T4093_USERGROUP_List";


            return cmd;
        }

        /// <summary>
        /// Builds the lookup command with only the Id parameter, the single value FindById sets.
        /// </summary>
        protected virtual DbCommand GetFindByIdCommand()
        {
            DbConnection con = base.GetConnection();
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = con;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = @"dbo.proc_T4093_USERGROUP_FindById";
            cmd.Parameters.Add(Parameters.Id);
            cmd.Parameters[Parameters.Id.ParameterName].SourceColumn = ColumnNames.Id;
            cmd.Parameters[Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;

            
            return cmd;
        }




        /// <summary>
        /// Adds the Id, User and Group parameters but not AddDate, so FindByData sends no add date.
        /// </summary>
        protected virtual DbCommand GetFindByDataCommand()
        {
            DbConnection con = base.GetConnection();
            DbCommand cmd = DbFactory.CreateCommand();
            cmd.Connection = con;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = @"dbo.proc_T4093_USERGROUP_FindByData";
	  	     cmd.Parameters.Add(Parameters.Id);
            cmd.Parameters[Parameters.Id.ParameterName].SourceColumn = ColumnNames.Id;
            cmd.Parameters[Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.User);
            cmd.Parameters[Parameters.User.ParameterName].SourceColumn = ColumnNames.User;
            cmd.Parameters[Parameters.User.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.Group);
            cmd.Parameters[Parameters.Group.ParameterName].SourceColumn = ColumnNames.Group;
            cmd.Parameters[Parameters.Group.ParameterName].SourceVersion = DataRowVersion.Current;
		

            return cmd;
        }

        #endregion

        #region Parameter Methods




        /// <summary>
        /// Adds the four parameters used by the save command, each one a fresh instance from the
        /// Parameters class.
        /// </summary>
        protected virtual void CreateParameters(DbCommand cmd)
        {
	  	     cmd.Parameters.Add(Parameters.Id);
            cmd.Parameters[Parameters.Id.ParameterName].SourceColumn = ColumnNames.Id;
            cmd.Parameters[Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.User);
            cmd.Parameters[Parameters.User.ParameterName].SourceColumn = ColumnNames.User;
            cmd.Parameters[Parameters.User.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.Group);
            cmd.Parameters[Parameters.Group.ParameterName].SourceColumn = ColumnNames.Group;
            cmd.Parameters[Parameters.Group.ParameterName].SourceVersion = DataRowVersion.Current;
		     cmd.Parameters.Add(Parameters.AddDate);
            cmd.Parameters[Parameters.AddDate.ParameterName].SourceColumn = ColumnNames.AddDate;
            cmd.Parameters[Parameters.AddDate.ParameterName].SourceVersion = DataRowVersion.Current;

        }





        /// <summary>
        /// Each property returns a new SqlParameter on every access, so every command gets its own
        /// parameter objects; a SqlParameter can belong to only one parameter collection at a time.
        /// An expression such as Parameters.Id.ParameterName builds a throwaway instance just to
        /// read the name.
        /// </summary>
        protected class Parameters
        {
            public static SqlParameter Id
            {
                get
                {
                    return new SqlParameter("@ID_0093", SqlDbType.Int, 0);
                }
            }
            public static SqlParameter User
            {
                get
                {
                    return new SqlParameter("@ID_0090_USER", SqlDbType.Int, 0);
                }
            }
            public static SqlParameter Group
            {
                get
                {
                    return new SqlParameter("@ID_0092_GROUP", SqlDbType.Int, 0);
                }
            }
            public static SqlParameter AddDate
            {
                get
                {
                    return new SqlParameter("@ADDDATE_0093", SqlDbType.DateTime);
                }
            }
        }

        #endregion

        #region Column Names Structure
        /// <summary>
        /// Result-set column names read by GetPopulatedVO; each matching parameter name is the
        /// column name prefixed with @.
        /// </summary>
        public class ColumnNames
        {

            public const string Id = "ID_0093";
            public const string User = "ID_0090_USER";
            public const string Group = "ID_0092_GROUP";
            public const string AddDate = "ADDDATE_0093";

        }
        #endregion

		#region Extended methods

        /// <summary>
        /// Returns the users linked to the given group, built by UserDO's row populator, so the
        /// procedure's rows must carry the columns UserDO reads. Unlike List, it returns an empty
        /// list, not null, when there are no rows.
        /// </summary>
        public List<UserVO> ListOfAssignedUsers(GroupVO group)
        {
            // The connection is obtained before the try, so a failure here is neither wrapped nor
            // followed by the finally block.
            DbConnection conn = base.GetConnection();
            
            try
            {
                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = conn;
                cmd.CommandText = "dbo.proc_T4093_USERGROUP_ListOfAssignedUsers";
                cmd.CommandType = CommandType.StoredProcedure;

                // Only the group id is sent, under the Group parameter's name; group must be
                // non-null.
                cmd.Parameters.Add(base.CreateDbParameter(Parameters.Group.ParameterName, group.Id));

                List<UserVO> _userList = new List<UserVO>();

                cmd.Connection.Open();                

                DbDataReader reader = cmd.ExecuteReader();

                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        _userList.Add(UserDO.Instance.GetPopulatedVO(reader));
                    }
                }

                return _userList;
            }
            catch (DbException dbEx)
            {
                // Only DbException is wrapped, naming the operation and UserVO; other exceptions,
                // such as one from a null group, pass through unchanged.
                throw new DataAccessException("ListOfAssignedUsers",typeof(UserVO), dbEx);
            }
            finally
            {
                if (conn != null)
                {
                    conn.Dispose();
                }
            }
        }

        /// <summary>
        /// Follows the same flow as ListOfAssignedUsers with the procedure for unassigned users,
        /// and also returns an empty list when none are found.
        /// </summary>
        public List<UserVO> ListOfUnassignedUsers(GroupVO group)
        {
            DbConnection conn = base.GetConnection();

            try
            {
                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = conn;
                cmd.CommandText = "dbo.proc_T4093_USERGROUP_ListOfUnassignedUsers";
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(base.CreateDbParameter(Parameters.Group.ParameterName, group.Id));

                List<UserVO> _userList = new List<UserVO>();

                cmd.Connection.Open();

                DbDataReader reader = cmd.ExecuteReader();

                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        _userList.Add(UserDO.Instance.GetPopulatedVO(reader));
                    }
                }

                return _userList;
            }
            catch (DbException dbEx)
            {
                throw new DataAccessException("ListOfUnassignedUsers",typeof(UserVO), dbEx);
            }
            finally
            {
                if (conn != null)
                {
                    conn.Dispose();
                }
            }
        }

        /// <summary>
        /// Links one user to one group by their ids through its own procedure, without building a
        /// UserGroupVO or calling Save; both arguments must be non-null.
        /// </summary>
        public void AddUserToGroup(UserVO user, GroupVO group)
        {
            DbConnection conn = base.GetConnection();
            
            try
            {
                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = conn;
                cmd.CommandText = "dbo.proc_T4093_USERGROUP_AddUserToGroup";
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(base.CreateDbParameter(Parameters.User.ParameterName, user.Id));
                cmd.Parameters.Add(base.CreateDbParameter(Parameters.Group.ParameterName, group.Id));

                cmd.Connection.Open();

                cmd.ExecuteNonQuery();
            }
            catch (DbException dbEx)
            {
                throw new DataAccessException("AddUserToGroup",typeof(UserVO), dbEx);
            }
            finally
            {
                if (conn != null)
                {
                    conn.Dispose();
                }
            }
        }

        /// <summary>
        /// Removes the link between one user and one group by their two ids. Unlike Delete, it does
        /// not need the link's own Id.
        /// </summary>
        public void RemoveUserFromGroup(UserVO user, GroupVO group)
        {
            DbConnection conn = base.GetConnection();
            
            try
            {
                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = conn;
                cmd.CommandText = "dbo.proc_T4093_USERGROUP_RemoveUserFromGroup";
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(base.CreateDbParameter(Parameters.User.ParameterName, user.Id));
                cmd.Parameters.Add(base.CreateDbParameter(Parameters.Group.ParameterName, group.Id));

                cmd.Connection.Open();

                cmd.ExecuteNonQuery();
            }
            catch (DbException dbEx)
            {
                // Failures are reported against UserVO, as in the other membership methods.
                throw new DataAccessException("RemoveUserFromGroup",typeof(UserVO), dbEx);
            }
            finally
            {
                if (conn != null)
                {
                    conn.Dispose();
                }
            }
        }

		#endregion		

    }
}
