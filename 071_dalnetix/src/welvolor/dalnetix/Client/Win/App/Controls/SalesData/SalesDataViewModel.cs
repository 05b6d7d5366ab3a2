/*
 * Runs sales-data searches for the sales-data screen and turns the results into a grid table and,
 * when enabled, a pivot cube. Search picks a data source by territory grouping and by whether
 * gross-to-net fields are visible, then fixes column types and raises the Data change. The pivot
 * source is either an XMLA server cube or a local FlatDataSource built from Data; the local one is
 * rebuilt lazily through EnsurePivotTablePrepared, guarded by _olapDataLoaded.
 * OptimizeSearchByPlan must run after InitializeSalesPlan has filled AvailablePlan, and it
 * rewrites SearchVO and Config before a plan-based search.
 */
using Welvolor.Dalnetix.Common;

namespace welvolor.dalnetix.Client.Win.App.Controls.SalesData;

using System.Collections;
using System.Collections.Generic;
using System.Data;
using Dalnetix.Client.Presentation.Details;
using System.Linq;
using System.Threading.Tasks;
using Dalnetix.Client.Win.GrossToNet;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto.SalesData;
using Core;
using Core.Objects;
using Core.Objects.StaticLists;
using Core.Values;
using Core.Values.ModuleSettings;
using Core.Values.SearchConfig;
using Data.Sql;
using TelsaVio.Client.Win.App.Controls.SalesData;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using Infragistics.Olap;
using Infragistics.Olap.Data;
using Infragistics.Olap.Data.Xmla;
using Infragistics.Olap.Data.Xmla.SqlAnalysisServices2008;
using Infragistics.Olap.Xmla;
using ReactiveUI;
using Serilog;

public class SalesDataViewModel : ReactiveObject
{
    private static readonly ILogger log = Serilog.Log.ForContext<SalesDataViewModel>();
    /// <summary>
    /// Left null unless the constructor finds the pivot enabled and an OLAP source configured, so
    /// PivotDataSource can be null while ShowOnlineOlap is true.
    /// </summary>
    private readonly XmlaDataSource _olapOnlineDataSource;
    private FlatDataSource? _olapLocalDataSource;
    private bool _showOnlineOlap;
    /// <summary>
    /// True once the local cube matches the current Data; Search clears it and
    /// EnsurePivotTablePrepared sets it.
    /// </summary>
    private bool _olapDataLoaded;
    /// <summary>
    /// Union of institution-type ids denied to any group the data owner user belongs to; the
    /// SelectedInstitutionTypes setter always subtracts it.
    /// </summary>
    private List<Guid> _instituionTypeDenyAccess;
    private List<Guid>? _selectedInstitutionTypes;

    public GridCTRLView ViewMode { get; set; } = GridCTRLView.Grid;

    /// <summary>
    /// False on an institution tab or when the search groups by institution, even if the module
    /// setting allows pivots.
    /// </summary>
    public bool PivotEnabled => ModuleSetting.PivotEnable && !IsInstitutionTab && (SearchVO is null || SearchVO.GroupByTerritory != SalesDataTerritoryType.Institution);

    public bool IsInstitutionTab => Institution is not null;

    public bool ShowInstitutionDetailToolbars => !IsInstitutionTab && ModuleSetting.ShowInstitutionRelated;

    private SalesDataBO Client { get; set; }

    public DataTable Data { get; private set; }
    public SalesDataSearchDto SearchVO { get; set; }
    public SearchConfigVO Config { get; set; }
    public InstitutionVO? Institution { get; set; }

    public SalesDataModuleSetting ModuleSetting { get; }

    public List<SalesPlanAvailableDto>? AvailablePlan { get; set; }

    /// <summary>
    /// Chooses between the server cube and the locally built cube; the local one is null until
    /// EnsurePivotTablePrepared has run.
    /// </summary>
    public DataSourceBase PivotDataSource => ShowOnlineOlap ? _olapOnlineDataSource : _olapLocalDataSource!;
    public bool ShowOnlineOlap
    {
        get => _showOnlineOlap;
        set
        {
            // An unchanged value returns early, so no change events fire; a real change also
            // raises PivotDataSource because that value depends on this flag.
            if (value.Equals(_showOnlineOlap))
                return;
            _showOnlineOlap = value;
            this.RaisePropertyChanged();
            this.RaisePropertyChanged(nameof(PivotDataSource));
        }
    }

    /// <summary>
    /// Columns converted to double after a gross-to-net search when they are not already double.
    /// </summary>
    internal static readonly string[] DoubleColumns =
    [
        "COST_0603",
        "TO_SD_DISCOUNT",
        "TO_TOTALDISCOUNT",
        "TO_TOTALVOLUME",
        "TO_APPLIED1",
        "TO_APPLIED2",
        "DISCOUNT_5000",
        "VOLUME_5000",
        "DISTRIBUTOR_VOLUME_5000",
        "CurrentPriceVolume",
        "AvgSalesPrice",
        "MTPPrice",
        "MTPPriceValue",
        "GM_MTP_net",
        "CostPrice",
        "CostPriceValue",
        "CustomPriceValue",
        "NetMinusCoPriValueDynamic",
        "DYNAMIC_COGS_ACC",
        "CostPriceValueDynamic"
    ];

    /// <summary>
    /// Columns whose values are converted to percentages after every search, when present in Data.
    /// </summary>
    internal static readonly string[] PercentColumns =
    [
        "CostMargin",
        "GM_MTP_Percent",
        "PlanVolumePerformance",
        "CostMargDynamic"
    ];

    public SalesDataViewModel()
    {
        Client = new SalesDataBO();
        SearchVO = new SalesDataSearchDto();
        ModuleSetting = AppSession.Instance.GetModuleSetting<SalesDataModuleSetting>();

        // Runs while Institution is null and SearchVO is fresh, so only the module setting and the
        // default grouping decide whether the server cube is built; the database, cube and
        // measure-group names are reused for every name argument.
        if (PivotEnabled && !string.IsNullOrWhiteSpace(ModuleSetting.OlapSource))
        {
            var onlineDataSource = new XmlaDataSource
            {
                ServerUri =
                    new Uri(ModuleSetting.OlapSource),
                Database = new Database(ModuleSetting.OlapDatabaseName!, ModuleSetting.OlapDatabaseName!, ModuleSetting.OlapDatabaseName!, ModuleSetting.OlapDatabaseName!),
                Cube = new Cube(ModuleSetting.OlapCubeName!, ModuleSetting.OlapCubeName!, ModuleSetting.OlapCubeName!, ModuleSetting.OlapCubeName!),
                MeasureGroup = new MeasureGroup(ModuleSetting.OlapMeasureGroup!, ModuleSetting.OlapMeasureGroup!, ModuleSetting.OlapMeasureGroup!),
                Credentials = new XmlaNetworkCredential(ModuleSetting.OlapUsername!, welvolor.dalnetix.Common.Utils.Cryptography.Cipher.DecodeText(ModuleSetting.OlapPassword!))
            };
            _olapOnlineDataSource = onlineDataSource;
        }
        // With no deny rules, the deny list is empty and SelectedInstitutionTypes is not set here,
        // so its backing field stays null.
        if (!ModuleSetting.InstitutionTypeDenyAccess.Any())
        {
            _instituionTypeDenyAccess = [];
        }
        else
        {
            var groups = GroupBO.ListForUser(AppSession.Instance.DataOwnerUser.Values);
            _instituionTypeDenyAccess = [.. ModuleSetting.InstitutionTypeDenyAccess.Where(ag => groups.Any(g => g.Id == ag.Key)).SelectMany(ag => ag.Value).Distinct()];
            // Assigning the full type list goes through the setter, which removes the denied types
            // computed on the line above.
            SelectedInstitutionTypes = DramerexTypeSL<InstitutionTypeVO>.Instance.List.Select(t => t.Id).ToList();
        }
    }

    public async Task Search()
    {
        switch (SearchVO.GroupByTerritory)
        {
            case SalesDataTerritoryType.Institution:
                // Needs Institution set; this path ignores Config and the pivot.
                Data = Client.SearchForInstitution(Institution!.Id, SearchVO);
                break;
            case SalesDataTerritoryType.GeoUnit:
                // Reads the module setting again instead of using the ModuleSetting property.
                var showInstitutionData = AppSession.Instance.GetModuleSetting<SalesDataModuleSetting>().ShowInstitutionRelated;
                if (!showInstitutionData)
                {
                    // Without institution-related data, every visible field outside the SD group
                    // is hidden in Config itself, so the change persists for later searches.
                    foreach (var f in Config.Fields.Where(f => !f.Hidden && f.Group.Key != "SD"))
                    {
                        f.Hidden = true;
                    }
                }

                var fieldInstitutionStock = Config.Fields.FirstOrDefault(f => f.Key == "InstitutionStock");
                if (fieldInstitutionStock is not null
                    && !fieldInstitutionStock.Hidden
                    && !AppSession.Instance.IsUserInRole(SectionType.SalesData, ActionType.GetInstitutionAssortment)
                   )
                {
                    fieldInstitutionStock.Hidden = true;
                }

                // Field ids have the form group key, dot, field key, for example SD.VOLUME_5000.
                var fields = Config.Fields.Where(f => !f.Hidden).Select(f => f.Group.Key + "." + f.Key).ToList();
                var g2nFields = Config.Fields.Where(f => !f.Hidden && f.Group.Key == "G2NTypesGroup").Select(f => f.Key).ToList();
                // Any visible gross-to-net field routes the search through the server proxy;
                // otherwise the locally registered sales-data service is used.
                if (g2nFields.Any())
                {
                    Data = await ServerProxy.Instance.SalesDataSearch(SearchVO, fields, System.Threading.CancellationToken.None);
                    // The list is copied first so the converted columns can be changed while
                    // looping; double columns and NAME_0680 are skipped.
                    foreach (var column in Data.Columns.Cast<DataColumn>().ToList().Where(column => column.DataType != typeof(double) && column.ColumnName != "NAME_0680"))
                    {
                        // A column named TOSTATE_ followed by anything, a listed double column or
                        // a visible gross-to-net key is converted, with 0.0 passed to the
                        // conversion.
                        if (DoubleColumns.Contains(column.ColumnName) || column.ColumnName.StartsWith("TOSTATE_") || g2nFields.Contains(column.ColumnName))
                        {
                            GridConfig_new.ChangeColumnTypeWithConvert(column, 0.0);
                        }
                    }
                }
                else
                {
                    var dataSource = Dalnetix.Core.ServiceLocator.Locator.Get<ISalesDataService>("SalesDataService");
                    Data = dataSource.Search(SearchVO, fields);
                }
                // The discount column is removed when discounts are not requested, so neither the
                // grid nor a later cube sees it.
                if (!SearchVO.ShowDiscount && Data.Columns.Contains("DISCOUNT_5000"))
                    Data.Columns.Remove("DISCOUNT_5000");

                // A new result makes any earlier cube stale. The pivot is only rebuilt after the
                // column conversions if it is showing; otherwise it is rebuilt when the view
                // switches to it.
                _olapDataLoaded = false;
                // Records whether the result holds per-institution rows, judged by the presence of
                // INSTITUTION_ID.
                SearchVO.InstitutionDetail = this.Data.Columns.Contains("INSTITUTION_ID");
                break;
            default:
                // Only institution and geo-unit grouping are handled; any other grouping throws
                // before Data is touched.
                throw new ArgumentOutOfRangeException();
        }

        GridConfig_new.ChangeColumnTypes(Data, (List<SearchConfigFieldVO>)null);

        foreach (var key in PercentColumns.Where(key => Data.Columns.Contains(key)))
        {
            GridConfig_new.ChangeColumnValuesToPercentage(Data.Columns[key]!);
        }

        // Only geo-unit results feed the local cube, and only when the pivot view is showing;
        // otherwise the flag stays false until the view asks for it.
        if (SearchVO.GroupByTerritory == SalesDataTerritoryType.GeoUnit && ViewMode == GridCTRLView.PivotTable)
        {
            EnsurePivotTablePrepared();
        }

        // Raised last so bindings see Data after all type and percentage conversions.
        this.RaisePropertyChanged(nameof(Data));
    }

    public void EnsurePivotTablePrepared()
    {
        // Does nothing when the cube is current, pivots are disabled, or institutions without
        // sales are requested.
        if (_olapDataLoaded || !PivotEnabled || SearchVO.ShowInstitutionWithoutSales) return;
        // A saved pivot layout in Config wins; otherwise the layout of the previous local cube is
        // captured here, which must happen before the cube is replaced below.
        string customs = null;
        if (Config != null && !string.IsNullOrWhiteSpace(Config.PivotTableConfiguration))
            customs = Config.PivotTableConfiguration;
        else if (_olapLocalDataSource != null)
            customs = _olapLocalDataSource.SaveCustomizations();

        _olapLocalDataSource = PrepareCube(Data, Config);
        // Raised before reapplying the layout so bound views switch to the new cube first.
        this.RaisePropertyChanged(nameof(PivotDataSource));

        if (customs != null)
            PivotTableHelper.LoadCustomizationsSafe(_olapLocalDataSource, customs);
        _olapDataLoaded = true;
    }

    private static FlatDataSource PrepareCube(DataTable data, SearchConfigVO config)
    {
        // The first visible field among the institution name columns, or null when none is
        // visible.
        var institutionNameColumn = config.Fields.Where(f => !f.Hidden && InstitutionNameColumns.Contains(f.Key)).Select(f => f.Key).FirstOrDefault();
        // Each array is a hierarchy path from top level down: geographic structure ending in the
        // institution name, and a three-level product path.
        var parthsFields = new List<string[]>
        {
            new[] { "NAME_0100", "SORTNAME_0010", "NAME_0110", institutionNameColumn! }, // GEOSTRUC
            new[] { "NAME_0602", "NAME_0601", "NAME_0600" }
        };

        // Each visible dynamic field gets its own path, with the field itself as the top level
        // above the same lower levels as the geographic path.
        parthsFields.AddRange(config.Fields.Where(f => !f.Hidden && f.DynFldItem != null)
            .Select(f => new[] { f.Key, "SORTNAME_0010", "NAME_0110", institutionNameColumn! })); // Dyn

        // Measure columns aggregated by the cube; visible gross-to-net fields are added as further
        // measures.
        var countFields = new List<string>() {
            "VOLUME_5000",
            "COST_0603",
            "DISTRIBUTOR_VOLUME_5000",
            "TO_SD_DISCOUNT",
            "TO_TOTALDISCOUNT",
            "TO_TOTALVOLUME",
            "DISCOUNT_5000",
            "COUNT_5000",
            "AMOUNT_0603",
            "PIECESINPKG_0600"
        };
        countFields.AddRange(config.Fields.Where(f => !f.Hidden && f.Group.Key == "G2NTypesGroup").Select(f => f.Key));
        var flatDataSource = Dalnetix.Client.Presentation.Details.PivotTableHelper.BuildPivotTableDataSource(data, config, parthsFields, countFields);
        return flatDataSource;
    }

    /// <summary>
    /// Starts expanding every row and column hierarchy to its deepest level, index Levels.Count -
    /// 1; for a hierarchy of 3 levels that is level 2.
    /// </summary>
    public void ExpandHierarchies()
    {
        var tasks = new List<Task>();

        foreach (var item in PivotDataSource!.Rows.Concat(PivotDataSource.Columns).OfType<IFilterViewModel>())
        {
            var taskExpand = PivotDataSource.ExpandToLevelAsync(item, item.Hierarchy.Levels.Count - 1, false);

            // Expansions that return no task are skipped and do not delay the refresh.
            if (taskExpand != null)
            {
                tasks.Add(taskExpand);
            }
        }

        if (tasks.Any())
        {
            // The grid is refreshed once, after all expansions finish, and not at all when none
            // were started.
            Task.Factory.ContinueWhenAll(tasks.ToArray(), t => PivotDataSource!.RefreshGrid(), TaskContinuationOptions.ExecuteSynchronously);
        }
    }

    public DataTable GetPivotTable()
    {
        // Needs Institution set, as on an institution tab.
        return SalesDataDO.GetPivotedDataTable(Institution!.Id, SearchVO);
    }

    /// <summary>
    /// Returns true when SearchVO or Config was changed to fit the selected plan, and false without
    /// changes when no plan is chosen.
    /// </summary>
    public bool OptimizeSearchByPlan()
    {
        if (SearchVO.Plan == SalesDataPlanType.None)
            return false;

        var modifSearch = false;
        if (SearchVO.ShowInstitutionWithoutSales)
        {
            SearchVO.ShowInstitutionWithoutSales = false;
            modifSearch = true;
        }

        DateTime dateFrom;
        DateTime dateTo;
        // The date span is either the explicit range or the earliest start and latest end of the
        // selected periods.
        if (SearchVO.IsRange)
        {
            dateTo = SearchVO.DateTo;
            dateFrom = SearchVO.DateFrom;
        }
        else
        {
            var periods = PeriodBO.listPeriods()
                .Where(p => SearchVO.SelectedPeriods.Contains(p.Id))
                .ToList();
            dateTo = periods.Max(m => m.DateTo);
            dateFrom = periods.Min(m => m.DateFrom);
        }

        // best plan for given to date
        var planFiltered = AvailablePlan!
            .Where(p => p.PlanType == SearchVO.Plan)
            .ToList();
        // Prefers a plan covering dateTo; otherwise the plan with the latest end among those
        // starting on or before dateTo; otherwise the first plan of that type. With plans Jan–Mar
        // and Apr–Jun and dateTo 15 May, Apr–Jun covers it; with dateTo 1 Aug neither does and
        // Apr–Jun wins by its later end. First throws when no plan of the type is available.
        var plan = planFiltered.FirstOrDefault(p => p.From <= dateTo && p.To >= dateTo) ?? planFiltered
            .Where(p => p.From <= dateTo)
            .OrderByDescending(p => p.To)
            .FirstOrDefault() ?? planFiltered.First();

        SalesPeriodType periodTypeNeeded;
        try
        {
            // Case-insensitive parse of the plan period key; a failure is logged and turned into
            // OperationCanceledException.
            periodTypeNeeded = (SalesPeriodType)Enum.Parse(typeof(SalesPeriodType), plan.PeriodType!.TypeKey, true);
        }
        catch (Exception)
        {
            log.Error("Unknown period type: '{0}'", plan.PeriodType!.TypeKey!);
            throw new OperationCanceledException();
        }

        if (periodTypeNeeded != SearchVO.GroupPeriod)
        {
            SearchVO.GroupPeriod = periodTypeNeeded;
            // Reselects every period of the plan's type inside the date span, so the search groups
            // at the plan's granularity.
            SearchVO.SelectedPeriods = PeriodBO
                .listPeriodsForDateRange(dateFrom, dateTo)
                .Where(p => p.PeriodType.Equals(plan.PeriodType))
                .Select(p => p.Id)
                .ToList();
            modifSearch = true;
        }

        // A deferred query that filters on Hidden again each time it is enumerated, so only fields
        // still visible at that point count, and modifSearch is set only when a visible field is
        // really hidden.
        var enumerableFields = Config.Fields.Where(f => !f.Hidden);
        // Plans other than monthly hide institution, address and dynamic fields.
        if (SearchVO.Plan != SalesDataPlanType.Monthly)
        {
            foreach (var f in enumerableFields.Where(f => f.Group.Key == "INSTITUTION" || f.Group.Key == "ADDRESS" || f.DynFldItem != null))
            {
                modifSearch = true;
                f.Hidden = true;
            }
        }

        // Product-level and promotional fields are hidden for every plan type.
        foreach (var f in enumerableFields.Where(f =>
                     new[]
                     {
                         "NAME_5010", "NAME_0600", "SUKL_0600", "NAME_0601", "ID_0600", "PROCESS_INFO_5000",
                         "IDNO1_0600", "IDNO2_0600", "IDNO3_0600", "SAP_0600", "EAN_0600", "TO_NAME_0650",
                         "TARGET_GROUP", "MY_PROMOGROUPS", "REPS_PROMOGROUPS"
                     }.Contains(f.Key)))
        {
            modifSearch = true;
            f.Hidden = true;
        }

        // Product plans also hide NAME_0110.
        if (SearchVO.Plan == SalesDataPlanType.Product)
        {
            var f = enumerableFields.FirstOrDefault(f => f.Key == "NAME_0110");
            if (f != null)
            {
                modifSearch = true;
                f.Hidden = true;
            }
        }

        return modifSearch;
    }

    public void InitializeSalesPlan()
    {
        // Without the performance-control role, AvailablePlan keeps its current value.
        if (!AppSession.Instance.IsUserInRole(SectionType.SalesData, ActionType.ControlSalesPerfomance))
        {
            return;
        }

        AvailablePlan = SalesPlanBO.AvailablePlan(AppSession.Instance.DataOwnerUser.Values);
    }

    /// <summary>
    /// A search needs at least one geo unit or product, and then either both range dates set when
    /// grouping by range or at least one selected period otherwise.
    /// </summary>
    public static bool ValidateSearch(SalesDataSearchDto search)
    {
        if ((search.GeoUnits is null || search.GeoUnits.Count == 0) && (search.Products == null || search.Products.Count == 0))
        {
            return false;
        }

        if (search.GroupPeriod == SalesPeriodType.Range)
        {
            if (search.DateFrom == default || search.DateTo == default)
            {
                return false;
            }
        }
        else if (search.SelectedPeriods == null || search.SelectedPeriods.Count == 0)
        {
            return false;
        }

        return true;
    }

    public void FillPivotTableCustomization(object sender, GridConfigCustomizationEventArgs args)
    {
        // Leaves the customization unset when there is no pivot source.
        if (PivotDataSource == null)
            return;
        // Stores the current pivot layout in the event args so it is saved with the grid
        // configuration.
        args.PivotTableCustomization = PivotDataSource.SaveCustomizations();
    }

    public void LoadPivotTableCustomization(object sender, SelectedConfigChangedEventArgs args)
    {
        if (PivotDataSource == null) return;
        // A selected configuration without a stored pivot layout leaves the current layout as it
        // is.
        if (args.SelectedConfig == null || string.IsNullOrWhiteSpace(args.SelectedConfig.PivotTableConfiguration)) return;
        PivotTableHelper.LoadCustomizationsSafe(PivotDataSource, args.SelectedConfig.PivotTableConfiguration);

        this.RaisePropertyChanged(nameof(PivotDataSource));
    }

    public void ExportToTemplate(Guid templateId)
    {
        var salesDataService = Dalnetix.Core.ServiceLocator.Locator.Get<ISalesDataService>("SalesDataService");
        // A null result means nothing is written or opened.
        byte[]? exportFile = salesDataService.ExportToExcel(templateId, SearchVO, this.Data);
        if (exportFile != null)
        {
            // The bytes go to a new xlsx file name, which is then handed to SaveToHiddenFolder and
            // opened.
            var filename = CommonGuiServices.GetFilename("xlsx");
            System.IO.File.WriteAllBytes(filename, exportFile);
            CommonGuiServices.SaveToHiddenFolder(filename);
            CommonGuiServices.OpenFile(filename);
        }
    }

    private static readonly string[] InstitutionNameColumns = ["INSTITUTION_NAME", "INSTITUTION_PRINTNAME", "INSTITUTION_SORTNAME"];

    /// <summary>
    /// Returns null whenever the module does not filter by institution type, whatever was stored.
    /// </summary>
    public List<Guid>? SelectedInstitutionTypes
    {
        get => !ModuleSetting.FilterInstitutionTypes ? null : _selectedInstitutionTypes;
        // A null value selects all institution types; denied types are always removed before
        // storing.
        set => _selectedInstitutionTypes = (value ?? DramerexTypeSL<InstitutionTypeVO>.Instance.List.Select(t => t.Id)).Except(_instituionTypeDenyAccess).ToList();
    }

    public ArrayList? SelectedInstitutionTypesArray
    {
        get
        {
            // No selection, or filtering switched off, gives an empty list instead of null.
            if (SelectedInstitutionTypes?.Any() != true)
            {
                return [];
            }

            // Maps each selected id to its institution type item through the static list lookup.
            return [.. SelectedInstitutionTypes.Select(DramerexTypeSL<InstitutionTypeVO>.Instance.GetItemById).ToList()];
        }
    }

    public bool DontShowOrgStructureUpdateSelector { get; set; }


    public bool UpdateGeounitsOnOrgStructureChange { get; set; }

    public bool UpdateProductsOnOrgStructureChange { get; set; }
}
