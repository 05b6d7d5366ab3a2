/*
 * Moves user profile values between the database and UserProfileValueVO objects, using stored
 * procedures called through SqlHelper. Every read runs a procedure and passes each result row to
 * populateVO. populateVO copies the non-null columns onto the VO, fills the linked profile item
 * from the same row, and decodes the value when that item is marked Encrypted. The save paths work
 * the other way: under the same Encrypted flag they encode the value, then send it with the other
 * fields as procedure parameters. Callers normally reach all of this through the shared Instance,
 * which is created on first read and can be replaced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using TelsaVio.Data;
using TelsaVio.Data.Sql;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;
using System.Data.Common;
using Microsoft.Data.SqlClient;
using welvolor.dalnetix.Common.Utils.Cryptography;
using welvolor.dalnetix.Data;

namespace welvolor.dalnetix.Data.Sql
{
    /// <summary>
    /// UserProfileValueDO
    /// </summary>
    public class UserProfileValueDO : BaseDO
    {
        /// <summary>
        /// Backing field for Instance. It stays null until Instance is first read or explicitly
        /// assigned.
        /// </summary>
        private static UserProfileValueDO _instance;

        /// <summary>
        /// UserProfileValueDO
        /// </summary>
        public UserProfileValueDO()
            : base()
        {
        }

        /// <summary>
        /// Creates the shared instance the first time it is read. The setter lets callers put a
        /// different instance in its place. Assigning null makes the next read create a new one.
        /// </summary>
        public static UserProfileValueDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new UserProfileValueDO();
                }
                return _instance;
            }
            set { _instance = value; }
        }

        /// <summary>
        /// populateVO
        /// </summary>
        /// <param name="pUPValueVO"></param>
        /// <param name="pRow"></param>
        public void populateVO(UserProfileValueVO pUPValueVO, DataRow pRow)
        {
            // Maps only the row's own columns. Because false is passed, populateBaseValueObject is
            // skipped and IsLoaded ends up false.
            populateVO(pUPValueVO, pRow, false);
        }

        /// <summary>
        /// Each column name that matches a case below is copied onto the VO. Columns with other
        /// names are ignored. A DBNull column leaves whatever the VO already held. When
        /// pPopulateBaseVO is true, each non-null column is first offered to
        /// populateBaseValueObject, whatever its name.
        /// </summary>
        public void populateVO(UserProfileValueVO pUPValueVO, DataRow pRow, bool pPopulateBaseVO)
        {
            foreach (DataColumn column in pRow.Table.Columns)
            {
                // Null columns are skipped here, so the direct (Guid) casts below never receive
                // DBNull.
                if (pRow[column] != System.DBNull.Value)
                {
                    if (pPopulateBaseVO) populateBaseValueObject(pUPValueVO, column, pRow);

                    switch (column.ColumnName)
                    {
                        case "ID_0142":
                            // A direct cast requires the column to hold a Guid. A column returned
                            // as a string would throw InvalidCastException here, unlike the
                            // columns further down, which are parsed through new Guid(ToString()).
                            pUPValueVO.Id = (Guid)pRow[column];
                            break;
                        case "ID_0141_UPITEM":
                            // Only the item's id is set here. The rest of the item is filled from
                            // this same row after the loop.
                            pUPValueVO.UPItem = new UserProfileItemVO(new Guid(pRow[column].ToString()));
                            break;
                        case "ID_0090_OWNER":
                            pUPValueVO.Owner = new UserVO(new Guid(pRow[column].ToString()));
                            break;
                        case "VALUE_0142":
                            pUPValueVO.Value = pRow[column].ToString();
                            break;
                        case "ID_9140_DATA":
                            pUPValueVO.Data = new UserProfileValueBinaryDataVO(new Guid(pRow[column].ToString()));
                            break;
                        case "NOTE_0142":
                            pUPValueVO.Note = pRow[column].ToString();
                            break;

                        case "ID_3055_CAR":
                            pUPValueVO.CarId = new Guid(pRow[column].ToString());
                            break;

                        case "ID_3800_PERIOD":
                            pUPValueVO.Period = new PeriodVO(new Guid(pRow[column].ToString()));
                            break;

                        case "ID_0220_EVENT":
                            pUPValueVO.EventId = (Guid)pRow[column];
                            break;
                        case "ID_0230_EVENTATTENDEE":
                            pUPValueVO.EventAttendeeId = (Guid)pRow[column];
                            break;
                        case "ID_0600_PRODUCT":
                            pUPValueVO.Product = new ProductVO((Guid)pRow[column]);
                            break;
                        case "ID_3002_EDENTRY":
                            pUPValueVO.EDEntryId = (Guid)pRow[column];
                            break;
                        case "ID_0680_G2N_DISCOUNT":
                            pUPValueVO.G2NDiscountId = (Guid)pRow[column];
                            break;
                        case "ID_0205_ACTIVITYTYPEDETAIL":
                            pUPValueVO.ActivityDetailId = (Guid)pRow[column];
                            break;
                        case "ID_9400_STANDARDREPORT":
                            pUPValueVO.ReportId = (Guid)pRow[column];
                            break;
                    }
                }
            }
            // IsLoaded mirrors pPopulateBaseVO, so only mapping with true marks the VO as loaded.
            // SaveValue reads this flag to decide whether it must fetch the item again.
            pUPValueVO.IsLoaded = pPopulateBaseVO;
            // Supplies an empty item when the row had no ID_0141_UPITEM column or held null there,
            // so the item mapper below always has a target.
            if (pUPValueVO.UPItem == null)
                pUPValueVO.UPItem = new UserProfileItemVO();
            // The item is populated from the same row, so its columns, including the one behind
            // Encrypted, must come back joined with the value columns for decoding to happen.
            UserProfileItemDO.Instance.populateVO(pUPValueVO.UPItem, pRow);
            // Decoding must come after the item is populated, because the Encrypted flag is read
            // from the item. Null or empty values are left unchanged.
            if (pUPValueVO.UPItem != null && pUPValueVO.UPItem.Encrypted && !string.IsNullOrEmpty(pUPValueVO.Value))
            {
                pUPValueVO.Value = Cipher.DecodeText(pUPValueVO.Value);
            }
            // Dirty tracking is switched on and then reset as the last step, so the assignments
            // made during population are cleared from the dirty state.
            pUPValueVO.MonitorDirty = true;
            pUPValueVO.ResetDirty();
        }

        /// <summary>
        /// Find
        /// </summary>
        /// <param name="pUPValueVO"></param>
        /// <returns></returns>
        public UserProfileValueVO Find(UserProfileValueVO pUPValueVO)
        {
            // The lookup uses pUPValueVO.Id only. With no matching row the result is null.
            // Otherwise the same instance that was passed in is filled, marked loaded and
            // returned.
            SqlParameter[] parameters = new SqlParameter[1];
            parameters[0] = SqlHelper.createSqlParameter("@ID_0142", SqlDbType.UniqueIdentifier, pUPValueVO.Id);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0142_UPVALUE_find", parameters, CommandType.StoredProcedure);
            if (ds.Tables[0].Rows.Count == 0) return null;
            populateVO(pUPValueVO, ds.Tables[0].Rows[0], true);
            return pUPValueVO;
        }

        /// <summary>
        /// List
        /// </summary>
        /// <returns></returns>
        public List<UserProfileValueVO> List()
        {
            List<UserProfileValueVO> resultList = new List<UserProfileValueVO>();
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0142_UPVALUE_list", null, CommandType.StoredProcedure);
            // With no rows the result is an empty list, never null.
            if (ds.Tables[0].Rows.Count == 0) return resultList;
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                UserProfileValueVO item = new UserProfileValueVO();
                populateVO(item, row, true);
                resultList.Add(item);
            }
            return resultList;
        }

        /// <summary>
        /// SaveValue
        /// </summary>
        /// <param name="pUPValue"></param>
        /// <param name="pChangeUser"></param>
        /// <returns></returns>
        public bool SaveValue(UserProfileValueVO pUPValue, UserVO pChangeUser)
        {
            // value holds the text actually sent. pUPValue.Value stays as plain text, so encoding
            // does not change the caller's Value.
            string value = pUPValue.Value;
            // A VO that was not loaded from the database may carry only an item id, so the item is
            // looked up to learn its Encrypted flag. The VO's UPItem is replaced by the result of
            // that lookup.
            if (!pUPValue.IsLoaded)
                pUPValue.UPItem = UserProfileItemDO.Instance.Find(pUPValue.UPItem);
            if (pUPValue.UPItem.Encrypted && !string.IsNullOrEmpty(pUPValue.Value))
            {
                value = Cipher.EncodeText(pUPValue.Value);
            }

            List<SqlParameter> parameters = new List<SqlParameter>();

            // The id goes in with direction InputOutput, so the procedure can write a value back
            // into this parameter.
            parameters.Add(SqlHelper.createSqlParameter("@ID_0142", System.Data.ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pUPValue.Id));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0141_UPITEM", SqlDbType.UniqueIdentifier, pUPValue.UPItem.Id));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier, getParameterValue(pUPValue.Owner)));
            // The value is limited to 4000 characters. When the item is encrypted, the encoded
            // text is what gets sent, so that text is the one measured against the limit.
            parameters.Add(SqlHelper.createSqlParameter("@VALUE_0142", SqlDbType.NVarChar, 4000, value));
            parameters.Add(SqlHelper.createSqlParameter("@ID_9140_DATA", SqlDbType.UniqueIdentifier, getParameterValue(pUPValue.Data)));
            parameters.Add(SqlHelper.createSqlParameter("@NOTE_0142", SqlDbType.NVarChar, pUPValue.Note));
            // pChangeUser and its LoginName must be non-null. An empty login name is sent as null.
            parameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName));
            parameters.Add(SqlHelper.createSqlParameter("@ID_3055_CAR", SqlDbType.UniqueIdentifier, getParameterValue(pUPValue.CarId)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_3800_PERIOD", SqlDbType.UniqueIdentifier, getParameterValue(pUPValue.Period)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0220_EVENT", SqlDbType.UniqueIdentifier, getParameterValue(pUPValue.EventId)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0230_EVENTATTENDEE", SqlDbType.UniqueIdentifier, getParameterValue(pUPValue.EventAttendeeId)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0600_PRODUCT", SqlDbType.UniqueIdentifier, getParameterValue(pUPValue.Product)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_3002_EDENTRY", SqlDbType.UniqueIdentifier, getParameterValue(pUPValue.EDEntryId)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0680_G2N_DISCOUNT", SqlDbType.UniqueIdentifier, getParameterValue(pUPValue.G2NDiscountId)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0205_ACTIVITYTYPEDETAIL", SqlDbType.UniqueIdentifier, getParameterValue(pUPValue.ActivityDetailId)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_9400_STANDARDREPORT", SqlDbType.UniqueIdentifier, getParameterValue(pUPValue.ReportId)));

            // The method returns true whenever the procedure call does not throw. Failures surface
            // only as exceptions.
            SqlHelper.ExecuteNonQuery("proc_T0142_UPVALUE_save", parameters.ToArray(), CommandType.StoredProcedure);
            return true;
        }

        /// <summary>
        /// SyncSave
        /// </summary>
        /// <param name="pUPValue"></param>
        /// <returns></returns>
        public bool SyncSave(UserProfileValueVO pUPValue)
        {
            // Unlike SaveValue, this does not look up the item, so UPItem must already be set with
            // the correct Encrypted flag. A null UPItem throws here.
            string value = pUPValue.Value;
            if (pUPValue.UPItem.Encrypted && !string.IsNullOrEmpty(pUPValue.Value))
                value = Cipher.EncodeText(pUPValue.Value);

            List<SqlParameter> parameters = new List<SqlParameter>();

            //1 paramter tabuľky
            parameters.Add(SqlHelper.createSqlParameter("@ID_0142", System.Data.ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pUPValue.Id));

            //Odkaz na vlastnosti polozky profilu
            parameters.Add(SqlHelper.createSqlParameter("@ID_0141_UPITEM", SqlDbType.UniqueIdentifier, pUPValue.UPItem.Id));

            //Odkaz na zdroj hodnoty
            parameters.Add(SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier, getParameterValue(pUPValue.Owner)));

            //Parametre
            parameters.Add(SqlHelper.createSqlParameter("@VALUE_0142", SqlDbType.NVarChar, 4000, value));
            parameters.Add(SqlHelper.createSqlParameter("@ID_9140_DATA", SqlDbType.UniqueIdentifier, getParameterValue(pUPValue.Data)));
            parameters.Add(SqlHelper.createSqlParameter("@NOTE_0142", SqlDbType.NVarChar, pUPValue.Note));

            // Audit fields are passed as given on the VO. These are presumably filled by
            // populateBaseValueObject when the VO was mapped from a row with base fields.
            parameters.Add(SqlHelper.createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, pUPValue.CreatedDate));
            parameters.Add(SqlHelper.createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, pUPValue.CreatedUser));
            parameters.Add(SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, pUPValue.ChangedDate));
            parameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pUPValue.ChangedUser));

            parameters.Add(SqlHelper.createSqlParameter("@ID_3055_CAR", SqlDbType.UniqueIdentifier, getParameterValue(pUPValue.CarId)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_3800_PERIOD", SqlDbType.UniqueIdentifier, getParameterValue(pUPValue.Period)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0220_EVENT", SqlDbType.UniqueIdentifier, getParameterValue(pUPValue.EventId)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0230_EVENTATTENDEE", SqlDbType.UniqueIdentifier, getParameterValue(pUPValue.EventAttendeeId)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0600_PRODUCT", SqlDbType.UniqueIdentifier, getParameterValue(pUPValue.Product)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_3002_EDENTRY", SqlDbType.UniqueIdentifier, getParameterValue(pUPValue.EDEntryId)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0680_G2N_DISCOUNT", SqlDbType.UniqueIdentifier, getParameterValue(pUPValue.G2NDiscountId)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0205_ACTIVITYTYPEDETAIL", SqlDbType.UniqueIdentifier, getParameterValue(pUPValue.ActivityDetailId)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_9400_STANDARDREPORT", SqlDbType.UniqueIdentifier, getParameterValue(pUPValue.ReportId)));

            // Flag is sent as a single character.
            parameters.Add(SqlHelper.createSqlParameter("@FLAG_0001", SqlDbType.Char, 1, pUPValue.Flag));

            // A different procedure from SaveValue's is called. The method returns true whenever
            // the call does not throw.
            SqlHelper.ExecuteNonQuery("proc_T0142_UPVALUE_save_sync", parameters.ToArray(), CommandType.StoredProcedure);
            return true;
        }

        /// <summary>
        /// SyncSave
        /// </summary>
        /// <param name="pData"></param>
        /// <returns></returns>
        public bool SyncSave(DataRow pData)
        {
            // Round trip example: a row whose item is Encrypted has its value decoded by
            // populateVO into plain text. The overload above then encodes it again before saving,
            // so encoded text goes back to the database.
            try
            {
                UserProfileValueVO pUPValue = new UserProfileValueVO();
                // true is passed so that base and audit fields are filled, because the save that
                // follows sends them.
                populateVO(pUPValue, pData, true);

                return SyncSave(pUPValue);
            }
            catch (Exception ex)
            {
                // The source row is attached to the exception under the key "Params" before it is
                // rethrown. The bare throw keeps the original stack trace.
                ex.Data.Add("Params", new DataRow[] { pData });
                throw;
            }
        }

        /// <summary>
        /// GetFirstValueForItem
        /// </summary>
        /// <returns></returns>
        public UserProfileValueVO GetFirstValueForItem(UserProfileValueVO pValue, bool isItemPredescor)
        {
            // The counter i fills the five parameter slots in order. Adding a parameter also means
            // enlarging the array.
            int i = 0;
            // The result is a new VO, not pValue. pValue only supplies the search keys.
            UserProfileValueVO vo = new UserProfileValueVO();
            SqlParameter[] parameters = new SqlParameter[5];

            // When isItemPredescor is true, the search uses the item's Predacessor id instead of
            // the item's own id. In that case UPItem.Predacessor must be set.
            parameters[i++] = SqlHelper.createSqlParameter("@ID_0141_UPITEM", SqlDbType.UniqueIdentifier, isItemPredescor ? getParameterValue(pValue.UPItem.Predacessor.Id) : getParameterValue(pValue.UPItem.Id));
            parameters[i++] = SqlHelper.createSqlParameter("@ID_3055_CAR", SqlDbType.UniqueIdentifier, getParameterValue(pValue.CarId));
            // The owner is sent under the name @ID_0090_USER here, while the save and key lookups
            // use @ID_0090_OWNER.
            parameters[i++] = SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, getParameterValue(pValue.Owner));
            parameters[i++] = SqlHelper.createSqlParameter("@ID_3800_PERIOD", SqlDbType.UniqueIdentifier, getParameterValue(pValue.Period));
            // pValue.UPGroup and its GroupType must be non-null. Their TypeKey narrows the search
            // to one group type.
            parameters[i++] = SqlHelper.createSqlParameter("@GROUPKEY", SqlDbType.NVarChar, pValue.UPGroup.GroupType.TypeKey);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0142_UPVALUE_findFirstValueForItem", parameters, CommandType.StoredProcedure);
            // If no row matches, the result is null. Otherwise only the first row is mapped.
            if (ds.Tables[0].Rows.Count == 0) return null;
            populateVO(vo, ds.Tables[0].Rows[0], true);
            return vo;
        }

        /// <summary>
        /// Finds one value by item key and target type. Car, user and period are optional and are
        /// passed through getParameterValue like the other nullable ids. Only the first returned
        /// row is used.
        /// </summary>
        public UserProfileValueVO GetValueForTargetAndItemKey(String pUPItemKey, 
            UserProfileGroupTypeVO.GroupTypeEnum pType, 
            Guid? pCarId = null,
            UserVO pUser = null,
            PeriodVO pPeriod = null)
        {
            int i = 0;
            UserProfileValueVO vo = new UserProfileValueVO();
            SqlParameter[] parameters = new SqlParameter[5];

            parameters[i++] = SqlHelper.createSqlParameter("@KEY_0141", SqlDbType.NVarChar, pUPItemKey);
            parameters[i++] = SqlHelper.createSqlParameter("@ID_3055_CAR", SqlDbType.UniqueIdentifier, getParameterValue(pCarId));
            parameters[i++] = SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier, getParameterValue(pUser));
            parameters[i++] = SqlHelper.createSqlParameter("@ID_3800_PERIOD", SqlDbType.UniqueIdentifier, getParameterValue(pPeriod));
            // The enum is turned into the string form the procedure expects by
            // UserProfileGroupTypeVO.TranslateEnumToString.
            parameters[i++] = SqlHelper.createSqlParameter("@TARGET_TYPE", SqlDbType.NVarChar, UserProfileGroupTypeVO.TranslateEnumToString(pType));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0142_UPVALUE_GetValueForTargetAndItemKey", parameters, CommandType.StoredProcedure);
            if (ds.Tables[0].Rows.Count == 0) return null;
            populateVO(vo, ds.Tables[0].Rows[0], true);
            return vo;
        }

        /// <summary>
        /// ListValuesFiltered
        /// </summary>
        public List<UserProfileValueVO> ListValuesFiltered(List<Guid> pItems, List<Guid> pCars, List<Guid> pUsers, List<Guid> pPeriods, List<Guid> pProfiles, List<Guid> pActivities, List<Guid> pReports)
        {
            // Each id list is turned into one string by buildIdListSQL and sent as NVarChar. The
            // procedure applies the filters.
            List<UserProfileValueVO> resultList = new List<UserProfileValueVO>();
            List<SqlParameter> parameters = new List<SqlParameter>();

            parameters.Add(SqlHelper.createSqlParameter("@ITEM_LIST", SqlDbType.NVarChar, BaseDO.buildIdListSQL(pItems, false)));
            parameters.Add(SqlHelper.createSqlParameter("@USER_LIST", SqlDbType.NVarChar, BaseDO.buildIdListSQL(pUsers, false)));
            parameters.Add(SqlHelper.createSqlParameter("@CAR_LIST", SqlDbType.NVarChar, BaseDO.buildIdListSQL(pCars, false)));
            parameters.Add(SqlHelper.createSqlParameter("@PERIOD_LIST", SqlDbType.NVarChar, BaseDO.buildIdListSQL(pPeriods, false)));
            // pProfiles is sent as @ENTRY_LIST.
            parameters.Add(SqlHelper.createSqlParameter("@ENTRY_LIST", SqlDbType.NVarChar, BaseDO.buildIdListSQL(pProfiles, false)));
            parameters.Add(SqlHelper.createSqlParameter("@ACTIVITY_LIST", SqlDbType.NVarChar, BaseDO.buildIdListSQL(pActivities, false)));
            parameters.Add(SqlHelper.createSqlParameter("@REPORT_LIST", SqlDbType.NVarChar, BaseDO.buildIdListSQL(pReports, false)));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0142_UPVALUE_List_Filtered", parameters.ToArray(), CommandType.StoredProcedure);
            // If the procedure returns no result set, the result is an empty list instead of an
            // indexing error.
            if (ds.Tables.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    UserProfileValueVO item = new UserProfileValueVO();
                    populateVO(item, row, true);
                    resultList.Add(item);
                }
            }
            return resultList;
        }

        /// <summary>
        /// Only pVO.Id is used. The row count that ExecuteNonQuery returns is stored in i but not
        /// checked, so the method returns true whenever the call does not throw.
        /// </summary>
        public Boolean delete(DynFldItemVO.ItemValue pVO, UserVO pChangeUser)
        {
            int i = 0;
            SqlParameter[] parameters = new SqlParameter[2];
            parameters[i++] = SqlHelper.createSqlParameter("@ID_0142", SqlDbType.UniqueIdentifier, pVO.Id);
            parameters[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);

            i = SqlHelper.ExecuteNonQuery("proc_T0142_UPVALUE_delete", parameters, CommandType.StoredProcedure);
            return true;
        }

        /// <summary>
        /// Removes the values linked to one entry id, with the same change-user rule as delete. It
        /// returns true whenever the call does not throw.
        /// </summary>
        public bool DeleteForEntry(Guid entryId, UserVO pChangeUser)
        {
            int i = 0;
            SqlParameter[] parameters = new SqlParameter[2];
            parameters[i++] = SqlHelper.createSqlParameter("@ID_3002_EDENTRY", SqlDbType.UniqueIdentifier, getParameterValue(entryId));
            parameters[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);

            i = SqlHelper.ExecuteNonQuery("proc_T0142_UPVALUE_DeleteForEntry", parameters, CommandType.StoredProcedure);
            return true;
        }
    }
}
