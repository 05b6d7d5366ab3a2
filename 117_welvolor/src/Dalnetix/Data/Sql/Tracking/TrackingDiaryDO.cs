/*
 * Moves diary, entry, value and balance records between SQL Server stored procedures and their
 * value objects. Read methods build SqlParameters, run one named procedure through SqlHelper, then
 * copy each DataRow into a value object, either through PopulateVO or through the private populate
 * helpers that walk every column and skip DBNull. Save, sync and delete methods send an
 * input-output ID parameter and copy whatever the procedure leaves there back into the object's
 * Id. Diary status is stored as text and converted by mapStatusKey and mapStatusEnum. loadEntries
 * fills the diary's EntryDictionary and saveEntries walks it, so entries must be loaded or built
 * before they are saved.
 */
using Dalnetix.Core.Values;
using dalnetix.Core.Values.Tracking;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Data.Sql;
using Microsoft.Data.SqlClient;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System;

namespace dalnetix.Data.Sql.Tracking
{
    /// <summary>
    /// Data object for the diary table that also reads and writes the entry, value and balance rows
    /// tied to a diary. Each public method runs one stored procedure per call, except saveEntries,
    /// which calls one save per entry and per value.
    /// </summary>
    public class TrackingDiaryDO : BaseDOgeneric<TrackingDiaryDO, TrackingDiaryVO>
    {
        protected override string TableName
        {
            // The number 3050 is also the suffix on this table's column and parameter names, such
            // as ID_3050 and STATUS_3050.
            get { return "TRACKINGDIARY"; }
        }

        protected override int TableNo
        {
            get { return 3050; }
        }

        /// <summary>
        /// Called with one column name and its value; columns not listed in the switch are ignored.
        /// Each case casts value directly, so a value of another runtime type throws
        /// InvalidCastException. For example, STARTKM_3054 must arrive as a boxed int, not a long.
        /// </summary>
        public override void PopulateColumn(TrackingDiaryVO vo, string columnName, object value)
        {
      
            switch (columnName)
            {
                case "ID_3050":
                    vo.Id = (Guid)value; break;
                case "ID_3051_PERIOD":
                    // Period and Car are set as objects holding only the Id; listForCar completes
                    // them from the same row.
                    vo.Period = new TrackingPeriodVO((Guid)value); break;
                case "ID_3055_CAR":
                    vo.Car = new CarVO((Guid)value); break;
                case "STATUS_3050":
                    // The stored text is turned into the enum by mapStatusKey; text it does not
                    // know becomes Unknown.
                    vo.Status = mapStatusKey(value.ToString()); break;
                case "REOPENEDTO_3050":
                    vo.ReopenedTo = getDateTimeValue(value); break;
                // These balance columns (3054 suffix) arrive in the diary row and are written back
                // one at a time by updateStartKm and the other update methods below.
                case "STARTKM_3054":
                    vo.StartKm = (int)value; break;
                case "STARTTANKVOLUME_3054":
                    vo.StartTankVolume = (double?)value; break;
                case "ENDTANKVOLUME_3054":
                    vo.EndTankVolume = (double?)value; break;
                case "KMBONUS_3054":
                    vo.KilometerBonus = (double?)value; break;

            }

        }

        /// <summary>
        /// Looks up the diary for the car inside pCarAndDriver and the given period, and fills _vo
        /// from the result. A null pCarAndDriver, a null Car, or a null pPeriod sends a null value
        /// for that parameter instead of throwing.
        /// </summary>
        public bool find(TrackingDiaryVO _vo, CarAndDriverVO pCarAndDriver, TrackingPeriodVO pPeriod)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@ID_3055_CAR", SqlDbType.UniqueIdentifier, pCarAndDriver == null || pCarAndDriver.Car == null ? null : getParameterValue(pCarAndDriver.Car.Id)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_3051_PERIOD", SqlDbType.UniqueIdentifier, pPeriod == null ? null : getParameterValue(pPeriod.Id)));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T3050_TRACKINGDIARY_find_for_Car_And_Period", parameters.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);

            // An empty first table means no diary matched; false is returned and _vo is left
            // unchanged.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count == 0)
            {
                return false;
            }
            
            // Only the first row is read; any further rows the procedure returns are ignored.
            DataRow dr = ds.Tables[0].Rows[0];

            PopulateVO(_vo, dr, true);

            return true;
        }

        /// <summary>
        /// Same lookup as the overload above, but the CarVO itself is handed to getParameterValue,
        /// where the other overload hands over Car.Id.
        /// </summary>
        public bool find(TrackingDiaryVO _vo, CarVO pCar, TrackingPeriodVO pPeriod)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@ID_3055_CAR", SqlDbType.UniqueIdentifier, getParameterValue(pCar)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_3051_PERIOD", SqlDbType.UniqueIdentifier, pPeriod == null ? null : getParameterValue(pPeriod.Id)));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T3050_TRACKINGDIARY_find_for_Car_And_Period", parameters.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count == 0)
            {
                return false;
            }
            
            DataRow dr = ds.Tables[0].Rows[0];

            PopulateVO(_vo, dr, true);

            return true;
        }

        /// <summary>
        /// Returns every diary for the car, each with its period, that period's nested Period and
        /// its car filled from the same joined row. The result is never null; no match gives an
        /// empty list.
        /// </summary>
        public List<TrackingDiaryVO> listForCar(CarVO pCar)
        {
            List<TrackingDiaryVO> lDiaries = new List<TrackingDiaryVO>();

            List<SqlParameter> parameters = new List<SqlParameter>();
            // A null pCar sends a null car parameter rather than throwing.
            parameters.Add(SqlHelper.createSqlParameter("@ID_3055_CAR", SqlDbType.UniqueIdentifier, pCar == null ? null : getParameterValue(pCar.Id)));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T3050_TRACKINGDIARY_list_for_Car", parameters.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count == 0)
            {
                return lDiaries;
            }

            foreach (DataRow row in ds.Tables[0].Rows)
            {
                TrackingDiaryVO vo = new TrackingDiaryVO();
                PopulateVO(vo, row, true);

                // The objects that PopulateColumn created holding only an Id are completed here
                // from the same row, so the procedure's result must carry the period and car
                // columns as well. A null Period skips both period steps, and the nested Period
                // step also needs Period.Period to be set.
                if (vo.Period != null)
                    TrackingPeriodDO.Instance.populateVO(vo.Period, row, true);
                if (vo.Period != null && vo.Period.Period != null)
                   PeriodDO.Instance.populatePeriodVO(vo.Period.Period, row, true);
                if (vo.Car != null)
                    CarDO.Instance.PopulateVO(vo.Car, row, true);

                lDiaries.Add(vo);
            }
          
            return lDiaries;
        }
        /// <summary>
        /// Returns the procedure's DataSet as it is, with no mapping into value objects. The period
        /// is matched by its title text, not by its Id.
        /// </summary>
        public DataSet ListWithPersonForPeriod(string periodTitle)
        {
            SqlParameter[] parameters = new SqlParameter[1];
            parameters[0] = SqlHelper.createSqlParameter("@TITLE_3051", SqlDbType.NVarChar, periodTitle);
            
            DataSet ds = SqlHelper.ExecuteDataset("proc_T3050_TRACKINGDIARY_list_with_person_for_period", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            return ds;
        }

        /// <summary>
        /// Returns all diaries of one period. Unlike listForCar, no period or car population
        /// happens after PopulateVO, so those members hold whatever PopulateVO alone sets.
        /// </summary>
        public List<TrackingDiaryVO> ListForPeriod(Guid pPeriodId)
        {
            List<TrackingDiaryVO> list = new List<TrackingDiaryVO>();
            SqlParameter[] parameters = new SqlParameter[1];
            parameters[0] = SqlHelper.createSqlParameter("@ID_3051_PERIOD", SqlDbType.UniqueIdentifier, pPeriodId);
            
            DataSet ds = SqlHelper.ExecuteDataset("proc_T3050_TRACKINGDIARY_list_for_period", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // A null dataset, no tables or no rows all give an empty list.
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                return list;

            foreach (DataRow row in ds.Tables[0].Rows)
            {
                // This PopulateVO overload returns a new diary instead of filling one passed in.
                TrackingDiaryVO vo = this.PopulateVO(row, true);
                list.Add(vo);
            }
            return list;
        }

        /// <summary>
        /// Lists balance rows whose dates fall in the range, restricted to the given org units and
        /// to the two flags. The org unit list is packed into one NVarChar parameter by
        /// buildIdListSQL; getPrimary and getSpare are passed as bits.
        /// </summary>
        public List<TrackingBalanceVO> listBalancesForDateOUAndType(DateTime pDateFrom, DateTime pDateTo, 
            List<OrgUnitVO> pOrgUnitList, bool getPrimary, bool getSpare)
        {
            List<TrackingBalanceVO> result = new List<TrackingBalanceVO>();
            
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@DATE_FROM", SqlDbType.DateTime, getParameterValue(pDateFrom)));
            parameters.Add(SqlHelper.createSqlParameter("@DATE_TO", SqlDbType.DateTime, getParameterValue(pDateTo)));
            parameters.Add(SqlHelper.createSqlParameter("@LIST_ID_0100_ORGUNIT", SqlDbType.NVarChar, buildIdListSQL(pOrgUnitList, false)));
            parameters.Add(SqlHelper.createSqlParameter("@PRIMARY", SqlDbType.Bit, getParameterValue(getPrimary)));
            parameters.Add(SqlHelper.createSqlParameter("@SPARE", SqlDbType.Bit, getParameterValue(getSpare)));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T3054_TRACKINGBALANCE_list_for_date_OU_and_type", parameters.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count == 0)
            {
                return result;
            }

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                TrackingBalanceVO vo = new TrackingBalanceVO();
                // Each row is mapped with populateTrackingBalanceVO, with base fields included.
                this.populateTrackingBalanceVO(vo, dr, true);

                result.Add(vo);
            }
            return result;
        }

        /// <summary>
        /// Writes only the status of one diary. pChangeUser must not be null, since LoginName is
        /// read from it. The method returns true whenever ExecuteNonQuery does not throw; any
        /// exception from the call propagates.
        /// </summary>
        public bool updateStatus(TrackingDiaryVO pVO, UserVO pChangeUser)
        {
            SqlParameter[] parameters = new SqlParameter[3];
            int i = 0;

            parameters[i++] = SqlHelper.createSqlParameter("@ID_3050", SqlDbType.UniqueIdentifier, pVO.Id);
            // Unknown, or any status mapStatusEnum does not list, is sent as an empty string.
            parameters[i++] = SqlHelper.createSqlParameter("@STATUS_3050", SqlDbType.VarChar, 20, mapStatusEnum(pVO.Status));
            // An empty login name is sent as null; the save methods below send LoginName
            // unchanged.
            parameters[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);

            
            i = SqlHelper.ExecuteNonQuery("proc_T3050_TRACKINGDIARY_update_Status", parameters, System.Data.CommandType.StoredProcedure, COMMAND_TIMEOUT);
            return true;
        }

        /// <summary>
        /// OPEN and COMPLETED are compared after ToUpper, so any casing matches; REVIEWED matches
        /// only the exact spellings "REVIEWED" and "Reviewed". Examples: "open" gives Open,
        /// "Reviewed" gives Reviewed, "reviewed" gives Unknown. A null pKey throws at ToUpper.
        /// </summary>
        private TrackingDiaryVO.DiaryStatus mapStatusKey(string pKey)
        {
            if (pKey.ToUpper().Equals("OPEN")) return TrackingDiaryVO.DiaryStatus.Open;
            if (pKey.ToUpper().Equals("COMPLETED")) return TrackingDiaryVO.DiaryStatus.Completed;
            if (pKey.Equals("REVIEWED") || pKey.Equals("Reviewed")) return TrackingDiaryVO.DiaryStatus.Reviewed;
            return TrackingDiaryVO.DiaryStatus.Unknown;
        }
        /// <summary>
        /// Reverse of mapStatusKey: Open round-trips as "OPEN" and back to Open. Unknown becomes an
        /// empty string, which mapStatusKey turns back into Unknown.
        /// </summary>
        private static string mapStatusEnum(TrackingDiaryVO.DiaryStatus pStatus)
        {
            switch (pStatus)
            {
                case TrackingDiaryVO.DiaryStatus.Open: return "OPEN";
                case TrackingDiaryVO.DiaryStatus.Completed: return "COMPLETED";
                case TrackingDiaryVO.DiaryStatus.Reviewed: return "REVIEWED";
                default: return "";
            }
        }
        /// <summary>
        /// Loads all Entries and their associated TrackingValues.
        /// </summary>
        /// <param name="_vo">Diary for which the entries are to be loaded.</param>
        /// <param name="loadValues">Flag to indicate if the values for each entry are also to be loaded.</param>
        /// <returns>A Dictionary with the <see cref="TrackingEntryVO"/>s, indexed by the <see cref="TrackingEntryVO.Id"/>.</returns>
        public Dictionary<Guid, TrackingEntryVO> loadEntries(TrackingDiaryVO _vo, bool loadValues)
        {
                // Load all entries
                Dictionary<Guid, TrackingEntryVO> entryDictionary = new Dictionary<Guid, TrackingEntryVO>();
                List<SqlParameter> parameters = new List<SqlParameter>();
                // The diary object itself, not its Id, is handed to getParameterValue.
                parameters.Add(SqlHelper.createSqlParameter("@ID_3050_DIARY", SqlDbType.UniqueIdentifier, getParameterValue(_vo)));
                // When loadValues is true the procedure is expected to return the values as a
                // second table; that table is read only if the flag is set and at least two tables
                // came back.
                parameters.Add(SqlHelper.createSqlParameter("@loadValues", SqlDbType.Bit, loadValues));
                DataSet ds = SqlHelper.ExecuteDataset("proc_T3052_TRACKINGENTRY_list_for_Diary", parameters.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);

                // When there are no entries the method returns before _vo.EntryDictionary is
                // assigned, so the diary keeps whatever dictionary it held before.
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count == 0)
                {
                    return entryDictionary;
                }

                // Put the entries from the dataset into a temporary dictionary so we can associate the values.
                Dictionary<Guid, TrackingEntryVO> valueAssociation = new Dictionary<Guid, TrackingEntryVO>();
                // Dictionary.Add throws ArgumentException if two rows carry the same entry Id.
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // Both dictionaries receive the same instance, so a value attached through
                    // valueAssociation is also visible in the returned dictionary.
                    TrackingEntryVO entryVO = new TrackingEntryVO();
                    populateTrackingEntryVO(entryVO, dr, true);

                    // Add the entry to the result dictionary.
                    entryDictionary.Add(entryVO.Id, entryVO);
                    // Add the entry to the association dictionary.
                    valueAssociation.Add(entryVO.Id, entryVO);
                }

                // Add the values
                if (loadValues && ds.Tables.Count >= 2)
                {
                    foreach (DataRow dr in ds.Tables[1].Rows)
                    {
                        TrackingValueVO tVO = new TrackingValueVO();
                        populateTrackingValue(tVO, dr, true);

                        // A value with no entry Id, or whose entry is not in the first table, is
                        // dropped without error.
                        if (tVO.Entry != null)
                        {
                            TrackingEntryVO tEntry = null;
                            if (valueAssociation.TryGetValue(tVO.Entry.Id, out tEntry))
                            {
                                // The Entry object that holds only an Id is replaced by the loaded
                                // instance, so the value and its entry refer to each other.
                                tVO.Entry = tEntry;
                                // Values are keyed by Field, so two values with the same Field
                                // under one entry throw ArgumentException.
                                tEntry.ValueDictionary.Add(tVO.Field, tVO);
                            }
                        }
                    }
                }
                // All ok, set the dictionary in the vo
                _vo.EntryDictionary = entryDictionary;
                // The dictionary stored on _vo and the one returned are the same object; a change
                // through either is seen by both.
                return entryDictionary;
        }

        /// <summary>
        /// Walks every column of the row's table. DBNull columns are skipped, so their properties
        /// keep their defaults. With populateBaseVO true, every non-null column is also handed to
        /// populateBaseValueObject; columns the switch does not list reach only that call.
        /// </summary>
        private void populateTrackingValue(TrackingValueVO vo, DataRow dr, bool populateBaseVO)
        {

            foreach (DataColumn dc in dr.Table.Columns)
            {
                if (dr[dc] != DBNull.Value)
                {
                    // populate the base values
                    if (populateBaseVO)
                        populateBaseValueObject(vo, dc, dr);

                    switch (dc.ColumnName)
                    {
                        case "ID_3053": 
                            vo.Id = (Guid)dr[dc];
                            break;
                        case "ID_3052_ENTRY": 
                            // Holds only the entry Id; loadEntries swaps in the loaded entry when
                            // it has one.
                            vo.Entry = new TrackingEntryVO((Guid)dr[dc]);
                            break;
                        case "FIELD_3053": 
                            vo.Field = dr[dc].ToString();
                            break;
		                case "VALUE_3053": 
                            vo.Value = dr[dc].ToString();
                            break;
		                case "SORDER_3053": 
                            // Unboxing to int requires the column to come back as a 32-bit
                            // integer.
                            vo.Sorder = (int)dr[dc];
                            break;
                    }
                }
            }

            // IsLoaded is set even when the row held none of the listed columns.
            vo.IsLoaded = true;
        }
        
        /// <summary>
        /// Same walk as populateTrackingValue, for entry rows.
        /// </summary>
        private void populateTrackingEntryVO(TrackingEntryVO vo, DataRow dr, bool populateBaseVO)
        {

            foreach (DataColumn dc in dr.Table.Columns)
            {
                if (dr[dc] != DBNull.Value)
                {
                    // populate the base values
                    if (populateBaseVO)
                        populateBaseValueObject(vo, dc, dr);

                    switch (dc.ColumnName)
                    {
                        case "ID_3052": 
                            vo.Id = (Guid)dr[dc];
                            break;
		                case "ID_3050_DIARY": 
                            // Holds only the diary Id; no diary columns are read here.
                            vo.Diary = new TrackingDiaryVO((Guid)dr[dc]);
                            break;
		                case "STATUS_3052": 
                            vo.Status = dr[dc].ToString();
                            break;
		                case "SORDER_3052": 
                            vo.Sorder = (int)dr[dc];
                            break;
		                case "DATE_3052": 
                            // The value is turned into text and parsed back, so it must be
                            // something whose ToString output DateTime.Parse accepts under the
                            // current culture.
                            vo.Date = DateTime.Parse(dr[dc].ToString());
                            break;
                    }
                }
            }

            vo.IsLoaded = true;
        }
        
        /// <summary>
        /// Same walk as the other populate helpers, for balance rows.
        /// </summary>
        private void populateTrackingBalanceVO(TrackingBalanceVO vo, DataRow dr, bool populateBaseVO)
        {

            foreach (DataColumn dc in dr.Table.Columns)
            {
                if (dr[dc] != DBNull.Value)
                {
                    // populate the base values
                    if (populateBaseVO)
                        populateBaseValueObject(vo, dc, dr);

                    switch (dc.ColumnName)
                    {
                        case "ID_3054": 
                            vo.Id = (Guid)dr[dc];
                            break;
		                case "ID_3051_PERIOD": 
                            vo.Period = new TrackingPeriodVO((Guid)dr[dc]);
                            break;
		                case "ID_3055_CAR": 
                            vo.Car = new CarVO((Guid)dr[dc]);
                            break;
		                case "STARTKM_3054": 
                            vo.StartKM = (int)dr[dc];
                            break;
		                case "STARTTANKVOLUME_3054": 
                            // Unboxing to double? works for a boxed double; a value of any other
                            // numeric type throws InvalidCastException.
                            vo.StartTankVolume = (double?)dr[dc];
                            break;
		                case "ENDTANKVOLUME_3054": 
                            vo.EndTankVolume = (double?)dr[dc];
                            break;
		                case "KMBONUS_3054": 
                            vo.KilometerBonus = (double?)dr[dc];
                            break;
                    }
                }
            }

            vo.IsLoaded = true;
        }

        /// <summary>
        /// Stores all Entries and their associated TrackingValues. 
        /// </summary>
        /// <param name="_vo">Diary with loaded values to be stored.</param>
        /// <param name="saveOnlyNew">Save only new entries and corresponding tracking values (true), or all (false).</param>
        public void saveEntries(TrackingDiaryVO _vo, bool saveOnlyNew, UserVO pChangeUser)
        {
            // EntryDictionary must already be set, for example by loadEntries; a null dictionary
            // throws here.
            foreach (KeyValuePair<Guid, TrackingEntryVO> de in _vo.EntryDictionary)
            {
                TrackingEntryVO entryVO = de.Value;
                // With saveOnlyNew false every entry and value is saved. With true, the entry and
                // each of its values are checked separately, so a new value under an existing
                // entry is still saved. The entry is saved before its values so an Id written back
                // into it is present when a value sharing that instance reads its Entry.
                if (!saveOnlyNew || entryVO.IsNew)
                    saveTrackingEntryVO(entryVO, pChangeUser);
                foreach (KeyValuePair<string, TrackingValueVO> tVO in entryVO.ValueDictionary)
                {
                    TrackingValueVO valueVO = tVO.Value;
                    if (!saveOnlyNew || valueVO.IsNew)
                        saveTrackingValueVO(valueVO, pChangeUser);
                }
            }
        }

        public void saveTrackingValueVO(TrackingValueVO pVO, UserVO pChangeUser)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();

            parameters.Add(SqlHelper.createSqlParameter("@ID_3053", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, getParameterValue(pVO)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_3052_ENTRY", SqlDbType.UniqueIdentifier, getParameterValue(pVO.Entry)));
            parameters.Add(SqlHelper.createSqlParameter("@FIELD_3053", SqlDbType.NVarChar, 100, pVO.Field));
            // A size of -1 maps the parameter to NVARCHAR(MAX), so the value text has no length
            // cap on this side.
            parameters.Add(SqlHelper.createSqlParameter("@VALUE_3053", SqlDbType.NVarChar, -1, pVO.Value));
            parameters.Add(SqlHelper.createSqlParameter("@SORDER_3053", SqlDbType.Int, pVO.Sorder));

            parameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName));

            SqlHelper.ExecuteNonQuery("proc_T3053_TRACKINGVALUE_save", parameters.ToArray(), System.Data.CommandType.StoredProcedure, COMMAND_TIMEOUT);
        
            pVO.Id = (Guid)parameters[0].Value;
        }

        /// <summary>
        /// Saves one entry, with the same input-output Id pattern as saveTrackingValueVO.
        /// </summary>
        public void saveTrackingEntryVO(TrackingEntryVO pVO, UserVO pChangeUser)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();

            parameters.Add(SqlHelper.createSqlParameter("@ID_3052", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, getParameterValue(pVO)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_3050_DIARY", SqlDbType.UniqueIdentifier, getParameterValue(pVO.Diary)));
            parameters.Add(SqlHelper.createSqlParameter("@SORDER_3052", SqlDbType.Int, pVO.Sorder));
            parameters.Add(SqlHelper.createSqlParameter("@STATUS_3052", SqlDbType.VarChar, 20, pVO.Status));
            parameters.Add(SqlHelper.createSqlParameter("@DATE_3052", SqlDbType.DateTime, pVO.Date));

            parameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName));

            SqlHelper.ExecuteNonQuery("proc_T3052_TRACKINGENTRY_save", parameters.ToArray(), System.Data.CommandType.StoredProcedure, COMMAND_TIMEOUT);
        
            pVO.Id = (Guid)parameters[0].Value;
        }

        /// <summary>
        /// Builds the parameters used to save the diary row itself. Period and Car must not be
        /// null, since their Ids are read directly; an Unknown status is sent as an empty string.
        /// </summary>
        protected override List<SqlParameter> PrepareSaveParameters(TrackingDiaryVO values)
        {
            return new List<SqlParameter>(new SqlParameter[]{
                SqlHelper.createSqlParameter("@ID_3050", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, getParameterValue(values.Id)),
                SqlHelper.createSqlParameter("@ID_3051_PERIOD", SqlDbType.UniqueIdentifier, getParameterValue(values.Period.Id)),
                SqlHelper.createSqlParameter("@ID_3055_CAR", SqlDbType.UniqueIdentifier, getParameterValue(values.Car.Id)),
                SqlHelper.createSqlParameter("@STATUS_3050 ", SqlDbType.VarChar, 20, mapStatusEnum(values.Status)),
                SqlHelper.createSqlParameter("@REOPENEDTO_3050 ", SqlDbType.DateTime, getParameterValue(values.ReopenedTo))
            });
        }

            /// <summary>
        ///     Sync - save a new or modify an existing object.
        /// </summary>
        public bool SyncSaveTrackingValue(TrackingValueVO pVO)
        {
            // Unlike saveTrackingValueVO, the add and change dates and users, the flag and the
            // origin are taken from the value object itself rather than from a change user, so a
            // record's audit data is carried over as it is. Always returns true unless the call
            // throws.
            List<SqlParameter> parameters = new List<SqlParameter>();

            parameters.Add(SqlHelper.createSqlParameter("@ID_3053", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, getParameterValue(pVO)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_3052_ENTRY", SqlDbType.UniqueIdentifier, getParameterValue(pVO.Entry)));
            parameters.Add(SqlHelper.createSqlParameter("@FIELD_3053", SqlDbType.NVarChar, 100, pVO.Field));
            parameters.Add(SqlHelper.createSqlParameter("@VALUE_3053", SqlDbType.NVarChar, -1, pVO.Value));
            parameters.Add(SqlHelper.createSqlParameter("@SORDER_3053", SqlDbType.Int, pVO.Sorder));

            parameters.Add(SqlHelper.createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, pVO.CreatedDate));
            parameters.Add(SqlHelper.createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, pVO.CreatedUser));

            parameters.Add(SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, pVO.ChangedDate));
            parameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pVO.ChangedUser));

            parameters.Add(SqlHelper.createSqlParameter("@FLAG_0001", SqlDbType.Char, 1, pVO.Flag));
            parameters.Add(SqlHelper.createSqlParameter("@ORIGIN_0001", SqlDbType.Char, 1, pVO.convertOriginToChar()));

            SqlHelper.ExecuteNonQuery("proc_T3053_TRACKINGVALUE_save_sync", parameters.ToArray(), System.Data.CommandType.StoredProcedure, COMMAND_TIMEOUT);

            pVO.Id = (Guid)parameters[0].Value;

            return true;
        }
        /// <summary>
        ///     Sync - save a new or modify an existing object.
        /// </summary>
        public bool SyncSaveTrackingEntry(TrackingEntryVO pVO)
        {
            // Sync counterpart of saveTrackingEntryVO, with audit fields taken from the entry
            // object as in SyncSaveTrackingValue.
            List<SqlParameter> parameters = new List<SqlParameter>();

            parameters.Add(SqlHelper.createSqlParameter("@ID_3052", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, getParameterValue(pVO)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_3050_DIARY", SqlDbType.UniqueIdentifier, getParameterValue(pVO.Diary)));
            parameters.Add(SqlHelper.createSqlParameter("@SORDER_3052", SqlDbType.Int, pVO.Sorder));
            parameters.Add(SqlHelper.createSqlParameter("@STATUS_3052 ", SqlDbType.VarChar, 20, pVO.Status));
            parameters.Add(SqlHelper.createSqlParameter("@DATE_3052", SqlDbType.DateTime, pVO.Date));

            parameters.Add(SqlHelper.createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, pVO.CreatedDate));
            parameters.Add(SqlHelper.createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, pVO.CreatedUser));

            parameters.Add(SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, pVO.ChangedDate));
            parameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pVO.ChangedUser));

            parameters.Add(SqlHelper.createSqlParameter("@FLAG_0001", SqlDbType.Char, 1, pVO.Flag));
            parameters.Add(SqlHelper.createSqlParameter("@ORIGIN_0001", SqlDbType.Char, 1, pVO.convertOriginToChar()));

            SqlHelper.ExecuteNonQuery("proc_T3052_TRACKINGENTRY_save_sync", parameters.ToArray(), System.Data.CommandType.StoredProcedure, COMMAND_TIMEOUT);

            pVO.Id = (Guid)parameters[0].Value;

            return true;
        }
        /// <summary>
        ///     Sync - save a new or modify an existing object.
        /// </summary>
        public bool SyncSaveTrackingEntry(DataRow pData)
        {
            // populateBaseVO is true so each column is also handed to populateBaseValueObject; the
            // sync save then reads CreatedDate, ChangedUser, Flag and the other audit members from
            // this object.
            TrackingEntryVO vo = new TrackingEntryVO();
            populateTrackingEntryVO(vo, pData, true);

            return this.SyncSaveTrackingEntry(vo);
        }
        /// <summary>
        ///     Sync - save a new or modify an existing object.
        /// </summary>
        public bool SyncSaveTrackingValue(DataRow pData)
        {
            // Builds a value from the row, including base fields, and saves it through the object
            // overload.
            TrackingValueVO vo = new TrackingValueVO();
            populateTrackingValue(vo, pData, true);

            return this.SyncSaveTrackingValue(vo);
        }
        /// <summary>
        ///     Sync - save a new or modify an existing object.
        /// </summary>
        public bool SyncSaveTrackingBalance(DataRow pData)
        {
            // Builds a balance from the row, including base fields, and saves it through the
            // private overload below.
            TrackingBalanceVO vo = new TrackingBalanceVO();
            populateTrackingBalanceVO(vo, pData, true);

            return this.SyncSaveTrackingBalance(vo);
        }
        /// <summary>
        /// Private, so outside callers reach it only through the DataRow overload. Period and Car
        /// are handed to getParameterValue as objects, and the three nullable amounts are sent as
        /// their value or as null when empty.
        /// </summary>
        private bool SyncSaveTrackingBalance(TrackingBalanceVO pVO)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();

            parameters.Add(SqlHelper.createSqlParameter("@ID_3054", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, getParameterValue(pVO)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_3051_PERIOD", SqlDbType.UniqueIdentifier, getParameterValue(pVO.Period)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_3055_CAR", SqlDbType.UniqueIdentifier, getParameterValue(pVO.Car)));
            parameters.Add(SqlHelper.createSqlParameter("@STARTKM_3054", SqlDbType.Int, pVO.StartKM));
            parameters.Add(SqlHelper.createSqlParameter("@STARTTANKVOLUME_3054", SqlDbType.Float, (pVO.StartTankVolume.HasValue == true) ? pVO.StartTankVolume.Value : null));
            parameters.Add(SqlHelper.createSqlParameter("@ENDTANKVOLUME_3054", SqlDbType.Float, (pVO.EndTankVolume.HasValue == true) ? pVO.EndTankVolume.Value : null));
            parameters.Add(SqlHelper.createSqlParameter("@KMBONUS_3054", SqlDbType.Float, (pVO.KilometerBonus.HasValue == true) ? pVO.KilometerBonus.Value : null));

            parameters.Add(SqlHelper.createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, pVO.CreatedDate));
            parameters.Add(SqlHelper.createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, pVO.CreatedUser));

            parameters.Add(SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, pVO.ChangedDate));
            parameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pVO.ChangedUser));

            parameters.Add(SqlHelper.createSqlParameter("@FLAG_0001", SqlDbType.Char, 1, pVO.Flag));
            parameters.Add(SqlHelper.createSqlParameter("@ORIGIN_0001", SqlDbType.Char, 1, pVO.convertOriginToChar()));

            SqlHelper.ExecuteNonQuery("proc_T3054_TRACKINGBALANCE_save_sync", parameters.ToArray(), System.Data.CommandType.StoredProcedure, COMMAND_TIMEOUT);

            pVO.Id = (Guid)parameters[0].Value;

            return true;
        }

        /// <summary>
        /// Directly update the start kilometers for the TrackingBalance associated with this diary. 
        /// </summary>
        public void updateStartKm(TrackingDiaryVO diary, UserVO pChangeUser)
        {
            // The balance row is addressed through the diary Id, not a balance Id. Only that Id,
            // the start kilometers and the change user are sent, so no other balance field is
            // passed by this call.
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@ID_3050", SqlDbType.UniqueIdentifier, getParameterValue(diary.Id)));
            parameters.Add(SqlHelper.createSqlParameter("@STARTKM_3054", SqlDbType.Int, diary.StartKm));
            parameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName));

            SqlHelper.ExecuteNonQuery("proc_T3054_TRACKINGBALANCE_update_STARTKM", parameters.ToArray(), System.Data.CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }
        /// <summary>
        /// Directly update the start tank volume for the TrackingBalance associated with this diary. 
        /// </summary>
        public void updateStartTankVolume(TrackingDiaryVO diary, UserVO pChangeUser)
        {
            // Sends only the diary Id, the start tank volume (null when empty) and the change
            // user.
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@ID_3050", SqlDbType.UniqueIdentifier, getParameterValue(diary.Id)));
            parameters.Add(SqlHelper.createSqlParameter("@STARTTANKVOLUME_3054", SqlDbType.Float, (diary.StartTankVolume.HasValue == true) ? diary.StartTankVolume.Value : null));
            parameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName));

            SqlHelper.ExecuteNonQuery("proc_T3054_TRACKINGBALANCE_update_STARTTANKVOLUME", parameters.ToArray(), System.Data.CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }
        /// <summary>
        /// Directly update the end tank volume for the TrackingBalance associated with this diary. 
        /// </summary>
        public void updateEndTankVolume(TrackingDiaryVO diary, UserVO pChangeUser)
        {
            // Sends only the diary Id, the end tank volume (null when empty) and the change user.
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@ID_3050", SqlDbType.UniqueIdentifier, getParameterValue(diary.Id)));
            parameters.Add(SqlHelper.createSqlParameter("@ENDTANKVOLUME_3054", SqlDbType.Float, (diary.EndTankVolume.HasValue == true) ? diary.EndTankVolume.Value : null));
            parameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName));

            SqlHelper.ExecuteNonQuery("proc_T3054_TRACKINGBALANCE_update_ENDTANKVOLUME", parameters.ToArray(), System.Data.CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }
        /// <summary>
        /// Directly update the kilometer bonus for the TrackingBalance associated with this diary. 
        /// </summary>
        public void updateKilometerBonus(TrackingDiaryVO diary, UserVO pChangeUser)
        {
            // Sends only the diary Id, the kilometer bonus (null when empty) and the change user.
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@ID_3050", SqlDbType.UniqueIdentifier, getParameterValue(diary.Id)));
            parameters.Add(SqlHelper.createSqlParameter("@KMBONUS_3054", SqlDbType.Float, (diary.KilometerBonus.HasValue == true) ? diary.KilometerBonus.Value : null));
            parameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName));

            SqlHelper.ExecuteNonQuery("proc_T3054_TRACKINGBALANCE_update_KMBONUS", parameters.ToArray(), System.Data.CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }

        public void deleteTrackingValueVO(TrackingValueVO pVO, UserVO pChangeUser)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();

            parameters.Add(SqlHelper.createSqlParameter("@ID_3053", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, getParameterValue(pVO)));

            parameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName));

            SqlHelper.ExecuteNonQuery("proc_T3053_TRACKINGVALUE_delete", parameters.ToArray(), System.Data.CommandType.StoredProcedure, COMMAND_TIMEOUT);
        
            pVO.Id = (Guid)parameters[0].Value;
        }

        /// <summary>
        /// Returns the SUM column of the first result row as a double, or NaN when there are no
        /// rows or the text does not parse. For example, a DBNull sum becomes the empty string,
        /// TryParse fails, and NaN comes back. Callers must test with double.IsNaN, since NaN never
        /// equals itself.
        /// </summary>
        public double GetTrackingValuesSum(TrackingValueVO pTrackingValue, System.Guid pEDEntryTrackingSystemId)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();

            parameters.Add(SqlHelper.createSqlParameter("@ID_3053", SqlDbType.UniqueIdentifier, pTrackingValue.Id));
            parameters.Add(SqlHelper.createSqlParameter("@ID_3015", SqlDbType.UniqueIdentifier, pEDEntryTrackingSystemId));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T3050_TRACKINGDIARY_getTrackingValuesSum", parameters.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count == 0)
            {
                return double.NaN;
            }

            DataRow dr = ds.Tables[0].Rows[0];

            double result = 0;
            // Both the ToString call and TryParse use the current culture, so the decimal
            // separator matches on both sides.
            if (double.TryParse(dr["SUM"].ToString(), out result))
                return result;
            else
                return double.NaN;
        }

        public string GetClientQueryForReopenDiary()
        {
            // No parameters are sent; the `as` cast gives null when the scalar is not a string,
            // for example DBNull.
            object clientQuery = SqlHelper.ExecuteScalar("proc_T3050_TRACKINGDIARY_get_client_query_for_reopen", null, CommandType.StoredProcedure, COMMAND_TIMEOUT, false);
            return clientQuery as string;
        }

        /// <summary>
        /// Splits the diaries returned for the user into those to open and those to complete,
        /// according to each row's NewStatus column.
        /// </summary>
        public void GetDiariesToSetToNewStatus(UserVO currentUser,out List<TrackingDiaryVO> toBeOpened, out List<TrackingDiaryVO> toBeCompleted)
        {
            SqlParameter pUser = SqlHelper.createSqlParameter("@ID_0090", SqlDbType.UniqueIdentifier, currentUser.Id);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T3050_TRACKINGDIARY_startupChecker", new SqlParameter[]{ pUser}, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            // Both out lists are created before the loop, so they are non-null even when no rows
            // come back.
            toBeCompleted = new List<TrackingDiaryVO>();
            toBeOpened = new List<TrackingDiaryVO>();

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                //Populate all values into new VO instances
                TrackingDiaryVO entryVO = PopulateVO(dr, false);
                // These calls reach into Car, Period and Period.Period; reading
                // entryVO.Period.Period throws NullReferenceException if Period is still null.
                CarDO.Instance.PopulateVO(entryVO.Car, dr, false);
                TrackingPeriodDO.Instance.populateVO(entryVO.Period, dr, false);
                PeriodDO.Instance.populatePeriodVO(entryVO.Period.Period, dr, false);

                //Switch based on the new status
                string newStatusKey = (string)dr["NewStatus"];
                TrackingDiaryVO.DiaryStatus newStatus=mapStatusKey(newStatusKey);
                // continue skips the throw below, so only Open and Completed rows land in a list.
                // Any other result, such as "REVIEWED" giving Reviewed or "reviewed" giving
                // Unknown, reaches the throw and ends the loop.
                switch (newStatus)
                {
                    case TrackingDiaryVO.DiaryStatus.Completed:
                        toBeCompleted.Add(entryVO);
                        continue;
                    case TrackingDiaryVO.DiaryStatus.Open:
                        toBeOpened.Add(entryVO);
                        continue;
                }

                throw new ArgumentOutOfRangeException("NewStatus", newStatusKey, "Requested diary status is not supported");
            }
        }
    }
}
