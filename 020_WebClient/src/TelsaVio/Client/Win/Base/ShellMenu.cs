/*
 * Builds the shell's three command lists from session roles and settings: the role-filtered
 * navigation tree, the user menu, and the synchronization and update commands. It then serves them
 * by key. Every entry made through Leaf wraps its action in Run, so a failing command is logged
 * and shown instead of thrown. Leaf also records any shortcut in the table that KeyOf reads.
 * Execute, CommandKeys and TitleOf look entries up by key, while DescribeDocument and OpenRestored
 * turn an open document into a restore descriptor and back through the menu keys of Navigation.
 * The user menu also covers culture switching, logout, and fetching, starting or removing a remote
 * support executable.
 */
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using welvolor.dalnetix.Data.Sql;
using dalnetix.Client.Presentation.Shell;
using dalnetix.Client.Presentation.Synchronization;
using dalnetix.Client.Presentation.Update;
using dalnetix.Client.Win.Base.Interfaces;
using dalnetix.Client.Win.SharedResources;
using Dalnetix.Common.Business.Settings;
using Dalnetix.Core;
using Dalnetix.Core.ServiceLocator;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.App.Forms;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Config;
using TelsaVio.Core.Objects;
using Serilog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Windows.Forms;

namespace TelsaVio.Client.Win.Base
{
	using SharedStrings = dalnetix.Client.Win.SharedStrings;

	/// <summary>
	/// The shell's navigation, user and synchronization menus, with the role checks
	/// and the menu keys of the main form's menu.
	/// </summary>
	public sealed class ShellMenu
	{
		/// <summary>
		/// One logger for the class, tagged with ShellMenu as its source context; Run, BuildLinks,
		/// the removal routine and CheckForUpdates' neighbours use it for warnings that must not
		/// interrupt the UI.
		/// </summary>
		private static readonly ILogger Log = Serilog.Log.ForContext<ShellMenu>();

		/// <summary>
		/// Host window, used as the owner of message boxes, as the call-center toggle target and to
		/// save the layout before logout.
		/// </summary>
		private readonly ShellHost _host;

		/// <summary>
		/// _host must be set before the builders run, because the call-center leaf reads
		/// _host.ToggleCallCenterDesk. _shortcuts is a field initializer, so it already exists here
		/// when Leaf registers shortcuts. SyncCommands is materialized with ToList, so its leaves
		/// and their shortcuts are built during construction.
		/// </summary>
		public ShellMenu(ShellHost host)
		{
			_host = host;
			Navigation = new NavigationViewModel(BuildNavigation());
			UserMenu = new NavigationViewModel(BuildUserMenu());
			SyncCommands = BuildSyncCommands().Where(c => c != null).ToList();
		}

		/// <summary>
		/// Role-filtered main navigation. Restored menu pages are looked up and executed only here.
		/// </summary>
		public NavigationViewModel Navigation { get; }

		/// <summary>
		/// Per-user commands: language, password, administration, service options, support, remote
		/// support, about and logout.
		/// </summary>
		public NavigationViewModel UserMenu { get; }

		/// <summary>Synchronization and update commands.</summary>
		public IReadOnlyList<NavItemViewModel> SyncCommands { get; }

		/// <summary>Keys of all commands reachable from the shell, for keyboard-navigation bookkeeping.</summary>
		public IEnumerable<string> CommandKeys
		{
			// Computed on each read, so it reflects the lists as they stand.
			get
			{
				// SelfAndDescendants flattens each top-level entry with its children, so keys
				// inside groups and submenus are included. Sync commands are appended without
				// descending. Only entries whose IsLeaf is true contribute a key.
				return new[] { Navigation, UserMenu }.SelectMany(n => n.Items).SelectMany(i => i.SelfAndDescendants())
					.Concat(SyncCommands).Where(i => i.IsLeaf).Select(i => i.Key);
			}
		}

		/// <summary>Runs the command registered under the key, whichever panel it sits on.</summary>
		public bool Execute(string key)
		{
			// Navigation is searched before UserMenu, and the first hit wins. SyncCommands is
			// consulted only when neither tree has the key, and then by exact key match.
			var item = new[] { Navigation, UserMenu }.Select(n => n.Find(key)).FirstOrDefault(i => i != null)
				?? SyncCommands.FirstOrDefault(c => c.Key == key);
			// Unknown keys and non-leaf entries return false without running anything. For leaves
			// built by Leaf, a failing action is caught in Run, so true means the command was
			// dispatched, not that it succeeded.
			if (item == null || !item.IsLeaf)
				return false;
			((System.Windows.Input.ICommand)item.Command).Execute(null);
			return true;
		}

		/// <summary>Key bound to the shortcut, so keyboard navigation can press any accelerator.</summary>
		public string KeyOf(Keys keys)
		{
			// Returns null for a combination no leaf registered. Keys combine as flags, so
			// Control|Shift|H and Control|H are different entries.
			return _shortcuts.TryGetValue(keys, out var key) ? key : null;
		}

		/// <summary>
		/// Filled by Leaf while the menus are built, holding only shortcuts of entries that passed
		/// their role check. Registering the same combination twice keeps the later key.
		/// </summary>
		private readonly Dictionary<Keys, string> _shortcuts = new Dictionary<Keys, string>();

		#region Back navigation restore

		/// <summary>Menu key of each document type that a menu entry opens.</summary>
		private static readonly Dictionary<string, string> MenuKeyByForm = new Dictionary<string, string>
		{
			["HomePageFRM"] = "mnuHome_HomePage",
			["MainSearchModule"] = "mnuCatalogs_Search",
			["TMSearchModule"] = "mnuCatalogs_TM",
			["OrgStructureFRM"] = "mnuCatalogs_OrgStructure",
			["SalesDataProductListFRM"] = "mnuCatalogs_ProductPrice",
			["SalesDataSearchModule"] = "mnuSalesData",
			["PlannerFRM"] = "mnuPlanning",
			["TransferOrderListModule"] = "mnuTransferOrders",
			["GrossToNetListModule"] = "mnuGrossToNet",
			["IssueListModule"] = "mnuIssues",
			["ContractListModule"] = "mnuFinance_Contracts",
			["WarehouseFRM"] = "mnuWarehouse_Main",
			["TrackingEntryFRM"] = "mnuTrackingSystem",
			["TMReportModule"] = "mnuReports_TM_Report",
			["MediaView"] = "mnu_Media",
			["EventManagementView"] = "mnuEventManagement",
			["CallCenterDashboard"] = "mnuReport_CallCenter",
			["CustomReportView"] = "mnuReports_Warehouse"
		};

		/// <summary>Restore key of a document window, for remembering back/forward history.</summary>
		public static RestoreDescriptor DescribeDocument(object document)
		{
			// An IShellDocument's RestoreName takes precedence over the runtime type name. A null
			// document yields a null name and so no descriptor.
			var name = (document as IShellDocument)?.RestoreName ?? document?.GetType().Name;
			if (name == null)
				return null;
			// Report windows share one prefix and carry their report filter after a '|'. For
			// example,
			// "ReportsView|ApplicationType.WinClient,SectionType.Planner,ActionType.ViewReport"
			// maps to mnuReports_Planner. A name without '|', or with any other filter, falls back
			// to mnuReports_Manager. These filter strings must stay identical to the ones the
			// report leaves pass in BuildNavigation.
			if (name.StartsWith("ReportsView", StringComparison.Ordinal))
			{
				var parts = name.Split('|');
				return RestoreDescriptor.Menu(parts.Length >= 2
					? parts[1] switch
					{
						"ApplicationType.WinClient,SectionType.ExpenseDiary,ActionType.ViewReport" => "mnuReports_ExpenseDiary",
						"ApplicationType.WinClient,SectionType.Planner,ActionType.ViewReport" => "mnuReports_Planner",
						_ => "mnuReports_Manager"
					} : "mnuReports_Manager");
			}
			// The EntryFRM name alone is not distinctive, so only a type whose namespace contains
			// ExpenseDiary is mapped to the expense diary entry.
			if (name == "EntryFRM" && document.GetType().Namespace?.Contains("ExpenseDiary") == true)
				return RestoreDescriptor.Menu("mnuFinance_ExpDiary");
			// Names missing from MenuKeyByForm give null, so that document gets no restore key.
			return MenuKeyByForm.TryGetValue(name, out var menu) ? RestoreDescriptor.Menu(menu) : null;
		}

		/// <summary>Title of a historic menu entry, so forward/back can show its button before it is reopened.</summary>
		public string TitleOf(RestoreDescriptor descriptor)
		{
			// Only Navigation is searched, so keys that live only in UserMenu or SyncCommands get
			// no title. A found non-leaf entry also gives null.
			if (descriptor.Kind == "Menu")
			{
				var item = Navigation.Find(descriptor.Key);
				return item?.IsLeaf == true ? item.Caption : null;
			}
			// A detail descriptor shows its key, which is the form name, as its title. Any other
			// kind gives null.
			return descriptor.Kind == "Detail" ? descriptor.Key : null;
		}

		/// <summary>Reopens a menu page or a detail form remembered in the back/forward history.</summary>
		public void OpenRestored(RestoreDescriptor descriptor)
		{
			// Menu descriptors reopen their page by running the navigation entry again. If the
			// user has since lost the role, the entry is absent from the tree.
			if (descriptor.Kind == "Menu")
			{
				Navigation.Execute(descriptor.Key);
				return;
			}
			// Detail descriptors need a first argument that parses as a Guid. A missing or
			// malformed id silently does nothing.
			if (descriptor.Kind != "Detail" || descriptor.Args.Count == 0
				|| !Guid.TryParse(descriptor.Args[0], out var id))
				return;
			// The key selects which business object is built from the id. Keys other than the
			// three listed do nothing.
			switch (descriptor.Key)
			{
				case "PersonDetailFRM":
					GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PersonDetailFRM, new PersonBO(id));
					break;
				case "InstitutionDetailFRM":
					GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.InstitutionDetailFRM, new InstitutionBO(id));
					break;
				case "InstitutionUnitDetailFRM":
					GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.InstitutionUnitDetailFRM, new InstitutionUnitBO(id));
					break;
			}
		}

		#endregion

		#region Navigation tree

		private static string Caption(string key, string fallback)
		{
			// Menu texts use the WinForms mnemonic syntax where "&&" is a literal '&'.
			return SharedStringsHelper.Text(key, fallback).Replace("&&", "\u0001").Replace("&", "").Replace("\u0001", "&");
		}

		/// <summary>
		/// Every menu-building branch and ShowTrackingSystem rely on this session role check. It is
		/// evaluated when the entry is built or clicked, not cached here.
		/// </summary>
		private static bool Role(SectionType section, ActionType action)
		{
			return AppSession.Instance.IsUserInRole(section, action);
		}

		/// <summary>
		/// A navigation entry that runs the given action and registers its shortcut.
		/// </summary>
		private NavItemViewModel Leaf(string key, string fallback, Action execute, Keys shortcut = Keys.None,
			string caption = null)
		{
			// The gesture stays null without a shortcut, so only the entries given a shortcut show
			// one.
			string gesture = null;
			// The shortcut is recorded before the entry exists, so KeyOf resolves it as soon as
			// this call returns.
			if (shortcut != Keys.None)
			{
				_shortcuts[shortcut] = key;
				// KeysConverter turns the flag combination into display text such as "Ctrl+P".
				gesture = new KeysConverter().ConvertToString(shortcut);
			}
			// An explicit caption bypasses the resource lookup, which is why some callers pass a
			// null fallback. The action is wrapped in Run with the entry's key, so errors are
			// logged under that key.
			return NavItemViewModel.Leaf(key, caption ?? Caption(key, fallback), () => Run(key, execute), gesture);
		}

		/// <summary>A leaf that opens a document through the form factory.</summary>
		private NavItemViewModel Show(string key, string fallback, GuiRequestor.FormTypes form, Keys shortcut = Keys.None,
			params object[] parameters)
		{
			// Parameters are forwarded unchanged to the form factory; when none are given, the
			// array is empty.
			return Leaf(key, fallback, () => GuiRequestor.Instance.DemandFormDisplay(form, parameters), shortcut);
		}

		/// <summary>
		/// Errors from a menu action are logged with the key and shown to the user instead of
		/// propagating into the UI event that invoked the command.
		/// </summary>
		private static void Run(string key, Action execute)
		{
			try
			{
				execute();
			}
			catch (Exception ex)
			{
				Log.Warning(ex, "Menu command {Key} failed", key);
				AppSession.showErrorMessage(ex);
			}
		}

		#endregion

		/// <summary>
		/// Yielded lazily, so every role check, caption lookup and shortcut registration happens
		/// when the sequence is enumerated. A denied role yields null in place of the entry, and
		/// BuildLinks can yield a null group entry.
		/// </summary>
		private IEnumerable<NavItemViewModel> BuildNavigation()
		{
			// Home page has no role check and registers Ctrl+Shift+H.
			yield return Show("mnuHome_HomePage", "Home Page", GuiRequestor.FormTypes.HomePageFRM, Keys.Control | Keys.Shift | Keys.H);

			// Only the search entry here registers a shortcut (F3). The media entry passes the
			// same resource string as fallback and caption, so its text is not looked up by key.
			yield return NavItemViewModel.Group("grpCustomers", SharedStrings.Resources.Strings.Shell_GroupCustomers,
				Role(SectionType.Search, ActionType.ViewPanel) ? Show("mnuCatalogs_Search", "Search", GuiRequestor.FormTypes.MainSearchFRM, Keys.F3) : null,
				Role(SectionType.TerritoryManagement, ActionType.ViewPanel) ? Show("mnuCatalogs_TM", "Territory Management", GuiRequestor.FormTypes.TeritoryManagementFRM) : null,
				Role(SectionType.OrgStructure, ActionType.ViewPanel) ? Show("mnuCatalogs_OrgStructure", "Organization Structure", GuiRequestor.FormTypes.OrgStructureFRM) : null,
				Role(SectionType.Media, ActionType.ViewPanel) ? Leaf("mnu_Media", SharedStrings.Resources.Strings.capMedia, () => GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.Media), caption: SharedStrings.Resources.Strings.capMedia) : null);

			yield return NavItemViewModel.Group("grpPlanning", SharedStrings.Resources.Strings.Shell_GroupPlanning,
				Role(SectionType.Planner, ActionType.ViewPanel) ? Show("mnuPlanning", "Planning", GuiRequestor.FormTypes.PlannerFRM, Keys.Control | Keys.P) : null,
				Role(SectionType.EventManagement, ActionType.ViewPanel) ? Leaf("mnuEventManagement", "Event Management", () => GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.EventManagement, ImageListFRM.GetIcon(ImageListFRM.Icons.event_management), SharedStringsHelper.Text("EventManagement", "Event Management"))) : null,
				Role(SectionType.CallCenter, ActionType.ViewPanel) ? Leaf("mnuCallCenter", "Call Center", _host.ToggleCallCenterDesk, caption: SharedStringsHelper.Text("CallCenter", "Call Center")) : null);

			yield return NavItemViewModel.Group("grpSales", SharedStrings.Resources.Strings.Shell_GroupSales,
				Role(SectionType.SalesData, ActionType.ViewPanel) ? Show("mnuSalesData", "SalesData", GuiRequestor.FormTypes.SalesData_MainFRM) : null,
				Role(SectionType.Productprice, ActionType.ViewPanel) ? Show("mnuCatalogs_ProductPrice", "Product Price", GuiRequestor.FormTypes.SalesDataProductPriceListFRM) : null,
				Role(SectionType.TransferOrders, ActionType.ViewPanel) ? Leaf("mnuTransferOrders", null, () => GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.TransferOrderListFRM), caption: SharedStringsHelper.Text("TransferOrders", "Transfer Orders")) : null,
				Role(SectionType.GrossToNet, ActionType.ViewPanel) ? Leaf("mnuGrossToNet", null, () => GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.GrossToNetListFRM), caption: SharedStringsHelper.Text("GrossToNet", "Gross To Net")) : null,
				Role(SectionType.Issues, ActionType.ViewPanel) ? Leaf("mnuIssues", null, () => GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.IssueListFRM), caption: SharedStringsHelper.Text("mnu_Issues", "Issues")) : null);

			yield return NavItemViewModel.Group("grpFinance", SharedStrings.Resources.Strings.Shell_GroupFinance,
				Role(SectionType.ExpenseDiary, ActionType.ViewPanel) ? Show("mnuFinance_ExpDiary", "Expense Diary", GuiRequestor.FormTypes.Finance_ExpenseDiary_EntryFRM) : null,
				AppSession.Instance.HasRightsForContracts() ? Show("mnuFinance_Contracts", "Contracts", GuiRequestor.FormTypes.Finance_Contract_ContractListFRM) : null);

			yield return NavItemViewModel.Group("grpLogistics", SharedStrings.Resources.Strings.Shell_GroupLogistics,
				Role(SectionType.Warehouse, ActionType.ViewPanel) ? Show("mnuWarehouse_Main", "Warehouse", GuiRequestor.FormTypes.WarehouseFRM) : null,
				Role(SectionType.TrackingSystem, ActionType.ViewPanel) ? Leaf("mnuTrackingSystem", null, ShowTrackingSystem, caption: SharedStringsHelper.Text("txtTrackingSystem", "Tracking System")) : null);

			// The update-requests leaf is added without a role check. Its owner list is fetched on
			// each click, because the query sits inside the lambda.
			yield return NavItemViewModel.Group("grpChangeRequests", Caption("mnuSync_UpdateRequests", "My Update Requests"),
				Leaf("mnuSync_UpdateRequests", "My Update Requests", () => GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.UpdateRequestsFRM,
					null, UpdateRequestManagerBO.getListForOwner(AppSession.Instance.DataOwnerUser.Values), false)),
				Role(SectionType.PersonProperties, ActionType.UpdatePropertiesOnline) ? Leaf("mnuSync_PersonOnlineEdit", "Edit Person Online", () => GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PersonOnlineEdit)) : null,
				Role(SectionType.PersonProperties, ActionType.UpdateSYTEVIAPropertiesOnline) ? Leaf("mnuSync_SyteviaPersonOnlineEdit", "Edit Person Online", () => GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.SyteviaPersonOnlineEdit)) : null);

			// Read once while the reports group is built and shared by both report-manager
			// entries, so clicks use these instances, not later session values.
			var reportManager = AppSession.Instance.ReportManager;
			var culture = LocalizationHelper.Instance.Culture;
			// The two filter strings passed to the report manager are the ones DescribeDocument
			// maps back to mnuReports_ExpenseDiary and mnuReports_Planner.
			yield return NavItemViewModel.Group("grpReports", SharedStrings.Resources.Strings.Shell_GroupReports,
				Role(SectionType.Statistics, ActionType.ViewPanel) ? Show("mnuReports_Manager", "Reports Manager", GuiRequestor.FormTypes.RSReportManagerFRM, parameters: new object[] { reportManager, culture }) : null,
				Role(SectionType.TerritoryManagement, ActionType.ViewReport) ? Show("mnuReports_TM_Report", "Teritory Management Report", GuiRequestor.FormTypes.TeritoryManagementReportFRM) : null,
				Role(SectionType.CallCenter, ActionType.ViewReport) ? Show("mnuReport_CallCenter", "Call Center Dashboard", GuiRequestor.FormTypes.CallCenterDashboard, parameters: new object[] { SharedStringsHelper.Text("mnuReport_CallCenter", "Call Center dashboard") }) : null,
				Role(SectionType.ExpenseDiary, ActionType.ViewReport) ? Show("mnuReports_ExpenseDiary", "Expense Diary Analysis", GuiRequestor.FormTypes.RSReportManagerFRM, parameters: new object[] { reportManager, culture, "ApplicationType.WinClient,SectionType.ExpenseDiary,ActionType.ViewReport" }) : null,
				Role(SectionType.Planner, ActionType.ViewReport) ? Show("mnuReports_Planner", "Planner Analysis", GuiRequestor.FormTypes.RSReportManagerFRM, parameters: new object[] { reportManager, culture, "ApplicationType.WinClient,SectionType.Planner,ActionType.ViewReport" }) : null,
				Role(SectionType.Warehouse, ActionType.ViewReport) ? Show("mnuReports_Warehouse", "Warehouse Analysis", GuiRequestor.FormTypes.CustomReport, parameters: new object[] { CustomReports.WarehouseAnalysis }) : null);

			// Yields null when the links group is unavailable.
			yield return BuildLinks();
		}

		/// <summary>
		/// Returns null when the role is missing or the links cannot be loaded, so a data failure
		/// only drops the links group after a warning.
		/// </summary>
		private NavItemViewModel BuildLinks()
		{
			if (!Role(SectionType.HPLinks, ActionType.Search))
				return null;
			List<HPlinkVO> links;
			try
			{
				links = HPlinkBO.findForUserAndKey(AppSession.Instance.DataOwnerUser.Values, "HEADER");
			}
			catch (Exception ex)
			{
				Log.Warning(ex, "Unable to load the header links");
				return null;
			}
			// Uses the two-letter language prefix of the configured culture, e.g. "de-DE" gives
			// "de".
			var language = ClientWinCFG.AppCulture.Substring(0, 2);
			return NavItemViewModel.Submenu("grpLinks", SharedStrings.Resources.Strings.Shell_GroupLinks,
				links.Select(link =>
				{
					// The first localization in that language wins; without one, the link's own
					// name is shown.
					var caption = link.Localization.Where(l => l.Language == language).Select(l => l.Value).FirstOrDefault() ?? link.Name;
					var id = link.Id;
					// The key is "LINK_" plus the link id, so each link gets its own key in
					// CommandKeys and Execute.
					return Leaf("LINK_" + id, null, () =>
					{
						// The link is reloaded by id on each click, so it opens with the data
						// current at that moment rather than what was loaded for the menu.
						var hpLink = new HPlinkVO(id);
						HPlinkDO.Instance.find(hpLink);
						HomePageFRM.OpenLink(hpLink);
					}, caption: caption);
				}).ToArray());
		}

		/// <summary>
		/// Like BuildNavigation this is an iterator, and each entry appears only when its condition
		/// holds at enumeration time.
		/// </summary>
		private IEnumerable<NavItemViewModel> BuildUserMenu()
		{
			if (Role(SectionType.GlobalTools, ActionType.BaseCatalogUse))
			{
				var current = AppSession.Instance.WinClientUserSetting.AppCulture.Name;
				// Each row of Cultures becomes a check entry. It starts checked when its culture
				// name equals the user's current setting.
				var cultures = Cultures.Select(c => NavItemViewModel.Check(c.Key, Caption(c.Resource, c.English), current == c.Culture,
					item =>
					{
						// Check marks change only when the culture really changed and was saved.
						// The clicked entry is compared by reference, and every sibling is
						// cleared, so exactly one stays checked.
						if (SwitchCulture(c.Culture))
							foreach (var check in UserMenu.Find("mnuTools_Culture").Children)
								check.IsChecked = ReferenceEquals(check, item);
					})).ToArray();
				yield return NavItemViewModel.Submenu("mnuTools_Culture", SharedStrings.Resources.Strings.Shell_Language, cultures);
			}
			// Password change needs both the role and password login being enabled.
			if (Role(SectionType.GlobalTools, ActionType.UpdateOwn) && AppSession.Instance.PasswordLoginEnabled)
				yield return Leaf("mnuTools_ChangePassword", "Change Password", () => GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PasswordChange, AppSession.Instance.DataOwnerUser.Values.LoginName));
			if (Role(SectionType.GlobalTools, ActionType.UseAdministratorTools))
				yield return Leaf("mnuTools_Admin", "System Administration", () => GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.AdminFRM));
			// The service submenu is always added. Its two refresh entries depend on these profile
			// settings, while the tooltip toggle is always present.
			var profiles = AppSession.Instance.GetModuleSetting<ProfilesModuleSetting>();
			yield return NavItemViewModel.Submenu("mnuService", SharedStrings.Resources.Strings.Shell_Service,
				profiles.UseDynamicCalculatedProfiles
					? Leaf("mnuService_RefreshDynFields", "Refresh calculated dynamic fields", () => AppSession.Instance.RefreshAllDynamicProfiles())
					: null,
				profiles.UseDynamicCalculatedUserProfiles
					? Leaf("mnuService_RefreshDynamicUserProfiles", "Refresh calculated user profiles", () => AppSession.Instance.RefreshAllDynamicUserProfiles())
					: null,
				NavItemViewModel.Check("mnuService_ShowToolTips", Caption("mnuService_ShowToolTips", "Show tooltip on grids"),
					AppSession.Instance.ShowTooltipsOnGrid, item =>
					{
						// The session flag is flipped first and the check mark then mirrors it, so
						// both stay equal even if the flag's setter adjusts the value.
						AppSession.Instance.ShowTooltipsOnGrid = !AppSession.Instance.ShowTooltipsOnGrid;
						item.IsChecked = AppSession.Instance.ShowTooltipsOnGrid;
					}));

			if (HasSupportInformation())
				yield return Leaf("mnuTools_Support", "Support", () => GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.Support));
			// Without the remote-support role, any remote support copy is removed and a running
			// instance is stopped while the menu is built, not on a click.
			if (Role(SectionType.RemoteSupport, ActionType.UsePassword))
				yield return Leaf("mnuSync_RemoteSupport", "Remote Support", StartAnyDesk);
			else
				RemoveAnyDesk();
			yield return Leaf("mnuTools_About", "About", () => GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.AboutFRM));
			// Logout runs only after a Yes answer.
			yield return Leaf("mnuTools_Logout", "Log Out", () =>
			{
				if (!ConfirmLogout())
					return;
				// The layout is saved before logout is requested, while the shell is still in
				// place.
				_host.SaveLayout();
				GuiRequestor.Instance.DemandAction(GuiRequestor.ActionTypes.Logout);
			});
		}

		/// <summary>
		/// Runs during construction, because the constructor materializes it with ToList.
		/// </summary>
		private IEnumerable<NavItemViewModel> BuildSyncCommands()
		{
			// The full sync entry and its Ctrl+Shift+S shortcut exist only when the client does
			// not run against the server database.
			if (!AppSession.RunAgainstServerDb)
				yield return Leaf("mnuSync_ServerDataRun", "Synchronize database with server", () =>
				{
					GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.SynchronizatorFRM, SyncWindowActions.RunFullSync);
					// After the synchronizer window is requested, the startup check event is
					// raised with a null argument.
					SyncAppStartupChecker.OnAppStartupCheckEvent(null);
				}, Keys.Control | Keys.Shift | Keys.S);
			// With an update service, the check runs in-process; otherwise only local mode opens
			// the synchronizer in update-only mode. Against the server database without an update
			// service there is no update entry. Both branches share the key mnuSync_ServerApp, and
			// at most one is yielded.
			var update = UpdateService.Current;
			if (update != null)
				yield return Leaf("mnuSync_ServerApp", "Check for updates", () => CheckForUpdates(update));
			else if (!AppSession.RunAgainstServerDb)
				yield return Leaf("mnuSync_ServerApp", "Check for updates", () => GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.SynchronizatorFRM, SyncWindowActions.UpdateOnly));
			// Maintenance is also limited to local-database mode.
			if (!AppSession.RunAgainstServerDb)
				yield return Leaf("mnuSync_Maintenance", "Maintenance", () => GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.SynchronizatorFRM, SyncWindowActions.Maintenance));
		}

		/// <summary>
		/// Because the method is async void, the catch is what keeps an exception from escaping the
		/// awaited check, where no caller could observe it.
		/// </summary>
		private async void CheckForUpdates(UpdateService update)
		{
			try
			{
				// Ampersands are removed, as a message box caption shows no mnemonic.
				var caption = SharedStringsHelper.Text("mnuSync_ServerApp", "Check for updates").Replace("&", "");
				// Only UpToDate and Failed show a message. Any other result shows nothing from
				// this method.
				switch (await update.CheckNowAsync())
				{
					case UpdateCheckResult.UpToDate:
						AppMessageBox.Show(_host, string.Format(SharedStrings.Resources.Strings.Update_UpToDate, update.InstalledVersion), caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
						break;
					case UpdateCheckResult.Failed:
						AppMessageBox.Show(_host, SharedStrings.Resources.Strings.syncVersionCheckServerFailure, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						break;
				}
			}
			catch (Exception ex)
			{
				AppSession.showErrorMessage(ex);
			}
		}

		/// <summary>
		/// The role is read again at click time. With it, the full tracking system opens for the
		/// data owner and current user; without it, only the entry form opens.
		/// </summary>
		private static void ShowTrackingSystem()
		{
			if (Role(SectionType.TrackingSystem, ActionType.ViewPanel))
				GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.TrackingSystemFRM, AppSession.Instance.DataOwnerUser, AppSession.Instance.CurrentUser.Values);
			else
				GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.TrackingEntryFRM);
		}

		/// <summary>
		/// Returns true only when the culture really changed and the setting was saved, which is
		/// what makes the culture menu move its check mark.
		/// </summary>
		private bool SwitchCulture(string culture)
		{
			try
			{
				var previous = AppSession.Instance.WinClientUserSetting.AppCulture;
				// SetAppCulture returns the resulting culture. Picking the current language
				// therefore returns false without saving or asking for a restart.
				if (AppSession.Instance.WinClientUserSetting.SetAppCulture(culture).Equals(previous))
					return false;
				// Only dirty settings are saved, for the current user. The new culture takes
				// effect after restart, as the message says.
				AppSession.Instance.WinClientUserSetting.SaveDirty(AppSession.Instance.CurrentUser.Values);
				AppMessageBox.Show(_host, SharedStringsHelper.Text("msgChangeCulture", "The application needs to be restarted for this setting to take place!"),
					"Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return true;
			}
			catch (Exception ex)
			{
				AppSession.showErrorMessage(ex, culture);
				return false;
			}
		}

		/// <summary>
		/// Closing the dialog or answering No both count as a refusal.
		/// </summary>
		private bool ConfirmLogout()
		{
			var logoutConfirmationText = SharedStringsHelper.Text("msgConfirmLogout", "Do you want to log out? Open windows will be closed without saving.");
			var caption = SharedStringsHelper.Text("mnuTools_Logout", "Log Out").Replace("&", "");

			var result = AppMessageBox.Show(_host, logoutConfirmationText, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

			return result == DialogResult.Yes;
		}

		/// <summary>
		/// The support entry appears only when a provider is registered and has at least one phone
		/// number, e-mail address or contact-hours entry, or non-empty extra text.
		/// </summary>
		private static bool HasSupportInformation()
		{
			var provider = Locator.Get<SupportInformationProvider>(nameof(SupportInformationProvider));
			return provider != null
				   && (provider.Settings.PhoneNumbers.Any()
					   || provider.Settings.Emails.Any()
					   || provider.Settings.ContactHours.Any()
					   || !string.IsNullOrEmpty(provider.Settings.AdditionalText));
		}

		/// <summary>
		/// File name of the remote support executable. Without ".exe" it is also the process name
		/// searched for.
		/// </summary>
		private const string AnyDeskExe = "AnyDesk-PRIVONOR.exe";

		/// <summary>
		/// Removes the copy from the AnyDesk folder below Tools and the running instance from the remote support folder.
		/// </summary>
		private static void RemoveAnyDesk()
		{
			// There are three steps: delete the bundled copy under the application's Tools folder,
			// stop instances running from the remote support folder, then delete the downloaded
			// copy. The executable file of a running process cannot be deleted on Windows, so the
			// stop comes before the last delete.
			string sourcePath = Path.Combine(ClientWinCFG.AppFolder, "Tools", "AnyDesk", AnyDeskExe);
			string remoteSupportFolder = ClientWinCFG.RemoteSupportFolder;
			string destinationPath = Path.Combine(remoteSupportFolder, AnyDeskExe);
			try
			{
				if (File.Exists(sourcePath))
					File.Delete(sourcePath);
			}
			catch (Exception ex)
			{
				Log.Warning(ex, "Failed to delete file {AnyDeskPath}", sourcePath);
			}
			// GetProcessesByName expects the name without extension, hence the removal of ".exe".
			foreach (var process in Process.GetProcessesByName(AnyDeskExe.Replace(".exe", "")))
			{
				bool processInFolder = false;
				try
				{
					// Only processes started from the remote support folder are stopped, and paths
					// are compared case-insensitively. Reading MainModule can throw for some
					// processes; such a process is then treated as not in the folder and left
					// running.
					processInFolder = Path.GetFullPath(remoteSupportFolder).Equals(Path.GetDirectoryName(process.MainModule.FileName), StringComparison.OrdinalIgnoreCase);
				}
				catch (Exception ex)
				{
					Log.Debug(ex, "Failed to check path of AnyDesk-PRIVONOR");
				}
				if (processInFolder)
				{
					try
					{
						// Waits for the process to exit and then two more seconds before the
						// delete below.
						process.Kill();
						process.WaitForExit();
						Thread.Sleep(TimeSpan.FromSeconds(2));
					}
					catch (Exception ex)
					{
						Log.Warning(ex, "Failed to kill AnyDesk-PRIVONOR in {AnyDeskFolder}", remoteSupportFolder);
					}
				}
			}
			// Failures are logged and not rethrown, because this also runs while the user menu is
			// built.
			try
			{
				if (File.Exists(destinationPath))
					File.Delete(destinationPath);
			}
			catch (Exception ex)
			{
				Log.Warning(ex, "Failed to delete file {AnyDeskRemoteSupportPath}", destinationPath);
			}
		}

		/// <summary>
		/// Downloads AnyDesk from the configured support address into the remote support folder
		/// as "AnyDesk-PRIVONOR.exe" and starts it.
		/// </summary>
		private static async void StartAnyDesk()
		{
			// Removing first clears any previous copy. This is needed because FileMode.CreateNew
			// below throws when the file already exists.
			RemoveAnyDesk();

			string remoteSupportFolder = ClientWinCFG.RemoteSupportFolder;
			string tempPath = Path.Combine(remoteSupportFolder, AnyDeskExe);

			try
			{
				var supportInformationProvider = Locator.Get<SupportInformationProvider>(nameof(SupportInformationProvider));
				// The folder is created if needed, the download is streamed straight into the
				// file, and the file is opened only after the copy completes and both streams are
				// disposed.
				using var httpClient = new HttpClient();
				Directory.CreateDirectory(remoteSupportFolder);
				// The download address comes from the support provider settings. Any failure,
				// including a missing provider, ends in the catch and an error message.
				await using (var fileStream = await httpClient.GetStreamAsync(supportInformationProvider.Settings.AnyDeskURl))
				await using (var outputFileStream = new FileStream(tempPath, FileMode.CreateNew))
				{
					await fileStream.CopyToAsync(outputFileStream);
				}
				ShellHelper.OpenFile(tempPath);
			}
			catch (Exception ex)
			{
				AppSession.showErrorMessage(ex);
			}
		}

		/// <summary>
		/// Each row gives the check entry's key, the culture name compared with the current one and
		/// passed to SwitchCulture, the resource key of the caption and the English fallback text.
		/// </summary>
		private static readonly (string Key, string Culture, string Resource, string English)[] Cultures =
		{
			("Culture_En", "en-US", "langEnglish", "English"),
			("Culture_EnGB", "en-GB", "langEnglishGB", "English (GB)"),
			("Culture_Cs", "cs-CZ", "langCzech", "Czech"),
			("Culture_Pl", "pl-PL", "langPolish", "Polish"),
			("Culture_Sk", "sk-SK", "langSlovak", "Slovak"),
			("Culture_Ru", "ru-RU", "langRussian", "Russian"),
			("Culture_Ro", "ro-RO", "langRomanian", "Romanian"),
			("Culture_Hu", "hu-HU", "langHungarian", "Hungarian"),
			("Culture_Tr", "tr-TR", "langTurkish", "Turkish"),
			("Culture_Bg", "bg-BG", "langBulgarian", "Bulgarian"),
			("Culture_Es", "es-ES", "langSpanish", "Spanish"),
			("Culture_sr-Latn-CS", "sr-Latn-CS", "langSerbianLatin", "Serbian (Latin)"),
			("Culture_it-IT", "it-IT", "langItalian", "Italian"),
			("Culture_id-ID", "id-ID", "langIndonesian", "Indonesian"),
			("Culture_fr-FR", "fr-FR", "langFrench", "French"),
			("Culture_de-DE", "de-DE", "langGerman", "German")
		};
	}
}
