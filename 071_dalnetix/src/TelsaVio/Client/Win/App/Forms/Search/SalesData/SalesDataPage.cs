/*
 * Joins a filter view model to a WinForms result grid. The constructor wires grid events and the
 * filter model's interactions to dialogs, and feeds each search command into SearchAsync one at a
 * time. SearchAsync calls RunSearchAsync, which builds the search from LegacySearch or the
 * filters, validates it, then either applies a plan optimization or warns about a large result. It
 * then refreshes the grid under a busy indicator. The outcome decides whether export is allowed
 * and whether a no-data message shows. GetParameters reuses BuildSearch to hand dates, target
 * group, user and visible dynamic field ids to charts and reports.
 */
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Client.Win.App.Controls.SalesData;
using welvolor.dalnetix.Client.Win.Base.Forms;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Client.Win.Base.Services;
using Welvolor.Dalnetix.Common;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.SearchConfig;
using welvolor.dalnetix.Shared;
using dalnetix.Client.Presentation.SalesData;
using dalnetix.Client.Smart.Shared;
using dalnetix.Client.Win.SharedStrings.Resources;
using Dalnetix.Common.Service.Contract.Dto.SalesData;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.App.Controls.SalesData;
using TelsaVio.Client.Win.App.Controls.SalesData.Grid;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Config;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using ReactiveUI;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reactive;
using System.Reactive.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace TelsaVio.Client.Win.App.Forms.Search.SalesData;

/// <summary>
/// The Sales Data search page: the filter model and the WinForms result grid it feeds.
/// </summary>
public sealed class SalesDataPage : dalnetix.Client.Smart.Shared.ModulePage
{
    private static readonly ILogger Log = Serilog.Log.ForContext<SalesDataPage>();

    private readonly IDisposable _subscriptions;
    private readonly welvolor.dalnetix.Client.Win.Base.Services.IParametersProvider _parametersProvider;
    private bool _canPlanVisits;
    /// <summary>
    /// Starts true so the filter pane shows; only the grid's full screen request turns it off in
    /// this class.
    /// </summary>
    private bool _isFilterBarVisible = true;

    public SalesDataPage(IWin32Window owner, string caption,
        welvolor.dalnetix.Client.Win.Base.Services.IParametersProvider parametersProvider) : base(owner, caption)
    {
        _parametersProvider = parametersProvider;
        Filters = new SalesDataFilterViewModel(new SalesDataFilterBackend());
        GridViewModel = new SalesDataViewModel();
        // The grid and the page share GridViewModel, so the Config and SearchVO set here are what
        // the grid refreshes from.
        Grid = new MainGridCTRL { Dock = DockStyle.Fill, ViewModel = GridViewModel, Enabled = true };
        // Export is off until the first results arrive
        Grid.AllowExport(false);
        Grid.RegistrerSelectedConfigChangedHandler(Grid_SelectedConfigChanged);
        // The grid's own filter toolbar stays only when legacy filters are switched on.
        if (!LegacyFilters.IsOn)
        {
            Grid.HideFilterToolbar();
        }

        // AsyncHelper.LogExceptions wraps the refresh so its failure is logged rather than lost,
        // since the event handler cannot await.
        Grid.TopClientsChanged += (_, _) => AsyncHelper.LogExceptions(Filters.RefreshTopClientsCountAsync());
        Grid.FullScreenRequested += (_, _) => IsFilterBarVisible = false;
        // A null target group list counts as zero, so the editor is hidden both when
        // institution-related data is off and when the user has no target groups.
        if (!GridViewModel.ModuleSetting.ShowInstitutionRelated ||
            (AppSession.Instance.TargetGroupList?.Count ?? 0) == 0)
        {
            Grid.hideTGEditor();
        }

        // The delegate reads DraggedActivities on each call, so plan visits always sees the grid's
        // current drag set rather than a copy taken now.
        PlanVisits = new PlanVisitsModel(() => Grid.DraggedActivities, Grid);
        DataCheck = new DataCheckViewModel();

        // Each interaction is answered synchronously by a modal dialog; a cancelled team-update
        // question gives the filter model a null output.
        Filters.AskTeamUpdate.RegisterHandler(interaction => interaction.SetOutput(AskTeamUpdate()));
        // The filter name is used both inside the question and as the dialog caption; Button2 as
        // default makes Enter answer No.
        Filters.ConfirmOverwriteFilter.RegisterHandler(interaction =>
            interaction.SetOutput(Confirm(Strings.msg_Overwrite + " \"" + interaction.Input + "\"?", interaction.Input)));
        Filters.ConfirmDeleteFilter.RegisterHandler(interaction =>
            interaction.SetOutput(Confirm(Strings.msg_delete + " \"" + interaction.Input + "\"?", interaction.Input)));

        // Concat subscribes to each deferred FromAsync only after the previous one completes, so a
        // second search request queues behind the running one instead of overlapping it.
        _subscriptions = Filters.SearchCommand.Select(_ => Observable.FromAsync(() => SearchAsync())).Concat().Subscribe();
    }

    /// <summary>The filter side of the page.</summary>
    public SalesDataFilterViewModel Filters { get; }

    /// <summary>What the legacy search button builds, when the port runs inside the legacy host.</summary>
    public Func<SalesDataSearchDto> LegacySearch { get; set; }

    /// <summary>Raised when the plan optimization changed the search, so the host can update the legacy search.</summary>
    public event EventHandler<SalesDataSearchDto> SearchOptimized;

    /// <summary>The view model of the result grid.</summary>
    public SalesDataViewModel GridViewModel { get; }

    /// <summary>The result grid.</summary>
    public MainGridCTRL Grid { get; }

    /// <summary>The data check of the current filter.</summary>
    public DataCheckViewModel DataCheck { get; }

    /// <summary>Shows the filter pane; the grid's full screen request hides it.</summary>
    public bool IsFilterBarVisible
    {
        get => _isFilterBarVisible;
        set => this.RaiseAndSetIfChanged(ref _isFilterBarVisible, value);
    }

    /// <summary>The button enabling state for plan visits.</summary>
    public bool CanPlanVisits
    {
        get => _canPlanVisits;
        private set => this.RaiseAndSetIfChanged(ref _canPlanVisits, value);
    }

    /// <summary>
    /// Label trims the text and drops trailing colons, so " Period: " becomes "Period"; a null
    /// string stays null.
    /// </summary>
    public static string PeriodLabel => Label(Strings.txtPeriod);
    public static string DistrictsLabel => Label(Strings.geoUnitName);
    public static string ProductsLabel => Label(Strings.grpProducts);
    public static string DistributorsLabel => Label(Strings.grpWholesalers);
    public static string InstitutionTypesLabel => Label(Strings.grpBoxInstType);
    public static string TransferOrderStatesLabel => Label(SharedStringsHelper.Text("TO_State", "State"));
    public static string PlansLabel => Label(Strings.chkPlan);
    /// <summary>
    /// Trailing dots, spaces and ellipses are removed, so "Run search..." becomes "Run search".
    /// </summary>
    public static string SearchText => Strings.cmdRunSearch.TrimEnd('.', ' ', '…');

    /// <summary>Strips the trailing colon from a filter label.</summary>
    private static string Label(string text) => text?.Trim().TrimEnd(':').Trim();

    protected override async Task LoadDataAsync()
    {
        try
        {
            // Filter loading is started without awaiting so it overlaps the sales plan work;
            // awaiting it last still routes its exception into the catch below.
            var filters = Filters.LoadAsync();
            // Task.Run keeps the sales plan initialization off the UI thread.
            await Task.Run(GridViewModel.InitializeSalesPlan);
            DataCheck.Initialize(SectionType.SalesData, _parametersProvider);
            await filters;
        }
        catch (Exception exception)
        {
            // A load failure is logged and shown; the page stays open with whatever did load.
            Log.Error(exception, "Unable to load the sales data filters");
            AppSession.showErrorMessage(exception);
        }
    }

    /// <summary>Asks a single question; the answer flows back to the filter model as the interaction output.</summary>
    private bool Confirm(string text, string caption) =>
        MessageDialog.Show(Owner, text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question,
            MessageBoxDefaultButton.Button2) == DialogResult.Yes;

    private async void Grid_SelectedConfigChanged(object sender, SelectedConfigChangedEventArgs e)
    {
        // The config is stored first because BuildSearch reads GridViewModel.Config to decide the
        // target group view.
        GridViewModel.Config = e.SelectedConfig;
        if (e.RunSearch)
        {
            await SearchAsync();
            // Returning here skips applyGridConfig when a search was run.
            return;
        }

        if (e.IsVisualSubset)
        {
            Grid.applyGridConfig();
        }
    }

    /// <summary>
    /// The legacy search build when the port runs inside the legacy host, the
    /// port's own build otherwise.
    /// </summary>
    public SalesDataSearchDto BuildSearch()
    {
        // LegacySearch takes priority whenever the host has set it; Filters.ToSearchDto is used
        // otherwise.
        var search = LegacySearch?.Invoke() ?? Filters.ToSearchDto();
        // An Institutions view with a visible TARGET_GROUP field is switched to Firms; a null
        // Config or a hidden field leaves the view as built.
        if (search.TargetGroupView == SalesDataTargetGroupViewType.Institutions &&
            GridViewModel.Config?.Fields.Exists(field => field.Key == "TARGET_GROUP" && !field.Hidden) is true)
        {
            search.TargetGroupView = SalesDataTargetGroupViewType.Firms;
        }

        return search;
    }

    /// <summary>Builds the search, validates it, runs the plan optimization and the server query and fills the grid.</summary>
    internal async Task SearchAsync()
    {
        bool hasData;
        try
        {
            hasData = await RunSearchAsync();
        }
        catch (OperationCanceledException)
        {
            // A cancellation, including the user answering No to the long-time question, ends
            // quietly and leaves the export state and messages untouched.
            return;
        }
        catch (Exception exception)
        {
            // Any other failure hides the busy indicator, is logged and shown, and also leaves the
            // export state as it was.
            GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.HideBusy);
            Log.Error(exception, "Sales data search failed");
            AppSession.showErrorMessage(exception);
            return;
        }

        // A search that failed validation counts as no data here, so export is turned off and the
        // no-data message appears.
        Grid.AllowExport(hasData && AppSession.Instance.IsUserInRole(SectionType.SalesData, ActionType.ExportToExcel));
        if (!hasData)
        {
            ShowNoData();
        }
    }

    /// <returns>Whether the search returned any rows.</returns>
    private async Task<bool> RunSearchAsync()
    {
        // SearchVO is stored before validation so the grid and the plan optimization work on this
        // search.
        GridViewModel.SearchVO = BuildSearch();
        var search = GridViewModel.SearchVO;
        if (!SalesDataViewModel.ValidateSearch(search))
        {
            return false;
        }

        // When the plan optimization changed the search, the row-count estimate is skipped; the
        // change goes back to the host through SearchOptimized or into the filter pane through
        // Apply.
        if (GridViewModel.OptimizeSearchByPlan())
        {
            if (LegacySearch is not null)
            {
                SearchOptimized?.Invoke(this, GridViewModel.SearchVO);
            }
            else
            {
                Filters.Apply(GridViewModel.SearchVO);
            }

            StyledMessageBoxFRM.Show(Caption,
                SharedStringsHelper.Text("msgSalesSearchPlanOptimized",
                    "Search parameters have been modified to show valid plan results"),
                StyledMessageBoxFRM.StyledMessageBoxButton.Ok,
                StyledMessageBoxFRM.StyledMessageBoxImage.Ok);
        }
        else
        {
            // The estimate multiplies products by geo units when grouped by geo unit, then by
            // whole weeks or by selected periods. For example, 50 products, 30 geo units and a
            // 140-day range give 50 × 30 × 20 = 30000, which asks for confirmation.
            var expectedRows = search.Products.Count;
            if (search.GroupByTerritory == SalesDataTerritoryType.GeoUnit)
            {
                expectedRows *= search.GeoUnits.Count;
            }

            if (search.GroupPeriod == SalesPeriodType.Range)
            {
                // Integer division drops partial weeks, so a range shorter than 7 days gives zero
                // and never triggers the question.
                expectedRows *= (search.DateTo.Subtract(search.DateFrom).Days / 7);
            }
            else
            {
                expectedRows *= search.SelectedPeriods.Count;
            }

            // Answering No throws OperationCanceledException, which SearchAsync swallows.
            if (expectedRows > 22500 && StyledMessageBoxFRM.Show(Caption,
                    SharedStringsHelper.Text("msgLongTime", "You have selected maximal detail, finding can take a long time. Continue?"),
                    StyledMessageBoxFRM.StyledMessageBoxButton.YesNo,
                    StyledMessageBoxFRM.StyledMessageBoxImage.QuestionMark) == DialogResult.No)
            {
                // a deliberate abort, surfaced as a cancelled search
                throw new OperationCanceledException();
            }
        }

        // The busy indicator covers only the grid refresh; the finally hides it even when
        // refreshData throws.
        GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.ShowBusy);
        try
        {
            await Grid.refreshData();
        }
        finally
        {
            GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.HideBusy);
        }

        // CanPlanVisits is updated only after a completed refresh, so a failed validation or
        // cancellation keeps its previous value.
        CanPlanVisits = search.InstitutionDetail &&
                        GridViewModel.ModuleSetting.ShowInstitutionRelated &&
                        Grid.RowCount > 0;
        return Grid.RowCount != 0;
    }

    private void ShowNoData() =>
        StyledMessageBoxFRM.Show(Caption,
            SharedStringsHelper.Text("msgNoProductsFound", "No data found!"),
            StyledMessageBoxFRM.StyledMessageBoxButton.Ok,
            StyledMessageBoxFRM.StyledMessageBoxImage.Exclamation);

    /// <summary>The parameters a managed search screen passes to its charts and grouped reports.</summary>
    public Dictionary<string, object> GetParameters()
    {
        var search = BuildSearch();
        // An invalid search shows the no-data message and returns null, so callers must handle a
        // null dictionary.
        if (!SalesDataViewModel.ValidateSearch(search))
        {
            ShowNoData();
            return null;
        }

        DateTime dateFrom;
        DateTime dateTo;
        // A range uses its own dates; no selected periods gives MinValue for both.
        if (search.GroupPeriod == SalesPeriodType.Range)
        {
            dateFrom = search.DateFrom;
            dateTo = search.DateTo;
        }
        else if (search.SelectedPeriods.Count == 0)
        {
            dateFrom = DateTime.MinValue;
            dateTo = DateTime.MinValue;
        }
        else
        {
            // The bounds are the earliest start and latest end among the selected periods, so two
            // non-adjacent periods also cover any unselected period between them.
            var periods = PeriodBO.listPeriods()
                .Where(p => search.SelectedPeriods.Contains(p.Id)).ToList();
            dateFrom = periods.Min(p => p.DateFrom);
            dateTo = periods.Max(p => p.DateTo);
        }

        // the visible id fields pass their ids: the field key without its prefixes
        var profileList = GridViewModel.Config == null ? null :
            GridViewModel.Config.Fields
                .Where(f => !f.Hidden && f.MainFieldType == SearchConfigFieldVO.AsociatedFieldType.DynField)
                .Select(f => new { field = f, name = f.Key.Replace("DF_", "").Replace("HIST_", "") })
                .Select(p => new Guid(p.name))
                .Distinct()
                .ToList();
        // @PROFILES_LIST is null when no grid config is loaded; otherwise every visible dynamic
        // field key must reduce to a Guid string, or new Guid throws, and Distinct collapses DF_
        // and HIST_ fields of the same id.
        return new Dictionary<string, object>
        {
            ["@DATE_FROM"] = dateFrom,
            ["@DATE_TO"] = dateTo,
            ["@TARGETGROUP_ID"] = search.TargetGroupId,
            ["@USER_ID"] = AppSession.Instance.DataOwnerUser.Values.Id,
            ["@PROFILES_LIST"] = profileList
        };
    }

    /// <summary>Asks the legacy team-update question; null when the user cancels.</summary>
    private TeamUpdateChoice AskTeamUpdate()
    {
        // The four buttons map as Yes for both, OK for products only, Retry for geo units only and
        // No for neither; the don't-ask flag is passed on with the choice.
        var result = StyledDialog.ShowWithCheckbox(Owner, Strings.SalesData_frmCaption,
            Strings.msgOrgStructureSelectionChanged, StyledDialogImage.Information,
            Strings.cbDontAskUntilRestart, out var dontAsk,
            new StyledDialogButton(Strings.txtProductsAndGeounits, DialogResult.Yes, true),
            new StyledDialogButton(Strings.txtProdutcs, DialogResult.OK),
            new StyledDialogButton(Strings.txtGeounits, DialogResult.Retry),
            new StyledDialogButton(Strings.txtNoThanks, DialogResult.No));
        // Cancel, as when the dialog is closed without a button, yields null rather than a choice.
        if (result == DialogResult.Cancel)
        {
            return null;
        }

        var geoUnits = result == DialogResult.Retry || result == DialogResult.Yes;
        var products = result == DialogResult.OK || result == DialogResult.Yes;
        return new TeamUpdateChoice(geoUnits, products, dontAsk);
    }

    public PlanVisitsModel PlanVisits { get; }

    /// <summary>Strips the HTML markup of a formatted text down to its plain text.</summary>
    public static string PlainText(string formatted) =>
        string.IsNullOrEmpty(formatted)
            ? null
            : WebUtility.HtmlDecode(
                Regex.Replace(Regex.Replace(formatted, "</p>|<br ?/?>", "\n"), @"<[^>]+>", "")).Trim();

    /// <summary>
    /// Runs the data check on the current filter when it can execute; the
    /// toolbar button runs through here.
    /// </summary>
    public void RunDataCheck()
    {
        // The data check starts only when DataCheck reports it can execute; the returned task is
        // not awaited, so the button click returns at once.
        if (DataCheck.CanExecute)
        {
            DataCheck.DoDataCheckAsync();
        }
    }

    public override void Dispose()
    {
        // Disposing the subscription stops further search commands from running searches on this
        // page.
        _subscriptions.Dispose();
        DataCheck.Dispose();
    }
}
