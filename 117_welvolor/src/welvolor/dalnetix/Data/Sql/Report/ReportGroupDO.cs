/*
 * Reads report groups from SQL Server stored procedures into ReportGroupVO objects, and records
 * which standard reports belong to a group. Each read method runs a procedure through SqlHelper
 * and takes the first table of the returned DataSet. It passes each row to populateVO with the
 * base flag set, so the shared base columns are filled and IsLoaded becomes true. AddReport and
 * RemoveReport write or delete the link rows between a group and a report, passing the changing
 * user's login name as the audit parameter. One shared object is reached through Instance.
 */
using TelsaVio.Data.Sql;
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;
using welvolor.dalnetix.Core.Values.Report;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Data.Sql.Report
{
    public class ReportGroupDO : BaseDO
    {
        #region VARIABLE DECLARATION
        //Used for singleton of this class
        private static ReportGroupDO _instance;

        /// <summary>
        /// Creates the object on first access and returns that same object afterwards. The
        /// constructor stays public, so separate instances can still be made.
        /// </summary>
        public static ReportGroupDO Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new ReportGroupDO();
                return _instance;
            }
        }
        #endregion VARIABLE DECLARATION

        #region CONSTRUCTORS

        public ReportGroupDO()
            : base()
        { }

        #endregion CONSTRUCTORS

        #region METHODS

        #region PROTECTED OR PUBLIC METHODS

        /// <summary>
        /// Fill the object with its attributes
        /// </summary>
        /// <param name="vo">The object with the attributes to be filled</param>
        /// <param name="dr">The data row having the attribute values</param>
        /// <returns>Not any value</returns>
        public void populateVO(ReportGroupVO vo, DataRow dr)
        {
            // Fills only this type's own columns. The base fields are left alone and IsLoaded ends
            // up false.
            populateVO(vo, dr, false);
        }

        public void populateVO(ReportGroupVO vo, DataRow dr, bool populateBaseVO)
        {
            // The base fields from BaseDO are filled first, before the group's own columns are
            // read.
            if (populateBaseVO)
                this.populateBaseVO(vo, dr);

            // Walks every column of the row's table and matches by exact, case-sensitive name.
            // Columns with other names are ignored, and a column missing from the row leaves its
            // field untouched.
            foreach (DataColumn col in dr.Table.Columns)
            {
                if (col.ColumnName.Equals("ID_9402"))
                {
                    // The id is cast with no DBNull check, so any row passed here must carry a
                    // non-null ID_9402 or the cast throws.
                    vo.Id = (Guid)dr[col];
                }
                else if (col.ColumnName.Equals("NAME_9402") && !dr[col].Equals(DBNull.Value))
                {
                    // A DBNull name, description or display flag is skipped, so the VO keeps
                    // whatever value it held before.
                    vo.Name = dr[col].ToString();
                }
                else if (col.ColumnName.Equals("DESC_9402") && !dr[col].Equals(DBNull.Value))
                {
                    vo.Description = dr[col].ToString();
                }
                else if (col.ColumnName.Equals("DISPLAYDETAIL_9402") && !dr[col].Equals(DBNull.Value))
                {
                    vo.IsDetailDisplayed = (bool)dr[col];
                }
            }
            // IsLoaded mirrors the flag, so a VO counts as loaded only when its base fields were
            // filled as well.
            vo.IsLoaded = populateBaseVO;
        }


        /// <summary>
        /// Looks the group up by vo.Id and fills the same object in place. Returns false, leaving
        /// vo unchanged, when no row comes back.
        /// </summary>
        public bool find(ReportGroupVO vo)
        {
            SqlParameter[] parameters = new SqlParameter[] { SqlHelper.createSqlParameter("@ID_9402", SqlDbType.UniqueIdentifier, vo.Id) };

            DataSet ds = SqlHelper.ExecuteDataset("proc_T9402_REPORTGROUP_find", parameters, CommandType.StoredProcedure);
            if (ds.Tables[0].Rows.Count == 0)
                return false;

            // Only the first row is used if the procedure returns more than one.
            populateVO(vo, ds.Tables[0].Rows[0], true);
            return true;
        }


        /// <summary>
        /// Returns the groups linked to the given report list, with one new VO per row. An empty
        /// result gives an empty list, not null.
        /// </summary>
        public List<ReportGroupVO> list(ReportListVO pReportList)
        {
            List<ReportGroupVO> reportgroupList = new List<ReportGroupVO>();

            SqlParameter[] parameters = new SqlParameter[] { SqlHelper.createSqlParameter("@ID_9404_REPORTLIST", SqlDbType.UniqueIdentifier, pReportList.Id) };

            DataSet ds = SqlHelper.ExecuteDataset("proc_T9402_REPORTGROUP_find_for_ReportList", parameters, CommandType.StoredProcedure);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                ReportGroupVO reportGroup = new ReportGroupVO();
                populateVO(reportGroup, dr, true);
                reportgroupList.Add(reportGroup);
            }

            return reportgroupList;
        }

        /// <summary>
        /// Links a standard report to a group at the given sort position. Only the two ids, the
        /// sort order and the user are sent to the procedure.
        /// </summary>
        public void AddReport(ReportGroupVO pReportGroup, StandardReportVO pReport, int pSortOrder, UserVO pChangeUser)
        {
            List<SqlParameter> paramList = new List<SqlParameter>();
            paramList.Add(SqlHelper.createSqlParameter("@ID_9400_STANDARDREPORT", SqlDbType.UniqueIdentifier, pReport.Id));
            paramList.Add(SqlHelper.createSqlParameter("@ID_9402_REPORTGROUP", SqlDbType.UniqueIdentifier, pReportGroup.Id));
            paramList.Add(SqlHelper.createSqlParameter("@SORDER_9403", SqlDbType.Int, pSortOrder));
            // An empty login name is passed as null instead of an empty string. LoginName itself
            // must not be null, since Equals is called on it.
            paramList.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName)));

            SqlHelper.ExecuteNonQuery("proc_T9403_REPORTGROUPITEM_save", paramList.ToArray(), CommandType.StoredProcedure);
        }


        /// <summary>
        /// Removes the link between the report and the group, identified by the two ids. The user
        /// is passed the same way as in AddReport.
        /// </summary>
        public void RemoveReport(ReportGroupVO pReportGroup, StandardReportVO pReport, UserVO pChangeUser)
        {
            List<SqlParameter> paramList = new List<SqlParameter>();
            paramList.Add(SqlHelper.createSqlParameter("@ID_9400_STANDARDREPORT", SqlDbType.UniqueIdentifier, pReport.Id));
            paramList.Add(SqlHelper.createSqlParameter("@ID_9402_REPORTGROUP", SqlDbType.UniqueIdentifier, pReportGroup.Id));
            paramList.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName)));

            SqlHelper.ExecuteNonQuery("proc_T9403_REPORTGROUPITEM_delete", paramList.ToArray(), CommandType.StoredProcedure);
        }



        /// <summary>
        /// Returns every group the given standard report belongs to, with each row filled with its
        /// base fields.
        /// </summary>
        public List<ReportGroupVO> ListForReport(StandardReportVO pReport)
        {
            List<ReportGroupVO> reportgroupList = new List<ReportGroupVO>();
            SqlParameter parameter1 = SqlHelper.createSqlParameter("@ID_9400_STANDARDREPORT", SqlDbType.UniqueIdentifier, pReport.Id);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T9402_REPORTGROUP_find_for_Report", new SqlParameter[] { parameter1 }, CommandType.StoredProcedure);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                ReportGroupVO reportGroup = new ReportGroupVO();
                populateVO(reportGroup, dr, true);
                reportgroupList.Add(reportGroup);
            }

            return reportgroupList;
        }


        /// <summary>
        /// Returns all groups. The procedure takes no parameters, so null is passed for the
        /// parameter array.
        /// </summary>
        public List<ReportGroupVO> list()
        {
            List<ReportGroupVO> reportgroupList = new List<ReportGroupVO>();
            DataSet ds = SqlHelper.ExecuteDataset("proc_T9402_REPORTGROUP_list", null, CommandType.StoredProcedure);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                ReportGroupVO reportGroup = new ReportGroupVO();
                populateVO(reportGroup, dr, true);
                reportgroupList.Add(reportGroup);
            }

            return reportgroupList;
        }
        #endregion PROTECTED OR PUBLIC METHODS

        #region PRIVATE METHODS

        #endregion PRIVATE METHODS
        #endregion METHODS
    }
}
