/*
 * Stores and lists speed measurement results for users through stored procedures called via
 * SqlHelper, instead of the DataAccessBase commands the sibling classes use. Listing runs the
 * per-user procedure, maps each row with populateVO and then attaches one shared user object.
 * Saving sends a user id, a date and five float readings. Errors in either path are rethrown as
 * DataAccessException, and Instance returns one shared object.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Welvolor.Dalnetix.AdminTool.VO;
using Welvolor.Dalnetix.AdminTool.VO.Administration;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;

namespace Welvolor.Dalnetix.AdminTool.DAL
{
    public class SpeedMeasurementHistoryDO
    {
        #region singleton

        private static SpeedMeasurementHistoryDO instance;

        public static SpeedMeasurementHistoryDO Instance
        {
            get
            {
                // The object is created on first access, and every later call returns it.
                if (instance == null)
                    instance = new SpeedMeasurementHistoryDO();

                return instance;
            }
        }

        #endregion

        /// <summary>
        /// Returns the measurements stored for pUser.Id, each attached to the same UserVO.
        /// </summary>
        public List<SpeedMeasurementHistoryVO> ListMeasurementsForUser(UserVO pUser)
        {
            var result = new List<SpeedMeasurementHistoryVO>();
            // One UserVO carrying only the caller's name is built before the loop and shared by
            // every returned history. This line sits outside the try, so a null pUser throws
            // NullReferenceException without being wrapped.
            var user = new UserVO() {Name = pUser.Name};

            try
            {
                SqlParameter userParameter = SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.Int, pUser.Id);

                // The reader is in a using block, so it is disposed when the loop ends or when an
                // exception leaves the block.
                using (var reader = SqlHelper.ExecuteReader("proc_T4060_SPEED_MEASUREMENT_HISTORY_ListForUser", new SqlParameter[] { userParameter }, CommandType.StoredProcedure, 300, CommandBehavior.Default))
                {
                    if (reader.HasRows)
                    {
                        while (reader.Read())
                        {
                            var history = new SpeedMeasurementHistoryVO();
                            populateVO(history, reader);
                            // This replaces the id-only UserVO that populateVO built from
                            // ID_0090_USER, so the returned objects carry the caller's name
                            // instead.
                            history.User = user;
                            result.Add(history);
                        }
                    }
                }


            }
            catch (Exception e)
            {
                throw new DataAccessException(e.Message, e);
            }

            return result;
        }


        public void SaveMeasurement(SpeedMeasurementHistoryVO history)
        {
            try
            {
                var parameters = new List<SqlParameter>();
                // A history without a User passes null as the user id value.
                parameters.Add(SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.Int, history.User?.Id));
                parameters.Add(SqlHelper.createSqlParameter("@DATE_4060", SqlDbType.DateTime, history.Date));
                parameters.Add(SqlHelper.createSqlParameter("@DOWNLOAD_4KB_4060", SqlDbType.Float, history.Download4KB));
                parameters.Add(SqlHelper.createSqlParameter("@DOWNLOAD_64KB_4060", SqlDbType.Float, history.Download64KB));
                parameters.Add(SqlHelper.createSqlParameter("@DOWNLOAD_512KB_4060", SqlDbType.Float, history.Download512KB));
                parameters.Add(SqlHelper.createSqlParameter("@DOWNLOAD_2MB_4060", SqlDbType.Float, history.Download2MB));
                parameters.Add(SqlHelper.createSqlParameter("@UPLOAD_2MB_4060", SqlDbType.Float, history.Upload2MB));

                // The save procedure is executed without reading anything back, so the history
                // object is not changed.
                SqlHelper.ExecuteNonQuery("proc_T4060_SPEED_MEASUREMENT_HISTORY_Save", parameters, CommandType.StoredProcedure,300);
            }
            catch (Exception e)
            {
                throw new DataAccessException(e.Message, e);
            }
        }

        /// <summary>
        /// Populates a history
        /// </summary>
        /// <param name="vo">A vo to populate</param>
        /// <param name="pReader">The Data Reader</param>
        /// <returns>A history</returns>
        public SpeedMeasurementHistoryVO populateVO(SpeedMeasurementHistoryVO vo, System.Data.Common.DbDataReader pReader)
        {
            // Fills and returns the same vo that was passed in, mapping only the columns the
            // result has and skipping NULLs.
            foreach (System.Data.DataRow columnData in pReader.GetSchemaTable().Rows)
            {
                var columnName = columnData[0].ToString();
                if (pReader[columnName] != DBNull.Value)
                {
                    switch (columnName)
                    {
                        case "ID_0090_USER":
                            vo.User = new UserVO((int)pReader[columnName]);
                            break;

                        case "DATE_4060":
                            vo.Date = (DateTime)pReader[columnName];
                            break;

                        case "DOWNLOAD_4KB_4060":
                            // The value is converted through text, so any numeric column type ends
                            // up as a float; for example, 12.5 becomes "12.5" and then 12.5f. Both
                            // ToString and float.Parse use the current culture.
                            vo.Download4KB = float.Parse(pReader[columnName].ToString());
                            break;

                        case "DOWNLOAD_64KB_4060":
                            vo.Download64KB = float.Parse(pReader[columnName].ToString());
                            break;

                        case "DOWNLOAD_512KB_4060":
                            vo.Download512KB = float.Parse(pReader[columnName].ToString());
                            break;

                        case "DOWNLOAD_2MB_4060":
                            vo.Download2MB = float.Parse(pReader[columnName].ToString());
                            break;

                        case "UPLOAD_2MB_4060":
                            vo.Upload2MB = float.Parse(pReader[columnName].ToString());
                            break;
                    }
                }
            }
            return vo;
        }
    }
}
