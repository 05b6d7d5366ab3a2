/*
 * Maps report-group item rows, which place a standard report in a group with a sort order, to
 * ReportGroupItemVO objects. populateVO copies the recognised columns. list runs the list
 * procedure, fills each item, then has StandardReportDO fill the linked report from the same row.
 * One shared object is reached through Instance.
 */
using System;
using System.Data;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values.Report;
using System.Collections.Generic;

namespace welvolor.dalnetix.Data.Sql.Report
{
    public class ReportGroupItemDO :BaseDO
    {
        #region VARIABLE DECLARATION
        //Used for singleton of this class
        private static ReportGroupItemDO _instance;

        /// <summary>
        /// Creates the object on first access and returns that same object on later calls.
        /// </summary>
        public static ReportGroupItemDO Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new ReportGroupItemDO();
                return _instance;
            }
        }
        #endregion VARIABLE DECLARATION

        #region CONSTRUCTORS

        public ReportGroupItemDO()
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
        public void populateVO(ReportGroupItemVO vo, DataRow dr)
        {
            populateVO(vo, dr, false);
        }

        public void populateVO(ReportGroupItemVO vo, DataRow dr, bool populateBaseVO)
        {
            if (populateBaseVO)
                this.populateBaseVO(vo, dr);

            foreach (DataColumn col in dr.Table.Columns)
            {
                // Every DBNull column is skipped before the switch, so null values leave fields at
                // their earlier values and never reach the casts below.
                if (dr[col] != DBNull.Value)
                {
                    switch (col.ColumnName)
                    {
                        case "ID_9403":
                            vo.Id = (Guid)dr[col];
                            break;
                        case "ID_9400_STANDARDREPORT":
                            // The linked report and group are built from their ids alone; this
                            // method runs no query for them.
                            vo.Report = new StandardReportVO((Guid)dr[col]);
                            break;
                        case "ID_9402_REPORTGROUP":
                            vo.ReportGroup = new ReportGroupVO((Guid)dr[col]);
                            break;
                        case "SORDER_9403":
                            vo.SOrder = (int)dr[col];
                            break;
                    }
                }
            }
            // IsLoaded is true only when the base columns were filled as well.
            vo.IsLoaded = populateBaseVO;
        }


        public List<ReportGroupItemVO> list()
        {
            List<ReportGroupItemVO> reportgroupitemList = new List<ReportGroupItemVO>();
            DataSet ds = SqlHelper.ExecuteDataset("proc_T9403_REPORTGROUPITEM_list", null, CommandType.StoredProcedure);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                ReportGroupItemVO reportgroupitem = new ReportGroupItemVO();
                populateVO(reportgroupitem, dr, true);
                // Hands the same row to StandardReportDO, so report columns returned alongside the
                // item can fill the Report object created above. This relies on the row having a
                // non-null ID_9400_STANDARDREPORT, or this call never set Report.
                StandardReportDO.Instance.populateVO(reportgroupitem.Report, dr, false);
                reportgroupitemList.Add(reportgroupitem);
            }

            return reportgroupitemList;
        }

        #endregion PROTECTED OR PUBLIC METHODS

        #region PRIVATE METHODS

        #endregion PRIVATE METHODS
        #endregion METHODS
    }
}
