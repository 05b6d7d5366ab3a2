/*
 * Holds system-wide settings and status values for one installation, plus nested carriers for
 * web-service user data, log entries, client environment reports and sync clients. Most members
 * are plain settable properties, and their initializers supply the value until something assigns
 * one. Most collections start empty so callers can add without a null check, but Cultures,
 * ED_HiddenTypes and DynamicProfiles_Modules start null. The territory is stored as a two-letter
 * code in DataTeritory, and Teritory and DataTerritoryFromTeritories convert between that code and
 * the Teritories enum. ExportFolder keeps its raw text and expands environment variables each time
 * it is read.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Data;
using System.IO.Compression;
using System.Runtime.Serialization;
using welvolor.dalnetix.Core.Values;
using Dalnetix.Core.Dto;
using Newtonsoft.Json;

#endregion

namespace TelsaVio.Core.Values;

public class SystemInfoVO : BaseVO
{
    /// <summary>
    /// A key/value pair with its own Id. A new Guid is generated for each instance, and Key and
    /// Value start as empty strings rather than null.
    /// </summary>
    public class ValuesData
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public string Key { get; set; } = "";
        public string Value { get; set; } = "";
    }

    /// <summary>
    /// Carries a user's payload (DataC bytes, a value object, an optional DataSet and schema text),
    /// its processing state, and the WebServiceUserDataItem entries held in Items.
    /// </summary>
    public class WebServiceUserData
    {
        /// <summary>
        /// Stored as a byte, with every number given explicitly, so reordering members does not
        /// change their values. Unkown is 0, which means a field of this type that was never
        /// assigned reads as Unkown.
        /// </summary>
        public enum UserDataStatus : byte
        {
            New = 1,
            Success = 2,
            Error = 3,
            Unkown = 0,
            Ignore = 4,
            Started = 5
        }

        /// <summary>
        /// Each instance gets a new Id, while UserId and DateExtracted start at Guid.Empty and
        /// DateTime.MinValue, values code can test to see that they were never set.
        /// </summary>
        public Guid Id { get; set; } = Guid.NewGuid();
        public Guid UserId { get; set; } = Guid.Empty;
        public DateTime DateExtracted { get; set; } = DateTime.MinValue;
        public List<WebServiceUserDataItem> Items { get; set; } = [];

        /// <summary>
        /// Leaves DataC, ValueObject, OriginalDataset and Schema null; Items still starts as an
        /// empty list.
        /// </summary>
        public WebServiceUserData()
        {
        }

        /// <summary>
        /// Sets only the owner and the payload. Status has no initializer, so it stays at 0
        /// (Unkown) rather than New, and AddDate stays DateTime.MinValue.
        /// </summary>
        public WebServiceUserData(Guid pUserId, IValueObject pValueObject, byte[] pDataC)
        {
            UserId = pUserId;
            ValueObject = pValueObject;
            DataC = pDataC;
        }

        public byte[] DataC { get; set; }
        public IValueObject ValueObject { get; set; }

        public int BeType { get; set; }

        public DateTime AddDate { get; set; }

        public bool Processed { get; set; }

        public UserDataStatus Status { get; set; }

        public int ProcessedCount { get; set; }

        public bool ItemsExtracted { get; set; }
        public DataSet OriginalDataset { get; set; }
        public string Schema { get; set; }

        #region nedant

        /// <summary>
        /// One entry belonging to a WebServiceUserData, linked back through UserDataId. Unlike its
        /// parent, its Status starts as New. Id is a long with no initializer, so it is 0 until
        /// assigned. ErrMsg and Exception sit beside the processing fields to record a failure as
        /// text and as the exception object.
        /// </summary>
        public class WebServiceUserDataItem
        {
            public long Id { get; set; }
            public Guid UserDataId { get; set; }
            public Guid Id0001 { get; set; }
            public int BeType { get; set; }
            public string XmlData { get; set; }
            public DateTime AddDate { get; set; }

            public bool Processed { get; set; }

            public DateTime ProcessedDate { get; set; }

            public int ProcessedCount { get; set; }

            public string ErrMsg { get; set; }
            public UserDataStatus Status { get; set; } = UserDataStatus.New;
            public DataSet DataSet { get; set; }
            public Exception Exception { get; set; }

            public DateTime? DuplicateSync { get; set; }
        }

        #endregion
    }
    
    
    /// <summary>
    /// Records a user, token, component and method, with free-form Data, a count in Cnt and a Key.
    /// Each instance gets a new Id, and the strings start empty rather than null.
    /// </summary>
    public class WebServiceLogEntry
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public Guid UserId { get; set; } = Guid.Empty;
        public string UserLogin { get; set; } = "";
        public Guid TokenId { get; set; } = Guid.Empty;
        public string Component { get; set; } = "";
        public string Method { get; set; } = "";
        public string Data { get; set; } = "";

        public int Cnt { get; set; }
        public string Key { get; set; } = "";
    }
    
    /// <summary>
    /// Reports a user's client environment: versions, database sizes, free disk space and sync
    /// dates. Sizes and free space are kept as strings, while PrimaryDbSpaceUsedInMB is an integer.
    /// The dates start at DateTime.MinValue, and FrameworkVersions and XmlData stay null until set.
    /// </summary>
    public class WebServiceUserInfo
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public Guid UserId { get; set; } = Guid.Empty;
        public string UserLogin { get; set; } = "";
        public string WinClientVersion { get; set; } = "";
        public string WinClientAssemblies { get; set; } = "";
        public string DatabaseVersion { get; set; } = "";
        public string DataVersion { get; set; } = "";
        public string DataTeritory { get; set; } = "";
        public string UserDbSize { get; set; } = string.Empty;
        public string UserDbLogSize { get; set; } = string.Empty;
        public string C_FreeSpace { get; set; } = string.Empty;
        public string D_FreeSpace { get; set; } = string.Empty;
        public int PrimaryDbSpaceUsedInMB { get; set; }
        public DateTime LastSyncDate { get; set; } = DateTime.MinValue;

        public DateTime LastWinClientDownloadDate { get; set; } = DateTime.MinValue;

        public DateTime ChangedDate { get; set; } = DateTime.MinValue;

        public string FrameworkVersions { get; set; }
        public string XmlData { get; set; }
    }

    /// <summary>
    /// Unlike the other nested classes, Id starts at Guid.Empty instead of a new Guid. A client
    /// therefore has no identity until the three-argument constructor or a setter supplies one.
    /// </summary>
    public class SyncClient
    {

        public Guid Id { get; set; } = Guid.Empty;
        public Guid UserId { get; set; } = Guid.Empty;
        public string UserLogin { get; set; } = "";
        public DateTime LastSyncExecutionDate { get; set; } = DateTime.MinValue;
        public DateTime LastSyncConfirmedDate { get; set; } = DateTime.MinValue;

        public SyncClient()
        {
        }

        public SyncClient(Guid pId, Guid pUserId, string pUserLogin)
        {
            Id = pId;
            UserId = pUserId;
            UserLogin = pUserLogin;
        }


        /// <summary>
        /// Defaults to false, so synchronization is off for a new client until it is set.
        /// </summary>
        public bool EnableSynchronization { get; set; }
    }

    /// <summary>
    /// These are compile-time constants, so their values are copied into every assembly that uses
    /// them. Changing one only takes effect in a caller after that caller is rebuilt.
    /// </summary>
    public const string ClientIdKey = "CLIENT_ID";
    public const string AutoRestartTokenKey = "AUTORESTART_TOKEN";
    public const string LogoutRestartToken = "LOGOUT";
    public const string MonitorBeChangesKey = "MONITOR_BE_CHANGES";
    public const string RemoteExportFolderKey = "REMOTE_EXPORT_FOLDER";
    public const string LastProcessedSyncKey = "LAST_PROCESSED_SYNC";

    /// <summary>
    /// Custom format with a 24-hour clock that keeps minutes and drops seconds; 2:15:40 PM prints
    /// as 14:15 after the date part.
    /// </summary>
    public const string DateTimeFormat = "yyyy-MM-dd HH:mm";

    

    /// <summary>
    /// Byte-backed. Czech is 1, and the next five count up implicitly to Hungary = 6. Uknown is
    /// pinned to 0 and Domestic to 7. Domestic has no two-letter code in either conversion below.
    /// </summary>
    public enum Teritories : byte
    {
        Czech = 1,
        Slovakia,
       Poland,
       Romania,
       Russia,
       Hungary,
       
        Uknown = 0,
        Domestic = 7
    }

    public int DatabaseVersion { get; set; }
    public int DatabaseSyncCompatibleVersion { get; set; }
    public int PrimaryDbSpaceUsedInMB { get; set; }

    public string PrimaryDbFileSize { get; set; } = "";
    public string LogDBFileSize { get; set; } = "";

    public int DataVersion { get; set; }
    public int SalesDbVersion { get; set; }

    /// <summary>
    /// The two-letter code read by Teritory. The default "??" matches no case, so an instance whose
    /// code was never set reports Teritories.Uknown.
    /// </summary>
    public string DataTeritory { get; set; } = "??";

    /// <summary>
    /// Maps DataTeritory with an exact, case-sensitive match on six codes. Any other value,
    /// including "cz", "??" or null, falls through to Uknown. This getter never returns Domestic.
    /// </summary>
    public Teritories Teritory
    {
        get
        {
            var teritory = Teritories.Uknown;
            switch (DataTeritory)
            {
                case "CZ" :
                    teritory = Teritories.Czech;
                    break;
                case "SK":
                    teritory = Teritories.Slovakia;
                    break;
                case "PL":
                    teritory = Teritories.Poland;
                    break;
                case "RO":
                    teritory = Teritories.Romania;
                    break;
                case "RU":
                    teritory = Teritories.Russia;
                    break;
                case "HU":
                    teritory = Teritories.Hungary;
                    break;
                
            }                                                                        
            return teritory;
        }
    }

    /// <summary>
    /// The reverse of Teritory: Poland gives "PL", which Teritory maps back to Poland. Uknown,
    /// Domestic and any other byte value match no case and return the empty string.
    /// </summary>
    public static string DataTerritoryFromTeritories(Teritories pTeritory)
    {
        var t = "";
        switch (pTeritory)
        {
            case Teritories.Czech:
                t = "CZ";
                break;
            case Teritories.Slovakia:
                t = "SK";
                break;
            case Teritories.Poland:
                t = "PL";
                break;
            case Teritories.Romania:
                t = "RO";
                break;
            case Teritories.Russia:
                t = "RU";
                break;
            case Teritories.Hungary:
                t = "HU";
                break;
        }
        return t;
    }

  
    public int ShowPeriodsInHistory { get; set; }
    public int ShowPeriodsInFuture { get; set; }

    public bool ShowPivotTableExport { get; set; }

  
    public bool ED_PL_Customisation { get; set; }

    public bool ShowReportValidityInWinClient { get; set; }

    public bool ShowReviewAllCommand { get; set; }

    public string TrackingSystemMonthlyWarning { get; set; }

    public bool ED_CREATE_MIRROR_INCOME { get; set; }

    public string ED_MIRROR_INCOME_TYPE { get; set; }

    public bool ED_ShowPaymentType { get; set; }

    public string ED_DefaultPaymentType { get; set; }

    public bool ED_ShowDueDate { get; set; }

    public bool ED_ShowInvoiceNumber { get; set; }

    /// <summary>
    /// Has no initializer, so it stays null until assigned, unlike most lists in this class;
    /// readers must allow for null.
    /// </summary>
    public List<Guid> ED_HiddenTypes { get; set; }
   
    public bool ED_ExportPaidVisa { get; set; }
    public bool ED_ExportTargetDetails { get; set; }

    public string AdminPwd { set; get; }  = "ADMIN_PASSWORD_PLACEHOLDER";

    public int DefaultActivityTimerange { get; set; }

    public bool Planner_Check_CR_Complete { get; set; }

    public bool TM_AddAlsoAM { get; set; }

    /// <summary>
    /// Defaults to true, as do ShowErrorMessage and several Show_, Planner_ and ORG_STRUCT_ flags
    /// below, so a new instance has them switched on.
    /// </summary>
    public bool EnableExport { get; set; } = true;

    /// <summary>
    /// ClientId and DbOwnerId start at Guid.Empty. ClientId is independent of the string
    /// AppClientId, and nothing in this class keeps the two in step.
    /// </summary>
    public Guid ClientId { get; set; } = Guid.Empty;
    public Guid DbOwnerId { get; set; } = Guid.Empty;
    
    public bool ShowErrorMessage { get; set; } = true;

    public string TestServerHostnames { get; set; } = "";
    public string LifeServerHostnames { get; set; } = "";

    public string HotlineEmail { get; set; } = "";

    public string SegementatorRDL { get; set; } = "";

    public int HPDashBoardPanelColumnCount { get; set; } = 2;

    public bool Show_ContactHours { get; set; } 

    public bool ShowWarehouse { get; set; }  
    
    /// <summary>
    /// Null until assigned, like ED_HiddenTypes and DynamicProfiles_Modules.
    /// </summary>
    public List<System.Globalization.CultureInfo> Cultures { get; set; }

    public DateTime PlannerMinDate { get; set; } = DateTime.MinValue;

    public bool Show_ExternalTools { get; set; } = true;

    public bool Show_Planner_MultiDoubleVisit { get; set; } = true;

    public bool Show_PersonalNotes { get; set; } = true;


    public List<string> DynamicProfiles_Modules { get; set; }

    public string DefaultActivityType { get; set; } = "";

    public bool ED_EllWeb_DisableCarExpensesEditation { get; set; }

    public List<Guid> ExpenseTypesForManagersIdList { get; set; } = new();

    public bool ReviewAllForApprovedOnly { get; set; } = true;

    public bool ShowNewContractsNotification { get; set; }

    public bool ED_ExportGroupByTypes { get; set; }

    public bool MainSearch_ShowSendEmails { get; set; }

    public string GenerationInfoFormat { get; set; } = "";

    public bool ED_ExportOrgUnit { get; set; }

    public bool ED_ExportCCName { get; set; }

    public bool ED_ExportCCGroup { get; set; }

    public bool CR_ShowWarehouseTransfer { get; set; }

    public string ED_CarExpensesList  { get; set; } = string.Empty;

    public bool Use_LastUsedDFGroup { get; set; }

    /// <summary>
    /// Keys are compared with the default ordinal, case-sensitive string comparer, so "Fuel" and
    /// "fuel" are separate entries.
    /// </summary>
    public Dictionary<string, string> ED_PreselectedCCtypeForExpType { get; set; } = new();

    public bool ED_ElWeb_ShowInvoiceNo { get; set; }

    public List<string> ED_ExpInc_ExcludeFromBalanceList { get; set; } = new();

    public bool Planner_OutlookExport { get; set; }

    public bool ED_ExportTrackingDiary { get; set; }

    public bool ORG_STRUCT_ShowPersonType { get; set; } = true;

    /// <summary>
    /// A list of pairs rather than a dictionary, so one key may appear several times, and finding a
    /// key means scanning the whole list.
    /// </summary>
    public List<KeyValuePair<string, string>> ED_ExpInc_excludeForPersonType { get; set; } = new();

    public bool Notification_NewDoubleVisit { get; set; }

    public bool ED_PaymentTypeVisibleInGrid { get; set; }

    public bool ED_ExportPaymentTypeColumn { get; set; }

    public bool ED_ShowInvoiceNumberOnCASH { get; set; }

    public bool ELWEB_ShowApprovedColumn { get; set; }

    public string ED_DefaultExpenseType { get; set; } = "";

    public string ED_DefaultIncomeType { get; set; } = "";

    public bool ED_ShowGeoUnit { get; set; }

    public bool ED_ExportInvoiceNumberColumn { get; set; }

    public bool Planner_ShowOnToolBar_Print { get; set; } = true;

    public bool ORG_STRUCT_ShowCarLicence { get; set; } = true;

    public bool ED_ExportCarSorderColumn { get; set; }

    public bool ED_ExportCarPlateColumn { get; set; }

    public bool ED_ExportCarTypeColumn { get; set; }

    public bool Planner_ShowActTypeSelectorInGeneralEvent { get; set; } = true;

    public bool ElWeb_ExcelExportInWinclientFormatEnabled { get; set; }

    public bool EncryptExportFolder { get; set; }

    public Dictionary<string, string> ELWEB_Helios_PersNum_Pairs { get; set; } = new();

    public int CR_MaxVisitCount { get; set; } = 10;

    public List<string> UserTypeKeys { get; set; } = new();

    public List<KeyValuePair<string, string>> ED_MandatoryTargetForExpTypeAndCCType { get; set; } = new();

    public bool CreateExportFolder { get; set; }

    public List<string> OrgStruct_UnExpanded_nodes { get; set; } = [];

    /// <summary>
    /// Starts at DateTime.MinValue, which is earlier than any real timestamp it could be compared
    /// against.
    /// </summary>
    public DateTime Notification_NewDoubleVisit_LastCheck { get; set; } = DateTime.MinValue;
    
    /// <summary>
    /// Raw, unexpanded text behind ExportFolder.
    /// </summary>
    private string _exportFolder;
  
    /// <summary>
    /// Every read calls Environment.ExpandEnvironmentVariables on the stored text, so a value such
    /// as %TEMP%\Export resolves against the current environment each time. Variables that are not
    /// defined are left as written, and null stays null. Reading the value and setting it back
    /// stores the expanded form in place of the original text.
    /// </summary>
    public string ExportFolder
    {
        get => _exportFolder != null ? Environment.ExpandEnvironmentVariables(_exportFolder): null;
        set => _exportFolder = value;
    }

  

    /// <summary>
    /// Unlike ExportFolder, LocalExportFolder and RemoteExportFolder return their text exactly as
    /// set, with no expansion.
    /// </summary>
    public string LocalExportFolder { get; set; }

    public string RemoteExportFolder { get; set; }

    public bool Planner_ShowTransferOrders { get; set; }

    public int TM_ShowSummaryBasedOnRowCount { get; set; } = 1000;

    public bool UseOneStepDataCheck { get; set; }

    public Dictionary<string, string> ELWEB_Helios_SectionNumberMapping { get; set; } = new();

    public List<string> ED_DisableGeoUnitComboByExpenseType { get; set; } = new();

    public bool ED_IsGeounitMandatory { get; set; } = true;

    public string ElWeb_ExcelExportInWinclientFormatFolder { get; set; } = "";

    public int ClientDatasetSize { get; set; }

    public bool InstitutionPrioritized { get; set; }

    public bool HomepageActivityCount { get; set; }
    public bool DataOwnerCheck { get; set; }

    public string AppClientId { get; set; }
    public string AutoRestartToken { get; set; }
}
