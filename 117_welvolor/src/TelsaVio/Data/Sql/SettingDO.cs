using System;
using System.Data;
using TelsaVio.Core.Values;
using Microsoft.Data.SqlClient;

namespace TelsaVio.Data.Sql
{    
    /// <summary>
    /// Data access for owner and user settings, with a two-way mapping between SettingVO.KeyEnum
    /// values and the key codes stored in KEY_0091.
    /// </summary>
    public class SettingDO : BaseDO
    {     
        #region Private members
            private static SettingDO _instance = null;
        #endregion
        
        #region Public members
        public SettingDO()
		{
		}
		/// <summary>
		/// Lazily created shared instance; the null check is not synchronized, so two threads
		/// arriving at once can each build an instance.
		/// </summary>
		public static SettingDO Instance
		{
			get
			{
				if (_instance == null)
					_instance = new SettingDO();
				return _instance;
			}
		}
		public void populateVO(SettingVO vo, DataRow dr)
		{
			populateVO(vo, dr, false);
		}
		/// <summary>
		/// Only the columns named below are copied, and other columns in the row are ignored. A
		/// DBNull in ID_0091 or ID_0001_OWNER makes the Guid cast throw, and a DBNull value becomes
		/// an empty string.
		/// </summary>
		public void populateVO(SettingVO vo, DataRow dr, Boolean populateBaseVO)
		{
 			if (populateBaseVO)
				this.populateBaseVO(vo, dr);
			foreach (DataColumn dc in dr.Table.Columns)
			{
				switch (dc.ColumnName)
				{
				    case "ID_0091":
					vo.Id = (System.Guid)dr[dc];
					break;
				    case "ID_0001_OWNER":
					vo.OwnerId = (System.Guid)dr[dc];
					break;
				    case "KEY_0091":
					// A code with no entry in keyFromDb becomes KeyEnum.NotDefined rather than
					// throwing.
					vo.Key = keyFromDb(dr[dc].ToString());
					break;
				    case "VALUE_0091":
					vo.Value = dr[dc].ToString();
					break;
				}
			}
		}      
		
		/// <summary>
		/// Returns null when no row matches; when several rows match, only the first is used.
		/// Guid.Empty is sent as a database null for the owner.
		/// </summary>
		public SettingVO FindSetting(Guid pOwnerId, SettingVO.KeyEnum pKey)
		{
			        SqlParameter[] parameters = new SqlParameter[2];
            parameters[0] = SqlHelper.createSqlParameter("@ID_0001_OWNER",SqlDbType.UniqueIdentifier,(pOwnerId.Equals(Guid.Empty)? null : (object)pOwnerId));
            // A key that keyToDb cannot map is sent as null.
            parameters[1] = SqlHelper.createSqlParameter("@KEY_0091",SqlDbType.NVarChar,(object)keyToDb(pKey));
            DataSet _DataSet = SqlHelper.ExecuteDataset("proc_T0091_SETTING_find_UserSetting", parameters, CommandType.StoredProcedure, 300);
			
			if (_DataSet.Tables[0].Rows.Count == 0)
				return null;
			else
			{
				SettingVO vo = new SettingVO();
				populateVO(vo , _DataSet.Tables[0].Rows[0]);
				return vo;
			}
		}               
		public bool saveSetting(SettingVO pVO, String pLoginName) 
		{
			 int index = 0;
             SqlParameter[] parameters = new SqlParameter[5];
             // InputOutput so the procedure can hand back the id; that returned value is written
             // back into pVO.Id after the call.
             parameters[index++] = SqlHelper.createSqlParameter("@ID_0091", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier , (object)pVO.Id);
             parameters[index++] = SqlHelper.createSqlParameter("@ID_0001_OWNER", SqlDbType.UniqueIdentifier , (object)pVO.OwnerId);
             parameters[index++] = SqlHelper.createSqlParameter("@KEY_0091", SqlDbType.NVarChar, (object)keyToDb(pVO.Key));
             parameters[index++] = SqlHelper.createSqlParameter("@VALUE_0091", SqlDbType.NVarChar, (object)pVO.Value);
             // An empty login name is stored as null. A null pLoginName throws before any database
             // call.
             parameters[index++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (object)(pLoginName.Equals("")? null : pLoginName));

             // The affected-row count is not checked, so the method returns true whenever no
             // exception is raised.
             index = SqlHelper.ExecuteNonQuery("proc_T0091_SETTING_save", parameters, CommandType.StoredProcedure, 300);
			 pVO.Id = (Guid)parameters[0].Value;
			 return true;
		}

		/// <summary>
		/// Same parameters as saveSetting but calls the saveUnique procedure; any uniqueness rule
		/// lives in that procedure.
		/// </summary>
		public bool saveSettingUnique(SettingVO pVO, String pLoginName) 
		{
			 int index = 0;
             SqlParameter[] parameters = new SqlParameter[5];
             parameters[index++] = SqlHelper.createSqlParameter("@ID_0091", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier , (object)pVO.Id);
             parameters[index++] = SqlHelper.createSqlParameter("@ID_0001_OWNER", SqlDbType.UniqueIdentifier , (object)pVO.OwnerId);
             parameters[index++] = SqlHelper.createSqlParameter("@KEY_0091", SqlDbType.NVarChar, (object)keyToDb(pVO.Key));
             parameters[index++] = SqlHelper.createSqlParameter("@VALUE_0091", SqlDbType.NVarChar, (object)pVO.Value);
             parameters[index++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (object)(pLoginName.Equals("")? null : pLoginName));

             index = SqlHelper.ExecuteNonQuery("proc_T0091_SETTING_saveUnique", parameters, CommandType.StoredProcedure, 300);
			 pVO.Id = (Guid)parameters[0].Value;
			 return true;
		}

		/// <summary>
		/// Must stay the inverse of keyToDb. A new key needs an entry in both switches, or it will
		/// not round-trip.
		/// </summary>
		public static SettingVO.KeyEnum keyFromDb(string pStr)
		{
			switch (pStr)
			{
		        case "CNTRCT_MAXENTRYCNT":
			        return SettingVO.KeyEnum.CN_MaxEntryCount;
		        case "CNTRCT_SHWRELNUM":
			        return SettingVO.KeyEnum.CN_ShowRelatedNumbers;
		        case "CNTRCT_DONTCHKAMNT":
			        return SettingVO.KeyEnum.CN_DontCheckAmount;
		        case "CNTRCT_CHKPROPSEDAMNT":
			        return SettingVO.KeyEnum.CN_CheckProposedAmount;
		        case "CNTRCT_SHWAMNTSKTAB":
			        return SettingVO.KeyEnum.CN_ShowAmountsSKTab;
		        case "CNTRCT_SHWPROPAMNTTAB":
			        return SettingVO.KeyEnum.CN_ShowProposedAmounts;
		        case "CNTRCT_HIDEAMNTCZTAB":
			        return SettingVO.KeyEnum.CN_HideAmountsCZTab;
		        case "CNTRCT_MDTRRELNUM":
			        return SettingVO.KeyEnum.CN_MandatoryRelatedNumbers;
				case "CNTRCT_HIDEDESC0":
					return SettingVO.KeyEnum.CN_HideDesc0;
				case "CNTRCT_HIDEDESC1":
					return SettingVO.KeyEnum.CN_HideDesc1;
				case "CNTRCT_HIDEDESC2":
					return SettingVO.KeyEnum.CN_HideDesc2;
				case "CNTRCT_DSBLAMNTDESC":
					return SettingVO.KeyEnum.CN_DisableAmountDesc;
				case "CNTRCT_SKIPACCNT":
					return SettingVO.KeyEnum.CN_DontCheckAccessories;
				case "CNTRCT_OPTACCNUM":
					return SettingVO.KeyEnum.CN_OptionalAccountNo;
				case "CNTRCT_EXPSAPCIDPRF":
					return SettingVO.KeyEnum.CN_ExportSAPCostCenterPrefix;
				case "CNTRCT_EXPSAPM1DPP":
					return SettingVO.KeyEnum.CN_ExportSAPStockCode;
				case "CNTRCT_EXPSAPZIPFRM":
					return SettingVO.KeyEnum.CN_ExportSAPZipFormat;
				case "TOP_CLIENT_TOP1":
					return SettingVO.KeyEnum.TC_Top1;
				case "REPRAT_CALLRATE":
					return SettingVO.KeyEnum.REPRAT_CallRateRadius;
				case "REPRAT_CLOSEDDAYS":
					return SettingVO.KeyEnum.REPRAT_ClosedDaysAfterBeat;
				case "REPRAT_VISITDAYS":
					return SettingVO.KeyEnum.REPRAT_VisitDaysAfterCall;
				case "REPRAT_SYCHR":
					return SettingVO.KeyEnum.REPRAT_TeamSychronizationHours;
				case "REPRAT_CALLCOVERAGE":
					return SettingVO.KeyEnum.REPRAT_MinCallActivityForCoverage;
				case "REPRAT_FREQUENCY":
					return SettingVO.KeyEnum.REPRAT_MinFrequencyForFreqActivity;
				case "CNTRCT_SHOWSPCDPT":
					return SettingVO.KeyEnum.CN_ShowSpecDepartment;
				case "CNTRCT_SKIPDESC0":
					return SettingVO.KeyEnum.CN_DontCheckDesc0;
				case "CNTRCT_SHOWPROVIDER":
					return SettingVO.KeyEnum.CN_ShowProvider;
				case "CNTRCT_HIDEBANK":
					return SettingVO.KeyEnum.CN_HideBank;
				case "CNTRCT_HIDEOOU":
					return SettingVO.KeyEnum.CN_HideOoU;
				case "CNTRCT_HIDEPERSN":
					return SettingVO.KeyEnum.CN_HidePersn;
				case "CNTRCT_HIDEATTCH":
					return SettingVO.KeyEnum.CN_HideAttach;
				case "CNTRCT_HIDEDESC0LST":
					return SettingVO.KeyEnum.CN_HideDesc0Lst;
				case "CNTRCT_HIDEDESC1LST":
					return SettingVO.KeyEnum.CN_HideDesc1Lst;
				case "CNTRCT_HIDEDESC2LST":
					return SettingVO.KeyEnum.CN_HideDesc2Lst;
				case "CNTRCT_DONTCHKPERSN":
					return SettingVO.KeyEnum.CN_DontCheckPersn;
				case "CNTRCT_DONTCHKOOU":
					return SettingVO.KeyEnum.CN_DontCheckOOU;
				case "CNTRCT_CHKSPECIALST":
					return SettingVO.KeyEnum.CN_CheckSpecialist;
				case "CNTRCT_CHKNEGOTIATR":
					return SettingVO.KeyEnum.CN_CheckNegotiator;
				case "CNTRCT_CHKPROVIDICO":
					return SettingVO.KeyEnum.CN_CheckProvider;
				case "CNTRCT_HIDECOTYPE":
					return SettingVO.KeyEnum.CN_HideCoType;
				case "TRACK_SYS_LAST_WARN":
					return SettingVO.KeyEnum.TRACK_OnLineSystemLastWarn;
		        // Unknown or null codes fall through to NotDefined.
		        default:
			        return SettingVO.KeyEnum.NotDefined;
			}
		}
		
		public static string keyToDb(SettingVO.KeyEnum pKey)
		{
			switch (pKey)
			{
		        case SettingVO.KeyEnum.CN_MaxEntryCount:
			        return "CNTRCT_MAXENTRYCNT";
		        case SettingVO.KeyEnum.CN_ShowRelatedNumbers:
			        return "CNTRCT_SHWRELNUM";
		        case SettingVO.KeyEnum.CN_DontCheckAmount:
			        return "CNTRCT_DONTCHKAMNT";
		        case SettingVO.KeyEnum.CN_CheckProposedAmount:
			        return "CNTRCT_CHKPROPSEDAMNT";
		        case SettingVO.KeyEnum.CN_ShowAmountsSKTab:
			        return "CNTRCT_SHWAMNTSKTAB";
		        case SettingVO.KeyEnum.CN_ShowProposedAmounts:
			        return "CNTRCT_SHWPROPAMNTTAB";
		        case SettingVO.KeyEnum.CN_HideAmountsCZTab:
			        return "CNTRCT_HIDEAMNTCZTAB";
		        case SettingVO.KeyEnum.CN_MandatoryRelatedNumbers:
			        return "CNTRCT_MDTRRELNUM";
		        case SettingVO.KeyEnum.CN_HideDesc0:
				    return "CNTRCT_HIDEDESC0";
				case SettingVO.KeyEnum.CN_HideDesc1:
					return "CNTRCT_HIDEDESC1";
				case SettingVO.KeyEnum.CN_HideDesc2:
					return "CNTRCT_HIDEDESC2";
				case SettingVO.KeyEnum.CN_DisableAmountDesc:
					return "CNTRCT_DSBLAMNTDESC";
				case SettingVO.KeyEnum.CN_DontCheckAccessories:
					return "CNTRCT_SKIPACCNT";
				case SettingVO.KeyEnum.CN_OptionalAccountNo:
					return "CNTRCT_OPTACCNUM";
				case SettingVO.KeyEnum.CN_ExportSAPCostCenterPrefix:
					return "CNTRCT_EXPSAPCIDPRF";
				case SettingVO.KeyEnum.CN_ExportSAPStockCode:
					return "CNTRCT_EXPSAPM1DPP";
				case SettingVO.KeyEnum.CN_ExportSAPZipFormat:
					return "CNTRCT_EXPSAPZIPFRM";
				case SettingVO.KeyEnum.TC_Top1:
					return "TOP_CLIENT_TOP1";
				case SettingVO.KeyEnum.REPRAT_CallRateRadius:
					return "REPRAT_CALLRATE";
				case SettingVO.KeyEnum.REPRAT_ClosedDaysAfterBeat:
					return "REPRAT_CLOSEDDAYS";
				case SettingVO.KeyEnum.REPRAT_VisitDaysAfterCall:
					return "REPRAT_VISITDAYS";
				case SettingVO.KeyEnum.REPRAT_TeamSychronizationHours:
					return "REPRAT_SYCHR";
				case SettingVO.KeyEnum.REPRAT_MinCallActivityForCoverage:
					return "REPRAT_CALLCOVERAGE";
				case SettingVO.KeyEnum.REPRAT_MinFrequencyForFreqActivity:
					return "REPRAT_FREQUENCY";
				// SYNC_EventLog has no matching case in keyFromDb, so a row read back with this
				// code becomes NotDefined.
				case SettingVO.KeyEnum.SYNC_EventLog:
					return "EVENTLOG_SYNCHRONIZATION";
				case SettingVO.KeyEnum.CN_ShowSpecDepartment:
					return "CNTRCT_SHOWSPCDPT";
				case SettingVO.KeyEnum.CN_DontCheckDesc0:
					return "CNTRCT_SKIPDESC0";
				case SettingVO.KeyEnum.CN_ShowProvider:
					return "CNTRCT_SHOWPROVIDER";
				case SettingVO.KeyEnum.CN_HideBank:
					return "CNTRCT_HIDEBANK";
				case SettingVO.KeyEnum.CN_HideOoU:
					return "CNTRCT_HIDEOOU";
				case SettingVO.KeyEnum.CN_HidePersn:
					return "CNTRCT_HIDEPERSN";
				case SettingVO.KeyEnum.CN_HideAttach:
					return "CNTRCT_HIDEATTCH";
				case SettingVO.KeyEnum.CN_HideDesc0Lst:
					return "CNTRCT_HIDEDESC0LST";
				case SettingVO.KeyEnum.CN_HideDesc1Lst:
					return "CNTRCT_HIDEDESC1LST";
				case SettingVO.KeyEnum.CN_HideDesc2Lst:
					return "CNTRCT_HIDEDESC2LST";
				case SettingVO.KeyEnum.CN_DontCheckPersn:
					return "CNTRCT_DONTCHKPERSN";
				case SettingVO.KeyEnum.CN_DontCheckOOU:
					return "CNTRCT_DONTCHKOOU";
				case SettingVO.KeyEnum.CN_CheckSpecialist:
					return "CNTRCT_CHKSPECIALST";
				case SettingVO.KeyEnum.CN_CheckNegotiator:
					return "CNTRCT_CHKNEGOTIATR";
				case SettingVO.KeyEnum.CN_CheckProvider:
					return "CNTRCT_CHKPROVIDICO";
				case SettingVO.KeyEnum.CN_HideCoType:
					return "CNTRCT_HIDECOTYPE";
				case SettingVO.KeyEnum.TRACK_OnLineSystemLastWarn:
					return "TRACK_SYS_LAST_WARN";
		        // Unmapped keys, NotDefined included, yield null, which is passed to the
		        // procedures as the key.
		        default:
			        return null;
			}
		}

		/// <summary>
		/// Unlike saveSetting, a Guid.Empty id or owner is sent as null. The login name comes from
		/// pChangeUser, which must not be null.
		/// </summary>
		public bool updateSetting(SettingVO vo, UserVO pChangeUser)
		{
			int index = 0;
             SqlParameter[] parameters = new SqlParameter[5];
             parameters[index++] = SqlHelper.createSqlParameter("@ID_0091", SqlDbType.UniqueIdentifier , vo.Id.Equals(Guid.Empty)? null : (object)vo.Id);
             parameters[index++] = SqlHelper.createSqlParameter("@ID_0001_OWNER", SqlDbType.UniqueIdentifier , vo.OwnerId.Equals(Guid.Empty)? null : (object)vo.OwnerId);
             parameters[index++] = SqlHelper.createSqlParameter("@KEY_0091", SqlDbType.NVarChar, (object)keyToDb(vo.Key));
             parameters[index++] = SqlHelper.createSqlParameter("@VALUE_0091", SqlDbType.NVarChar, (object)vo.Value);
             parameters[index++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (object)(pChangeUser.LoginName.Equals("")? null : pChangeUser.LoginName));

			 index = SqlHelper.ExecuteNonQuery("proc_T0091_SETTING_save", parameters, CommandType.StoredProcedure, 300);
			 // The cast assumes the procedure returned a Guid; a null returned id would throw
			 // here.
			 vo.Id = (Guid)parameters[0].Value;
			 return true;
		}
		#endregion
    }
}
