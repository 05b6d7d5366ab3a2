using System.Data;
using System.IO;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using Spring.Util;
using Serilog;
using System.Transactions;
using System.Linq;
using System;
using System.Collections.Generic;
using Welvolor.Common.Utils;
using welvolor.dalnetix.Core.Values;

namespace TelsaVio.Core.Objects
{
	/// <summary>
	/// System info Business Object.
	/// </summary>
	public class SystemInfoBO : IBusinessObject
	{
		#region Fields
		private SystemInfoVO _vo = new SystemInfoVO();
		#endregion Fields

		#region Constructors
		/// <summary>
		/// Constructor. Needed for the Bo Factory.
		/// </summary>
		public SystemInfoBO() {

		}

		/// <summary>
		/// Constructor. Needed for the Bo Factory.
		/// </summary>
		/// <param name="pVO">Value object.</param>
		public SystemInfoBO(SystemInfoVO pVO)
		{
			_vo = (pVO == null) ? new SystemInfoVO() : pVO;
		}

		#endregion Constructors

		#region Properties
		/// <summary>
		/// Value Object
		/// </summary>
		public SystemInfoVO Values
		{
			get
			{
				return _vo;
			}
			set
			{
				_vo = value;
			}
		}

		/// <summary>
		/// Value Object.
		/// </summary>
		public IValueObject ValuesVO
		{
			get
			{
				return _vo;
			}
		}

		#endregion Properties

		#region IBusinessObject Members

		/// <summary>
		/// Load the system info values.
		/// </summary>
		/// <returns>True if the values were loaded.</returns>
		public bool load()
		{
			return SystemInfoDO.Instance.loadValues(_vo);
		}

		/// <summary>
		/// Load database file sizes.
		/// </summary>
		public bool loadDatabaseFileSizes()
		{
			return SystemInfoDO.Instance.LoadDatabaseFileSizes(_vo);
		}

		#endregion IBusinessObject Members

		#region Business Methods

		/// <summary>
		/// Generate new Client ID.
		/// We only generate the client id once so that there's
		/// no need to display for example some message at install-time.
		/// </summary>
		public void GenerateClientId()
		{
            // Each call makes a new id and overwrites the stored CLIENT_ID.
            _vo.ClientId = Guid.NewGuid();
			SystemInfoDO.Instance.updateKeyValue("CLIENT_ID", _vo.ClientId.ToString());
		}

		/// <summary>
		/// Delete the client id.
		/// </summary>
		public bool deleteClientId()
		{
			return SystemInfoDO.Instance.deleteKey("CLIENT_ID");
		}

		public bool deleteDbOwnerId()
		{
			return SystemInfoDO.Instance.deleteKey("DB_OWNER_ID");
		}

		/// <summary>
		/// Find a specific property-value.
		/// </summary>
		/// <param name="pKey">Key of the value we are looking for.</param>
		/// <returns>Found property-value.</returns>
		public static SystemInfoVO.ValuesData findValue(string pKey)
		{
			return SystemInfoDO.Instance.find(pKey);
		}

		/// <summary>
		/// Update the value for the specified property
		/// </summary>
		/// <param name="pKey">Property whose value we intend to update</param>
		/// <param name="pValue">Property value</param>
		public static void updateValueForKey(string pKey, string pValue)
		{
			SystemInfoDO.Instance.updateKeyValue(pKey, pValue);
		}

		/// <summary>
		/// Saves the user id of the database owner.
		/// </summary>
		/// <param name="pUserId"></param>
		public void setDbOwnerId(Guid pUserId)
		{
			// The owner can be set once; a second, different id throws, while the same id is a
			// no-op and writes nothing.
			if (!_vo.DbOwnerId.Equals(Guid.Empty) && !_vo.DbOwnerId.Equals(pUserId))
				throw new Exception("Database already has owner set to " + _vo.DbOwnerId + "! Can't change to " + pUserId + ".");
			if (_vo.DbOwnerId.Equals(pUserId))
				return;

			_vo.DbOwnerId = pUserId;
			SystemInfoDO.Instance.updateKeyValue("DB_OWNER_ID", pUserId.ToString());
		}

		/// <summary>
		/// Returns the user id of the database owner.
		/// </summary>
		public Guid getDbOwnerId()
		{
			return _vo.DbOwnerId;
		}
		/// <summary>
		/// Add member user web service log entry.
		/// </summary>
		/// <param name="pComponent"></param>
		/// <param name="pMethod"></param>
		/// <param name="pUserId"></param>
		/// <param name="pTokenId"></param>
		/// <param name="pUserLogin"></param>
		/// <param name="pData"></param>
		public static void AddWebServiceLogEntry(string pComponent, string pMethod, Guid pUserId, Guid pTokenId, string pUserLogin, string pData, string pKey = "", int pCnt = 0)
		{
			SystemInfoVO.WebServiceLogEntry values = new SystemInfoVO.WebServiceLogEntry()
			{
				Component = pComponent,
				Method = pMethod,
				UserLogin = pUserLogin,
				UserId = pUserId,
				TokenId = pTokenId,
				Data = pData,
				Key = pKey,
				Cnt = pCnt,

			};
			SystemInfoDO.Instance.WsLogAdd(values);
		}

		/// <summary>
		/// Add Web Service User Data.
		/// </summary>
		/// <param name="pData"></param>
		public static bool AddWebServiceUserData(SystemInfoVO.WebServiceUserData pData, bool isChunk, Guid syncId)
		{
			return SystemInfoDO.Instance.WsUserDataAdd(pData, isChunk, syncId);
		}

		/// <summary>
		/// Clean old data from Web Service User Data.
		/// </summary>
		/// <param name="data"></param>
		public static void DeleteOldWebServiceUserData(SystemInfoVO.WebServiceUserData data)
		{
			SystemInfoDO.Instance.WsUserDataDeleteOld(data);
		}

		public static void ConfirmWebServiceUserData(SystemInfoVO.WebServiceUserData data)
		{
			SystemInfoDO.Instance.WsUserDataConfirm(data);

		}

		/// <summary>
		/// Get all web service user data list.
		/// </summary>
		/// <returns></returns>
		public static List<SystemInfoVO.WebServiceUserData> ListWebServiceUserData()
		{
			List<SystemInfoVO.WebServiceUserData> dataList = SystemInfoDO.Instance.WsListUserData();
			return dataList;
		}

		/// <summary>
		/// Set processed flag and status of the data.
		/// </summary>
		public static bool SetWebServiceUserDataProcessedAndStatus(SystemInfoVO.WebServiceUserData pData)
		{
			bool success = SystemInfoDO.Instance.WsUserDataSetProcessedAndStatus(pData);
			return success;
		}

		/// <summary>
		/// WebServiceUserDataExtractItems
		/// </summary>
		public static void WebServiceUserDataExtractItems(SystemInfoVO.WebServiceUserData uc)
		{
			// Null data, a missing dataset or a dataset without tables is skipped without touching
			// stored items.
			if (uc?.OriginalDataset == null || uc.OriginalDataset.Tables.Count == 0)
				return;

			// Item rewrite runs in one transaction: old items are deleted, new ones added and the
			// data marked extracted together, so a failure midway leaves the previous items in
			// place.
			using (TransactionScope scope = SqlConnector.CreateTransaction())
			{
				SystemInfoDO.Instance.WebServiceUserDataDeleteItems(uc);
				uc.Items = new();
				for (int i = 0; i < uc.OriginalDataset.Tables[0].Rows.Count; i++)
				{
					DataRow row = uc.OriginalDataset.Tables[0].Rows[i];
					SystemInfoVO.WebServiceUserData.WebServiceUserDataItem item = new();
					item.UserDataId = uc.Id;
					item.Status = SystemInfoVO.WebServiceUserData.UserDataStatus.Started;
					// A BeType of 0 means none was supplied, so it is looked up from the value
					// object instead.
					if (uc.BeType != 0)
						item.BeType = uc.BeType;
					else
						item.BeType = (int)BaseDO.Instance.getBeTypeId(uc.ValueObject);
					// Pads the type id to four digits from the right, e.g. BeType 23 gives "0023"
					// and column "ID_0023"; ids longer than four digits keep only their last four.
					string s = "000" + item.BeType.ToString();
					s = s[^4..];
					string idCol = "ID_" + s;
					item.Id0001 = Guid.Empty;
					// Rows without the matching id column keep Guid.Empty as item id; a non-Guid
					// value in the column throws and rolls back the whole extraction.
					if (row.Table.Columns.Contains(idCol))
						item.Id0001 = new Guid(row[idCol].ToString());
					// Each item carries a one-row dataset with the original table schema, so its
					// XML can be read back on its own.
					DataSet ds = new() { Tables = { uc.OriginalDataset.Tables[0].Clone() } };
					ds.Tables[0].ImportRow(row);
					ds.DataSetName = "D";
					StringWriter sw = new();
					ds.WriteXml(sw);
					string xmlData = sw.ToString();
					item.XmlData = xmlData;
					SystemInfoDO.Instance.WebServiceUserDataAddItem(item);
					uc.Items.Add(item);
				}
				SystemInfoDO.Instance.WsUserDataSetExtracted(uc);
				uc.ItemsExtracted = true;
				scope.Complete();
			}
		}

		/// <summary>
		/// Set processed flag and status of the data item.
		/// </summary>
		public static void SetWebServiceUserDataItemProcessedAndStatus(SystemInfoVO.WebServiceUserData.WebServiceUserDataItem pData)
		{
			SystemInfoDO.Instance.WsUserDataSetItemProcessedAndStatus(pData);
		}

		/// <summary>
		/// Update user info with new versionss.
		/// </summary>
		/// <param name="ui"></param>
		/// <returns>True if updated successfully</returns>
		public static bool UpdateUserInfoVersions(SystemInfoVO.WebServiceUserInfo ui)
		{
			bool ret = SystemInfoDO.Instance.WsUpdateVersions(ui);
			return ret;
		}

		/// <summary>
		/// Set data sync date and time on web for the specified user.
		/// </summary>
		/// <param name="pUserLogin"></param>
		public static bool SetUserInfoDataSyncDate(Guid pUserId, string pUserLogin)
		{
			SystemInfoVO.WebServiceUserInfo ui = new()
			{
				UserLogin = pUserLogin,
				UserId = pUserId,
				LastSyncDate = DateTime.Now
			};
			bool ret = SystemInfoDO.Instance.WsUpdateDataSyncDate(ui);
			return ret;
		}

        /// <summary>
        /// Set winclient assemblies on web for the specified user.
        /// </summary>
        /// <param name="pUserLogin"></param>
        public static bool UpdateUserInfoWinClientAssemblies(Guid pUserId, string pUserLogin, string pAssemblies)
        {
            SystemInfoVO.WebServiceUserInfo ui = new()
            {
                UserLogin = pUserLogin,
                UserId = pUserId,
                WinClientAssemblies = pAssemblies
            };
            bool ret = SystemInfoDO.Instance.WsUpdateWinClientAssemblies(ui);
            return ret;
        }

        /// <summary>
        /// Validates the sync client.
        /// </summary>
        /// <param name="pClient"></param>
        /// <returns>True, if the client is valid.</returns>
        public static bool ValidateClient(SystemInfoVO.SyncClient pClient)
		{
			return SystemInfoDO.Instance.WsValidateClient(pClient);
		}

		/// <summary>
		/// Get User info data for the specified user.
		/// </summary>
		/// <param name="pUser"></param>
		/// <returns></returns>
		public static SystemInfoVO.WebServiceUserInfo findUserInfoDataForUser(UserVO pUser)
		{
			SystemInfoVO.WebServiceUserInfo result = SystemInfoDO.Instance.WsUserInfoFindForUser(pUser);
			return result;
		}

		/// <summary>
		/// Activity diary show periods in history database value
		/// (welvolor dalnetix Activity module supports continuous activity diary).
		/// </summary>
		/// <returns>Value from the database. If no setting exists in the database, the value is 0 (zero).</returns>
		public static int ShowPeriodsInHistory()
		{

			int value = 0;
			// A stored value that is not an integer makes int.Parse throw; only a missing setting
			// yields 0.
			object valueDb = SystemInfoDO.Instance.findValue("ED_SHOW_PERIODS_HISTORY", false);
			if (valueDb != null)
				value = int.Parse(valueDb.ToString());
			return value;
		}

		/// <summary>
		/// Activity diary show periods in future database value
		/// (welvolor dalnetix Activity module supports continuous activity diary).
		/// </summary>
		/// <returns>Value from the database. If no setting exists in the database, the value is 0 (zero).</returns>
		public static int ShowPeriodsInFuture()
		{
			int value = 0;
			// As above: missing gives 0, a non-integer value throws.
			object valueDb = SystemInfoDO.Instance.findValue("ED_SHOW_PERIODS_FUTURE", false);
			if (valueDb != null)
				value = int.Parse(valueDb.ToString());
			return value;
		}

		/// <summary>
		/// Default activity type.
		/// </summary>
		/// <returns>Default activity type.</returns>
		public static string GetDefaultActivityType()
		{
			// Reads the default from a fresh, unloaded value object, so nothing is fetched from
			// the database here.
			SystemInfoVO values = new SystemInfoVO();
			string value = values.DefaultActivityType;
			return value;
		}

		/// <summary>
		/// Load Expense Diary hidden types from the database.
		/// </summary>
		/// <returns></returns>
		public static List<Guid> LoadExpenseDiaryHiddenTypes()
		{
			List<Guid> hiddenTypes = SystemInfoDO.Instance.LoadExpenseDiaryHiddenTypes();
			return hiddenTypes;
		}

		/// <summary>
		/// GetSqlServerVersion
		/// </summary>
		/// <returns></returns>
		public static string GetSqlServerVersion()
		{
            return SystemInfoDO.Instance.GetSqlServerVersion();
		}

        public static void GetDbInfo(string dbName, out int dataFileSize, out int logFileSize, out DateTime createDate, out DateTime releaseDate)
		{
			try
			{
				SystemInfoDO.Instance.GetDbInfo(dbName, out dataFileSize, out logFileSize, out createDate, out releaseDate);
			}
			catch 
			{
				dataFileSize = 0;
				logFileSize = 0;
				createDate = new DateTime(1970, 1, 1);
				releaseDate = createDate;
			}
		}

        public static string CreateAutoRestartToken(string userName, string pswHash, Guid impersonatedUserId)
        {
            // Token layout is expiry|user|hash|impersonated id, expiry being local time plus ten
            // minutes in invariant culture; a "|" inside the user name would shift the fields.
            return DateTime.Now.AddMinutes(10).ToString(System.Globalization.CultureInfo.InvariantCulture) + "|" + userName + "|" + pswHash + "|" + impersonatedUserId;
        }

        public static ApplicationInstanceType GetServerConnectionType(string synchronizatorUrl, SystemInfoVO values)
        {
            // Without given values the settings are loaded here on each call.
            if (values == null)
            {
                values = new SystemInfoVO();
                var boSystemInfo = new SystemInfoBO(values);
                boSystemInfo.load();
            }
            // Live hosts are checked before test hosts, so a host listed in both counts as Actual.
            if (IsRunningAgainstServer(values.LifeServerHostnames, synchronizatorUrl))
                return ApplicationInstanceType.Live;
            else if (IsRunningAgainstServer(values.TestServerHostnames, synchronizatorUrl))
                return ApplicationInstanceType.Simulation;
            else
                return ApplicationInstanceType.Test;
        }
        
        private static bool IsRunningAgainstServer(string hostnames, string url)
        {
            if (url == null)
            {
                Log.Error("Missing server URL");
                return false;
            }
            if (!string.IsNullOrEmpty(hostnames))
            {
                // A relative or malformed URL makes the Uri constructor throw.
                var host = new Uri(url).Host;
                // Only the configured list is lower-cased; Uri.Host is normally lower-case
                // already, and entries must match exactly with no spaces around ";".
                if (hostnames.ToLowerInvariant().Split(';').Contains(host))
                    return true;
            }
            return false;
        }

        #endregion Business Methods

        #region Constants

        private static readonly ILogger Log = Serilog.Log.ForContext<SystemInfoBO>();

        #endregion Constants
    }
}
