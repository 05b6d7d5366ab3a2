/*
 * Reads report-server setting rows through stored procedures into RSSettingVO objects. list and
 * find run a procedure, then hand each row to populateVO. populateVO copies every recognised,
 * non-null column by name onto the VO and ignores all other columns. Instance hands out one shared
 * object created on first use, though the public constructor still allows separate ones.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Microsoft.Data.SqlClient;

using TelsaVio.Data.Sql;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values.Report;

namespace welvolor.dalnetix.Data.Sql.Report
{
    public class RSSettingDO : BaseDO
    {
        private static RSSettingDO _instance;
        /// <summary>
        /// Created on the first read and returned on each later read.
        /// </summary>
        public static RSSettingDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new RSSettingDO();
                }

                return _instance;
            }
        }

        public RSSettingDO()
            : base()
        {
        }

        #region populateVO

        public void populateVO(RSSettingVO vo, DataRow dr)
        {
            this.populateVO(vo, dr, false);
        }

        /// <summary>
        /// Maps by column name, so the result set may carry extra columns or miss some; unmatched
        /// properties keep their current values.
        /// </summary>
        public void populateVO(RSSettingVO vo, DataRow dr, bool populateBaseVO)
        {
            if (populateBaseVO) 
                this.populateBaseVO(vo, dr);

            foreach (DataColumn dc in dr.Table.Columns)
            {
                // NULL cells are skipped rather than assigned, so a NULL column leaves the VO's
                // existing value in place.
                if (dr[dc] != DBNull.Value)
                {
                    switch (dc.ColumnName)
                    {
                        case "ID_9401":
                            vo.Id = (Guid)dr[dc];
                            break;
                        case "NAME_9401":
                            vo.Name = dr[dc].ToString();
                            break;
                        case "SERVERURL_9401":
                            vo.ServerUrl = dr[dc].ToString();
                            break;
                        case "USERENC_9401":
                            vo.UserEncoded = dr[dc].ToString();
                            break;
                        case "PWDENC_9401":
                            vo.PwdEncoded = dr[dc].ToString();
                            break;
                        case "DOMAINENC_9401":
                            vo.DomainEncoded = dr[dc].ToString();
                            break;
                        case "MOBILEPROXYURL_9401":
                            // Unlike the ToString calls above, this direct cast needs the column
                            // to come back as a string.
                            vo.MobileReportProxyUrl = (string)dr[dc];
                            break;
                    }
                }
            }

            // IsLoaded follows the flag, so the two-argument overload leaves a populated VO marked
            // as not loaded.
            vo.IsLoaded = populateBaseVO;
        }

        #endregion

        public List<RSSettingVO> list()
        {
            List<RSSettingVO> list = new List<RSSettingVO>(); ;
            // Runs the list procedure without parameters and builds one fully loaded VO per row of
            // the first table.
            DataSet result = SqlHelper.ExecuteDataset("proc_T9401_RSSETTING_list", null, CommandType.StoredProcedure);

            foreach (DataRow dr in result.Tables[0].Rows)
            {
                RSSettingVO vo = new RSSettingVO();
                this.populateVO(vo, dr, true);
                list.Add(vo);
            }

            return list;
        }

        /// <summary>
        /// vo.Id is the input; with no matching row the VO is untouched and false is returned,
        /// otherwise the first row fills it in place.
        /// </summary>
        public bool find(RSSettingVO vo)
        {
            SqlParameter[] arParms = new SqlParameter[] { 
                SqlHelper.createSqlParameter("@ID_9401", SqlDbType.UniqueIdentifier, vo.Id), 
            };

            DataSet result = SqlHelper.ExecuteDataset("proc_T9401_RSSETTING_find", arParms, CommandType.StoredProcedure);

            if (result.Tables[0].Rows.Count == 0)
                return false;

            populateVO(vo, result.Tables[0].Rows[0], true);

            return true;
        }
    }
}
