/*
 * Reads and updates user records through the database with three operations: changing a password,
 * setting the hide-favorite-warning flag and checking login credentials. Each method takes a
 * connection from GetConnection, builds a command, executes it and disposes the connection in its
 * finally block. Only DbException is wrapped in DataAccessException; other exceptions pass through
 * unchanged. A single shared instance is reached through Instance.
 */
using System;
using Welvolor.Dalnetix.AdminTool.VO;
using System.Data.Common;
using System.Data;

namespace Welvolor.Dalnetix.AdminTool.DAL
{
    public partial class UserDO
    {
        /// <summary>
        /// Shared instance, created on the first read of Instance and reused after that.
        /// </summary>
        protected static UserDO _instance;
        public static UserDO Instance
        {
            get
            {
                // The constructor is protected, so outside subclasses an instance is obtained only
                // through this property.
                if (_instance == null)
                {
                    _instance = new UserDO();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Changes password in database
        /// </summary>
        /// <param name="user">user</param>
        /// <param name="oldPassword">old password</param>
        /// <param name="newPassword">new password</param>
        public void ChangePassword(UserVO user, string oldPassword, string newPassword)
        {
            DbConnection conn = GetConnection();

            try
            {
                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = conn;
                cmd.CommandText = "dbo.proc_T4090_USER_ChangePassword";
                cmd.CommandType = CommandType.StoredProcedure;
                // Takes its name from Parameters.Id so the procedure receives "@ID_0090", the same
                // name the generated commands use.
                cmd.Parameters.Add(CreateDbParameter(Parameters.Id.ParameterName, user.Id));
                cmd.Parameters.Add(CreateDbParameter("@OldPassword", oldPassword));
                cmd.Parameters.Add(CreateDbParameter("@NewPassword", newPassword));
                cmd.Connection.Open();
                cmd.ExecuteNonQuery();
            }
            catch (DbException ex)
            {
                // Passes typeof(UserVO) along with the operation name, which
                // SetHideFavoriteWarning does not do.
                throw new DataAccessException("ChangePassword", typeof(UserVO), ex);
            }
            finally
            {
                if (conn != null)
                {
                    // Runs whether the call succeeded or threw, so the connection is released
                    // either way.
                    conn.Dispose();
                }
            }
        }

        public void SetHideFavoriteWarning(int? userId, bool value, string changeUser)
        {
            DbConnection conn = GetConnection();

            try
            {
                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = conn;
                // Inline SQL rather than a stored procedure; the change date comes from the
                // database server's clock, not the client's.
                cmd.CommandText = "update T4090_USER SET HIDEFAVWARNING_0090=@value, CHANGEUSER_0090=@changeUser, CHANGEDATE_0090=CURRENT_TIMESTAMP where ID_0090=@userId";
                cmd.CommandType = CommandType.Text;
                // The flag goes to a bit column as 1 for true and 0 for false.
                cmd.Parameters.Add(CreateDbParameter("@value", value ? 1 : 0));
                cmd.Parameters.Add(CreateDbParameter("@changeUser", changeUser));
                // If no row has this id, the update affects zero rows and no exception is raised.
                cmd.Parameters.Add(CreateDbParameter("@userId", userId));
                cmd.Connection.Open();
                cmd.ExecuteNonQuery();
            }
            catch (DbException ex)
            {
                throw new DataAccessException("SetHideFavoriteWarning", ex);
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
        /// Check login credentials
        /// </summary>
        public int? Login(string username, string password)
        {
            DbConnection conn = GetConnection();

            try
            {
                DbCommand cmd = DbFactory.CreateCommand();
                cmd.Connection = conn;
                cmd.CommandText = "dbo.proc_T4090_USER_Login";
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(CreateDbParameter(Parameters.Login.ParameterName, username));
                cmd.Parameters.Add(CreateDbParameter(Parameters.Password.ParameterName, password));
                cmd.Connection.Open();
                // Reads the first column of the first row returned; with no rows the result is
                // null, and the cast below also yields null.
                var result = cmd.ExecuteScalar();
                // A DBNull value becomes null; any other value is cast to int.
                return result == System.DBNull.Value ? null : (int?)result;
            }
            catch (DbException ex)
            {
                throw new DataAccessException("Login", typeof(UserVO), ex);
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
        /// Protected, so other code must use Instance.
        /// </summary>
        protected UserDO()
        {
        }
    }
}
