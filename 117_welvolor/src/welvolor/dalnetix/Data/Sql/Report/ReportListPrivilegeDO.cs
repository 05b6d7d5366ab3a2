/*
 * Maps report-list privilege rows, each pairing one role with one report list, to
 * ReportListPrivilegeVO objects. list reads all of them through one procedure and fills each row
 * together with its base fields. The privilege queries for a single role are in ReportListDO. One
 * shared object is reached through Instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values.Report;

namespace welvolor.dalnetix.Data.Sql.Report
{
    public class ReportListPrivilegeDO : BaseDO
    {
        #region VARIABLE DECLARATION
        //Used for singleton of this class
        private static ReportListPrivilegeDO _instance;

        /// <summary>
        /// Creates the object on first access and returns that same object afterwards.
        /// </summary>
        public static ReportListPrivilegeDO Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new ReportListPrivilegeDO();
                return _instance;
            }
        }
        #endregion VARIABLE DECLARATION

        #region CONSTRUCTORS

        public ReportListPrivilegeDO()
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
        public void populateVO(ReportListPrivilegeVO vo, DataRow dr)
        {
            populateVO(vo, dr, false);
        }

        public void populateVO(ReportListPrivilegeVO vo, DataRow dr, bool populateBaseVO)
        {
            if (populateBaseVO)
                this.populateBaseVO(vo, dr);

            foreach (DataColumn col in dr.Table.Columns)
            {
                // Every DBNull column is skipped before the switch, so null ids leave the earlier
                // field values in place and never reach the Guid casts.
                if (dr[col] != DBNull.Value)
                {
                    switch (col.ColumnName)
                    {
                        case "ID_9407":
                            vo.Id = (Guid)dr[col];
                            break;
                        case "ID_0096_ROLE":
                            // The role and the report list are built from their ids only; this
                            // method runs no query for them.
                            vo.Role = new Core.Values.RoleVO((Guid)dr[col]);
                            break;
                        case "ID_9404_REPORTLIST":
                            vo.ReportList = new ReportListVO((Guid)dr[col]);
                            break;
                    }
                }
            }
            // IsLoaded is true only when the base columns were filled as well.
            vo.IsLoaded = populateBaseVO;
        }

        /// <summary>
        /// Returns every privilege row with its base fields filled. An empty result gives an empty
        /// list, not null.
        /// </summary>
        public List<ReportListPrivilegeVO> list()
        {
            List<ReportListPrivilegeVO> reportlistprivilegeList = new List<ReportListPrivilegeVO>();
            DataSet ds = SqlHelper.ExecuteDataset("proc_T9407_REPORTLIST_PRIVILEGE_list", null, CommandType.StoredProcedure);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                ReportListPrivilegeVO reportlistprivilege = new ReportListPrivilegeVO();
                populateVO(reportlistprivilege, dr, true);
                reportlistprivilegeList.Add(reportlistprivilege);
            }

            return reportlistprivilegeList;
        }

        #endregion PROTECTED OR PUBLIC METHODS

        #region PRIVATE METHODS

        #endregion PRIVATE METHODS
        #endregion METHODS
    }
}
