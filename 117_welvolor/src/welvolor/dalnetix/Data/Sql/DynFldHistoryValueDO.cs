/*
 * Reads and writes the change history of dynamic field values for an owner. One history record is
 * built from a data row or a value object and saved through a stored procedure, which returns the
 * record's id. History rows come back from an inline query, newest first, with the changing user's
 * name resolved from the login that made the change. Both the save-from-row path and the list path
 * turn rows into value objects through populateVO.
 */
using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using TelsaVio.Shared;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Data;
namespace welvolor.dalnetix.Data.Sql {
	
	
	public class DynFldHistoryValueDO : BaseDO {
		
		private static DynFldHistoryValueDO _instance = null;

		public static DynFldHistoryValueDO Instance {
			get {
				if (_instance == null) {
                    _instance = new DynFldHistoryValueDO();
                }
				return _instance;
			}
        }

        public DynFldHistoryValueDO() {
		}
        /// <summary>
        /// Builds a value object from the row, including the base audit fields, and saves it. On
        /// failure the row is attached to the exception under "Params" and the exception is
        /// rethrown with its stack trace intact.
        /// </summary>
        public bool SyncSave(DataRow pData) {
			try {
				DynFldHistoryValueVO vo = new DynFldHistoryValueVO();
				populateVO(vo, pData, true);

				return SyncSave(vo);
			} catch (Exception ex) {
				ex.Data.Add("Params", new DataRow[] { pData });
				throw;
			}
        }
		/// <summary>
		/// Owner and DynFldItem are required because their ids go into the parameters
		/// unconditionally. User is optional and is sent as a null id when absent.
		/// </summary>
		public bool SyncSave(DynFldHistoryValueVO pVO) {
			if (pVO.Owner == null) {
				throw new BaseException("Owner object not filled up");
			}

			if (pVO.DynFldItem == null) {
				throw new BaseException("Item not filled up");
			}

			int i = 0;
			// The array size must match the number of parameters added below, or indexing past the
			// end throws.
			SqlParameter[] sqlParams = new SqlParameter[14];
			// This parameter is InputOutput so the procedure can hand back the row's id. It must
			// stay at index 0 because the id is read from sqlParams[0] after the call.
			sqlParams[i++] = SqlHelper.createSqlParameter("@ID_0065", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id);
			sqlParams[i++] = SqlHelper.createSqlParameter("@ID_0001_OWNER", SqlDbType.UniqueIdentifier, pVO.Owner.Id);
			sqlParams[i++] = SqlHelper.createSqlParameter("@ID_0061_DFITEM", SqlDbType.UniqueIdentifier, pVO.DynFldItem.Id);
			sqlParams[i++] = SqlHelper.createSqlParameter("@VALUE_0064", SqlDbType.NVarChar, 4000, pVO.Value);
			sqlParams[i++] = SqlHelper.createSqlParameter("@CHANGEDATE_0064", SqlDbType.DateTime, pVO.ValueChangedDate);
			sqlParams[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0064", SqlDbType.NVarChar, 50, pVO.ValueChangedUser);
			sqlParams[i++] = SqlHelper.createSqlParameter("@FLAG_0064", SqlDbType.Char, 1, pVO.ValueFlag);

			sqlParams[i++] = SqlHelper.createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, pVO.CreatedDate);
			sqlParams[i++] = SqlHelper.createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, pVO.CreatedUser);
			sqlParams[i++] = SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, pVO.ChangedDate);
			sqlParams[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pVO.ChangedUser);
			sqlParams[i++] = SqlHelper.createSqlParameter("@FLAG_0001", SqlDbType.Char, 1, pVO.Flag);
			sqlParams[i++] = SqlHelper.createSqlParameter("@ORIGIN_0001", SqlDbType.Char, 1, pVO.convertOriginToChar(pVO.Origin));
			sqlParams[i++] = SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, pVO.User == null ? null : pVO.User.Id);

			SqlHelper.ExecuteNonQuery("proc_T0065_DFVALUEHISTORY_save_sync", sqlParams);

            // Copies the id produced by the procedure back into the caller's object, so a new
            // record carries its id after the save.
            pVO.Id = (Guid)sqlParams[0].Value;
            return true;
		}

		/// <summary>
		/// Fills only the history columns and leaves IsLoaded false.
		/// </summary>
		public void populateVO(DynFldHistoryValueVO vo, DataRow dr) {
			populateVO(vo, dr, false);
		}
		public void populateVO(DynFldHistoryValueVO vo, DataRow dr, bool populateBaseVO) {
			if (populateBaseVO) {
				base.populateBaseVO(vo, dr);
			}
			// Only columns present in the row are visited, and DBNull values are skipped, so
			// properties whose columns are missing or null keep their earlier values. Unrecognised
			// columns are ignored.
			foreach (DataColumn col in dr.Table.Columns) {
				if (dr[col] != DBNull.Value) {
					switch (col.ColumnName) {
						case "ID_0065":
							vo.Id = (Guid)dr[col];
							break;
						case "ID_0001_OWNER":
							vo.Owner = new UnknownVO((Guid)dr[col]);
							break;
						case "ID_0061_DFITEM":
							vo.DynFldItem = new DynFldItemVO((Guid)dr[col]);
							break;
						case "VALUE_0064":
							vo.Value = (string) dr[col];
							break;
                        case "ID_0090":
                        case "ID_0090_USER":
                            // User is created on first use, so ID_0090 / ID_0090_USER and
                            // NAME_0090 can arrive in any order and still fill the same UserVO.
                            if (vo.User == null) {
                                vo.User = new UserVO();
                            }
                            vo.User.Id = (Guid)dr[col];
							break;
						case "NAME_0090":
                            if (vo.User == null) {
                                vo.User = new UserVO();
                            }
                            vo.User.UserName = (string)dr[col];
							break;

                        case "CHANGEUSER_0064":
                            vo.ValueChangedUser = dr[col].ToString();
                            break;
                        case "CHANGEDATE_0064":
                            vo.ValueChangedDate = getDateTimeValue(dr[col]);
                            break;
                        case "FLAG_0064":
                            vo.ValueFlag = dr[col].ToString();
                            break;
                        default:
							break;
					}
				}
			}
			// Marks the object as fully loaded only when the base fields were populated too.
			vo.IsLoaded = populateBaseVO;
        }
        public List<DynFldHistoryValueVO> ListHistoryValuesForValue(DynFldItemVO.ItemValue itemValue)
        {
            List<SqlParameter> param = new List<SqlParameter>();
            param.Add(SqlHelper.createSqlParameter("@ID_0061_DFITEM", SqlDbType.UniqueIdentifier, itemValue.DynFldItem.Id));
            param.Add(SqlHelper.createSqlParameter("@ID_0001_OWNER", SqlDbType.UniqueIdentifier, itemValue.OwnerId));
            // The outer apply matches the change login case-insensitively and keeps at most one
            // user. When no user matches, NAME_0090 falls back to the raw login, so UserName is
            // always the best available name.
            string qry = @"select hv.*, ID_0090, isnull(u.NAME_0090, hv.CHANGEUSER_0001) NAME_0090
from vw_T0065_DFVALUEHISTORY hv
outer apply (select top 1 u.ID_0090, u.NAME_0090
    from T0090_USER u
    where u.LOGIN_0090 COLLATE SQL_Latin1_General_CP1_CI_AS = hv.CHANGEUSER_0001 COLLATE SQL_Latin1_General_CP1_CI_AS
) u
where hv.ID_0001_OWNER = @ID_0001_OWNER and hv.ID_0061_DFITEM = @ID_0061_DFITEM
order by hv.CHANGEDATE_0064 desc";
            DataSet ds = SqlHelper.ExecuteDataset(qry, param, CommandType.Text);
            List<DynFldHistoryValueVO> result = new List<DynFldHistoryValueVO>();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                DynFldHistoryValueVO vo = new DynFldHistoryValueVO();
                // Uses the two-argument overload, so these objects have no base fields filled and
                // IsLoaded stays false.
                populateVO(vo, dr);
                result.Add(vo);
            }
            return result;
        }
    }
}
