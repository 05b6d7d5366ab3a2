/*
 * Loads user detail records, such as card, licence plate and personal numbers, into UserDetailsVO
 * objects. populateVO maps a single row. List and findForUser run stored procedures, map each row,
 * and then fill the attached photo and the validity fields from that same row.
 */
using System;
using System.Collections.Generic;
using TelsaVio.Core;
using TelsaVio.Core.Values;
using System.Data;
using Microsoft.Data.SqlClient;

namespace TelsaVio.Data.Sql
{    
    public class UserDetailsDO : BaseDO
    {

        #region Singleton

        private static UserDetailsDO _instance = null;

        public UserDetailsDO()
        {
        }

        /// <summary>
        /// Created on first read and reused afterwards; the static findForUser goes through it to
        /// reach populateVO.
        /// </summary>
        public static UserDetailsDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new UserDetailsDO();
                }
                return _instance;
            }
        }
        #endregion

        #region Populate

        public void populateVO(UserDetailsVO vo, DataRow dr)
        {
            populateVO(vo, dr, false);
        }
        
        /// <summary>
        /// Reads validity fields with the "0094" column suffix first, then the optional base
        /// fields, then each non-null column by name; unknown columns are ignored.
        /// </summary>
        public void populateVO(UserDetailsVO vo, DataRow dr, Boolean populateBaseVO)
        {
            populateValidity(vo, dr, "0094");

            if (populateBaseVO)
            {
                base.populateBaseVO(vo, dr);
            }
            foreach (DataColumn dc in dr.Table.Columns)
            {
                if (dr[dc] != DBNull.Value)
                {
                    switch (dc.ColumnName)
                    {
                        case "ID_0094":
                            // These casts need the column to already hold a Guid and throw
                            // otherwise, unlike the string parsing in UserCyclePlanItemDO.
                            vo.Id = (Guid)dr[dc];
                            break;
                        case "ID_0090_OWNER":
                            // Only the owner id is set here; findForUser later replaces this
                            // object with the user the caller passed in.
                            vo.User = new UserVO((Guid)dr[dc]);
                            break;
                        case "CARDNUMBER_0094":
                            vo.CreditCardNo = dr[dc].ToString();
                            break;
                        case "CARNUMBERPLATE_0094":
                            vo.CarLicenceNo = dr[dc].ToString();
                            break;
                        case "PERSONALNUMBER_0094":
                            vo.PersonalNo = dr[dc].ToString();
                            break;
                        case "STARTDATE_0094":
                            vo.StartDate = base.getDateTimeValue(dr[dc]);
                            break;
                        case "NOTE_0094":
                            vo.Note = dr[dc].ToString();
                            break;
                        case "ID_0006_PHOTO":
                            // The photo starts as an id-only object; List and findForUser fill in
                            // the rest from the same row.
                            vo.Photo = new BinaryDataVO((Guid)dr[dc]);
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        #endregion

        #region List

        public List<UserDetailsVO> List()
        {
            List<UserDetailsVO> list = new List<UserDetailsVO>();

            // No parameters are passed; a result with no tables gives an empty list, not an error.
            DataSet rsData = SqlHelper.ExecuteDataset("proc_T0094_USERDETAIL_list", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (rsData.Tables.Count == 0) return list;
            foreach (DataRow dr in rsData.Tables[0].Rows)
            {
                UserDetailsVO vo = new UserDetailsVO();
                populateVO(vo, dr);

                if (vo.Photo != null)
                {
                    BinaryDataDO.Instance.populateVO(vo.Photo, dr, false);
                }

                // Validity is read a second time here with the "0001" suffix, after populateVO has
                // already read it with "0094".
                BaseDO.Instance.populateValidity(vo, dr, "0001");

                list.Add(vo);
            }
            return list;
        }
        #endregion

        #region OTHER

        /// <summary>
        /// Returns the detail record for the given user, or null when the first result table has no
        /// rows; when there are several rows, only the first is used.
        /// </summary>
        public static UserDetailsVO findForUser(UserVO pUser)
        {
            SqlParameter[] param = new SqlParameter[1];
            param[0] = SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier, pUser.Id);
            DataSet rsData = SqlHelper.ExecuteDataset("proc_T0094_USERDETAIL_find_for_User", param, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (rsData.Tables[0].Rows.Count == 0) return null;

            UserDetailsVO vo = new UserDetailsVO();
            DataRow dr = rsData.Tables[0].Rows[0];
            Instance.populateVO(vo, dr);

            if (vo.Photo != null)
            {
                BinaryDataDO.Instance.populateVO(vo.Photo, dr, false);
            }

            BaseDO.Instance.populateValidity(vo, dr, "0001");
            // Replaces the id-only user built from the owner column with the object the caller
            // supplied.
            vo.User = pUser;

            return vo;
        }

        #endregion

    }
}
