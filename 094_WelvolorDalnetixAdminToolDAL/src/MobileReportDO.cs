/*
 * Reads and writes the mobile report admin data (users, roles, reports, customers, categories,
 * customer links and report types) through stored procedures on the "ReportBrowser" connection.
 * Each database method gets a command from the base class's GetCommand, adds SqlParameters, opens
 * the command's connection, runs the procedure, and disposes that connection in a finally block,
 * so failures and successes release it the same way. Read methods turn each row into a VO through
 * a populate helper that walks the reader's schema and copies only the column names it knows. List
 * methods for roles, reports and customers run further queries per row to fill child collections.
 * Save methods for roles, reports and customers write the parent row first and then one
 * association or link row per child.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Microsoft.Data.SqlClient;
using Welvolor.Dalnetix.AdminTool.VO;
using Welvolor.Dalnetix.AdminTool.VO.MobileReport;

namespace Welvolor.Dalnetix.AdminTool.DAL
{
	/// <summary>
	/// Data access for the report browser store, built on DataAccessBase. Every public and private
	/// method issues its own GetCommand call, so nested lookups each go through a separate command
	/// while the caller's reader is still open.
	/// </summary>
	public class MobileReportDO : DataAccessBase
    {
        /// <summary>
        /// Connection name handed to GetCommand on every call in this class; every procedure here
        /// runs against this one named connection.
        /// </summary>
        private const string MR_CONNECTION_NAME = "ReportBrowser";

        /// <summary>
        /// Backing field for Instance, filled on first access and then reused for the life of the
        /// process.
        /// </summary>
        private static MobileReportDO instance;
		
		/// <summary>
		/// Creates the single shared MRMobileReportDO on the first read and returns that same
		/// object on every later read.
		/// </summary>
		public static MobileReportDO Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new MobileReportDO();
				}
				return instance;
			}
		}

		/// <summary>
		/// Protected so outside callers go through Instance, while a derived class can still
		/// construct its own.
		/// </summary>
		protected MobileReportDO()
		{
		}

        public List<MRUserVO> GetUserList(string corporate)
        {
            // Declared outside the try so the finally block can reach the connection; it stays
            // null if GetCommand itself throws, which the null check in finally allows for.
            DbCommand cmd = null;
            // Created before the query so that a result with no rows returns an empty list rather
            // than null.
            List<MRUserVO> resultObjects = new List<MRUserVO>();
            try
            {
                cmd = base.GetCommand("proc_Users_List", MR_CONNECTION_NAME);
                // The corporate value is passed unchanged; which rows it selects is decided by the
                // procedure, not here.
                cmd.Parameters.Add(new SqlParameter("@corporate", corporate));
                cmd.Connection.Open();
                DbDataReader rdr = cmd.ExecuteReader();
                // When no rows come back the loop is skipped and the empty list is returned.
                if (rdr.HasRows)
                {
                    while (rdr.Read())
                    {
                        MRUserVO vo = new MRUserVO();
                        // A fresh VO per row, so no values leak from one user to the next.
                        resultObjects.Add(populateUserVO(vo, rdr));
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure, including a cast error inside the populate helper, leaves as a
                // DataAccessException that keeps the original message and carries the original
                // exception as its inner exception.
                throw new DataAccessException(ex.Message, ex);
            }
            finally
            {
                // Runs on both the success and the failure path; disposing the connection also
                // ends the open reader's use of it.
                if (cmd != null && cmd.Connection != null)
                {
                    cmd.Connection.Dispose();
                }
            }
            return resultObjects;
        }

        /// <summary>
        /// Sends all user fields to the save procedure in one call. The Id is passed as the VO
        /// holds it; no new Id is generated here.
        /// </summary>
        public void SaveUser(MRUserVO vo)
        {
            DbCommand cmd = null;
            try
            {
                cmd = base.GetCommand("proc_Users_Save", MR_CONNECTION_NAME);
                cmd.Parameters.Add(new SqlParameter("@userId", vo.Id));
                cmd.Parameters.Add(new SqlParameter("@userName", vo.Name));
                cmd.Parameters.Add(new SqlParameter("@displayName", vo.DisplayName));
                // The stored value is whatever PasswordHash the VO already holds; no hashing
                // happens in this method.
                cmd.Parameters.Add(new SqlParameter("@passwordHash", vo.PasswordHash));
                cmd.Parameters.Add(new SqlParameter("@active", vo.Active));
                // A new stamp is made on every save: Guid.ToString() gives 36 characters with four
                // hyphens, removing them leaves 32 hex digits, and Substring keeps the first 20,
                // so each call sends a fresh 20-character value regardless of the user's previous
                // stamp.
                cmd.Parameters.Add(new SqlParameter("@securityStamp", Guid.NewGuid().ToString().Replace("-", "").Substring(0, 20)));
                cmd.Parameters.Add(new SqlParameter("@corporate", vo.Corporate));
                cmd.Connection.Open();
                // Nothing from the execution is read back; the VO is not updated with any
                // database-side values.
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
        /// Only vo.Id is sent; every other field of the VO is ignored.
        /// </summary>
        public void DeleteUser(MRUserVO vo)
        {
            DbCommand cmd = null;
            try
            {
                cmd = base.GetCommand("proc_Users_Delete", MR_CONNECTION_NAME);
                cmd.Parameters.Add(new SqlParameter("@id", vo.Id));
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
        /// Loads the users linked to one role id. Used by GetRoleList and GetRolesForReportById to
        /// fill a role's Users list, opening its own command while the caller's reader is still
        /// being read.
        /// </summary>
        private List<MRUserVO> GetUsersForRole(Guid id)
        {
            DbCommand cmd = null;
            List<MRUserVO> resultObjects = new List<MRUserVO>();
            try
            {
                cmd = base.GetCommand("proc_Users_GetForRole", MR_CONNECTION_NAME);
                cmd.Parameters.Add(new SqlParameter("@id", id));
                cmd.Connection.Open();
                DbDataReader rdr = cmd.ExecuteReader();
                if (rdr.HasRows)
                {
                    while (rdr.Read())
                    {
                        MRUserVO vo = new MRUserVO();
                        resultObjects.Add(populateUserVO(vo, rdr));
                    }
                }
            }
            catch (Exception ex)
            {
                // When this runs inside a caller's loop, the caller's catch wraps this
                // DataAccessException once more, so the original error ends up two levels deep in
                // InnerException.
                throw new DataAccessException(ex.Message, ex);
            }
            finally
            {
                if (cmd != null && cmd.Connection != null)
                {
                    cmd.Connection.Dispose();
                }
            }
            return resultObjects;
        }

        /// <summary>
        /// Maps the current reader row onto vo by name. Columns that the procedure does not return
        /// leave the VO's existing values untouched, and unknown columns are skipped, so different
        /// procedures can share this helper.
        /// </summary>
        private MRUserVO populateUserVO(MRUserVO vo, DbDataReader pReader)
        {
            // The schema table has one row per result column; it is read again for every data row.
            DataRowCollection rows = pReader.GetSchemaTable().Rows;
            foreach (DataRow loDR in rows)
            {
                // The first schema column holds the result column's name for SqlClient readers,
                // which is what the switch matches on.
                string lsColumnName = loDR[0].ToString();
                switch (lsColumnName)
                {
                    case "Id":
                        // A direct cast: a NULL Id arrives as DBNull and throws
                        // InvalidCastException, which the calling method wraps in a
                        // DataAccessException.
                        vo.Id = (Guid)pReader[lsColumnName];
                        break;
                    case "Name":
                        // ToString on a DBNull value yields an empty string, so NULL text columns
                        // become "" rather than null.
                        vo.Name = pReader[lsColumnName].ToString();
                        break;
                    case "DisplayName":
                        vo.DisplayName = pReader[lsColumnName].ToString();
                        break;
                    case "Corporate":
                        // A NULL Corporate becomes "" here, which the check below then treats as
                        // shared.
                        vo.Corporate = pReader[lsColumnName].ToString();
                        break;
                    case "PasswordHash":
                        vo.PasswordHash = pReader[lsColumnName].ToString();
                        break;
                    case "Active":
                        // Same as Id: a NULL Active value fails the bool cast instead of
                        // defaulting to false.
                        vo.Active = (bool)pReader[lsColumnName];
                        break;
                }
            }
            // Shared is only ever set to true here and never reset to false, so a reused VO keeps
            // whatever Shared value it had for non-empty Corporate. Example: Corporate NULL in the
            // database → "" → Shared = true; Corporate "A1" → Shared left as it was.
            if(vo.Corporate == "")
            {
                vo.Shared = true;
            }

            return vo;
        }

        // ROLE
        public List<MRRoleVO> GetRoleList(string corporate)
        {
            // Lists roles for a corporate value, filling each role's Customer and Users with extra
            // queries. For N rows this issues one list query plus N user queries plus one customer
            // query for each role that has a customer, so three roles with customers cost 1 + 3 +
            // 3 = 7 commands.
            DbCommand cmd = null;
            List<MRRoleVO> resultObjects = new List<MRRoleVO>();
            try
            {
                cmd = base.GetCommand("proc_Role_List", MR_CONNECTION_NAME);
                cmd.Parameters.Add(new SqlParameter("@corporate", corporate));
                cmd.Connection.Open();
                DbDataReader rdr = cmd.ExecuteReader();
                if (rdr.HasRows)
                {
                    while (rdr.Read())
                    {
                        MRRoleVO vo = populateRoleVO(new MRRoleVO(), rdr);
                        // Guid.Empty is the value CustomerId keeps when the row carried no
                        // Customer_Id column; in that case Customer is left unset instead of
                        // querying for an empty id.
                        if(vo.CustomerId != Guid.Empty)
                        {
                             vo.Customer = GetCustomerById(vo.CustomerId);
                        }
                        // Users are always loaded, even when the list is empty, so callers get a
                        // list from the helper rather than the VO's default.
                        vo.Users = GetUsersForRole(vo.Id);
                        resultObjects.Add(vo);
                    }
                }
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
            return resultObjects;
        }

        /// <summary>
        /// Writes the role row and then one UserRoles row per entry in vo.Users. Users must not be
        /// null, or the loop throws and the error is wrapped; with an empty list only the role row
        /// is written.
        /// </summary>
        public void SaveRole(MRRoleVO vo)
        {
            DbCommand cmd = null;
            try
            {
                cmd = base.GetCommand("proc_Role_Save", MR_CONNECTION_NAME);
                cmd.Parameters.Add(new SqlParameter("@id", vo.Id));
                cmd.Parameters.Add(new SqlParameter("@name", vo.Name));
                cmd.Parameters.Add(new SqlParameter("@corporate", vo.Corporate));
                cmd.Parameters.Add(new SqlParameter("@customerId", vo.CustomerId));
                cmd.Parameters.Add(new SqlParameter("@active", vo.Active));
                cmd.Connection.Open();
                cmd.ExecuteNonQuery();

                // Runs after the role save so the role row exists before association rows refer to
                // it. Existing associations are not removed here, so users dropped from the list
                // keep their database link. If one association fails, the role row and earlier
                // associations stay written.
                foreach (MRUserVO user in vo.Users)
                {
                    SaveRoleUser(vo, user);
                }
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
        /// Only vo.Id is sent; what happens to the role's user and report links is left to the
        /// procedure.
        /// </summary>
        public void DeleteRole(MRRoleVO vo)
        {
            DbCommand cmd = null;
            try
            {
                cmd = base.GetCommand("proc_Role_Delete", MR_CONNECTION_NAME);
                cmd.Parameters.Add(new SqlParameter("@id", vo.Id));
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
        /// Returns the fully loaded roles linked to one report id, used by GetReportList to fill
        /// Roles.
        /// </summary>
        private List<MRRoleVO> GetRolesForReportById(Guid id)
        {
            DbCommand cmd = null;
            List<MRRoleVO> resultObjects = new List<MRRoleVO>();
            try
            {
                cmd = base.GetCommand("proc_RoleReports_GetRolesForReportById", MR_CONNECTION_NAME);
                cmd.Parameters.Add(new SqlParameter("@id", id));
                cmd.Connection.Open();
                DbDataReader rdr = cmd.ExecuteReader();
                if (rdr.HasRows)
                {
                    while (rdr.Read())
                    {
                        // The row from the report-role query is mapped only to obtain the role Id.
                        MRRoleVO vo = populateRoleVO(new MRRoleVO(), rdr);
                        // Replaces the partial VO with the one GetRoleById loads, so every other
                        // column from the first query is discarded. If that lookup finds nothing,
                        // vo becomes a fresh MRRoleVO and the Customer and Users lookups below run
                        // against its default Id.
                        vo = GetRoleById(vo.Id);
                        if (vo.CustomerId != Guid.Empty)
                        {
                            vo.Customer = GetCustomerById(vo.CustomerId);
                        }
                        // Each role costs up to three more commands: GetRoleById, optionally
                        // GetCustomerById, and GetUsersForRole.
                        vo.Users = GetUsersForRole(vo.Id);
                        resultObjects.Add(vo);
                    }
                }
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
            return resultObjects;
        }

        /// <summary>
        /// Loads one role by id. With no matching row the returned VO is a fresh MRRoleVO with
        /// default values, not null.
        /// </summary>
        private MRRoleVO GetRoleById(Guid id)
        {
            DbCommand cmd = null;
            MRRoleVO vo = new MRRoleVO();
            try
            {
                cmd = base.GetCommand("proc_Role_GetById", MR_CONNECTION_NAME);
                cmd.Parameters.Add(new SqlParameter("@id", id));
                cmd.Connection.Open();
                DbDataReader rdr = cmd.ExecuteReader();
                if (rdr.HasRows)
                {
                    // Every row is mapped onto the same VO, so if the procedure returned several
                    // rows the last one would win.
                    while (rdr.Read())
                    {
                        vo = populateRoleVO(vo, rdr);
                    }
                }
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
            return vo;
        }

        /// <summary>
        /// Writes one role–user association row using only the two Ids; called once per user by
        /// SaveRole.
        /// </summary>
        private void SaveRoleUser(MRRoleVO role, MRUserVO user)
        {
            DbCommand cmd = null;
            try
            {
                cmd = base.GetCommand("proc_UserRoles_Save", MR_CONNECTION_NAME);
                cmd.Parameters.Add(new SqlParameter("@roleId", role.Id));
                cmd.Parameters.Add(new SqlParameter("@userId", user.Id));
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
        /// Writes one role–report association row using only the two Ids; called once per role by
        /// SaveReport, with the role first and the report second.
        /// </summary>
        private void SaveRoleReport(MRRoleVO role, MRReportVO report)
        {
            DbCommand cmd = null;
            try
            {
                cmd = base.GetCommand("proc_RoleReports_Save", MR_CONNECTION_NAME);
                cmd.Parameters.Add(new SqlParameter("@roleId", role.Id));
                cmd.Parameters.Add(new SqlParameter("@reportId", report.Id));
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
        /// Same name-driven mapping as populateUserVO, for role rows; the NULL handling of the
        /// casts and of Corporate is the same.
        /// </summary>
        private MRRoleVO populateRoleVO(MRRoleVO vo, DbDataReader pReader)
        {
            DataRowCollection rows = pReader.GetSchemaTable().Rows;
            foreach (DataRow loDR in rows)
            {
                string lsColumnName = loDR[0].ToString();
                switch (lsColumnName)
                {
                    case "Id":
                        vo.Id = (Guid)pReader[lsColumnName];
                        break;
                    case "Name":
                        vo.Name = pReader[lsColumnName].ToString();
                        break;
                    case "Corporate":
                        vo.Corporate = pReader[lsColumnName].ToString();
                        break;
                    // The database column is Customer_Id while the VO property is CustomerId;
                    // GetRoleList and GetRolesForReportById rely on this value to decide whether
                    // to load a Customer.
                    case "Customer_Id":
                        vo.CustomerId = (Guid)pReader[lsColumnName];
                        break;
                    case "Active":
                        vo.Active = (bool)pReader[lsColumnName];
                        break;
                }
            }
            // As in the other helpers, only a Corporate of exactly "" marks the role as shared.
            if (vo.Corporate == "")
            {
                vo.Shared = true;
            }

            return vo;
        }

        // REPORT
        public List<MRReportVO> GetReportList(string corporate)
        {
            // Lists reports for a corporate value, each with its roles fully loaded. Example: one
            // report with two roles, both with a customer, costs 1 list query + 1 report-role
            // query + 2 × 3 role queries = 8 commands.
            DbCommand cmd = null;
            List<MRReportVO> resultObjects = new List<MRReportVO>();
            try
            {
                cmd = base.GetCommand("proc_Report_List", MR_CONNECTION_NAME);
                cmd.Parameters.Add(new SqlParameter("@corporate", corporate));
                cmd.Connection.Open();
                DbDataReader rdr = cmd.ExecuteReader();
                if (rdr.HasRows)
                {
                    while (rdr.Read())
                    {
                        MRReportVO vo = populateReportVO(new MRReportVO(), rdr);
                        // Filled through GetRolesForReportById, which in turn loads each role's
                        // customer and users.
                        vo.Roles = GetRolesForReportById(vo.Id);
                        resultObjects.Add(vo);
                    }
                }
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
            return resultObjects;
        }

        /// <summary>
        /// Writes the report row and then one RoleReports row per role in vo.Roles, which must not
        /// be null.
        /// </summary>
        public void SaveReport(MRReportVO vo)
        {
            DbCommand cmd = null;
            try
            {
                cmd = base.GetCommand("proc_Report_Save", MR_CONNECTION_NAME);
                cmd.Parameters.Add(new SqlParameter("@id", vo.Id));
                cmd.Parameters.Add(new SqlParameter("@name", vo.Name));
                cmd.Parameters.Add(new SqlParameter("@key", vo.Key));
                // The VO's Path is stored through the @address parameter, matching the Address
                // column that populateReportVO reads back into Path.
                cmd.Parameters.Add(new SqlParameter("@address", vo.Path));
                cmd.Parameters.Add(new SqlParameter("@isDike", vo.IsDike));
                cmd.Parameters.Add(new SqlParameter("@corporate", vo.Corporate));
                cmd.Parameters.Add(new SqlParameter("@category", vo.CategoryId));
                // Image64 is sent as the string the VO holds; no conversion happens here.
                cmd.Parameters.Add(new SqlParameter("@image", vo.Image64));
                cmd.Parameters.Add(new SqlParameter("@active", vo.Active));
                cmd.Parameters.Add(new SqlParameter("@order", vo.Order));
                cmd.Parameters.Add(new SqlParameter("@typeId", vo.TypeId));
                cmd.Connection.Open();
                cmd.ExecuteNonQuery();

                // Runs after the report row is written. Existing role links are not removed first,
                // so roles taken out of the list keep their database link, and a failure midway
                // leaves earlier links saved.
                foreach (MRRoleVO role in vo.Roles)
                {
                    // Argument order is role first, report second, matching SaveRoleReport's
                    // signature.
                    SaveRoleReport(role, vo);
                }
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
        /// Only vo.Id is sent; removal of the report's role links is left to the procedure.
        /// </summary>
        public void DeleteReport(MRReportVO vo)
        {
            DbCommand cmd = null;
            try
            {
                cmd = base.GetCommand("proc_Report_Delete", MR_CONNECTION_NAME);
                cmd.Parameters.Add(new SqlParameter("@id", vo.Id));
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
        /// Maps a report row onto vo by column name; Address fills Path and Image fills Image64.
        /// </summary>
        private MRReportVO populateReportVO(MRReportVO vo, DbDataReader pReader)
        {
            DataRowCollection rows = pReader.GetSchemaTable().Rows;
            foreach (DataRow loDR in rows)
            {
                string lsColumnName = loDR[0].ToString();
                switch (lsColumnName)
                {
                    case "Id":
                        vo.Id = (Guid)pReader[lsColumnName];
                        break;
                    case "Name":
                        vo.Name = pReader[lsColumnName].ToString();
                        break;
                    case "Key":
                        vo.Key = pReader[lsColumnName].ToString();
                        break;
                    case "Address":
                        vo.Path = pReader[lsColumnName].ToString();
                        break;
                    case "IsDike":
                        vo.IsDike = (bool)pReader[lsColumnName];
                        break;
                    case "Corporate":
                        vo.Corporate = pReader[lsColumnName].ToString();
                        break;
                    case "Category_Id":
                        // Category_Id and Type_Id are cast straight to Guid, so a NULL in either
                        // column throws and is wrapped by the caller.
                        vo.CategoryId = (Guid)pReader[lsColumnName];
                        break;
                    case "Type_Id":
                        vo.TypeId = (Guid)pReader[lsColumnName];
                        break;
                    case "Image":
                        vo.Image64 = pReader[lsColumnName].ToString();
                        break;
                    case "Active":
                        vo.Active = (bool)pReader[lsColumnName];
                        break;
                    case "Order":
                        // Order goes through ToString and Int32.Parse, so any integer column type
                        // works: a smallint 3 gives "3" and then 3. A NULL value gives "", and
                        // Int32.Parse("") throws FormatException.
                        vo.Order = Int32.Parse(pReader[lsColumnName].ToString());
                        break;
                }
            }
            // Marks reports with an empty Corporate as shared, the same rule as the other helpers.
            if (vo.Corporate == "")
            {
                vo.Shared = true;
            }

            return vo;
        }

        // CUSTOMER
        public List<MRCustomerVO> GetCustomerList(string corporate)
        {
            // Lists customers for a corporate value, each with its links loaded through a separate
            // query, so N customers cost N + 1 commands.
            DbCommand cmd = null;
            List<MRCustomerVO> resultObjects = new List<MRCustomerVO>();
            try
            {
                cmd = base.GetCommand("proc_Customer_List", MR_CONNECTION_NAME);
                cmd.Parameters.Add(new SqlParameter("@corporate", corporate));
                cmd.Connection.Open();
                DbDataReader rdr = cmd.ExecuteReader();
                if (rdr.HasRows)
                {
                    while (rdr.Read())
                    {
                        MRCustomerVO vo = new MRCustomerVO();
                        // The helper fills vo in place, so its return value is not needed here.
                        populateCustomerVO(vo, rdr);
                        // Passes the populated VO so the link lookup can use its Id and copy it
                        // onto each link.
                        vo.Links = GetLinkListForCustomer(vo);
                        resultObjects.Add(vo);
                    }
                }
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
            return resultObjects;
        }

        /// <summary>
        /// Writes the customer row and then replaces all of its links with the contents of
        /// vo.Links.
        /// </summary>
        public void SaveCustomer(MRCustomerVO vo)
        {
            DbCommand cmd = null;
            try
            {
                cmd = base.GetCommand("proc_Customer_Save", MR_CONNECTION_NAME);
                cmd.Parameters.Add(new SqlParameter("@id", vo.Id));
                cmd.Parameters.Add(new SqlParameter("@name", vo.Name));
                cmd.Parameters.Add(new SqlParameter("@corporate", vo.Corporate));
                // UserHash is stored through @userName, matching the LoginName column that
                // populateCustomerVO reads back into UserHash.
                cmd.Parameters.Add(new SqlParameter("@userName", vo.UserHash));
                cmd.Parameters.Add(new SqlParameter("@passwordHash", vo.PasswordHash));
                cmd.Parameters.Add(new SqlParameter("@active", vo.Active));
                cmd.Parameters.Add(new SqlParameter("@order", vo.Order));
                cmd.Connection.Open();
                cmd.ExecuteNonQuery();
                // Called only after the customer row is written, and while this method's
                // connection is still open; the link writes use their own commands. Any failure
                // there surfaces here and is wrapped a second time.
                SaveLinksForCustomer(vo);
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
        /// Only vo.Id is sent; links are not deleted by this method.
        /// </summary>
        public void DeleteCustomer(MRCustomerVO vo)
        {
            DbCommand cmd = null;
            try
            {
                cmd = base.GetCommand("proc_Customer_Delete", MR_CONNECTION_NAME);
                cmd.Parameters.Add(new SqlParameter("@id", vo.Id));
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
        /// Loads one customer by id for role lookups. With no matching row the result is a fresh
        /// MRCustomerVO, never null; its Links are not loaded.
        /// </summary>
        private MRCustomerVO GetCustomerById(Guid id)
        {
            DbCommand cmd = null;
            MRCustomerVO resultObject = new MRCustomerVO();
            try
            {
                cmd = base.GetCommand("proc_Customer_GetById", MR_CONNECTION_NAME);
                cmd.Parameters.Add(new SqlParameter("@id", id));
                cmd.Connection.Open();
                DbDataReader rdr = cmd.ExecuteReader();
                if (rdr.HasRows)
                {
                    while (rdr.Read())
                    {
                        // Every row is mapped onto the same VO, so the last returned row would
                        // win.
                        populateCustomerVO(resultObject, rdr);
                    }
                }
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
            return resultObject;
        }

        /// <summary>
        /// Maps a customer row by column name; LoginName fills UserHash and Password fills
        /// PasswordHash.
        /// </summary>
        private MRCustomerVO populateCustomerVO(MRCustomerVO vo, DbDataReader pReader)
        {
            DataRowCollection rows = pReader.GetSchemaTable().Rows;
            foreach (DataRow loDR in rows)
            {
                string lsColumnName = loDR[0].ToString();
                switch (lsColumnName)
                {
                    case "Id":
                        vo.Id = (Guid)pReader[lsColumnName];
                        break;
                    case "Name":
                        vo.Name = pReader[lsColumnName].ToString();
                        break;
                    case "Corporate":
                        vo.Corporate = pReader[lsColumnName].ToString();
                        break;
                    case "LoginName":
                        vo.UserHash = pReader[lsColumnName].ToString();
                        break;
                    case "Password":
                        vo.PasswordHash = pReader[lsColumnName].ToString();
                        break;
                    case "Active":
                        vo.Active = (bool)pReader[lsColumnName];
                        break;
                    case "Order":
                        // Same Parse path as the report Order: a NULL Order column becomes "" and
                        // throws FormatException.
                        vo.Order = Int32.Parse(pReader[lsColumnName].ToString());
                        break;
                }
            }
            // Customers with an empty Corporate are marked as shared.
            if (vo.Corporate == "")
            {
                vo.Shared = true;
            }

            return vo;
        }

        public List<MRCategoryVO> GetCategoryList(string corporate)
        {
            // Lists categories for a corporate value without loading any child data, one command
            // in total.
            DbCommand cmd = null;
            List<MRCategoryVO> resultObjects = new List<MRCategoryVO>();
            try
            {
                cmd = base.GetCommand("proc_Category_List", MR_CONNECTION_NAME);
                cmd.Parameters.Add(new SqlParameter("@corporate", corporate));
                cmd.Connection.Open();
                DbDataReader rdr = cmd.ExecuteReader();
                if (rdr.HasRows)
                {
                    while (rdr.Read())
                    {
                        MRCategoryVO vo = new MRCategoryVO();
                        resultObjects.Add(populateCategoryVO(vo, rdr));
                    }
                }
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
            return resultObjects;
        }

        public void SaveCategory(MRCategoryVO vo)
        {
            DbCommand cmd = null;
            try
            {
                cmd = base.GetCommand("proc_Category_Save", MR_CONNECTION_NAME);
                cmd.Parameters.Add(new SqlParameter("@id", vo.Id));
                cmd.Parameters.Add(new SqlParameter("@name", vo.Name));
                cmd.Parameters.Add(new SqlParameter("@corporate", vo.Corporate));
                cmd.Parameters.Add(new SqlParameter("@active", vo.Active));
                cmd.Parameters.Add(new SqlParameter("@order", vo.Order));
                // IsExpanded is written along with the other fields; this procedure sends no child
                // rows.
                cmd.Parameters.Add(new SqlParameter("@isExpanded", vo.IsExpanded));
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
        /// Only vo.Id is sent to the delete procedure.
        /// </summary>
        public void DeleteCategory(MRCategoryVO vo)
        {
            DbCommand cmd = null;
            try
            {
                cmd = base.GetCommand("proc_Category_Delete", MR_CONNECTION_NAME);
                cmd.Parameters.Add(new SqlParameter("@id", vo.Id));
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
        /// Maps a category row by name; Order is parsed the same way as for reports and customers,
        /// and IsExpanded is a direct bool cast.
        /// </summary>
        private MRCategoryVO populateCategoryVO(MRCategoryVO vo, DbDataReader pReader)
        {
            DataRowCollection rows = pReader.GetSchemaTable().Rows;
            foreach (DataRow loDR in rows)
            {
                string lsColumnName = loDR[0].ToString();
                switch (lsColumnName)
                {
                    case "Id":
                        vo.Id = (Guid)pReader[lsColumnName];
                        break;
                    case "Name":
                        vo.Name = pReader[lsColumnName].ToString();
                        break;
                    case "Corporate":
                        vo.Corporate = pReader[lsColumnName].ToString();
                        break;
                    case "Active":
                        vo.Active = (bool)pReader[lsColumnName];
                        break;
                    case "Order":
                        vo.Order = Int32.Parse(pReader[lsColumnName].ToString());
                        break;
                    case "IsExpanded":
                        vo.IsExpanded = (bool)pReader[lsColumnName];
                        break;
                }
            }
            // Categories with an empty Corporate are marked as shared.
            if(vo.Corporate == "")
            {
                vo.Shared = true;
            }

            return vo;
        }

        /// <summary>
        /// Loads the links of one customer; only customer.Id is sent to the procedure.
        /// </summary>
        public List<MRLinkVO> GetLinkListForCustomer(MRCustomerVO customer)
        {
            DbCommand cmd = null;
            List<MRLinkVO> resultObjects = new List<MRLinkVO>();
            try
            {
                cmd = base.GetCommand("proc_Link_List_For_Customer", MR_CONNECTION_NAME);
                cmd.Parameters.Add(new SqlParameter("@customerId", customer.Id));
                cmd.Connection.Open();
                DbDataReader rdr = cmd.ExecuteReader();
                if (rdr.HasRows)
                {
                    while (rdr.Read())
                    {
                        MRLinkVO vo = new MRLinkVO();
                        populateLinkVO(vo, rdr);
                        // populateLinkVO has no customer column to read, so CustomerId is copied
                        // from the argument after the row is mapped.
                        vo.CustomerId = customer.Id;
                        resultObjects.Add(vo);
                    }
                }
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
            return resultObjects;
        }

        /// <summary>
        /// Replaces a customer's links: all existing links are deleted first, then each entry in
        /// vo.Links is inserted. An empty Links list therefore leaves the customer with no links,
        /// and a failure partway through leaves only the links written before it, since the
        /// deletion has already run.
        /// </summary>
        public void SaveLinksForCustomer(MRCustomerVO vo)
        {
            // Must run before the inserts; otherwise links kept in the list would be written a
            // second time next to the old rows.
            DeleteLinksForCustomer(vo);
            foreach (MRLinkVO vol in vo.Links)
            {
                // Each link gets its own command and connection, disposed in the finally block
                // before the next iteration.
                DbCommand cmd = null;
                try
                {
                    cmd = base.GetCommand("proc_Link_Save", MR_CONNECTION_NAME);
                    cmd.Parameters.Add(new SqlParameter("@id", vol.Id));
                    cmd.Parameters.Add(new SqlParameter("@name", vol.Name));
                    cmd.Parameters.Add(new SqlParameter("@active", vol.Active));
                    // Corporate and customer id come from the customer, not from the link, so a
                    // link's own Corporate and CustomerId values are not written.
                    cmd.Parameters.Add(new SqlParameter("@corporate", vo.Corporate));
                    cmd.Parameters.Add(new SqlParameter("@address", vol.Path));
                    cmd.Parameters.Add(new SqlParameter("@order", vol.Order));
                    cmd.Parameters.Add(new SqlParameter("@customerId", vo.Id));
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
        }

        /// <summary>
        /// Removes every link row for the customer's Id; SaveLinksForCustomer calls it before
        /// re-inserting the current links.
        /// </summary>
        public void DeleteLinksForCustomer(MRCustomerVO vo)
        {
            DbCommand cmd = null;
            try
            {
                cmd = base.GetCommand("proc_Link_Delete_For_Customer", MR_CONNECTION_NAME);
                cmd.Parameters.Add(new SqlParameter("@customerId", vo.Id));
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
        /// Maps a link row by name, with Address filling Path. Unlike the other helpers it does not
        /// set Shared, and customer ownership is filled in by the caller.
        /// </summary>
        private MRLinkVO populateLinkVO(MRLinkVO vo, DbDataReader pReader)
        {
            DataRowCollection rows = pReader.GetSchemaTable().Rows;
            foreach (DataRow loDR in rows)
            {
                string lsColumnName = loDR[0].ToString();
                switch (lsColumnName)
                {
                    case "Id":
                        vo.Id = (Guid)pReader[lsColumnName];
                        break;
                    case "Name":
                        vo.Name = pReader[lsColumnName].ToString();
                        break;
                    case "Order":
                        // Order uses the same Int32.Parse path, so a NULL Order throws
                        // FormatException.
                        vo.Order = Int32.Parse(pReader[lsColumnName].ToString());
                        break;
                    case "Address":
                        vo.Path = pReader[lsColumnName].ToString();
                        break;
                    case "Active":
                        vo.Active = (bool)pReader[lsColumnName];
                        break;
                    case "Corporate":
                        vo.Corporate = pReader[lsColumnName].ToString();
                        break;
                }
            }

            return vo;
        }

        /// <summary>
        /// Lists all report types; no corporate filter or other parameter is sent.
        /// </summary>
        public List<MRTypeVO> GetTypesList()
        {
            DbCommand cmd = null;
            List<MRTypeVO> resultObjects = new List<MRTypeVO>();
            try
            {
                cmd = base.GetCommand("proc_Types_List", MR_CONNECTION_NAME);
                cmd.Connection.Open();
                DbDataReader rdr = cmd.ExecuteReader();
                if (rdr.HasRows)
                {
                    while (rdr.Read())
                    {
                        MRTypeVO vo = new MRTypeVO();
                        resultObjects.Add(populateTypesVO(vo, rdr));
                    }
                }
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
            return resultObjects;
        }
        /// <summary>
        /// Maps a type row by name, copying Id, Name and Key; no Shared flag is derived here.
        /// </summary>
        private MRTypeVO populateTypesVO(MRTypeVO vo, DbDataReader pReader)
        {
            DataRowCollection rows = pReader.GetSchemaTable().Rows;
            foreach (DataRow loDR in rows)
            {
                string lsColumnName = loDR[0].ToString();
                switch (lsColumnName)
                {
                    case "Id":
                        vo.Id = (Guid)pReader[lsColumnName];
                        break;
                    case "Name":
                        vo.Name = pReader[lsColumnName].ToString();
                        break;
                    case "Key":
                        vo.Key = pReader[lsColumnName].ToString();
                        break;
                }
            }

            return vo;
        }
    }
}
