/*
 * Maps rows of the user cycle plan item table onto UserCyclePlanItemVO objects and writes them
 * back through a save stored procedure. populateVO copies each non-null column it recognises onto
 * the value object. The DataRow overload of SyncSave runs populateVO with base fields enabled,
 * then passes the result to the VO overload. That overload builds the parameter list, runs the
 * procedure and copies the returned key back onto the object.
 */
using System;
using System.Collections.Generic;
using TelsaVio.Core;
using TelsaVio.Core.Values;
using System.Data;
using welvolor.dalnetix.Core.Values;

namespace TelsaVio.Data.Sql
{
    public class UserCyclePlanItemDO : BaseDO
    {
        #region Singleton

        private static UserCyclePlanItemDO _instance = null;

        public UserCyclePlanItemDO()
        {
        }

        /// <summary>
        /// Creates the shared instance on first read and returns that same object afterwards; the
        /// public constructor still lets callers make separate instances.
        /// </summary>
        public static UserCyclePlanItemDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new UserCyclePlanItemDO();
                }
                return _instance;
            }
        }

        #endregion

        #region Populate

        public void populateVO(UserCyclePlanItemVO vo, DataRow dr)
        {
            populateVO(vo, dr, false);
        }

        /// <summary>
        /// Walks every column of the row's table and skips DBNull, so those properties keep their
        /// previous values; column names with no case below are ignored. When populateBaseVO is
        /// true, the base mapping runs once for each non-null column, before the switch.
        /// </summary>
        public void populateVO(UserCyclePlanItemVO vo, DataRow dr, bool populateBaseVO)
        {
            foreach (DataColumn dc in dr.Table.Columns)
            {
                if (dr[dc] != DBNull.Value)
                {
                    if (populateBaseVO)
                    {
                        populateBaseValueObject(vo, dc, dr);
                    }

                    switch (dc.ColumnName)
                    {
                        case "ID_0214":
                            // Key columns are converted through their string form, so either a
                            // string or a Guid column works as long as the text is a valid Guid;
                            // other text makes the Guid constructor throw.
                            vo.Id = new Guid(dr[dc].ToString());
                            break;
                        case "ID_0010_PERSON":
                            vo.PersonId = new Guid(dr[dc].ToString());
                            break;
                        case "ID_0012_INSTITUTION":
                            vo.InstitutionId = new Guid(dr[dc].ToString());
                            break;
                        case "ID_0061_RATING":
                            vo.RatingId = new Guid(dr[dc].ToString());
                            break;
                        case "ID_0213_USER_CYCLE_PLAN":
                            vo.UserCyclePlanId = new Guid(dr[dc].ToString());
                            break;
                        case "ID_0023_STATUS":
                            vo.StatusId = new Guid(dr[dc].ToString());
                            break;
                        case "CURRENT_FREQ_0214":
                            // The text is changed to use a dot as decimal separator and parsed
                            // with the invariant culture, so a value rendered as "12,5" becomes
                            // "12.5" and parses as 12.5 under any thread culture.
                            vo.CurrentFreq = decimal.Parse(dr[dc].ToString().Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
                            break;
                        case "PROPOSED_FREQ_0214":
                            vo.ProposedFreq = decimal.Parse(dr[dc].ToString().Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
                            break;
                        case "CURRENT_RATING_0214":
                            vo.CurrentRating = dr[dc].ToString();
                            break;
                        case "PROPOSED_RATING_0214":
                            vo.ProposedRating = dr[dc].ToString();
                            break;
                        case "NOTE_0214":
                            vo.Note = dr[dc].ToString();
                            break;
                        default:
                            break;
                    }
                }
            }
            // IsLoaded follows the flag, not the data: after the two-argument overload it is false
            // even when columns were copied.
            vo.IsLoaded = populateBaseVO;
        }

        #endregion

        #region Save

        /// <summary>
        /// Sends every field of the object to the save procedure and returns true once it
        /// completes; a database error comes out as an exception, never as false.
        /// </summary>
        public Boolean SyncSave(UserCyclePlanItemVO pVO)
        {
            List<Microsoft.Data.SqlClient.SqlParameter> parameters = new List<Microsoft.Data.SqlClient.SqlParameter>();
            // This parameter must stay first in the list, because its InputOutput value is read
            // back by index after the procedure runs.
            parameters.Add(SqlHelper.createSqlParameter("@ID_0214", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0213_USER_CYCLE_PLAN", SqlDbType.UniqueIdentifier, pVO.UserCyclePlanId));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0010_PERSON", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(pVO.PersonId)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0012_INSTITUTION", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(pVO.InstitutionId)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0061_RATING", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(pVO.RatingId)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0023_STATUS", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(pVO.StatusId)));
            parameters.Add(SqlHelper.createSqlParameter("@CURRENT_RATING_0214", SqlDbType.NVarChar, 50, BaseDO.getParameterValue(pVO.CurrentRating)));
            parameters.Add(SqlHelper.createSqlParameter("@PROPOSED_RATING_0214", SqlDbType.NVarChar, 50, BaseDO.getParameterValue(pVO.ProposedRating)));
            parameters.Add(SqlHelper.createSqlParameter("@CURRENT_FREQ_0214", SqlDbType.Decimal, BaseDO.getParameterValue(pVO.CurrentFreq)));
            // When ProposedFreq has no value, null itself is passed instead of going through
            // getParameterValue.
            parameters.Add(SqlHelper.createSqlParameter("@PROPOSED_FREQ_0214", SqlDbType.Decimal, pVO.ProposedFreq.HasValue ? BaseDO.getParameterValue(pVO.ProposedFreq) : null));
            // Size -1 declares the note as NVARCHAR(MAX).
            parameters.Add(SqlHelper.createSqlParameter("@NOTE_0214", SqlDbType.NVarChar, -1, BaseDO.getParameterValue(pVO.Note)));
            parameters.Add(SqlHelper.createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, pVO.CreatedDate));
            parameters.Add(SqlHelper.createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, pVO.CreatedUser));
            parameters.Add(SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, pVO.ChangedDate));
            parameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pVO.ChangedUser));
            parameters.Add(SqlHelper.createSqlParameter("@FLAG_0001", SqlDbType.Char, 1, pVO.Flag));
            parameters.Add(SqlHelper.createSqlParameter("@ORIGIN_0001", SqlDbType.Char, 1, pVO.convertOriginToChar(pVO.Origin)));
            SqlHelper.ExecuteNonQuery("proc_T0214_USER_CYCLE_PLAN_ITEM_save_sync", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // Copies the key returned by the procedure onto the object so the caller sees the
            // stored identifier; the cast throws if the output value is not a Guid.
            pVO.Id = (Guid)parameters[0].Value;
            return true;
        }

        /// <summary>
        /// Builds a fresh value object from the row, base fields included, and saves it through the
        /// other overload.
        /// </summary>
        public Boolean SyncSave(DataRow pData)
        {
            UserCyclePlanItemVO vo = null;
            try
            {
                vo = new UserCyclePlanItemVO();
                populateVO(vo, pData, true);
                return SyncSave(vo);
            }
            catch (Exception ex)
            {
                // Attaches the row being saved to the exception under the key "Params" and
                // rethrows with the original stack trace intact.
                ex.Data.Add("Params", new[] { pData });
                throw;
            }
        }

        #endregion
    }
}
