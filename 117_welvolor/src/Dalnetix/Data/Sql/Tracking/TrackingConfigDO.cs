/*
 * Loads tracking configuration records through stored procedures and maps rows to
 * TrackingConfigVO, parsing the stored configuration text into an XmlDocument. One shared
 * instance, created on first access, serves every caller. findForUserAndDate and
 * ListTrackingConfigs both map rows through populateVO with base fields enabled, which also marks
 * each object as loaded. search returns its raw DataSet unmapped.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using dalnetix.Core.Values.Tracking;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;
using SqlHelper = TelsaVio.Data.Sql.SqlHelper;
using System.Xml;
using welvolor.dalnetix.Core.Values;

namespace dalnetix.Data.Sql.Tracking
{
    public class TrackingConfigDO : TelsaVio.Data.Sql.BaseDO
    {
        private static TrackingConfigDO _instance;

        /// <summary>
        /// Created on first access; the private constructor makes this property the only way to get
        /// an instance.
        /// </summary>
        public static TrackingConfigDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new TrackingConfigDO();
                }
                return _instance;
            }
        }

        private TrackingConfigDO()
        {
        }

        /// <summary>
        /// Short form that skips base fields and so leaves IsLoaded false.
        /// </summary>
        public void populateVO(TrackingConfigVO vo, DataRow dr)
        {
            populateVO(vo, dr, false);
        }

        /// <summary>
        /// Recognised columns set their property and DB nulls are skipped, so those properties keep
        /// their previous values; unknown columns are ignored.
        /// </summary>
        public void populateVO(TrackingConfigVO vo, DataRow dr, bool populateBaseVO)
        {
            foreach (DataColumn column in dr.Table.Columns)
            {
                if (dr[column] != DBNull.Value)
                {
                    if (populateBaseVO)
                        populateBaseValueObject(vo, column, dr);
                    switch (column.ColumnName)
                    {
                        case "ID_0120":
                            vo.Id = (Guid)dr[column];
                            break;
                        case "CAPTION_0120":
                            vo.Caption = dr[column].ToString();
                            break;
                        case "DESC_0120":
                            vo.Description = dr[column].ToString();
                            break;
                        case "ID_3800_PERIOD":
                            vo.Period = new PeriodVO((Guid)dr[column]);
                            break;
                        case "DATA_0120":
                            // LoadXml throws if the stored text is not well-formed XML, which
                            // stops mapping of the whole row.
                            XmlDocument _configData = new XmlDocument();
                            _configData.LoadXml(dr[column].ToString());
                            vo.Data = _configData;
                            break;
                        default:
                            break;
                    }
                }
            }
            // IsLoaded mirrors only whether base fields were requested, not whether any column
            // matched.
            vo.IsLoaded = populateBaseVO;
        }

        public bool findForUserAndDate(TrackingConfigVO vo, UserVO pUser, DateTime pDate)
        {
            List<SqlParameter> _paramList = new List<SqlParameter>();
            // A missing user goes as a null value instead of dereferencing Id.
            _paramList.Add(SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, pUser == null ? null : getParameterValue(pUser.Id)));
            _paramList.Add(SqlHelper.createSqlParameter("@DATE", SqlDbType.DateTime, getParameterValue(pDate)));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0120_SEARCHCONFIG_list_TRACKING", _paramList.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);

            // The bool reports whether a config exists. When the procedure returns several rows,
            // only the first fills the caller's vo in place.
            if (ds.Tables[0].Rows.Count == 0)
            {
                return false;
            }

            populateVO(vo, ds.Tables[0].Rows[0], true);

            return true;
        }

        public DataSet search(List<TrackingConfigFieldVO> pFields, TrackingDiaryVO pDiary)
        {
            List<SqlParameter> _paramList = new List<SqlParameter>();
            _paramList.Add(SqlHelper.createSqlParameter("@ID_3050_DIARY", SqlDbType.UniqueIdentifier, getParameterValue(pDiary)));
            // The fields go as one text value with size -1, so a long list is not cut.
            _paramList.Add(SqlHelper.createSqlParameter("@FIELDS", SqlDbType.NVarChar, -1, buildIdList(pFields, "Key")));

            return SqlHelper.ExecuteDataset("proc_T0120_SEARCHCONFIG_search_TRACKING", _paramList.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }

        public List<TrackingConfigVO> ListTrackingConfigs()
        {
            List<TrackingConfigVO> ret = new List<TrackingConfigVO>();
            
            // The procedure takes no parameters, so null is passed for the array.
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0120_SEARCHCONFIG_list_TRACKING_for_AT", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            // An empty first table gives an empty list; otherwise every row becomes one loaded
            // config.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count == 0)
            {
                return ret;
            }

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                TrackingConfigVO _row = new TrackingConfigVO();
                populateVO(_row, dr, true);

                ret.Add(_row);
            }

            return ret;
        }
    }
}
