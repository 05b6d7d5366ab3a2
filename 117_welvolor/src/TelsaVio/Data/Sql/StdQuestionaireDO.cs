/*
 * Reads and writes standard questionnaire definitions through stored procedures and maps each
 * result row onto a StdQuestionaireVO. find, listAvailable, listAll and listByDate all run a
 * procedure and pass each row to populateVO with populateBaseVO set to true. populateVO switches
 * on the column names present in the row, so a procedure that returns fewer columns simply leaves
 * the other properties at their defaults. save sends the VO's fields the other way, turning empty
 * strings, DateTime.MinValue and Guid.Empty into null, and copies the id that comes back from the
 * procedure into the VO.
 */
using System;
using System.Data;
using Microsoft.Data.SqlClient;
using System.Collections;
using System.Collections.Generic;
using TelsaVio.Core.Values;
using TelsaVio.Shared;
using welvolor.dalnetix.Core.Values;
namespace TelsaVio.Data.Sql
{
    /// <summary>Data Layer
    /// Generated from Rational XDE Toolset
    /// Class StdQuestionaireDO
    /// </summary>
    public class StdQuestionaireDO : BaseDO
    {
        private static StdQuestionaireDO _instance;
        /// <summary>
        /// The object is created lazily on first access and then shared. The constructor is public
        /// as well, so other instances can still be created directly.
        /// </summary>
        public static StdQuestionaireDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new StdQuestionaireDO();
                }
                return _instance;
            }
        }

        #region CONSTRUCTORS
        public StdQuestionaireDO()
        {
        }
        #endregion

        #region POPULATE METHODS
        /// <summary>
        /// Populate one VO object
        /// </summary>
        /// <param name="vo"></param>
        /// <param name="dr"></param>
        public void populateVO(StdQuestionaireVO vo, DataRow dr)
        {
            // Passes false for populateBaseVO, so the base fields are not filled and IsLoaded ends
            // up false.
            populateVO(vo, dr, false);
        }

        /// <summary>
        /// Populate one VO object
        /// </summary>
        /// <param name="vo"></param>
        /// <param name="dr"></param>
        public void populateVO(StdQuestionaireVO vo, DataRow dr, bool populateBaseVO)
        {
            // Walks the columns the result set actually contains. Columns the switch does not name
            // are ignored.
            foreach (DataColumn col in dr.Table.Columns)
            {
                // Null columns are skipped, so the matching property keeps whatever value it
                // already had.
                if (dr[col] != System.DBNull.Value)
                {
                    // Every non-null column is offered to populateBaseValueObject before the
                    // switch, so base-level columns and questionnaire columns are handled in the
                    // same pass.
                    if (populateBaseVO)
                        populateBaseValueObject(vo, col, dr);

                    switch (col.ColumnName)
                    {
                        case "ID_0300":
                            vo.Id = (System.Guid)dr[col];
                            break;
                        case "NAME_0300":
                            vo.Name = dr[col].ToString();
                            break;
                        case "KEY_0300":
                            vo.Key = dr[col].ToString();
                            break;
                        case "DESCR_0300":
                            vo.Description = dr[col].ToString();
                            break;
                        case "DATEACTIVEFROM_0300":
                            // The value is converted through its string form and then
                            // DateTime.Parse, which uses the current culture's date format.
                            vo.DateActiveFrom = dr[col].Equals(DBNull.Value) ? DateTime.MinValue : DateTime.Parse(dr[col].ToString());
                            break;
                        case "DATEACTIVETO_0300":
                            vo.DateActiveTo = dr[col].Equals(DBNull.Value) ? DateTime.MinValue : DateTime.Parse(dr[col].ToString());
                            break;
                        case "ACTIVE_0300":
                            // Any non-zero integer maps to true; for example, a stored 2 gives
                            // IsActive true. The column must hold an Int32, because the unboxing
                            // cast fails on any other type.
                            vo.IsActive = (Int32)dr[col] == 0 ? false : true;
                            break;
                        case "MANDATORY_0300":
                            vo.IsMandatory = (Int32)dr[col] == 0 ? false : true;
                            break;
                        case "CLOSED_0300":
                            vo.IsClosed = (Int32)dr[col] == 0 ? false : true;
                            break;
                        case "DATA_0300":
                            vo.XmlData = dr[col].ToString();
                            break;
                        case "ORGUNIT_IDLST_0300":
                            // The stored id list string is handed to parseIdList together with the
                            // VO type its entries should become.
                            vo.OrgUnits = parseIdList(dr[col].ToString(), typeof(OrgUnitVO));
                            break;
                        case "SPEC_IDLST_0300":
                            vo.Specializations = parseIdList(dr[col].ToString(), typeof(SpecializationVO));
                            break;
                        case "ACTTYPE_IDLST_0300":
                            vo.ActivityTypes = parseIdList(dr[col].ToString(), typeof(ActivityTypeVO));
                            break;
                        case "BEITYPE_IDLST_0300":
                            // BEITYPE and PERSINSTTYPE lists are both parsed as PersonTypeVO
                            // entries.
                            vo.GenericTypes = parseIdList(dr[col].ToString(), typeof(PersonTypeVO));
                            break;
                        case "PERSINSTTYPE_IDLST_0300":
                            vo.PersonInstitutionTypes = parseIdList(dr[col].ToString(), typeof(PersonTypeVO));
                            break;
                        case "VISITFREQUENCY_LST_0300":
                            // The frequency list is split on ';', the same separator save passes
                            // to buildList.
                            vo.Frequency = parseList(dr[col].ToString(), ';');
                            break;
                        case "ID_0023_QNRTYPE":
                            // Only the type id is known here, so the type VO is created from the
                            // id alone.
                            vo.StdQnrType = new StdQuestionaireTypeVO((Guid)dr[col]);
                            break;
                        case "SORDER_0300":
                            vo.Sorder = (Int32)dr[col];
                            break;
                        case "ALLOW_ATTACHMENTS":
                            string value = dr[col].ToString();
                            // Only the exact lower-case text "yes" gives true; "Yes" or "1" give
                            // false.
                            vo.AllowAddingAttachments = dr[col].ToString().Equals("yes");
                            break;
                    }
                }
            }
            // IsLoaded records whether base fields were filled, not whether any column matched.
            vo.IsLoaded = populateBaseVO;
        }
        #endregion

        #region FIND METHODS
        /// <summary>
        /// Find
        /// </summary>
        /// <param cref="StdQuestionaireVO" name="vo"></param>
        public bool find(StdQuestionaireVO vo)
        {
            // The lookup key is the Id already set on the VO that is passed in, and the same
            // object is filled in place.
            SqlParameter[] param = {
                                   SqlHelper.createSqlParameter("@ID_0300",
                                                    SqlDbType.UniqueIdentifier,
                                                    vo.Id)};
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0300_STDQUESTIONAIRE_find",
                                                    param,
                                                    CommandType.StoredProcedure,
                                                    300);
            // When no row is found the method returns false and the VO is left as it was. If more
            // than one row is returned, only the first is used.
            if (ds.Tables[0].Rows.Count == 0)
            {
                return false;
            }
            else
            {
                populateVO(vo, ds.Tables[0].Rows[0], true);
                return true;
            }


        }
        #endregion

        #region LIST METHODS
        /// <summary>
        /// List - Filtered with the availability of the questionnaire based on orgunits,specialty, activitytype & persontype
        /// </summary>
        public ArrayList listAvailable(DateTime pActiveDate, string pOrgUnitIdList, Guid pSpecializationId, Guid pActivityTypeId, Guid pUserPersonTypeId)
        {
            ArrayList _list = new ArrayList();
            // Guid.Empty filters are sent as null instead of the empty guid. The org unit list
            // travels as a single string of up to 8000 characters.
            SqlParameter[] param = { SqlHelper.createSqlParameter("@DATEACTIVE_0300", SqlDbType.DateTime, pActiveDate),
                                       SqlHelper.createSqlParameter("@OrgUnitIdList", SqlDbType.VarChar,8000, pOrgUnitIdList),
                                       SqlHelper.createSqlParameter("@ID_1001_SPECIALIZATION",SqlDbType.UniqueIdentifier,pSpecializationId.Equals(Guid.Empty) ? null:pSpecializationId),
                                       SqlHelper.createSqlParameter("@ID_0023_ACTTYPE",SqlDbType.UniqueIdentifier,pActivityTypeId.Equals(Guid.Empty) ? null:pActivityTypeId),
                                       SqlHelper.createSqlParameter("@ID_0023_PERSONTYPE_USER",SqlDbType.UniqueIdentifier,pUserPersonTypeId.Equals(Guid.Empty) ? null:pUserPersonTypeId)};

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0300_STDQUESTIONAIRE_list_Available_for_OrgUnitsList",
                                                    param,
                                                    CommandType.StoredProcedure,
                                                    300);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                StdQuestionaireVO item = new StdQuestionaireVO();
                populateVO(item, dr, true);
                _list.Add(item);
            }
            return _list;
        }
        #endregion

        #region SAVE METHODS
        /// <summary>
        /// Save
        /// </summary>
        /// <param cref="StdQuestionaireVO" name="vo"></param>
        /// <returns></returns>
        public bool save(StdQuestionaireVO pVO, UserVO pChangeUser)
        {
            // Order matters: the id must be the first parameter, because its output value is read
            // back from param[0] after the call.
            List<SqlParameter> param = new List<SqlParameter>();
            // InputOutput lets the procedure return the id it used, for example a newly assigned
            // one when the VO is new.
            param.Add(SqlHelper.createSqlParameter("@ID_0300", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id));
            // Empty strings become null. Name, Key and Description must not be null themselves,
            // because Equals is called on them.
            param.Add(SqlHelper.createSqlParameter("@NAME_0300", SqlDbType.NVarChar, 200, pVO.Name.Equals("") ? null : pVO.Name));
            param.Add(SqlHelper.createSqlParameter("@KEY_0300", SqlDbType.NVarChar, 20, pVO.Key.Equals("") ? null : pVO.Key));
            param.Add(SqlHelper.createSqlParameter("@DESCR_0300", SqlDbType.NVarChar, 1000, pVO.Description.Equals("") ? null : pVO.Description));
            // DateTime.MinValue stands for "no date" and is sent as null, which matches populateVO
            // leaving null columns at their default.
            param.Add(SqlHelper.createSqlParameter("@DATEACTIVEFROM_0300", SqlDbType.DateTime, pVO.DateActiveFrom == DateTime.MinValue ? null : pVO.DateActiveFrom));
            param.Add(SqlHelper.createSqlParameter("@DATEACTIVETO_0300", SqlDbType.DateTime, pVO.DateActiveTo == DateTime.MinValue ? null : pVO.DateActiveTo));
            // Booleans are stored as 0 or 1, the same Int32 form that populateVO reads back.
            param.Add(SqlHelper.createSqlParameter("@ACTIVE_0300", SqlDbType.Int, pVO.IsActive == false ? 0 : 1));
            param.Add(SqlHelper.createSqlParameter("@MANDATORY_0300", SqlDbType.Int, pVO.IsMandatory == false ? 0 : 1));
            param.Add(SqlHelper.createSqlParameter("@CLOSED_0300", SqlDbType.Int, pVO.IsClosed == false ? 0 : 1));
            // Id lists are serialized with buildIdList into strings of up to 1000 characters; the
            // last two lists below are sent without an explicit size.
            param.Add(SqlHelper.createSqlParameter("@ORGUNIT_IDLST_0300", SqlDbType.VarChar, 1000, buildIdList(pVO.OrgUnits)));
            param.Add(SqlHelper.createSqlParameter("@SPEC_IDLST_0300", SqlDbType.VarChar, 1000, buildIdList(pVO.Specializations)));
            param.Add(SqlHelper.createSqlParameter("@ACTTYPE_IDLST_0300", SqlDbType.VarChar, 1000, buildIdList(pVO.ActivityTypes)));
            param.Add(SqlHelper.createSqlParameter("@BEITYPE_IDLST_0300", SqlDbType.VarChar, 1000, buildIdList(pVO.GenericTypes)));
            // XmlData is sent unchanged, including an empty string.
            param.Add(SqlHelper.createSqlParameter("@DATA_0300", SqlDbType.NText, pVO.XmlData));
            // The change user's login name is recorded, and an empty name is sent as null.
            param.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName));
            param.Add(SqlHelper.createSqlParameter("@PERSINSTTYPE_IDLST_0300", SqlDbType.VarChar, buildIdList(pVO.PersonInstitutionTypes)));
            param.Add(SqlHelper.createSqlParameter("@VISITFREQUENCY_LST_0300", SqlDbType.VarChar, buildList(pVO.Frequency, ';')));
            // A missing questionnaire type or one with an empty id is sent as null.
            param.Add(SqlHelper.createSqlParameter("@ID_0023_QNRTYPE", SqlDbType.UniqueIdentifier, pVO.StdQnrType == null || pVO.StdQnrType.Id == Guid.Empty ? null : pVO.StdQnrType.Id));
            param.Add(SqlHelper.createSqlParameter("@SORDER_0300", SqlDbType.Int, pVO.Sorder));
            
            
            SqlHelper.ExecuteNonQuery("proc_T0300_STDQUESTIONAIRE_save",
                                        param.ToArray(),
                                        CommandType.StoredProcedure,
                                        300);

            // The id returned by the procedure is copied back so that the caller's VO holds the
            // stored id.
            pVO.Id = (System.Guid)param[0].Value;
           
            // Returns true whenever the procedure call completes.
            return true;
        }
        #endregion        

        public List<StdQuestionaireVO> listAll()
        {
            List<StdQuestionaireVO> _list = new List<StdQuestionaireVO>();


            // No filter parameters are passed, so the procedure's full list is mapped with base
            // fields included.
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0300_STDQUESTIONAIRE_list",
                                                    null,
                                                    CommandType.StoredProcedure,
                                                    300);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                StdQuestionaireVO item = new StdQuestionaireVO();
                populateVO(item, dr, true);
                _list.Add(item);
            }
            return _list;
        }

        public List<StdQuestionaireVO> listByDate(Guid pBU, DateTime pDateFrom, DateTime pDateTo)
        {
            List<StdQuestionaireVO> _list = new List<StdQuestionaireVO>();
            int idx = 0;
            SqlParameter[] param = new SqlParameter[3];
            // An empty business unit id is sent as null.
            param[idx++] = SqlHelper.createSqlParameter("@ID_0100_BU", ParameterDirection.Input, SqlDbType.UniqueIdentifier, pBU != System.Guid.Empty ? pBU : null);
            param[idx++] = SqlHelper.createSqlParameter("@DATE_FROM", ParameterDirection.Input, SqlDbType.DateTime, pDateFrom);
            // The upper bound is moved one day later, so a pDateTo at midnight reaches the
            // procedure as midnight of the following day.
            param[idx++] = SqlHelper.createSqlParameter("@DATE_TO", ParameterDirection.Input, SqlDbType.DateTime, pDateTo.AddDays(1));
            
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0300_STDQUESTIONAIRE_ListByDate",
                                                    param,
                                                    CommandType.StoredProcedure,
                                                    300);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                StdQuestionaireVO item = new StdQuestionaireVO();
                populateVO(item, dr, true);
                _list.Add(item);
            }
            return _list;
        }
    }
}
