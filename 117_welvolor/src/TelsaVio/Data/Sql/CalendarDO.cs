/*
 * Loads and saves calendar entries (a date with a caption, holiday and vacation flags and a person
 * name) through stored procedures, using one lazily created shared instance. populateVO copies the
 * non-null columns of a row onto a CalendarVO. ListHolidaysAndVacationsForYear runs the year query
 * and passes each row through populateVO with base data enabled. save sends the VO's fields and
 * reads the row's ID back from the first, input-output parameter.
 */
using TelsaVio.Core.Values;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Data;

namespace TelsaVio.Data.Sql
{
    public class CalendarDO : BaseDO
    {
        #region Singleton

        /// <summary>
        /// Shared instance, created on first access to Instance.
        /// </summary>
        static CalendarDO _instance;

        private CalendarDO()
        { }

        public static CalendarDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new CalendarDO();
                }
                return _instance;
            }
        }

        #endregion

        /// <summary>
        /// Fills without base data, so IsLoaded ends up false.
        /// </summary>
        public void populateVO(
             CalendarVO vo,
             DataRow dr)
        {
            populateVO(vo, dr, false);
        }

        /// <summary>
        /// Columns are matched by name and unknown ones are ignored; a DBNull column leaves the
        /// property at its previous value. IsLoaded ends up equal to populateBaseVO.
        /// </summary>
        public void populateVO(
            CalendarVO vo,
            DataRow dr,
            bool populateBaseVO)
        {
            foreach (DataColumn col in dr.Table.Columns)
            {
                if (dr[col] != DBNull.Value)
                {
                    //Populate revision data
                    if (populateBaseVO)
                    {
                        populateBaseValueObject(vo, col, dr);
                    }

                    switch (col.ColumnName)
                    {
                        case "ID_0203":
                            vo.Id = (Guid)dr[col];
                            break;
                        case "DATE_0203":
                            vo.Date = Convert.ToDateTime(dr[col]);
                            break;
                        case "CAPTION_0203":
                            vo.Caption = dr[col].ToString();
                            break;
                        case "ISHOLIDAY_0203":
                            vo.IsHoliday = Convert.ToBoolean(dr[col]);
                            break;
                        case "ISVACATION_0203":
                            vo.IsVacation = Convert.ToBoolean(dr[col]);
                            break;
                        case "PERSNAME_0203":
                            vo.PersonName = dr[col].ToString();
                            break;
                    }
                }
            }
            vo.IsLoaded = populateBaseVO;
        }

        /// <summary>
        /// The seven parameters are filled in a fixed order; the ID is at index 0 as input-output,
        /// and after the call pVO.Id is replaced by the value the procedure returns there. An empty
        /// login name is sent as null.
        /// </summary>
        public bool save(
            CalendarVO pVO,
            UserVO pChangeUser)
        {
            #region Serialize

            int i = 0;
            SqlParameter[] param = new SqlParameter[7];

            param[i++] = SqlHelper.createSqlParameter("ID_0203", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id);
            param[i++] = SqlHelper.createSqlParameter("DATE_0203", SqlDbType.DateTime, pVO.Date);
            param[i++] = SqlHelper.createSqlParameter("CAPTION_0203", SqlDbType.NVarChar, 255, pVO.Caption);
            // The booleans become 0 or 1 for the bit parameters.
            param[i++] = SqlHelper.createSqlParameter("ISHOLIDAY_0203", SqlDbType.Bit, Convert.ToInt16(pVO.IsHoliday));
            param[i++] = SqlHelper.createSqlParameter("ISVACATION_0203", SqlDbType.Bit, Convert.ToInt16(pVO.IsVacation));
            param[i++] = SqlHelper.createSqlParameter("PERSNAME_0203", SqlDbType.NVarChar, 255, pVO.PersonName);
            param[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName));

            #endregion

            SqlHelper.ExecuteNonQuery("proc_T0203_CALENDAR_save", param, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            pVO.Id = (Guid)param[0].Value;

            return true;
        }

        /// <summary>
        /// A null pYear is sent as a null parameter. The call uses a fixed timeout of 300 instead
        /// of COMMAND_TIMEOUT.
        /// </summary>
        public List<CalendarVO> ListHolidaysAndVacationsForYear(int? pYear)
        {
            SqlParameter year = SqlHelper.createSqlParameter("@YEAR", SqlDbType.Int, pYear);

            DataSet ds = SqlHelper.ExecuteDataset(
                "proc_T0203_CALENDAR_list_for_year",
                new SqlParameter[] { year },
                CommandType.StoredProcedure,
                300);

            List<CalendarVO> list = new List<CalendarVO>();

            // Without a dataset or result table the caller gets an empty list, not null.
            if (ds == null || ds.Tables.Count == 0)
            {
                return list;
            }

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                CalendarVO vo = new CalendarVO();
                // True also fills the base fields and marks each entry as loaded.
                populateVO(vo, dr, true);
                list.Add(vo);
            }

            return list;
        }
    }
}
