/*
 * Reads and writes rows linking groups to application sections through stored procedures, reached
 * through one lazily created shared instance. Save and Delete get an unopened command from
 * GetSaveCommand or GetDeleteCommand, fill the parameter values, open the connection, run the
 * procedure and dispose the connection in finally. The list, add and remove methods build their
 * commands inline and also dispose their connection in finally. Each row a list procedure returns
 * becomes a GroupRightVO through GetPopulatedVO. Database failures reach callers as
 * DataAccessException.
 */
using System;
using Microsoft.Data.SqlClient;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.VO;

namespace Welvolor.Dalnetix.AdminTool.DAL
{
    public class GroupRightDO : DataAccessBase
    {
        /// <summary>
        /// Writes the VO's Id, group id and section id into the save command. Group and AppSection
        /// must be non-null or the dereference throws, and the catch wraps that like any other
        /// error. Because Id is an InputOutput parameter, whatever the procedure leaves in it after
        /// ExecuteNonQuery is copied back to pGroupRight.Id, so the caller sees the Id the
        /// procedure returned.
        /// </summary>
        public virtual void Save(GroupRightVO pGroupRight)
        {
            DbCommand c = null;
            try
            {
                c = GetSaveCommand();
                c.Parameters[Parameters.Id.ParameterName].Value = pGroupRight.Id;
                c.Parameters[Parameters.Group.ParameterName].Value = pGroupRight.Group.Id;
                c.Parameters[Parameters.AppSection.ParameterName].Value = pGroupRight.AppSection.Id;
                // GetSaveCommand hands back an unopened connection, so it is opened here just
                // before execution.
                c.Connection.Open();
                c.ExecuteNonQuery();
                pGroupRight.Id = ((int?)(c.Parameters[Parameters.Id.ParameterName].Value));
            }
            catch (Exception ex)
            {
                throw new DataAccessException(ex.Message, ex);
            }
            finally
            {
                // c is still null when GetSaveCommand throws, so this guard keeps finally from
                // raising a NullReferenceException that would hide the wrapped error.
                if (c != null && c.Connection != null)
                {
                    c.Connection.Dispose();
                }
            }
        }

        /// <summary>
        /// Deletes by id with the same open, execute and dispose steps as Save; any exception is
        /// wrapped in DataAccessException.
        /// </summary>
        public virtual void Delete(Nullable<int> pId)
        {
            DbCommand c = null;
            try
            {
                c = GetDeleteCommand();
                c.Parameters[Parameters.Id.ParameterName].Value = pId;
                c.Connection.Open();
                c.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new DataAccessException(ex.Message, ex);
            }
            finally
            {
                if (c != null && c.Connection != null)
                {
                    c.Connection.Dispose();
                }
            }
        }

        /// <summary>
        /// Maps the current reader row to a GroupRightVO. Id, group and section are cast straight
        /// from the row, so those columns must be present and non-NULL. The group and section come
        /// back as VOs that hold only their ids. AddDate is optional: it is read only when
        /// hasColumn finds the column and the value is not DBNull, so procedures that omit that
        /// column still map. IsLoaded is set last to mark the VO as filled from the database.
        /// </summary>
        internal GroupRightVO GetPopulatedVO(DbDataReader pReader)
        {
            GroupRightVO vo = new GroupRightVO();

            vo.Id = ((int?)(pReader[ColumnNames.Id]));

            vo.Group = new GroupVO(((int?)(pReader[ColumnNames.Group])));

            vo.AppSection = new AppSectionVO(((int?)(pReader[ColumnNames.AppSection])));

            if ((hasColumn(pReader, ColumnNames.AddDate) && (pReader[ColumnNames.AddDate] != System.DBNull.Value)))
            {
                vo.AddDate = ((DateTime?)(pReader[ColumnNames.AddDate]));
            }

            vo.IsLoaded = true;
            return vo;
        }

        /// <summary>
        /// Builds an unopened stored-procedure command for the save procedure with all parameters
        /// from CreateParameters. Id is then switched to InputOutput so that Save can read the
        /// resulting id back.
        /// </summary>
        protected virtual DbCommand GetSaveCommand()
        {
            DbConnection c = GetConnection();
            DbCommand comm = DbFactory.CreateCommand();
            comm.Connection = c;
            comm.CommandType = CommandType.StoredProcedure;
            comm.CommandText = "dbo.proc_T4053_GROUPRIGHT_Save";
            CreateParameters(comm);
            comm.Parameters[Parameters.Id.ParameterName].Direction = ParameterDirection.InputOutput;
            return comm;
        }

        /// <summary>
        /// Unlike the save command, the delete command carries only the Id parameter.
        /// </summary>
        protected virtual DbCommand GetDeleteCommand()
        {
            DbConnection c = GetConnection();
            DbCommand comm = DbFactory.CreateCommand();
            comm.Connection = c;
            comm.CommandType = CommandType.StoredProcedure;
            comm.CommandText = "dbo.proc_T4053_GROUPRIGHT_Delete";
            comm.Parameters.Add(Parameters.Id);
            comm.Parameters[Parameters.Id.ParameterName].SourceColumn = ColumnNames.Id;
            comm.Parameters[Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;
            return comm;
        }

        /// <summary>
        /// Adds the Id, Group, AppSection and AddDate parameters in that order. Each one is mapped
        /// to its ColumnNames column with the Current row version, which ADO.NET uses when the
        /// command runs through a data adapter.
        /// </summary>
        protected virtual void CreateParameters(DbCommand cmd)
        {
            cmd.Parameters.Add(Parameters.Id);
            cmd.Parameters[Parameters.Id.ParameterName].SourceColumn = ColumnNames.Id;
            cmd.Parameters[Parameters.Id.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.Group);
            cmd.Parameters[Parameters.Group.ParameterName].SourceColumn = ColumnNames.Group;
            cmd.Parameters[Parameters.Group.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.AppSection);
            cmd.Parameters[Parameters.AppSection.ParameterName].SourceColumn = ColumnNames.AppSection;
            cmd.Parameters[Parameters.AppSection.ParameterName].SourceVersion = DataRowVersion.Current;
            cmd.Parameters.Add(Parameters.AddDate);
            cmd.Parameters[Parameters.AddDate.ParameterName].SourceColumn = ColumnNames.AddDate;
            cmd.Parameters[Parameters.AddDate.ParameterName].SourceVersion = DataRowVersion.Current;
        }

        /// <summary>
        /// Each property builds a new SqlParameter on every access, so every command gets its own
        /// instance, because a SqlParameter already in one command's collection cannot be added to
        /// another. Lookups such as Parameters.Id.ParameterName create a throwaway instance just to
        /// read its name.
        /// </summary>
        protected class Parameters
        {
            public static SqlParameter Id => new SqlParameter("@ID_0053", SqlDbType.Int, 0);

            public static SqlParameter Group => new SqlParameter("@ID_0092_GROUP", SqlDbType.Int, 0);

            public static SqlParameter AppSection => new SqlParameter("@ID_0050_APPSECTION", SqlDbType.Int, 0);

            public static SqlParameter User => new SqlParameter("@ID_0090_USER", SqlDbType.Int, 0);

            public static SqlParameter AddDate => new SqlParameter("@ADDDATE_0053", SqlDbType.DateTime);
        }

        /// <summary>
        /// Column names read from result rows. Each one equals the parameter name of the same field
        /// without the leading @.
        /// </summary>
        public class ColumnNames
        {
            public const string Id = "ID_0053";

            public const string Group = "ID_0092_GROUP";

            public const string AppSection = "ID_0050_APPSECTION";

            public const string AddDate = "ADDDATE_0053";
        }
        private static GroupRightDO _instance;
        /// <summary>
        /// Created on first access and reused after that. The private constructor leaves this
        /// property as the only way to get an instance.
        /// </summary>
        public static GroupRightDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GroupRightDO();
                }
                return _instance;
            }
        }
        private GroupRightDO()
        {
        }

        /// <summary>
        /// Lists the rights of one group by passing groupId as the group parameter. An empty result
        /// gives an empty list, not null. Only DbException is wrapped, so any other exception
        /// passes through unchanged. The connection is disposed in either case.
        /// </summary>
        public List<GroupRightVO> GetRightsForGroup(int groupId)
        {
            DbConnection conn = GetConnection();
            try
            {
                DbCommand command = DbFactory.CreateCommand();
                command.Connection = conn;
                command.CommandText = "dbo.proc_T4053_GROUPRIGHT_ListAssignedRightsForGroup";
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add(
                    base.CreateDbParameter(
                        Parameters.Group.ParameterName,
                        groupId
                    )
                );

                command.Connection.Open();
                DbDataReader reader = command.ExecuteReader();
                List<GroupRightVO> collection = new List<GroupRightVO>();
                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        collection.Add(GetPopulatedVO(reader));
                    }
                }
                return collection;
            }
            catch (DbException e)
            {
                throw new DataAccessException("FindByKey", typeof(SettingsVO), e);
            }
            finally
            {
                if (conn != null) conn.Dispose();
            }
        }
        /// <summary>
        /// Same flow as GetRightsForGroup, but userId is sent as the user parameter, so the
        /// procedure selects rights by user rather than by group.
        /// </summary>
        public List<GroupRightVO> GetAssignedRights(int userId)
        {
            DbConnection conn = GetConnection();
            try
            {
                DbCommand command = DbFactory.CreateCommand();
                command.Connection = conn;
                command.CommandText = "dbo.proc_T4053_GROUPRIGHT_ListAssignedRights";
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add(
                    base.CreateDbParameter(
                        Parameters.User.ParameterName,
                        userId
                    )
                );

                command.Connection.Open();
                DbDataReader reader = command.ExecuteReader();
                List<GroupRightVO> collection = new List<GroupRightVO>();
                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        collection.Add(GetPopulatedVO(reader));
                    }
                }
                return collection;
            }
            catch (DbException e)
            {
                throw new DataAccessException("GetAssignedRights", typeof(GroupRightVO), e);
            }
            finally
            {
                if (conn != null) conn.Dispose();
            }
        }
        /// <summary>
        /// Passes the section and group ids to the add-assigned-group procedure and reads nothing
        /// back. Only DbException is wrapped, and the connection is always disposed.
        /// </summary>
        public void AddAssignedGroup(int sectionId, int groupId)
        {
            DbConnection conn = GetConnection();
            try
            {
                DbCommand command = DbFactory.CreateCommand();
                command.Connection = conn;
                command.CommandText = "dbo.proc_T4053_GROUPRIGHT_AddAssignedGroup";
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add(
                    base.CreateDbParameter(
                        Parameters.AppSection.ParameterName,
                        sectionId
                    )
                );
                command.Parameters.Add(
                    base.CreateDbParameter(
                        Parameters.Group.ParameterName,
                        groupId
                    )
                );

                command.Connection.Open();
                command.ExecuteNonQuery();
            }
            catch (DbException e)
            {
                throw new DataAccessException("AddAssignedGroup", typeof(GroupRightDO), e);
            }
            finally
            {
                if (conn != null) conn.Dispose();
            }
        }
        /// <summary>
        /// Mirror of AddAssignedGroup, with the same two parameters and the same error handling,
        /// but calling the remove procedure.
        /// </summary>
        public void RemoveAssignedGroup(int sectionId, int groupId)
        {
            DbConnection conn = GetConnection();
            try
            {
                DbCommand command = DbFactory.CreateCommand();
                command.Connection = conn;
                command.CommandText = "dbo.proc_T4053_GROUPRIGHT_RemoveAssignedGroup";
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add(
                    base.CreateDbParameter(
                        Parameters.AppSection.ParameterName,
                        sectionId
                    )
                );
                command.Parameters.Add(
                    base.CreateDbParameter(
                        Parameters.Group.ParameterName,
                        groupId
                    )
                );

                command.Connection.Open();
                command.ExecuteNonQuery();
            }
            catch (DbException e)
            {
                throw new DataAccessException("RemoveAssignedGroup", typeof(GroupRightDO), e);
            }
            finally
            {
                if (conn != null) conn.Dispose();
            }
        }
    }
}
