/*
 * Maps expense diary rows and opening-balance rows between ADO.NET DataRows and DiaryVO and
 * OpenBalanceVO objects, and wraps the stored procedures that find, list, save, synchronise,
 * update and report on diaries. Reads call SqlHelper.ExecuteDataset and pass each row to
 * populateVO or populateBalanceVO, which walk the row's columns and set only the properties whose
 * column is present. Writes build a SqlParameter array from a VO in a fixed order and call
 * SqlHelper.ExecuteNonQuery, reading the diary id back from the first parameter where it is
 * InputOutput. Status enums travel as upper-case text through paired map methods, and
 * DateTime.MinValue on the VO side corresponds to a NULL date column in both directions. The only
 * shared state is the lazily created Instance.
 */
using System;
using System.Collections;
using Microsoft.Data.SqlClient;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.ExpenseDiary;

namespace TelsaVio.Data.Sql.Finance.ExpenseDiary
{
	/// <summary>
	/// Data-access object for diaries; populateBaseVO and getDateTimeValue are inherited, and
	/// getParameterValue is called through BaseDO. Holds no per-call state, so every method builds
	/// its own parameters and result objects.
	/// </summary>
	public class DiaryDO : BaseDO
	{
		/// <summary>
		/// Backing field for Instance; stays null until Instance is first read.
		/// </summary>
		private static DiaryDO _instance = null;
		/// <summary>
		/// Returns one shared DiaryDO, creating it on first access. The constructor is public, so
		/// code may also create separate instances, which behave the same because the class holds
		/// no data.
		/// </summary>
		public static DiaryDO Instance
		{
			get
			{
				// Creation happens only on the first read; every later read returns the same
				// object.
				if (_instance == null)
				{
					_instance = new DiaryDO();
				}
				return _instance;
			}
		}

		#region Constructor

		/// <summary>
		/// Empty constructor; there is nothing to initialise.
		/// </summary>
		public DiaryDO()
            {}

		#endregion

		#region Support Methods

		/// <summary>
		/// Turns a stored status key into DiaryStatus, ignoring case through ToUpper, so "open" and
		/// "Open" both give Open. Any other text, including the empty string that DBNull.ToString()
		/// yields, gives Unknown; a null key throws NullReferenceException on ToUpper.
		/// </summary>
		private DiaryVO.DiaryStatus mapStatusKey(string pKey)
        {
            if (pKey.ToUpper().Equals("OPEN"))
                return DiaryVO.DiaryStatus.Open;

            if (pKey.ToUpper().Equals("COMPLETED"))
                return DiaryVO.DiaryStatus.Completed;

            if (pKey.ToUpper().Equals("REVIEWED"))
                return DiaryVO.DiaryStatus.Reviewed;

            return DiaryVO.DiaryStatus.Unknown;
        }
		
		/// <summary>
		/// Inverse of mapStatusKey: Completed gives "COMPLETED", which mapStatusKey turns back into
		/// Completed. Unknown or any other value gives an empty string, and the save and status
		/// methods send that empty string as the status.
		/// </summary>
		public string mapStatusEnum(DiaryVO.DiaryStatus pStatus)
        {
            if (pStatus == DiaryVO.DiaryStatus.Open)
                return "OPEN";
            if (pStatus == DiaryVO.DiaryStatus.Completed)
                return "COMPLETED";
            if (pStatus == DiaryVO.DiaryStatus.Reviewed)
                return "REVIEWED";

            return "";
        }

        /// <summary>
        /// Only "REVIEWED" (any case) is recognised for the money transfer status; every other key,
        /// including empty text from a DBNull column, maps to Unknown.
        /// </summary>
        private DiaryVO.DiaryMoneyTransferStatus mapTransferStatusKey(string pKey)
        {
            if (pKey.ToUpper().Equals("REVIEWED"))
                return DiaryVO.DiaryMoneyTransferStatus.Reviewed;

            return DiaryVO.DiaryMoneyTransferStatus.Unknown;
        }

        /// <summary>
        /// Inverse of mapTransferStatusKey; every value other than Reviewed is written as an empty
        /// string.
        /// </summary>
        public string mapTransferStatusEnum(DiaryVO.DiaryMoneyTransferStatus pStatus)
        {
            if (pStatus == DiaryVO.DiaryMoneyTransferStatus.Reviewed)
                return "REVIEWED";

            return "";
        }

        /// <summary>
        /// Fills only the diary columns: base columns are skipped and IsLoaded ends up false.
        /// </summary>
        public void populateVO(DiaryVO vo, DataRow dr)
		{
			populateVO(vo, dr, false);
		}

		/// <summary>
		/// Copies the row into vo by scanning the table's columns, so a result set that lacks a
		/// column leaves the matching property unchanged and unknown columns are ignored. Column
		/// names are compared with string.Equals, which is case-sensitive. When populateBaseVO is
		/// true the base columns are read first by the inherited populateBaseVO.
		/// </summary>
		public void populateVO(DiaryVO vo, DataRow dr, bool populateBaseVO)
		{
			if (populateBaseVO)
			{
				this.populateBaseVO(vo, dr);
			}
			
			// Looping over the columns instead of reading fixed names lets one mapper serve every
			// procedure here, even those that return only some of the diary columns.
			foreach (DataColumn dc in dr.Table.Columns)
			{
                if (dc.ColumnName.Equals("ID_3000"))
                {
                    // No DBNull check: this column must hold a Guid, because a DBNull value makes
                    // the cast throw InvalidCastException.
                    vo.Id = (Guid)dr[dc];
                }
                else if (dc.ColumnName.Equals("ID_3001_PERIOD"))
                {
                    // A DBNull period leaves vo.Period as it was; otherwise a new PeriodVO is
                    // built from the Guid alone, and no other period fields are read here.
                    if (!dr[dc].Equals(DBNull.Value))
                        vo.Period = new PeriodVO((Guid)dr[dc]);
                }
                else if (dc.ColumnName.Equals("ID_0090_OWNER"))
                {
                    if (!dr[dc].Equals(DBNull.Value))
                        vo.Owner = new UserVO((Guid)dr[dc]);
                }
                else if (dc.ColumnName.Equals("ID_0090_REVIEWBY"))
                {
                    if (!dr[dc].Equals(DBNull.Value))
                        vo.WhoReviewed = new UserVO((Guid)dr[dc]);
                }
                else if (dc.ColumnName.Equals("DATESTART_3000"))
                {
                    // DBNull becomes DateTime.MinValue, which the save methods send back as NULL.
                    // A non-null value is turned into text and parsed back with DateTime.Parse,
                    // both under the current culture.
                    vo.DateStarted = (dr[dc].Equals(DBNull.Value)) ? DateTime.MinValue : DateTime.Parse(dr[dc].ToString());
                }
                else if (dc.ColumnName.Equals("DATECOMPL_3000"))
                {
                    vo.DateCompleted = (dr[dc].Equals(DBNull.Value)) ? DateTime.MinValue : DateTime.Parse(dr[dc].ToString());
                }
                else if (dc.ColumnName.Equals("DATEREV_3000"))
                {
                    vo.DateReviewed = (dr[dc].Equals(DBNull.Value)) ? DateTime.MinValue : DateTime.Parse(dr[dc].ToString());
                }
                else if (dc.ColumnName.Equals("STATUS_3000"))
                {
                    // A DBNull status turns into an empty string through ToString and therefore
                    // maps to Unknown.
                    vo.Status = mapStatusKey(dr[dc].ToString());
                }
                else if (dc.ColumnName.Equals("OPENBAL_3000"))
                {
                    // Money columns are read as double by formatting the value and parsing it
                    // again. Unlike the date columns, a DBNull here leaves the previous value in
                    // place rather than resetting it.
                    if (!dr[dc].Equals(DBNull.Value))
                        vo.OpeningBalance = Double.Parse(dr[dc].ToString());
                }
                else if (dc.ColumnName.Equals("CLOSEBAL_3000"))
                {
                    if (!dr[dc].Equals(DBNull.Value))
                        vo.ClosingBalance = Double.Parse(dr[dc].ToString());
                }
                else if (dc.ColumnName.Equals("TOTALEXP_3000"))
                {
                    if (!dr[dc].Equals(DBNull.Value))
                        vo.TotalExpense = Double.Parse(dr[dc].ToString());
                }
                else if (dc.ColumnName.Equals("TOTALINC_3000"))
                {
                    if (!dr[dc].Equals(DBNull.Value))
                        vo.TotalIncome = Double.Parse(dr[dc].ToString());
                }
                else if (dc.ColumnName.Equals("CURRENCY_3000"))
                {
                    // Currency is copied as text; DBNull leaves the existing value untouched.
                    if (!dr[dc].Equals(DBNull.Value))
                        vo.Currency = dr[dc].ToString();
                }
                else if (dc.ColumnName.Equals("PAYMTNOCASH_3000"))
                {
                    // The save methods turn an empty payment number back into NULL, so DBNull and
                    // an empty string look alike once stored.
                    if (!dr[dc].Equals(DBNull.Value))
                        vo.PaymentNoCash = dr[dc].ToString();
                }
                else if (dc.ColumnName.Equals("PAYMTNOVISA_3000"))
                {
                    if (!dr[dc].Equals(DBNull.Value))
                        vo.PaymentNoVisa = dr[dc].ToString();
                }
                else if (dc.ColumnName.Equals("TRANSFER_STATUS_3000"))
                {
                    // A DBNull or unrecognised transfer status becomes Unknown, which save writes
                    // back as an empty string.
                    vo.MoneyTransferStatus = mapTransferStatusKey(dr[dc].ToString());
                }
                else if (dc.ColumnName.Equals("TRANSFER_DATEREV_3000"))
                {
                    vo.MoneyTransferDateReviewed = (dr[dc].Equals(DBNull.Value)) ? DateTime.MinValue : DateTime.Parse(dr[dc].ToString());
                }
                else if (dc.ColumnName.Equals("ID_0090_TRANSFER_REVIEWBY"))
                {
                    if (!dr[dc].Equals(DBNull.Value))
                        vo.MoneyTransferWhoReviewed = new UserVO((Guid)dr[dc]);
                }
                else if (dc.ColumnName.Equals("REOPENEDTO_3000"))
                {
                    // Uses the inherited getDateTimeValue instead of DateTime.Parse; DBNull leaves
                    // ReopenedTo unchanged, where the other date columns above would be set to
                    // MinValue.
                    if (!dr[dc].Equals(DBNull.Value))
                        vo.ReopenedTo = getDateTimeValue(dr[dc]);
                }
                else if (dc.ColumnName.Equals("POSTINGDATE_3000"))
                {
                    if (!dr[dc].Equals(DBNull.Value))
                        vo.PostingDate = getDateTimeValue(dr[dc]);
                }
            }

			// IsLoaded follows the flag, so the two-argument overload leaves a diary marked not
			// loaded even when all of its diary columns were read.
			vo.IsLoaded = populateBaseVO;
		}

		/// <summary>
		/// Fills an OpenBalanceVO from a row, matching exact column names in a switch. Only
		/// CURRENCY_3004 accepts DBNull, which becomes an empty string; a DBNull in the id or diary
		/// column fails the Guid cast, and a DBNull balance gives empty text that Double.Parse
		/// rejects.
		/// </summary>
		public void populateBalanceVO(OpenBalanceVO vo, DataRow dr, bool populateBaseVO)
		{

			if (populateBaseVO)
				this.populateBaseVO(vo, dr);

			foreach (DataColumn dc in dr.Table.Columns)
			{
				switch (dc.ColumnName)
				{
					case "ID_3004":
						vo.Id = (Guid)dr[dc];
						break;

					case "ID_3000_DIARY":
						// The diary is represented by a new DiaryVO carrying only its id; none of
						// its other fields are loaded.
						vo.Diary = new DiaryVO((Guid)dr[dc]);
						break;
					case "OPENBALANCE_3004":
						// Parsed from the formatted value under the current culture.
						vo.Balance = Double.Parse(dr[dc].ToString());
						break;
					case "CURRENCY_3004":
						vo.Currency = dr[dc].ToString();
						break;
				}
			}
			// As in populateVO, IsLoaded mirrors populateBaseVO.
			vo.IsLoaded = populateBaseVO;
		}

		#endregion

		#region CRUD Methods

		/// <summary>
		/// Looks up a diary by vo.Id and fills the same object in place, base columns included.
		/// Returns false and leaves vo unchanged when no row comes back; when several rows come
		/// back only the first is used.
		/// </summary>
		public bool find(DiaryVO vo)
		{
		
			SqlParameter[] sqlParams = new SqlParameter[1];
			sqlParams[0] = SqlHelper.createSqlParameter("@ID_3000", SqlDbType.UniqueIdentifier, vo.Id);

			DataSet ds = SqlHelper.ExecuteDataset("proc_T3000_EXPENSEDIARY_find", sqlParams, CommandType.StoredProcedure);
			// Assumes the procedure always returns at least one table; ds.Tables[0] throws
			// IndexOutOfRangeException otherwise.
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

		/// <summary>
		/// Lists open diaries for one user, each as a new fully populated DiaryVO. A null user
		/// sends a null id to the procedure, and an empty result gives an empty list.
		/// </summary>
		public System.Collections.Generic.IList<DiaryVO> GetOpenDiaries(UserVO user)
		{
            var diaries = new List<DiaryVO>();

			var sqlParams = new SqlParameter[1];
			var i = 0;

            // The i++ index fills the array in order; the array size must match the number of
            // assignments.
            sqlParams[i++] = SqlHelper.createSqlParameter("@ID_0090", SqlDbType.UniqueIdentifier, (user == null) ? null : user.Id);

			var ds = SqlHelper.ExecuteDataset("proc_T3000_EXPENSEDIARY_list_open", sqlParams, CommandType.StoredProcedure);

			foreach (DataRow dr in ds.Tables[0].Rows)
			{
				var diary = new DiaryVO();
				populateVO(diary, dr, true);
				diaries.Add(diary);
			}

		    return diaries;
		}

		/// <summary>
		/// Finds the diary for one owner and period and fills pVO from the first row. Both pOwner
		/// and pPeriod are dereferenced, so neither may be null; returns false and leaves pVO
		/// unchanged when no row matches.
		/// </summary>
		public bool find(DiaryVO pVO, UserVO pOwner, PeriodVO pPeriod)
		{
		
			SqlParameter[] sqlParams = new SqlParameter[2];
			// OWNER
			sqlParams[0] = SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier, pOwner.Id);
			// PERIOD
			sqlParams[1] = SqlHelper.createSqlParameter("@ID_3001_PERIOD", SqlDbType.UniqueIdentifier, pPeriod.Id);

			DataSet ds = SqlHelper.ExecuteDataset("proc_T3000_EXPENSEDIARY_find_for_Owner_and_Period", sqlParams, CommandType.StoredProcedure);
			if (ds.Tables[0].Rows.Count == 0)
			{
				return false;
			}
			else
			{
				populateVO(pVO, ds.Tables[0].Rows[0], true);
				return true;
			}
		}

		/// <summary>
		/// Returns a new DiaryVO for the first row the procedure returns for this owner, or null
		/// when there is none. pOwner must not be null.
		/// </summary>
		public DiaryVO getFirstOpen(UserVO pOwner)
		{
			SqlParameter[] sqlParams = new SqlParameter[1];
			// OWNER
			sqlParams[0] = SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier, pOwner.Id);

			DataSet ds = SqlHelper.ExecuteDataset("proc_T3000_EXPENSEDIARY_find_firstOpen_for_Owner", sqlParams, CommandType.StoredProcedure);
			if (ds.Tables[0].Rows.Count == 0)
			{
				return null;
			}

			DiaryVO vo = new DiaryVO();
			populateVO(vo, ds.Tables[0].Rows[0], true);
			return vo;
		}

		/// <summary>
		/// Writes every diary field in one call. The id parameter is InputOutput, so the procedure
		/// can return an id and pVO.Id is overwritten with it afterwards. pChangeLog is passed
		/// through as a bit. Returns true whenever the call returns normally.
		/// </summary>
		public bool save(DiaryVO pVO, UserVO pChangeUser, bool pChangeLog)
		{
		
			// The array holds exactly the 22 parameters assigned below; adding a parameter without
			// raising this size throws IndexOutOfRangeException at the extra assignment.
			SqlParameter[] sqlParams = new SqlParameter[22];
			int iParam = 0;
			sqlParams[iParam++] = SqlHelper.createSqlParameter("@ID_3000", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id);
			// PERIOD
			sqlParams[iParam++] = SqlHelper.createSqlParameter("@ID_3001_PERIOD", SqlDbType.UniqueIdentifier, (pVO.Period == null) ? null : pVO.Period.Id);
			// OWNER
			sqlParams[iParam++] = SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier, (pVO.Owner == null) ? null : pVO.Owner.Id);
			// REVIEWED BY
			sqlParams[iParam++] = SqlHelper.createSqlParameter("@ID_0090_REVIEWBY", SqlDbType.UniqueIdentifier, (pVO.WhoReviewed == null) ? null : pVO.WhoReviewed.Id);

			// DateTime.MinValue is sent as null, mirroring populateVO, which turns DBNull into
			// MinValue; a diary read and saved again keeps its NULL dates.
			sqlParams[iParam++] = SqlHelper.createSqlParameter("@DATESTART_3000", SqlDbType.DateTime, (pVO.DateStarted == DateTime.MinValue) ? null : pVO.DateStarted);
			sqlParams[iParam++] = SqlHelper.createSqlParameter("@DATECOMPL_3000", SqlDbType.DateTime, (pVO.DateCompleted == DateTime.MinValue) ? null : pVO.DateCompleted);
			sqlParams[iParam++] = SqlHelper.createSqlParameter("@DATEREV_3000", SqlDbType.DateTime, (pVO.DateReviewed == DateTime.MinValue) ? null : pVO.DateReviewed);

			// An Unknown status goes out as an empty string, because mapStatusEnum has no other
			// result for it.
			sqlParams[iParam++] = SqlHelper.createSqlParameter("@STATUS_3000", SqlDbType.VarChar, 20, mapStatusEnum(pVO.Status));
			sqlParams[iParam++] = SqlHelper.createSqlParameter("@OPENBAL_3000", SqlDbType.Money, pVO.OpeningBalance);
			sqlParams[iParam++] = SqlHelper.createSqlParameter("@CLOSEBAL_3000", SqlDbType.Money, pVO.ClosingBalance);
			sqlParams[iParam++] = SqlHelper.createSqlParameter("@TOTALEXP_3000", SqlDbType.Money, pVO.TotalExpense);
			sqlParams[iParam++] = SqlHelper.createSqlParameter("@TOTALINC_3000", SqlDbType.Money, pVO.TotalIncome);
			sqlParams[iParam++] = SqlHelper.createSqlParameter("@CURRENCY_3000", SqlDbType.Char, 3, pVO.Currency);
			// pChangeUser and its LoginName must both be non-null; an empty login name is sent as
			// null.
			sqlParams[iParam++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("")) ? null : pChangeUser.LoginName);
            // PaymentNoCash and PaymentNoVisa must not be null, because Equals is called on them;
            // an empty string is sent as null.
            sqlParams[iParam++] = SqlHelper.createSqlParameter("@PAYMTNOCASH_3000", SqlDbType.NVarChar, 20, (pVO.PaymentNoCash.Equals("")) ? null : pVO.PaymentNoCash);
            sqlParams[iParam++] = SqlHelper.createSqlParameter("@PAYMTNOVISA_3000", SqlDbType.NVarChar, 20, (pVO.PaymentNoVisa.Equals("")) ? null : pVO.PaymentNoVisa);
            sqlParams[iParam++] = SqlHelper.createSqlParameter("@CHANGELOG", SqlDbType.Bit, pChangeLog);

            sqlParams[iParam++] = SqlHelper.createSqlParameter("@TRANSFER_STATUS_3000", SqlDbType.VarChar, 10, mapTransferStatusEnum(pVO.MoneyTransferStatus));
            sqlParams[iParam++] = SqlHelper.createSqlParameter("@TRANSFER_DATEREV_3000", SqlDbType.DateTime, (pVO.MoneyTransferDateReviewed == DateTime.MinValue) ? null : pVO.MoneyTransferDateReviewed);
            sqlParams[iParam++] = SqlHelper.createSqlParameter("@ID_0090_TRANSFER_REVIEWBY", SqlDbType.UniqueIdentifier, (pVO.MoneyTransferWhoReviewed == null) ? null : pVO.MoneyTransferWhoReviewed.Id);
            // ReopenedTo and PostingDate go through the inherited getParameterValue, unlike the
            // other dates, which are compared with MinValue here.
            sqlParams[iParam++] = SqlHelper.createSqlParameter("@REOPENEDTO_3000", SqlDbType.DateTime, getParameterValue(pVO.ReopenedTo));
            sqlParams[iParam++] = SqlHelper.createSqlParameter("@POSTINGDATE_3000", SqlDbType.DateTime, getParameterValue(pVO.PostingDate));

			// The affected-row count is stored in iParam but not used afterwards.
			iParam = SqlHelper.ExecuteNonQuery("proc_T3000_EXPENSEDIARY_save", sqlParams, CommandType.StoredProcedure);

			// Reads back the id set by the procedure; the cast requires the output value to be a
			// Guid.
			pVO.Id = (Guid)sqlParams[0].Value;

			return true;
		}

		/// <summary>
		/// Used for synchronisation. Unlike save, it sends the audit columns (add/change date and
		/// user, flag) taken from pVO, so the stored values match the source instead of being set
		/// by the procedure. A MinValue DateStarted is sent as NULL, as in save.
		/// This overload does not send POSTINGDATE_3000.
		/// </summary>
		public bool SyncSave(DiaryVO pVO)
		{
			// 24 parameters: the same diary fields as save minus POSTINGDATE_3000 and CHANGELOG,
			// plus the five audit values taken straight from pVO.
			SqlParameter[] sqlParams = new SqlParameter[24];
			int iParam = 0;
			sqlParams[iParam++] = SqlHelper.createSqlParameter("@ID_3000", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id);
			// PERIOD
			sqlParams[iParam++] = SqlHelper.createSqlParameter("@ID_3001_PERIOD", SqlDbType.UniqueIdentifier, (pVO.Period == null) ? null : pVO.Period.Id);
			// OWNER
			sqlParams[iParam++] = SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier, (pVO.Owner == null) ? null : pVO.Owner.Id);
			// REVIEWED BY
			sqlParams[iParam++] = SqlHelper.createSqlParameter("@ID_0090_REVIEWBY", SqlDbType.UniqueIdentifier, (pVO.WhoReviewed == null) ? null : pVO.WhoReviewed.Id);

			sqlParams[iParam++] = SqlHelper.createSqlParameter("@DATESTART_3000", SqlDbType.DateTime, (pVO.DateStarted == DateTime.MinValue) ? null : pVO.DateStarted);
			sqlParams[iParam++] = SqlHelper.createSqlParameter("@DATECOMPL_3000", SqlDbType.DateTime, (pVO.DateCompleted == DateTime.MinValue) ? null : pVO.DateCompleted);
			sqlParams[iParam++] = SqlHelper.createSqlParameter("@DATEREV_3000", SqlDbType.DateTime, (pVO.DateReviewed == DateTime.MinValue) ? null : pVO.DateReviewed);

			sqlParams[iParam++] = SqlHelper.createSqlParameter("@STATUS_3000", SqlDbType.VarChar, 20, mapStatusEnum(pVO.Status));
			sqlParams[iParam++] = SqlHelper.createSqlParameter("@OPENBAL_3000", SqlDbType.Money, pVO.OpeningBalance);
			sqlParams[iParam++] = SqlHelper.createSqlParameter("@CLOSEBAL_3000", SqlDbType.Money, pVO.ClosingBalance);
			sqlParams[iParam++] = SqlHelper.createSqlParameter("@TOTALEXP_3000", SqlDbType.Money, pVO.TotalExpense);
			sqlParams[iParam++] = SqlHelper.createSqlParameter("@TOTALINC_3000", SqlDbType.Money, pVO.TotalIncome);
			sqlParams[iParam++] = SqlHelper.createSqlParameter("@CURRENCY_3000", SqlDbType.Char, 3, pVO.Currency);
			// EXCEPTION: pass datetime values on change/add date; otherwise these values are overridden
			sqlParams[iParam++] = SqlHelper.createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, pVO.CreatedDate);
			// Audit values are passed as they stand, without the empty-to-null conversion that
			// save applies to the change user.
			sqlParams[iParam++] = SqlHelper.createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, pVO.CreatedUser);
			sqlParams[iParam++] = SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, pVO.ChangedDate);
			sqlParams[iParam++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pVO.ChangedUser);
			sqlParams[iParam++] = SqlHelper.createSqlParameter("@FLAG_0001", SqlDbType.Char, 1, pVO.Flag);

            sqlParams[iParam++] = SqlHelper.createSqlParameter("@PAYMTNOCASH_3000", SqlDbType.NVarChar, 20, (pVO.PaymentNoCash.Equals("")) ? null : pVO.PaymentNoCash);
			sqlParams[iParam++] = SqlHelper.createSqlParameter("@PAYMTNOVISA_3000", SqlDbType.NVarChar, 20, (pVO.PaymentNoVisa.Equals("")) ? null : pVO.PaymentNoVisa);
			sqlParams[iParam++] = SqlHelper.createSqlParameter("@TRANSFER_STATUS_3000", SqlDbType.VarChar, 10, mapTransferStatusEnum(pVO.MoneyTransferStatus));
			sqlParams[iParam++] = SqlHelper.createSqlParameter("@TRANSFER_DATEREV_3000", SqlDbType.DateTime, (pVO.MoneyTransferDateReviewed == DateTime.MinValue) ? null : pVO.MoneyTransferDateReviewed);
			sqlParams[iParam++] = SqlHelper.createSqlParameter("@ID_0090_TRANSFER_REVIEWBY", SqlDbType.UniqueIdentifier, (pVO.MoneyTransferWhoReviewed == null) ? null : pVO.MoneyTransferWhoReviewed.Id);
			sqlParams[iParam++] = SqlHelper.createSqlParameter("@REOPENEDTO_3000", SqlDbType.DateTime, getParameterValue(pVO.ReopenedTo));

			// Same procedure as the two-argument overload, which sends two more parameters; the
			// returned row count is ignored.
			SqlHelper.ExecuteNonQuery("proc_T3000_EXPENSEDIARY_save_sync", sqlParams, CommandType.StoredProcedure);
			// Copies back the id the procedure placed in the InputOutput parameter.
			pVO.Id = (Guid)sqlParams[0].Value;
			return true;
		}

        public bool SyncSave(DiaryVO pVO, bool dontUpdateOpenBalance)
        {
            SqlParameter[] sqlParams = new SqlParameter[26];
            int iParam = 0;
            sqlParams[iParam++] = SqlHelper.createSqlParameter("@ID_3000", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id);
            // PERIOD
            sqlParams[iParam++] = SqlHelper.createSqlParameter("@ID_3001_PERIOD", SqlDbType.UniqueIdentifier, (pVO.Period == null) ? null : pVO.Period.Id);
            // OWNER
            sqlParams[iParam++] = SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier, (pVO.Owner == null) ? null : pVO.Owner.Id);
            // REVIEWED BY
            sqlParams[iParam++] = SqlHelper.createSqlParameter("@ID_0090_REVIEWBY", SqlDbType.UniqueIdentifier, (pVO.WhoReviewed == null) ? null : pVO.WhoReviewed.Id);

            sqlParams[iParam++] = SqlHelper.createSqlParameter("@DATESTART_3000", SqlDbType.DateTime, (pVO.DateStarted == DateTime.MinValue) ? null : pVO.DateStarted);
            sqlParams[iParam++] = SqlHelper.createSqlParameter("@DATECOMPL_3000", SqlDbType.DateTime, (pVO.DateCompleted == DateTime.MinValue) ? null : pVO.DateCompleted);
            sqlParams[iParam++] = SqlHelper.createSqlParameter("@DATEREV_3000", SqlDbType.DateTime, (pVO.DateReviewed == DateTime.MinValue) ? null : pVO.DateReviewed);

            sqlParams[iParam++] = SqlHelper.createSqlParameter("@STATUS_3000", SqlDbType.VarChar, 20, mapStatusEnum(pVO.Status));
            sqlParams[iParam++] = SqlHelper.createSqlParameter("@OPENBAL_3000", SqlDbType.Money, pVO.OpeningBalance);
            sqlParams[iParam++] = SqlHelper.createSqlParameter("@CLOSEBAL_3000", SqlDbType.Money, pVO.ClosingBalance);
            sqlParams[iParam++] = SqlHelper.createSqlParameter("@TOTALEXP_3000", SqlDbType.Money, pVO.TotalExpense);
            sqlParams[iParam++] = SqlHelper.createSqlParameter("@TOTALINC_3000", SqlDbType.Money, pVO.TotalIncome);
            sqlParams[iParam++] = SqlHelper.createSqlParameter("@CURRENCY_3000", SqlDbType.Char, 3, pVO.Currency);
            // EXCEPTION: pass datetime values on change/add date; otherwise these values are overridden
            sqlParams[iParam++] = SqlHelper.createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, pVO.CreatedDate);
            sqlParams[iParam++] = SqlHelper.createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, pVO.CreatedUser);
            sqlParams[iParam++] = SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, pVO.ChangedDate);
            sqlParams[iParam++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pVO.ChangedUser);
            sqlParams[iParam++] = SqlHelper.createSqlParameter("@FLAG_0001", SqlDbType.Char, 1, pVO.Flag);
            // The flag is passed as a bit; what the procedure does with it is decided by the
            // procedure, not by this code.
            sqlParams[iParam++] = SqlHelper.createSqlParameter("@dontUpdateOpenBalance", SqlDbType.Bit, dontUpdateOpenBalance);

            sqlParams[iParam++] = SqlHelper.createSqlParameter("@PAYMTNOCASH_3000", SqlDbType.NVarChar, 20, (pVO.PaymentNoCash.Equals("")) ? null : pVO.PaymentNoCash);
            sqlParams[iParam++] = SqlHelper.createSqlParameter("@PAYMTNOVISA_3000", SqlDbType.NVarChar, 20, (pVO.PaymentNoVisa.Equals("")) ? null : pVO.PaymentNoVisa);
            sqlParams[iParam++] = SqlHelper.createSqlParameter("@TRANSFER_STATUS_3000", SqlDbType.VarChar, 10, mapTransferStatusEnum(pVO.MoneyTransferStatus));
            sqlParams[iParam++] = SqlHelper.createSqlParameter("@TRANSFER_DATEREV_3000", SqlDbType.DateTime, (pVO.MoneyTransferDateReviewed == DateTime.MinValue) ? null : pVO.MoneyTransferDateReviewed);
            sqlParams[iParam++] = SqlHelper.createSqlParameter("@ID_0090_TRANSFER_REVIEWBY", SqlDbType.UniqueIdentifier, (pVO.MoneyTransferWhoReviewed == null) ? null : pVO.MoneyTransferWhoReviewed.Id);
            sqlParams[iParam++] = SqlHelper.createSqlParameter("@REOPENEDTO_3000", SqlDbType.DateTime, getParameterValue(pVO.ReopenedTo));
            sqlParams[iParam++] = SqlHelper.createSqlParameter("@POSTINGDATE_3000", SqlDbType.DateTime, getParameterValue(pVO.PostingDate));

            // Returned row count is stored but not used.
            iParam = SqlHelper.ExecuteNonQuery("proc_T3000_EXPENSEDIARY_save_sync", sqlParams, CommandType.StoredProcedure);
            pVO.Id = (Guid)sqlParams[0].Value;
            return true;
        }

        /// <summary>
        /// Builds a throwaway DiaryVO from a row taken from another data source, reading base
        /// columns too, and saves it through SyncSave(DiaryVO).
        /// </summary>
        public bool SyncSave(DataRow pData)
        {
            try
            {
                var tmpVO=new DiaryVO();
                populateVO(tmpVO, pData, true);
                return SyncSave(tmpVO);
            }
            catch (Exception e)
            {
                // Attaches the failing row to the exception under the key "Params" before
                // rethrowing; the bare throw keeps the original stack trace.
                e.Data.Add("Params", new []{pData});
                throw;
            }
        }

        /// <summary>
        /// Row-based form of SyncSave(DiaryVO, bool); errors are tagged with the row the same way
        /// as in the single-argument form.
        /// </summary>
        public bool SyncSave(DataRow pData, bool dontUpdateOpenBalance)
        {
            try
            {
                var tmpVO = new DiaryVO();
                populateVO(tmpVO, pData, true);
                return SyncSave(tmpVO, dontUpdateOpenBalance);
            }
            catch (Exception e)
            {
                e.Data.Add("Params", new[] { pData });
                throw;
            }
        }

		/// <summary>
		/// Returns every diary as an untyped ArrayList of DiaryVO, so callers must cast the
		/// elements; no parameters are sent.
		/// </summary>
		public ArrayList listAll()
		{
			ArrayList diaries = new ArrayList();
			DataSet ds = SqlHelper.ExecuteDataset("proc_T3000_EXPENSEDIARY_list", null, CommandType.StoredProcedure);

			foreach (DataRow dr in ds.Tables[0].Rows)
			{
				DiaryVO vo = new DiaryVO();
                populateVO(vo, dr, true);
                diaries.Add(vo);
			}
			return diaries;
		}

        /// <summary>
        /// Returns the procedure's DataSet unchanged, keyed by period title rather than period id;
        /// no VO mapping or table naming happens here.
        /// </summary>
        public DataSet ListWithPersonForPeriod(string periodTitle)
        {
            SqlParameter[] sqlParams = new SqlParameter[1];
            sqlParams[0] = SqlHelper.createSqlParameter("@TITLE_3001", SqlDbType.NVarChar, periodTitle);
            return SqlHelper.ExecuteDataset("proc_T3000_EXPENSEDIARY_list_with_person_for_period", sqlParams, CommandType.StoredProcedure);
        }

	    /// <summary>
	    /// Lists the diaries of one period. Unlike listAll, a null DataSet or one with no tables
	    /// gives an empty list instead of an exception.
	    /// </summary>
	    public List<DiaryVO> ListForPeriod(Guid pPeriodId)
	    {
            var result = new List<DiaryVO>();
            var sqlParams = new SqlParameter[1];
            sqlParams[0] = SqlHelper.createSqlParameter("@ID_3001_PERIOD", SqlDbType.UniqueIdentifier,pPeriodId);
            var ds = SqlHelper.ExecuteDataset("proc_T3000_EXPENSEDIARY_list_for_period", sqlParams, CommandType.StoredProcedure);
            if (ds == null || ds.Tables.Count == 0) return result;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var vo = new DiaryVO();
                populateVO(vo, dr, true);
                result.Add(vo);
            }
            return result;
	    }

        /// <summary>
        /// Same pattern as ListForPeriod, filtered by user as well; the procedure name marks the
        /// rows as future diaries, and the period id is what that is measured against.
        /// </summary>
        public List<DiaryVO> ListFutureForUser(Guid pPeriodId, Guid pUserId)
        {
            var result = new List<DiaryVO>();
            var sqlParams = new SqlParameter[2];
            sqlParams[0] = SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, pUserId);
            sqlParams[1] = SqlHelper.createSqlParameter("@ID_3001_PERIOD", SqlDbType.UniqueIdentifier, pPeriodId);
            var ds = SqlHelper.ExecuteDataset("proc_T3000_EXPENSEDIARY_list_future_for_user", sqlParams, CommandType.StoredProcedure);
            if (ds == null || ds.Tables.Count == 0) return result;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var vo = new DiaryVO();
                populateVO(vo, dr, true);
                result.Add(vo);
            }
            return result;
        }

        /// <summary>
        /// Maps opening-balance rows for a period through populateBalanceVO, with base columns
        /// read.
        /// </summary>
        public List<OpenBalanceVO> ListOpenBalancesForPeriod(Guid pPeriodId)
        {
            var result = new List<OpenBalanceVO>();
            var sqlParams = new SqlParameter[1];
            sqlParams[0] = SqlHelper.createSqlParameter("@ID_3001_PERIOD", SqlDbType.UniqueIdentifier, pPeriodId);
            var ds = SqlHelper.ExecuteDataset("proc_T3004_OPENBALANCE_list_for_period", sqlParams, CommandType.StoredProcedure);
            if (ds == null || ds.Tables.Count == 0) return result;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var vo = new OpenBalanceVO();
                populateBalanceVO(vo, dr, true);
                result.Add(vo);
            }
            return result;
        }

        /// <summary>
        /// Opening-balance counterpart of ListFutureForUser, with the same empty-result guard.
        /// </summary>
        public List<OpenBalanceVO> ListFutureOpenBalances(Guid pPeriodId, Guid pUserId)
        {
            var result = new List<OpenBalanceVO>();
            var sqlParams = new SqlParameter[2];
            sqlParams[0] = SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, pUserId);
            sqlParams[1] = SqlHelper.createSqlParameter("@ID_3001_PERIOD", SqlDbType.UniqueIdentifier, pPeriodId);
            var ds = SqlHelper.ExecuteDataset("proc_T3004_OPENBALANCE_list_future_for_user", sqlParams, CommandType.StoredProcedure);
            if (ds == null || ds.Tables.Count == 0) return result;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var vo = new OpenBalanceVO();
                populateBalanceVO(vo, dr, true);
                result.Add(vo);
            }
            return result;
        }

		/// <summary>
		/// Lists one owner's diaries as an ArrayList of DiaryVO; a null owner sends a null id.
		/// </summary>
		public ArrayList listForOwner(UserVO owner)
		{
			ArrayList diaries = new ArrayList();

			SqlParameter[] sqlParams = new SqlParameter[1];
			int i = 0;
			// OWNER
			sqlParams[i++] = SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier, (owner == null) ? null : owner.Id);

			DataSet ds = SqlHelper.ExecuteDataset("proc_T3000_EXPENSEDIARY_list_for_Owner", sqlParams, CommandType.StoredProcedure);

			foreach (DataRow dr in ds.Tables[0].Rows)
			{
				DiaryVO vo = new DiaryVO();
                populateVO(vo, dr, true);
                diaries.Add(vo);
			}

			return diaries;
		}

        #endregion

		#region Complex Methods

		/// <summary>
		/// Writes only the status, change user, change-log flag and reopen flag for pVO.Id; the
		/// other fields of pVO are not sent. The change user goes through getParameterValue rather
		/// than LoginName, so this procedure receives a user id instead of a login name.
		/// </summary>
		public bool updateStatus(DiaryVO pVO, UserVO pChangeUser, bool pChangeLog, bool pIsReopenig)
		{
		
			SqlParameter[] sqlParams = new SqlParameter[5];
            int iParam = 0;
            sqlParams[iParam++] = SqlHelper.createSqlParameter("@ID_3000", SqlDbType.UniqueIdentifier, pVO.Id);
            sqlParams[iParam++] = SqlHelper.createSqlParameter("@STATUS_3000", SqlDbType.VarChar, 20, mapStatusEnum(pVO.Status));
            sqlParams[iParam++] = SqlHelper.createSqlParameter("@ID_0090_CHANGEUSER", SqlDbType.UniqueIdentifier, getParameterValue(pChangeUser));
            sqlParams[iParam++] = SqlHelper.createSqlParameter("@CHANGELOG", SqlDbType.Bit, pChangeLog);
            sqlParams[iParam++] = SqlHelper.createSqlParameter("@REOPEN", System.Data.SqlDbType.Bit, pIsReopenig);

			iParam = SqlHelper.ExecuteNonQuery("proc_T3000_EXPENSEDIARY_update_Status", sqlParams, CommandType.StoredProcedure);

			return true;
		}

        /// <summary>
        /// Writes only the money transfer status, its review date and reviewer. pChangeUser must be
        /// non-null with a non-null LoginName; a MinValue review date and a null reviewer are sent
        /// as null.
        /// </summary>
        public bool updateMoneyTransferStatus(DiaryVO pVO, UserVO pChangeUser, bool pChangeLog)
        {

            SqlParameter[] sqlParams = new SqlParameter[6];
            int i = 0;
            sqlParams[i++] = SqlHelper.createSqlParameter("@ID_3000", SqlDbType.UniqueIdentifier, pVO.Id);
            sqlParams[i++] = SqlHelper.createSqlParameter("@TRANSFER_STATUS_3000", SqlDbType.VarChar, 10, mapTransferStatusEnum(pVO.MoneyTransferStatus));
            sqlParams[i++] = SqlHelper.createSqlParameter("@TRANSFER_DATEREV_3000", SqlDbType.DateTime, (pVO.MoneyTransferDateReviewed == DateTime.MinValue) ? null : pVO.MoneyTransferDateReviewed);
            sqlParams[i++] = SqlHelper.createSqlParameter("@ID_0090_TRANSFER_REVIEWBY", SqlDbType.UniqueIdentifier, (pVO.MoneyTransferWhoReviewed == null) ? null : pVO.MoneyTransferWhoReviewed.Id);
            sqlParams[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("")) ? null : pChangeUser.LoginName);
            sqlParams[i++] = SqlHelper.createSqlParameter("@CHANGELOG", SqlDbType.Bit, pChangeLog);

            i = SqlHelper.ExecuteNonQuery("proc_T3000_EXPENSEDIARY_update_Transfer_Status", sqlParams, CommandType.StoredProcedure);

            return true;
        }

		/// <summary>
		/// Marks transfers as reviewed for every diary of one org unit and period in one call.
		/// pOrgUnit and pPeriod must not be null; a null pUser is allowed and sends null for both
		/// the reviewer and the change user.
		/// </summary>
		public bool reviewAllDiariesTransferStatus(OrgUnitVO pOrgUnit, PeriodVO pPeriod, UserVO pUser, bool pChangeLog)
		{
			SqlParameter[] sqlParams = new SqlParameter[5];
			int iParam = 0;
			sqlParams[iParam++] = SqlHelper.createSqlParameter("@ID_0100_ORGUNIT", SqlDbType.UniqueIdentifier, pOrgUnit.Id);
			sqlParams[iParam++] = SqlHelper.createSqlParameter("@ID_3001_PERIOD", SqlDbType.UniqueIdentifier, pPeriod.Id);
			sqlParams[iParam++] = SqlHelper.createSqlParameter("@ID_0090_TRANSFER_REVIEWBY", SqlDbType.UniqueIdentifier, (pUser == null) ? null : pUser.Id);
			sqlParams[iParam++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pUser == null || pUser.LoginName.Equals("")) ? null : pUser.LoginName);
			sqlParams[iParam++] = SqlHelper.createSqlParameter("@CHANGELOG", SqlDbType.Bit, pChangeLog);

			iParam = SqlHelper.ExecuteNonQuery("proc_T3000_EXPENSEDIARY_review_all_transfers", sqlParams, CommandType.StoredProcedure);
			return true;
		}

        /// <summary>
        /// Returns users that have unreviewed money transfers for an org unit and period. Each row
        /// fills a UserVO and its PersonVO from the same row, with base columns skipped, so one
        /// result set serves both objects.
        /// </summary>
        public List<UserVO> getUsersWithNotReviewedMoneyTransfer(OrgUnitVO pOrgUnit, PeriodVO pPeriod)
        {
            int i = 0;
            SqlParameter[] sqlParams = new SqlParameter[2];
            sqlParams[i++] = SqlHelper.createSqlParameter("@ID_0100_ORGUNIT", SqlDbType.UniqueIdentifier, pOrgUnit.Id);
            sqlParams[i++] = SqlHelper.createSqlParameter("@ID_3001_PERIOD", SqlDbType.UniqueIdentifier, pPeriod.Id);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0090_USER_list_MoneyTransferStatusNotReviewed", sqlParams, CommandType.StoredProcedure);
            List<UserVO> list = new List<UserVO>(ds.Tables[0].Rows.Count);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                UserVO vo = new UserVO();
                (UserDO.Instance).populateVO(vo, dr, false);
                // The person is created only if UserDO's populate left it null, because
                // PersonDO.populateVO needs an object to fill.
                if (vo.Person == null)
                    vo.Person = new PersonVO();
                (PersonDO.Instance).populateVO(vo.Person, dr, false);
                list.Add(vo);
            }
            return list;
        }

        /// <summary>
        /// Lists periods that still have unreviewed money transfers; a null org unit sends
        /// DBNull.Value instead of throwing.
        /// </summary>
        public List<PeriodVO> getPeriodsWithNotReviewedMoneyTrasfer(OrgUnitVO pOrgUnit)
        {
            int i = 0;
            SqlParameter[] sqlParams = new SqlParameter[1];
            sqlParams[i++] = SqlHelper.createSqlParameter("@ID_0100_ORGUNIT", SqlDbType.UniqueIdentifier, pOrgUnit == null ? DBNull.Value : pOrgUnit.Id);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T3001_EDPERIOD_list_MoneyTransferStatusNotReviewed", sqlParams, CommandType.StoredProcedure);
            var list = new List<PeriodVO>(ds.Tables[0].Rows.Count);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var vo = new PeriodVO();
                (PeriodDO.Instance).populateVO(vo, dr);
                list.Add(vo);
            }
            return list;
        }

        /// <summary>
        /// Lists the money transfer entries of a period. Each EntryVO is populated with base
        /// columns and then passed to EntryDO.loadTargets before it is added. pPeriod must not be
        /// null; pOrgUnit may be.
        /// </summary>
        public List<EntryVO> getMoneyTransferEntries(OrgUnitVO pOrgUnit, PeriodVO pPeriod)
        {
            int i = 0;
            SqlParameter[] sqlParams = new SqlParameter[2];
            sqlParams[i++] = SqlHelper.createSqlParameter("@ID_0100_ORGUNIT", SqlDbType.UniqueIdentifier, pOrgUnit == null ? DBNull.Value : pOrgUnit.Id);
            sqlParams[i++] = SqlHelper.createSqlParameter("@ID_3001_PERIOD", SqlDbType.UniqueIdentifier, pPeriod.Id);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T3002_EDENTRY_find_PT_MONEYTRANSFER_for_period", sqlParams, CommandType.StoredProcedure);
            List<EntryVO> list = new List<EntryVO>(ds.Tables[0].Rows.Count);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var vo = new EntryVO();
                (EntryDO.Instance).populateVO(vo, dr, true);
                (EntryDO.Instance).loadTargets(vo);
                list.Add(vo);
            }
            return list;
        }

		/// <summary>
		/// Writes the closing balance and the income and expense totals only; the opening balance
		/// and other fields are left to the procedure. pChangeUser must be non-null with a non-null
		/// LoginName.
		/// </summary>
		public bool updateTotals(DiaryVO pVO, UserVO pChangeUser, bool pChangeLog)
		{
		
			SqlParameter[] sqlParams = new SqlParameter[6];
            int i = 0;
			sqlParams[i++] = SqlHelper.createSqlParameter("@ID_3000", SqlDbType.UniqueIdentifier, pVO.Id);
			sqlParams[i++] = SqlHelper.createSqlParameter("@CLOSEBAL_3000", SqlDbType.Money, pVO.ClosingBalance);
			sqlParams[i++] = SqlHelper.createSqlParameter("@TOTALEXP_3000", SqlDbType.Money, pVO.TotalExpense);
			sqlParams[i++] = SqlHelper.createSqlParameter("@TOTALINC_3000", SqlDbType.Money, pVO.TotalIncome);
			sqlParams[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("")) ? null : pChangeUser.LoginName);
			sqlParams[i++] = SqlHelper.createSqlParameter("@CHANGELOG", SqlDbType.Bit, pChangeLog);

			i = SqlHelper.ExecuteNonQuery("proc_T3000_EXPENSEDIARY_update_Totals", sqlParams, CommandType.StoredProcedure);
			return true;
		}

		#endregion

		#region Reports

        /// <summary>
        /// Runs the monthly expense report with owner, period and year filters. A PeriodYear of 0
        /// means no year filter and is sent as null. The procedure must return at least two tables,
        /// because both are renamed for callers that look them up by name.
        /// </summary>
        public DataSet repMonthlyExpenseOverview(
            DiaryVO.RepMonthExpenseOverviewFLTR pFilter)
        {
            var sqlParams = new SqlParameter[3];
            var i = 0;
            sqlParams[i++] = SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(pFilter.Owner));
            sqlParams[i++] = SqlHelper.createSqlParameter("@ID_3001_EDPERIOD", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(pFilter.Period));
            sqlParams[i++] = SqlHelper.createSqlParameter("@EDPERIOD_YEAR", SqlDbType.Int, (pFilter.PeriodYear == 0) ? null : pFilter.PeriodYear);
            var ds = SqlHelper.ExecuteDataset("proc_rep_ED_Expenses_CC_Brand", sqlParams, CommandType.StoredProcedure);
            ds.Tables[0].TableName = "CostCenter";
            ds.Tables[1].TableName = "Brand";

            return ds;
        }

        /// <summary>
        /// Runs the same report procedure with territory and display flags added. The first two
        /// tables are always renamed; a third is named "Budget" only when exactly three tables come
        /// back, so callers must check for it.
        /// </summary>
        public DataSet repMonthlyExpenseOverview(
            DiaryVO.RepMonthExpenseOverviewFLTR pFilter, string pTerritory, bool showNettoAmount, bool showBudgets, bool showInAnnualOnly)
        {
            var sqlParams = new List<SqlParameter>();
            sqlParams.Add(SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(pFilter.Owner)));
            sqlParams.Add(SqlHelper.createSqlParameter("@ID_3001_EDPERIOD", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(pFilter.Period)));
            sqlParams.Add(SqlHelper.createSqlParameter("@EDPERIOD_YEAR", SqlDbType.Int, (pFilter.PeriodYear == 0) ? null : pFilter.PeriodYear));
            sqlParams.Add(SqlHelper.createSqlParameter("@COUNTRY", SqlDbType.VarChar, BaseDO.getParameterValue(pTerritory)));
            sqlParams.Add(SqlHelper.createSqlParameter("@SHOW_NETTO_AMOUNT", SqlDbType.Bit, showNettoAmount));
            sqlParams.Add(SqlHelper.createSqlParameter("@SHOW_BUDGETS", SqlDbType.Bit, showBudgets));
            sqlParams.Add(SqlHelper.createSqlParameter("@SHOWINANNUAL_ONLY", SqlDbType.Bit, showInAnnualOnly));

            var ds = SqlHelper.ExecuteDataset("proc_rep_ED_Expenses_CC_Brand", sqlParams.ToArray(), CommandType.StoredProcedure);
            ds.Tables[0].TableName = "CostCenter";
            ds.Tables[1].TableName = "Brand";
            if (ds.Tables.Count == 3)
                ds.Tables[2].TableName = "Budget";

            return ds;
        }

		#endregion

		#region Business Miscellaneous

		/// <summary>
		/// Lists the users an admin may see. Person is filled before the user, both with base
		/// columns, from the same row.
		/// </summary>
		public List<UserVO> listUsersForAdmin(UserVO pAdmin)
		{
			var list = new List<UserVO>();

			var sqlParams = new SqlParameter[1];
			var i = 0;
			sqlParams[i++] = SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(pAdmin));

			var ds = SqlHelper.ExecuteDataset("proc_T3000_EXPENSEDIARY_list_users_for_Admin", sqlParams, CommandType.StoredProcedure);
			foreach (DataRow dr in ds.Tables[0].Rows)
			{
				var tmpUser = new UserVO();
				tmpUser.Person = new PersonVO();
				PersonDO.Instance.populateVO(tmpUser.Person, dr, true);
				UserDO.Instance.populateVO(tmpUser, dr, true);

				// Contains relies on UserVO's Equals; each tmpUser is a new object, so repeated
				// rows are skipped only if that Equals compares values.
				if (!list.Contains(tmpUser)) 
					list.Add(tmpUser);
			}

			return list;
		}

		/// <summary>
		/// Reads the VAT list stored under "VAT_LIST" as text separated by ';' and parses each part
		/// with Double.Parse under the current culture. Returns null when the value is missing or
		/// DBNull, and also when any part fails to parse.
		/// </summary>
		public double[] listVATs()
		{
			object obj = SystemInfoDO.Instance.findValue("VAT_LIST", false);
			if (obj == null || obj.Equals(DBNull.Value))
			{
				return null;
			}
			try
			{
				// With '.' as decimal separator, "0;7.7;19" gives { 0, 7.7, 19 }, while "0;7.7;"
				// gives an empty last part, Double.Parse throws, and the whole method returns
				// null.
				string[] sepList = obj.ToString().Split(';');
				double[] vats = new double[sepList.Length];
				for (int i = 0; i < sepList.Length; i++)
				{
					vats[i] = Double.Parse(sepList[i]);
				}

				return vats;
			}
			catch
			{
				return null;
			}
		}

		public bool setOpeningBalance(
            DiaryVO pDiary, double pOpenBalance, string pCurrency, bool pRecalcFollowing, UserVO pChangeUser, string pTerritory, bool pChangeLog)
		{
		
			SqlParameter[] sqlParams = new SqlParameter[7];
			int iParam = 0;
			sqlParams[iParam++] = SqlHelper.createSqlParameter("@ID_3000", SqlDbType.UniqueIdentifier, pDiary.Id);
			sqlParams[iParam++] = SqlHelper.createSqlParameter("@OPENBAL_3000", SqlDbType.Money, pOpenBalance);
			sqlParams[iParam++] = SqlHelper.createSqlParameter("@recalcFollowingPeriods", SqlDbType.Bit, (pRecalcFollowing) ? 1 : 0);
			sqlParams[iParam++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("")) ? null : pChangeUser.LoginName);
			sqlParams[iParam++] = SqlHelper.createSqlParameter("@COUNTRY", SqlDbType.VarChar, pTerritory);
			sqlParams[iParam++] = SqlHelper.createSqlParameter("@CHANGELOG", SqlDbType.Bit, pChangeLog);
            // Sent as Char with no length, unlike save, which gives CURRENCY_3000 a length of 3.
            sqlParams[iParam++] = SqlHelper.createSqlParameter("@CURRENCY_3000", SqlDbType.Char, pCurrency);

			iParam = SqlHelper.ExecuteNonQuery("proc_T3000_EXPENSEDIARY_setOpeningBalance", sqlParams, CommandType.StoredProcedure);
			return true;
		}

		/// <summary>
		/// Asks the procedure to recalculate the diary's totals; pRecalcIncExp is sent as 1 or 0.
		/// pChangeUser must be non-null with a non-null LoginName.
		/// </summary>
		public bool recalculateTotals(DiaryVO pDiary, bool pRecalcIncExp, UserVO pChangeUser, string pTerritory, bool pChangeLog)
		{
			SqlParameter[] sqlParams = new SqlParameter[5];
			int iParam = 0;
			sqlParams[iParam++] = SqlHelper.createSqlParameter("@ID_3000", SqlDbType.UniqueIdentifier, pDiary.Id);
			sqlParams[iParam++] = SqlHelper.createSqlParameter("@recalcIncomesExpenses", SqlDbType.Bit, (pRecalcIncExp) ? 1 : 0);
			sqlParams[iParam++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("")) ? null : pChangeUser.LoginName);
			sqlParams[iParam++] = SqlHelper.createSqlParameter("@COUNTRY", SqlDbType.VarChar, pTerritory);
			sqlParams[iParam++] = SqlHelper.createSqlParameter("@CHANGELOG", SqlDbType.Bit, pChangeLog);

			iParam = SqlHelper.ExecuteNonQuery("proc_T3000_EXPENSEDIARY_recalc_Totals", sqlParams, CommandType.StoredProcedure);
			return true;
		}
		

        /// <summary>
        /// Iterator method: nothing runs when it is called. The procedure executes only when the
        /// sequence is first enumerated and again on every new enumeration, so a null pOwner throws
        /// at enumeration time, and callers that enumerate twice generate twice.
        /// </summary>
        public IEnumerable<DiaryVO> GenerateDiariesForPeriods(UserVO pOwner, List<PeriodVO> pPeriods)
        {
            // The period ids are sent as a single VarChar value with size -1 built by
            // buildIdListSQL(pPeriods, false), instead of as one parameter per period.
            var sqlParams = new SqlParameter[2];
            // OWNER
            sqlParams[0] = SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier, pOwner.Id);
            // PERIODS
            sqlParams[1] = SqlHelper.createSqlParameter("@PERIOD_ID_LIST", SqlDbType.VarChar, -1, buildIdListSQL(pPeriods, false));
            var ds = SqlHelper.ExecuteDataset("proc_T3000_EXPENSEDIARY_generate_for_User_And_Periods", sqlParams, CommandType.StoredProcedure);

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                var model = new DiaryVO();
                populateVO(model, dr, true);
                yield return model;
            }
        }

        /// <summary>
        /// Generates missing diaries for an owner from a start date and returns the new diaries and
        /// periods as a DataSet. pOwner must not be null; the client period list is joined by
        /// BaseVO.buildIdList.
        /// </summary>
        public DataSet generateMissingDiaries(UserVO pOwner, DateTime pDateStart, ArrayList pClientPeriods)
        {
            var sqlParams = new SqlParameter[3];
            int iParam = 0;
            // OWNER
            sqlParams[iParam++] = SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier, pOwner.Id);
            // DATESTART
            sqlParams[iParam++] = SqlHelper.createSqlParameter("@DATESTART_3001", SqlDbType.DateTime, BaseDO.getParameterValue(pDateStart));

            // PERIODS
            sqlParams[iParam++] = SqlHelper.createSqlParameter("@CLIENT_PERIOD_ID_LIST", SqlDbType.VarChar, -1, BaseVO.buildIdList(pClientPeriods));

            var ds = SqlHelper.ExecuteDataset("proc_T3000_EXPENSEDIARY_generate_Missing_for_User_And_DateStart", sqlParams, CommandType.StoredProcedure);
            // Names the two tables for callers; a null DataSet or one with fewer than two tables
            // makes the method return null instead.
            if (ds != null && ds.Tables.Count >= 2)
            {
                ds.Tables[0].TableName = "EXPENSEDIARY";
                ds.Tables[1].TableName = "EDPERIOD";
            }
            else
                return null;
            return ds;
        }

		/// <summary>
		/// Returns the day overview report DataSet for one diary, with the tables left unnamed.
		/// </summary>
		public DataSet repDayOverviewByTypes(DiaryVO pDiary)
		{

			List<SqlParameter> sqlParams = new List<SqlParameter>();
			sqlParams.Add(SqlHelper.createSqlParameter("@ID_3000", SqlDbType.UniqueIdentifier, pDiary.Id));
            
            DataSet ds = SqlHelper.ExecuteDataset("proc_rep_ED_DayOverview", sqlParams.ToArray(), CommandType.StoredProcedure);
			
            return ds;

		}


        #region Other

        /// <summary>
        /// Reads one scalar from the procedure and returns it only if it is a string; a null,
        /// DBNull or non-string result gives null.
        /// </summary>
        public string GetClientQueryForReopenDiary()
        {
            var result = SqlHelper.ExecuteScalar("proc_T3000_EXPENSEDIARY_get_client_query_for_reopen", null, CommandType.StoredProcedure, 300, false);
            return result as string;
        }

        /// <summary>
        /// Sums expenses for a target, date range and set of expense types, leaving out
        /// excludedEntry. A null or DBNull scalar gives 0.
        /// </summary>
        public double GetSumForTargetPeriodAndTypes(Guid targetId, DateTime dateFrom, DateTime dateTo, List<string> ExpenseTypeList, EntryVO excludedEntry)
        {
            var sqlParams = new List<SqlParameter>();
            sqlParams.Add(SqlHelper.createSqlParameter("@ID_TARGET", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(targetId)));
            sqlParams.Add(SqlHelper.createSqlParameter("@DATE_FROM", SqlDbType.DateTime, BaseDO.getParameterValue(dateFrom)));
            sqlParams.Add(SqlHelper.createSqlParameter("@DATE_TO", SqlDbType.DateTime, BaseDO.getParameterValue(dateTo)));
            // Types are joined into one quoted list, so ["A","B"] becomes "'A','B'" and an empty
            // list becomes "''". ExpenseTypeList must not be null.
            sqlParams.Add(SqlHelper.createSqlParameter("@EXPENSE_TYPES", SqlDbType.NVarChar, "'" + string.Join("','", ExpenseTypeList.ToArray()) + "'"));
            sqlParams.Add(SqlHelper.createSqlParameter("@ID_3002_EXCLUDED", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(excludedEntry)));
            var result = SqlHelper.ExecuteScalar("proc_T3000_EXPENSEDIARY_calculateExpenses_for_target_types_and_period", sqlParams.ToArray(), CommandType.StoredProcedure, 300, false);
         
            if (result != null && !(result is DBNull))
                return Convert.ToDouble(result);

            return 0;
        }
        #endregion
    }
}
#endregion
