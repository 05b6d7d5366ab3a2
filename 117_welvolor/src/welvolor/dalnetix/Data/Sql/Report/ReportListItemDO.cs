/*
 * Maps report-list item rows, which place a report group in a report list with a sort order, to
 * ReportListItemVO objects. list reads all of them through one procedure and fills each row
 * together with its base fields. One shared object is reached through Instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values.Report;

namespace welvolor.dalnetix.Data.Sql.Report
{
    public class ReportListItemDO : BaseDO
    {
        #region VARIABLE DECLARATION
        //Used for singleton of this class
        private static ReportListItemDO _instance;

        /// <summary>
        /// Creates the object on first access and returns that same object afterwards.
        /// </summary>
        public static ReportListItemDO Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new ReportListItemDO();
                return _instance;
            }
        }
        #endregion VARIABLE DECLARATION

        #region CONSTRUCTORS

        public ReportListItemDO()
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
        public void populateVO(ReportListItemVO vo, DataRow dr)
        {
            // Fills only this type's own columns, leaving the base fields alone and IsLoaded
            // false.
            populateVO(vo, dr, false);
        }

        public void populateVO(ReportListItemVO vo, DataRow dr, bool populateBaseVO)
        {
            if (populateBaseVO)
                this.populateBaseVO(vo, dr);

            foreach (DataColumn col in dr.Table.Columns)
            {
                // Every DBNull column is skipped before the switch, so null values keep earlier
                // field values and never reach the casts.
                if (dr[col] != DBNull.Value)
                {
                    switch (col.ColumnName)
                    {
                        case "ID_9405":
                            vo.Id = (Guid)dr[col];
                            break;
                        case "ID_9404_REPORTLIST":
                            // The referenced list and group are built from their ids only; this
                            // method runs no query for them.
                            vo.ReportList = new ReportListVO((Guid)dr[col]);
                            break;
                        case "ID_9402_REPORTGROUP":
                            vo.ReportGroup = new ReportGroupVO((Guid)dr[col]);
                            break;
                        case "SORDER_9405":
                            // The cast needs the column to hold a 32-bit int; any other numeric
                            // type throws InvalidCastException.
                            vo.SOrder = (int)dr[col];
                            break;
                    }
                }
            }
            vo.IsLoaded = populateBaseVO;
        }

        /// <summary>
        /// Returns every item with IsLoaded true. An empty result gives an empty list.
        /// </summary>
        public List<ReportListItemVO> list()
        {
            List<ReportListItemVO> reportlistitemList = new List<ReportListItemVO>();
            DataSet ds = SqlHelper.ExecuteDataset("proc_T9405_REPORTLISTITEM_list", null, CommandType.StoredProcedure);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                ReportListItemVO reportlistitem = new ReportListItemVO();
                populateVO(reportlistitem, dr, true);
                reportlistitemList.Add(reportlistitem);
            }

            return reportlistitemList;
        }

        #endregion PROTECTED OR PUBLIC METHODS

        #region PRIVATE METHODS

        #endregion PRIVATE METHODS
        #endregion METHODS
    }
}
