/*
 * Reads rows of the user setting table into UserSettingVO objects and writes them back through
 * stored procedures, all through one lazily created shared instance. Each read runs a procedure
 * and hands every row of its first result table to populateVO. Each save builds an ordered
 * parameter array whose first entry is an input-output ID, runs the save procedure, and copies the
 * returned ID onto the VO. Keys are stored as strings and translated to and from the enum by
 * keyFromDb and keyToDb, so a new key needs a case in both.
 */
using System;
using System.Collections;
using System.Data;
using Microsoft.Data.SqlClient;
using TelsaVio.Core.Values;

namespace TelsaVio.Data.Sql
{
	/// <summary>
	/// DAO for UserSetting.
	/// </summary>
	public class UserSettingDO :
		BaseDO
	{
		//--- 1) singleton stuff -----------------------------
		private static UserSettingDO _instance;

		private UserSettingDO() { }
		/// <summary>Singleton - instance.</summary>
		public static UserSettingDO Instance
		{
			get
			{
				// The instance is created on the first access and the same object is returned for
				// every later call.
				if (_instance == null)
				{
					_instance = new UserSettingDO();
				}
				return _instance;
			}
		}
		//------------------------- end of singleton stuff ---

		public void populateVO(UserSettingVO vo, DataRow dr)
		{
			// Skips the base fields; only validity and the setting's own columns are filled.
			populateVO(vo, dr, false);
		}

		public void populateVO(UserSettingVO vo, DataRow dr, bool populateBaseVO)
		{
			// Validity is always filled, while the base fields are filled only when the flag is
			// set.
			this.populateValidity(vo, dr, "0091");
			if (populateBaseVO) this.populateBaseVO(vo, dr);
			// Walking the row's actual columns lets any result shape be mapped: a column the
			// result lacks, or one holding DBNull, leaves the matching property at whatever value
			// it had.
			foreach (System.Data.DataColumn dc in dr.Table.Columns)
			{
				if (dr[dc] != DBNull.Value)
				{
					switch (dc.ColumnName)
					{
						case "ID_0091" :
							vo.Id = (System.Guid)dr[dc];
							break;
						case "ID_0001_OWNER" :
							vo.OwnerId = (System.Guid)dr[dc];
							break;
						case "KEY_0091" :
							// DbKey keeps the raw string, so a stored key that keyFromDb maps to
							// Default can still be read back unchanged.
							vo.DbKey 	= dr[dc].ToString();
							vo.Key 		= keyFromDb(dr[dc].ToString());
							break;
						case "VALUE_0091" :
							vo.Value = dr[dc].ToString();
							break;
					}
				}
			}
		}

		/// <summary>
		/// Returns the USER_SETTING for the specified owner and key.</summary>
		/// <param name="pOwnerId">The owner ID</param>
		/// <param name="pKey">The and key</param>
		/// <returns>ArrayLIst containing one USER_SETTING</returns>
		public ArrayList findUserSetting(Guid pOwnerId, UserSettingVO.KeyEnum pKey)
		{
			ArrayList result = new ArrayList();

			SqlParameter[] parameterArray;
			// Parameter names must match those declared by the stored procedure.
			parameterArray = new SqlParameter[2]
				{
					SqlHelper.createSqlParameter("@ID_0001_OWNER",	SqlDbType.UniqueIdentifier, pOwnerId),
					SqlHelper.createSqlParameter("@KEY_0091",	SqlDbType.NVarChar,	keyToDb(pKey))
				};
			DataSet ds;
			ds = SqlHelper.ExecuteDataset("proc_T0091_SETTING_find_UserSetting", parameterArray,
				System.Data.CommandType.StoredProcedure, COMMAND_TIMEOUT);
			// Every row of the first table is added, so the list may hold zero or several settings
			// despite the summary above.
			foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
			{	
				UserSettingVO vo = new UserSettingVO();
				populateVO(vo,dr);
				result.Add(vo);
			}
			return result;
		}

		public bool save(UserSettingVO pVO, UserVO pChangeUser)
		{
			int i = 0;
			SqlParameter[] parameter=new SqlParameter[5];
			// InputOutput lets the procedure return the row's ID, for example a newly created one,
			// which is read back after execution.
			parameter[i++]=SqlHelper.createSqlParameter("@ID_0091",ParameterDirection.InputOutput,System.Data.SqlDbType.UniqueIdentifier,pVO.Id);
			parameter[i++]=SqlHelper.createSqlParameter("@ID_0001_OWNER",System.Data.SqlDbType.UniqueIdentifier,getParameterValue(pVO.OwnerId));
			// The sizes 20, 500 and 50 set the declared parameter lengths for key, value and login
			// name.
			parameter[i++]=SqlHelper.createSqlParameter("@KEY_0091",System.Data.SqlDbType.NVarChar,20,getParameterValue(keyToDb(pVO.Key)));
			parameter[i++]=SqlHelper.createSqlParameter("@VALUE_0091",System.Data.SqlDbType.NVarChar,500,getParameterValue(pVO.Value));
			// pChangeUser is dereferenced here, so it must not be null.
			parameter[i++]=SqlHelper.createSqlParameter("@CHANGEUSER_0001",System.Data.SqlDbType.NVarChar,50,getParameterValue(pChangeUser.LoginName));
			// 3) execute proc
			SqlHelper.ExecuteNonQuery("proc_T0091_SETTING_save", parameter, System.Data.CommandType.StoredProcedure, COMMAND_TIMEOUT);
			// parameter[0] is the ID because the counter starts at zero and the ID is added first.
			pVO.Id=(Guid)parameter[0].Value;
			return true;
		}

		/// <summary>
		/// Same as save, plus validity dates and optional update request and reviewer links, and it
		/// can run inside a caller's transaction.
		/// </summary>
		public bool saveWithHISTORY(SqlTransaction tr, UserSettingVO pVO, UpdateRequestVO pUpdateRequest, UserVO pReviewer, UserVO pChangeUser)
		{
			int i = 0;
			SqlParameter[] parameter = new SqlParameter[9];
			parameter[i++]=SqlHelper.createSqlParameter("@ID_0091",ParameterDirection.InputOutput,System.Data.SqlDbType.UniqueIdentifier,pVO.Id);
			parameter[i++]=SqlHelper.createSqlParameter("@ID_0001_OWNER",System.Data.SqlDbType.UniqueIdentifier,getParameterValue(pVO.OwnerId));
			parameter[i++]=SqlHelper.createSqlParameter("@KEY_0091",System.Data.SqlDbType.NVarChar,20,getParameterValue(keyToDb(pVO.Key)));
			parameter[i++]=SqlHelper.createSqlParameter("@VALUE_0091",System.Data.SqlDbType.NVarChar,500,getParameterValue(pVO.Value));
			parameter[i++]=SqlHelper.createSqlParameter("@CHANGEUSER_0001",System.Data.SqlDbType.NVarChar,50,getParameterValue(pChangeUser.LoginName));
			parameter[i++]=SqlHelper.createSqlParameter("@VALIDFROM_0001",System.Data.SqlDbType.DateTime,getParameterValue(pVO.ValidFrom));
			parameter[i++]=SqlHelper.createSqlParameter("@VALIDTO_0001",System.Data.SqlDbType.DateTime,getParameterValue(pVO.ValidTo));
			// A null update request or reviewer is sent as a null value instead of being
			// dereferenced.
			parameter[i++]=SqlHelper.createSqlParameter("@ID_0500_UPDATEREQUEST",System.Data.SqlDbType.UniqueIdentifier,pUpdateRequest==null?null:getParameterValue(pUpdateRequest.Id));
			parameter[i++]=SqlHelper.createSqlParameter("@ID_0090_REVIEWER",System.Data.SqlDbType.UniqueIdentifier,pReviewer==null?null:getParameterValue(pReviewer.Id));
			// 3) execute proc
			if (tr == null)
			{
				// With no transaction the helper runs the procedure on its own terms with
				// COMMAND_TIMEOUT.
				SqlHelper.ExecuteNonQuery("proc_T0091_SETTING_save", parameter, System.Data.CommandType.StoredProcedure, COMMAND_TIMEOUT);
			}
			else
			{
				// Building the command on the transaction's connection and passing the transaction
				// makes the save part of the caller's unit of work, which the caller commits or
				// rolls back.
				using (SqlCommand cmd = new SqlCommand("proc_T0091_SETTING_save", tr.Connection, tr))
				{
					cmd.CommandType = System.Data.CommandType.StoredProcedure;
					// This path uses a fixed 300 seconds and not COMMAND_TIMEOUT.
					cmd.CommandTimeout = 300;
					cmd.Parameters.AddRange(parameter);
					cmd.ExecuteNonQuery();
				}
			}
			pVO.Id=(Guid)parameter[0].Value;
			return true;	
		}

		/// <summary>
		/// Returns the UserSetting.KeyEnum for the given string representation.
		/// </summary>
		/// <param name="pStr">String representation of the UserSetting.</param>
		/// <returns>UserSetting.KeyEnum for the given string representation.</returns>
		private static UserSettingVO.KeyEnum keyFromDb(string pStr)
		{
			// Any string not listed, including null, maps to KeyEnum.Default.
			switch (pStr)
			{
				case "CNTRCT_AGREEOOU"	:
					return UserSettingVO.KeyEnum.ContractOOUAgreement;
				case "CNTRCT_MDTRPIN"	:
					return UserSettingVO.KeyEnum.ContractMandatoryPIN;
				case "USER_LAST_CHECKIN":
					return UserSettingVO.KeyEnum.Sync_USER_LAST_CHECKIN;
				case "USER_LAST_SYNC":
					return UserSettingVO.KeyEnum.Sync_USER_LAST_SYNC;
				case "PLANNER_USEONLYTG":
					return UserSettingVO.KeyEnum.Planner_UseOnlyTG;
				default										:
					return UserSettingVO.KeyEnum.Default;
			}
		}

		/// <summary>
		/// Returns a string representation of the specified UserSetting.KeyEnum.
		/// </summary>
		/// <param name="pKey">UserSetting enum value.</param>
		/// <returns>String representation of the given Usersetting enum value.</returns>
		private static string keyToDb(UserSettingVO.KeyEnum pKey)
		{
			// Default and any enum value not listed return null.
			switch (pKey)
			{
				case UserSettingVO.KeyEnum.ContractOOUAgreement		:
					return "CNTRCT_AGREEOOU";
				case UserSettingVO.KeyEnum.ContractMandatoryPIN		:
					return "CNTRCT_MDTRPIN";
				case UserSettingVO.KeyEnum.Sync_USER_LAST_CHECKIN	:
					return "USER_LAST_CHECKIN";
				case UserSettingVO.KeyEnum.Sync_USER_LAST_SYNC		:
					return "USER_LAST_SYNC";
				case UserSettingVO.KeyEnum.Planner_UseOnlyTG	:
					return "PLANNER_USEONLYTG";
				default											:
					return null;
			}
		}
		/// <summary>
		/// Returns the list of all UserSettings.
		/// </summary>
		public System.Collections.Generic.List<UserSettingVO> list()
		{

			DataSet ds;
			// The list procedure takes no parameters, so null is passed in place of an array.
			ds = SqlHelper.ExecuteDataset("proc_T0091_SETTING_list", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);

			System.Collections.Generic.List<UserSettingVO> result = new System.Collections.Generic.List<UserSettingVO>();

			foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
			{	
				UserSettingVO vo = new UserSettingVO();
				populateVO(vo,dr);
				result.Add(vo);
			}

			return result;
		}

		/// <summary>
		/// Returns the list of all UserSettings for (another) application.
		/// </summary>
		public System.Collections.Generic.List<UserSettingVO> listForAT()
		{
			// Uses the same row mapping as list; only the procedure called is different.
			DataSet ds = SqlHelper.ExecuteDataset("proc_T0091_SETTING_list_for_AT", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);
			
			System.Collections.Generic.List<UserSettingVO> result = new System.Collections.Generic.List<UserSettingVO>();

			foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
			{	
				UserSettingVO vo = new UserSettingVO();
				populateVO(vo,dr);
				result.Add(vo);
			}
			return result;
		}
	}
}
