/*
 * Reads and writes the key/value system settings table and the web-service bookkeeping tables,
 * using stored procedures and plain SQL run through SqlHelper. Result rows are mapped onto
 * SystemInfoVO and its nested value objects. loadValues fetches every settings row in one call and
 * parses each known key into a typed property. find, findValue and FindDateTimeValue read single
 * keys, and updateKeyValue and deleteKey write them. The Ws* methods log calls, store uploaded
 * user data and its items, check sync clients and record client versions; several copy values the
 * database assigns back onto the passed object. Callers reach the class through Instance, and the
 * only state it holds is that instance.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Xml;
using Microsoft.Data.SqlClient;
using System.Data;
using TelsaVio.Config;
using TelsaVio.Shared;
using static TelsaVio.Core.Values.SystemInfoVO;
using Seltevan.Common.Utils;
using TelsaVio.Core.Values;
using System.Linq;
using static TelsaVio.Core.Values.SystemInfoVO.WebServiceUserData;
using Microsoft.Data.SqlTypes;

namespace TelsaVio.Data.Sql {
  /// <summary>
  /// Data-access object for the settings and web-service tables; the private constructor together
  /// with Instance means callers share the one object created on first access.
  /// </summary>
  public class SystemInfoDO : BaseDO {
    /// <summary>
    /// Stays null until Instance is first read, then holds the shared object for the rest of the
    /// process.
    /// </summary>
    private static SystemInfoDO _instance;
    #region keys
    /// <summary>
    /// Used as a case label in loadValues, so renaming the constant's value changes which settings
    /// row fills DataTeritory.
    /// </summary>
    public const String DATA_TERITORY = "DATA_TERITORY";

    /// <summary>
    /// Both period keys are switch labels in loadValues and are parsed with Int32.Parse there, so a
    /// non-numeric value stops the load with an exception.
    /// </summary>
    public const String ED_SHOW_PERIODS_HISTORY = "ED_SHOW_PERIODS_HISTORY";
    public const String ED_SHOW_PERIODS_FUTURE = "ED_SHOW_PERIODS_FUTURE";
    #endregion

    /// <summary>
    /// Creates the object on the first read and returns that same object on every later read.
    /// </summary>
    public static SystemInfoDO Instance {
      get {
        if (_instance == null) {
          _instance = new SystemInfoDO();
        }

        return _instance;
      }
    }

    private SystemInfoDO() {

    }

    //user data
    public TelsaVio.Core.Values.SystemInfoVO.WebServiceUserData.UserDataStatus mapUserDataStatus(String pKey) {
      // Matching ignores case because the key is upper-cased first, so "success" and "Success"
      // both map to Success; any text not listed, including an empty string, falls through to
      // Unkown.
      switch (pKey.ToUpper()) {
        case "NEW":
          return WebServiceUserData.UserDataStatus.New;
        case "SUCCESS":
          return WebServiceUserData.UserDataStatus.Success;
        case "ERROR":
          return WebServiceUserData.UserDataStatus.Error;
        case "IGNORE":
          return WebServiceUserData.UserDataStatus.Ignore;
      }

      // Unkown is the fallback for every unrecognised status string read from the database or from
      // an output parameter.
      return WebServiceUserData.UserDataStatus.Unkown;
    }

    /// <summary>
    /// Inverse of mapUserDataStatus: each of the four known statuses maps back to the upper-case
    /// text that mapUserDataStatus accepts, so a status survives the round trip through the
    /// database.
    /// </summary>
    public String mapUserDataStatusEnum(WebServiceUserData.UserDataStatus pEnum) {
      switch (pEnum) {
        case WebServiceUserData.UserDataStatus.New:
          return "NEW";
        case WebServiceUserData.UserDataStatus.Success:
          return "SUCCESS";
        case WebServiceUserData.UserDataStatus.Error:
          return "ERROR";
        case WebServiceUserData.UserDataStatus.Ignore:
          return "IGNORE";
      }

      // Unkown and any other value become an empty string, which mapUserDataStatus in turn reads
      // back as Unkown.
      return "";
    }


    /// <summary>
    /// Fills a settings entry from a row of the settings procedures; column names are matched
    /// exactly, with no upper-casing, unlike the other populateVO overloads.
    /// </summary>
    private void populateVO(SystemInfoVO.ValuesData vo, DataRow dr) {
      foreach (DataColumn column in dr.Table.Columns) {
        // A DBNull column is skipped, so the matching property keeps whatever value the new object
        // started with.
        if (!dr[column].Equals(DBNull.Value)) {
          switch (column.ColumnName) {
            case "ID_0099":
              vo.Id = (Guid)dr[column];
              break;
            case "KEY_0099":
              vo.Key = dr[column].ToString();
              break;
            case "VALUE_0099":
              vo.Value = dr[column].ToString();
              break;
          }
        }
      }
    }

    //web service user data
    private void populateVO(WebServiceUserData vo, DataRow dr) {
      // Maps one header row of uploaded user data; column names are upper-cased before matching,
      // so the procedure may return them in any case.
      foreach (DataColumn column in dr.Table.Columns) {
        if (!dr[column].Equals(DBNull.Value)) {
          switch (column.ColumnName.ToUpper()) {
            case "ID_9003":
              vo.Id = (Guid)dr[column];
              break;
            case "ID_0090_OWNER":
              vo.UserId = ((Guid)dr[column]);
              break;
            case "ID_0002_BETYPE":
              // The value goes through ToString and int.Parse, so the column may hold any integer
              // type the procedure returns, as long as its text is a valid Int32.
              vo.BeType = int.Parse(dr[column].ToString());
              break;
            case "DS_9003":
              // The data column is cast directly to a byte array, so it must come back as binary
              // data.
              vo.DataC = (byte[])dr[column];
              break;
            case "STATUS_9003":
              // The stored status text is translated through mapUserDataStatus; an unexpected
              // value becomes Unkown instead of failing.
              vo.Status = mapUserDataStatus(dr[column].ToString());
              break;
            case "PROCESSED_9003":
              // Processed is held as text in this table, and only "Y" in any case counts as true;
              // items in populateItemVO cast their processed column to Boolean instead.
              vo.Processed = dr[column].ToString().ToUpper().Equals("Y");
              break;
            case "PROCESSEDCOUNT_9003":
              vo.ProcessedCount = int.Parse(dr[column].ToString());
              break;
            case "ADDDATE_9003":
              // The outer DBNull check has already skipped null values, so in practice this branch
              // always parses the value as text.
              vo.AddDate = dr[column].Equals(DBNull.Value) ? DateTime.MinValue : DateTime.Parse(dr[column].ToString());
              break;
            case "ITEMSEXTRACTED_9003":
              // Unlike the processed flag, this column is cast directly to Boolean and so must
              // come back as a bit value.
              vo.ItemsExtracted = (Boolean)dr[column];
              break;
            case "EXTRACTDATE_9003":
              vo.DateExtracted = dr[column].Equals(DBNull.Value) ? DateTime.MinValue : DateTime.Parse(dr[column].ToString());
              break;
          }
        }
      }
    }

    /// <summary>
    /// Runs the list procedure once and walks every settings row. Each known key is parsed into a
    /// typed property of pVO. Unknown keys are ignored. Rows whose value is DBNull are skipped, so
    /// those properties keep their earlier values. The method returns true whenever no exception
    /// escapes.
    /// </summary>
    public Boolean loadValues(SystemInfoVO pVO) {
      DataSet ds = SqlHelper.ExecuteDataset("proc_T0099_SYSINFO_list", null);

      //convert keys to pVO properties
      foreach (DataRow dr in ds.Tables[0].Rows) {
        // A null value skips both the switch and the default-cultures step below for that row.
        if (!dr["VALUE_0099"].Equals(DBNull.Value)) {
          var value = dr["VALUE_0099"].ToString();
          var key = dr["KEY_0099"].ToString();

          // Keys are compared exactly, with case, against the labels below.
          switch (key) {
            case "DB_VERSION":
              // Plain int.Parse is used here and in the other unguarded numeric keys, so a
              // non-numeric value throws and ends the whole load. The keys wrapped in try or
              // TryParse keep their previous value instead.
              pVO.DatabaseVersion = int.Parse(value);
              break;
            case "DB_SYNC_COMPATIBLE_VERSION":
              pVO.DatabaseSyncCompatibleVersion = int.Parse(value);
              break;
            case "MEMADMPWD":
              pVO.AdminPwd = value;
              break;
            case "DATA_VERSION":
              pVO.DataVersion = int.Parse(value);
              break;
            case DATA_TERITORY:
              pVO.DataTeritory = value;
              break;

            case "ENABLE_EXPORT":
              // Only the exact text "1" enables a flag; "0", "true" or an empty value all give
              // false. The same rule holds for every flag below that compares with "1".
              pVO.EnableExport = value.ToUpper().Equals("1");
              break;

            case "CLIENT_ID":
              // new Guid throws on text that is not a valid GUID, which ends the load.
              pVO.ClientId = new Guid(value);
              break;
            case "DB_OWNER_ID":
              pVO.DbOwnerId = new Guid(value);
              break;
            case "SALES_DB_VERSION":
              pVO.SalesDbVersion = int.Parse(value);
              break;
            case "SHOW_ERROR_MESSAGE":
              try {
                // Any non-zero integer turns the message on; for example "2" or "-1" both give
                // true, "0" gives false, and text that cannot be parsed leaves the property
                // unchanged.
                pVO.ShowErrorMessage = (int.Parse(value) == 0) ? false : true;
              }
              catch { };
              break;
            case "TEST_SERVER_HOSTNAMES":
              pVO.TestServerHostnames = value;
              break;
            case "LIVE_SERVER_HOSTNAMES":
              pVO.LifeServerHostnames = value;
              break;
            case ED_SHOW_PERIODS_HISTORY:
              pVO.ShowPeriodsInHistory = Int32.Parse(value);
              break;
            case ED_SHOW_PERIODS_FUTURE:
              pVO.ShowPeriodsInFuture = Int32.Parse(value);
              break;

            case "HOTLINE_EMAIL":
              pVO.HotlineEmail = value;
              break;
            case "SEGMENTATOR_RDL":
              pVO.SegementatorRDL = value;
              break;
          
            case "SHOW_PIVOT_TABLE_EXPORT":
              pVO.ShowPivotTableExport = value.ToUpper().Equals("1");
              break;
            case "HP_DASHBOARD_COL_COUNT":
              try {
                pVO.HPDashBoardPanelColumnCount = int.Parse(value);
              }
              catch (Exception) { }
              break;

            // The date is parsed with the invariant culture, so the stored text does not depend on
            // the server's regional settings; text that cannot be parsed leaves the property
            // unchanged.
            case "PLANNER_MIN_DATE":
              try {
                var culture = System.Globalization.CultureInfo.InvariantCulture;
                pVO.PlannerMinDate = DateTime.Parse(value, culture);
              }
              catch (Exception) { }
              break;

            case "SHOW_EXTERNALTOOLS":
              pVO.Show_ExternalTools = value.ToUpper().Equals("1");
              break;
            case "SHOW_PLANNER_MULTIDOUBLEVISIT":
              pVO.Show_Planner_MultiDoubleVisit = value.ToUpper().Equals("1");
              break;
            case "SHOW_PERSONALNOTES":
              pVO.Show_PersonalNotes = value.ToUpper().Equals("1");
              break;
            case "ED_PL_CUSTOMISATION":
              pVO.ED_PL_Customisation = value.ToUpper().Equals("1");
              break;
            case "DEFAULT_ACTIVITY_TYPE":
              pVO.DefaultActivityType = value;
              break;

            case "EXPTYPES_FOR_MANAGER":
              string exptypes = value;
              // Ids may be separated by commas or semicolons. The list is recreated on each load,
              // and each piece that is not a GUID is dropped on its own; for example "id1;bad,id2"
              // keeps id1 and id2.
              string[] exptypesArray = exptypes.Split(new char[] { ',', ';' });
              pVO.ExpenseTypesForManagersIdList = new List<Guid>();

              foreach (string s in exptypesArray) {
                try {
                  pVO.ExpenseTypesForManagersIdList.Add(new Guid(s));
                }
                catch (Exception) { }
              }
              break;
            #region ED
            case "WINCL_SHOW_REP_VALID":
              try {
                // Only values above zero enable this, so "-1" gives false, unlike
                // SHOW_ERROR_MESSAGE, where any non-zero value gives true.
                pVO.ShowReportValidityInWinClient = (int.Parse(value) > 0);
              }
              catch (Exception) { }
              break;

            case "ED_SHOW_REVIEW_ALL":
              pVO.ShowReviewAllCommand = value.ToUpper().Equals("1");
              break;
            case "ED_REVIEW_ALL_APPROVED_ONLY":
              pVO.ReviewAllForApprovedOnly = value.ToUpper().Equals("1");
              break;
            case "ED_GENERATION_INFO_FORMAT":
              pVO.GenerationInfoFormat = value;
              break;
            case "TRACKING_SYSTEM_MONTHLY_WARNING":
              pVO.TrackingSystemMonthlyWarning = value;
              break;

            case "ED_CREATE_MIRROR_INCOME":
              pVO.ED_CREATE_MIRROR_INCOME = value.Equals("1");
              break;
            case "ED_MIRROR_INCOME_TYPE":
              pVO.ED_MIRROR_INCOME_TYPE = value;
              break;

            case "ED_SHOW_PAYMENTTYPE":
              pVO.ED_ShowPaymentType = value.Equals("1");
              break;
            case "ED_DEFAULT_PAYMENTTYPE":
              pVO.ED_DefaultPaymentType = value;
              break;
            case "ED_SHOW_DUEDATE":
              pVO.ED_ShowDueDate = value.Equals("1");
              break;
            case "ED_SHOW_INVOICENUMBER":
              pVO.ED_ShowInvoiceNumber = value.Equals("1");
              break;

            case "ED_HIDDENTYPES":
              // An empty value clears the list to null, not to an empty list, matching what
              // LoadExpenseDiaryHiddenTypes returns.
              if (string.IsNullOrEmpty(value)) {
                pVO.ED_HiddenTypes = null;
              }
              else {
                pVO.ED_HiddenTypes = new List<Guid>();
                // Same separators as EXPTYPES_FOR_MANAGER, but with no try block here, so one
                // malformed id throws out of loadValues.
                String[] arrTypes = value.Split(new char[] { ',', ';' });
                for (int i = 0; i < arrTypes.Length; i++) {
                  String paymentId = arrTypes[i];
                  pVO.ED_HiddenTypes.Add(new Guid(paymentId));
                }
              }
              break;
            case "ED_EXPORT_PAIDVISA":
              pVO.ED_ExportPaidVisa = value.Equals("1");
              break;
            case "ED_EXPORT_TARGET_DETAILS":
              pVO.ED_ExportTargetDetails = value.Equals("1");
              break;
              #endregion
            case "DEFAULT_ACTIVITY_TIMERANGE":
              try {
                pVO.DefaultActivityTimerange = int.Parse(value);
              }
              catch (Exception) { }
              break;
            case "PLANNER_CHECK_CR_COMPLETE":
              pVO.Planner_Check_CR_Complete = value.Equals("1");
              break;
            case "ED_CAREXPENSESLIST":
              pVO.ED_CarExpensesList = value;
              break;
            case "ED_PRESELECTED_CC_TYPE_FOR_EXP_TYPE":
              // The value holds pairs separated by '|', and each pair is split on ';' if it
              // contains one, otherwise on ','. For example "A;X|B,Y|C" yields A→X and B→Y.
              String[] preparedArray = value.Split('|');
              for (int i = 0; i < preparedArray.Length; i++) {
                String[] singleRecordInArray = new String[2];
                if (preparedArray[i].Contains(";")) {
                  singleRecordInArray = preparedArray[i].Split(';');
                }
                else if (preparedArray[i].Contains(",")) {
                  singleRecordInArray = preparedArray[i].Split(',');
                }
                // A segment with neither separator keeps the two-element array of nulls it started
                // with, and the null checks drop it; "C" in the example above adds nothing.
                if (singleRecordInArray.Length == 2 && singleRecordInArray[0] != null && singleRecordInArray[1] != null) {
                  // When a key repeats, the first mapping wins and later ones are ignored. The
                  // dictionary is not recreated here, so entries build up on top of whatever pVO
                  // already holds.
                  if (!pVO.ED_PreselectedCCtypeForExpType.ContainsKey(singleRecordInArray[0])) {
                    pVO.ED_PreselectedCCtypeForExpType.Add(singleRecordInArray[0], singleRecordInArray[1]);
                  }
                }
              }
              break;
            
            case "ED_EXPINC_EXCLUDE_FROM_BALANCE_LIST":
              // Each '|'-separated piece is kept as is, including empty pieces; for example "a||b"
              // gives three entries, the middle one empty.
              pVO.ED_ExpInc_ExcludeFromBalanceList = new List<string>();
              String[] preparedArray2 = value.Split('|');
              for (int i = 0; i < preparedArray2.Length; i++) {
                  pVO.ED_ExpInc_ExcludeFromBalanceList.Add(preparedArray2[i]);
              }              
              break;
            case "ORG_STRUCT_SHOW_PERSON_TYPE":
              pVO.ORG_STRUCT_ShowPersonType = value.Equals("1");
              break;
            case "TM_ADD_ALSO_AM":
              pVO.TM_AddAlsoAM = value.Equals("1");
              break;
              
            case "ED_EXPINC_EXCLUDE_FOR_PERSON_TYPE":
              // Uses the same pair parsing as ED_PRESELECTED_CC_TYPE_FOR_EXP_TYPE, but appends to
              // a list of pairs, so repeated keys are all kept.
              String[] preparedArray3 = value.Split('|');
              for (int i = 0; i < preparedArray3.Length; i++) {
                String[] singleRecordInArray = new String[2];
                if (preparedArray3[i].Contains(";")) {
                  singleRecordInArray = preparedArray3[i].Split(';');
                }
                else if (preparedArray3[i].Contains(",")) {
                  singleRecordInArray = preparedArray3[i].Split(',');
                }
                if (singleRecordInArray.Length == 2) {
                  pVO.ED_ExpInc_excludeForPersonType.Add(new KeyValuePair<string, string>(singleRecordInArray[0], singleRecordInArray[1]));
                }
              }
              break;

            case "SHOW_CONTACTHOURS":
              pVO.Show_ContactHours = value.Equals("1");
              break;
            case "ED_DEFAULT_EXPENSETYPE":
              pVO.ED_DefaultExpenseType = value;
              break;
            case "ED_DEFAULT_INCOMETYPE":
              pVO.ED_DefaultIncomeType = value;
              break;

            case "PLANNER_SHOWONTLB_PRINT":
              pVO.Planner_ShowOnToolBar_Print = value.Equals("1");
              break;
            case "ORG_STRUCT_SHOW_CARLICENCE":
              pVO.ORG_STRUCT_ShowCarLicence = value.Equals("1");
              break;
            case "SHOW_WAREHOUSE":
              pVO.ShowWarehouse = value.Equals("1");
              break;
              
            case "ED_ELLWEB_DISABLE_CAREXPENSE_EDITATION":
              pVO.ED_EllWeb_DisableCarExpensesEditation = value.Equals("1");
              break;
            case "PLANNER_SHOWACTTYPES_ON_GENERAL_EVENT":
              pVO.Planner_ShowActTypeSelectorInGeneralEvent = value.Equals("1");
              break;
            case "SHOW_NEW_CONTRACTS_NOTIFICATION":
              pVO.ShowNewContractsNotification = value.Equals("1");
              break;
            case "ED_EXPORT_GROUP_BY_TYPES":
              pVO.ED_ExportGroupByTypes = value.Equals("1");
              break;

            case "CULTURES":
              // The culture list is rebuilt from '|'-separated names. Names the runtime does not
              // accept as cultures are skipped, so "en-US|xx-bad" keeps only en-US.
              pVO.Cultures = new List<CultureInfo>();
              foreach (String s in value.Split('|')) {
                try {
                  pVO.Cultures.Add(new CultureInfo(s));
                }
                catch { }
              }
              break;

            case "DYNPROFILES_MODULES":
              pVO.DynamicProfiles_Modules = new List<string>();
              // Split on ';', unlike most list keys here, which use '|'.
              foreach (String s in value.Split(';')) {
                pVO.DynamicProfiles_Modules.Add(s);
              }
              break;

            case "MAINSEARCH_SHOW_SEND_EMAILS":
              pVO.MainSearch_ShowSendEmails = value.Equals("1");
              break;

            case "ELWEB_HELIOS_PERNUM_PAIRS":
              // Same pair parsing as above, but added with Dictionary.Add, so keys are expected to
              // be unique within the value.
              String[] prepArray = value.Split('|');
              for (int i = 0; i < prepArray.Length; i++) {
                String[] singleRecordInArray = new String[2];
                if (prepArray[i].Contains(";")) {
                  singleRecordInArray = prepArray[i].Split(';');
                }
                else if (prepArray[i].Contains(",")) {
                  singleRecordInArray = prepArray[i].Split(',');
                }
                if (singleRecordInArray.Length == 2) {
                  pVO.ELWEB_Helios_PersNum_Pairs.Add(singleRecordInArray[0], singleRecordInArray[1]);
                }
              }
              break;

            case "ED_EXPORT_ORGUNIT":
              pVO.ED_ExportOrgUnit = value.Equals("1");
              break;
            case "ED_EXPORT_CCNAME":
              pVO.ED_ExportCCName = value.Equals("1");
              break;
            case "ED_EXPORT_CCGROUP":
              pVO.ED_ExportCCGroup = value.Equals("1");
              break;
            case "CR_SHOW_WH_TRANSFER":
              pVO.CR_ShowWarehouseTransfer = value.Equals("1");
              break;
            case "USE_LASTUSEDDFGROUP":
              pVO.Use_LastUsedDFGroup = value.Equals("1");
              break;
            case "CR_MAX_VISIT_COUNT":
              int visitCount;
              // TryParse keeps the previous maximum when the value is not an integer; the same
              // pattern guards the row-count key below.
              if (int.TryParse(value, out visitCount)) {
                pVO.CR_MaxVisitCount = visitCount;
              }
              break;

            case "USER_TYPES":
              // Appends to the existing UserTypeKeys collection instead of replacing it.
              foreach (String userType in value.Split('|')) {
                pVO.UserTypeKeys.Add(userType);
              }
              break;

            case "ED_ELWEB_SHOWINVOICENO":
              pVO.ED_ElWeb_ShowInvoiceNo = value.Equals("1");
              break;
            case "ED_MANDATORYTARGETFOREXPTYPECCTYPE":
              foreach (String expType_ccType_pair in value.Split('|')) {
                // Pairs are split only on ';'; a pair with any other number of parts is skipped.
                String[] temp = expType_ccType_pair.Split(';');
                if (temp.Length == 2) {
                  pVO.ED_MandatoryTargetForExpTypeAndCCType.Add( new KeyValuePair<string, string>( temp[0], temp[1]) );
                }                
              }
              break;
            case "PLANNER_SHOW_OUTLOOKEXPORT":
              pVO.Planner_OutlookExport = value.Equals("1");
              break;
            case "ORGSTRUCT_UNEXPANDEDNODES":
              // Replaces the list each time; an empty value still gives one empty entry.
              pVO.OrgStruct_UnExpanded_nodes = new List<string>(value.Split('|'));
              break;
            case "ED_EXPORT_TRACKINGDIARY":
              pVO.ED_ExportTrackingDiary = value.Equals("1");
              break;
            case "NOTIFICATION_NEWDOUBLEVISIT":
              pVO.Notification_NewDoubleVisit = value.Equals("1");
              break;

            case "NOTIFICATION_NEWDOUBLEVISIT_LASTCHECK":
              DateTime notDvDate = DateTime.MinValue;
              // Unlike PLANNER_MIN_DATE, this parse uses the current culture, and a value that
              // does not parse leaves the last-check date unchanged.
              if (DateTime.TryParse(value, out notDvDate)) {
                pVO.Notification_NewDoubleVisit_LastCheck = notDvDate;
              }
              break;
              
            case "TM_SHOWSUM_BY_ROWCOUNT":
              int maxRows;
              if (int.TryParse(value, out maxRows)) {
                pVO.TM_ShowSummaryBasedOnRowCount = maxRows;
              }
              break;

            case "ED_PAYMENTTYPE_VISIBLE_INGRID":
              pVO.ED_PaymentTypeVisibleInGrid = value.Equals("1");
              break;
            case "ED_PAYMENTTYPE_EXPORT":
              pVO.ED_ExportPaymentTypeColumn = value.Equals("1");
              break;
            case "ED_SHOW_INVOICENUMBER_ONCASH":
              pVO.ED_ShowInvoiceNumberOnCASH = value.Equals("1");
              break;

            case "ELWEB_SHOW_APPROVED_COLUMN":
              pVO.ELWEB_ShowApprovedColumn = value.Equals("1");
              break;

            case "ELWEB_HELIOS_SECTIONNUM_PAIRS":                            
              String[] prepSectionArray = value.Split('|');
              for (int i = 0; i < prepSectionArray.Length; i++) {
                String[] singleRecordInArray = new String[2];
                if (prepSectionArray[i].Contains(";")) {
                  singleRecordInArray = prepSectionArray[i].Split(';');
                }
                else if (prepSectionArray[i].Contains(",")) {
                  singleRecordInArray = prepSectionArray[i].Split(',');
                }
                if (singleRecordInArray.Length == 2) {
                  pVO.ELWEB_Helios_SectionNumberMapping.Add(singleRecordInArray[0], singleRecordInArray[1]);
                }
              }
              break;

            case "ENCRYPT_EXPORT_FOLDER":
              pVO.EncryptExportFolder = value.Equals("1");
              break;

            case "CREATE_EXPORT_FOLDER":
              pVO.CreateExportFolder = value.Equals("1");
              break;

            case "EXPORT_FOLDER":
              // One stored folder fills both the export folder and the local export folder.
              pVO.ExportFolder = value;
              pVO.LocalExportFolder = value;
              break;

            case "REMOTE_EXPORT_FOLDER":
              pVO.RemoteExportFolder = value;
              break;

            case "TRANSORD_SHOW_IN_PLANNER":
              pVO.Planner_ShowTransferOrders = value.Equals("1");
              break;

            case "ED_SHOW_GEOUNIT":
              pVO.ED_ShowGeoUnit = value.Equals("1");
              break;
            case "ED_DISABLE_GEO_FOR_EXP_TYPE":
              // Split on ';' into a new list on each load.
              pVO.ED_DisableGeoUnitComboByExpenseType = new List<string>(value.Split(';'));
              break;
            case "ED_GEUNIT_IS_MANDATORY":
              pVO.ED_IsGeounitMandatory = value.Equals("1");
              break;
            case "ED_EXPORT_INVOICENUMBER":
              pVO.ED_ExportInvoiceNumberColumn = value.Equals("1");
              break;
            case "ED_EXPORT_CARSORDER":
              pVO.ED_ExportCarSorderColumn = value.Equals("1");
              break;
            case "ED_EXPORT_CARTYPE":
              pVO.ED_ExportCarTypeColumn = value.Equals("1");
              break;
            case "ED_EXPORT_CARPLATE":
              pVO.ED_ExportCarPlateColumn = value.Equals("1");
              break;

            case "INSTITUTION_PRIORITIZED":
              pVO.InstitutionPrioritized = value.Equals("1");
              break;

            case "USE_ONE_STEP_DATACHECK":
              pVO.UseOneStepDataCheck = value.Equals("1");
              break;
            case "CLIENT_DATASET_SIZE":
              // Plain int.Parse, so a non-numeric size ends the load with an exception.
              pVO.ClientDatasetSize = int.Parse(value);
              break;
            case "HP_ACTIVITYCOUNT":
              pVO.HomepageActivityCount = value.Equals("1");
              break;
            case "ELWEB_TEMPLATEFOLDER":
              pVO.ElWeb_ExcelExportInWinclientFormatFolder = value;
              break;
            case "ELWEB_EXPORTWINCLIENT_ENABLED":
              pVO.ElWeb_ExcelExportInWinclientFormatEnabled = value.Equals("1");
              break;
            case "APP_CLIENT_ID":
              pVO.AppClientId = value;
              break;
            case "DOWNER_CHECK":
              pVO.DataOwnerCheck = value.Equals("1");
              break;
            case "AUTORESTART_TOKEN":
              pVO.AutoRestartToken = value;
              break;
          } //switch

          //load defaults
          if (pVO.Cultures == null) {
            // This step runs after each row that has a value, so the defaults are put in place by
            // the first such row. A CULTURES row met later replaces them with a new list, and a
            // CULTURES row met earlier prevents them.
            pVO.Cultures = new List<CultureInfo> {
                      new CultureInfo("en-US"), new CultureInfo("cs-CZ"), new CultureInfo("pl-PL"), new CultureInfo("sk-SK"), 
                      new CultureInfo("ru-RU"), new CultureInfo("ro-RO"), new CultureInfo("hu-HU"), new CultureInfo("tr-TR"),
                      new CultureInfo("bg-BG"), new CultureInfo("es-ES"), new CultureInfo("it-IT"), new CultureInfo("id-ID")
            };
          }
        }
      }

      if (pVO.HotlineEmail == null) {
        // Runs once after all rows, only when no HOTLINE_EMAIL row set a value; the address is
        // read from the application config key "hotline-email", with "" passed as the second
        // argument.
        pVO.HotlineEmail = ApplicationHelper.getAppConfigSetting("hotline-email", "");
      }

      return true;
    }

    /// <summary>
    /// Reads file-space rows from the procedure and fills the primary and log sizes from the rows
    /// whose type is ROWS or LOG; rows of any other type are ignored.
    /// </summary>
    public Boolean LoadDatabaseFileSizes(SystemInfoVO vo) {
      using (var reader = SqlHelper.ExecuteReader("sproc_dbSpaceInfo", null)) {
        //primary space values
        var indexType = reader.GetOrdinal("type_desc");

        while (reader.Read()) {
          var type = reader.GetValue(indexType) as string;          
          if (type != null) {
            switch (type) {
              case "ROWS":
                // "f0" rounds to a whole number with no group separators, so 1234.6 becomes
                // "1235"; if several ROWS rows come back, the last one wins.
                vo.PrimaryDbFileSize = reader.GetDecimal(reader.GetOrdinal("CurrentSizeMB")).ToString("f0");
                // The cast to int truncates, so 1234.6 MB used becomes 1234.
                vo.PrimaryDbSpaceUsedInMB = (int) reader.GetDecimal(reader.GetOrdinal("SpaceUsedMB"));
                break;
              case "LOG":
                // "n0" adds the current culture's group separators, so 1234.6 becomes "1,235"
                // under en-US, unlike the primary size.
                vo.LogDBFileSize = reader.GetDecimal(reader.GetOrdinal("CurrentSizeMB")).ToString("n0");
                break;
            }
          }
        }
        return true;
      }
    }

    /// <summary>
    /// Returns a settings entry built from the first row the procedure returns, or null when no row
    /// matches the key.
    /// </summary>
    public SystemInfoVO.ValuesData find(String pKey) {
      SqlParameter[] param = new SqlParameter[] {
        SqlHelper.createSqlParameter("@KEY_0099", SqlDbType.NVarChar, 50, pKey)
      };
      DataSet ds = SqlHelper.ExecuteDataset("proc_T0099_SYSINFO_find_by_KEY", param);

      if (ds.Tables[0].Rows.Count > 0) {
        SystemInfoVO.ValuesData vo = new SystemInfoVO.ValuesData();
        populateVO(vo, ds.Tables[0].Rows[0]);
        return vo;
      }

      return null;
    }

    public string findValue(string pKey, bool schema= false) {
      SqlParameter param1 = SqlHelper.createSqlParameter("@KEY_0099", SqlDbType.NVarChar, 50, pKey);
      // Runs the select as plain text with the given key, passing 300 and the schema flag through
      // to SqlHelper; the "as string" cast gives null both when no row exists and when the value
      // is DBNull.
      return SqlHelper.ExecuteScalar("select VALUE_0099 from T0099_SYSINFO where KEY_0099 = @KEY_0099", new SqlParameter[] { param1 }, CommandType.Text,300, schema) as string;
    }

    public DateTime FindDateTimeValue(string key) {
      DateTime returnValue;
      // Only the exact "yyyy-MM-dd HH:mm" form written by UpdateKeyValue(string, DateTime) is
      // accepted; a missing key or any other form returns DateTime.MinValue.
      if (DateTime.TryParseExact(findValue(key), "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out returnValue)) {
        return returnValue;
      }

      return DateTime.MinValue;
    }

    /// <summary>
    /// The procedure receives the key sized to 50 characters and the value sized to 1000.
    /// </summary>
    public void updateKeyValue(String pKey, String pValue) {
      SqlParameter[] param = new SqlParameter[] {
        SqlHelper.createSqlParameter("@KEY_0099", SqlDbType.NVarChar, 50, pKey),
        SqlHelper.createSqlParameter("@VALUE_0099", SqlDbType.NVarChar, 1000, pValue)
      };
      SqlHelper.ExecuteNonQuery("proc_T0099_SYSINFO_update_value_for_key", param);
    }

    public void UpdateKeyValue(string key, DateTime value) {
      // Writes the date in the same "yyyy-MM-dd HH:mm" form that FindDateTimeValue reads, dropping
      // seconds, so the two methods must keep matching formats.
      updateKeyValue(key, value.ToString("yyyy-MM-dd HH:mm"));
    }

    public bool deleteKey(String pKey) {
      SqlParameter[] param = new SqlParameter[] {
        SqlHelper.createSqlParameter("@KEY_0099", SqlDbType.NVarChar, 50, pKey)
      };
      SqlHelper.ExecuteNonQuery("proc_T0099_SYSINFO_delete_key", param);
      // Returns true whenever the procedure call does not throw.
      return true;
    }

    #region web service
    /// <summary>
    /// Inserts one web-service log entry; an empty user or token id is sent as null, and an empty
    /// Data string is sent as null as well.
    /// </summary>
    public void WsLogAdd(WebServiceLogEntry pNewEntry) {
      SqlParameter[] param = new SqlParameter[] {
        SqlHelper.createSqlParameter("@ID_9001", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pNewEntry.Id),
        SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, (pNewEntry.UserId == Guid.Empty) ? null :  pNewEntry.UserId),
        SqlHelper.createSqlParameter("@TOKEN_9001", SqlDbType.UniqueIdentifier, (pNewEntry.TokenId == Guid.Empty) ? null :  pNewEntry.TokenId),
        SqlHelper.createSqlParameter("@LOGIN_9001", SqlDbType.NVarChar, 50, pNewEntry.UserLogin),
        SqlHelper.createSqlParameter("@COMPONENT_9001", SqlDbType.VarChar, 50, pNewEntry.Component),
        SqlHelper.createSqlParameter("@METHOD_9001", SqlDbType.VarChar, 150, pNewEntry.Method),
        SqlHelper.createSqlParameter("@KEY_9001", SqlDbType.VarChar, 50, pNewEntry.Key),
        SqlHelper.createSqlParameter("@CNT_9001", SqlDbType.Int, pNewEntry.Cnt),
        SqlHelper.createSqlParameter("@DATA_9001", SqlDbType.NText, 
          pNewEntry.Data.Equals("") ? null : pNewEntry.Data)
      };
      SqlHelper.ExecuteNonQuery("proc_T9001_WSLOG_add", param);
    }

    /// <summary>
    /// Stores one user-data upload. The binary parameter is sized to the exact length of DataC, an
    /// empty syncId is sent as null, and isChunk is sent as bit 1 or 0.
    /// </summary>
    public bool WsUserDataAdd(WebServiceUserData pNewEntry, Boolean isChunk, Guid syncId) {
      SqlParameter[] param = new SqlParameter[] {
        SqlHelper.createSqlParameter("@ID_9003", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pNewEntry.Id),
        SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier, 
          getParameterValue(pNewEntry.UserId)),
        SqlHelper.createSqlParameter("@ID_0002_BETYPE", SqlDbType.Int, getBeTypeId(pNewEntry.ValueObject)),
        SqlHelper.createSqlParameter("@DS_9003", SqlDbType.Image, pNewEntry.DataC.Length, pNewEntry.DataC),
        SqlHelper.createSqlParameter("@SYNCID_9003", SqlDbType.UniqueIdentifier, syncId.Equals(Guid.Empty)? null :  syncId),
        SqlHelper.createSqlParameter("@IS_CHUNK", SqlDbType.Bit,  isChunk? 1:0),
      };
      SqlHelper.ExecuteNonQuery("proc_T9003_USERDATA_add", param);
      return true;
    }

    /// <summary>
    /// Calls the delete procedure for the owner and business-entity type of the given data; no
    /// other fields are sent.
    /// </summary>
    public void WsUserDataDeleteOld(WebServiceUserData data) {
      SqlParameter[] param = new SqlParameter[] {
        SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier, getParameterValue(data.UserId)),
        SqlHelper.createSqlParameter("@ID_0002_BETYPE", SqlDbType.Int, getBeTypeId(data.ValueObject))
      };
      SqlHelper.ExecuteNonQuery("proc_T9003_USERDATA_deleteOld", param);
    }

    /// <summary>
    /// Takes the same owner and type pair as WsUserDataDeleteOld, passed to the confirm procedure.
    /// </summary>
    public void WsUserDataConfirm(WebServiceUserData data) {
      SqlParameter[] param = new SqlParameter[] {
        SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier, getParameterValue(data.UserId)),
        SqlHelper.createSqlParameter("@ID_0002_BETYPE", SqlDbType.Int, getBeTypeId(data.ValueObject))
      };
      SqlHelper.ExecuteNonQuery("proc_T9003_USERDATA_confirm", param);
    }

    /// <summary>
    /// Saves the reported client and database version info for a user, then copies back the id the
    /// procedure returns.
    /// </summary>
    public bool WsUpdateVersions(WebServiceUserInfo pUserInfo) {
      SqlParameter[] param = new SqlParameter[] {
        SqlHelper.createSqlParameter("@ID_9002", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier,
          pUserInfo.Id),
        SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier,
          (pUserInfo.UserId == Guid.Empty) ? null :  pUserInfo.UserId),
        SqlHelper.createSqlParameter("@LOGIN_9002", SqlDbType.NVarChar, 50, pUserInfo.UserLogin),        
        SqlHelper.createSqlParameter("@WINCLIENTVERSION_9002", SqlDbType.VarChar, 20, pUserInfo.WinClientVersion),
        SqlHelper.createSqlParameter("@DBVERSION_9002", SqlDbType.VarChar, 20, pUserInfo.DatabaseVersion),
        SqlHelper.createSqlParameter("@DATAVERSION_9002", SqlDbType.VarChar, 20, pUserInfo.DataVersion),
        SqlHelper.createSqlParameter("@DATATERITORY_9002", SqlDbType.VarChar, 20, pUserInfo.DataTeritory),
        SqlHelper.createSqlParameter("@USERDBSIZE_9002", SqlDbType.VarChar, 20, pUserInfo.UserDbSize),
        SqlHelper.createSqlParameter("@USERDBLOGSIZE_9002", SqlDbType.VarChar, 20, pUserInfo.UserDbLogSize),
        SqlHelper.createSqlParameter("@C_FREESPACE_9002", SqlDbType.VarChar, 20, pUserInfo.C_FreeSpace),
        SqlHelper.createSqlParameter("@D_FREESPACE_9002", SqlDbType.VarChar, 20, pUserInfo.D_FreeSpace),
        SqlHelper.createSqlParameter("@USERDBUSEDSIZEMB_9002", SqlDbType.Int, pUserInfo.PrimaryDbSpaceUsedInMB),
        SqlHelper.createSqlParameter("@FRAMEWORK_VERSIONS_9002", SqlDbType.VarChar, 500,pUserInfo.FrameworkVersions),
        SqlHelper.createSqlParameter("@CLIENTINFO_9002", SqlDbType.Xml, pUserInfo.XmlData),
      };
      SqlHelper.ExecuteNonQuery("proc_T9002_WSUSERINFO_update_versions", param);
      // The id must be read only after ExecuteNonQuery, because it is an input/output parameter
      // that the procedure may set on first insert.
      pUserInfo.Id = (Guid) param[0].Value;
      // ChangedDate is set from the local clock, not from a value returned by the database.
      pUserInfo.ChangedDate = DateTime.Now;
      return true;
    }

    public bool WsUpdateDataSyncDate(WebServiceUserInfo pUserInfo) {
      SqlParameter[] param = new SqlParameter[] {
        SqlHelper.createSqlParameter("@ID_9002", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier,
          pUserInfo.Id),
        SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier,
          (pUserInfo.UserId == Guid.Empty) ? null :  pUserInfo.UserId),
        SqlHelper.createSqlParameter("@LOGIN_9002", SqlDbType.NVarChar, 50, pUserInfo.UserLogin),        
        SqlHelper.createSqlParameter("@LASTDATASYNC_9002", SqlDbType.DateTime, pUserInfo.LastSyncDate),
      };
      SqlHelper.ExecuteNonQuery("proc_T9002_WSUSERINFO_update_datasyncdate", param);
      pUserInfo.Id = (Guid) param[0].Value;
      pUserInfo.ChangedDate = DateTime.Now;
      return true;
    }

    public bool WsUpdateWinClientAssemblies(WebServiceUserInfo pUserInfo) {
      SqlParameter[] param = new SqlParameter[] {
        SqlHelper.createSqlParameter("@ID_9002", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier,
          pUserInfo.Id),
        SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier,
          (pUserInfo.UserId == Guid.Empty) ? null :  pUserInfo.UserId),
        SqlHelper.createSqlParameter("@LOGIN_9002", SqlDbType.NVarChar, 50, pUserInfo.UserLogin),        
        SqlHelper.createSqlParameter("@WINCLIENTASMBLIES_9002", SqlDbType.NText, 
          pUserInfo.WinClientAssemblies.Length+1, pUserInfo.WinClientAssemblies),
      };
      SqlHelper.ExecuteNonQuery("proc_T9002_WSUSERINFO_update_winclientassemblies", param);
      pUserInfo.Id = (Guid) param[0].Value;
      pUserInfo.ChangedDate = DateTime.Now;
      return true;
    }

    public bool WsValidateClient(SyncClient pClient) {
      // A client with an empty id passes validation without touching the database.
      if (pClient.Id.Equals(Guid.Empty)) {
        return true;
      }

      // FindClients returns null when nothing matches, so a non-null result always has at least
      // one row, and only the first row is used.
      DataRowCollection rows = FindClients(clientId: pClient.Id);
      if (rows != null) {
        DataRow row = rows[0];

        // Throws when the client id is already stored for a different user, so a client cannot
        // move from one user to another through this call.
        if (!pClient.UserId.Equals((Guid)row["ID_0090"])) {
          throw new Exception(String.Format("Client id '{0}' is already registered with User id '{1}' ({2}) and so it can't be re-registered with passed User id '{3}' ({4})!",
            pClient.Id, row["ID_0090"], row["LOGIN_0090"], pClient.UserId, pClient.UserLogin));
        }

        //bo#56532 - check sync to date
        DateTime syncEndDate = (row["SYNCTO_9501"] != DBNull.Value) ? DateTime.Parse(row["SYNCTO_9501"].ToString()) : DateTime.MaxValue;
        pClient.EnableSynchronization = ((syncEndDate >= DateTime.Now) && ((int)row["ENABLESYNC_9501"] != 0));
        //eo#56532

        if (row["LASTSYNCEXEC_9501"] != DBNull.Value) {
          // Execution and confirmation dates are only overwritten when the row has them; otherwise
          // the client keeps the values it came with.
          pClient.LastSyncExecutionDate = DateTime.Parse(row["LASTSYNCEXEC_9501"].ToString());
        }
        if (row["LASTSYNCCONFIRMED_9501"] != DBNull.Value) {
          pClient.LastSyncConfirmedDate = DateTime.Parse(row["LASTSYNCCONFIRMED_9501"].ToString());
        }
      }
      else {//save new
        SqlParameter[] param = new SqlParameter[] {
          SqlHelper.createSqlParameter("@ID_9501", SqlDbType.UniqueIdentifier, pClient.Id),
          SqlHelper.createSqlParameter("@LOGIN_0090", SqlDbType.NVarChar, 50, pClient.UserLogin),
          SqlHelper.createSqlParameter("@ID_0090", SqlDbType.UniqueIdentifier, pClient.UserId),
          SqlHelper.createSqlParameter("@ENABLESYNC_9501", SqlDbType.Int, pClient.EnableSynchronization ? 1:0)
        };
        // An unknown client is inserted with the caller's EnableSynchronization value sent as 1 or
        // 0.
        SqlHelper.ExecuteNonQuery("proc_T9501_CLIENT_save", param);
      }

      return true;
    }

    /// <summary>
    /// Each filter is added only when its id differs from Guid.Empty, so a call with no arguments
    /// lists clients with no id filters. Returns null instead of an empty collection when no rows
    /// come back.
    /// </summary>
    public static DataRowCollection FindClients(Guid clientId = default(Guid), Guid userId = default(Guid)) {
      //load clients
      List<SqlParameter> param = new List<SqlParameter>();
      if (clientId != default(Guid)) {
        param.Add(SqlHelper.createSqlParameter("@ID_9501", SqlDbType.UniqueIdentifier, clientId));
      }
      if (userId != default(Guid)) {
        param.Add(SqlHelper.createSqlParameter("@ID_0090", SqlDbType.UniqueIdentifier, userId));
      }

      DataSet ds = SqlHelper.ExecuteDataset("proc_T9501_CLIENT_find", param.ToArray());
      if (ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0) {
        return null;
      }

      return ds.Tables[0].Rows;
    }

    public List<WebServiceUserData> WsListUserData() {
      // Expects up to two result sets: user-data headers first, then their items.
      DataSet ds = SqlHelper.ExecuteDataset("proc_T9003_USERDATA_list", null);
      List<WebServiceUserData> res = new List<WebServiceUserData>();
      // A missing result gives an empty list, not null.
      if (ds == null || ds.Tables.Count == 0) {
        return res;
      }

      Dictionary<Guid, WebServiceUserData> dataDict = new Dictionary<Guid, WebServiceUserData>();
      foreach (DataRow dr in ds.Tables[0].Rows) {
        WebServiceUserData data = new TelsaVio.Core.Values.SystemInfoVO.WebServiceUserData();
        populateVO(data, dr);

        // Headers are indexed by id so that items can find their parent; if an id repeats, both
        // headers stay in res but items attach to the last one.
        dataDict[data.Id] = data; //save for later use with user data items
        res.Add(data);
      }

      if (ds.Tables.Count > 1) {//add items
        foreach (DataRow dr in ds.Tables[1].Rows) {
          WebServiceUserDataItem item = new WebServiceUserDataItem();
          populateItemVO(item, dr);

          // Each item is attached to its header through the item's UserDataId, read by
          // populateItemVO.
          WebServiceUserData uc = dataDict[item.UserDataId];
          if (uc != null) {
            uc.Items.Add(item);
          }
        }
      }

      return res;
    }

    /// <summary>
    /// Maps one item row. Column names are upper-cased; the id is cast to Int64 and the processed
    /// flag to Boolean, so those columns must come back as bigint and bit.
    /// </summary>
    private void populateItemVO(WebServiceUserDataItem vo, DataRow dr) {
      foreach (DataColumn column in dr.Table.Columns) {
        if (!dr[column].Equals(DBNull.Value)) {
          switch (column.ColumnName.ToUpper()) {
            case "ID_9005":
              vo.Id = (Int64)dr[column];
              break;
            case "ID_9003_USERDATA":
              vo.UserDataId = (Guid)dr[column];
              break;
            case "ID_0001_BE":
              vo.Id0001 = (Guid)dr[column];
              break;
            case "ID_0002_BETYPE":
              vo.BeType = int.Parse(dr[column].ToString());
              break;
            case "DATA_9005":
              vo.XmlData = dr[column].ToString();
              break;
            case "ADDDATE_9005":
              vo.AddDate = DateTime.Parse(dr[column].ToString());
              break;
            case "STATUS_9005":
              vo.Status = mapUserDataStatus(dr[column].ToString());
              break;
            case "PROCESSED_9005":
              vo.Processed = (Boolean)dr[column];
              break;
            case "PROCESSEDCOUNT_9005":
              vo.ProcessedCount = Int32.Parse(dr[column].ToString());
              break;
            case "PROCDATE_9005":
              vo.ProcessedDate = DateTime.Parse(dr[column].ToString());
              break;
            case "ERRMSG_9005":
              vo.ErrMsg = dr[column].ToString();
              break;
            case "DUPLICATESYNC":
              // The duplicate-sync column is passed through getDateTimeValue instead of being
              // parsed here.
              vo.DuplicateSync = getDateTimeValue(dr[column]); 
              break;
          }
        }
      }
    }

    /// <summary>
    /// Writes the header's status as upper-case text through mapUserDataStatusEnum, together with
    /// its processed count, to the set-processed procedure.
    /// </summary>
    public bool WsUserDataSetProcessedAndStatus(WebServiceUserData pData) {
      List<SqlParameter> param = new List<SqlParameter>();
      param.Add(SqlHelper.createSqlParameter("@ID_9003", SqlDbType.UniqueIdentifier, pData.Id));
      param.Add(SqlHelper.createSqlParameter("@STATUS_9003", SqlDbType.NVarChar, 20, getParameterValue(mapUserDataStatusEnum(pData.Status))));
      param.Add(SqlHelper.createSqlParameter("@PROCESSEDCOUNT_9003", SqlDbType.Int, getParameterValue(pData.ProcessedCount)));
      SqlHelper.ExecuteNonQuery("proc_T9003_USERDATA_set_PROCESSED", param);
      return true;
    }

    /// <summary>
    /// Removes all items belonging to the given header id in one procedure call.
    /// </summary>
    public void WebServiceUserDataDeleteItems(WebServiceUserData uc) {
      List<SqlParameter> param = new List<SqlParameter>();
      param.Add(SqlHelper.createSqlParameter("@ID_9003_USERDATA", SqlDbType.UniqueIdentifier, getParameterValue(uc.Id)));
      SqlHelper.ExecuteNonQuery("proc_T9005_USERDATAITEM_deleteItems", param.ToArray());
    }

    public void WebServiceUserDataAddItem(WebServiceUserDataItem item) {
      List<SqlParameter> param = new List<SqlParameter>();
      param.Add(SqlHelper.createSqlParameter("@ID_9003_USERDATA", SqlDbType.UniqueIdentifier, getParameterValue(item.UserDataId)));
      param.Add(SqlHelper.createSqlParameter("@ID_0002_BETYPE", SqlDbType.Int, item.BeType));
      param.Add(SqlHelper.createSqlParameter("@ID_0001_BE", SqlDbType.UniqueIdentifier, item.Id0001));
      // The XML is passed through getW3CCompliantXMLString before being sent as an XML parameter.
      param.Add(SqlHelper.createSqlParameter("@DATA_9005", SqlDbType.Xml, getW3CCompliantXMLString(item.XmlData)));
      param.Add(SqlHelper.createSqlParameter("@ID_9005", ParameterDirection.Output, SqlDbType.BigInt, item.Id));
      param.Add(SqlHelper.createSqlParameter("@ADDDATE_9005", ParameterDirection.Output, SqlDbType.DateTime, getParameterValue(item.AddDate)));
      // Sized to 7 characters, the length of the longest status text, "SUCCESS".
      param.Add(SqlHelper.createSqlParameter("@STATUS_9005", ParameterDirection.Output, SqlDbType.VarChar, 7, mapUserDataStatusEnum(item.Status)));
      SqlHelper.ExecuteNonQuery("proc_T9005_USERDATAITEM_Add", param);
      // Id, add date and status are read back by parameter name only after the procedure has run,
      // so the item gets the values the database assigned; the returned status text goes back
      // through mapUserDataStatus.
      item.Id = (Int64) param.Find(delegate(SqlParameter i) { return i.ParameterName == "@ID_9005"; }).Value;
      item.AddDate = (DateTime) param.Find(delegate(SqlParameter i) { return i.ParameterName == "@ADDDATE_9005"; }).Value;
      item.Status = mapUserDataStatus( (String) param.Find(delegate(SqlParameter i) { return i.ParameterName == "@STATUS_9005"; }).Value );
    }

    public bool WsUserDataSetExtracted(WebServiceUserData pData) {
      List<SqlParameter> param = new List<SqlParameter>();
      param.Add(SqlHelper.createSqlParameter("@ID_9003", SqlDbType.UniqueIdentifier, pData.Id));
      // Both extract fields are output parameters; after the call they overwrite the values held
      // in pData.
      param.Add(SqlHelper.createSqlParameter("@EXTRACTDATE_9003", ParameterDirection.Output, SqlDbType.DateTime, getParameterValue(pData.DateExtracted)));
      param.Add(SqlHelper.createSqlParameter("@ITEMSEXTRACTED_9003", ParameterDirection.Output, SqlDbType.Bit, getParameterValue(pData.ItemsExtracted)));
      SqlHelper.ExecuteNonQuery("proc_T9003_USERDATA_set_EXTRACTED", param.ToArray());
      pData.DateExtracted = (DateTime) param.Find(delegate(SqlParameter i) { return i.ParameterName == "@EXTRACTDATE_9003"; }).Value;
      pData.ItemsExtracted = (Boolean) param.Find(delegate(SqlParameter i) { return i.ParameterName == "@ITEMSEXTRACTED_9003"; }).Value;
      return true;
    }

    /// <summary>
    /// Sends the item's status text, error message and processed count, keyed by the item's bigint
    /// id.
    /// </summary>
    public void WsUserDataSetItemProcessedAndStatus(WebServiceUserDataItem pData) {
      List<SqlParameter> param = new List<SqlParameter>();
      param.Add(SqlHelper.createSqlParameter("@ID_9005", SqlDbType.BigInt, pData.Id));
      param.Add(SqlHelper.createSqlParameter("@STATUS_9005", SqlDbType.NVarChar, 20, 
        getParameterValue(mapUserDataStatusEnum(pData.Status))));
      param.Add(SqlHelper.createSqlParameter("@ERRMSG_9005", SqlDbType.NVarChar, -1, getParameterValue(pData.ErrMsg)));
      param.Add(SqlHelper.createSqlParameter("@PROCESSEDCOUNT_9005", SqlDbType.Int, getParameterValue(pData.ProcessedCount)));
      SqlHelper.ExecuteNonQuery("proc_T9005_USERDATAITEM_set_PROCESSED", param);
    }

    /// <summary>
    /// Returns info built from the first row the procedure returns for the user's id, or null when
    /// none exists.
    /// </summary>
    public WebServiceUserInfo WsUserInfoFindForUser(UserVO pUser) {
      SqlParameter[] param = new SqlParameter[] {
        SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, pUser.Id)
      };
      DataSet ds = SqlHelper.ExecuteDataset(
        "proc_T9002_WSUSERINFO_find_for_User", param);

      if (ds.Tables[0].Rows.Count == 0) {
        return null;
      }

      WebServiceUserInfo vo = new TelsaVio.Core.Values.SystemInfoVO.WebServiceUserInfo();
      this.populateVO(vo, ds.Tables[0].Rows[0]);

      return vo;
    }

    /// <summary>
    /// Maps one user-info row; dr.IsNull skips null columns, so unset properties keep their
    /// defaults, and column names are upper-cased before matching.
    /// </summary>
    private void populateVO(WebServiceUserInfo vo, DataRow dr) {
      foreach (DataColumn column in dr.Table.Columns) {
        if (!dr.IsNull(column)) {
          switch (column.ColumnName.ToUpper()) {
            case "ID_9002":
              vo.Id = (Guid)dr[column];
              break;
            case "ID_0090_USER":
              vo.UserId = (Guid)dr[column];
              break;
            case "LOGIN_9002":
              vo.UserLogin = dr[column].ToString();
              break;
            case "WINCLIENTVERSION_9002":
              vo.WinClientVersion = dr[column].ToString();
              break;
            case "DBVERSION_9002":
              vo.DatabaseVersion = dr[column].ToString();
              break;
            case "LASTDATASYNC_9002":
              // The null check was already done by IsNull above, so in practice each date is
              // parsed from its text.
              vo.LastSyncDate = dr[column].Equals(DBNull.Value) ? DateTime.MinValue : DateTime.Parse(dr[column].ToString());
              break;
            case "LASTWINCLIENTDL_9002":
              vo.LastWinClientDownloadDate = dr[column].Equals(DBNull.Value) ? DateTime.MinValue : DateTime.Parse(dr[column].ToString());
              break;
            case "CHANGEDATE_9002":
              vo.ChangedDate = dr[column].Equals(DBNull.Value) ? DateTime.MinValue : DateTime.Parse(dr[column].ToString());
              break;
            case "WINCLIENTASMBLIES_9002":
              vo.WinClientAssemblies = dr[column].ToString();
              break;
            case "DATAVERSION_9002":
              vo.DataVersion = dr[column].ToString();
              break;
            case "DATATERITORY_9002":
              vo.DataTeritory = dr[column].ToString();
              break;
            case "USERDBSIZE_9002":
              vo.UserDbSize = dr[column].ToString();
              break;
            case "USERDBLOGSIZE_9002":
              vo.UserDbLogSize = dr[column].ToString();
              break;
            case "C_FREESPACE_9002":
              vo.C_FreeSpace = dr[column].ToString();
              break;
            case "D_FREESPACE_9002":
              vo.D_FreeSpace = dr[column].ToString();
              break;
          }
        }
      }
    }
    #endregion

    /// <summary>
    /// Reads the hidden-types key directly. A missing or empty value returns null, otherwise the
    /// ids are split on ',' or ';' in the same way as in loadValues.
    /// </summary>
    public List<Guid> LoadExpenseDiaryHiddenTypes() {
      var hiddenTypesStr = findValue("ED_HIDDENTYPES");
      if (hiddenTypesStr == null) {
        return null;
      }

      if (string.IsNullOrEmpty(hiddenTypesStr)) {
        return null;
      }

      var ids = new List<Guid>();
      foreach (string s in hiddenTypesStr.Split(new[] { ',', ';' })) {
        // Any piece that is not a GUID throws; there is no per-item try here.
        ids.Add(new Guid(s));
      }
      return ids;
    }

    public string GetSqlServerVersion() {
      // Returns the server's @@version text as a single string.
      return (string)SqlHelper.ExecuteScalar("select @@version", null);
    }

    public void GetDbInfo(string dbName, out int dataFileSize, out int logFileSize, 
      out DateTime createDate, out DateTime releaseDate) {

      // A null or empty name falls back to the configured application database.
      if (string.IsNullOrEmpty(dbName)) {
        dbName = DataCFG.SqlDatabase;
      }

      // Sizes start at -1, so a size that no returned file sets stays -1 in the result.
      dataFileSize = -1;
      logFileSize = -1;
      //get data and log file sizes
      var ds = SqlHelper.ExecuteDataset(string.Format(
        @"use {0}
                    exec sp_helpfile", "[" + dbName.Replace("]", "]]") + "]"), null);
      // Fewer than two file rows is treated as failure, since the method expects at least one data
      // file and one log file.
      if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count < 2) {
        throw new BaseException("Can't retrieve info about database: " + dbName);
      }

      foreach (DataRow dr in ds.Tables[0].Rows) {
        var fileName = (string) dr["filename"];
        // Sizes arrive as text such as "10240 KB"; the suffix is removed and the number divided by
        // 1024 with integer division, so "10240 KB" gives 10 MB and "1536 KB" gives 1.
        var size = Convert.ToInt32(((string)dr["size"]).Replace("KB", "").Trim()) / 1024;
        // A file with the .mdf extension counts as the data file; every other file counts as log,
        // and when there are several, the last one read wins.
        if (System.IO.Path.GetExtension(fileName).ToLowerInvariant() == ".mdf") {
          dataFileSize = size;
        } else {
          logFileSize = size;
        }
      }

      //get created date
      var val = SqlHelper.ExecuteScalar(
          @"select create_date from sys.databases where [name] = @dbName",
          new SqlParameter[] { SqlHelper.createSqlParameter("@dbName", SqlDbType.NVarChar, 128, dbName) });
      // The create_date query result goes into createDate and the last-backup query result goes
      // into releaseDate; the out parameters are filled in that order.
      createDate = (val == null || val == DBNull.Value)
        ? DateTime.MinValue
        : (DateTime)val;

      //get release date - date of last backup of that database
      val = SqlHelper.ExecuteScalar(
          @"select max(backup_finish_date) from msdb.dbo.backupset where database_name = @dbName",
          new SqlParameter[] { SqlHelper.createSqlParameter("@dbName", SqlDbType.NVarChar, 128, dbName) });
      // The latest backup finish date becomes releaseDate, and a database with no backup history
      // gives DateTime.MinValue.
      releaseDate = (val == DBNull.Value)
        ? DateTime.MinValue
        : (DateTime)val;
    }
  }
}
