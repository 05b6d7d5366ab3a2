/*
 * Moves search configurations between stored procedures and SearchConfigVO objects. populateVO is
 * the one row-to-object mapper, and Find, List, listWithoutData, List(UserVO) and
 * SyncSave(DataRow) all rely on it. The save methods build a parameter list, run a save procedure
 * and read the id back from the first parameter, which is InputOutput. TMSearch and TMReportSearch
 * choose a person or institution search procedure from the CfgKey that populateVO derives.
 * List(UserVO) reads up to four result sets and attaches org unit, user and user group links to
 * the configs they belong to.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.SearchConfig;
using Microsoft.Data.SqlClient;

namespace welvolor.dalnetix.Data.Sql.SearchConfig {
	/// <summary>
	/// Callers reach this class through the shared Instance; base helpers such as
	/// getParameterValue, getBooleanValue and updateAfterSave come from BaseDO.
	/// </summary>
	public class SearchConfigDO : BaseDO {

		private static SearchConfigDO _instance = null;

		/// <summary>
		/// The instance is created on first access and reused for every later call.
		/// </summary>
		public static SearchConfigDO Instance {
			get {
				if (_instance == null) {
					_instance = new SearchConfigDO();
				}

				return _instance;
			}

		}

		/// <summary>
		/// Maps only the columns handled below, skips the base fields and leaves IsLoaded false.
		/// </summary>
		public void populateVO(SearchConfigVO vo, DataRow dr) {
			this.populateVO(vo, dr, false);
		}

		/// <summary>
		/// Visits every column of the row's table, and the switch fills only known column names;
		/// any other column is used only by populateBaseValueObject, and only when populateBaseVO
		/// is true.
		/// </summary>
		public void populateVO(SearchConfigVO vo, DataRow dr, bool populateBaseVO) {
			foreach (DataColumn col in dr.Table.Columns) {
				// A DBNull column is skipped entirely, so the VO keeps whatever value it already
				// had and the base mapping never sees that column.
				if (dr[col] == DBNull.Value) continue;

				// The base mapping runs before the switch, so base and specific mapping can both
				// read the same column.
				if (populateBaseVO) this.populateBaseValueObject(vo, col, dr);

				switch (col.ColumnName) {
					case "ID_0120":
						vo.Id = (Guid)dr[col];
						break;

					case "ID_0023_CONFIGTYPE":
						// The Type object is created here or under KEY_0023, whichever column
						// comes first, so the id and the key end up on one instance.
						if (vo.Type == null) vo.Type = new SearchConfigTypeVO();
						vo.Type.Id = (Guid)dr[col];
						break;

					case "KEY_0023":
						if (vo.Type == null) vo.Type = new SearchConfigTypeVO();
						vo.Type.TypeKey = dr[col].ToString();
						// CfgKey is derived from the type key string, and TMSearch and
						// TMReportSearch dispatch on it.
						vo.CfgKey = SearchConfigVO.mapStrToConfigKey(vo.Type.TypeKey);
						break;

					case "CAPTION_0120":
						vo.Caption = dr[col].ToString();
						break;

					case "DESC_0120":
						vo.Description = dr[col].ToString();
						break;

					case "ID_3800_PERIOD":
						vo.Period = new PeriodVO((Guid)dr[col]);
						break;

					case "DATA_0120":
						// The XML column is parsed into a new document; malformed XML throws out
						// of populateVO and leaves the VO partly filled.
						XmlDocument xmlDoc = new XmlDocument();
						xmlDoc.LoadXml(dr[col].ToString());
						vo.Data = xmlDoc;
						break;

					case "PRIORITY_0120":
						vo.Priority = (Int32)dr[col];
						break;

					case "READONLY_0120":
						vo.IsReadOnly = getBooleanValue(dr[col]);
						break;
				}
			}

			// IsLoaded is true only when the base fields were mapped too, so VOs from
			// listWithoutData stay not loaded.
			vo.IsLoaded = populateBaseVO;
		}

		/// <summary>
		/// Looks the config up by vo.Id and fills that same VO; returns false when no row comes
		/// back, leaving the VO unchanged.
		/// </summary>
		public bool Find(SearchConfigVO vo, bool includeDeactivated = false) {
			SqlParameter paramID_0120 = SqlHelper.createSqlParameter("@ID_0120", SqlDbType.UniqueIdentifier, vo.Id);

			DataSet ds = SqlHelper.ExecuteDataset(
				includeDeactivated ? "proc_T0120_SEARCHCONFIG_find_including_deactivated" : "proc_T0120_SEARCHCONFIG_find",
				new[] { paramID_0120 }, CommandType.StoredProcedure
			);

			if (ds.Tables[0].Rows.Count == 0) return false;

			// Only the first row is used, with base fields, so IsLoaded becomes true.
			this.populateVO(vo, ds.Tables[0].Rows[0], true);
			return true;
		}

		/// <summary>
		/// pVO.Type, pVO.Data and pChangeUser.LoginName are dereferenced without checks, so none of
		/// them may be null. The id goes in as InputOutput so the procedure can return an id.
		/// </summary>
		public bool save(SearchConfigVO pVO, UserVO pChangeUser) {
			List<SqlParameter> parameters = new List<SqlParameter>();
			parameters.Add(SqlHelper.createSqlParameter("@ID_0120", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id));
			parameters.Add(SqlHelper.createSqlParameter("@ID_0023_CONFIGTYPE", SqlDbType.UniqueIdentifier, pVO.Type.Id));
			parameters.Add(SqlHelper.createSqlParameter("@CAPTION_0120", SqlDbType.NVarChar, 255, pVO.Caption));
			parameters.Add(SqlHelper.createSqlParameter("@DESC_0120", SqlDbType.NVarChar, 1000, pVO.Description));
			parameters.Add(SqlHelper.createSqlParameter("@DATA_0120", SqlDbType.Xml, pVO.Data.InnerXml));
			// An empty login name is sent as NULL instead of an empty string.
			parameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName));
			parameters.Add(SqlHelper.createSqlParameter("@ID_3800_PERIOD", SqlDbType.UniqueIdentifier, getParameterValue(pVO.Period)));
			parameters.Add(SqlHelper.createSqlParameter("@PRIORITY_0120", SqlDbType.Int, pVO.Priority));
			parameters.Add(SqlHelper.createSqlParameter("@READONLY_0120", SqlDbType.Bit, pVO.IsReadOnly));

			SqlHelper.ExecuteNonQuery("proc_T0120_SEARCHCONFIG_save", parameters.ToArray(), CommandType.StoredProcedure);
			// The id is read back from parameter 0 after execution and handed to updateAfterSave
			// with the change user. The method returns true whenever no exception is thrown.
			this.updateAfterSave(pVO, (Guid)parameters[0].Value, pChangeUser);
			return true;
		}

		/// <summary>
		/// Sends the id and change user, with an empty login sent as NULL, then copies parameter
		/// 0's value back into pVO.Id.
		/// </summary>
		public bool delete(SearchConfigVO pVO, UserVO pChangeUser) {
			Int32 i = 0;
			SqlParameter[] parameters = new SqlParameter[2];
			parameters[i++] = SqlHelper.createSqlParameter("@ID_0120", System.Data.SqlDbType.UniqueIdentifier, pVO.Id);
			parameters[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", System.Data.SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);

			i = SqlHelper.ExecuteNonQuery("proc_T0120_SEARCHCONFIG_delete", parameters, CommandType.StoredProcedure);
			pVO.Id = (System.Guid)parameters[0].Value;
			return true;
		}

		/// <summary>
		/// Unlike save, this passes the audit fields, validity dates, flag and origin exactly as
		/// the VO holds them. Afterwards it updates only pVO.Id and does not call updateAfterSave.
		/// </summary>
		public bool SyncSave(SearchConfigVO pVO) {
			List<SqlParameter> parameters = new List<SqlParameter>();
			parameters.Add(SqlHelper.createSqlParameter("@ID_0120", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id));
			parameters.Add(SqlHelper.createSqlParameter("@ID_0023_CONFIGTYPE", SqlDbType.UniqueIdentifier, pVO.Type.Id));
			parameters.Add(SqlHelper.createSqlParameter("@CAPTION_0120", SqlDbType.NVarChar, 255, pVO.Caption));
			parameters.Add(SqlHelper.createSqlParameter("@DESC_0120", SqlDbType.NVarChar, 1000, pVO.Description));
			parameters.Add(SqlHelper.createSqlParameter("@VALIDFROM_0120", SqlDbType.DateTime, getParameterValue(pVO.ConfigValidFrom)));
			parameters.Add(SqlHelper.createSqlParameter("@VALIDTO_0120", SqlDbType.DateTime, getParameterValue(pVO.ConfigValidTo)));
			parameters.Add(SqlHelper.createSqlParameter("@DATA_0120", SqlDbType.Xml, pVO.Data.InnerXml));
			parameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pVO.ChangedUser));
			parameters.Add(SqlHelper.createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, pVO.CreatedDate));
			parameters.Add(SqlHelper.createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, pVO.CreatedUser));
			parameters.Add(SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, pVO.ChangedDate));
			parameters.Add(SqlHelper.createSqlParameter("@FLAG_0001", SqlDbType.Char, 1, pVO.Flag));
			// Origin is converted to a single character by the VO itself to fit the Char(1)
			// parameter.
			parameters.Add(SqlHelper.createSqlParameter("@ORIGIN_0001", SqlDbType.Char, 1, pVO.convertOriginToChar(pVO.Origin)));
			parameters.Add(SqlHelper.createSqlParameter("@ID_3800_PERIOD", SqlDbType.UniqueIdentifier, getParameterValue(pVO.Period)));
			parameters.Add(SqlHelper.createSqlParameter("@PRIORITY_0120", SqlDbType.Int, pVO.Priority));
			parameters.Add(SqlHelper.createSqlParameter("@READONLY_0120", SqlDbType.Bit, pVO.IsReadOnly));

			SqlHelper.ExecuteNonQuery("proc_T0120_SEARCHCONFIG_save_sync", parameters.ToArray(), CommandType.StoredProcedure);
			pVO.Id = (Guid)parameters[0].Value;
			return true;
		}

		/// <summary>
		/// Maps the row with base fields into a fresh VO and saves it. On any failure it adds the
		/// row to the exception's Data under "Params" and rethrows with the original stack trace.
		/// </summary>
		public bool SyncSave(DataRow pData) {
			try {
				var vo = new SearchConfigVO();
				populateVO(vo, pData, true);

				return this.SyncSave(vo);
			} catch (Exception e) {
				e.Data.Add("Params", new[] { pData });
				throw;
			}
		}

		/// <summary>
		/// Returns each row's Id mapped to its Value XML, re-serialised through
		/// XmlDocument.OuterXml. A Guid.Empty org unit is sent as NULL. A repeated Id in the result
		/// makes Dictionary.Add throw.
		/// </summary>
		public Dictionary<Guid, string> listItemsCount(DateTime pDateFrom, DateTime pDateTo, bool pHideDeactivated, Guid pOrgUnitID) {
			SqlParameter[] parameters = new SqlParameter[4];
			parameters[0] = SqlHelper.createSqlParameter("@DATEFROM", SqlDbType.DateTime, pDateFrom);
			parameters[1] = SqlHelper.createSqlParameter("@DATETO", SqlDbType.DateTime, pDateTo);
			parameters[2] = SqlHelper.createSqlParameter("@HIDE_DEACTIVATED", SqlDbType.Bit, pHideDeactivated);
			parameters[3] = SqlHelper.createSqlParameter("@ORGUNITID", SqlDbType.UniqueIdentifier,
				(pOrgUnitID == Guid.Empty) ? null : pOrgUnitID);

			DataSet ds = SqlHelper.ExecuteDataset("proc_T0120_SEARCHCONFIG_list_data", parameters, CommandType.StoredProcedure);

			var retVal = new Dictionary<Guid, string>();
			foreach (DataRow row in ds.Tables[0].Rows) {
				var xmlDoc = new XmlDocument();
				xmlDoc.LoadXml(row["Value"].ToString());
				retVal.Add((Guid)row["Id"], xmlDoc.OuterXml);
			}

			return retVal;
		}

		/// <summary>
		/// Uses the same filters as listItemsCount but maps rows without base fields, so the
		/// returned VOs have IsLoaded false.
		/// </summary>
		public List<SearchConfigVO> listWithoutData(DateTime pDateFrom, DateTime pDateTo, bool pHideDeactivated, Guid pOrgUnitID) {
			SqlParameter[] parameters = new SqlParameter[4];
			parameters[0] = SqlHelper.createSqlParameter("@DATEFROM", SqlDbType.DateTime, pDateFrom);
			parameters[1] = SqlHelper.createSqlParameter("@DATETO", SqlDbType.DateTime, pDateTo);
			parameters[2] = SqlHelper.createSqlParameter("@HIDE_DEACTIVATED", SqlDbType.Bit, pHideDeactivated);
			parameters[3] = SqlHelper.createSqlParameter("@ORGUNITID", SqlDbType.UniqueIdentifier,
				(pOrgUnitID == Guid.Empty) ? null : pOrgUnitID);

			DataSet ds = SqlHelper.ExecuteDataset("proc_T0120_SEARCHCONFIG_list_without_data_for_date_and_BU", parameters, CommandType.StoredProcedure);

			var retVal = new List<SearchConfigVO>();
			foreach (DataRow row in ds.Tables[0].Rows) {
				var vo = new SearchConfigVO();
				this.populateVO(vo, row, false);
				retVal.Add(vo);
			}

			return retVal;
		}

		public List<SearchConfigVO> List() {
			List<SearchConfigVO> result = new List<SearchConfigVO>();

			DataSet ds = SqlHelper.ExecuteDataset("proc_T0120_SEARCHCONFIG_list", null, CommandType.StoredProcedure);

			// A null dataset, a missing table or zero rows all give an empty list, not an
			// exception.
			if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0) return result;
			foreach (DataRow row in ds.Tables[0].Rows) {
				SearchConfigVO vo = new SearchConfigVO();
				populateVO(vo, row, true);
				result.Add(vo);
			}

			return result;
		}

		/// <summary>
		/// The user list is turned into one string by buildIdListSQL and sent as VarChar with size
		/// -1, which is varchar(max).
		/// </summary>
		public DataSet TMSearch(SearchConfigVO vo, IEnumerable<UserVO> searchUsers, IValueObject singleVO, bool isDistrictSearch, bool showProposedCyclePlans) {
			List<SqlParameter> parameters = new List<SqlParameter>();
			parameters.Add(SqlHelper.createSqlParameter("ID_0120", SqlDbType.UniqueIdentifier, vo.Id));
			parameters.Add(SqlHelper.createSqlParameter("@ID_0090_USER_list", SqlDbType.VarChar, -1, buildIdListSQL(searchUsers, false)));
			parameters.Add(SqlHelper.createSqlParameter("@SHOW_ALL_WITH_EXPENSE", SqlDbType.Bit, vo.ShowAllExpenses));
			parameters.Add(SqlHelper.createSqlParameter("@SHOW_ALL_WITH_CONTRACT", SqlDbType.Bit, vo.ShowAllContracts));
			parameters.Add(SqlHelper.createSqlParameter("@NO_EMPTY_ROWS", SqlDbType.Bit, vo.NoEmptyRows));
			parameters.Add(SqlHelper.createSqlParameter("@SHOW_REP", SqlDbType.Bit, vo.ShowRep));
			// The target group is sent only when TargetGroupOnly is set; otherwise the parameter
			// is NULL.
			parameters.Add(SqlHelper.createSqlParameter("@TARGET_GROUP", SqlDbType.UniqueIdentifier, vo.TargetGroupOnly ? getParameterValue(vo.TargetGroup) : null));
			parameters.Add(SqlHelper.createSqlParameter("@SINGLE_ID", SqlDbType.UniqueIdentifier, getParameterValue(singleVO)));
			// These two flags are added only when true, so otherwise the procedure receives no
			// such parameter at all.
			if (isDistrictSearch) parameters.Add(SqlHelper.createSqlParameter("@IsDistrictQuery", SqlDbType.Bit, true));
			if (showProposedCyclePlans) parameters.Add(SqlHelper.createSqlParameter("@ShowProposedCyclePlan", SqlDbType.Bit, true));

			string proc;
			// Only Person and Institution have procedures; any other key throws
			// ArgumentOutOfRangeException before the query runs.
			switch (vo.CfgKey) {
				case SearchConfigVO.ConfigKey.Person: proc = "proc_win_TM_PersonSearch"; break;
				case SearchConfigVO.ConfigKey.Institution: proc = "proc_win_TM_InstitutionSearch"; break;
				default: throw new ArgumentOutOfRangeException("vo.CfgKey", vo.CfgKey, "Unknown config key");
			}

			return SqlHelper.ExecuteDataset(proc, parameters, CommandType.StoredProcedure);
		}

		/// <summary>
		/// Runs the report variant of the search for one config and one org unit, using the same
		/// key dispatch as TMSearch.
		/// </summary>
		public DataSet TMReportSearch(SearchConfigVO vo, Guid areaId) {
			List<SqlParameter> parameters = new List<SqlParameter>();
			parameters.Add(SqlHelper.createSqlParameter("@ID_0120_SEARCHCONFIG", SqlDbType.UniqueIdentifier, vo.Id));
			parameters.Add(SqlHelper.createSqlParameter("@ID_0100_ORGUNIT", SqlDbType.UniqueIdentifier, areaId));

			string proc;
			switch (vo.CfgKey) {
				case SearchConfigVO.ConfigKey.Person: proc = "proc_win_TM_AM_PersonSearch"; break;
				case SearchConfigVO.ConfigKey.Institution: proc = "proc_win_TM_AM_InstitutionSearch"; break;
				default: throw new ArgumentOutOfRangeException("vo.CfgKey", vo.CfgKey, "Unknown config key");
			}

			return SqlHelper.ExecuteDataset(proc, parameters, CommandType.StoredProcedure);
		}

		/// <summary>
		/// Set 0 holds the configs, with base fields mapped. Sets 1 to 3 hold org unit, user and
		/// user group links. Each later set is optional, and the method returns as soon as the
		/// tables run out.
		/// </summary>
		public List<SearchConfigVO> List(UserVO user) {
			SqlParameter paramID_0090_USER = SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, getParameterValue(user));
			DataSet ds = SqlHelper.ExecuteDataset("proc_T0120_SEARCHCONFIG_find_by_User", new[] { paramID_0090_USER }, CommandType.StoredProcedure);

			var retVal = new List<SearchConfigVO>();
			// A dataset with no tables gives an empty list.
			if (ds.Tables.Count == 0) return retVal;

			foreach (DataRow row in ds.Tables[0].Rows) {
				var vo = new SearchConfigVO();
				populateVO(vo, row, true);
				retVal.Add(vo);
			}

			if (ds.Tables.Count == 1) return retVal;

			foreach (DataRow row in ds.Tables[1].Rows) {
				var vo = new SearchConfigOrgUnitVO();
				SearchConfigOrgUnitDO.Instance.populateVO(vo, row, false);
				// Links are matched to configs by Config.Id with a linear search. For example, 10
				// configs and 50 links mean up to 500 comparisons. A link whose config is not in
				// set 0 is dropped.
				var cfg = retVal.Find(cfg2 => cfg2.Id == vo.Config.Id);
				if (cfg != null) {
					cfg.OrgUnits.Add(vo);
					// Replacing the link's Config with the loaded instance lets the config and its
					// links refer to the same object.
					vo.Config = cfg;
				}
			}

			if (ds.Tables.Count == 2) return retVal;

			foreach (DataRow row in ds.Tables[2].Rows) {
				// Users and user groups are built by their own DO's PopulateVO and attached in the
				// same way as org units.
				var vo = SearchConfigUserDO.Instance.PopulateVO(row, false);
				var cfg = retVal.Find(cfg2 => cfg2.Id == vo.Config.Id);
				if (cfg != null) {
					cfg.Users.Add(vo);
					vo.Config = cfg;
				}
			}

			if (ds.Tables.Count == 3) return retVal;

			foreach (DataRow row in ds.Tables[3].Rows) {
				var vo = SearchConfigUserGroupDO.Instance.PopulateVO(row, false);
				var cfg = retVal.Find(cfg2 => cfg2.Id == vo.Config.Id);
				if (cfg != null) {
					cfg.UserGroups.Add(vo);
					vo.Config = cfg;
				}
			}

			return retVal;
		}
	}

}
