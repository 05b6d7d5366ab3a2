/*
 * Reads and writes the links between search configs and org units through stored procedures run by
 * SqlHelper. Every read turns each result row into a SearchConfigOrgUnitVO through populateVO.
 * List and list then fill in the linked org unit, config and period through those types' data
 * objects. save and SyncSave send the VO's fields and get the stored id back through an
 * InputOutput parameter. Callers reach one shared instance through Instance.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;
using welvolor.dalnetix.Core.Values.SearchConfig;

#endregion

namespace welvolor.dalnetix.Data.Sql.SearchConfig {
	public class SearchConfigOrgUnitDO : BaseDO {
		/// <summary>
		/// Created on the first Instance access and reused after that.
		/// </summary>
		static SearchConfigOrgUnitDO _instance;

		public static SearchConfigOrgUnitDO Instance {
			get {
				if (_instance == null)
					_instance = new SearchConfigOrgUnitDO();
				return _instance;
			}
		}

		/// <summary>
		/// Maps the row without base fields, so IsLoaded ends up false.
		/// </summary>
		public void populateVO(SearchConfigOrgUnitVO vo, DataRow dr) {
			populateVO(vo, dr, false);
		}

		/// <summary>
		/// Only non-null columns are copied, so a DBNull column leaves the matching property as it
		/// was, and columns missing from the switch are ignored. For example, a row with ID_0121
		/// set, SORDER_0121 = 3 and a null ID_0100_ORGUNIT sets Id and Sorder and leaves OrgUnit
		/// alone. IsLoaded is set to populateBaseVO.
		/// </summary>
		public void populateVO(SearchConfigOrgUnitVO vo, DataRow dr, bool populateBaseVO) {
			foreach (DataColumn dc in dr.Table.Columns) {
				if (dr[dc] != DBNull.Value) {
					if (populateBaseVO) { //called only for head
						populateBaseValueObject(vo, dc, dr);
					}
					switch (dc.ColumnName) {
						case "ID_0121": //Primary Key
							vo.Id = (Guid)dr[dc];
							break;
						case "ID_0120_SEARCHCONFIG": //UK Config - OrgUnit
							// Only the key is in this row, so Config holds just its id until
							// another data object fills it.
							vo.Config = new SearchConfigVO((Guid)dr[dc]);
							break;
						case "ID_0100_ORGUNIT": //UK Config - OrgUnit
							vo.OrgUnit = new OrgUnitVO((Guid)dr[dc]);
							break;
						case "SORDER_0121":
							vo.Sorder = (int)dr[dc];
							break;
					}
				}
			}
			vo.IsLoaded = populateBaseVO;
		}

		/// <summary>
		/// When pPopulateLinkedObjects is true and Config is set, the same row is also passed to
		/// SearchConfigDO so the config's own columns are filled.
		/// </summary>
		public void populateVO(SearchConfigOrgUnitVO vo, DataRow dr, bool populateBaseVO, bool pPopulateLinkedObjects) {
			foreach (DataColumn dc in dr.Table.Columns) {
				if (dr[dc] != DBNull.Value) {
					if (populateBaseVO) { //called only for head
						populateBaseValueObject(vo, dc, dr);
					}
					switch (dc.ColumnName) {
						case "ID_0121": //Primary Key
							vo.Id = (Guid)dr[dc];
							break;
						case "ID_0120_SEARCHCONFIG": //UK Config - OrgUnit
							vo.Config = new SearchConfigVO((Guid)dr[dc]);
							break;
						case "ID_0100_ORGUNIT": //UK Config - OrgUnit
							vo.OrgUnit = new OrgUnitVO((Guid)dr[dc]);
							break;
					}
					if (pPopulateLinkedObjects && vo.Config != null) {
						SearchConfigDO.Instance.populateVO(vo.Config, dr);
					}
				}
			}
			vo.IsLoaded = populateBaseVO;
		}

		/// <summary>
		/// Looks the record up by vo.Id. When no row comes back it returns false and leaves vo
		/// unchanged. Otherwise only the first row is mapped, with base fields.
		/// </summary>
		public bool find(SearchConfigOrgUnitVO vo) {
			SqlParameter[] parameters = {
					SqlHelper.createSqlParameter("@ID_0121", SqlDbType.UniqueIdentifier, vo.Id)
			};

			DataSet ds =
				SqlHelper.ExecuteDataset("proc_T0121_ORGUNITSEARCHCONFIG_find", parameters,
					CommandType.StoredProcedure, COMMAND_TIMEOUT);
			if (ds.Tables[0].Rows.Count == 0) {
				return false;
			}
			populateVO(vo, ds.Tables[0].Rows[0], true);

			return true;
		}

		/// <summary>
		/// Returns an empty list rather than null when the config has no org-unit links.
		/// </summary>
		public List<SearchConfigOrgUnitVO> findByConfig(SearchConfigVO pVO) {
			List<SqlParameter> paramList = new List<SqlParameter>();
			paramList.Add(SqlHelper.createSqlParameter("@ID_0120_SEARCHCONFIG", SqlDbType.UniqueIdentifier, pVO.Id));
			DataSet ds = SqlHelper.ExecuteDataset("proc_T0121_ORGUNITSEARCHCONFIG_find_by_config", paramList.ToArray(),
				CommandType.StoredProcedure, COMMAND_TIMEOUT);
			List<SearchConfigOrgUnitVO> OrgUnitscList = new List<SearchConfigOrgUnitVO>();
			if (ds.Tables[0].Rows != null && ds.Tables[0].Rows.Count > 0) {
				foreach (DataRow dr in ds.Tables[0].Rows) {
					SearchConfigOrgUnitVO OrgUnitVO = new SearchConfigOrgUnitVO();
					populateVO(OrgUnitVO, dr, true);
					OrgUnitscList.Add(OrgUnitVO);
				}
			}
			return OrgUnitscList;
		}

		/// <summary>
		/// Because this is an iterator, the procedure does not run until enumeration starts, and it
		/// runs again on each new enumeration. A null key is sent as null; any other key is
		/// converted by mapConfigKeyToStr.
		/// </summary>
		public IEnumerable<SearchConfigOrgUnitVO> List(OrgUnitVO pOrgUnit, SearchConfigVO.ConfigKey? pCfgKey, DateTime? validDate) {
			SqlParameter[] parameters = {
				SqlHelper.createSqlParameter("@ID_0100_ORGUNIT", SqlDbType.UniqueIdentifier, getParameterValue(pOrgUnit)),
				SqlHelper.createSqlParameter("@DATE", SqlDbType.DateTime, validDate),
				SqlHelper.createSqlParameter("@KEY", SqlDbType.NVarChar, 20, pCfgKey == null ? null : SearchConfigVO.mapConfigKeyToStr(pCfgKey.Value))
			};
			DataSet ds = SqlHelper.ExecuteDataset("proc_T0121_ORGUNITSEARCHCONFIG_list_by_OrgUnit_Date_and_Key", parameters,
				CommandType.StoredProcedure, COMMAND_TIMEOUT);
			foreach (DataRow row in ds.Tables[0].Rows) {
				SearchConfigOrgUnitVO srcOrgUnit = new SearchConfigOrgUnitVO();
				populateVO(srcOrgUnit, row, true);
				// Makes sure OrgUnitDO always gets an object to fill, even when the row's org-unit
				// id was null.
				if (srcOrgUnit.OrgUnit == null) {
					srcOrgUnit.OrgUnit = new OrgUnitVO();
				}
				// One joined row carries the org-unit, config and period columns, and each data
				// object reads its own columns from it.
				OrgUnitDO.Instance.populateVO(srcOrgUnit.OrgUnit, row);
				if (srcOrgUnit.Config != null) {
					SearchConfigDO.Instance.populateVO(srcOrgUnit.Config, row, false);
					if (srcOrgUnit.Config.Period != null) {
						PeriodDO.Instance.populatePeriodVO(srcOrgUnit.Config.Period, row, false);
					}
				}
				yield return srcOrgUnit;
			}
		}

		public bool save(SearchConfigOrgUnitVO pVO, UserVO pChangeUser) {
			List<SqlParameter> paramList = new List<SqlParameter>();
			paramList.Add(SqlHelper.createSqlParameter("@ID_0121", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id));
			paramList.Add(SqlHelper.createSqlParameter("@ID_0120_SEARCHCONFIG", SqlDbType.UniqueIdentifier, getParameterValue(pVO.Config)));
			paramList.Add(SqlHelper.createSqlParameter("@ID_0100_ORGUNIT", SqlDbType.UniqueIdentifier, getParameterValue(pVO.OrgUnit)));
			paramList.Add(SqlHelper.createSqlParameter("@SORDER_0121", SqlDbType.Int, pVO.Sorder));
			paramList.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName));

			SqlHelper.ExecuteNonQuery("proc_T0121_ORGUNITSEARCHCONFIG_save", paramList.ToArray(), CommandType.StoredProcedure,
				300);
			updateAfterSave(pVO, (Guid)paramList[0].Value, pChangeUser);
			return true;
		}

		/// <summary>
		/// Deletes by pVO.Id, sending an empty LoginName as null, then copies the id parameter's
		/// value back into pVO.Id.
		/// </summary>
		public bool delete(SearchConfigOrgUnitVO pVO, UserVO pChangeUser) {
			SqlParameter[] parameters = {
					
					SqlHelper.createSqlParameter("@ID_0121", SqlDbType.UniqueIdentifier, pVO.Id),
					SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("")?null:pChangeUser.LoginName)
			};
			
			SqlHelper.ExecuteNonQuery("proc_T0121_ORGUNITSEARCHCONFIG_delete", parameters,
				CommandType.StoredProcedure, COMMAND_TIMEOUT);
			pVO.Id = (Guid)parameters[0].Value;

			return true;
		}

		public bool SyncSave(SearchConfigOrgUnitVO pVO) {
			List<SqlParameter> paramList = new List<SqlParameter>();
			paramList.Add(SqlHelper.createSqlParameter("@ID_0121", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id));
			paramList.Add(SqlHelper.createSqlParameter("@ID_0120_SEARCHCONFIG", SqlDbType.UniqueIdentifier, getParameterValue(pVO.Config)));
			paramList.Add(SqlHelper.createSqlParameter("@ID_0100_ORGUNIT", SqlDbType.UniqueIdentifier, getParameterValue(pVO.OrgUnit)));

			paramList.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pVO.ChangedUser));
			paramList.Add(SqlHelper.createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, pVO.CreatedDate));
			paramList.Add(SqlHelper.createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, pVO.CreatedUser));
			paramList.Add(SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, pVO.ChangedDate));
			paramList.Add(SqlHelper.createSqlParameter("@FLAG_0001", SqlDbType.Char, 1, pVO.Flag));
			// Origin is turned into one character to fit the Char(1) parameter.
			paramList.Add(SqlHelper.createSqlParameter("@ORIGIN_0001", SqlDbType.Char, 1, pVO.convertOriginToChar(pVO.Origin)));
			paramList.Add(SqlHelper.createSqlParameter("@SORDER_0121", SqlDbType.Int, pVO.Sorder));
			

			SqlHelper.ExecuteNonQuery("proc_T0121_ORGUNITSEARCHCONFIG_save_sync", paramList.ToArray(), CommandType.StoredProcedure,
				300);
			pVO.Id = (Guid)paramList[0].Value;

			return true;
		}

		/// <summary>
		/// Maps a raw row, base fields included, and saves it. On any failure the row is added to
		/// Exception.Data under "Params", and the bare throw keeps the original stack trace.
		/// </summary>
		public bool SyncSave(DataRow pData) {
			try {
				SearchConfigOrgUnitVO vo = new SearchConfigOrgUnitVO();
				populateVO(vo, pData, true);
				return SyncSave(vo);
			}
			catch (Exception e) {
				e.Data.Add("Params", new[] { pData });
				throw;
			}
		}

		/// <summary>
		/// Pre-sizes the list to the row count and makes one SearchConfigDO.Find call per row to
		/// load that row's Config.
		/// </summary>
		public List<SearchConfigOrgUnitVO> list() {
			DataSet ds = SqlHelper.ExecuteDataset("proc_T0121_ORGUNITSEARCHCONFIG_list", null,
				CommandType.StoredProcedure, COMMAND_TIMEOUT);
			List<SearchConfigOrgUnitVO> SearchConfigOrgUnitVOList = new List<SearchConfigOrgUnitVO>(ds.Tables[0].Rows.Count);
			foreach (DataRow dr in ds.Tables[0].Rows) {
				SearchConfigOrgUnitVO SearchConfigOrgUnitVO = new SearchConfigOrgUnitVO();
				populateVO(SearchConfigOrgUnitVO, dr, true);
				SearchConfigDO.Instance.Find(SearchConfigOrgUnitVO.Config, false);
				SearchConfigOrgUnitVOList.Add(SearchConfigOrgUnitVO);
			}
			return SearchConfigOrgUnitVOList;
		}
	}
}
