/*
 * Answers a form search for the current user. It narrows the form types to those the user's rights
 * allow, and optionally to the requested templates. It then runs a paged, sorted contract search
 * and turns the page into list rows. Rights come from the cached EformTypeRights table and are
 * intersected with the form types currently known. The result echoes the effective state and
 * template filters and the paging actually used, and the whole query runs in a transaction.
 */
using PRIVONOR.Eforms.Contract.Queries;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service;
using PRIVONOR.Eforms.Contract.Dto;
using PRIVONOR.Eforms.ET;
using PRIVONOR.Eforms.Helper;
using Serilog;
using Dalnetix.EnumerationTables;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIVONOR.Core.Query;
using PRIVONOR.Eforms.Statemachine;
using Dalnetix.ModuleSettings;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Core.Dto;
using Spring.Transaction.Interceptor;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Templates;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.Service.Contract.Dto;

namespace PRIVONOR.Eforms.Queries
{
    public class SearchFormsQueryHandler : IQueryHandler<SearchFormsQuery, SearchFormsResult>
    {
        private static readonly ILogger log = Log.ForContext<SearchFormsQueryHandler>();
        readonly IContractDao _contractDao;
        readonly ISecurityService _securityService;
        readonly EformsHelper _eformsHelper;

        public SearchFormsQueryHandler(IContractDao contractDao, ISecurityService securityService, EformsHelper eformsHelper)
        {
            _contractDao = contractDao;
            _securityService = securityService;
            _eformsHelper = eformsHelper;
        }

        [Transaction]
        public virtual async Task<SearchFormsResult> ExecuteQueryAsync(SearchFormsQuery query, CancellationToken ct = default(CancellationToken))
        {
            log.Debug("Start - SearchFormsQueryHandler");


            var user = _securityService.CurrentUser.Id;
            IList<Guid> eformtypesbyrights = EformTypeRights.ET[user];
            // Drops any right to a form type that is no longer in FormTypeDetails.
            eformtypesbyrights = eformtypesbyrights.Intersect(FormTypeDetails.ET.Select(x => x.Id)).ToList();
            List<Guid> eformtypes = eformtypesbyrights.ToList();

            if (query.Templates != null && query.Templates.Count > 0)
            {
                // Requested templates the user may not use are dropped without notice. Example:
                // templates {A,X} with rights {A,B} search only A.
                eformtypes = query.Templates.Intersect(eformtypesbyrights).ToList();
            }

            eformtypes = eformtypes.Distinct().ToList();
            IList<Guid> owners = new List<Guid>();
            // Only an explicit false leaves the owner list empty; any other value limits the
            // search to the current user.
            if (query.OnlyMine != false)
            {
                owners.Add(user);
            }
            ContractSearchFilterDto filter = new ContractSearchFilterDto { Text = query.SearchText, Owners = owners };
            List<Guid> FilterByStates = new List<Guid>();

            // Missing paging values default to the first page with 10 items. Example: a null index
            // with size 25 gives page 0 of 25.
            var pid = new PagingInfoDto(query.PageIndex ?? 0, query.PageSize ?? 10);
            IList<Guid> stateFilter = new List<Guid>();
            if (query.States != null && query.States.Count > 0)
            {
                stateFilter = query.States;
            }
            FilterByStates = stateFilter.ToList();
            // The sort column defaults to Changedate, and the direction is always descending
            // whichever column is chosen.
            PagedDataDto<ContractDomain> data = _contractDao.Search(query.SupplierId, FilterByStates, eformtypes, pid, new SortingInfoDto(query.SortingColumn ?? "Changedate", SortDirection.Descending), filter, query.FilterByTags, query.ParentContractId);
            var result = await _eformsHelper.MakeListAsync(data.CurrentData, ct).ConfigureAwait(false);

            // An empty list here means no state filter was applied.
            result.StateFilter = stateFilter;
            result.TemplateFilter = eformtypes;
            result.TotalCount = data.TotalItems;
            // Reports the paging actually used, so any defaults show up in the result.
            result.PageSize = pid.PageSize;
            result.PageIndex = pid.PageIndex;

            log.Debug("End - SearchFormsQueryHandler");

            return result;
        }

        SearchFormsResult TestData()
        {
            SearchFormsResult result = new SearchFormsResult();
            result.Items.Add(new SearchFormListItem());
            result.Items.Add(new SearchFormListItem());
            result.Items.Add(new SearchFormListItem());

            return result;
        }
    }
}
