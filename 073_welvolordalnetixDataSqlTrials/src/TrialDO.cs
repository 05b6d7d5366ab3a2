/*
 * Maps clinical trial rows (table 0305) into TrialVO objects, looks up one trial by id and lists
 * trials for a date range. find and ListForDates run stored procedures through SqlHelper and feed
 * rows to populateVO with base fields included. ResultDO uses the two-argument populateVO to fill
 * a trial nested in a joined result row. populateVO reads only the non-null columns it recognises,
 * so it works on both plain trial rows and wider joined rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.Trials;
using Microsoft.Data.SqlClient;

namespace welvolor.dalnetix.Data.Sql.Trials
{
    public class TrialDO : BaseDO
    {
        private static TrialDO _instance = null;

        private TrialDO()
        {
        }

        /// <summary>
        /// Created lazily on first read. The setter replaces the shared instance for every later
        /// caller.
        /// </summary>
        public static TrialDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new TrialDO();
                }
                return _instance;
            }
            set
            {
                _instance = value;
            }
        }


        /// <summary>
        /// Used for nested trials, as from ResultDO. It skips base fields and leaves IsLoaded
        /// false.
        /// </summary>
        public void populateVO(TrialVO vo, DataRow dr)
        {
            populateVO(vo, dr, false);
        }

        public void populateVO(TrialVO vo, DataRow dr, bool populateBaseVO)
        {
            foreach (DataColumn column in dr.Table.Columns)
            {
                // Null columns are skipped, so those properties keep their previous values.
                if (dr[column] != DBNull.Value)
                {
                    if (populateBaseVO)
                        populateBaseValueObject(vo, column, dr);

                    switch (column.ColumnName)
                    {
                        case "ID_0305":
                            vo.Id = (Guid)dr[column];
                            break;
                        case "NAME_0305":
                            vo.Name = dr[column].ToString();
                            break;
                        case "CODE_0305":
                            vo.Code = dr[column].ToString();
                            break;
                        case "DESCRIPTION_0305":
                            vo.Description = dr[column].ToString();
                            break;
                        case "OPENFROM_0305":
                            // Convert.ToDateTime returns a stored DateTime as is and parses a
                            // string with the current culture.
                            vo.OpenFrom = Convert.ToDateTime(dr[column]);
                            break;
                        case "OPENTO_0305":
                            vo.OpenTo = Convert.ToDateTime(dr[column]);
                            break;
                        case "RECRUITMENTFROM_0305":
                            vo.RecruitmentFrom = Convert.ToDateTime(dr[column]);
                            break;
                        case "RECRUITMENTTO_0305":
                            vo.RecruitmentTo = Convert.ToDateTime(dr[column]);
                            break;
                        case "ACTIVE_0305":
                            vo.Active = getBooleanValue(dr[column]);
                            break;
                        case "NOTIFYDOC_0305":
                            vo.NotifyDoctor = getBooleanValue(dr[column]);
                            break;
                        case "NOTIFYREP_0305":
                            vo.NotifyRep = getBooleanValue(dr[column]);
                            break;
                        case "ID_0607_PRODUCTGROUP":
                            // ProductGroup here and CostCenter below are id-only shells.
                            // ResultDO's PopulateWithAllObjects fills the cost center further from
                            // the same row.
                            vo.ProductGroup = new ProductGroupVO((Guid)dr[column]);
                            break;
                        case "TARGET_0305":
                            // Keeps only the first character of the text, so "AB" gives 'A'. An
                            // empty string throws IndexOutOfRangeException.
                            vo.Target = dr[column].ToString()[0];
                            break;
                        case "PSHARE_0305":
                            vo.Sharing = getBooleanValue(dr[column]);
                            break;
                        case "ID_0700_COSTCENTER":
                            vo.CostCenter = new CostCenterVO((Guid)dr[column]);
                            break;
                        case "PSHARE_LISTSPEC_0305":
                            vo.PShareListSpecializations = dr[column].ToString();
                            break;
                        case "INTERNAL_ORDER_0305":
                            vo.InternalOrder = dr[column].ToString();
                            break;
                        case "GLCODE_0305":
                            vo.InternalOrder = dr[column].ToString();
                            break;
                    }
                }
            }

            vo.IsLoaded = populateBaseVO;
        }


        /// <summary>
        /// Dates and the flag are passed as given, without the empty-to-null mapping used
        /// elsewhere. Returns an empty list when nothing matches.
        /// </summary>
        public List<TrialVO> ListForDates(DateTime pDateFrom, DateTime pDateTo, bool pHideDeactivated)
        {
            List<TrialVO> results = new List<TrialVO>();
            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            sqlParameters.Add(SqlHelper.createSqlParameter("@DATE_FROM", System.Data.SqlDbType.DateTime, pDateFrom));
            sqlParameters.Add(SqlHelper.createSqlParameter("@DATE_TO", System.Data.SqlDbType.DateTime, pDateTo));
            sqlParameters.Add(SqlHelper.createSqlParameter("@HIDE_DEACTIVATED", System.Data.SqlDbType.Bit, pHideDeactivated));

            DataSet dSet = SqlHelper.ExecuteDataset("proc_T0305_CLINICALTRIAL_list_for_dates", sqlParameters.ToArray(), CommandType.StoredProcedure, CommandTimeout);
            if (dSet == null || dSet.Tables.Count == 0 || dSet.Tables[0].Rows.Count == 0) return results;
            foreach (DataRow row in dSet.Tables[0].Rows)
            {
                TrialVO result = new TrialVO();
                populateVO(result, row, true);
                results.Add(result);
            }
            return results;
        }

        /// <summary>
        /// Looks up pVO.Id and fills pVO in place from the first row, with base fields. Returns
        /// false and leaves pVO untouched when no row comes back, and ignores any extra rows. pVO
        /// must not be null, since its Id is read first.
        /// </summary>
        public bool find(TrialVO pVO)
        {
            SqlParameter[] parameters = new SqlParameter[] { SqlHelper.createSqlParameter("@ID_0305", SqlDbType.UniqueIdentifier, pVO.Id) };
            DataSet dSet = SqlHelper.ExecuteDataset("proc_T0305_CLINICALTRIAL_find", parameters, CommandType.StoredProcedure, CommandTimeout);
            if (dSet == null || dSet.Tables.Count == 0 || dSet.Tables[0].Rows.Count == 0) return false;
            populateVO(pVO, dSet.Tables[0].Rows[0], true);
            return true;
        }

    }
}
