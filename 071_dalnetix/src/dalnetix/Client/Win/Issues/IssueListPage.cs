/*
 * Shows issues in a grid filtered by creation date, assigned users, state and type checklists,
 * institution and number fields. BuildSearch turns those controls into an IssueSearchDto, and
 * Search sends it to the issue service and binds the result to the grid. Saved filters work both
 * ways: applying one runs Load to fill the controls, and saving one runs BuildSearch to capture
 * them. A merged observable clears the saved-filter selection whenever a user edits a control.
 * Code that sets controls itself raises the _loading counter first, so its changes do not clear
 * the selection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using welvolor.dalnetix.Client.Win.App.Controls;
using dalnetix.Client.Smart.Shared;
using welvolor.dalnetix.Client.Win.App.Controls.Toolbars;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.SearchConfig;
using welvolor.dalnetix.Shared;
using Dalnetix.Core;
using Dalnetix.EnumerationTables;
using Dalnetix.Issues.Contract;
using Dalnetix.Issues.Contract.Dto;
using ET = Dalnetix.Issues.Contract.ET;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Client.Win.Base.Services.UserFilter;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using ReactiveUI;
using Serilog;
using SharedStrings = dalnetix.Client.Win.SharedStrings.Resources.Strings;
namespace Dalnetix.Client.Win.Issues;
public sealed class IssueListPage : ModulePage {
    /// <summary>
    /// Keys of the toolbar buttons. OnTool switches on these values, so each must be unique and
    /// match the key passed to AddButton.
    /// </summary>
    public const string ShowIssueDetail = "tbData_ShowIssueDetail",
        ShowInstitutionDetail = "tbData_InstitutionDetal",
        Refresh = "tbData_Refresh",
        ExportGrid = "tbData_ExportGridToExcel",
        ExportToTemplate = "tbData_Issue_ExportToTemplate";
    /// <summary>
    /// ExportTemplate looks up the template combo by this key.
    /// </summary>
    private const string TemplateCombo = "tbMain_cmbExportTemplate";
    private readonly IIssueService _service = Core.ServiceLocator.Locator.Get<IIssueService>("IssueService");
    private readonly IssueModuleSettingDto _setting;
    private readonly WpfStateMachineToolbar _stateMachine;
    private readonly WpfColumnConfigToolbar _configToolbar;
    private readonly IDisposable _subscriptions;
    /// <summary>
    /// A nesting counter rather than a flag, because Load calls ResetConditions. ResetConditions
    /// raises the counter to 1 and lowers it to 0, then Load raises it again. Every increment is
    /// paired with a decrement in a finally block, so an exception cannot leave notifications
    /// muted.
    /// </summary>
    private int _loading;
    private string _issueNo, _invoiceNo, _depositNo, _ico;
    /// <summary>
    /// Module settings are fetched once here and later used for row colouring. The filters are
    /// built before ResetConditions, and the subscription is made after it, so the initial defaults
    /// never reach the saved-filter clearing.
    /// </summary>
    public IssueListPage(IWin32Window owner) : base(owner, SharedStringsHelper.Text("Issues", "Issues")) {
        _setting = _service.GetModuleSetting();
        Grid = new ModuleGridCTRL { Dock = DockStyle.Fill };
        Grid.Grid.AllowEditing = false;
        Grid.Grid.DoubleClickRow += (_, _) => ShowDetail();
        Grid.Grid.InitializeRow += Grid_InitializeRow;
        Grid.ToolClicked += (_, key) => OnTool(key);
        var tbCommands = Grid.AddToolbar("tlb_Commands", 0, 0);
        Grid.AddButton(tbCommands, ShowIssueDetail, "Show Issue detail", "Preview.png");
        Grid.AddButton(tbCommands, ShowInstitutionDetail, "Show Institution detail", "institution.png");
        Grid.AddButton(tbCommands, Refresh, "Refresh", "Refresh.png");
        if (AppSession.Instance.IsUserInRole(SectionType.Issues, ActionType.Export)) {
            Grid.AddButton(tbCommands, ExportGrid, "Export Grid", "Export.png");
            var combo = Grid.AddCombo(tbCommands, TemplateCombo, 150);
            // The combo lists only templates reachable through the data owner user's roles that
            // grant Export on Issues.
            PrintTemplateBO.FindTemplatesForRoles(AppSession.Instance.DataOwnerUser.Roles.Where(r => r.Definition.SectionType == SectionType.Issues && r.Definition.ActionType == ActionType.Export).ToList()).ForEach(t => combo.ComboItems.Add(new ToolbarComboItem(t, t.Name, false)));
            Grid.AddButton(tbCommands, ExportToTemplate, "Export to Template", "Export.png");
        }
        _stateMachine = new WpfStateMachineToolbar(SectionType.Issues, Grid.Toolbars);
        // A shift acts on the issue of the active row, which is null when no row is active.
        _stateMachine.StateShiftRequested += (_, e) => AppSession.Instance.StateMachine.ExecuteStateShift(SelectedIssue, e.Shift);
        _configToolbar = new WpfColumnConfigToolbar(Grid.Toolbars, SearchConfigVO.ConfigKey.Issues, false, true, Grid.Grid);
        // A configuration change reruns the search only when the event asks for it.
        _configToolbar.SelectedConfigChanged += (_, e) => { if (e.RunSearch) Search(); };
        Grid.Toolbars.LoadPositions(nameof(IssueListPage), false);
        CreatedDate = new DateRangeFilter(SharedStringsHelper.Text("Issue_CreatedDate", "Created Date"));
        AssignedTo = new UserFilter(SharedStringsHelper.Text("Issues_AssignedTo", "Assigned to"), owner, UserFilter.AllowedFor(SectionType.Issues));
        States = new ChecklistFilter(SharedStringsHelper.Text("Issues_States", "Issue States"));
        States.Load(AbstractEnumerationTable<ET.IssueStates, Dalnetix.Common.Service.Contract.Dto.DramerexTypeDto>.ET.Data.Select(s => new IssueTypeItem(s.Id, s.Name)), s => s.Id, s => s.Name);
        Types = new ChecklistFilter(SharedStringsHelper.Text("Issues_Types", "Issue Types"));
        Types.Load(AbstractEnumerationTable<ET.IssueTypes, Dalnetix.Common.Service.Contract.Dto.DramerexTypeDto>.ET.Data.Select(t => new IssueTypeItem(t.Id, t.Name)), t => t.Id, t => t.Name);
        SavedFilters = new SavedFiltersModel(owner, () => new IssueUserFilter(), IssueUserFilter.CreateFilter);
        // Applying a saved filter loads its search object into the controls. Filling stores the
        // current controls into a filter that is being saved.
        SavedFilters.Applied += (_, filter) => Load(((IssueUserFilter)filter).SearchObject);
        SavedFilters.Filling += (_, filter) => ((IssueUserFilter)filter).SearchObject = BuildSearch();
        Institution = new InstitutionFilter(owner);
        SearchCommand = ReactiveCommand.Create(Search);
        // Passing null makes Load restore the defaults and stop.
        ResetCommand = ReactiveCommand.Create(() => Load(null));
        ResetFilterCommand = ReactiveCommand.Create<string>(ResetFilter);
        ResetConditions();
        // Includes the page's own property changes, so RaiseNumbers notifications also pass
        // through here. That is why ResetConditions and Load raise them while _loading is
        // non-zero.
        _subscriptions = Observable.Merge(Changed.Select(_ => Unit.Default), CreatedDate.Changed.Select(_ => Unit.Default), AssignedTo.Changed.Select(_ => Unit.Default), Institution.Changed.Select(_ => Unit.Default), States.Tree.SelectionChanged, Types.Tree.SelectionChanged)
            .Where(_ => _loading == 0).Subscribe(_ => SavedFilters.Clear());
    }
    public ModuleGridCTRL Grid {
        get;
    }
    public SavedFiltersModel SavedFilters {
        get;
    }
    public DateRangeFilter CreatedDate {
        get;
    }
    public UserFilter AssignedTo {
        get;
    }
    public ChecklistFilter States {
        get;
    }
    public ChecklistFilter Types {
        get;
    }
    public InstitutionFilter Institution {
        get;
    }
    /// <summary>
    /// Used by BuildSearch only when no institution is chosen in the Institution filter. Guid.Empty
    /// means none. ResetConditions does not clear it.
    /// </summary>
    public Guid FilterByInstitution {
        get; set;
    }
    /// <summary>
    /// Not part of NumbersSummary, so this setter does not call RaiseNumbers.
    /// </summary>
    public string IssueNo {
        get => _issueNo; set => this.RaiseAndSetIfChanged(ref _issueNo, value);
    }
    public string InvoiceNo {
        get => _invoiceNo;
        set {
            this.RaiseAndSetIfChanged(ref _invoiceNo, value);
            RaiseNumbers();
        }
    }
    public string DepositNo {
        get => _depositNo;
        set {
            this.RaiseAndSetIfChanged(ref _depositNo, value);
            RaiseNumbers();
        }
    }
    public string Ico {
        get => _ico;
        set {
            this.RaiseAndSetIfChanged(ref _ico, value);
            RaiseNumbers();
        }
    }
    /// <summary>
    /// Joins the non-blank invoice, deposit and ICO values with ", ". For example, "F12", " " and
    /// "123" give "F12, 123". When all three are blank the result is null, not an empty string.
    /// </summary>
    public string NumbersSummary => (new[] { InvoiceNo, DepositNo, Ico }).Where(v => !string.IsNullOrWhiteSpace(v)).ToList() is { Count: > 0 } parts ? string.Join(", ", parts) : null;
    public bool IsNumbersDefault => NumbersSummary == null;
    public ReactiveCommand<Unit, Unit> SearchCommand {
        get;
    }
    public ReactiveCommand<Unit, Unit> ResetCommand {
        get;
    }
    public ReactiveCommand<string, Unit> ResetFilterCommand {
        get;
    }
    // Shared string label without the trailing colon.
    private static string Label(string key, string fallback)
        => SharedStringsHelper.Text(key, fallback).Trim().TrimEnd(':').Trim();
    public static string IssueNoLabel => Label("lblIssueNumber", "Issue number");
    public static string InvoiceNoLabel => Label("lblIssueInvoiceNumber", "Invoice number");
    public static string DepositNoLabel => Label("lblIssueDepositNumber", "Deposit number");
    public static string IcoLabel => Label("lblICO", "ICO");
    public static string NumbersLabel => SharedStrings.Issues_Numbers;
    /// <summary>
    /// The shared run-search caption with trailing dots, spaces and ellipsis trimmed.
    /// </summary>
    public static string SearchText => SharedStrings.cmdRunSearch.TrimEnd('.', ' ', '…');
    public static string ResetText => SharedStringsHelper.Text("btnResetConditions", "Reset all conditions");
    /// <summary>
    /// Loading the page loads the list of saved filters.
    /// </summary>
    protected override Task LoadDataAsync() => SavedFilters.LoadAsync();
    /// <summary>
    /// The refresh is not awaited; exceptions from it are logged instead of thrown.
    /// </summary>
    public void Initialize() => AsyncHelper.LogExceptions(_stateMachine.RefreshAsync());
    private void ResetConditions() {
        _loading++;
        try {
            // Defaults to the whole current month. The last day is found by adding one month to
            // the first day and subtracting one day, so a 30-day month gives days 1 to 30 and
            // February ends correctly.
            CreatedDate.Set(new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1), new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(1).AddDays(-1));
            // By default the filter lists only the current data owner user.
            AssignedTo.SetUsers([AppSession.Instance.DataOwnerUser.Values]);
            States.Reset();
            Types.Reset();
            Institution.Institution = null;
            InvoiceNo = DepositNo = Ico = IssueNo = null;
            // Raised after all the assignments, so the summary reflects all three numbers at once,
            // and inside the guard, so the notification does not clear the saved filter selection.
            RaiseNumbers();
        } finally {
            _loading--;
        }
    }
    /// <summary>
    /// Only the "Numbers" key clears values, and it leaves IssueNo alone. For any other key nothing
    /// changes, but the saved filter is still deselected.
    /// </summary>
    private void ResetFilter(string key) {
        _loading++;
        try {
            if (key == "Numbers") InvoiceNo = DepositNo = Ico = null;
        } finally {
            _loading--;
        }
        // This runs after the guard ends, so the notification counts as a user change. The
        // explicit Clear deselects the saved filter as well.
        RaiseNumbers();
        SavedFilters.Clear();
    }
    private void RaiseNumbers() {
        this.RaisePropertyChanged(nameof(NumbersSummary));
        this.RaisePropertyChanged(nameof(IsNumbersDefault));
    }
    /// <summary>
    /// Resets first, so any field missing from the saved search falls back to its default. Null
    /// Owners, States or Types keep the defaults. Owners are matched against AllowedUsers, so any
    /// stored id no longer allowed is dropped. Stored dates are converted to local time, and the
    /// institution is loaded again from its id.
    /// </summary>
    private void Load(IssueSearchDto search) {
        ResetConditions();
        if (search == null) return;
        _loading++;
        try {
            if (search.Owners != null) AssignedTo.SetUsers(AssignedTo.AllowedUsers.Where(u => search.Owners.Contains(u.Id)));
            if (search.States != null) States.Tree.SetCheckedIds(search.States);
            if (search.Types != null) Types.Tree.SetCheckedIds(search.Types);
            CreatedDate.Set(search.DateFrom?.ToLocalTime(), search.DateTo?.ToLocalTime());
            InvoiceNo = search.InvoiceNo;
            DepositNo = search.DepositNo;
            IssueNo = search.IssueNo;
            Ico = search.InstitutionICO;
            if (search.InstitutionId != null) {
                var bo = new InstitutionBO(search.InstitutionId.Value);
                bo.ensureLoaded();
                Institution.Institution = bo.Values;
            }
            RaiseNumbers();
        } finally {
            _loading--;
        }
    }
    /// <summary>
    /// Null numbers are sent as empty strings, and dates are reduced to their date part before
    /// conversion to UTC. Page 1 with a page size of 999999 requests the results as one page.
    /// GeoUnits are added only by Search, so saved filters do not store them.
    /// </summary>
    private IssueSearchDto BuildSearch() {
        var config = _configToolbar.CurrentConfig;
        var search = new IssueSearchDto {
            Owners = AssignedTo.Users.Select(u => u.Id).ToList(),
            States = States.Tree.GetCheckedIds(),
            Types = Types.Tree.GetCheckedIds(),
            DateFrom = CreatedDate.From.Date.ToUtcDate(),
            DateTo = CreatedDate.To.Date.ToUtcDate(),
            InvoiceNo = InvoiceNo ?? "",
            DepositNo = DepositNo ?? "",
            IssueNo = IssueNo ?? "",
            InstitutionICO = Ico ?? "",
            PageSize = 999999,
            Page = 1
        };
        // An institution chosen in the filter takes precedence over FilterByInstitution.
        if (Institution.Institution != null)
            search.InstitutionId = Institution.Institution.Id;
        else if (FilterByInstitution != Guid.Empty)
            search.InstitutionId = FilterByInstitution;
        if (config != null) {
            // Visible configured fields are split by group key. Dynamic-field keys lose their
            // "DF_" prefix, so "DF_Color" becomes "Color".
            search.Columns = [.. config.Fields.Where(f => f.Group.Key == "ISSUE" && !f.Hidden).Select(f => f.Key)];
            search.InstitutionColumns = [.. config.Fields.Where(f => f.Group.Key == "INSTITUTION" && !f.Hidden).Select(f => f.Key)];
            search.ProfileColumns = [.. config.Fields.Where(f => f.MainFieldType == SearchConfigFieldVO.AsociatedFieldType.DynField && !f.Hidden).Select(f => f.Key.Replace("DF_", ""))];
        }
        return search;
    }
    /// <summary>
    /// Errors are logged and shown to the user, not rethrown. The finally block refreshes the row
    /// counter and hides the busy indicator whether the search succeeded or not.
    /// </summary>
    public void Search() {
        GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.ShowBusy);
        try {
            var search = BuildSearch();
            search.GeoUnits = AppSession.Instance.CurrentUser.Values.Person.GeoUnits.Cast<BEGeoUnitVO>().Select(g => g.GeoUnit.Id).ToList();
            Grid.Grid.DataSource = _service.Search(search);
            if (_configToolbar.CurrentConfig != null) {
                SfGridConfig.ApplyConfig(Grid.Grid, _configToolbar.CurrentConfig);
                // Filtering counts as enabled when the applied config left any column with a
                // filter predicate.
                _configToolbar.FilteringEnabled = Grid.Grid.Columns.Any(c => c.FilterPredicates.Count > 0);
            }
            Grid.Grid.RefreshRowAppearance();
        } catch (Exception ex) {
            Log.Error(ex, "The search of the issues failed");
            AppSession.showErrorMessage(ex);
        } finally {
            Grid.Counter.RefreshLabels();
            GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.HideBusy);
        }
    }
    /// <summary>
    /// Colours a row only when both columns exist, the state is not terminal and the due date is a
    /// DateTime. A date equal to today gives LightSalmon, an earlier date gives IndianRed, and a
    /// later date leaves the row unchanged.
    /// </summary>
    private void Grid_InitializeRow(object sender, SfGridInitializeRowEventArgs e) {
        if (e.DataRow is not { } dataRow) return;
        if (!dataRow.Table.Columns.Contains("DUEDATE_0850")
            || !dataRow.Table.Columns.Contains("STATE_ID_0023"))
            return;
        if (dataRow["STATE_ID_0023"] is Guid state && _setting.TerminalStates.Contains(state)) return;
        if (dataRow["DUEDATE_0850"] is not DateTime dueDate) return;
        if (dueDate.Date == DateTime.Today)
            e.BackColor = System.Drawing.Color.LightSalmon;
        else if (dueDate < DateTime.Today)
            e.BackColor = System.Drawing.Color.IndianRed;
    }
    /// <summary>
    /// Reads the cell text and parses it as a Guid. A null row or unparsable text gives null.
    /// </summary>
    private Guid? IdOf(object row, string column) => row == null || !Guid.TryParse(Grid.Grid.GetCellText(row, column), out var id) ? null : id;
    public IssueDto SelectedIssue => IdOf(Grid.Grid.ActiveRow, "ID_0850") is { } id ? new IssueDto(id) : null;
    /// <summary>
    /// Selected rows take precedence. Without a selection the active row is used, and with neither
    /// the list is empty. Rows whose id does not parse are skipped.
    /// </summary>
    private List<Guid> SelectedIssues => (Grid.Grid.SelectedRowCount > 0 ? Grid.Grid.SelectedRows : Grid.Grid.ActiveRow == null ? new List<object>() : new List<object> { Grid.Grid.ActiveRow })
        .Select(r => IdOf(r, "ID_0850")).Where(id => id.HasValue).Select(id => id.Value).ToList();
    private void ShowDetail() {
        if (SelectedIssue is { } issue) GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.IssueDetail, issue);
    }
    private void OnTool(string key) {
        try {
            switch (key) {
                case ShowIssueDetail:
                    ShowDetail();
                    break;
                case Refresh:
                    Search();
                    break;
                case ShowInstitutionDetail: {
                        // Uses the active row's institution id. When there is none, the switch
                        // exits without opening a form.
                        if (IdOf(Grid.Grid.ActiveRow, "ID_0012") is not { } institution) break;
                        GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.InstitutionDetailFRM, new InstitutionVO(institution));
                        break;
                    }
                case ExportGrid:
                    Grid.Grid.ExportToExcel();
                    break;
                case ExportToTemplate:
                    ExportTemplate();
                    break;
            }
        } catch (Exception ex) {
            AppSession.showErrorMessage(ex);
        }
    }
    /// <summary>
    /// Does nothing unless the combo holds a template. The file name carries a timestamp to the
    /// second and the template's extension. When no export folder is configured, the file goes to
    /// the root of drive D.
    /// </summary>
    private void ExportTemplate() {
        if (Grid.Tool(TemplateCombo)?.SelectedValue is not PrintTemplateVO template) return;
        var content = _service.ExportToExcelTemplate(SelectedIssues, template.Id);
        var path = System.IO.Path.Combine(AppSession.Instance.SystemInfo.Values.ExportFolder ?? @"D:\", "IssueList_" + DateTime.Now.ToString("yyyyMMddHHmmss") + "." + template.Extension);
        System.IO.File.WriteAllBytes(path, content);
        CommonGuiServices.SaveToHiddenFolder(path);
        ShellHelper.OpenFile(path);
    }
    /// <summary>
    /// Disposing ends the subscription that clears the saved filters.
    /// </summary>
    public override void Dispose() => _subscriptions.Dispose();
    /// <summary>
    /// Logger scoped to this class, used when a search fails.
    /// </summary>
    private static readonly ILogger Log = Serilog.Log.ForContext<IssueListPage>();
}
