/*
 * Hosts the gross-to-net discount list: filter controls, a paged server-side search, and a toolbar
 * of commands that act on the selected grid rows. BuildSearch turns the filters into a
 * DiscountSearchDto, and SearchAsync sends it through ServerProxy. SearchAsync then binds the
 * returned DataSet to the grid and formats it with the current column configuration. Paging and
 * sort state live in fields that every search reads, so the page commands and sort changes only
 * adjust them and search again. Saved filters are filled from and applied to the same controls,
 * and the _loading counter tells programmatic changes apart from user edits, which discard the
 * saved-filter reference.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Client.Win.App.Controls.Toolbars;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Client.Win.GrossToNet;
using welvolor.dalnetix.Core.Objects.G2NDiscount;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.G2NDiscount;
using welvolor.dalnetix.Core.Values.SearchConfig;
using welvolor.dalnetix.Shared;
using dalnetix.Client.Smart.Shared;
using dalnetix.Client.Win.SharedStrings.Resources;
using Dalnetix.Core;
using Dalnetix.EnumerationTables;
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.GrossToNet.Import;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.Product.Service.Contract.Dto;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.App.Forms.Search.SalesData;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Client.Win.Base.Services.UserFilter;
using TelsaVio.Core.Values;
using ReactiveUI;

namespace Dalnetix.Client.Win.GrossToNet;

public sealed class GrossToNetListPage : ModulePage
{
    private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<GrossToNetListPage>();

    /// <summary>
    /// Keys of the toolbar buttons; OnToolAsync switches on the same constants, so a button key and
    /// its case label must stay equal.
    /// </summary>
    public const string ShowDetail = "tbData_ShowG2NDetail";
    public const string ShowInstitutionDetail = "tbData_InstitutionDetal";
    public const string Refresh = "tbData_Refresh";
    public const string ExportGrid = "tbData_ExportGridToExcel";
    public const string SwitchStates = "tbData_SwitchStateMulti";
    public const string Operations = "tbData_Operations";
    public const string MultiAssessment = "tbData_G2NMultiAssessment";
    public const string Import = "tbData_ImportG2N";

    /// <summary>
    /// Toolbar driven by the state machine for the GrossToNet section; its shift requests are
    /// routed to ShiftState.
    /// </summary>
    private readonly WpfStateMachineToolbar _stateMachine;
    /// <summary>
    /// Column configuration toolbar; its CurrentConfig decides which columns BuildSearch requests
    /// and how ApplyGridFormat lays out the grid.
    /// </summary>
    private readonly WpfColumnConfigToolbar _configToolbar;
    /// <summary>
    /// Merged subscription to every filter change, released in Dispose.
    /// </summary>
    private readonly IDisposable _subscriptions;

    // > 0 while filters are being programmatically changed (suppresses the reset of the saved filter).
    private int _loading;

    /// <summary>
    /// Total row count reported by the server, taken only when page 1 is loaded and reused on later
    /// pages to decide whether a next page exists.
    /// </summary>
    private int _rowsCount;
    /// <summary>
    /// Sort column and direction from the last grid sort; sent with every search so server paging
    /// keeps the same order.
    /// </summary>
    private string _sortedBy;
    private bool _sortAscending;

    private bool _showInstitutionSearch;

    /// <summary>
    /// Institution or discount name search.
    /// </summary>
    private string _institutionText;

    public GrossToNetListPage(IWin32Window owner) : base(owner, SharedStringsHelper.Text("GrossToNet", "Gross To Net"))
    {
        Grid = new ModuleGridCTRL { Dock = DockStyle.Fill };
        Grid.Grid.AllowEditing = false;
        Grid.Grid.AllowGrouping = false;

        // Double-click opens the same detail as the ShowDetail button.
        Grid.Grid.DoubleClickRow += (_, _) => ShowG2NDetail();

        // Server-side paging/sorting.
        Grid.Grid.AfterSortChange += Grid_AfterSortChange;

        // The event handler is synchronous, so the tool task is handed to
        // AsyncHelper.LogExceptions instead of being awaited.
        Grid.ToolClicked += (_, key) => AsyncHelper.LogExceptions(OnToolAsync(key));

        _stateMachine = new WpfStateMachineToolbar(SectionType.GrossToNet, Grid.Toolbars);
        _stateMachine.StateShiftRequested += (_, e) => ShiftState(e.Shift);

        var tb = Grid.AddToolbar("tlb_Commands", 1, 0);
        Grid.AddButton(tb, ShowDetail, "Show G2N Discount Detail", "Preview.png");
        Grid.AddButton(tb, ShowInstitutionDetail, "Show institution detail", "institution.png");
        Grid.AddButton(tb, Refresh, "Refresh", "Refresh.png");
        // Export, Operations, Multi assessment and Import are added only for users with the
        // matching role, and Operations is gated by the ShiftState role; the other four buttons
        // are always added.
        if (AppSession.Instance.IsUserInRole(SectionType.GrossToNet, ActionType.Export))
        {
            Grid.AddButton(tb, ExportGrid, "Export Grid", "Export.png");
        }
        Grid.AddButton(tb, SwitchStates, "Switch states", "Ok.png");
        if (AppSession.Instance.IsUserInRole(SectionType.GrossToNet, ActionType.ShiftState))
        {
            Grid.AddButton(tb, Operations, "Operations", "Ok.png");
        }
        if (AppSession.Instance.IsUserInRole(SectionType.GrossToNet, ActionType.ConfigRules))
        {
            Grid.AddButton(tb, MultiAssessment, "Multi assessment", "Ok.png");
        }
        if (AppSession.Instance.IsUserInRole(SectionType.GrossToNet, ActionType.Import))
        {
            Grid.AddButton(tb, Import, "Import", "Odeslat.png");
        }

        _configToolbar = new WpfColumnConfigToolbar(Grid.Toolbars, SearchConfigVO.ConfigKey.GrossToNet, false, true, Grid.Grid)
        {
            FilteringEnabled = true,
            FilteringVisible = false
        };
        // A configuration change starts a search only when the event asks for one.
        _configToolbar.SelectedConfigChanged += (_, e) =>
        {
            if (e.RunSearch)
            {
                AsyncHelper.LogExceptions(SearchAsync());
            }
        };

        Grid.Toolbars.LoadPositions("GrossToNetListFRM");

        CreatedDate = new DateRangeFilter(SharedStringsHelper.Text("date", "Date"));
        // The shared label is trimmed of spaces and a trailing colon so it can serve as a filter
        // title.
        Owners = new UserFilter(SharedStringsHelper.Text("lblCreatedBy", "Created by").Trim().TrimEnd(':').Trim(), owner, UserFilter.AllowedFor(SectionType.GrossToNet));
        States = new ChecklistFilter(SharedStringsHelper.Text("G2N_States", "G2N States"), false);
        States.Load(DramerexTypeSL<G2NDiscountStateTypeVO>.Instance.List, t => t.Id, t => t.TypeName);
        Types = new ChecklistFilter(SharedStringsHelper.Text("G2N_Types", "G2N Types"), false);
        Types.Load(AppSession.Instance.GrossToNetTypes, t => t.Id, t => t.TypeName);
        Products = new ChecklistFilter(SharedStringsHelper.Text("grpProducts", "Products").Trim().TrimEnd(':').Trim(), true);

        // Saved filters carry a DiscountSearchDto: Filling stores the current BuildSearch result
        // and Applied restores the controls through Load.
        SavedFilters = new SavedFiltersModel(owner, () => new G2NUserFilter(), G2NUserFilter.CreateFilter);
        SavedFilters.Applied += (_, filter) => Load(((G2NUserFilter)filter).SearchObject);
        SavedFilters.Filling += (_, filter) => ((G2NUserFilter)filter).SearchObject = BuildSearch();

        SearchCommand = ReactiveCommand.CreateFromTask(() => SearchAsync(true));
        ResetCommand = ReactiveCommand.Create(() => Load(null));

        // The page commands are enabled only while HasNextPage or HasPreviousPage is true; they
        // change Page and search without a restart, so the page number is kept.
        NextPageCommand = ReactiveCommand.CreateFromTask(
            async () =>
            {
                Page++;
                await SearchAsync(false);
            },
            this.WhenAnyValue(p => p.HasNextPage));
        PreviousPageCommand = ReactiveCommand.CreateFromTask(
            async () =>
            {
                // Clamped so the page never drops below 1.
                Page = Math.Max(1, Page - 1);
                await SearchAsync(false);
            },
            this.WhenAnyValue(p => p.HasPreviousPage));

        // Defaults are set before the subscription below exists, so this initial setup cannot
        // clear a saved filter.
        ResetConditions();

        // A manual filter change discards the reference to the saved filter.
        _subscriptions = Observable.Merge(
                CreatedDate.Changed.Select(_ => Unit.Default),
                Owners.Changed.Select(_ => Unit.Default),
                this.WhenAnyValue(p => p.InstitutionText).Select(_ => Unit.Default),
                States.Tree.SelectionChanged,
                Types.Tree.SelectionChanged,
                Products.Tree.SelectionChanged)
            .Where(_ => _loading == 0)
            .Subscribe(_ => SavedFilters.Clear());
    }

    public ModuleGridCTRL Grid { get; }

    public SavedFiltersModel SavedFilters { get; }

    public DateRangeFilter CreatedDate { get; }

    public UserFilter Owners { get; }

    public ChecklistFilter States { get; }

    public ChecklistFilter Types { get; }

    public ChecklistFilter Products { get; }

    /// <summary>
    /// Institution to filter with. When set, the search is limited to the discounts of that institution
    /// instead of the institution name search.
    /// </summary>
    public InstitutionVO FilterByInstitution { get; set; }

    /// <summary>
    /// Lets You override search request with a legacy TOrder structure
    /// Setting this value will overwrite this form's own context specific discount search preferences
    /// </summary>
    public Func<DiscountSearchDto> LegacySearch { get; set; }

    public bool ShowInstitutionSearch
    {
        get => _showInstitutionSearch;
        set => this.RaiseAndSetIfChanged(ref _showInstitutionSearch, value);
    }

    public string InstitutionText
    {
        get => _institutionText;
        set => this.RaiseAndSetIfChanged(ref _institutionText, value);
    }

    public static string InstitutionSearchLabel => SharedStringsHelper.Text("lblInstitutionOrG2NNameSearch", "Institution or discount").Trim().TrimEnd(':').Trim();

    public ReactiveCommand<Unit, Unit> SearchCommand { get; }

    public ReactiveCommand<Unit, Unit> ResetCommand { get; }

    public ReactiveCommand<Unit, Unit> NextPageCommand { get; }

    public ReactiveCommand<Unit, Unit> PreviousPageCommand { get; }

    /// <summary>
    /// Page sizes offered to the user; the last entry, AllRows, is labelled with the select-all
    /// text by PageSizeLabel.
    /// </summary>
    public static IReadOnlyList<int> PageSizes { get; } = new List<int> { 50, 100, 200, 500, 1000, AllRows };

    public const int AllRows = 999999;

    public static string SearchText => Strings.cmdRunSearch.TrimEnd('.', ' ', '…');

    public static string ResetText => SharedStringsHelper.Text("cmdReset", "Reset");

    /// <summary>
    /// Any size at or above AllRows shows the select-all text instead of a number.
    /// </summary>
    public static string PageSizeLabel(int size) => size >= AllRows ? Strings.SalesData_SelectAll : size.ToString();

    public string PageSizeText => PageSizeLabel(PageSize);

    private int _page;
    public int Page
    {
        get => _page;
        private set => this.RaiseAndSetIfChanged(ref _page, value);
    }

    private int _pageSize;
    public int PageSize
    {
        get => _pageSize;
        // A new page size restarts the search at page 1; assigning the current value returns
        // early, so no extra search runs.
        set
        {
            if (_pageSize == value)
            {
                return;
            }

            this.RaiseAndSetIfChanged(ref _pageSize, value);
            // PageSizeText is derived from PageSize, so its change has to be raised explicitly.
            this.RaisePropertyChanged(nameof(PageSizeText));

            AsyncHelper.LogExceptions(SearchAsync(true));
        }
    }

    private bool _hasNextPage;
    public bool HasNextPage
    {
        get => _hasNextPage;
        private set => this.RaiseAndSetIfChanged(ref _hasNextPage, value);
    }

    private bool _hasPreviousPage;
    public bool HasPreviousPage
    {
        get => _hasPreviousPage;
        private set => this.RaiseAndSetIfChanged(ref _hasPreviousPage, value);
    }

    private string _pageText;
    public string PageText
    {
        get => _pageText;
        private set => this.RaiseAndSetIfChanged(ref _pageText, value);
    }

    protected override async Task LoadDataAsync()
    {
        // The saved-filter load starts first and is awaited last, so it runs while the product
        // list is fetched on a worker thread.
        var savedFilters = SavedFilters.LoadAsync();

        var products = await Task.Run(() => new SalesDataFilterBackend().GetProducts());
        // Filling the product tree changes its selection; the counter keeps that change from
        // clearing the saved filter.
        _loading++;
        try
        {
            Products.LoadTree(products);
        }
        finally
        {
            _loading--;
        }

        await savedFilters;
    }

    public void Initialize()
    {
        AsyncHelper.LogExceptions(_stateMachine.RefreshAsync(null, null, null, null, null));
    }

    /// <summary>
    /// Restores the default filters: the current month as the date range, the data owner user as
    /// creator, empty checklists and no institution text.
    /// </summary>
    private void ResetConditions()
    {
        _loading++;
        try
        {
            // The end date is day 1 of next month minus one day, so the range covers the whole
            // current month; for a 30-day month it runs from day 1 to day 30.
            CreatedDate.Set(new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1), new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(1).AddDays(-1));
            Owners.SetUsers(new[] { AppSession.Instance.DataOwnerUser.Values });
            States.Reset();
            Types.Reset();
            Products.Reset();
            InstitutionText = null;
        }
        finally
        {
            _loading--;
        }
    }

    /// <summary>
    /// Applies a saved search to the controls. It always resets to the defaults first and then
    /// overlays only the parts the search sets, so a null search leaves the defaults, which is how
    /// ResetCommand works.
    /// </summary>
    private void Load(DiscountSearchDto search)
    {
        ResetConditions();

        if (search == null)
        {
            return;
        }

        _loading++;
        try
        {
            if (search.Owners != null)
            {
                // Only users still in AllowedUsers are restored, so a stored id that is no longer
                // allowed is dropped.
                Owners.SetUsers(Owners.AllowedUsers.Where(u => search.Owners.Contains(u.Id)));
            }

            if (search.States != null)
            {
                States.Tree.SetCheckedIds(search.States);
            }

            if (search.Types != null)
            {
                Types.Tree.SetCheckedIds(search.Types);
            }

            if (search.Products != null)
            {
                Products.Tree.SetCheckedIds(search.Products);
            }

            // BuildSearch stores the dates in UTC, so they are converted back to local time here;
            // null dates stay null.
            CreatedDate.Set(search.DateFrom?.ToLocalTime(), search.DateTo?.ToLocalTime());
            InstitutionText = search.InstitutionSearch;
        }
        finally
        {
            _loading--;
        }
    }

    /// <summary>
    /// Gathers the controls and the sort and paging state into one request. An empty filter is sent
    /// as every known value, not as an empty list; for example, with no state checked all state ids
    /// are sent. Geo units always come from the current user's person.
    /// </summary>
    internal DiscountSearchDto BuildSearch()
    {
        var config = _configToolbar.CurrentConfig;

        var search = new DiscountSearchDto
        {
            Owners = (!Owners.IsEmpty ? Owners.Users : Owners.AllowedUsers).Select(u => u.Id).ToList(),
            // An empty selection means all the known values.
            States = States.IsEmpty ? DramerexTypeSL<G2NDiscountStateTypeVO>.Instance.List.Select(t => t.Id).ToList() : States.Tree.GetCheckedIds(),
            Types = Types.IsEmpty ? AppSession.Instance.GrossToNetTypes.Select(t => t.Id).ToList() : Types.Tree.GetCheckedIds(),
            Products = Products.IsEmpty ? AbstractEnumerationTable<Dalnetix.Product.Service.Contract.ET.Products, ProductDto>.ET.Select(p => p.Id).ToList() : Products.Tree.GetCheckedIds(),
            DateFrom = CreatedDate.From.ToUtcDate(),
            DateTo = CreatedDate.To.ToUtcDate(),
            GeoUnits = AppSession.Instance.CurrentUser.Values.Person.GeoUnits.Cast<BEGeoUnitVO>().Select(g => g.GeoUnit.Id).ToList(),
            OrderColumn = _sortedBy,
            IsOrderAscending = _sortAscending,
            PageSize = PageSize,
            Page = Page
        };

        // Values of the legacy structure take precedence over the page state.
        DiscountSearchDto legacySearch;
        // The legacy callback overrides only the seven filter fields; sort, paging, geo units and
        // columns keep the page's values.
        if ((legacySearch = LegacySearch?.Invoke()) != null)
        {
            search.Owners = legacySearch.Owners;
            search.States = legacySearch.States;
            search.Types = legacySearch.Types;
            search.Products = legacySearch.Products;
            search.DateFrom = legacySearch.DateFrom;
            search.DateTo = legacySearch.DateTo;
            search.InstitutionSearch = legacySearch.InstitutionSearch;
        }

        // With no institution set, the text search comes from the legacy request when a callback
        // exists and from InstitutionText otherwise, and null becomes an empty string. With an
        // institution set, its id is sent and InstitutionText is not used.
        if (FilterByInstitution == null)
        {
            search.InstitutionSearch = (LegacySearch != null ? search.InstitutionSearch : InstitutionText) ?? "";
        }
        else
        {
            search.InstitutionId = FilterByInstitution.Id;
        }

        // Without a configuration no column lists are set. Each list takes the non-hidden fields
        // of one group or field type and strips the key prefix; the rest of a G2NSTATE_ key must
        // parse as a Guid, or the Guid constructor throws.
        if (config != null)
        {
            search.Columns = config.Fields.Where(f => f.Group.Key == "GROSSTONET" && !f.Hidden).Select(f => f.Key).ToList();
            search.StateColumns = config.Fields.Where(f => f.MainFieldType == SearchConfigFieldVO.AsociatedFieldType.G2NState && !f.Hidden).Select(f => new Guid(f.Key.Replace("G2NSTATE_", ""))).ToList();
            search.InstitutionColumns = config.Fields.Where(f => f.Group.Key == "INSTITUTION" && !f.Hidden).Select(f => f.Key).ToList();
            search.ProfileColumns = config.Fields.Where(f => f.MainFieldType == SearchConfigFieldVO.AsociatedFieldType.DynField && !f.Hidden).Select(f => f.Key.Replace("DF_", "")).ToList();
            search.G2NProfileColumns = config.Fields.Where(f => f.MainFieldType == SearchConfigFieldVO.AsociatedFieldType.G2NType && !f.Hidden).Select(f => f.Key.Replace("UPP_", "")).ToList();
            search.ItemColumns = config.Fields.Where(f => f.Group.Key == "GROSSTONET_ITEM" && !f.Hidden).Select(f => f.Key).ToList();
        }

        return search;
    }

    /// <summary>
    /// A restart returns to page 1, which also refreshes the stored total count. Errors are logged
    /// and shown, not rethrown. The busy indicator is hidden and the counter labels refreshed on
    /// every path, including the early return on a missing result.
    /// </summary>
    public async Task SearchAsync(bool restart = false)
    {
        if (restart)
        {
            Page = 1;
        }

        GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.ShowBusy);
        try
        {
            var vm = await ServerProxy.Instance.Search(BuildSearch());

            // A missing result leaves the grid bound to the previous data.
            if (vm?.DataSet == null)
            {
                return;
            }

            Grid.Grid.DataSource = vm.DataSet;
            var dt = vm.DataSet.Tables[0];

            if (Page == 1)
            {
                _rowsCount = vm.Count;
            }

            // A next page exists when this page came back full and fewer rows than the total have
            // been reached. With page size 100 and a total of 250, page 2 returns 100 rows and 200
            // < 250, so true; page 3 returns 50 rows, so false.
            HasNextPage = dt.Rows.Count >= PageSize && Page * PageSize < _rowsCount;
            HasPreviousPage = Page > 1;
            // The shown range is 1-based: page 2 of size 100 with 100 rows passes 101, 200 and the
            // server count.
            PageText = dt.Rows.Count == 0
                ? Strings.G2N_NoRecords
                : String.Format(Strings.G2N_Records, (Page - 1) * PageSize + 1, (Page - 1) * PageSize + dt.Rows.Count, vm.Count);
            if (dt.TableName == "1")
            {
                PageText += $" · {Strings.G2N_Recalculating}";
            }

            _configToolbar.GrouppingEnabled = false;

            // Formatting runs after binding because it reads the columns of the bound DataSet.
            ApplyGridFormat();

        }
        catch (Exception ex)
        {
            Log.Error(ex, "The search of the discounts failed");
            AppSession.showErrorMessage(ex);
        }
        finally
        {
            Grid.Counter.RefreshLabels();
            GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.HideBusy);
        }
    }

    private void Grid_AfterSortChange(object sender, EventArgs e)
    {
        // Only the first sort column is kept for the server request.
        var sort = Grid.Grid.Grid.SortColumnDescriptions.FirstOrDefault();
        if (sort == null)
        {
            return;
        }

        // Sort state is stored even when no search follows, so the next search uses it.
        _sortedBy = sort.ColumnName;
        _sortAscending = sort.SortDirection == System.ComponentModel.ListSortDirection.Ascending;

        // Re-sort on the server only when more than one page is in play.
        if (HasNextPage || HasPreviousPage)
        {
            // A new order changes what each page holds, so the search restarts at page 1.
            AsyncHelper.LogExceptions(SearchAsync(true));
        }
    }

    private void ApplyGridFormat()
    {
        var grid = Grid.Grid;

        // Without a configuration, neither the layout nor the number formats are applied.
        if (_configToolbar.CurrentConfig == null)
        {
            return;
        }

        SfGridConfig.ApplyConfig(grid, _configToolbar.CurrentConfig);

        if (grid.DataSource is DataSet ds && ds.Tables?.Count > 0)
        {
            foreach (DataColumn column in ds.Tables[0].Columns)
            {
                // Data columns that the grid does not show are skipped.
                if (!grid.ColumnExists(column.ColumnName))
                {
                    continue;
                }

                // Integer columns get no decimals; double and decimal columns get two.
                if (column.DataType == typeof(int))
                {
                    grid.SetColumnFormat(column.ColumnName, "N0");
                }
                else if (column.DataType == typeof(double) || column.DataType == typeof(decimal))
                {
                    grid.SetColumnFormat(column.ColumnName, "N2");
                }
            }
        }

        // Rows whose value in this column is a positive double get red text; all other rows,
        // including null or non-double values, keep the default colour.
        grid.SetColumnForeColorByRow("D_FINBONUS_PLUS_ABSOLUT", row => row is DataRowView drv && drv["D_FINBONUS_PLUS_ABSOLUT"] is double val && val > 0
            ? Color.Red
            : Color.Empty);
    }

    /// <summary>
    /// Builds a discount from the active row's ID_0680 column, or null when there is no active row,
    /// the column is missing or its value is not a Guid. Each read creates a new object.
    /// </summary>
    public G2NDiscountVO SelectedDiscount
    {
        get
        {
            var dr = Grid.Grid.ActiveDataRow;
            return dr != null && dr.Table.Columns.Contains("ID_0680")
                              && Guid.TryParse(Convert.ToString(dr["ID_0680"]), out var id)
                ? new G2NDiscountVO(id)
                : null;
        }
    }

    /// <summary>
    /// Selected discounts. If no row is selected, the active row is returned.
    /// </summary>
    public List<G2NDiscountVO> SelectedDiscounts
    {
        get
        {
            // Rows without the column or with an unparsable value are mapped to Guid.Empty and
            // then dropped.
            var ids = Grid.Grid.SelectedDataRows
                .Where(r => r.Table.Columns.Contains("ID_0680"))
                .Select(r => Guid.TryParse(Convert.ToString(r["ID_0680"]), out var id) ? id : Guid.Empty)
                .Where(id => id != Guid.Empty)
                .Select(id => new G2NDiscountVO(id))
                .ToList();

            // Falls back to the active row when no selected row yields an id.
            if (ids.Count == 0 && SelectedDiscount != null)
            {
                ids.Add(SelectedDiscount);
            }

            return ids;
        }
    }

    /// <summary>
    /// Unknown keys do nothing. Any exception, including the one ImportDiscounts throws for a
    /// missing importer type, is shown to the user instead of propagating.
    /// </summary>
    private async Task OnToolAsync(string key)
    {
        try
        {
            switch (key)
            {
                case ShowDetail:
                    ShowG2NDetail();
                    break;
                case Refresh:
                    await SearchAsync(true);
                    break;
                case ShowInstitutionDetail:

                    var dr = Grid.Grid.ActiveDataRow;

                    // Without an active row, the column, or a parsable institution id, the button
                    // does nothing.
                    if (dr == null || !dr.Table.Columns.Contains("ID_0012") || !Guid.TryParse(Convert.ToString(dr["ID_0012"]), out var id))
                        break;

                    GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.InstitutionDetailFRM, new InstitutionVO(id));
                    break;
                case SwitchStates:
                    SwitchStateMulti();
                    break;
                case ExportGrid:
                    Grid.Grid.ExportToExcel();
                    break;
                case Operations:
                    await ShowOperationsAsync();
                    break;
                case MultiAssessment:
                    GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.G2NDiscountMultiAssessment);
                    break;
                case Import:
                    ImportDiscounts();
                    break;
            }
        }
        catch (Exception ex)
        {
            AppSession.showErrorMessage(ex);
        }
    }

    private void ShowG2NDetail()
    {
        if (SelectedDiscount == null)
        {
            return;
        }

        // The detail opens an existing discount, so RequestedNew is false.
        var context = new G2NDiscountBO(SelectedDiscount) { RequestedNew = false };
        GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.GrossToNetDetail, context);
    }

    private void SwitchStateMulti()
    {
        var selectedRows = SelectedDiscounts;
        if (selectedRows.Count == 0)
        {
            return;
        }

        // The dialog gets the ids with the visible columns and the bound DataSet; the cast relies
        // on SearchAsync having bound a DataSet.
        var wrapper = new G2NMultiChangeStateViewModel
        {
            PassedIds = selectedRows.Select(d => d.Id).ToList(),
            PassedColumns = Grid.Grid.GetVisibleColumns(),
            PassedDataSet = (DataSet)Grid.Grid.DataSource
        };

        GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.ChangeMultiStatesFRM, wrapper);
    }

    private async Task ShowOperationsAsync()
    {
        // The busy indicator covers filling the operations view from the selected rows and is
        // hidden even on failure.
        GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.ShowBusy);
        try
        {
            await new OperationSelectorFRM().PopulateView(Grid.Grid.SelectedDataRows);
        }
        finally
        {
            GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.HideBusy);
        }
    }

    private void ImportDiscounts()
    {
        // The importer type name comes from the module settings and is instantiated by reflection;
        // an empty name throws, and OnToolAsync shows that error.
        var g2NLocal = Dalnetix.Core.ServiceLocator.Locator.Get<IG2NLocal>("G2NLocal");
        var moduleSettings = g2NLocal.GetG2NModuleSettings();
        var bulkImporterType = moduleSettings.BulkImporterTypeName;

        if (string.IsNullOrEmpty(bulkImporterType))
        {
            throw new Exception("Exporter type is not initialized.");
        }

        using var ofd = new OpenFileDialog { Filter = "All files (*.*)|*.*" };
        if (ofd.ShowDialog(Owner) != DialogResult.OK)
        {
            return;
        }

        var fileData = File.ReadAllBytes(ofd.FileName);
        // Type.GetType with throwOnError throws when the name cannot be resolved, and the name
        // match ignores case.
        var importer = (IBulkImport)Activator.CreateInstance(Type.GetType(bulkImporterType, throwOnError: true, ignoreCase: true));

        var discounts = importer.ImportFromExcel(fileData, out var message);
        // Any message from the importer is treated as an error: it is shown and nothing is saved.
        if (!string.IsNullOrEmpty(message))
        {
            AppMessageBox.Show(message, Strings.TO_MSGBOX_ErrorImport);
            return;
        }

        ServerProxy.Instance.PerformBulkAction("__SAVE__", discounts);
        AppMessageBox.Show(Strings.ImportSucceeded, Strings.TO_MSGBOX_Info);
    }

    /// <summary>
    /// Collects distributor id and institution code pairs from the selected rows, then runs the
    /// state shift on the discount of the active row. Collection stops at the first row that lacks
    /// either column or has an unparsable distributor id, and keeps the pairs gathered before it.
    /// </summary>
    private void ShiftState(welvolor.dalnetix.Core.Values.StateMachine.StateShiftVO shift)
    {
        var distributorInstitutionIds = new List<Tuple<Guid, string>>();

        foreach (var dataRow in Grid.Grid.SelectedDataRows)
        {
            if (!dataRow.Table.Columns.Contains("ID_5010_DISTRIBUTOR") ||
                !dataRow.Table.Columns.Contains("DISTRIB_INST_CODE_0681"))
                break;

            var rowCaptn = Convert.ToString(dataRow["ID_5010_DISTRIBUTOR"]);
            if (!Guid.TryParse(rowCaptn, out var dicsId))
                break;

            distributorInstitutionIds.Add(new Tuple<Guid, string>(
                dicsId,
                Convert.ToString(dataRow["DISTRIB_INST_CODE_0681"])));
        }

        AppSession.Instance.StateMachine.ExecuteStateShift(
            new welvolor.dalnetix.Client.Win.Base.Services.G2NExecuterParameter
            {
                Discount = new G2NDiscountBO(SelectedDiscount),
                DistributorInstitutionIds = distributorInstitutionIds
            },
            shift);
    }

    public override void Dispose()
    {
        // Ends the filter-change subscription, so later control changes no longer clear the saved
        // filter.
        _subscriptions.Dispose();
    }
}
