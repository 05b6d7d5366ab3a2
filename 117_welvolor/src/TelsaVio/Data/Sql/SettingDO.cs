/*
 * Reads and writes setting rows (an owner id, a key code and a string value) as SettingVO objects
 * through stored procedures called via SqlHelper. FindSetting turns its key into a stored code
 * with keyToDb, runs the find procedure and hands the first returned row to populateVO, which uses
 * keyFromDb to turn the code back into a KeyEnum. saveSetting, saveSettingUnique and updateSetting
 * each build the same five parameters, run a save procedure and then copy parameter 0's value into
 * the object's Id. keyFromDb and keyToDb are static and hold this class's only mapping between
 * enum values and stored codes.
 */
using System;
using System.Data;
using TelsaVio.Core.Values;
using Microsoft.Data.SqlClient;

namespace TelsaVio.Data.Sql
{    
    public class SettingDO : BaseDO
    {     
        #region Private members
            /// <summary>
            /// Shared instance handed out by Instance; it is created on the first read of Instance
            /// and kept for the life of the process, while the public constructor still allows
            /// separate instances.
            /// </summary>
            private static SettingDO _instance = null;
        #endregion
        
        #region Public members
        public SettingDO()
		{
		}
		public static SettingDO Instance
		{
			get
			{
				if (_instance == null)
					_instance = new SettingDO();
				return _instance;
			}
		}
		/// <summary>
		/// Short form that leaves populateBaseVO false, so only the four setting columns are copied
		/// and the base fields filled by populateBaseVO stay untouched.
		/// </summary>
		public void populateVO(SettingVO vo, DataRow dr)
		{
			populateVO(vo, dr, false);
		}
		/// <summary>
		/// Walks every column of the row's table and copies only those whose names match a case
		/// below; other columns are ignored, and a missing column leaves its property unchanged, so
		/// the object may be only partly filled.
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
					// No DBNull check is made, so a null in either id column makes the Guid cast
					// throw.
					vo.Id = (System.Guid)dr[dc];
					break;
				    case "ID_0001_OWNER":
					vo.OwnerId = (System.Guid)dr[dc];
					break;
				    case "KEY_0091":
					// A code with no entry in keyFromDb becomes KeyEnum.Default rather than
					// throwing.
					vo.Key = keyFromDb(dr[dc].ToString());
					break;
				    case "VALUE_0091":
					// A DBNull value becomes an empty string here, since DBNull.ToString returns
					// String.Empty.
					vo.Value = dr[dc].ToString();
					break;
				}
			}
		}      
		
		/// <summary>
		/// Returns null when the find procedure gives no row; otherwise returns a new SettingVO
		/// built from the first row, with populateBaseVO left false.
		/// </summary>
		public SettingVO FindSetting(Guid pOwnerId, SettingVO.KeyEnum pKey)
		{
			        SqlParameter[] parameters = new SqlParameter[2];
            // Guid.Empty is sent as null rather than as a GUID value.
            parameters[0] = SqlHelper.createSqlParameter("@ID_0001_OWNER",SqlDbType.UniqueIdentifier,(pOwnerId.Equals(Guid.Empty)? null : pOwnerId));
            // For KeyEnum.Default, or any value without a case in keyToDb, this is null.
            parameters[1] = SqlHelper.createSqlParameter("@KEY_0091",SqlDbType.NVarChar, keyToDb(pKey));
            DataSet _DataSet = SqlHelper.ExecuteDataset("proc_T0091_SETTING_find_UserSetting", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
			
			if (_DataSet.Tables[0].Rows.Count == 0)
				return null;
			else
			{
				SettingVO vo = new SettingVO();
				// Any rows after the first are ignored.
				populateVO(vo , _DataSet.Tables[0].Rows[0]);
				return vo;
			}
		}               
		/// <summary>
		/// Inserts or updates one setting through proc_T0091_SETTING_save and writes the id left in
		/// the InputOutput parameter back into pVO.Id; it returns true on every path that ends
		/// normally, so failures reach the caller only as exceptions.
		/// </summary>
		public bool saveSetting(SettingVO pVO, String pLoginName) 
		{
			 int index = 0;
             SqlParameter[] parameters = new SqlParameter[5];
             // InputOutput lets the procedure replace the Id that was sent, and it is read back
             // after the call as parameters[0], so this parameter must stay first.
             parameters[index++] = SqlHelper.createSqlParameter("@ID_0091", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier , pVO.Id);
             parameters[index++] = SqlHelper.createSqlParameter("@ID_0001_OWNER", SqlDbType.UniqueIdentifier , pVO.OwnerId);
             parameters[index++] = SqlHelper.createSqlParameter("@KEY_0091", SqlDbType.NVarChar, keyToDb(pVO.Key));
             parameters[index++] = SqlHelper.createSqlParameter("@VALUE_0091", SqlDbType.NVarChar, pVO.Value);
             // pLoginName must not be null, because Equals is called on it; an empty name is sent
             // as null.
             parameters[index++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pLoginName.Equals("") ? null : pLoginName);

             index = SqlHelper.ExecuteNonQuery("proc_T0091_SETTING_save", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
			 // Unboxing cast: this throws if the procedure leaves the parameter without a Guid.
			 pVO.Id = (Guid)parameters[0].Value;
			 return true;
		}

		/// <summary>
		/// Same parameters and read-back as saveSetting, but runs proc_T0091_SETTING_saveUnique, so
		/// any difference from saveSetting is decided by that procedure.
		/// </summary>
		public bool saveSettingUnique(SettingVO pVO, String pLoginName) 
		{
			 int index = 0;
             SqlParameter[] parameters = new SqlParameter[5];
             parameters[index++] = SqlHelper.createSqlParameter("@ID_0091", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier , pVO.Id);
             parameters[index++] = SqlHelper.createSqlParameter("@ID_0001_OWNER", SqlDbType.UniqueIdentifier , pVO.OwnerId);
             parameters[index++] = SqlHelper.createSqlParameter("@KEY_0091", SqlDbType.NVarChar, keyToDb(pVO.Key));
             parameters[index++] = SqlHelper.createSqlParameter("@VALUE_0091", SqlDbType.NVarChar, pVO.Value);
             parameters[index++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pLoginName.Equals("") ? null : pLoginName);

             index = SqlHelper.ExecuteNonQuery("proc_T0091_SETTING_saveUnique", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
			 pVO.Id = (Guid)parameters[0].Value;
			 return true;
		}

		/// <summary>
		/// Turns a stored key code into a KeyEnum by an exact, case-sensitive string match; unknown
		/// codes, and null, fall to the default case and give KeyEnum.Default. For example,
		/// "REPRAT_CALLRATE" gives RepRatingCallRate, while "reprat_callrate" gives Default.
		/// </summary>
		public static SettingVO.KeyEnum keyFromDb(string pStr)
		{
			switch (pStr)
			{
		        case "CNTRCT_MAXENTRYCNT":
			        return SettingVO.KeyEnum.ContractMaxEntryCount;
		        case "CNTRCT_SHWRELNUM":
			        return SettingVO.KeyEnum.ContractShowRelatedContractNumber;
		        case "CNTRCT_DONTCHKAMNT":
			        return SettingVO.KeyEnum.ContractDontCheckAmount;
		        case "CNTRCT_CHKPROPSEDAMNT":
			        return SettingVO.KeyEnum.ContractCheckProposedAmount;
		        case "CNTRCT_SHWAMNTSKTAB":
			        return SettingVO.KeyEnum.ContractShowAmountSKTab;
		        case "CNTRCT_SHWPROPAMNTTAB":
			        return SettingVO.KeyEnum.ContractShowProposedAmountTab;
		        case "CNTRCT_HIDEAMNTCZTAB":
			        return SettingVO.KeyEnum.ContractHideAmountCZTab;
		        case "CNTRCT_MDTRRELNUM":
			        return SettingVO.KeyEnum.ContractManadatoryRelatedContractNumber;
				case "CNTRCT_HIDEDESC0":
					return SettingVO.KeyEnum.ContractHideDescription0;
				case "CNTRCT_HIDEDESC1":
					return SettingVO.KeyEnum.ContractHideDescription1;
				case "CNTRCT_HIDEDESC2":
					return SettingVO.KeyEnum.ContractHideDescription2;
				case "CNTRCT_DSBLAMNTDESC":
					return SettingVO.KeyEnum.ContractDisableAmountDescription;
				case "CNTRCT_SKIPACCNT":
					return SettingVO.KeyEnum.ContractSkipAccounting;
				case "CNTRCT_OPTACCNUM":
					return SettingVO.KeyEnum.ContractOptionalAccountNumber;
				case "CNTRCT_EXPSAPCIDPRF":
					return SettingVO.KeyEnum.ContractExportToSAP_PrefixCID;
				case "CNTRCT_EXPSAPM1DPP":
					return SettingVO.KeyEnum.ContractExportToSAP_M1DPPReplacement;
				case "CNTRCT_EXPSAPZIPFRM":
					return SettingVO.KeyEnum.ContractExportToSAP_SetNumberFormatZIP;
				case "TOP_CLIENT_TOP1":
					return SettingVO.KeyEnum.TopClientsTop1;
				case "REPRAT_CALLRATE":
					return SettingVO.KeyEnum.RepRatingCallRate;
				case "REPRAT_CLOSEDDAYS":
					return SettingVO.KeyEnum.RepRatingClosedDays;
				case "REPRAT_VISITDAYS":
					return SettingVO.KeyEnum.RepRatingVisitDays;
				case "REPRAT_SYCHR":
					return SettingVO.KeyEnum.RepRatingSynchr;
				case "REPRAT_CALLCOVERAGE":
					return SettingVO.KeyEnum.RepRatingCallCoverage;
				case "REPRAT_FREQUENCY":
					return SettingVO.KeyEnum.RepRatingFrequency;
				case "CNTRCT_SHOWSPCDPT":
					return SettingVO.KeyEnum.ContractShowSpecialistDeputy;
				case "CNTRCT_SKIPDESC0":
					return SettingVO.KeyEnum.ContractSkipDescription0;
				case "CNTRCT_SHOWPROVIDER":
					return SettingVO.KeyEnum.ContractShowProvider;
				case "CNTRCT_HIDEBANK":
					return SettingVO.KeyEnum.ContractHideBankContact;
				case "CNTRCT_HIDEOOU":
					return SettingVO.KeyEnum.ContractHideOOU;
				case "CNTRCT_HIDEPERSN":
					return SettingVO.KeyEnum.ContractHidePerson;
				case "CNTRCT_HIDEATTCH":
					return SettingVO.KeyEnum.ContractHideAttachment;
				case "CNTRCT_HIDEDESC0LST":
					return SettingVO.KeyEnum.ContractHideDescription0List;
				case "CNTRCT_HIDEDESC1LST":
					return SettingVO.KeyEnum.ContractHideDescription1List;
				case "CNTRCT_HIDEDESC2LST":
					return SettingVO.KeyEnum.ContractHideDescription2List;
				case "CNTRCT_DONTCHKPERSN":
					return SettingVO.KeyEnum.ContractDontCheckPerson;
				case "CNTRCT_DONTCHKOOU":
					return SettingVO.KeyEnum.ContractDontCheckOOU;
				case "CNTRCT_CHKSPECIALST":
					return SettingVO.KeyEnum.ContractCheckSpecialistDeputy;
				case "CNTRCT_CHKNEGOTIATR":
					return SettingVO.KeyEnum.ContractCheckNegotiator;
				case "CNTRCT_CHKPROVIDICO":
					return SettingVO.KeyEnum.ContractCheckProviderICO;
				case "CNTRCT_HIDECOTYPE":
					return SettingVO.KeyEnum.ContractHideTypeForNewContract;
				case "TRACK_SYS_LAST_WARN":
					return SettingVO.KeyEnum.TrackingSystemLastWarning;
		        default:
			        return SettingVO.KeyEnum.Default;
			}
		}
		
		/// <summary>
		/// Reverse of keyFromDb, so the two must be changed together: a code added to only one side
		/// will not survive a save followed by a read. keyToDb(RepRatingCallRate) gives
		/// "REPRAT_CALLRATE", which keyFromDb maps back to RepRatingCallRate.
		/// </summary>
		public static string keyToDb(SettingVO.KeyEnum pKey)
		{
			switch (pKey)
			{
		        case SettingVO.KeyEnum.ContractMaxEntryCount:
			        return "CNTRCT_MAXENTRYCNT";
		        case SettingVO.KeyEnum.ContractShowRelatedContractNumber:
			        return "CNTRCT_SHWRELNUM";
		        case SettingVO.KeyEnum.ContractDontCheckAmount:
			        return "CNTRCT_DONTCHKAMNT";
		        case SettingVO.KeyEnum.ContractCheckProposedAmount:
			        return "CNTRCT_CHKPROPSEDAMNT";
		        case SettingVO.KeyEnum.ContractShowAmountSKTab:
			        return "CNTRCT_SHWAMNTSKTAB";
		        case SettingVO.KeyEnum.ContractShowProposedAmountTab:
			        return "CNTRCT_SHWPROPAMNTTAB";
		        case SettingVO.KeyEnum.ContractHideAmountCZTab:
			        return "CNTRCT_HIDEAMNTCZTAB";
		        case SettingVO.KeyEnum.ContractManadatoryRelatedContractNumber:
			        return "CNTRCT_MDTRRELNUM";
		        case SettingVO.KeyEnum.ContractHideDescription0:
				    return "CNTRCT_HIDEDESC0";
				case SettingVO.KeyEnum.ContractHideDescription1:
					return "CNTRCT_HIDEDESC1";
				case SettingVO.KeyEnum.ContractHideDescription2:
					return "CNTRCT_HIDEDESC2";
				case SettingVO.KeyEnum.ContractDisableAmountDescription:
					return "CNTRCT_DSBLAMNTDESC";
				case SettingVO.KeyEnum.ContractSkipAccounting:
					return "CNTRCT_SKIPACCNT";
				case SettingVO.KeyEnum.ContractOptionalAccountNumber:
					return "CNTRCT_OPTACCNUM";
				case SettingVO.KeyEnum.ContractExportToSAP_PrefixCID:
					return "CNTRCT_EXPSAPCIDPRF";
				case SettingVO.KeyEnum.ContractExportToSAP_M1DPPReplacement:
					return "CNTRCT_EXPSAPM1DPP";
				case SettingVO.KeyEnum.ContractExportToSAP_SetNumberFormatZIP:
					return "CNTRCT_EXPSAPZIPFRM";
				case SettingVO.KeyEnum.TopClientsTop1:
					return "TOP_CLIENT_TOP1";
				case SettingVO.KeyEnum.RepRatingCallRate:
					return "REPRAT_CALLRATE";
				case SettingVO.KeyEnum.RepRatingClosedDays:
					return "REPRAT_CLOSEDDAYS";
				case SettingVO.KeyEnum.RepRatingVisitDays:
					return "REPRAT_VISITDAYS";
				case SettingVO.KeyEnum.RepRatingSynchr:
					return "REPRAT_SYCHR";
				case SettingVO.KeyEnum.RepRatingCallCoverage:
					return "REPRAT_CALLCOVERAGE";
				case SettingVO.KeyEnum.RepRatingFrequency:
					return "REPRAT_FREQUENCY";
				// EventLog_LastSynchronization has no matching case in keyFromDb, so a row read back with this
				// code becomes NotDefined.
				case SettingVO.KeyEnum.EventLog_LastSynchronization:
					return "EVENTLOG_SYNCHRONIZATION";
				case SettingVO.KeyEnum.ContractShowSpecialistDeputy:
					return "CNTRCT_SHOWSPCDPT";
				case SettingVO.KeyEnum.ContractSkipDescription0:
					return "CNTRCT_SKIPDESC0";
				case SettingVO.KeyEnum.ContractShowProvider:
					return "CNTRCT_SHOWPROVIDER";
				case SettingVO.KeyEnum.ContractHideBankContact:
					return "CNTRCT_HIDEBANK";
				case SettingVO.KeyEnum.ContractHideOOU:
					return "CNTRCT_HIDEOOU";
				case SettingVO.KeyEnum.ContractHidePerson:
					return "CNTRCT_HIDEPERSN";
				case SettingVO.KeyEnum.ContractHideAttachment:
					return "CNTRCT_HIDEATTCH";
				case SettingVO.KeyEnum.ContractHideDescription0List:
					return "CNTRCT_HIDEDESC0LST";
				case SettingVO.KeyEnum.ContractHideDescription1List:
					return "CNTRCT_HIDEDESC1LST";
				case SettingVO.KeyEnum.ContractHideDescription2List:
					return "CNTRCT_HIDEDESC2LST";
				case SettingVO.KeyEnum.ContractDontCheckPerson:
					return "CNTRCT_DONTCHKPERSN";
				case SettingVO.KeyEnum.ContractDontCheckOOU:
					return "CNTRCT_DONTCHKOOU";
				case SettingVO.KeyEnum.ContractCheckSpecialistDeputy:
					return "CNTRCT_CHKSPECIALST";
				case SettingVO.KeyEnum.ContractCheckNegotiator:
					return "CNTRCT_CHKNEGOTIATR";
				case SettingVO.KeyEnum.ContractCheckProviderICO:
					return "CNTRCT_CHKPROVIDICO";
				case SettingVO.KeyEnum.ContractHideTypeForNewContract:
					return "CNTRCT_HIDECOTYPE";
				case SettingVO.KeyEnum.TrackingSystemLastWarning:
					return "TRACK_SYS_LAST_WARN";
		        default:
			        // KeyEnum.Default and any other value without a case end here, so callers pass
			        // null as the @KEY_0091 parameter.
			        return null;
			}
		}

		/// <summary>
		/// Variant of saveSetting that takes the change user as a UserVO, sends empty Id and owner
		/// GUIDs as null, and runs the same save procedure as saveSetting.
		/// </summary>
		public bool updateSetting(SettingVO vo, UserVO pChangeUser)
		{
			int index = 0;
             SqlParameter[] parameters = new SqlParameter[5];
             // Unlike saveSetting, no ParameterDirection is passed here, so this parameter's
             // direction is whatever this createSqlParameter overload sets.
             parameters[index++] = SqlHelper.createSqlParameter("@ID_0091", SqlDbType.UniqueIdentifier , vo.Id.Equals(Guid.Empty)? null : vo.Id);
             parameters[index++] = SqlHelper.createSqlParameter("@ID_0001_OWNER", SqlDbType.UniqueIdentifier , vo.OwnerId.Equals(Guid.Empty)? null : vo.OwnerId);
             parameters[index++] = SqlHelper.createSqlParameter("@KEY_0091", SqlDbType.NVarChar, keyToDb(vo.Key));
             parameters[index++] = SqlHelper.createSqlParameter("@VALUE_0091", SqlDbType.NVarChar, vo.Value);
             // pChangeUser and its LoginName must not be null; an empty login is sent as null.
             parameters[index++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);

			 index = SqlHelper.ExecuteNonQuery("proc_T0091_SETTING_save", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
			 // The cast throws unless parameter 0 holds a Guid after the call, for example when an
			 // empty Id was sent as null and the call did not write the parameter.
			 vo.Id = (Guid)parameters[0].Value;
			 return true;
		}
		#endregion
    }
}
