/*
 * Answers a manager's paged search for forms by running one contract search per partition and
 * merging those pages into one. The query decides how partitions are built. With AssignedToMe,
 * each permitted form type is split by the user sets that the data-owner evaluation returns.
 * Otherwise each configured manager filter becomes one partition. Each partition carries a
 * ContractTypePageIndex with its key and offset, which MergeResultsAsync advances by the rows that
 * reached the page, so the next request can resume every partition where it stopped.
 */
using PRIVONOR.Eforms.Contract.Queries;
using System.Security.Cryptography;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIVONOR.Core.Query;
using PRIVONOR.Eforms.Contract.Dto;
using PRIVONOR.Eforms.ET;
using PRIVONOR.Eforms.Helper;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Contract.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.Security.Service.Contract;
using WebClient.Mobile.Helper;
using WebClient.Mobile.Common.Helper;

namespace PRIVONOR.Eforms.Queries
{
    /// <summary>
    /// All collaborators come in through the constructor; apart from the static logger, the handler
    /// keeps no state of its own between queries.
    /// </summary>
    public class SearchFormsForManagerQueryHandler :
        IQueryHandler<SearchFormsForManagerQuery, SearchFormsResult>
    {

        protected IContractDao ContractDao
        {
            get;
            set;
        }
        protected IEformService EformService
        {
            get;
            set;
        }
        protected ISecurityService SecurityService
        {
            get;
            set;
        }
        /// <summary>
        /// Unlike the other services, this one can be assigned only inside the constructor.
        /// </summary>
        protected IManageOrgStructureService ManageOrgStructureService { get; private set; }
        protected EformsHelper EformsHelper
        {
            get;
            set;
        }

        /// <summary>
        /// Shared by all instances and used here only for the start and end debug markers of a
        /// query.
        /// </summary>
        private static readonly Serilog.ILogger log = Serilog.Log.ForContext<SearchFormsForManagerQueryHandler>();

        public SearchFormsForManagerQueryHandler(IContractDao contractDao, IEformService efService, ISecurityService securityService, IManageOrgStructureService manageOrgStructureService, EformsHelper eformsHelper)
        {
            ContractDao = contractDao;
            EformService = efService;
            SecurityService = securityService;
            ManageOrgStructureService = manageOrgStructureService;
            EformsHelper = eformsHelper;
        }

        /// <summary>
        /// The base page comes from PageIndex (default 0) and PageSize (default 10), and sorting is
        /// fixed to Changedate descending for every partition and for the merge.
        /// </summary>
        [Spring.Transaction.Interceptor.Transaction]
        public async Task<SearchFormsResult> ExecuteQueryAsync(SearchFormsForManagerQuery query, CancellationToken ct = default(CancellationToken))
        {
            log.Debug("Start - SearchFormsForManagerQueryHandler");

            PagingInfoDto pid = new PagingInfoDto(query.PageIndex.GetValueOrDefault(), query.PageSize.GetValueOrDefault(10));
            SortingInfoDto si = new SortingInfoDto("Changedate", SortDirection.Descending);

            var settings = this.EformService.GetModuleSettings();


            // Placeholder only; whichever branch runs below replaces it with its own list.
            var resWithPagingPartial = new List<Tuple<PagedDataDto<ContractDomain>, ContractTypePageIndex>>();

            if (query.AssignedToMe)
            {
                resWithPagingPartial = await this.ManListUsingDataOwnersFilter(query, settings, pid, si).ConfigureAwait(false);
            }
            else
            {
                resWithPagingPartial = this.ManListUsingEformConfigFilter(query, settings, pid, si);
            }

            // The merge must run before PageIndexByTypes is read below, because it increments
            // PageOffset on the same ContractTypePageIndex objects held in Item2.
            SearchFormsResult r = await MergeResultsAsync(resWithPagingPartial, pid, si, ct).ConfigureAwait(false);
            // Sums every partition's TotalItems rather than the rows returned; for example,
            // partitions matching 25 and 8 forms give 33, while Items holds at most PageSize rows.
            r.TotalCount = resWithPagingPartial.Select(x => x.Item1.TotalItems).Sum();
            r.PageSize = pid.PageSize;
            r.PageIndex = pid.PageIndex;
            r.PageIndexByTypes = resWithPagingPartial.Select(x => x.Item2).ToList();

            log.Debug("End - SearchFormsForManagerQueryHandler");

            return r;
        }

        private async Task<List<Tuple<PagedDataDto<ContractDomain>, ContractTypePageIndex>>> ManListUsingDataOwnersFilter(SearchFormsForManagerQuery query, FormConfigDto settings, PagingInfoDto pid, SortingInfoDto si)
        {
            var resWithPagingPartial = new List<Tuple<PagedDataDto<ContractDomain>, ContractTypePageIndex>>();

            var intersect = settings.ManagerFilters.Select(x => x.TypeId).ToList();

            Guid user = SecurityService.CurrentUser.Id;

            // Starts from the list EformTypeRights.ET holds for the current user, keeps only ids
            // that also appear in FormTypeDetails.ET, and then, if templates are given, only those
            // templates.
            IList<Guid> types = EformTypeRights.ET[user];

            types = types.Intersect(FormTypeDetails.ET.Select(x => x.Id)).ToList();

            List<Guid> templates = new List<Guid>();
            if (query.Templates != null && query.Templates.Count > 0)
            {
                templates = query.Templates.ToList();
                types = types.Intersect(templates).ToList();
            }
            // An empty intersection becomes a single Guid.Empty entry, so the loop below still
            // runs once with that value as the type.
            if (types?.Any() != true)
            {
                types.Add(Guid.Empty);
            }
            foreach (var manType in types)
            {
                // A fresh evaluation context is built per type, so Infos holds results for this
                // type only.
                var ctx = DataOwnersEvaluationContext.EformStateShiftRights().Watching(user);
                ctx.WithType(manType);
                // A false evaluation throws an ArgumentException with no message, which aborts the
                // whole query even when earlier types were already searched.
                if (await SecurityService.EvaluateDataOwners(ctx).ConfigureAwait(false) == false)
                {
                    throw new ArgumentException();
                }


                // Get all DO with state and user values
                var resultAfterEvaluation = ctx.Infos;
                // Sorting is required because ListComparer.Equals compares in order; without it,
                // [a,b] and [b,a] would hash alike yet fall into separate groups.
                foreach (var info in resultAfterEvaluation)
                {
                    info.Users = info.Users.OrderBy(x => x).ToList();
                }

                // Infos with identical user sets share one group, and each group becomes one
                // search whose owners are exactly those users.
                var resultGroupedByUsersProperty = resultAfterEvaluation.GroupBy(item => item.Users, new ListComparer<Guid>()).ToList();

                foreach (var resGrp in resultGroupedByUsersProperty)
                {
                    List<Guid> states = new List<Guid>();
                    // Infos without a State add nothing, and query.States, when given, keeps only
                    // states present in both lists.
                    states.AddRange(resGrp.Where(x => x.State != null).Select(x => x.State.Value).ToList());
                    List<Guid> intersectedStates = new List<Guid>();
                    if (query.States != null && query.States.Count > 0)
                    {
                        intersectedStates = query.States.ToList();
                        states = states.Intersect(intersectedStates).ToList();
                    }

                    if (states.Any() != true)
                    {
                        states.Add(Guid.Empty);
                    }

                    List<Guid> subordinates = new List<Guid>();
                    subordinates.AddRange(resGrp.Key);

                    List<Guid> intersectedSubordinates = new List<Guid>();

                    var pageOffset = 0;
                    PagingInfoDto paging;
                    // The partition key mixes the type with the smallest user id of the group, so
                    // a request rebuilds the same key whenever evaluation yields the same group.
                    var grpkey = CombineGuids(manType, resGrp.Key.Order().First());
                    // On a first request, each partition starts at PageIndex × PageSize (for
                    // example, page 2 of size 10 gives 20) and reuses pid. On later requests, the
                    // offset comes from the returned entry with the matching key, or 0 if none
                    // matches.
                    if (query.PageIndexByTypes == null)
                    {
                        pageOffset = query.PageIndex.GetValueOrDefault() * query.PageSize.GetValueOrDefault(10);
                        paging = pid;
                    }
                    else
                    {
                        pageOffset = query.PageIndexByTypes.FirstOrDefault(x => x.ContractTypeId == grpkey)?.PageOffset ?? 0;
                        paging = new PagingInfoDto(pageOffset) { PageSize = query.PageSize.GetValueOrDefault(10) };
                    }

                    var owners = new List<Guid>();
                    owners.AddRange(subordinates);
                    // A non-empty query.Subordinates narrows owners to users found in both lists;
                    // an empty result becomes a single Guid.Empty entry.
                    if (query.Subordinates != null && query.Subordinates.Count > 0)
                    {
                        intersectedSubordinates = query.Subordinates.ToList();
                        owners = subordinates.Intersect(intersectedSubordinates).ToList();
                    }

                    if (owners.Any() != true)
                    {
                        owners.Add(Guid.Empty);
                    }



                    ContractSearchFilterDto filter = new ContractSearchFilterDto()
                    {
                        Text = query.SearchText,
                        Owners = owners
                    };

                    // Restricted to the one type of this partition, with the group's states and
                    // owners.
                    var searchRes = ContractDao.Search(null, states, new List<Guid>() { manType },

                        paging, si, filter, query.FilterByTags);
                    // The stored offset is the starting point; MergeResultsAsync later adds the
                    // number of this partition's rows that made the page.
                    resWithPagingPartial.Add(new Tuple<PagedDataDto<ContractDomain>, ContractTypePageIndex>(searchRes, new ContractTypePageIndex() { ContractTypeId = grpkey, PageOffset = pageOffset }));
                }
            }
            return resWithPagingPartial;
        }

        /// <summary>
        /// Builds one partition per manager filter in the module settings, using the filter's
        /// TypeId as the key and its StateIds as the states.
        /// </summary>
        private List<Tuple<PagedDataDto<ContractDomain>, ContractTypePageIndex>> ManListUsingEformConfigFilter(SearchFormsForManagerQuery query, FormConfigDto settings, PagingInfoDto pid, SortingInfoDto si)
        {
            var resWithPagingPartial = new List<Tuple<PagedDataDto<ContractDomain>, ContractTypePageIndex>>();

            foreach (var manFilter in settings.ManagerFilters)
            {
                // All(x != TypeId) == false means at least one template equals the filter's
                // TypeId, so filters outside a non-empty template list are skipped.
                if (query.Templates == null || query.Templates.Count == 0 || query.Templates.All(x => x != manFilter.TypeId) == false)
                {
                    // User and type-right lookups repeat for every filter that passes the check.
                    Guid user = SecurityService.CurrentUser.Id;

                    IList<Guid> types = EformTypeRights.ET[user];

                    types = types.Intersect(FormTypeDetails.ET.Select(x => x.Id)).ToList();

                    var manType = manFilter?.TypeId ?? Guid.Empty;
                    // Intersecting with the single manType leaves each search with at most that
                    // one type, or Guid.Empty once the check below runs.
                    types = types.Intersect(new List<Guid>() { manType }).ToList();

                    List<Guid> templates = new List<Guid>();
                    if (query.Templates != null && query.Templates.Count > 0)
                    {
                        templates = query.Templates.ToList();
                        types = types.Intersect(templates).ToList();
                    }
                    if (types?.Any() != true)
                    {
                        types.Add(Guid.Empty);
                    }

                    List<Guid> states = new List<Guid>();
                    // The states come from the filter itself, then are narrowed by query.States
                    // when it is given.
                    states.AddRange(manFilter?.StateIds ?? new List<Guid>());
                    List<Guid> intersectedStates = new List<Guid>();
                    if (query.States != null && query.States.Count > 0)
                    {
                        intersectedStates = query.States.ToList();
                        states = states.Intersect(intersectedStates).ToList();
                    }

                    if (states.Any() != true)
                    {
                        states.Add(Guid.Empty);
                    }

                    IList<Guid> listRelatedIds = new List<Guid>();
                    List<Guid> intersectedSubordinates = new List<Guid>();

                    // For a representative the owner list stays empty, with no Guid.Empty added,
                    // while other users always pass at least one owner.
                    if (!this.ManageOrgStructureService.IsRepresentative(user))
                    {
                        // The module setting picks the source of related users: users for the
                        // named role from data owners, or subordinates from the org structure.
                        // Distinct drops repeats in either case.
                        if (this.EformService.GetModuleSettings().ReadSubordinatesFromDataOwners)
                        {
                            listRelatedIds = SecurityService.ListRelatedUsersForRoleFromDataOwners("MobileWeb.Eform.FilterOwners")
                                .Select(x => x.Id).Distinct().ToList();
                        }
                        else
                        {
                            listRelatedIds = ManageOrgStructureService
                                .GetSubordinates(user, true, true, false).Select(x => x.UserId).Distinct().ToList();
                        }

                        if (query.Subordinates != null && query.Subordinates.Count > 0)
                        {
                            intersectedSubordinates = query.Subordinates.ToList();
                            listRelatedIds = listRelatedIds.Intersect(intersectedSubordinates).ToList();
                        }

                        if (listRelatedIds.Any() != true)
                        {
                            listRelatedIds.Add(Guid.Empty);
                        }
                    }

                    var pageOffset = 0;
                    PagingInfoDto paging;

                    // Same paging rule as the data-owner path, but the offset entry is looked up
                    // by manType directly rather than by a combined key.
                    if (query.PageIndexByTypes == null)
                    {
                        pageOffset = query.PageIndex.GetValueOrDefault() * query.PageSize.GetValueOrDefault(10);
                        paging = pid;
                    }
                    else
                    {
                        pageOffset = query.PageIndexByTypes.FirstOrDefault(x => x.ContractTypeId == manType)?.PageOffset ?? 0;
                        paging = new PagingInfoDto(pageOffset) { PageSize = query.PageSize.GetValueOrDefault(10) };
                    }

                    ContractSearchFilterDto filter = new ContractSearchFilterDto()
                    {
                        Text = query.SearchText,
                        Owners = listRelatedIds
                    };

                    var searchRes = ContractDao.Search(null, states, types,

                        paging, si, filter, query.FilterByTags);
                    resWithPagingPartial.Add(new Tuple<PagedDataDto<ContractDomain>, ContractTypePageIndex>(searchRes,
                        new ContractTypePageIndex() { ContractTypeId = manType, PageOffset = pageOffset }));
                }
            }

            return resWithPagingPartial;
        }

        /// <summary>
        /// Equality is order-sensitive through SequenceEqual, while the hash sorts items first, so
        /// lists that are equal always hash alike. Two null lists are equal, and a null list never
        /// equals a non-null one.
        /// </summary>
        public class ListComparer<T> : IEqualityComparer<List<T>>
        {
            public bool Equals(List<T> x, List<T> y)
            {
                if (x == null && y == null)
                {
                    return true;
                }
                if (x == null || y == null)
                {
                    return false;
                }

                return x.SequenceEqual(y);
            }

            public int GetHashCode(List<T> obj)
            {
                if (obj == null)
                {
                    return 0;
                }

                // Unchecked lets the 19/31 rolling hash wrap on overflow instead of throwing; for
                // example, a one-item list gives 19 × 31 + h = 589 + h.
                unchecked
                {
                    var hash = 19;
                    // OrderBy uses the default comparer, so T has to be orderable for the hash to
                    // be computed.
                    foreach (var item in obj.OrderBy(x => x))
                    {
                        hash = hash * 31 + item.GetHashCode();
                    }
                    return hash;
                }
            }
        }

        /// <summary>
        /// Converts each partition's CurrentData into list items, merges and sorts them, cuts the
        /// result to one page, and advances each partition's offset by its share of that page.
        /// </summary>
        private async ValueTask<SearchFormsResult> MergeResultsAsync(List<Tuple<PagedDataDto<ContractDomain>, ContractTypePageIndex>> data, PagingInfoDto paging, SortingInfoDto sorting, CancellationToken ct)
        {
            var contracts = new List<SearchFormListItem>();
            var itemsByGroup = new List<Tuple<ContractTypePageIndex, List<SearchFormListItem>>>();

            foreach (var item in data)
            {
                var contractListWithData = await EformsHelper.MakeListAsync(item.Item1.CurrentData, ct).ConfigureAwait(false);
                var groupItems = contractListWithData.Items.ToList();
                contracts.AddRange(groupItems);
                // Each partition's own item list is kept so that rows surviving the cut can be
                // traced back to it.
                itemsByGroup.Add(Tuple.Create(item.Item2, groupItems));
            }

            var sortedContracts = contracts.Sort(sorting.SortingColumn, sorting.SortDirection, new StringCollationComparer());

            // Only PageSize rows are kept. The rest are dropped and can be fetched again later,
            // because offsets advance only by the kept count.
            contracts = sortedContracts.Take(paging.PageSize).ToList();

            // Refresh counters and page index for next page
            foreach (var group in itemsByGroup)
            {
                var typeIdx = group.Item1;
                // ReferenceEquals counts a row only for the partition whose list holds that very
                // instance. For example, if 7 of 10 kept rows come from A and 3 from B, their
                // offsets grow from 0 to 7 and 3.
                var cnt = contracts.Count(x => group.Item2.Any(y => ReferenceEquals(x, y)));

                // The caller sees this change because it reads the same ContractTypePageIndex
                // objects afterwards.
                typeIdx.PageOffset += cnt;
            }

            return new SearchFormsResult() { Items = contracts };
        }
        /// <summary>
        /// Writes the 16 bytes of guid1 and then those of guid2 into 32 bytes, hashes them with
        /// SHA-256 and keeps the first 16 bytes as the Guid. The same pair always gives the same
        /// result, and swapping the arguments changes the input bytes.
        /// </summary>
        public Guid CombineGuids(Guid guid1, Guid guid2)
        {
            byte[] bytes1 = guid1.ToByteArray();
            byte[] bytes2 = guid2.ToByteArray();


            byte[] combinedBytes = new byte[bytes1.Length + bytes2.Length];
            Array.Copy(bytes1, 0, combinedBytes, 0, bytes1.Length);
            Array.Copy(bytes2, 0, combinedBytes, bytes1.Length, bytes2.Length);


            using (SHA256 sha256 = SHA256.Create())
            {
                byte[] hashBytes = sha256.ComputeHash(combinedBytes);


                byte[] resultBytes = new byte[16];
                Array.Copy(hashBytes, 0, resultBytes, 0, 16);


                // The 16 hash bytes are used as they are, with no Guid version or variant bits
                // set.
                return new Guid(resultBytes);
            }
        }
    }
}
