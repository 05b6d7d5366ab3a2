/*
 * Supplies the sales data filter screen with its option lists, defaults and saved filters by
 * reading the module setting, session rights, static lists and business objects, then turning them
 * into presentation items. Periods, organizational units and representatives are loaded lazily on
 * first use and cached for the lifetime of the instance. Representatives depends on OrgUnits, and
 * GetTeamSelection reads both. Saved filters live as extra data under a general owner and under
 * the data owner. Saving and deleting go back through the user filter object kept in each
 * SavedFilter's Source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto.SalesData;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Values;
using Dalnetix.Core.ServiceLocator;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using dalnetix.Client.Presentation.SalesData;
using dalnetix.Client.Win.Base.Services;
using dalnetix.Client.Win.SharedStrings.Resources;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Client.Win.Base.Services.UserFilter;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using ISalesDataBackend = dalnetix.Client.Presentation.SalesData.ISalesDataFilterBackend;
using Serilog;
using ActionType = welvolor.dalnetix.Core.Values.ActionType;
using DistributorVO = welvolor.dalnetix.Core.Values.DistributorVO;
using PeriodTypeVO = welvolor.dalnetix.Core.Values.PeriodTypeVO;
using PeriodVO = welvolor.dalnetix.Core.Values.PeriodVO;
using SectionType = welvolor.dalnetix.Core.Values.SectionType;

namespace TelsaVio.Client.Win.App.Forms.Search.SalesData
{
    /// <summary>
    /// Adapts the client's business objects and user filter storage to the presentation layer item
    /// lists defined in
    /// <see cref="ISalesDataBackend"/>.
    /// </summary>
    public sealed class SalesDataFilterBackend : ISalesDataBackend
    {
        /// <summary>
        /// Used only to report saved filters that cannot be read back.
        /// </summary>
        private static readonly ILogger Log = Serilog.Log.ForContext<SalesDataFilterBackend>();

        /// <summary>
        /// Fetched from the session once, when the instance is created; every method reads this
        /// same setting object.
        /// </summary>
        private readonly SalesDataModuleSetting _setting =
            AppSession.Instance.GetModuleSetting<SalesDataModuleSetting>();

        /// <summary>
        /// Filled by PeriodsWithData on first access; null means the periods have not been loaded
        /// yet.
        /// </summary>
        private List<PeriodVO>? _periodsWithData;

        /// <summary>
        /// Filled by OrgUnits on first access and reused by Representatives and GetTeamSelection.
        /// </summary>
        private List<TelsaVio.Core.Values.OrgUnitVO>? _orgUnits;

        /// <summary>
        /// Filled by Representatives, which also loads each person's geo units before caching the
        /// list.
        /// </summary>
        private List<TelsaVio.Core.Values.PersonVO>? _representatives;

        /// <summary>
        /// Assumes the session has a data owner whose values are loaded; the null-forgiving
        /// operator only silences the warning, so later member access would fail if they are
        /// missing.
        /// </summary>
        private static TelsaVio.Core.Values.UserVO DataOwner => AppSession.Instance.DataOwnerUser.Values!;

        public SalesDataFilterSettings GetSettings()
        {
            var session = AppSession.Instance;
            // The institution data access right gates both discount flags: ShowDiscountOption also
            // needs the price adjust right, and DiscountByDefault also needs the always-on
            // setting.
            var tgAllowed = session.IsUserInRole(SectionType.Institution, ActionType.DataAccess);
            var preselected = _setting.PreselectedDistributor;
            return new SalesDataFilterSettings
            {
                PeriodTypes = _setting.PeriodTypes,
                DiscountPeriodTypes = _setting.DiscountPeriodTypes,
                PreselectDateRange = _setting.PreselectDateRange,
                DefaultSelectedPeriodCount = _setting.DefaultSelectedPeriodCount,
                FilterInstitutionTypes = _setting.FilterInstitutionTypes,
                ShowTOStates = _setting.ShowTOStates,
                ShowInstitutionRelated = _setting.ShowInstitutionRelated,
                ShowZeroSales = _setting.ShowZeroSales,
                ShowMergeReplacedPharmacies = _setting.ShowInstitutionRelated && _setting.IsReplacedPharmaciesConfigured,
                ShowDiscountOption = tgAllowed && session.IsUserInRole(SectionType.Institution, ActionType.PriceAdjust),
                DiscountByDefault = tgAllowed && _setting.DiscountAllwaysOn,

                // Resolve the configured distributor keys to the distributor tree's identities.
                PreselectedDistributors = preselected.Count == 0
                    ? new List<Guid>()
                    : DistributorBO.List()
                        .Where(d => preselected.Contains(d.Key))
                        .Select(d => d.Id)
                        .ToList(),
            };
        }

        /// <summary>
        /// Lists the data owner's own geo units sorted by display name; Cast throws if an element
        /// is not a BEGeoUnitVO.
        /// </summary>
        public IReadOnlyList<FilterNodeData> GetDistricts() =>
            DataOwner.Person.GeoUnits.Cast<BEGeoUnitVO>()
                .OrderBy(be => be.GeoUnit.DisplayName)
                .Select(be => new FilterNodeData(be.GeoUnit.Id, be.GeoUnit.DisplayName))
                .ToList();

        public IReadOnlyList<FilterNodeData> GetProducts()
        {
            // Brands of the "PRESENT" type are never offered.
            var presentType = DramerexTypeSL<ProductBrandTypeVO>.Instance.GetItemByKey("PRESENT");
            // An empty product type list means every product type is accepted.
            var productTypes = _setting.ProductTypes;
            var promoted = AppSession.Instance.PromotedProducts;

            // Keeps a brand only if at least one of its products has an accepted type; the
            // promoted-only restriction is not applied here, so Brand may still drop it later.
            var brands = TelsaVio.Core.Objects.StaticLists.ProductBrandSL.Instance.List
                .Where(b => !b.Type.Equals(presentType) &&
                            TelsaVio.Core.Objects.StaticLists.ProductSL.Instance
                                .ListProductsForBrand(b)
                                .Any(p => productTypes.Count == 0 || productTypes.Contains(p.Type.TypeKey)))
                .OrderBy(b => b.ProductBrandName)
                .ToList();

            // Yields a brand's products after the promoted-only and product type filters, ordered
            // by name; each call queries the static product list again.
            IEnumerable<ProductVO> BrandProducts(ProductBrandVO brand)
            {
                IEnumerable<ProductVO> all = TelsaVio.Core.Objects.StaticLists.ProductSL.Instance.ListProductsForBrand(brand);
                if (_setting.ShowOnlyPromoted)
                {
                    // With ShowOnlyPromoted, only products whose id appears among the session's
                    // promoted products remain.
                    all = all.Where(p => promoted.Exists(pp => pp.Id == p.Id));
                }
                return all.Where(p => productTypes.Count == 0 || productTypes.Contains(p.Type.TypeKey))
                    .OrderBy(p => p.ProductName);
            }

            // Returns null when no product survives BrandProducts, for example when none of the
            // brand's products is promoted, so empty brands never reach the tree.
            FilterNodeData? Brand(ProductBrandVO brand)
            {
                var products = BrandProducts(brand)
                    .Select(p => new FilterNodeData(p.Id, p.ProductName))
                    .ToList();
                return products.Count == 0
                    ? null
                    : new FilterNodeData(brand.Id, brand.DisplayName, false) { Children = products };
            }

            // Distinct keeps one entry per molecule, and all brands without a molecule share a
            // single null entry.
            var molecules = brands.Select(b => b.Molecule).Distinct().ToList();

            // A single group with no molecule is flat; otherwise every molecule opens to its brands.
            if (molecules.Count == 1 && molecules[0] == null)
            {
                // Only when every brand lacks a molecule is the result a flat list of brand nodes;
                // null brand nodes are dropped.
                return brands.Select(Brand).Where(n => n != null).ToList()!;
            }

            var groups = new List<FilterNodeData>();
            foreach (var molecule in molecules)
            {
                var brandNodes = brands.Where(b => Equals(b.Molecule, molecule))
                    .Select(Brand).Where(n => n != null).ToList()!;
                // A molecule whose brands all lost their products gets no group.
                if (brandNodes.Count == 0) continue;
                // Brands without a molecule are collected under a group with Guid.Empty as id and
                // Strings.EmptyBrackets as label. For example, brand A with molecule X and brand B
                // without one give two groups: X holding A, and the bracket group holding B.
                groups.Add(molecule != null
                    ? new FilterNodeData(molecule.Id, molecule.Name, false) { Children = brandNodes }
                    : new FilterNodeData(Guid.Empty, Strings.EmptyBrackets, false) { Children = brandNodes });
            }
            return groups;
        }

        /// <summary>
        /// Defaults to all promoted products, without applying the product type or promoted-only
        /// filters used by GetProducts.
        /// </summary>
        public IReadOnlyList<Guid> GetDefaultProducts() =>
            AppSession.Instance.PromotedProducts.Select(p => p.Id).ToList();

        public IReadOnlyList<FilterNodeData> GetDistributors()
        {
            // A missing distributor list yields an empty tree instead of failing.
            if (DistributorSL.Instance.List is not { } all)
            {
                return Array.Empty<FilterNodeData>();
            }

            // Builds a node and its sorted children recursively by scanning the whole list for
            // entries whose parent is this distributor. A distributor is inactive when its
            // validity starts after today, or when it has an end date (not default) earlier than
            // today. For example, SDValidTo of yesterday marks it inactive, and a default
            // SDValidTo means it is open-ended.
            FilterNodeData Build(DistributorVO d) => new FilterNodeData(d.Id, d.Name)
            {
                IsInactive = d.SDValidFrom > DateTime.Today || (d.SDValidTo != default && d.SDValidTo < DateTime.Today),
                Children = all.Where(c => d.Equals(c.Parent))
                    .OrderBy(c => c.Name)
                    .Select(Build)
                    .ToList(),
            };
            // Only distributors without a parent start the tree; all others appear beneath their
            // parents.
            return all.Where(d => d.Parent == null).OrderBy(d => d.Name).Select(Build).ToList();
        }

        /// <summary>
        /// Periods whose type key has no SalesPeriodType mapping are dropped.
        /// </summary>
        public IReadOnlyList<SalesPeriod> GetPeriods() =>
            PeriodsWithData.Select(p => new SalesPeriod(
                    p.Id, p.Name, ToPeriodType(p.PeriodType), p.DateFrom, p.DateTo))
                .Where(p => p.Type != SalesPeriodType.NotSpecified).ToList();

        /// <summary>
        /// Loaded from SalesDataBO on first use and shared by GetPeriods and GetPeriodTypes.
        /// </summary>
        private List<PeriodVO> PeriodsWithData =>
            _periodsWithData ??= SalesDataBO.ListPeriodsWithData();

        /// <summary>
        /// Range leads the result, followed by the remaining types in configured order, or in
        /// static list order when nothing is configured. Example: configured ["month", "Range"]
        /// with month and week periods present gives Range first. "month" then matches MONTH,
        /// ignoring case, and maps to Month. "Range" either finds no period type or maps to
        /// NotSpecified, so it is dropped, and the result is [Range, Month].
        /// </summary>
        public IReadOnlyList<SalesPeriodType> GetPeriodTypes(IReadOnlyList<string> configured)
        {
            // The "Range" period type is offered when nothing is configured or when it is configured.
            var withData = DramerexTypeSL<PeriodTypeVO>.Instance.List
                .Where(type => PeriodsWithData.Exists(p => p.PeriodType.Id == type.Id)).ToList();
            // Note that the Range check below uses a case-sensitive Contains, unlike the key
            // lookup that follows.
            var types = new List<SalesPeriodType>();
            if (configured.Count == 0 || configured.Contains(nameof(SalesPeriodType.Range)))
            {
                types.Add(SalesPeriodType.Range);
            }

            // Only keys of period types that actually have periods survive; configured keys
            // without data become null and are removed.
            var keys = configured.Count == 0
                ? withData.Select(t => t.TypeKey)
                : configured.Select(k => withData.Find(t => t.TypeKey.Equals(
                    k, StringComparison.InvariantCultureIgnoreCase))?.TypeKey)
                    .Where(k => k != null)!;
            // Distinct removes duplicates caused by configured keys that differ only in case.
            types.AddRange(keys.Select(ToPeriodType)
                .Where(t => t != SalesPeriodType.NotSpecified).Distinct());
            return types;
        }

        private static SalesPeriodType ToPeriodType(PeriodTypeVO? type) =>
            ToPeriodType(type?.TypeKey);

        /// <summary>
        /// Matches exact, upper-case keys; any other key, and null, become NotSpecified, which
        /// callers filter out.
        /// </summary>
        private static SalesPeriodType ToPeriodType(string? typeKey) => typeKey switch
        {
            "WEEK" => SalesPeriodType.Week,
            "HALFMONTH" => SalesPeriodType.HalfMonth,
            "MONTH" => SalesPeriodType.Month,
            "QUARTER" => SalesPeriodType.Quarter,
            "CYCLE" => SalesPeriodType.Cycle,
            "YEAR" => SalesPeriodType.Year,
            _ => SalesPeriodType.NotSpecified,
        };

        /// <summary>
        /// Offers the module-filtered institution types except those denied to the data owner's
        /// groups.
        /// </summary>
        public IReadOnlyList<FilterNodeData> GetInstitutionTypes()
        {
            var denied = DeniedInstitutionTypes();
            return InstitutionTypeSLFilteredByModuleSettings.List
                .Where(t => !denied.Contains(t.Id))
                .Select(t => new FilterNodeData(t.Id, t.TypeName))
                .ToList();
        }

        public IReadOnlyList<Guid> GetDefaultInstitutionTypes()
        {
            // The organizational unit's preferred types, else pharmacies, restricted to the
            // institution types that are offered, are preselected.
            var all = InstitutionTypeSLFilteredByModuleSettings.List;
            // Preferred types come from the session's organizational unit setting.
            var preferred = TypeBO.Filter<InstitutionTypeVO>(AppSession.Instance.OrgUnitPreferredTypes);
            var defaults = preferred.Count == 0
                ? new[] { TelsaVio.Core.Objects.StaticLists.InstitutionTypeSL.GetPharmacy() }.Where(all.Contains)
                : preferred.Where(all.Contains);
            var denied = DeniedInstitutionTypes();
            // Denied types are removed from the defaults too, so a default can never be a type
            // that GetInstitutionTypes hides.
            return defaults.Where(t => t != null && !denied.Contains(t.Id)).Select(t => t.Id).ToList();
        }

        /// <summary>
        /// The deny setting maps group ids to institution type ids; the result is the union of the
        /// lists for every group the data owner belongs to. When nothing is configured, the group
        /// lookup is skipped.
        /// </summary>
        private List<Guid> DeniedInstitutionTypes()
        {
            if (!_setting.InstitutionTypeDenyAccess.Any())
            {
                return new List<Guid>();
            }
            var groups = GroupBO.ListForUser(DataOwner);
            return _setting.InstitutionTypeDenyAccess
                .Where(ag => groups.Any(g => g.Id == ag.Key))
                .SelectMany(ag => ag.Value)
                .Distinct()
                .ToList();
        }

        public IReadOnlyList<FilterNodeData> GetTransferOrderStates()
        {
            // Only states listed in the setting are shown, in the order of the session's
            // rights-based list.
            var shown = _setting.ToFilterStates.ToList();
            return AppSession.Instance.TransferOrderStatesByRight
                .Where(s => shown.Contains(s.Id))
                .Select(s => new FilterNodeData(s.Id,
                    SharedStringsHelper.Text("TO_" + s.TypeName.ToUpper(), s.TypeName)))
                .ToList();
        }

        /// <summary>
        /// Returns nothing without the mobile sales plan right or without an available plan.
        /// Otherwise "no plan" always comes first, so an empty plan list still yields that single
        /// option.
        /// </summary>
        public IReadOnlyList<PlanOption> GetPlans()
        {
            // Plans are offered only with the mobile sales plan right.
            if (!AppSession.Instance.IsUserInRole(SectionType.SalesPlan, ActionType.MobileSalesPlan))
            {
                return Array.Empty<PlanOption>();
            }

            var available = SalesPlanBO.AvailablePlan(DataOwner);
            if (available == null)
            {
                return Array.Empty<PlanOption>();
            }

            // Options follow a fixed order: none, institution, district, user, each added only if
            // such a plan exists.
            var plans = new List<PlanOption> { new(SalesDataPlanType.None, Strings.rbNoPlan) };
            if (available.Any(p => p.PlanType == SalesDataPlanType.Institution))
                plans.Add(new PlanOption(SalesDataPlanType.Institution,
                    SharedStringsHelper.Text("rbInstitutionPlan", "Institution plan")));
            if (available.Any(p => p.PlanType == SalesDataPlanType.District))
                plans.Add(new PlanOption(SalesDataPlanType.District,
                    SharedStringsHelper.Text("rbDistrictPlan", "District plan")));
            if (available.Any(p => p.PlanType == SalesDataPlanType.User))
                plans.Add(new PlanOption(SalesDataPlanType.User,
                    SharedStringsHelper.Text("rbUserPlan", "User plan")));
            return plans;
        }

        // The team selection is derived from organizational units: either the selected one or
        // those of the selected representative, widened by their child units.

        private List<TelsaVio.Core.Values.OrgUnitVO> OrgUnits => _orgUnits ??= DataOwner.Person.OrgUnits
            .Cast<BEOrgUnitVO>()
            .SelectMany(o => new[] { o.OrgUnit }.Concat(ChildUnits(o.OrgUnit)))
            .OrderBy(ou => ou.OrgUnitName)
            .Distinct()
            .ToList();

        /// <summary>
        /// Representatives assigned to any unit in OrgUnits (including child units), sorted by
        /// SortName and computed once.
        /// </summary>
        private List<TelsaVio.Core.Values.PersonVO> Representatives
        {
            get
            {
                if (_representatives != null) return _representatives;
                var orgUnits = OrgUnits;
                var representatives = PersonBO.listAllRepresentatives()
                    .Where(r => r.OrgUnits.Cast<BEOrgUnitVO>()
                        .Any(ou => orgUnits.Any(o => o.Id == ou.OrgUnit.Id)))
                    .OrderBy(r => r.SortName)
                    .ToList();
                // Geo units must be loaded here because GetTeamSelection later collects each
                // representative's GeoUnits.
                foreach (var representative in representatives)
                {
                    // Load each representative's geo units.
                    new PersonBO(representative).loadGeoUnits();
                }
                return _representatives = representatives;
            }
        }

        /// <summary>
        /// Every organizational unit below the given one, following the static organizational
        /// unit tree.
        /// </summary>
        private static IEnumerable<TelsaVio.Core.Values.OrgUnitVO> ChildUnits(TelsaVio.Core.Values.OrgUnitVO? ou)
        {
            // A null unit yields no children.
            if (ou == null) yield break;
            // Depth-first traversal that skips tree rows marked IsNew and yields each child before
            // its own descendants.
            foreach (var tree in TelsaVio.Core.Objects.StaticLists.OrgUnitSL.Instance.Tree
                .Where(t => !t.IsNew && ou.Equals(t.Parent)))
            {
                yield return tree.Child;
                foreach (var child in ChildUnits(tree.Child))
                {
                    yield return child;
                }
            }
        }

        /// <summary>
        /// A given org unit takes precedence over a representative. Otherwise the representative
        /// must be in Representatives, or First throws.
        /// </summary>
        public TeamSelection GetTeamSelection(Guid? orgUnit, Guid? representative)
        {
            List<TelsaVio.Core.Values.OrgUnitVO> orgUnits;
            List<TelsaVio.Core.Values.PersonVO>? representatives = null;
            if (orgUnit != null)
            {
                // An id not found in OrgUnits leaves the list empty, and the selection then
                // contains no geo units.
                orgUnits = OrgUnits.Where(o => o.Id == orgUnit.Value).ToList();
            }
            else
            {
                var person = Representatives.First(r => r.Id == representative);
                representatives = new[] { person }.ToList();
                // Starts from the representative's own units, which need not all be in OrgUnits.
                orgUnits = person.OrgUnits.Cast<BEOrgUnitVO>().Select(be => be.OrgUnit).ToList();
            }

            // When no representative is selected, every representative of the selected
            // organizational units is served; child organizational units belong to the same
            // team as their parent.
            bool added;
            // Repeats until a pass adds no new unit; unlike ChildUnits, this does not skip IsNew
            // rows. Example with A above B above C: pass one adds B, pass two adds C, and pass
            // three adds nothing and stops.
            do
            {
                added = false;
                foreach (var next in orgUnits.SelectMany(ou => TelsaVio.Core.Objects.StaticLists.OrgUnitSL.Instance.Tree
                    .Where(t => ou.Equals(t.Parent))).ToList())
                {
                    if (!orgUnits.Contains(next.Child))
                    {
                        added = true;
                        orgUnits.Add(next.Child);
                    }
                }
            } while (added);

            // Only when no representative was chosen is every representative of the widened units
            // taken.
            representatives ??= Representatives
                .Where(p => p.OrgUnits.Cast<BEOrgUnitVO>().Any(be => orgUnits.Contains(be.OrgUnit))).ToList();

            // Products under promotion for the selected team.
            var promoMolecules = Locator.Get<ISalesDataService>("SalesDataService")
                .GetPromoProductsForOrgUnits(
                    orgUnits.Select(ou => ou.Id), _setting.PromoProductGroupTypes);

            // Geo unit ids are deduplicated, since representatives of one team can share
            // districts.
            return new TeamSelection(
                representatives.SelectMany(p => p.GeoUnits.Cast<BEGeoUnitVO>()
                    .Select(bg => bg.GeoUnit.Id)).Distinct().ToList(),
                promoMolecules.ToList());
        }

        public IReadOnlyList<TeamItem> GetOrgUnits() =>
            OrgUnits.Select(o => new TeamItem(o.Id, o.DisplayName)).ToList();

        public IReadOnlyList<TeamItem> GetRepresentatives() =>
            Representatives.Select(p => new TeamItem(p.Id, p.SortName)).ToList();

        /// <summary>
        /// A missing target group list gives an empty result.
        /// </summary>
        public IReadOnlyList<TargetGroupItem> GetTargetGroups() =>
            (AppSession.Instance.TargetGroupList ?? [])
                .Select(t => new TargetGroupItem(t.Id, t.DisplayName))
                .ToList();

        /// <summary>
        /// Setting an id that is null or not in the session's list is ignored, leaving the previous
        /// selection in place.
        /// </summary>
        public Guid? SelectedTargetGroup
        {
            get => AppSession.Instance.SelectedTargetGroup?.Id;
            set
            {
                var group = AppSession.Instance.TargetGroupList?.FirstOrDefault(t => t.Id == value);
                if (group != null)
                {
                    AppSession.Instance.SelectedTargetGroup = group;
                }
            }
        }

        /// <summary>
        /// The count is computed on the thread pool; an unknown group completes immediately with 0.
        /// </summary>
        public Task<int> CountTopClientsAsync(Guid targetGroup)
        {
            var tg = AppSession.Instance.TargetGroupList?.FirstOrDefault(t => t.Id == targetGroup);
            return tg != null
                ? Task.Run(() => DynFldItemBO.getInstitutionWithVDLInTargetGroupCount(DataOwner, tg))
                : Task.FromResult(0);
        }

        public IReadOnlyList<SavedFilter> GetSavedFilters()
        {
            // The storage key is taken from a new, empty filter instance.
            var key = new SalesDataUserFilter().getKey();
            // General filters come first, followed by the data owner's own filters under the same
            // key.
            var filters = ExtraDataBO.findAllByOwnerAndKey(SearchFilterTypeBO.getGeneralFilterId(), key)
                .Cast<ExtraDataVO>()
                .Concat(ExtraDataBO.findAllByOwnerAndKey(DataOwner.Id, key).Cast<ExtraDataVO>());

            var result = new List<SavedFilter>();
            foreach (var extra in filters)
            {
                // An entry that fails to parse is logged and skipped, so one broken filter does
                // not hide the rest.
                try
                {
                    result.Add(ToSavedFilter(SalesDataUserFilter.CreateSalesDataUserFilter(extra.Data)));
                }
                catch (Exception ex)
                {
                    Log.Warning(ex, "Unable to read the saved sales data filter {Id}", extra.Id);
                }
            }
            return result;
        }

        public SavedFilter SaveFilter(SavedFilter? existing, string name, SalesDataSearchDto search)
        {
            // Reusing the existing source object makes save update that filter; without one, or
            // with a source of another type, a new filter is created.
            var filter = existing?.Source as SalesDataUserFilter ?? new SalesDataUserFilter();
            filter.Name = name;
            filter.SalesDataSearch = search;
            filter.save();
            return ToSavedFilter(filter);
        }

        public void DeleteFilter(SavedFilter filter)
        {
            // General filters and sources of other types are left untouched, without any signal to
            // the caller.
            if (filter.Source is SalesDataUserFilter userFilter && !userFilter.IsGeneral)
            {
                userFilter.delete();
            }
        }

        /// <summary>
        /// Source keeps the underlying user filter, which SaveFilter and DeleteFilter need later.
        /// </summary>
        private static SavedFilter ToSavedFilter(SalesDataUserFilter filter) => new(
            filter.Id, filter.Name, filter.IsGeneral, filter.SalesDataSearch)
        { Source = filter };
    }
}
