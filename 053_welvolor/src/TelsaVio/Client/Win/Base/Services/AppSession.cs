/*
 * Holds the Windows client's per-process session: the logged-in and impersonated users, system
 * values, module settings and many lazily loaded, user-specific lists such as search
 * configurations, profiles, report lists and state-filtered type lists. InitInstanceAppSession
 * creates the single instance and runs Initialize, which loads system values, sets up the app info
 * provider and installs the loader delegates that the lazy properties and the background Reload
 * call. Most lists are built for DataOwnerUser on first read and then cached. RefreshStaticData
 * clears or reloads many of them after an import and refills them on a background worker. Dynamic
 * profile recalculation runs on thread pool threads, coordinated by pending flags and two locks.
 * GetClientInfoMessage gathers machine, database and runtime details into a diagnostic message.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Threading;
using System.Windows;
using Welvolor.Dalnetix.Common;
using PRIVONOR.Configuration;
using PRIVONOR.Configuration.ApplicationInfo;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.Finance.Contract;
using welvolor.dalnetix.Core.Objects.Finance.Contract.StaticLists;
using welvolor.dalnetix.Core.Objects.G2NDiscount;
using welvolor.dalnetix.Core.Objects.Report;
using welvolor.dalnetix.Core.Objects.SearchConfig;
using welvolor.dalnetix.Core.Objects.StateMachine;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Objects.TransferOrders;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.G2NDiscount;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using welvolor.dalnetix.Core.Values.Report;
using welvolor.dalnetix.Core.Values.SearchConfig;
using welvolor.dalnetix.Core.Values.TransferOrder;
using dalnetix.Core.Objects.Warehouse.StaticLists;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Settings;
using Dalnetix.Contract.Service.Contract;
using Dalnetix.Contract.Service.Contract.Dto;
using Dalnetix.Core;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.GrossToNet.Contract;
using Dalnetix.Tools.Service.Contract;
using Seltevan.Common.Utils;
using TelsaVio.Communication.Messages.Client.Win;
using TelsaVio.Config;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.Report;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.Contract;
using TelsaVio.Core.Values.Report;
using TelsaVio.Data.Sql;
using TelsaVio.Shared;
using Infragistics.Win.UltraWinToolbars;
using Microsoft.Data.SqlClient;
using Microsoft.Win32;
using Serilog;

namespace TelsaVio.Client.Win.Base.Services
{
    public class AppSession : IAppSession
    {
        /// <summary>
        /// Lock shared by Initialize, SearchConfigs, the delegate-backed caches (profiles, promoted
        /// products, system messages), FilterByTag and Reload. A getter waiting on it sees the
        /// value that a concurrent Reload stored, instead of loading it again.
        /// </summary>
        private readonly object _init = new object();

        /// <summary>
        /// Receives each ExpenseDiaryContentChanged event once Initialize has subscribed.
        /// Recalculate runs on whichever thread raised the event.
        /// </summary>
        private readonly ExpenseDiaryRecalc recalc = new ExpenseDiaryRecalc();

        /// <summary>
        /// Dynamic field groups, with items and without values, for persons and institutions. They
        /// are filled on the first read of the matching property and kept for the process lifetime;
        /// RefreshStaticData does not clear them.
        /// </summary>
        private List<DynFldGroupVO> _dynFldGroupsForPersonList;
        private List<DynFldGroupVO> _dynFldGroupsForInstitutionList;

        private static readonly ILogger Log = Serilog.Log.ForContext<AppSession>();

        /// <summary>
        /// Grid configurations per org-unit kind. RefreshStaticData clears them and the next read
        /// rebuilds them.
        /// </summary>
        private List<SearchConfigOrgUnitVO> _TMGridConfigsInstitution;
        private List<SearchConfigOrgUnitVO> _TMGridConfigsPerson;
        /// <summary>
        /// Built by _loadSearchConfigs. Null means the list is loaded on the next read, which is
        /// what ResetSearchConfigs relies on.
        /// </summary>
        private List<SearchConfigVO> _searchConfigs;

        /// <summary>
        /// Computed once per process by RunAgainstServerDb. Because it is static, every instance
        /// shares it.
        /// </summary>
        private static bool? _runAgainstServerDb;

        /// <summary>
        /// The session that static code such as showErrorMessage uses. InitInstanceAppSession sets
        /// it before Initialize runs, so code called during initialization can already reach it.
        /// </summary>
        public static AppSession Instance;


        #region Report

        /// <summary>
        /// Both are set by InitializeReports and stay null until it has run. getLocalRSReportByRDL
        /// and GetLocalRSReportByRDL read Reports, so they need InitializeReports to have run
        /// first.
        /// </summary>
        public RSReportManagerBO ReportManager { get; private set; }
        public RSReportsVO Reports { get; private set; }

        #endregion

        #region Orders related

        /// <summary>
        /// Created lazily by the StateMachine property for whoever is the data owner at first
        /// access.
        /// </summary>
        private StateMachineBO _stateMachine;

        #endregion

        /// <summary>
        /// Null until the first read of ShowTooltipsOnGrid loads the stored user setting.
        /// </summary>
        private bool? _showTooltipsOnGrid;

        public string LastCertificatePassword { get; set; }

        /// <summary>
        /// Reads the user setting once and caches it. A missing or unparseable value counts as
        /// true: "False" gives false, while "" or "no" gives true. Setting the property updates the
        /// cache and writes the value back as "True" or "False" under the same key.
        /// </summary>
        public bool ShowTooltipsOnGrid
        {
            get
            {
                if(!_showTooltipsOnGrid.HasValue)
                {
                    var winTooltipsForGrids = WinClientUserSetting.GetWinClientUserSetting("Controls\\MultiSortGridCTRL\\Tooltip.Show");
                    if(!string.IsNullOrEmpty(winTooltipsForGrids) && bool.TryParse(winTooltipsForGrids, out var showTooltipsOnGrid))
                        _showTooltipsOnGrid = showTooltipsOnGrid;
                    else
                        _showTooltipsOnGrid = true;
                }
                return _showTooltipsOnGrid.Value;
            }
            set
            {
                _showTooltipsOnGrid = value;
                WinClientUserSetting.UpdateWinClientUserSetting("Controls\\MultiSortGridCTRL\\Tooltip.Show", value.ToString());
            }
        }

        /// <summary>
        /// Never reassigned. Login state lives inside this object, which CurrentUserName checks
        /// through IsNew.
        /// </summary>
        public UserBO CurrentUser { get; } = new UserBO();

        public static Icon Icon { get; set; }


        /// <summary>
        /// Loaded by loadBaseSystemValues at the start of Initialize. The members that read
        /// SystemInfo.Values expect that load to have happened.
        /// </summary>
        public SystemInfoBO SystemInfo { get; } = new SystemInfoBO();


        #region private helpers

        /// <summary>
        /// Runs from InitInstanceAppSession, under _init. Order matters here. System values and
        /// AppClientId come first, because MobileProxy.Init at the end reads AppClientId and
        /// MobileWebUrl. The loader delegates must be assigned before any lazy property or Reload
        /// invokes them, since calling an unassigned delegate throws. WPF allows OverrideMetadata
        /// for FrameworkElement only once per type in a process, which is another reason this must
        /// run only once.
        /// </summary>
        private void Initialize()
        {
            lock (_init)
            {
                loadBaseSystemValues();

                Configurelogger();

                // The loaders capture only this session. They query for whatever DataOwnerUser is
                // at the time they run, not at the time they are assigned.
                _loadInstitutionProfiles = () =>
                {
                    return DynFldGroupBO.GetTree(DataOwnerUser.Values, new InstitutionVO());
                };
                _loadPromoProducts = () =>
                {
                    return PromoGroupBO.GetPromotedProducts(DataOwnerUser.Values, this.GetModuleSetting<SalesDataModuleSetting>().PromoProductGroupTypes);
                };
                _loadPersonProfiles = () =>
                {
                    return DynFldGroupBO.GetTree(DataOwnerUser.Values, new PersonVO());
                };

                _loadSystemMessages = () =>
                {
                    return HPSystemMessagesBO.findForUser(DataOwnerUser.Values);
                };

                // Besides returning the list, this loader sets G2NTypesForSearchConfig when the
                // user may view gross-to-net data. It maps each configured discount-type key to
                // its static-list item. Without that right, the property keeps its previous value.
                _loadSearchConfigs = () =>
                {
                    // When the contract setting asks for amounts only, the current and historical
                    // allocated cost centers are passed; otherwise both arguments are null.
                    bool displayGridOnlyInAmounts =
                        this.GetModuleSettingDto<ContractModuleSettingDto>()
                            .DisplayGridOnlyInAmounts;
                    if (IsUserInRole(SectionType.GrossToNet, ActionType.View))
                    {
                        var service = Locator.Get<IG2NLocal>("G2NLocal");
                        G2NTypesForSearchConfig = service.GetG2NModuleSettings().DiscountType_G2NColumnMapping.ToDictionary(x => (TypeVO)G2NDiscountTypeSL.Instance.GetItemByKey(x.Key), x => x.Value);
                    }
                    // The culture argument is the first two characters of AppCulture, so "de-AT"
                    // gives "de"; a culture string shorter than two characters throws here. The
                    // distributor list is passed only with the Distributors InSearchConfig right.
                    return SearchConfigBO.List(DataOwnerUser.Values, DynFldGroupsForPersonList, DynFldGroupsForInstitutionList,
                        ClientWinCFG.AppCulture.Substring(0, 2), TransferOrderStatesByRight, COFieldSL.Instance.List,
                        ContractStatesByRight, displayGridOnlyInAmounts ? DataOwnerUser.Values.AllocatedCostCenters : null,
                        displayGridOnlyInAmounts ? DataOwnerUser.Values.HistoricalAllocatedCostCenters : null,
                        this.GetModuleSetting<TransferOrdersModuleSetting>(),
                        IsUserInRole(SectionType.Distributors, ActionType.InSearchConfig) ? DistributorSL.Instance.List : null, G2NTypesForSearchConfig,
                        SearchConfigBannedFields, UserProfileRightBO.ListProfilesForUser(DataOwnerUser,DataOwnerUser.Values, UserProfileGroupTypeVO.GroupTypeEnum.Reports),
                                                   this.GetModuleSetting<SalesDataModuleSetting>(),DataOwnerUser.Roles.ToList(),
                                                   UserProfileRightBO.ListProfilesForUser(DataOwnerUser,DataOwnerUser.Values, UserProfileGroupTypeVO.GroupTypeEnum.Products),
                                                   new TypeBO<ProductGroupTypeVO>().List(),this.GetModuleSettingDto<ContractModuleSettingDto>().ShowCoFieldsInSearchConfigInGroupboxes);
                };


                // Override WPF language with the current culture
                FrameworkElement.LanguageProperty.OverrideMetadata( typeof(FrameworkElement),
                    new FrameworkPropertyMetadata
                        (System.Windows.Markup.XmlLanguage.GetLanguage
                            (System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag)));

                // Forwards diary changes to recalc for the rest of the process; this class never
                // unsubscribes.
                GlobalEvents.Instance.ExpenseDiaryContentChanged += Instance_ExpenseDiaryContentChanged;


                // MobileWebUrl depends on IsTest and ApplicationModuleSetting, and AppClientId was
                // set by loadBaseSystemValues at the start of Initialize.
                var mobileUrl = MobileWebUrl;
                MobileProxy.Init(mobileUrl, AppClientId);
            }
        }

        /// <summary>
        /// True only in a terminal server session whose MONITOR_BE_CHANGES system value is exactly
        /// "1". A local session returns false without querying the value, and a missing value also
        /// gives false. The result is cached for the process. When true, loadBaseSystemValues
        /// switches the export folders, and RefreshDynamicProfiles and RefreshAllDynamicProfiles
        /// return immediately.
        /// </summary>
        public static bool RunAgainstServerDb
        {
            get
            {
                if (!_runAgainstServerDb.HasValue)
                {
                    _runAgainstServerDb = System.Windows.Forms.SystemInformation.TerminalServerSession;
                    if (_runAgainstServerDb.Value)
                        _runAgainstServerDb = SystemInfoBO.findValue("MONITOR_BE_CHANGES")?.Value == "1";
                }
                return _runAgainstServerDb.Value;
            }
        }

        /// <summary>
        /// Builds a new list on every read. It is empty with the Planner ShowNotesInSearchConfig
        /// right; otherwise it holds the two note field names that are passed as banned fields to
        /// the config builders.
        /// </summary>
        public List<string> SearchConfigBannedFields
        {
            get
            {
                if (IsUserInRole(SectionType.Planner, ActionType.ShowNotesInSearchConfig))
                    return new List<string>();

                return new List<string> { "ACTNOTE_0200", "PLANNOTE_0200" };
            }
        }

        private void Instance_ExpenseDiaryContentChanged(object sender, ExpenseDiaryEventArgs e)
        {
            recalc.Recalculate(e);
        }

        public string AppClientId { get; private set; }

        /// <summary>
        /// Loads SystemInfo and derives folder and client-id values from it. Against a server
        /// database with a remote export folder set, exports go to the remote folder without
        /// encryption. If that folder does not exist, they fall back to LocalExportFolder with
        /// encryption still off. An invalid path is only logged and leaves the remote path in
        /// place. Otherwise, an empty ClientId is generated.
        /// </summary>
        private void loadBaseSystemValues()
        {
            SystemInfo.load();
            // Makes ErrorHandler follow the loaded system setting; showErrorMessage copies the
            // flag again before each report.
            ErrorHandler.ShowErrorMessage = SystemInfo.Values.ShowErrorMessage;

            if (RunAgainstServerDb)
            {
                if (!string.IsNullOrEmpty(SystemInfo.Values.RemoteExportFolder))
                {
                    SystemInfo.Values.ExportFolder = SystemInfo.Values.RemoteExportFolder;
                    SystemInfo.Values.EncryptExportFolder = false;

                    try
                    {
                        var dirInfo = new DirectoryInfo(SystemInfo.Values.ExportFolder);
                        if (!dirInfo.Exists)
                            SystemInfo.Values.ExportFolder = SystemInfo.Values.LocalExportFolder;
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, exception.Message);
                    }
                }
            }
            else
            {
                if (SystemInfo.Values.ClientId == Guid.Empty)
                    SystemInfo.GenerateClientId();
            }

            // In a test environment the id gets a "-test" suffix only once: "ab12" becomes
            // "ab12-test", while "ab12-test" stays as it is.
            var clientId = SystemInfo.Values.AppClientId;
            if (IsTest && !clientId.EndsWith("-test"))
                clientId = $"{clientId}-test";
            AppClientId = clientId;
        }

        /// <summary>
        /// Makes sure AppInfoProviderManager has a provider. A GetProvider call that throws is
        /// treated like a missing provider. Only in that case is the manager initialized from the
        /// client configuration, so an existing provider is not replaced.
        /// </summary>
        private void Configurelogger()
        {
            PRIVONOR.Configuration.ApplicationInfo.AppInfoProvider provider = null;

            try
            {
                provider = AppInfoProviderManager.GetProvider();
            }
            catch
            {
                // ignored
            }

            if (provider == null)
            {
                AppInfoProviderManager.Initialize(ClientWinCFG.Settings.AppInfoProviderConfig);
            }
        }

        /// <summary>
        /// Both events are raised from thread pool threads during dynamic profile recalculation, so
        /// handlers that touch the UI must marshal to it themselves. Finished is not raised when
        /// the recalculation throws.
        /// </summary>
        public event EventHandler DynamicProfilesRecalculateStarted;

        private void OnDynamicProfilesRecalculateStarted()
        {
            DynamicProfilesRecalculateStarted?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler DynamicProfilesRecalculateFinished;

        private void OnDynamicProfilesRecalculateFinished()
        {
            DynamicProfilesRecalculateFinished?.Invoke(this, new EventArgs());
        }



        /// <summary>
        /// Creates the session once. It resolves the session from the service locator and, if that
        /// throws, logs the error and constructs one directly. Instance and IAppSession.Instance
        /// are assigned before Initialize, so a later call finds Instance set and does nothing.
        /// Code reached during Initialize can already use the static accessors.
        /// </summary>
        public static void InitInstanceAppSession()
        {
            if (Instance == null)
            {
                try
                {
                    Instance = Locator.Get<AppSession>("AppSession");
                }
                catch (Exception ex)
                {
                    Log.Error(ex, ex.Message);
                    Instance = new AppSession();
                }

                IAppSession.Instance = Instance;
                Instance.Initialize();
            }
        }

        #endregion

        #region properties

        public string CurrentUserName
        {
            get
            {
                if (CurrentUser == null || CurrentUser.IsNew)
                    return "(not logged in)";
                else
                    return CurrentUser.Values.UserName;
            }
        }

        public bool CurrentUserLoggedByDomain
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the impersonated user. Can be null is no impersonation is set.
        /// </summary>
        /// <value>
        /// The impersonated user.
        /// </value>
        public UserBO ImpersonatedUser
        {
            get;
            // Assigning a user changes DataOwnerUser but clears none of the cached lists in this
            // class. They keep the data of whoever was the data owner when they were first read.
            set;
        }

        /// <summary>
        /// Gets the user being used for data queries. Returns impersonated user, if impersonation is set.
        /// </summary>
        /// <value>
        /// The user.
        /// </value>
        public UserBO DataOwnerUser
        {
            get
            {
                return IsImpersonating ? ImpersonatedUser : CurrentUser;
            }
        }

        public bool IsImpersonating
        {
            get
            {
                return ImpersonatedUser != null;
            }
        }

        public IScheduleGUIO CurrentSchedule
        {
            get;
            set;
        }

        private List<TypeVO> _orgUnitPreferredTypes;
        /// <summary>
        /// Loaded for the org units of the data owner's person on first read. If loading throws,
        /// the error is shown, null is returned, and the next read tries again. The setter replaces
        /// the cache directly.
        /// </summary>
        public List<TypeVO> OrgUnitPreferredTypes
        {
            get
            {
                if(_orgUnitPreferredTypes == null)
                {
                    try
                    {
                        _orgUnitPreferredTypes = OrgUnitPreferredTypeBO.List(DataOwnerUser.Values.Person.OrgUnits);
                    }
                    catch(Exception ex)
                    {
                        showErrorMessage(ex);
                    }
                }
                return _orgUnitPreferredTypes;
            }
            set
            {
                _orgUnitPreferredTypes = value;
            }
        }

        public List<DynFldGroupVO> DynFldGroupsForPersonList
        {
            get
            {
                if(_dynFldGroupsForPersonList == null)
                    _dynFldGroupsForPersonList = DynFldGroupBO.getGroupsForObject(new PersonVO(), pLoadItems: true, pLoadValues: false);
                return _dynFldGroupsForPersonList;
            }
        }

        private List<CoStateTypeVO> _contractStatesByRight;
        /// <summary>
        /// Lists the contract state types for which the data owner holds any Contracts-section
        /// right in the state machine, ordered by the state key's SortNo (keys with SortNo 3 and 1
        /// come out as 1, 3). Keys with no matching CoStateTypeSL item are dropped. The list is
        /// built once and RefreshStaticData does not clear it.
        /// </summary>
        public List<CoStateTypeVO> ContractStatesByRight
        {
            get
            {
                if (_contractStatesByRight == null)
                {
                    var StateRoles = StateMachine.StateRights.Where(q =>
                            q.Value.Any(r => r.Definition.SectionType == SectionType.Contracts))
                        .ToList();
                    _contractStatesByRight =
                        StateRoles.Select(item => new
                            {
                                item,
                                vo = CoStateTypeSL.Instance.getItemById((item.Key.Id))
                            })
                            .Where(a => a.vo != null)
                            .OrderBy(a => a.item.Key.SortNo)
                            .Select(a => a.vo)
                            .ToList();
                }
                return _contractStatesByRight;
            }
        }

        private List<ActivityStateTypeVO> _activityStatesByRight;
        /// <summary>
        /// Same selection as ContractStatesByRight, for the Activity section and activity state
        /// types.
        /// </summary>
        public List<ActivityStateTypeVO> ActivityStatesByRight
        {
            get
            {
                if (_activityStatesByRight == null)
                {
                    var StateRoles = StateMachine.StateRights.Where(q =>
                            q.Value.Any(r => r.Definition.SectionType == SectionType.Activity))
                        .ToList();

                    _activityStatesByRight = StateRoles.Select(item => new
                        {
                            item,
                            vo = DramerexTypeSL<ActivityStateTypeVO>.Instance.GetItemById(item.Key.Id)
                        })
                        .Where(a => a.vo != null)
                        .OrderBy(a => a.item.Key.SortNo)
                        .Select(a => a.vo)
                        .ToList();
                }

                return _activityStatesByRight;
            }
        }

        private List<TOtemplateInstanceStateTypeVO> _transferOrderStatesByRight;
        /// <summary>
        /// Same selection for the TransferOrders section. _loadSearchConfigs reads it, so it is
        /// built during the first search-config load if not earlier.
        /// </summary>
        public List<TOtemplateInstanceStateTypeVO> TransferOrderStatesByRight
        {
            get
            {
                if (_transferOrderStatesByRight == null)
                {
                    var StateRoles = StateMachine.StateRights.Where(q =>
                            q.Value.Any(r => r.Definition.SectionType == SectionType.TransferOrders))
                        .ToList();

                    this._transferOrderStatesByRight = StateRoles.Select(item => new
                        {
                            item,
                            vo = DramerexTypeSL<TOtemplateInstanceStateTypeVO>.Instance.GetItemById( item.Key.Id)
                        })
                        .Where(a => a.vo != null)
                        .OrderBy(a => a.item.Key.SortNo)
                        .Select(a => a.vo)
                        .ToList();
                }

                return _transferOrderStatesByRight;
            }
        }

        /// <summary>
        /// Created on the first read of OrgUnitTreeHelper. RefreshStaticData refreshes it only if
        /// it already exists.
        /// </summary>
        private OrgUnitTreeHelper _orgUnitTreeHelper;

        public List<DynFldGroupVO> DynFldGroupsForInstitutionList
        {
            get
            {
                if(_dynFldGroupsForInstitutionList == null)
                    _dynFldGroupsForInstitutionList = DynFldGroupBO.getGroupsForObject(new InstitutionVO(), pLoadItems: true, pLoadValues: false);
                return _dynFldGroupsForInstitutionList;
            }
        }

        private Func<List<SearchConfigVO>> _loadSearchConfigs;
        /// <summary>
        /// The null check and the load both happen inside _init, so concurrent first readers wait
        /// and share one loaded list. After ResetSearchConfigs, the next read loads again. This
        /// needs Initialize to have assigned _loadSearchConfigs.
        /// </summary>
        public List<SearchConfigVO> SearchConfigs
        {
            get
            {
                lock(_init)
                {
                    if(_searchConfigs == null)
                    {
                        _searchConfigs = _loadSearchConfigs();
                    }
                }
                return _searchConfigs;
            }
        }

        /// <summary>
        /// The institution grid configs include the distributor list; TMGridConfigsPerson passes
        /// null for it. Both use the same banned fields and two-letter culture prefix as the search
        /// configs, and RefreshStaticData clears both.
        /// </summary>
        public List<SearchConfigOrgUnitVO> TMGridConfigsInstitution
        {
            get
            {
                if(_TMGridConfigsInstitution == null)
                {
                    _TMGridConfigsInstitution = SearchConfigOrgUnitBO.GetGridConfigList(DataOwnerUser.Values,
                        SearchConfigVO.ConfigKey.Institution, DynFldGroupsForInstitutionList,
                        ClientWinCFG.AppCulture.Substring(0, 2), DistributorSL.Instance.List, SearchConfigBannedFields,DataOwnerUser.Roles.ToList());
                }
                return _TMGridConfigsInstitution;
            }
        }

        public List<SearchConfigOrgUnitVO> TMGridConfigsPerson
        {
            get
            {
                if(_TMGridConfigsPerson == null)
                {
                    _TMGridConfigsPerson = SearchConfigOrgUnitBO.GetGridConfigList(DataOwnerUser.Values,
                        SearchConfigVO.ConfigKey.Person, DynFldGroupsForPersonList,
                        ClientWinCFG.AppCulture.Substring(0, 2), null,
                        bannedFields: SearchConfigBannedFields,roleList:DataOwnerUser.Roles.ToList());
                }
                return _TMGridConfigsPerson;
            }
        }

        /// <summary>
        /// Rebuilds the report catalogue for the data owner and configures the shared
        /// RSReportManagerBO. RefreshStaticData calls this again after each import, and both
        /// dictionaries are cleared so each call starts empty. Any failure is shown through
        /// showErrorMessage and can leave Reports assigned but only partly filled.
        /// </summary>
        public void InitializeReports()
        {
            try
            {
                Reports = new RSReportsVO();
                Reports.ReportsFolder = ClientWinCFG.ReportsFolder;
                Reports.LocalReportCacheFolder = Path.Combine(ClientWinCFG.ReportsFolder, "cache");
                Reports.LocalReportHtmlFolder = Path.Combine(ClientWinCFG.ReportsFolder, "jsReports");

                ReportManager = RSReportManagerBO.Instance;
                ReportManager.Territory = SystemInfo.Values.DataTeritory;
                ReportManager.CultureInfo = LocalizationHelper.Instance.Culture;

                // All four aliases map to the same schema connection string, so a report naming
                // either data source, in either casing, resolves to it.
                ReportManager.WellKnownDataSources.Clear();
                ReportManager.WellKnownDataSources.Add("Memphis2_XX", SqlConnector.SchemaConnectionString);
                ReportManager.WellKnownDataSources.Add("MEMPHIS2_XX", SqlConnector.SchemaConnectionString);
                ReportManager.WellKnownDataSources.Add("Dalnetix_XX", SqlConnector.SchemaConnectionString);
                ReportManager.WellKnownDataSources.Add("DALNETIX_XX", SqlConnector.SchemaConnectionString);

                ReportManager.ApplicationSpecificParameterValues.Clear();
                ReportManager.ApplicationSpecificParameterValues.Add("ShowReportValidity",
                    SystemInfo.Values.ShowReportValidityInWinClient);
                // winClientUSER_ID and DataOwnerUserId both carry the data owner, while
                // CurrentUserId carries the logged-in user. They differ only while impersonating.
                ReportManager.ApplicationSpecificParameterValues.Add("winClientUSER_ID", DataOwnerUser.Values.Id);
                ReportManager.ApplicationSpecificParameterValues.Add("DataOwnerUserId", DataOwnerUser.Values.Id);
                ReportManager.ApplicationSpecificParameterValues.Add("CurrentUserId", CurrentUser.Values.Id);
                ReportManager.ApplicationSpecificParameterValues.Add("ClientId", Guid.Empty);
                ReportManager.ApplicationSpecificParameterValues.Add("Language", WinClientUserSetting.AppCulture.Name);

                // Each lookup selects the data owner's roles for one section and action. A null
                // result gives an empty report list for that slot and no query is made.
                var roles1 = DataOwnerUser.FindRole(ApplicationType.WinClient, SectionType.Reports,
                    ActionType.View, ApplicationInstanceType.Other);
                var roles2 = DataOwnerUser.FindRole(ApplicationType.WinClient, SectionType.OrgStructure,
                    ActionType.ViewReport, ApplicationInstanceType.Other);
                var roles3 = DataOwnerUser.FindRole(ApplicationType.WinClient, SectionType.PersonDetail,
                    ActionType.ViewReport);
                var roles4 = DataOwnerUser.FindRole(ApplicationType.WinClient, SectionType.InstitutionDetail,
                    ActionType.ViewReport);
                var roles5 = DataOwnerUser.FindRole(ApplicationType.WinClient, SectionType.Planner,
                    ActionType.ViewReport);
                var roles6 = DataOwnerUser.FindRole(ApplicationType.WinClient, SectionType.ExpenseDiary,
                    ActionType.ViewReport);
                var roles7 = DataOwnerUser.FindRole(ApplicationType.WinClient, SectionType.Warehouse,
                    ActionType.ViewReport);
                var roles8 = DataOwnerUser.FindRole(ApplicationType.WinClient, SectionType.Planner,
                    ActionType.ViewReportTab);

                var reports1List = roles1 == null ? new List<ReportListVO>() : ReportListBO.ListWithPrivilege(roles1);
                var reports2List = roles2 == null ? new List<ReportListVO>() : ReportListBO.ListWithPrivilege(roles2);
                var reports3List = roles3 == null ? new List<ReportListVO>() : ReportListBO.ListWithPrivilege(roles3);
                var reports4List = roles4 == null ? new List<ReportListVO>() : ReportListBO.ListWithPrivilege(roles4);
                var reports5List = roles5 == null ? new List<ReportListVO>() : ReportListBO.ListWithPrivilege(roles5);
                var reports6List = roles6 == null ? new List<ReportListVO>() : ReportListBO.ListWithPrivilege(roles6);
                var reports7List = roles7 == null ? new List<ReportListVO>() : ReportListBO.ListWithPrivilege(roles7);
                var reports8List = roles8 == null ? new List<ReportListVO>() : ReportListBO.ListWithPrivilege(roles8);

                ReportManager.DataOwner = DataOwnerUser.Values;
                // Each key string names the role query it came from. The first key is the one that
                // getLocalRSReportByRDL and GetLocalRSReportByRDL look up, so a change here must
                // be matched there.
                ReportManager.loadRSReports(Reports,
                    Tuple.Create("ApplicationType.WinClient,SectionType.Reports,ActionType.View,ApplicationInstanceType.Other", reports1List),
                    Tuple.Create("ApplicationType.WinClient,SectionType.OrgStructure,ActionType.ViewReport,ApplicationInstanceType.Other", reports2List),
                    Tuple.Create("ApplicationType.WinClient,SectionType.PersonDetail,ActionType.ViewReport", reports3List),
                    Tuple.Create("ApplicationType.WinClient,SectionType.InstitutionDetail,ActionType.ViewReport", reports4List),
                    Tuple.Create("ApplicationType.WinClient,SectionType.Planner,ActionType.ViewReport", reports5List),
                    Tuple.Create("ApplicationType.WinClient,SectionType.ExpenseDiary,ActionType.ViewReport", reports6List),
                    Tuple.Create("ApplicationType.WinClient,SectionType.Warehouse,ActionType.ViewReport", reports7List),
                    Tuple.Create("ApplicationType.WinClient,SectionType.Planner,ActionType.ViewReportTab", reports8List));
            }
            catch (Exception ex)
            {
                showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Scans the general report list for the first report whose local definition has the file
        /// name reportRDL, ignoring folders: a report at "x\y\Sales.rdl" matches "Sales.rdl". The
        /// comparison is case-sensitive. Reports without a local definition are skipped, and the
        /// result is null when nothing matches.
        /// </summary>
        public RSReportVO getLocalRSReportByRDL(string reportRDL)
        {
            foreach (var r in Reports.ReportList["ApplicationType.WinClient,SectionType.Reports,ActionType.View,ApplicationInstanceType.Other"].Values)
                if (r.LocalReport != null && Path.GetFileName(r.LocalReport.ReportPath) == reportRDL)
                    return r;
            return null;
        }

        /// <summary>
        /// Looks up the report by id in the same list; returns null when the id is absent.
        /// </summary>
        public RSReportVO GetLocalRSReportByRDL(Guid reportId)
        {
            Reports.ReportList["ApplicationType.WinClient,SectionType.Reports,ActionType.View,ApplicationInstanceType.Other"].TryGetValue(reportId, out var report);
            return report;
        }

        #endregion

        #region orders related

        /// <summary>
        /// Built on the first read for the data owner. Executers for transfer orders, activities,
        /// gross-to-net and issues are attached before it is returned. The StatesByRight lists read
        /// its StateRights.
        /// </summary>
        public StateMachineBO StateMachine
        {
            get
            {
                if(_stateMachine == null)
                {
                    _stateMachine = new StateMachineBO(DataOwnerUser);
                    _stateMachine.TransferOrderActionExecuter = new TransferOrderActionExecuter();
                    _stateMachine.ActivityActionExecuter = new ActivityActionExecuter();
                    _stateMachine.GrossToNetActionExecuter = new GrossToNetActionExecuter();
                    _stateMachine.IssueActionExecuter = new IssueActionExecuter();
                }

                return _stateMachine;
            }
        }

        #endregion

        public ApplicationType ApplicationType
        {
            get
            {
                return ApplicationType.WinClient;
            }
        }

        /// <summary>
        /// This is interface method (it does not necessarily have to show an error,
        ///   it can be used to do something else with the exception).
        /// </summary>
        /// <param name="exception"></param>
        /// <param name="parameters"></param>
        void IAppSession.ShowErrorMessage(Exception exception, params object[] parameters)
        {
            showErrorMessage(exception, parameters);
        }


        /// <summary>
        /// Reports an exception through ErrorHandler. It first hides the busy progress indicator
        /// and refreshes the ShowErrorMessage flag from the current system values. Exceptions not
        /// derived from BaseException get the current user name and the call parameters added to
        /// their Data. It uses the static Instance, so InitInstanceAppSession must have run.
        /// </summary>
        public static void showErrorMessage(Exception pException, params object[] pParameters)
        {
            GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.HideBusy);
            ErrorHandler.ShowErrorMessage = Instance.SystemInfo.Values.ShowErrorMessage;

            //add additional info to the exception data
            if (!(pException is BaseException)) 
            {
                pException.Data.Add("Login", Instance.CurrentUserName);
                pException.Data.Add("Params", pParameters);
            }

            ErrorHandler.HandleException(pException);
        }

        #region "SearchBy"

        /// <summary>
        /// Only clears the cache. The next read of SearchConfigs, or a Reload, builds a new list.
        /// </summary>
        public void ResetSearchConfigs()
        {
            _searchConfigs = null;
        }
        #endregion

        public OrgUnitTreeHelper OrgUnitTreeHelper
        {
            get
            {
                if(_orgUnitTreeHelper == null)
                    _orgUnitTreeHelper = new OrgUnitTreeHelper();
                return _orgUnitTreeHelper;
            }
            set
            {
                _orgUnitTreeHelper = value;
            }
        }


        #region methods

        /// <summary>
        /// dynPofilesWaitLock guards the four pending flags and is held only briefly.
        /// dynPofilesRefreshingLock is held for a whole recalculation, so only one profile
        /// recalculation runs at a time. Workers take the refreshing lock first and the wait lock
        /// inside it; no code here takes them in the reverse order.
        /// </summary>
        private readonly object dynPofilesWaitLock = new object();
        private readonly object dynPofilesRefreshingLock = new object();
        /// <summary>
        /// There is a partial and a full pending flag for each kind (calculated profiles and user
        /// profiles). A flag is set when a request is queued and cleared by the worker just before
        /// it recalculates. Requests that arrive during the 250 ms delay are merged into that run,
        /// while a request during the recalculation queues another run.
        /// </summary>
        private bool dynProfilesRefreshPending = false;
        private bool dynProfilesAllRefreshPending = false;
        private bool dynUserProfilesRefreshPending = false;
        private bool dynUserProfilesAllRefreshPending = false;

        /// <summary>
        /// Queues a partial recalculation of the enabled dynamic profile kinds on the thread pool.
        /// A kind is queued only if neither a partial nor a full refresh of it is pending. If no
        /// kind was queued, the call logs and returns. For example, two quick calls with both kinds
        /// enabled queue one worker, and the second call stops at the debug log.
        /// </summary>
        public void RefreshDynamicProfiles()
        {
            if(RunAgainstServerDb)
                return;

            var ms = this.GetModuleSetting<ProfilesModuleSetting>();

            if(!ms.UseDynamicCalculatedProfiles && !ms.UseDynamicCalculatedUserProfiles)
                return;

            lock(dynPofilesWaitLock)
            {
                bool triggerPendingRefresh = false;

                if(!dynProfilesRefreshPending && !dynProfilesAllRefreshPending && ms.UseDynamicCalculatedProfiles)
                {
                    dynProfilesRefreshPending = true;
                    triggerPendingRefresh = true;
                }

                if(!dynUserProfilesRefreshPending && !dynUserProfilesAllRefreshPending && ms.UseDynamicCalculatedUserProfiles)
                {
                    dynUserProfilesRefreshPending = true;
                    triggerPendingRefresh = true;
                }

                if(!triggerPendingRefresh)
                {

                    Log.Debug("Skipping refresh some dynamic profiles, already pending");

                    return;
                }
            }
            ThreadPool.QueueUserWorkItem(t =>
            {
                // The worker sets the application culture on its pool thread instead of relying on
                // that thread's existing culture.
                Thread.CurrentThread.CurrentCulture = LocalizationHelper.Instance.Culture;
                Thread.CurrentThread.CurrentUICulture = LocalizationHelper.Instance.Culture;

                // The short delay leaves the pending flag set a little longer, so requests
                // arriving now are merged into this run.
                Thread.Sleep(250);

                Log.Debug("Waiting to recalculate some dynamic profiles");

                var measureId = PerfMonAuditor.StartMeasure(PerfMonAuditor.AuditActionType.BgTask, "RefreshDynProfiles", false);

                lock(dynPofilesRefreshingLock)
                {
                    // Rechecked under the refreshing lock. A full refresh requested in the
                    // meantime clears the partial flag, so this partial run is skipped and the
                    // full run covers it.
                    if(dynProfilesRefreshPending && !dynProfilesAllRefreshPending && ms.UseDynamicCalculatedProfiles)
                    {
                        // Cleared before the work rather than after, so a request made during the
                        // recalculation sets the flag again and gets its own run.
                        lock(dynPofilesWaitLock) { dynProfilesRefreshPending = false; }

                        try
                        {

                            OnDynamicProfilesRecalculateStarted();

                            // The result goes to the OnDynamicProfilesRecalculated subscribers. If
                            // this throws, that event and Finished are skipped and the error is
                            // shown instead.
                            var res = DynProfilesRecalculatorBO.Instance.Recalculate(DataOwnerUser.Values);


                            GlobalEvents.Instance.OnDynamicProfilesRecalculated(this, new DynamicProfilesRecalculatedEventArgs(res));

                            OnDynamicProfilesRecalculateFinished();
                        }
                        catch(Exception ex)
                        {
                            showErrorMessage(ex);
                        }
                    }

                    // User profiles follow the same pattern. Both kinds run inside one hold of the
                    // refreshing lock, with calculated profiles first.
                    if(dynUserProfilesRefreshPending && !dynUserProfilesAllRefreshPending && ms.UseDynamicCalculatedUserProfiles)
                    {

                        lock(dynPofilesWaitLock) { dynUserProfilesRefreshPending = false; }

                        try
                        {
                            var infoTable = UserProfilesDynamicRecalculatorBO.Instance.Recalculate(DataOwnerUser.Values);

                            GlobalEvents.Instance.OnDynamicUserProfilesRecalculated(this, new DynamicUserProfilesRecalculatedEventArgs(infoTable));
                        }
                        catch(Exception ex)
                        {
                            showErrorMessage(ex);
                        }
                    }
                }

                // EndMeasure runs even when one kind threw, because those exceptions are caught
                // above.
                PerfMonAuditor.EndMeasure(measureId);
            });
        }

        /// <summary>
        /// Queues a full recalculation of calculated profiles. A pending full refresh makes the
        /// call a no-op. Otherwise it marks the full refresh pending and clears the partial flag,
        /// so a partial worker that has not started yet skips its calculated-profile step.
        /// </summary>
        public void RefreshAllDynamicProfiles()
        {
            if(RunAgainstServerDb)
                return;

            if(!this.GetModuleSetting<ProfilesModuleSetting>().UseDynamicCalculatedProfiles)
                return;

            lock(dynPofilesWaitLock)
            {
                if(dynProfilesAllRefreshPending)
                {
                    Log.Debug("Skipping refresh all dynamic profiles, already pending");

                    return;
                }
                dynProfilesAllRefreshPending = true;
                dynProfilesRefreshPending = false;
            }

            ThreadPool.QueueUserWorkItem(t =>
            {
                Thread.CurrentThread.CurrentCulture = LocalizationHelper.Instance.Culture;
                Thread.CurrentThread.CurrentUICulture = LocalizationHelper.Instance.Culture;

                Thread.Sleep(250);

                try
                {
                    Log.Debug("Waiting to recalculate all dynamic profiles");

                    lock(dynPofilesRefreshingLock)
                    {
                        lock(dynPofilesWaitLock) { dynProfilesAllRefreshPending = false; }

                        OnDynamicProfilesRecalculateStarted();

                        // Collects the ids of the dynamic items in the person and institution
                        // profile groups, merged with Union. Reading PersonProfiles and
                        // InstitutionProfiles here may load them under _init while the refreshing
                        // lock is held.
                        var dynamicProfiles = PersonProfiles.SelectMany(x => x.Items).Union(InstitutionProfiles.SelectMany(x => x.Items))
                            .Where(x => x.IsDynamic).Select(x => x.Id).ToList();

                        var res = DynProfilesRecalculatorBO.Instance.RecalculateAll(DataOwnerUser.Values, dynamicProfiles, false);

                        GlobalEvents.Instance.OnDynamicProfilesRecalculated(this, new DynamicProfilesRecalculatedEventArgs(res));

                        OnDynamicProfilesRecalculateFinished();
                    }
                }
                catch(Exception ex)
                {
                    showErrorMessage(ex);
                }
            });
        }

        /// <summary>
        /// Full recalculation of user profiles, with the same pending-flag handling as
        /// RefreshAllDynamicProfiles. Before queuing, it checks only the
        /// UseDynamicCalculatedUserProfiles setting.
        /// </summary>
        public void RefreshAllDynamicUserProfiles()
        {
            if(!this.GetModuleSetting<ProfilesModuleSetting>().UseDynamicCalculatedUserProfiles)
                return;

            lock(dynPofilesWaitLock)
            {
                if(dynUserProfilesAllRefreshPending)
                {
                    Log.Debug("Skipping refresh all user dynamic profiles, already pending");

                    return;
                }
                dynUserProfilesAllRefreshPending = true;
                dynUserProfilesRefreshPending = false;
            }

            ThreadPool.QueueUserWorkItem(t =>
            {
                Thread.CurrentThread.CurrentCulture = LocalizationHelper.Instance.Culture;
                Thread.CurrentThread.CurrentUICulture = LocalizationHelper.Instance.Culture;

                Thread.Sleep(250);

                try
                {
                    Log.Debug("Waiting to recalculate all user dynamic profiles");

                    lock(dynPofilesRefreshingLock)
                    {
                        lock(dynPofilesWaitLock) { dynUserProfilesAllRefreshPending = false; }

                        var infoTable = UserProfilesDynamicRecalculatorBO.Instance.RecalculateAll(DataOwnerUser.Values);

                        GlobalEvents.Instance.OnDynamicUserProfilesRecalculated(this, new DynamicUserProfilesRecalculatedEventArgs(infoTable));
                    }
                }
                catch(Exception ex)
                {
                    showErrorMessage(ex);
                }
            });
        }

        /// <summary>
        /// Module settings cached per concrete type. Under concurrent first access GetOrAdd may run
        /// the loader more than once, but only one result is kept. RefreshStaticData clears the
        /// whole cache when the imported codes include 55.
        /// </summary>
        readonly ConcurrentDictionary<Type, ModuleSettingVO> _moduleSettings = new ConcurrentDictionary<Type, ModuleSettingVO>();

        public T GetModuleSetting<T>()
            where T : ModuleSettingVO, new()
            => (T)_moduleSettings.GetOrAdd(typeof(T), _ => ModuleSettingBO.Load<T>());

        /// <summary>
        /// Evaluated on every read. It is true only when the login setting has InceptionId set to
        /// true and an enrollment code exists for AppClientId. A null setting or flag counts as
        /// off. A flag that is on without an enrollment code logs a warning and returns false,
        /// which leaves password login on.
        /// </summary>
        public bool InceptionIdEnabled
        {
            get
            {
                var loginSetting = this.GetModuleSetting<LoginModuleSetting>();
                if (loginSetting?.InceptionId != true) return false;
                if (InceptionIdSignIn.EnrollmentCodeOf(AppClientId) != null) return true;

                Log.Warning(
                    "Inception ID is switched on, but not configured for {AppClientId} - password login stays on",
                    AppClientId);
                return false;
            }
        }

        /// <summary>The complementary login path.</summary>
        public bool PasswordLoginEnabled => !InceptionIdEnabled;

        public IContractService ContractService { get; set; }
        public PrintTemplateSettingsProvider PrintTemplateSettingsProvider { get; set; }
        public ISQLRunnerDao SQLRunnerDao { get; set; }

        public IExportService ExportService { get; set; }

        /// <summary>
        /// Serves only ContractModuleSettingDto and PrintTemplateSettingDto, from ContractService
        /// and PrintTemplateSettingsProvider. Any other T gives a new default T. An exception,
        /// including one from an unset service, is logged as a warning and also gives a new T. A
        /// service result that is null or of another type yields null, since the fallback applies
        /// only when neither branch returned.
        /// </summary>
        public T GetModuleSettingDto<T>()
            where T : class, new()
        {
            try
            {
                if (typeof(T) == typeof(ContractModuleSettingDto))
                {
                    return ContractService.GetSetting() as T;
                }

                if (typeof(T) == typeof(PrintTemplateSettingDto))
                {
                    return PrintTemplateSettingsProvider.Settings as T;
                }
            }
            catch (Exception e)
            {
                Log.Warning(e, e.Message);
            }

            return new T();
        }

        private DynFldItemVO _selectedTargetGroup;

        /// <summary>
        /// On read, the value is loaded once for the data owner; a failure is shown and the next
        /// read retries. On write, an equal value is ignored; otherwise the value is saved for the
        /// data owner, with CurrentUser passed as well. The cached value changes even if saving
        /// failed.
        /// </summary>
        public DynFldItemVO SelectedTargetGroup
        {
            get
            {
                if(_selectedTargetGroup == null)
                {
                    try
                    {
                        _selectedTargetGroup = DynFldItemBO.GetSelectedTargetGroup(DataOwnerUser.Values);
                    }
                    catch(Exception ex)
                    {
                        showErrorMessage(ex);
                    }
                }
                return _selectedTargetGroup;
            }
            set
            {
                //if the same selected target group, nothing to do
                if(_selectedTargetGroup != null && _selectedTargetGroup.Equals(value))
                    return;
                //save to DB
                try
                {
                    DynFldItemBO.SetSelectedTargetGroup(DataOwnerUser.Values, value, CurrentUser.Values);
                }
                catch(Exception ex)
                {
                    showErrorMessage(ex);
                }
                _selectedTargetGroup = value;
            }
        }

        private List<DynFldItemVO> _targetGroupList;
        public List<DynFldItemVO> TargetGroupList
        {
            get
            {
                if(_targetGroupList == null)
                    _targetGroupList = DynFldItemBO.listTargetGroups(DataOwnerUser.Values);
                return _targetGroupList;
            }
        }

        #region XUser rights

        /// <summary>
        /// Grants a right held for either the Windows client or the mobile agent application;
        /// FindUserRoles below looks only at the Windows client.
        /// </summary>
        public bool IsUserInRole(SectionType section, ActionType action)
        {
            return DataOwnerUser.IsInRole(ApplicationType.WinClient, section, action) ||
                   DataOwnerUser.IsInRole(ApplicationType.MobileAgent, section, action);
        }

        public List<RoleVO> FindUserRoles(SectionType section, ActionType action)
        {
            return DataOwnerUser.FindRole(ApplicationType.WinClient, section, action);
        }

        /// <summary>
        /// Prefers the Windows client roles and falls back to mobile agent roles only when there
        /// are none. Only the first role's definition is checked against owner, so the result
        /// depends on role order.
        /// </summary>
        public bool IsDataOwnerInRole(SectionType section, ActionType action, UserVO owner)
        {
            var roles = DataOwnerUser.FindRole(ApplicationType.WinClient, section, action);
            if (roles == null || !roles.Any())
                roles = DataOwnerUser.FindRole(ApplicationType.MobileAgent, section, action);

            if (roles == null || !roles.Any())
                return false;

            return RoleBO.IsUserADataOwnerForRole(roles[0].Definition, owner, DataOwnerUser.Values);
        }

        /// <summary>
        /// Checks the logged-in user, not the data owner, so impersonation does not change the
        /// answer.
        /// </summary>
        public bool IsSuperuser()
        {
            return CurrentUser.IsInRole(ApplicationType.WinClient, SectionType.Login, ActionType.Admin);
        }

        public bool HasRightsForContracts()
        {
            return IsUserInRole(SectionType.Contracts, ActionType.View) ||
                   IsUserInRole(SectionType.Contracts, ActionType.Create) ||
                   IsUserInRole(SectionType.Contracts, ActionType.Edit);
        }

        #endregion

        public string MobileWebUrl
        {
            get
            {
                if (IsTest)
                    return this.GetModuleSetting<ApplicationModuleSetting>().MobileWebTest;

                return this.GetModuleSetting<ApplicationModuleSetting>().MobileWebLive;
            }
        }

        /// <summary>
        /// RefreshStaticData clears this only when code 650 or 655 is imported.
        /// </summary>
        private List<TOtemplateVO> _transferOrderTemplates;
        public List<TOtemplateVO> TransferOrderTemplates
        {
            get
            {
                if(_transferOrderTemplates == null)
                    _transferOrderTemplates = TOtemplateBO.GetListForUser(DataOwnerUser.Values);

                return _transferOrderTemplates;
            }
        }

        private List<CoTypeVO> _CoTypes;
        /// <summary>
        /// CoTypes and EditableCoTypes differ only in the flag passed to ListForUser (false and
        /// true). RefreshStaticData clears neither of them.
        /// </summary>
        public List<CoTypeVO> CoTypes
        {
            get
            {
                if(_CoTypes == null)
                    _CoTypes = CoTypeInGroupBO.ListForUser(DataOwnerUser.Values, false);

                return _CoTypes;
            }
        }

        private List<CoTypeVO> _editableCoTypes;
        public List<CoTypeVO> EditableCoTypes
        {
            get
            {
                if(_editableCoTypes == null)
                    _editableCoTypes = CoTypeInGroupBO.ListForUser(DataOwnerUser.Values, true);

                return _editableCoTypes;
            }
        }

        private List<G2NDiscountTypeVO> _grossToNetTypes;
        /// <summary>
        /// Uses CurrentUser rather than DataOwnerUser, so during impersonation it reflects the
        /// logged-in user.
        /// </summary>
        public List<G2NDiscountTypeVO> GrossToNetTypes
        {
            get
            {
                if (_grossToNetTypes == null)
                    _grossToNetTypes = G2NDiscountTypeSL.GetTypesForUser(CurrentUser.Values);

                return _grossToNetTypes;
            }
        }

        /// <summary>
        /// Brings cached data up to date after an import of the given type codes. If every code is
        /// 91 or 195, nothing happens. An empty list also returns here, because All is true on
        /// empty input. Otherwise it reloads static lists, the data owner's roles and details,
        /// reports and dynamic profiles. It then nulls many caches, clears the cache service, and
        /// lets ReloadAsync refill the delegate-backed caches in the background. A failure after
        /// the org-unit step is logged as a warning and stops the remaining steps.
        /// </summary>
        public void RefreshStaticData(List<int> importedBeTypes)
        {
            if (importedBeTypes.All(be => be == 91 || be == 195))
                return;

            // The org-unit tree is refreshed when any imported code is one of these four.
            if (importedBeTypes.Any(be => be == 10 || be == 90 ||
                                          be == 100 || be == 103))
                _orgUnitTreeHelper?.refreshDataSet();

            try
            {
                // Warehouse operation types are reloaded separately when code 5030 is imported,
                // before the general StaticListRefresher pass.
                if (importedBeTypes.Contains(5030))
                    WarehouseOperationTypeSL.Instance.reload();

                StaticListRefresher.reloadAll(importedBeTypes);

                // The data owner's roles, first open day, settings, details and cost centers are
                // reloaded on every refresh; geo and org units are reloaded only for the code
                // ranges checked below.
                DataOwnerUser.ReloadRoles();

                DataOwnerUser.LoadFirstOpenDay();
                // Integer division groups codes by tens. Any code from 110 to 119 reloads geo
                // units, and any code from 100 to 109 reloads org units; for example, 113 / 10 is
                // 11 and 103 / 10 is 10.
                if(importedBeTypes.Any(be => be / 10 == 11))
                    DataOwnerUser.LoadGeoUnits();
                if(importedBeTypes.Any(be => be / 10 == 10))
                    DataOwnerUser.loadOrgUnits();
                DataOwnerUser.LoadUserSettings();
                DataOwnerUser.LoadDetails();
                DataOwnerUser.LoadAllocatedCostCenters();

                GlobalEvents.OnDiaryReopened();
                GlobalEvents.OnSynchronizationFinished();

                InitializeReports();

                // Both calls only queue work, and their workers wait 250 ms. They may therefore
                // read PersonProfiles and InstitutionProfiles after the fields below are nulled,
                // and load them again.
                RefreshAllDynamicProfiles();
                RefreshAllDynamicUserProfiles();

                ResetSearchConfigs();
                // Code 55 clears every cached module setting, so the next GetModuleSetting call
                // reloads from storage.
                if(importedBeTypes.Any(be => be == 55))
                    _moduleSettings.Clear();


                // Nulled so that the next read, or ReloadAsync, rebuilds them from the imported
                // data. The StatesByRight lists, dynamic field groups and promoted products are
                // not reset here.
                _TMGridConfigsInstitution = null;
                _TMGridConfigsPerson = null;
                _personProfiles = null;
                _institutionProfiles = null;
                if(importedBeTypes.Any(be => be == 650 || be == 655))
                {
                    _transferOrderTemplates = null;
                }
                // Cleared last, just before ReloadAsync starts refilling the caches in the
                // background.
                Locator.Get<ICacheService>("CacheService").Clear();

                ReloadAsync();
            }
            catch(Exception e)
            {
                Log.Warning(e, "Refreshing static data after synchronization failed");
            }
        }

        private List<DynFldGroupVO.AccessListItem> _personProfiles;
        /// <summary>
        /// Double-checked loading: the unlocked null test skips the lock once the list is loaded,
        /// and ??= inside _init keeps a concurrent Reload or reader from loading it twice.
        /// InstitutionProfiles, PromotedProducts and SystemMessages follow the same pattern.
        /// </summary>
        public List<DynFldGroupVO.AccessListItem> PersonProfiles
        {
            get
            {
                if(_personProfiles == null)
                    lock(_init)
                        _personProfiles ??= _loadPersonProfiles();
                return _personProfiles;
            }
        }

        private List<DynFldGroupVO.AccessListItem> _institutionProfiles;

        public List<DynFldGroupVO.AccessListItem> InstitutionProfiles
        {
            get
            {
                if(_institutionProfiles == null)
                    lock(_init)
                        _institutionProfiles ??= _loadInstitutionProfiles();
                return _institutionProfiles;
            }
        }

        private List<ProductVO> _promotedProducts;

        public List<ProductVO> PromotedProducts
        {
            get
            {
                if(_promotedProducts == null)
                    lock(_init)
                        _promotedProducts ??= _loadPromoProducts();
                return _promotedProducts;
            }
        }

        private WinClientUserSettingBO _winClientUserSetting;
        /// <summary>
        /// Created for the data owner on the first read and kept; ShowTooltipsOnGrid reads and
        /// writes through it.
        /// </summary>
        public WinClientUserSettingBO WinClientUserSetting
        {
            get
            {
                if(_winClientUserSetting == null)
                    _winClientUserSetting = new WinClientUserSettingBO(DataOwnerUser.Values);
                return _winClientUserSetting;
            }
        }

        public UltraToolbarsManager RibbonToolbarManager { get; set; }

        private bool? _isTest;
        /// <summary>
        /// Cached on the first read as the inverse of AppConfiguration.IsProduction. It decides the
        /// "-test" client id suffix and which mobile URL MobileWebUrl returns.
        /// </summary>
        public bool IsTest
        {
            get
            {
                return _isTest ?? (_isTest = !AppConfiguration.IsProduction).Value;
            }
        }

        private bool? _filterByTag;

        private Func<List<ProductVO>> _loadPromoProducts;
        private Func<List<DynFldGroupVO.AccessListItem>> _loadPersonProfiles;
        private Func<List<DynFldGroupVO.AccessListItem>> _loadInstitutionProfiles;
        /// <summary>
        /// Set as a side effect of _loadSearchConfigs when the user may view gross-to-net data,
        /// then passed into the same SearchConfigBO.List call.
        /// </summary>
        public Dictionary<TypeVO,int>  G2NTypesForSearchConfig { get; set; }


        private List<HPSystemMessageVO> _systemMessages;

        private Func<List<HPSystemMessageVO>> _loadSystemMessages;
        public List<HPSystemMessageVO> SystemMessages
        {
            get
            {
                if (_systemMessages == null)
                    lock (_init)
                        _systemMessages ??= _loadSystemMessages();
                return _systemMessages;
            }
        }

        /// <summary>
        /// Loads outside _init, so readers are blocked only during the assignment. It replaces the
        /// cache even when the cache already holds a list.
        /// </summary>
        public void ReloadSystemMessages()
        {
            var systemMessages = _loadSystemMessages();
            lock (_init)
            {
                _systemMessages = systemMessages;
            }
        }

        /// <summary>
        /// Computed once under _init. It is true only when the general FilterByTags setting is on
        /// and the data owner has no admin tag.
        /// </summary>
        public bool FilterByTag
        {
            get
            {
                if (!_filterByTag.HasValue)
                {
                    lock (_init)
                    {
                        bool filter = Locator.Get<GeneralSettingsProvider>("GeneralSettingsProvider").Settings
                            .FilterByTags;
                        _filterByTag = (filter && !DataOwnerUser.HasAdminTag());
                    }
                }
                return _filterByTag.HasValue && _filterByTag.Value;
            }
        }

        public bool IsAddressInUserTags(Guid addressId)
        {
            return AddressBO.IsInUserTags(DataOwnerUser.Values.Id, addressId);
        }

        public bool IsPersonInUserTags(Guid personId)
        {
            return PersonBO.IsInUserTags(DataOwnerUser.Values.Id, personId);
        }

        public bool IsInstitutionInUserTags(Guid institutionId)
        {
            return InstitutionBO.IsInUserTags(DataOwnerUser.Values.Id, institutionId);
        }

        private readonly List<Guid> _openedOrders = new List<Guid>();
        /// <summary>
        /// Returns the same list instance every time, so all callers share it and can modify it
        /// directly.
        /// </summary>
        public List<Guid> OpenedOrders { get => _openedOrders; }

        /// <summary>
        /// Runs Reload on a BackgroundWorker thread and returns at once. The worker has no
        /// completion handler, so errors surface only through Reload's own logging.
        /// </summary>
        public void ReloadAsync()
        {
            BackgroundWorker worker = new BackgroundWorker();

            worker.DoWork += delegate (object sender, DoWorkEventArgs args)
            {
                Reload();
            };

            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Fills each delegate-backed cache that is still null, all while holding _init, so getters
        /// that need the lock wait until the whole batch ends. The loads share one try, so an
        /// exception is logged and the later caches stay empty until their next read.
        /// </summary>
        private void Reload()
        {
            try
            {
                lock(_init)
                {
                    if(_institutionProfiles == null)
                        _institutionProfiles = _loadInstitutionProfiles();

                    if(_personProfiles == null)
                        _personProfiles = _loadPersonProfiles();

                    if(_promotedProducts == null)
                        _promotedProducts = _loadPromoProducts();

                    if(_searchConfigs == null)
                    {
                        _searchConfigs = _loadSearchConfigs();
                    }

                    if (_systemMessages == null)
                        _systemMessages = _loadSystemMessages();
                }
            }
            catch(Exception ex)
            {
                Log.Error(ex,"Can't load AppSession on background");
            }
        }

        /// <summary>
        /// Builds the diagnostic client-info message. Each group of fields has its own try, so a
        /// failure is reported through showErrorMessage and the remaining groups still run. Fields
        /// of a failed group keep their defaults.
        /// </summary>
        public ClientInfoCMSGEnhancedAuth11 GetClientInfoMessage()
        {
            var msg = new ClientInfoCMSGEnhancedAuth11();

            SetClientInfoMessage(msg);

            msg.FrameworkVersions = GetFrameworkVersion();

            try
            {
                // If the lookup returns null, reading Value throws. That skips the rest of this
                // block, including the main database dates, memory, OS and SQL Server version
                // fields.
                var dbName = SystemInfoBO.findValue("LINKED_SALESDATA_DB").Value;

                int dbDataSize;
                int dbLogSize;
                var dbRestoreDate = new DateTime(1900, 1, 1);
                var dbCreateDate = new DateTime(1900, 1, 1);
                // A failure reading the sales database info sets both sizes to -1. The dates keep
                // whatever values they held at that point.
                try
                {
                    SystemInfoBO.GetDbInfo(dbName, out dbDataSize, out dbLogSize, out dbCreateDate,out dbRestoreDate);
                }
                catch
                {
                    dbDataSize = -1;
                    dbLogSize = -1;
                }

                msg.SalesDbDataFileSize = dbDataSize;
                msg.SalesDbLogFileSize = dbLogSize;
                msg.SalesDbCreateDate = dbCreateDate;
                msg.SalesDbRestoreDate = dbRestoreDate;

                // Only the dates from this second call are used; its sizes are discarded.
                SystemInfoBO.GetDbInfo(null, out var dbDataSizeMain, out var dbLogSizeMain, out var createDateMain,out var restoreDateMain);

                msg.MainDbCreateDate = createDateMain;
                msg.MainDbRestoreDate = restoreDateMain;


                msg.RAMsize = GetTotalPhysicalMemory();

                // ToString(3) keeps the major, minor and build numbers, for example 10.0.19045.
                msg.WindowsVersion = Environment.OSVersion.Version.ToString(3);
                msg.SqlServerVersion = SystemInfoBO.GetSqlServerVersion();

                msg.Is64BitOperatingSystem = Environment.Is64BitOperatingSystem;
                msg.Is64BitProcess = Environment.Is64BitProcess;
            }
            catch (Exception ex)
            {
                showErrorMessage(ex);
            }


            // This is outside any try, so a connection string the builder cannot parse throws out
            // of this method.
            var connectionStringBuilder = new SqlConnectionStringBuilder(SqlConnector.ConnectionString);

            //hostname_ass/mobi_db.mobi_db
            msg.DbName = $"{connectionStringBuilder.DataSource}.{connectionStringBuilder.InitialCatalog}";

            msg.RunDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            //serijski broj BIOS-a
            try
            {
                msg.BiosSerialNo = (string)GetWmiValue("SerialNumber", "Win32_BIOS");
            }
            catch (Exception ex)
            {
                showErrorMessage(ex);
            }

            //ime racunala, ime windows korisnika
            //proizvodac, marka, Model
            try
            {
                msg.ComputerName = Environment.MachineName;
                msg.WinUserName = System.Security.Principal.WindowsIdentity.GetCurrent().Name;

                var info = GetWmi("Model, Manufacturer", "Win32_ComputerSystem").First();
                msg.ComputerManufacturer = (string)info["Manufacturer"];
                msg.ComputerModel = (string)info["Model"];
                msg.ComputerSKU = (string)GetWmiValue("SystemSKU", "MS_SystemInformation", @"root\wmi");

                msg.WinName = (string)GetWmiValue("Caption", "Win32_OperatingSystem");

                msg.ScreenResolution = (string)GetWmiValue("VideoModeDescription", "Win32_VideoController");

                // Cores and threads are summed over all processor entries, so two 8-core sockets
                // give 16 cores. Vendor and model end up as the last entry's values. WMI returns
                // these counts as uint32, so they are unboxed to uint before conversion to int.
                foreach (var item in GetWmi("Name, NumberOfCores, NumberOfLogicalProcessors, Manufacturer", "Win32_Processor"))
                {
                    msg.CpuCores += (int) (uint) item["NumberOfCores"];
                    msg.CpuThreads += (int) (uint) item["NumberOfLogicalProcessors"];
                    msg.CpuVendor = (string) item["Manufacturer"];
                    msg.CpuModel = ((string) item["Name"]).TrimEnd();
                }
            }
            catch (Exception ex)
            {
                showErrorMessage(ex);
            }
            try
            {
                var val = SystemInfoBO.findValue("SCHEMA_VERSION")?.Value;
                // Set to 0 when the value is missing or not an integer.
                msg.SchemaVersion = int.TryParse(val, out var version) ? version : 0;

            }
            catch (Exception ex)
            {
                showErrorMessage(ex);
            }

            try
            {
                msg.WEBVIEW_RUNTIME = WebView2Initializer.Instance.GetPrivonorWebviewRuntimeVersion(out var dt);
                msg.WEBVIEW_DEPLOYDATE = dt;

                msg.SystemWebViewRuntimeVersion = WebView2Initializer.Instance.GetSystemInstalledWebviewRuntime();

                msg.WEBVIEW_FORCE_RUNTIME = WebView2Initializer.Instance.WebView2ForceRuntime;
            }
            catch (Exception ex)
            {
                showErrorMessage(ex);
            }

            return msg;
        }

        /// <summary>
        /// Runs a WQL query of the form "select fields from Class". It uses the default namespace
        /// when Namespace is null and the given scope otherwise, as for MS_SystemInformation in
        /// root\wmi. Get executes the query before the results are returned.
        /// </summary>
        private IEnumerable<ManagementBaseObject> GetWmi(string fields, string Class, string Namespace = null)
        {
            var q = "select " + fields + " from " + Class;
            return (Namespace == null
                    ? new ManagementObjectSearcher(q)
                    : new ManagementObjectSearcher(new ManagementScope(Namespace), new ObjectQuery(q)))
                .Get().Cast<ManagementBaseObject>();
        }

        /// <summary>
        /// Reads one field of the first result. First throws when the class returns no instances,
        /// and the callers catch that.
        /// </summary>
        private object GetWmiValue(string field, string Class, string Namespace = null)
        {
            return GetWmi(field, Class, Namespace).First()[field];
        }

        /// <summary>
        /// Maps the Release value under the 32-bit registry view to a version label. It checks
        /// thresholds from highest to lowest and takes the first one reached: 461814 is below
        /// 528040 but at least 461808, so it gives "4.7.2". A missing key or value, or a value
        /// below the lowest threshold, gives a not-detected text. Any exception is logged and its
        /// message is returned.
        /// </summary>
        private static string GetFrameworkVersion()
        {
            try
            {
                using (var ndpKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey("SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\v4\\Full\\"))
                {
                    if (ndpKey?.GetValue("Release") == null)
                    {
                        Log.Information(".NET Framework Version 4.5 or later is not detected.");
                        return ".NET Framework Version 4.5 or later is not detected."; //https://docs.microsoft.com/en-us/dotnet/framework/migration-guide/how-to-determine-which-versions-are-installed
                    }

                    // The cast unboxes the registry value and succeeds only for a DWORD; any other
                    // type throws and is handled by the catch.
                    var releaseKey = (int) ndpKey.GetValue("Release");
                    if (releaseKey >= 528040)
                        return "4.8 or later";
                    if (releaseKey >= 461808)
                        return "4.7.2";
                    if (releaseKey >= 461308)
                        return "4.7.1";
                    if (releaseKey >= 460798)
                        return "4.7";
                    if (releaseKey >= 394802)
                        return "4.6.2";
                    if (releaseKey >= 394254)
                        return "4.6.1";
                    if (releaseKey >= 393295)
                        return "4.6";
                    if (releaseKey >= 379893)
                        return "4.5.2";
                    if (releaseKey >= 378675)
                        return "4.5.1";
                    if (releaseKey >= 378389)
                        return "4.5";
                    
                    return "No 4.5 or later version detected";
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Can't check .NET framework version");
                return ex.Message;
            }
        }
        /// <summary>
        /// Fills the version, database size, disk space and user identity fields.
        /// loadDatabaseFileSizes runs first, so the size fields reflect the current database rather
        /// than values from an earlier load.
        /// </summary>
        private void SetClientInfoMessage(ClientInfoCMSGEnhancedAuth2 msg)
        {
            msg.WinClientVersion = BaseException.GetWinClientVersion();
            msg.DatabaseVersion = SystemInfo.Values.DatabaseVersion.ToString();
            msg.SalesDbVersion = SystemInfo.Values.SalesDbVersion;
            msg.DataVersion = SystemInfo.Values.DataVersion.ToString();
            msg.DataTeritory = SystemInfo.Values.DataTeritory;
            msg.AssembliesList = String.Empty;
            msg.ClientId = SystemInfo.Values.ClientId;

            SystemInfo.loadDatabaseFileSizes();
            msg.UserDbSize = SystemInfo.Values.PrimaryDbFileSize;
            msg.UserDbLogSize = SystemInfo.Values.LogDBFileSize;

            msg.PrimaryDatabaseUsedSpaceInMB = SystemInfo.Values.PrimaryDbSpaceUsedInMB;

            // Only drives C and D are reported, each as formatted free space or "N/A".
            msg.C_FreeSpace = GetDriveFreeSpace("C");
            msg.D_FreeSpace = GetDriveFreeSpace("D");

            msg.UserId = DataOwnerUser.Values.Id;
            msg.UserLoginName = DataOwnerUser.Values.LoginName;
            msg.ImpersonatedUserId = (ImpersonatedUser != null ? ImpersonatedUser.Values.Id : Guid.Empty);
            msg.CurrentUserId = CurrentUser.Values.Id;
            msg.IsImperonating = IsImpersonating;
        }

        /// <summary>
        /// Formats the free space of the named drive. A drive that is not ready, or an IOException,
        /// gives "N/A". Any other exception is shown to the user before "N/A" is returned.
        /// </summary>
        private static string GetDriveFreeSpace(string pDevId)
        {
            try
            {
                var dName = new DriveInfo(pDevId);

                return dName.IsReady ? StringHelper.FormatFileSize(dName.TotalFreeSpace) : "N/A";
            }
            catch (IOException)
            {
                return "N/A";
            }
            catch (Exception ex)
            {
                showErrorMessage(ex);
                return "N/A";
            }
        }

        /// <summary>
        /// Returns TotalVisibleMemorySize from the first Win32_OperatingSystem instance, which WMI
        /// reports in kilobytes, so 16 GiB appears as 16777216. No result, a failed query, or a
        /// value too large for int gives -1.
        /// </summary>
        private static int GetTotalPhysicalMemory()
        {
            var Mem_q = new ObjectQuery("SELECT TotalVisibleMemorySize " + "FROM Win32_OperatingSystem");
            try
            {
                foreach (var rmem in new ManagementObjectSearcher(Mem_q).Get())
                {
                    return Convert.ToInt32(rmem["TotalVisibleMemorySize"]);
                }
            }
            catch
            {
            }
            return -1;
        }
        #endregion
    }
}
