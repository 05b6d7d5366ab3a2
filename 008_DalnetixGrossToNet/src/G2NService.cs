/*
 * Serves the gross-to-net discount module. It loads discount, template and institution data
 * through DAOs, converts domain objects to DTOs, and drives discount state changes through a
 * persisted state model and a state machine. Reference data and discount details are read through
 * the cache service under keys that start with the "G2NService" prefix, and a finished transition
 * removes that discount's detail entry. Large imports arrive in batches: PreparePerformAction
 * writes each batch to a temp file, and a later PerformAction call with TotalItemCount set joins
 * them back together before the transition runs. Calculations go to a calculator that is resolved
 * on first use, while exports, prints and distributor emails render documents through a resolved
 * template processor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIVONOR.Core;
using Welvolor.Notification;
using Welvolor.StateMachine;
using Welvolor.Templates;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.Core.Server;
using Dalnetix.Core.StateMachine;
using Dalnetix.EnumerationTables;
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.GrossToNet.Contract.ET;
using Dalnetix.GrossToNet.Dao.Contract;
using Dalnetix.GrossToNet.Domain;
using Dalnetix.GrossToNet.Dto.Helper;
using Dalnetix.GrossToNet.Notification;
using Dalnetix.GrossToNet.Setting;
using Dalnetix.GrossToNet.Settings;
using Dalnetix.GrossToNet.StateMachine;
using Dalnetix.Product.Service.Contract;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Product.Service.Contract.ET;
using Dalnetix.Resources.Strings;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.StateMachine;
using Dalnetix.StateMachine.Helper;
using Dalnetix.Templates.Domain;
using Dalnetix.Tools.Service.Contract;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.TOrder.Dao.Contract.Domain;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.ET;
using Dalnetix.TOrder.Service.Dto.Helper;
using Dalnetix.TransferOrder.Common;
using Dalnetix.Validation.Service.Contract;
using Dalnetix.Validation.Service.Contract.Dto;
using Newtonsoft.Json;
using NHibernate.Linq;
using Serilog;
using Serilog.Events;
using Spring.Transaction.Interceptor;
using Spring.Util;
using DramerexState = Dalnetix.GrossToNet.Contract.ET.G2NDiscountStates;
using G2NPrintTemplates = Dalnetix.GrossToNet.Contract.ET.G2NPrintTemplates;
using G2NState = Dalnetix.GrossToNet.Contract.ET.G2NDiscountStates;
using ICalculator = Dalnetix.GrossToNet.Contract.ICalculator;

namespace Dalnetix.GrossToNet
{
    /// <summary>
    /// Every collaborator is a public settable property, so each one must be assigned before a
    /// method that uses it runs. The only object the class builds for itself is the calculator,
    /// which it resolves through Resolver on first use.
    /// </summary>
    public class G2NService : IG2NService
    {
        /// <summary>
        /// Shared logger tagged with this class as its source context. It records timings,
        /// print-template warnings and state-model errors that are caught and not rethrown.
        /// </summary>
        private static readonly ILogger Log = Serilog.Log.ForContext<G2NService>();
        /// <summary>
        /// Prefix for cache keys. A discount detail is stored under the prefix followed by the
        /// discount id. Template items and boundaries insert "tempItems_" or "tempBound_" between
        /// the prefix and the template id.
        /// </summary>
        private const string CacheRegionName = "G2NService";
        public ICalculationManager CalculationManager { get; set; }
        /// <summary>
        /// One cache holds every cached list and detail in this class: distributor codes,
        /// institutions, templates, chains, template items and boundaries, and discount details.
        /// </summary>
        public ICacheService CacheService { get; set; }
        public Dalnetix.Common.Service.Contract.IInstitutionSearchService InstitutionSearch { get; set; }
        public Dalnetix.OrgStructure.Service.Contract.IManageOrgStructureService ManageOrgStructureService { get; set; }
        public IG2NDiscountDao G2NDiscountDao { get; set; }
        public IG2NDiscountItemDao G2NDiscountItemDao { get; set; }
        public Dalnetix.Core.Dao.IDao<G2NDiscountDistribInst> G2NDiscountDistribInstDao { get; set; }
        public IG2NTemplateDao G2NTemplateDao { get; set; }
        public IG2NTemplatePrivilegeDao G2NTemplatePrivilegeDao { get; set; }
        public IG2NTemplateChainDao G2NTemplateChainDao { get; set; }
        public IG2NTemplateBoundaryDao G2NTemplateBoundaryDao { get; set; }
        public ISecurityService SecurityService { get; set; }
        public Dalnetix.Common.Service.Contract.IMaintainDynamicValuesService MaintainDynamicValuesService { get; set; }
        public IDistributorInstitutionCodeDao DistributorInstitutionCodeDao { get; set; }
        public Dalnetix.Templates.Dao.Contract.ITemplateStoreDao TemplateStoreDao { get; set; }
        public IGrossToNetResultDao GrossToNetResultDao { get; set; }
        public IDistributorInstitutionCodeChainDao DistributorInstitutionCodeChainDao { get; set; }
        /// <summary>
        /// Module settings read here: the types whose dynamic templates also offer disabled
        /// products, the states allowed for import binding, the type and state lists for collision
        /// checks, and the chain and holding profile ids.
        /// </summary>
        public G2NSettingProvider SettingsProvider { get; set; }

        public Welvolor.Notification.INotification Notifications { get; set; }

        /// <summary>
        /// Settings for the distributor email flows: allowed discount types and states, a map from
        /// distributor id to addresses, the attachment template id, the SendTo and Bcc addresses,
        /// and the target state id used after the evaluation email.
        /// </summary>
        public SendEmailToDistributorsActionSettingProvider ModuleSettingsProvider { get; set; }

        /// <summary>
        /// Resolves the ITemplateProcessor that renders exports, prints and email attachments.
        /// Resolver, by contrast, is used only to obtain the calculator.
        /// </summary>
        public virtual Dalnetix.Core.IResolver G2NServiceResolver { get; set; }

        public IStateModelPersistenceSupport ModelPersistence { get; set; }

        public Dalnetix.StateMachine.IDalnetixStateMachine StateMachine { get; set; }

        /// <summary>
        /// Builds the G2NProcess that wraps a discount DTO for each state-machine query or
        /// transition.
        /// </summary>
        public ProcessFactory ProcessFactory { get; set; }

        /// <summary>
        /// Fetched from ModelPersistence on every access, keyed by the discount-state enumeration
        /// group key. A method that reads it twice therefore makes two GetPersisted calls.
        /// </summary>
        private IStateModel StateModel => ModelPersistence.GetPersisted(DramerexState.ET.GroupKey);

        public Dalnetix.Core.IResolver Resolver { get; set; }
        /// <summary>
        /// Holds the calculator once Calculator has resolved and initialized it; it stays null
        /// until the first access.
        /// </summary>
        private ICalculator _calculator;

        private ICalculator Calculator
        {
            get
            {
                // On first access the calculator is resolved by the name "G2NCalculator" and
                // Initialize is called. Later accesses return the same instance without
                // initializing it again.
                if (this._calculator == null)
                {
                    this._calculator = this.Resolver.Resolve<ICalculator>("G2NCalculator");
                    this._calculator.Initialize();
                }

                return this._calculator;
            }
        }

        /// <summary>
        /// Returns all distributor institution codes grouped by the pair of distributor id and
        /// code, so one lookup yields every validity record stored for that code. The dictionary is
        /// built once and then read from the cache under a fixed key for as long as the cache keeps
        /// it.
        /// </summary>
        private Dictionary<(Guid, string), List<DistribInstCodeDto>> GetDistributorInstitutionCodes()
        {
            const string cacheKey = "G2NServicedistInstCodesCache";
            var result = CacheService.Get<Dictionary<(Guid, string), List<DistribInstCodeDto>>>(cacheKey);
            if (result == null)
            {
                // Both filter arguments are passed as null. Each entity is converted with
                // CreateInstDto, and the list under each key keeps the order in which the DAO
                // returned the entities.
                result = DistributorInstitutionCodeDao.GetList(null, (Guid?)null).Select(x => x.CreateInstDto()).GroupBy(x => (x.DistributorId, x.Code)).ToDictionary(x => x.Key, x => x.ToList());
                CacheService.Add(result, cacheKey);
            }

            return result;
        }
        /// <summary>
        /// Item-count threshold. GetDetail clears item lists longer than this, and PopulateDetail
        /// returns such discounts untouched. For example, a discount with 1500 items goes out with
        /// TotalItemCount 1500 and an empty Items list.
        /// </summary>
        private const int MaxItems = 1000;

        /// <summary>
        /// All institutions from the search service, keyed by id; when an id appears twice, the
        /// first entry wins. The dictionary is cached under a fixed key, like the distributor
        /// codes.
        /// </summary>
        private Dictionary<Guid, InstitutionDto> Institutions
        {
            get
            {
                const string cacheKey = "G2NServiceInstitutionsCache";
                var result = CacheService.Get<Dictionary<Guid, InstitutionDto>>(cacheKey);
                if (result == null)
                {
                    result = InstitutionSearch.List().GroupBy(x => x.Id).ToDictionary(x => x.Key, x => x.First());
                    CacheService.Add(result, cacheKey);
                }

                return result;
            }
        }

        /// <summary>
        /// Accepts a partial DTO. A null DTO becomes an empty one, a missing state becomes the
        /// "__START__" key and a missing owner becomes the current user, so transitions can be
        /// evaluated even for a discount that does not exist yet.
        /// </summary>
        [Transaction(ReadOnly = true)]
        public async Task<G2NActionsDto> GetAvailableActions(G2NDiscountDto dto, CancellationToken ct)
        {
            if (dto == null)
            {
                dto = new G2NDiscountDto();
            }

            if (dto.State == null)
            {
                dto.State = new DramerexTypeDto { Key = "__START__" };
            }

            dto.Owner ??= this.SecurityService.CurrentUser;

            return await this.GetAvailableActionsInternal(dto, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Returns list of available state machine transitions for G2N module
        /// </summary>
        /// <param name="discountId">identifier of the discount to be performed the actions on</param>
        /// <returns>list of transitions that will be performed on the discount identified
        /// by relevant action code. </returns>
        [Transaction]
        public G2NActionsDto GetAvailableActions(Guid discountId)
        {
            // I need a detail so that listed actions include owner and distr. institution hirarchy
            var dto = this.GetDetail(discountId, false, false);

            // Blocks until the async lookup finishes. The DTO comes from GetDetail, loaded without
            // items and without institution details.
            return AsyncHelpers.RunSync(() => this.GetAvailableActionsInternal(dto));
        }

        /// <summary>
        /// Builds a process for the DTO and asks the state machine for the transitions valid from
        /// its current state. A StateModelException is logged and treated as "no transitions", so
        /// the caller gets an empty, non-editable, non-printable result instead of an error.
        /// </summary>
        private async Task<G2NActionsDto> GetAvailableActionsInternal(G2NDiscountDto dto, CancellationToken ct = default)
        {
            if (dto.State == null)
            {
                dto.State = new DramerexTypeDto { Key = "__START__" };
            }

            // The DTO must already carry a state at this point; the block above supplies
            // "__START__" for callers that bypass the public entry point.
            G2NProcess process = this.ProcessFactory.CreateProcess(dto, this.StateModel);
            IList<ITransition> transitions;
            try
            {
                transitions = await this.StateMachine.GetValidTransitionsAsync(this.StateModel, process, null, "", ct).ConfigureAwait(false);
            }
            catch (StateModelException e)
            {
                Log.Error(e.ToString());
                transitions = new List<ITransition>();
            }

            G2NActionsDto result = new G2NActionsDto();
            // Transitions are localized against the current state key before they are exposed as
            // actions.
            result.Actions = transitions.Localize(dto.State.Key).ToList();

            // The discount is editable when either the edit transition or the "__SAVE__"
            // transition is available from the current state.
            result.IsEditable = transitions.Any(x => x.Description == "WinClient.GrossToNet.Edit" || x.Description == "__SAVE__");

            if (dto.Template != null || dto.Type != null)
            {
                // Printing needs both the print transition and a print template for the discount's
                // template id, or for the type id when no template is set. GetPrintTemplate can
                // throw for a compressed or non-Excel template, and that exception fails this
                // whole call.
                result.IsPrintable = transitions.Any(x => x.Description == "WinClient.GrossToNet.Print") && this.GetPrintTemplate(dto.Template?.Id ?? dto.Type.Id, null) != null;
            }

            // The print transition is reported only through IsPrintable, so it is removed from the
            // action list.
            result.Actions = result.Actions?.Where(x => x.Code != "WinClient.GrossToNet.Print").ToList();

            return result;
        }

        /// <summary>
        /// Performs action on a G2N discount given by action paramter and current discount state.
        /// </summary>
        /// <param name="action">action to be performed</param>
        /// <param name="dto">Discount dto to perform the action on. </param>
        /// <param name="userConfirmKey">Key of the user confirmation.</param>
        /// <returns>Result of the action with the updated discount.</returns>
        [Transaction]
        public ActionResultDto<G2NDiscountDto> PerformAction(string action, G2NDiscountDto dto, string userConfirmKey = null)
        {
            // Both checks run before any work starts, so a null DTO or a null action fails with an
            // argument error rather than inside the state machine.
            AssertUtils.ArgumentNotNull(dto, "discount");
            AssertUtils.ArgumentNotNull(action, "action");
            // Runs the async transition synchronously. userConfirmKey is copied onto the process
            // as UserConfirmationKey before the transition is looked up.
            return AsyncHelpers.RunSync(() => this.PerformActionInternal(action, dto, userConfirmKey));
        }

        [Transaction]
        public ActionResultDto<G2NDiscountDto> PreparePerformAction(G2NDiscountDto discount)
        {
            // This method is designed to prepare the discount on XMLWeb end
            // Since XMLWeb supports 100 thousands for import, but supports only 2000 items in single transaction (due to timeout MVC restrictions)
            // The method persists any extra data to temporary place and perform the calculation later (on the last N-th batch for this discount)
            AssertUtils.ArgumentNotNull(discount, "discount");
            // Only stores the batch: no transition or calculation runs, and the method always
            // returns null. ReincarnatePersistedDiscount picks the batch up on the final
            // PerformAction call for the same discount.
            this.PersistDiscountDto(discount);
            return null;
        }

        private void PersistDiscountDto(G2NDiscountDto dto)
        {
            string serialized = JsonConvert.SerializeObject(dto);
            // Each batch is written as JSON to the system temp folder under "{discount
            // id}_{current user id}_{batch index}"; for example, batch 0 is stored as
            // "<id>_<user>_0". Sending the same index again overwrites that file. The final call
            // must come from the same user, and indices must run from 0 without gaps, because
            // reading stops at the first missing index.
            File.WriteAllText(Path.Combine(Path.GetTempPath(), $"{dto.Id}_{SecurityService.CurrentUser.Id}_{dto.ItemBatchIndex}"), serialized);
        }

        /// <summary>
        /// Performs action on a G2N discount given by action paramter and current discount state.
        /// </summary>
        /// <param name="discountId">identifier of a discount to performed the action on</param>
        /// <param name="action">action to be performed</param>
        [Transaction]
        public ActionResultDto<G2NDiscountDto> PerformAction(string action, Guid discountId)
        {
            AssertUtils.ArgumentNotNull(action, "action");
            // The discount comes from the cache or the database, without items or institution
            // details, before the action is executed on it.
            G2NDiscountDto dto = this.GetDetail(discountId, false, false);

            return AsyncHelpers.RunSync(() => this.PerformActionInternal(action, dto));
        }

        /// <summary>
        /// Performs action on a G2N discounte given by action paramter and current discount state.
        /// </summary>
        /// <param name="action">action to be performed</param>
        /// <param name="discounts">a discounts to be performed the actions on</param>
        [Transaction]
        public ActionResultDto<ObjectWithIdDto> PerformBulkAction(string action, List<G2NDiscountDto> discounts)
        {
            AssertUtils.ArgumentNotNull(action, "action");
            ActionResultDto<ObjectWithIdDto> ret = new ActionResultDto<ObjectWithIdDto>();
            // Discounts are processed one after another, each waited on synchronously by itself.
            // The list itself must not be null.
            foreach (var dto in discounts)
            {
                AsyncHelpers.RunSync(() =>
                {
                    var t = this.PerformActionInternal(action, dto);
                    if (t.IsFaulted)
                    {
                        ret.Result = StateMachineActionResult.Failed;
                        ret.Messages.ToList().AddRange(t.Result.Messages);
                    }

                    return t;
                });
            }

            return ret;
        }

        /// <summary>
        /// Returns list valid transitions for process that is currenlty in specified state.
        /// </summary>
        [Transaction(ReadOnly = true)]
        public IList<TransitionDto> GetValidTransitions()
        {
            // Builds a throw-away discount with an empty id and the current user as owner, then
            // marks every state of the model as active. The state machine therefore reports the
            // transitions valid from any state for this user.
            ProcessFactory pf = this.ProcessFactory;
            G2NDiscountDto discount = new G2NDiscountDto { Id = Guid.Empty, Owner = this.SecurityService.CurrentUser };
            G2NProcess process = pf.CreateProcess(discount, this.StateModel);
            process.ActiveStates = this.StateModel.States.Select(s => s.Id).ToList();

            var transitions = AsyncHelpers.RunSync(() => this.StateMachine.GetValidTransitionsAsync(this.StateModel, process, null, "", default(CancellationToken)));
            // Each transition is converted to a TransitionDto through TransitionExt.Create.
            return transitions.Select(TransitionExt.Create).ToList();
        }

        /// <summary>
        /// Shared implementation of every PerformAction variant. The order matters: persisted
        /// batches are merged first, then a template given only by name is resolved, the transition
        /// is looked up by action code and executed, and only after that are the next actions
        /// computed and the cached detail dropped.
        /// </summary>
        private async Task<ActionResultDto<G2NDiscountDto>> PerformActionInternal(string action, G2NDiscountDto dto, string userConfirmKey = null, CancellationToken ct = default)
        {
            // Are we reincarnate data from temporary placeholder on the server?
            dto = this.ReincarnatePersistedDiscount(dto);

            // This operation supports native template set with identity = 0, G2N update, where template is templateName, template type pair
            if (dto.Template != null && dto.Template.Id == Guid.Empty)
            {
                // A template with an empty id is matched against the cached template list by Name
                // and idType23. When nothing matches, the incoming template object is kept
                // unchanged.
                var template = this.GetTemplates().FirstOrDefault(x => x.Name == dto.Template.Name && x.idType23 == dto.Template.idType23);
                if (template != null)
                {
                    dto.Template = template;
                }
            }

            G2NProcess process = this.ProcessFactory.CreateProcess(dto, this.StateModel);
            process.UserConfirmationKey = userConfirmKey;
            // GetValidTransition picks the transition whose code equals the action for the current
            // state. Its result is executed directly, so any failure surfaces from the state
            // machine.
            var transition = await this.StateMachine.GetValidTransition(this.StateModel, process, null, action, ct).ConfigureAwait(false);
            await this.StateMachine.ExecuteTransitionAsync(transition, process, ct).ConfigureAwait(false);

            // The updated discount is read from the process after execution, not from the DTO that
            // was passed in.
            var ares = process.GetActionResultDto<G2NDiscountDto>();
            var discountDto = ares.Data;
            // The next actions are computed for the process's discount and attached to the result,
            // so the client does not need a second call.
            G2NActionsDto transitions = await this.GetAvailableActions(process.G2NDiscount, ct).ConfigureAwait(false);
            discountDto.AvailableActions = transitions.Actions;

            // Init stateT without values, so that client need not make second call into server
            if (ares.Data.State != null && ares.Data.State.Id != Guid.Empty)
            {
                // The state is replaced by the full enumeration entry with the same id; First
                // throws when the id is not in the enumeration.
                ares.Data.State = G2NState.ET.First(s => s.Id == ares.Data.State.Id);
            }

            // Drops the detail cache entry that GetDetail reads, so the next GetDetail for this id
            // goes to the database.
            this.CacheService.Remove(CacheRegionName + ares.Data.Id.ToString());
            return ares;
        }

        /// <summary>
        /// When TotalItemCount is positive, rebuilds Items from the temp files written by
        /// PersistDiscountDto; otherwise the DTO is returned untouched. Items already on the DTO
        /// are discarded. Files are read from index 0 upward and deleted as they are read, and the
        /// loop ends at the first missing index. For example, with TotalItemCount 4500 and batches
        /// of 2000, 2000 and 500, all 4500 items are rebuilt. If batch 1 is missing, only 2000
        /// items are read and an ArgumentException is thrown, with file 0 already deleted.
        /// </summary>
        private G2NDiscountDto ReincarnatePersistedDiscount(G2NDiscountDto dto)
        {
            if (dto.TotalItemCount > 0)
            {
                dto.Items = new List<G2NDiscountItemDto>();
                int batchIndex = 0;
                while (true)
                {
                    // This path must match the one PersistDiscountDto builds exactly, including
                    // the current user id.
                    string fileName = Path.Combine(Path.GetTempPath(), $"{dto.Id}_{SecurityService.CurrentUser.Id}_{batchIndex}");
                    if (!File.Exists(fileName))
                    {
                        break;
                    }

                    G2NDiscountDto partialData = JsonConvert.DeserializeObject<G2NDiscountDto>(File.ReadAllText(fileName));
                    ((List<G2NDiscountItemDto>)dto.Items).AddRange(partialData.Items);
                    File.Delete(fileName);
                    batchIndex++;
                }

                if (dto.Items.Count != dto.TotalItemCount)
                {
                    throw new ArgumentException("Could not correctly reincarnate persisted items, temporary files are missing.");
                }
            }

            return dto;
        }

        /// <summary>
        /// Delegates to the calculator, which is resolved and initialized on first use.
        /// </summary>
        public void CalculateGrossToNet(DateTime from, CancellationToken cancellationToken)
        {
            this.Calculator.CalculateGrossToNet(from, cancellationToken);
        }

        /// <summary>
        /// Searches for list of discounts with specified criteria (discount state, discount type, institution, date).
        /// </summary>
        /// <param name="search">The search criteria for discount serchin.</param>
        /// <param name="countRows">if true, count of rows is returned to <paramref name="rowCount"/> </param>
        /// <param name="rowCount">outter parameter, filled by count of rows if <paramref name="countRows"/> is true.</param>
        public object Search(DiscountSearchDto search, bool countRows, out int rowCount)
        {
            // The ids of the current user's roles that belong to the GrossToNet section with the
            // "DFValueOwners" action are passed to the DAO search.
            var roles = this.SecurityService.GetUserRoles(this.SecurityService.CurrentUser.Login)
                    .Where(x => x.SectionKey == "GrossToNet" && x.ActionKey == "DFValueOwners")
                    .Select(x => x.Id);
            // Pages are 1-based and become an inclusive row range: page 3 with page size 50 asks
            // for rows 101 to 150. Rows are counted only when countRows is true and the first page
            // is requested.
            var result = this.G2NDiscountDao.SearchDiscounts(
                search.Columns,
                search.ItemColumns,
                search.ProfileColumns,
                search.InstitutionColumns,
                search.StateColumns,
                search.DateFrom,
                search.DateTo,
                search.InstitutionId,
                search.Types,
                search.States,
                search.Distributors,
                search.Owners,
                search.InstitutionSearch,
                search.GeoUnits,
                search.Products,
                search.Institutions?.Select(i => new Dao.G2NDiscountDao.DistributorInstitution { DistributorId = i.DistributorId ?? Guid.Empty, DistributorInstitutionCode = i.DistributorInstitutionCode, InstitutionId = i.Institution?.Id ?? Guid.Empty }),
                roles,
                (search.Page - 1) * search.PageSize + 1,
                ((search.Page - 1) * search.PageSize) + search.PageSize,
                search.OrderColumn != null ? new[] { search.OrderColumn } : null,
                search.IsOrderAscending,
                countRows && search.Page == 1,
                out rowCount,
                search.G2NProfileColumns,
                search.FilterTenderNonAplicable);

            if (result != null)
            {
                // Display b2b column only when g2n calc not running
                var setting = SysInfoTable.ET.FirstOrDefault(x => x.Key == "IS_G2N_CALC_RUNNING");
                // TableName carries a flag rather than a name. It is "1" when the system setting
                // IS_G2N_CALC_RUNNING has the value "1", and "0" otherwise, including when the
                // setting is missing.
                result.TableName = setting?.Value == "1" ? "1" : "0";
            }

            return result;
        }

        [Transaction]
        [LogOptions(Level = LogEventLevel.Debug)]
        public G2NDiscountDto GetDetail(Guid id, bool loadItems = false, bool loadInstitutions = false, bool runCalc = true, CancellationToken cancellationToken = default(CancellationToken))
        {
            DateTime start = DateTime.Now;
            var dto = this.CacheService.Get<G2NDiscountDto>(CacheRegionName + id.ToString());
            if (dto == null)
            {
                G2NDiscount dom = this.G2NDiscountDao.Find(id, false);
                if (dom == null)
                {
                    // An unknown id returns null without touching the cache.
                    return null;
                }

                dto = dom.CreateDto(false);
                dto.Items = new List<G2NDiscountItemDto>();
                // Only active items are copied. Each item's product is swapped for the enumeration
                // entry with the same id, which is null if the enumeration no longer holds that
                // product.
                foreach (G2NDiscountItem item in dom.Items)
                {
                    if (item.Flag == ObjectState.Active)
                    {
                        var dtoItem = item.CreateDto();
                        dtoItem.Product = Products.ET.Data.FirstOrDefault(x => x.Id == dtoItem.Product.Id);
                        dto.Items.Add(dtoItem);
                    }
                }

                // Cancellation is checked between loading phases, so a cancelled request stops
                // before the next group of lookups rather than in the middle of one.
                cancellationToken.ThrowIfCancellationRequested();

                dto.DistributorInstitutions = new List<G2NDiscountDistribInstDto>();
                foreach (var di in dom.DistributorsAndInstitutions)
                {
                    if (di.Flag == ObjectState.Active)
                    {
                        var dtoDi = di.CreateDto();
                        // Rows that carry a distributor institution code are filled from the
                        // cached code dictionary. Rows without a code fall through to the plain
                        // institution lookup below.
                        if (loadInstitutions && !String.IsNullOrEmpty(dtoDi.DistributorInstitutionCode))
                        {
                            var distInstCodeDic = this.GetDistributorInstitutionCodes();
                            // A row without a distributor id is looked up under the key with an
                            // empty Guid.
                            distInstCodeDic.TryGetValue((dtoDi.DistributorId ?? Guid.Empty, dtoDi.DistributorInstitutionCode), out var distributorInstitutionCodes);

                            if (distributorInstitutionCodes == null)
                            {
                                // When the code is unknown, continue skips the Add at the end of
                                // the loop, so the row is left out of DistributorInstitutions
                                // entirely.
                                continue;
                            }

                            // Keeps only the code records whose validity overlaps the row's
                            // validity; open row bounds fall back to the discount's own dates. For
                            // example, if the row is valid in the second half of a year and the
                            // code has one record for each half, only the second record remains.
                            distributorInstitutionCodes = distributorInstitutionCodes
                                .Where(x => x.ValidFrom.AreDateRangesIntersecting(x.ValidTo, dtoDi.ValidFrom ?? dom.ValidFrom, dtoDi.ValidTo ?? dom.ValidTo)).ToList();

                            // The first overlapping record becomes CodeDto and any further ones go
                            // to AlternativeCodeDto. When no record overlaps, the row is still
                            // added, just without code details.
                            var distribInter = distributorInstitutionCodes.FirstOrDefault();
                            if (distribInter != null)
                            {
                                // IMPORTANT! DO NOT change to AutoMapper type map, since it crashes application - AutoMapper is unable to map to not defined destination type
                                dtoDi.CodeDto = distribInter;
                                if (distribInter.Institution != null)
                                {
                                    dtoDi.CodeDto.Institution = distribInter.Institution;
                                    dtoDi.CodeDto.Institution.Address = distribInter.Institution.Address;
                                }

                                if (!String.IsNullOrEmpty(dtoDi.BillToDistributorInstitutionCode))
                                {
                                    // The bill-to code is looked up at RozhodneDatum.
                                    // BillToDistributorId must have a value whenever a bill-to
                                    // code is set, because .Value is read directly.
                                    DistributorInstitutionCode resultBillTo = this.DistributorInstitutionCodeDao.GetDistribInstitution(dtoDi.BillToDistributorId.Value, dtoDi.BillToDistributorInstitutionCode, dto.RozhodneDatum);
                                    dtoDi.BillToCodeDto = resultBillTo?.CreateDto();
                                    if (resultBillTo?.Institution != null)
                                    {
                                        dtoDi.BillToCodeDto.Institution = resultBillTo.Institution.CreateDto();
                                        dtoDi.BillToCodeDto.Institution.Address = resultBillTo.Institution.Address.CreateDto();
                                    }
                                }

                                if (distributorInstitutionCodes.Count() > 1)
                                {
                                    dtoDi.AlternativeCodeDto = distributorInstitutionCodes.Skip(1).ToList();
                                }
                            }
                        }
                        else
                        {
                            if (loadInstitutions && dtoDi.Institution != null)
                            {
                                // For a row without a code, the institution is replaced by the
                                // cached full institution record when its id is found. Otherwise
                                // the row keeps what CreateDto produced.
                                if (Institutions.TryGetValue(dtoDi.Institution.Id, out var inst))
                                {
                                    dtoDi.Institution = inst;
                                }
                            }
                        }

                        dto.DistributorInstitutions.Add(dtoDi);
                    }
                }

                Log.Information("GetDetail - DistInstLoaded in {0} ms", DateTime.Now - start);
                dto.Boundaries = new List<G2NDiscountBoundaryDto>();
                foreach (G2NDiscountBoundary boundary in dom.Boundaries)
                {
                    if (boundary.Flag == ObjectState.Active)
                    {
                        dto.Boundaries.Add(boundary.CreateDto());
                    }
                }

                dto.Comments = new List<G2NDiscountCommentDto>();
                foreach (G2NDiscountComment comment in dom.Comments)
                {
                    if (comment.Flag == ObjectState.Active)
                    {
                        var cmt = comment.CreateDto();
                        // Each comment's owner is converted and attached explicitly.
                        cmt.Owner = comment.Owner.CreateDto();
                        dto.Comments.Add(cmt);
                    }
                }

                cancellationToken.ThrowIfCancellationRequested();
                if (loadItems)
                {
                    // Items are populated without reloading distributor institutions, which were
                    // just built above. The calculator runs only when runCalc is true.
                    dto = this.PopulateDetail(dto, false, runCalc, true, cancellationToken);
                }

                // The owner is looked up through the security service by id, and the org unit
                // names for the owner's person record are attached.
                var user = this.SecurityService.GetUser(dto.Owner.Id);

                dto.OwnerOrgUnits = this.ManageOrgStructureService.GetOgrUnitForEmp(user.PersonId).Select(x => x.Name).ToList();
            }

            // Runs for cached and freshly built DTOs alike. For example, 1200 items give
            // TotalItemCount 1200 and an empty list. A DTO sent back to PerformAction with
            // TotalItemCount still set makes ReincarnatePersistedDiscount expect temp files
            // holding all 1200 items.
            if (dto.Items.Count > MaxItems)
            {
                dto.TotalItemCount = dto.Items.Count;
                dto.Items.Clear(); // items of large discounts are not sent, they can be loaded later
                dto.DontDeleteMissingItems = true; // Prevent Auto delete of missing (not transferred) items
            }

            Log.Information($"GetDetail performed for DiscountId {dto.Id} in {DateTime.Now - start} ms");
            return dto;
        }

        /// <summary>
        /// Template items for one template id, cached under the prefix plus "tempItems_". Each
        /// product is replaced by its enumeration entry through the indexer, which needs the
        /// product id to exist there.
        /// </summary>
        private List<G2NTemplateItemDto> GetTemplateItems(Guid id)
        {
            string cacheKey = CacheRegionName + "tempItems_" + id.ToString();
            var result = this.CacheService.Get<List<G2NTemplateItemDto>>(cacheKey);
            if (result == null)
            {
                result = this.G2NTemplateDao.GetItems(id).Select(x => x.CreateDto()).ToList();

                foreach (var item in result)
                {
                    item.Product = Products.ET[item.Product.Id];
                }

                this.CacheService.Add(result, cacheKey);
            }

            return result;
        }

        /// <summary>
        /// The template's active boundaries sorted by ascending MinAmount, cached per template
        /// under the prefix plus "tempBound_". The template must exist, because the result of Find
        /// is dereferenced directly.
        /// </summary>
        private List<G2NTemplateBoundaryDto> GetTemplateBoundaries(Guid id)
        {
            string cacheKey = CacheRegionName + "tempBound_" + id.ToString();
            var result = this.CacheService.Get<List<G2NTemplateBoundaryDto>>(cacheKey);
            if (result == null)
            {
                result = this.G2NTemplateDao.Find(id, false).Boundaries.AddActiveFlag().Select(x => x.CreateDto()).OrderBy(x => x.MinAmount).ToList();
                this.CacheService.Add(result, cacheKey);
            }

            return result;
        }

        [Transaction]
        [LogOptions(Level = LogEventLevel.Debug)]
        public G2NDiscountDto PopulateDetail(G2NDiscountDto discount, bool loadDistribInst, bool runCalc = true, bool loadItems = true, CancellationToken cancellationToken = default(CancellationToken))
        {
            var start = DateTime.Now;

            if (discount.Items == null)
            {
                discount.Items = new List<G2NDiscountItemDto>();
            }

            // Over the limit the DTO is returned at once, with no product refresh, owner lookup or
            // calculation.
            if (discount.Items.Count > MaxItems)
            {
                // we won't populate items, they are too numerous
                return discount;
            }

            foreach (G2NDiscountItemDto item in discount.Items)
            {
                // Every item must have a product whose id exists in the enumeration, because the
                // indexer is used.
                item.Product = Products.ET[item.Product.Id];
            }

            if (loadItems)
            {
                // For a fixed template, items whose products are not in the template are dropped,
                // and matching items take the template's bonus and margin limits. Template
                // products missing from the discount are added, with the template price as
                // LoweredPrice. For example, discount products A, B, C and template products A, B,
                // D leave A and B updated, drop C and add D.
                if (discount.Template != null && !discount.Template.IsDynamic)
                {
                    discount.Template.Items = this.GetTemplateItems(discount.Template.Id);
                    discount.Items = discount.Items.Where(i => discount.Template.Items.Any(ii => ii.Product.Id == i.Product.Id)).ToList();

                    foreach (G2NTemplateItemDto ti in discount.Template.Items)
                    {
                        G2NDiscountItemDto di = discount.Items.FirstOrDefault(x => x.Product.Id == ti.Product.Id);
                        if (di != null)
                        {
                            di.MaxBonus1 = ti.MaxBonus1;
                            di.MaxBonus2 = ti.MaxBonus2;
                            di.MinMargin1 = ti.MinMargin1;
                            di.MinMargin2 = ti.MinMargin2;
                        }
                        else
                        {
                            discount.Items.Add(new G2NDiscountItemDto
                            {
                                Product = Products.ET.Data.FirstOrDefault(x => x.Id == ti.Product.Id),
                                LoweredPrice = ti.Price,
                                MaxBonus1 = ti.MaxBonus1,
                                MaxBonus2 = ti.MaxBonus2,
                                MinMargin1 = ti.MinMargin1,
                                MinMargin2 = ti.MinMargin2
                            });
                        }
                    }
                }
                else if (discount.Template != null && discount.Template.IsDynamic)
                {
                    // For a dynamic template every basic product is offered. Only enabled products
                    // are included unless the discount type's key is listed in
                    // DynamicTypesWithDisabledProducts, and products already on the discount are
                    // not added twice. discount.Type must be set here.
                    var all = this.SettingsProvider.Settings.DynamicTypesWithDisabledProducts.Contains(discount.Type.Key);
                    foreach (ProductDto prod in Products.ET.Data.Where(x => (all || x.Enabled) && x.ProductType.Key == "BASIC_PRODUCT"))
                    {
                        if (discount.Items.Any(x => x.Product.Id == prod.Id))
                        {
                            continue;
                        }

                        discount.Items.Add(new G2NDiscountItemDto { Product = prod });
                    }
                }

                if (discount.Template != null)
                {
                    // Boundaries are loaded for any template, whether fixed or dynamic.
                    discount.Template.Boundaries = this.GetTemplateBoundaries(discount.Template.Id);
                }

                // Items are sorted by product name so the client gets a stable order after the
                // merge.
                discount.Items = discount.Items.OrderBy(x => x.Product.Name).ToList();
            }

            cancellationToken.ThrowIfCancellationRequested();
            if (loadDistribInst)
            {
                // Unlike GetDetail, which uses the cached code dictionary, each row here queries
                // the DAO for the code valid at RozhodneDatum. Rows without a code are left as
                // they are.
                foreach (G2NDiscountDistribInstDto distribInst in discount.DistributorInstitutions)
                {
                    if (!String.IsNullOrEmpty(distribInst.DistributorInstitutionCode))
                    {
                        DistributorInstitutionCode result = this.DistributorInstitutionCodeDao.GetDistribInstitution(distribInst.DistributorId.Value, distribInst.DistributorInstitutionCode, discount.RozhodneDatum);
                        if (result != null)
                        {
                            distribInst.CodeDto = result.CreateDto();
                            if (result.Institution != null)
                            {
                                distribInst.CodeDto.Institution = result.Institution.CreateDto();
                                distribInst.CodeDto.Institution.Address = result.Institution.Address.CreateDto();
                            }

                            if (!String.IsNullOrEmpty(distribInst.BillToDistributorInstitutionCode))
                            {
                                DistributorInstitutionCode resultBillTo = this.DistributorInstitutionCodeDao.GetDistribInstitution(distribInst.BillToDistributorId.Value, distribInst.BillToDistributorInstitutionCode, discount.RozhodneDatum);
                                distribInst.BillToCodeDto = resultBillTo?.CreateDto();
                                if (resultBillTo?.Institution != null)
                                {
                                    distribInst.BillToCodeDto.Institution = resultBillTo.Institution.CreateDto();
                                    distribInst.BillToCodeDto.Institution.Address = resultBillTo.Institution.Address.CreateDto();
                                }
                            }
                        }
                    }
                }
            }

            cancellationToken.ThrowIfCancellationRequested();
            var user = this.SecurityService.GetUser(discount.Owner.Id); // use user through secirity service to include s correct dynamic fields
            discount.Owner = user;

            // Org unit names are taken from the refreshed owner's person id, as in GetDetail.
            discount.OwnerOrgUnits = this.ManageOrgStructureService.GetOgrUnitForEmp(user.PersonId).Select(x => x.Name).ToList();

            if (runCalc)
            {
                var calcStart = DateTime.Now;
                // The DTO the calculator returns is the one used from here on, and the
                // calculator's elapsed time is logged separately from that of the whole call.
                discount = this.Calculator.FillSummaries(discount, cancellationToken);
                Log.Information($"PopulateDetail-Calculator call performed for DiscountId {discount.Id} in {DateTime.Now - calcStart} ms");
            }

            Log.Information($"PopulateDetail performed for DiscountId {discount.Id} in {DateTime.Now - start} ms");
            return discount;
        }

        public IValidationService ValidationService { get; set; }

        /// <summary>
        /// Finds templates with specified discount type valid on specified date
        /// </summary>
        /// <param name="dto">Discount dto for which we are searching the templates</param>
        /// <returns>List of templates</returns>
        [Transaction(ReadOnly = true)]
        public IList<G2NTemplateDto> GetTemplates(G2NDiscountDto dto)
        {
            // For a new discount (empty id) the "CanCreateTransferOrderDiscount" validation must
            // pass; otherwise null is returned rather than an empty list. Existing discounts skip
            // this check.
            DateTime searchDate = dto.RozhodneDatum;
            if (dto.Id == Guid.Empty && this.ValidationService.Validate(dto, "CanCreateTransferOrderDiscount", null).Result != ValidationResult.OK)
            {
                return null;
            }

            // Only approved templates for the discount date, the discount type and the current
            // user are considered.
            var templates = this.G2NTemplateDao.GetTemplates(searchDate, dto.Type.Id, this.SecurityService.CurrentUser.Id).Where(t => t.State.Key == "APPROVED").ToList();

            // With no distributor institutions there is nothing to restrict by, so every approved
            // template is returned.
            if (dto.DistributorInstitutions == null || !dto.DistributorInstitutions.Any())
            {
                return templates.Select(GrossToNet.Dto.Helper.G2NDiscountExt.CreateDto).ToList();
            }

            List<G2NTemplateDto> selectedTemplates = new List<G2NTemplateDto>();
            // The full chain list is cached under the prefix plus "_Chains". It is loaded from the
            // DAO only when a row without a dynamic value first needs it.
            IList<DistributorInstitutionCodeChain> allChains = CacheService.Get<IList<DistributorInstitutionCodeChain>>($"{CacheRegionName}_Chains");
            foreach (var template in templates)
            {
                // A template's chains count only if they are active and valid on the discount
                // date. A template with no such chains is unrestricted and is always offered.
                var chains = template.Chains
                    .IsDateValidInclusive(_ => searchDate, c => c.ValidFrom, c => c.ValidTo)
                    .Where(c => c.Flag == ObjectState.Active)
                    .ToList();
                if (!chains.Any())
                {
                    // the template has no chain records
                    selectedTemplates.Add(template.CreateDto());
                    continue;
                }

                bool addTemplate = true;
                // Every row must fit one of the template's chains. A row with a DynFieldValue must
                // equal one of the chain values. Otherwise the row's distributor and code are
                // looked up in the chain list valid on the date, and that chain must be among the
                // template's. For example, with template chains X and Y, rows mapped to X and Y
                // keep the template, while one row mapped to Z, or not found, removes it.
                foreach (var item in dto.DistributorInstitutions)
                {
                    // Go heavy way through select all chains if we have dynamic value set already
                    if (!String.IsNullOrEmpty(item.DynFieldValue))
                    {
                        if (chains.Any(cr => cr.DynFieldValue == item.DynFieldValue))
                        {
                            continue;
                        }

                        addTemplate = false;
                        break;
                    }

                    if (allChains == null)
                    {
                        allChains = DistributorInstitutionCodeChainDao.List(true);
                        CacheService.Add(allChains, $"{CacheRegionName}_Chains");
                    }

                    var chainDto = allChains.IsDateValidInclusive(_ => searchDate, c => c.ValidFrom, c => c.ValidTo).FirstOrDefault(c => c.Distributor.Id == item.DistributorId && c.CustomerCode == item.DistributorInstitutionCode);
                    if (chainDto == null || !chains.Any(cr => cr.DynFieldValue == chainDto.Chain))
                    {
                        // We cannot assign the template which is limited only to intitution hierarchies
                        addTemplate = false;
                        break;
                    }
                }

                if (addTemplate)
                {
                    selectedTemplates.Add(template.CreateDto());
                }
            }

            return selectedTemplates;
        }

        /// <summary>
        /// Finds all templates
        /// </summary>
        /// <returns>List of templates</returns>
        [Transaction(ReadOnly = true)]
        public IList<G2NTemplateDto> GetTemplates()
        {
            // The template list is cached under "G2NServiceTemplateList". It also serves the name
            // lookup in PerformActionInternal and the product intersection.
            const string cacheKey = CacheRegionName + "TemplateList";
            var result = this.CacheService.Get<IList<G2NTemplateDto>>(cacheKey);
            if (result == null)
            {
                result = this.G2NTemplateDao.List(true).Select(GrossToNet.Dto.Helper.G2NDiscountExt.CreateDto).ToList();
                this.CacheService.Add(result, cacheKey);
            }

            return result;
        }

        /// <summary>
        /// Retrieves template detail for template window rendering
        /// </summary>
        /// <param name="templateId">Template identifier</param>
        /// <returns>Template detail prepared for set forms of select grid</returns>
        [Transaction(ReadOnly = true)]
        public G2NTemplateDetailDto GetTemplateForDetail(Guid templateId)
        {
            // Header fields are filled only when the template exists, but items, privileges,
            // chains and boundaries are queried by id either way. A found template must have its
            // State set.
            var template = this.G2NTemplateDao.Find(templateId, false);
            var dto = new G2NTemplateDetailDto { templateId = templateId };
            if (template != null)
            {
                dto.Name = template.Name;
                if (template.Type != null)
                {
                    dto.TypeId = template.Type.Id;
                    dto.TypeKey = template.Type.Key;
                }

                dto.IsDynamic = template.IsDynamic;
                dto.ValidFrom = template.ValidFrom;
                dto.ValidTo = template.ValidTo;
                dto.StateId = template.State.Id;
                dto.Note = template.Note;
            }

            var itemsList = this.G2NTemplateDao.GetItems(templateId).Select(GrossToNet.Dto.Helper.G2NDiscountExt.CreateDto).ToList();
            dto.TemplateItem = itemsList;

            var privilegeList = this.G2NTemplatePrivilegeDao.FindByTemplate(templateId).Select(GrossToNet.Dto.Helper.G2NDiscountExt.CreateDto).ToList();
            dto.PrivilegeItem = privilegeList;

            var chainList = this.G2NTemplateChainDao.FindByTemplate(templateId).Select(GrossToNet.Dto.Helper.G2NDiscountExt.CreateDto).ToList();
            dto.ChainItem = chainList;

            var boundariesList = this.G2NTemplateBoundaryDao.FindByTemplate(templateId).Select(GrossToNet.Dto.Helper.G2NDiscountExt.CreateDto).ToList();
            dto.Boundaries = boundariesList;

            return dto;
        }

        /// <summary>
        /// Returns the list of G2N discount seleceted by specified criteria.
        /// </summary>
        /// <param name="search">Search criteria</param>
        /// <returns>List of discounts</returns>
        [Transaction(ReadOnly = true)]
        public List<G2NDiscountDto> SearchObject(DiscountSearchDto search)
        {
            // Pairs of distributor id and code, or distributor id and profile value, are built
            // only when DistributorID is set together with that value.
            IEnumerable<Tuple<Guid, string>> distInstCodes = null;
            List<Tuple<Guid, string>> profileCodes = null;
            if (search.DistributorID != null && !string.IsNullOrEmpty(search.DistributorInstituttionCode))
            {
                distInstCodes = new List<Tuple<Guid, string>> { new Tuple<Guid, string>(search.DistributorID.Value, search.DistributorInstituttionCode) };
            }

            if (search.DistributorID != null && !string.IsNullOrEmpty(search.ProfileValue))
            {
                profileCodes = new List<Tuple<Guid, string>>();
                profileCodes.Add(new Tuple<Guid, string>(search.DistributorID.Value, search.ProfileValue));
            }

            IList<G2NDiscount> discountList = this.G2NDiscountDao.Search(search.DateFrom, search.DateTo, search.States, search.Types, false, distInstCodes, profileCodes, search.DisableTO, search.Products, search.InstitutionId != null ? new List<Guid> { search.InstitutionId.Value } : null);
            // A search by distributor institution code returns lightweight DTOs from
            // CreateDto(true). Any other search loads the full detail of each found discount
            // through GetDetail, one call per discount.
            if (distInstCodes != null)
            {
                return discountList.Select(x => x.CreateDto(true)).ToList();
            }

            return discountList.Select(d => this.GetDetail(d.Id, false, false)).ToList();
        }

        [Transaction(ReadOnly = true)]
        public List<Guid> SearchDiscountsByStateHistory(List<Guid> states, List<Guid> types, int ageInDays)
        {
            // Passes the filters straight to the DAO and returns the ids it finds.
            return this.G2NDiscountDao.SearchDiscountsByStateHistory(states, types, ageInDays);
        }

        [Transaction(ReadOnly = true)]
        public List<Guid> SearchDiscountsByValidTo(List<Guid> states, List<Guid> types, DateTime validTo)
        {
            return this.G2NDiscountDao.SearchDiscountsByValidTo(states, types, validTo);
        }

        public IList<G2NHistoryDto> GetHistory(Guid discountId)
        {
            // Each history entry has its reference values turned into readable names and its
            // column name replaced by a translation.
            var list = this.G2NDiscountDao.GetHistory(discountId).Select(GrossToNet.Dto.Helper.G2NDiscountExt.CreateDto).ToList();

            foreach (G2NHistoryDto dto in list)
            {
                this.TransformReferences(dto);
                dto.ColumnName = this.Translate(dto.ColumnName);
            }

            return list;
        }

        /// <summary>
        /// Four column names hold ids, which are mapped to enumeration names; values of any other
        /// column stay as stored. Empty values stay empty, and a non-empty value must parse as a
        /// Guid that exists in the matching enumeration.
        /// </summary>
        private void TransformReferences(G2NHistoryDto dto)
        {
            switch (dto.ColumnName)
            {
                case "ID_0600_PRODUCT":
                    if (!string.IsNullOrEmpty(dto.OldValue))
                    {
                        dto.OldValue = Products.ET[Guid.Parse(dto.OldValue)].Name;
                    }

                    if (!string.IsNullOrEmpty(dto.NewValue))
                    {
                        dto.NewValue = Products.ET[Guid.Parse(dto.NewValue)].Name;
                    }

                    return;

                case "ID_5010_DISTRIBUTOR":
                    if (!string.IsNullOrEmpty(dto.OldValue))
                    {
                        dto.OldValue = Distributors.ET[Guid.Parse(dto.OldValue)].Name;
                    }

                    if (!string.IsNullOrEmpty(dto.NewValue))
                    {
                        dto.NewValue = Distributors.ET[Guid.Parse(dto.NewValue)].Name;
                    }

                    return;

                case "ID_0023_STATE":
                    if (!string.IsNullOrEmpty(dto.OldValue))
                    {
                        dto.OldValue = G2NDiscountStates.ET[Guid.Parse(dto.OldValue)].Name;
                    }

                    if (!string.IsNullOrEmpty(dto.NewValue))
                    {
                        dto.NewValue = G2NDiscountStates.ET[Guid.Parse(dto.NewValue)].Name;
                    }

                    return;
                case "ID_0023_FREQUENCY":
                    if (!string.IsNullOrEmpty(dto.OldValue))
                    {
                        dto.OldValue = G2NFrequencyTypes.ET[Guid.Parse(dto.OldValue)].Name;
                    }

                    if (!string.IsNullOrEmpty(dto.NewValue))
                    {
                        dto.NewValue = G2NFrequencyTypes.ET[Guid.Parse(dto.NewValue)].Name;
                    }

                    return;
            }
        }

        private string Translate(string columnName)
        {
            // Looks up the resource named "g2n_history_" plus the column name, so "ID_0023_STATE"
            // looks up "g2n_history_ID_0023_STATE". When no such resource exists, the raw column
            // name is shown.
            string translation = Messages.ResourceManager.GetString("g2n_history_" + columnName);

            if (string.IsNullOrEmpty(translation))
            {
                return columnName;
            }

            return translation;
        }

        [Transaction(ReadOnly = true)]
        public byte[] ExportG2NDiscountToExcel(Guid discountId)
        {
            // Returns null when the discount does not exist or when no stored template has the
            // discount type's key as its name. When several templates match, the first one is
            // used.
            G2NDiscount discount = this.G2NDiscountDao.Find(discountId, false);
            if (discount == null)
            {
                return null;
            }

            IList<TemplateStore> templates = this.TemplateStoreDao.FindByName(discount.Type.Key);
            if (templates == null || templates.Count == 0)
            {
                return null;
            }

            IExcelWorkbook workbook = ExcelHelper.Open();
            workbook.Load(templates[0].Data);

            // One placeholder row per discount item, written at the "[GRID_START]" marker of the
            // loaded workbook.
            List<Dictionary<string, Object>> data = discount.Items.Select(BuildDictionaryForReplacements).ToList();

            workbook.ReplaceItemPlaceholdersByDataTable(data, "[GRID_START]");

            var result = workbook.Export();

            return result;
        }

        /// <summary>
        /// Maps the workbook placeholders to item values. Market share is divided by 100, so 25
        /// becomes 0.25.
        /// </summary>
        private static Dictionary<string, object> BuildDictionaryForReplacements(G2NDiscountItem item)
        {
            return new Dictionary<string, object>
            {
                { "[ITEM_SAP]", item.Product.Sap },
                { "[ITEM_NAME]", item.Product.Name },
                { "[ITEM_DISTRIBUTOR]", item.Distributor.Idno1 },
                { "[ITEM_DISTINSTCODE]", item.DistributorInstitutionCode },
                { "[ITEM_AMOUNT]", item.Amount },
                { "[ITEM_MARKETSHARE]", item.MarketShare / 100 },
                { "[ITEM_NOTE]", item.Note },
                { "[ITEM_PRICE]", item.LoweredPrice },
            };
        }

        /// <summary>
        /// Reads a stored result from GrossToNetResultDao rather than running the calculator.
        /// </summary>
        public decimal GetGrossToNet(Guid discountId)
        {
            return this.GrossToNetResultDao.GetGrossToNet(discountId);
        }

        public string GetChainForDistInst(Guid distributorId, string distInstCode, DateTime date)
        {
            return this.DistributorInstitutionCodeChainDao.GetChainForDistInst(distributorId, distInstCode, date);
        }

        /// <summary>
        /// Loads the possible distributor intitution parent chaings - distributr, distr inst codes, code chains and validity pairs
        /// </summary>
        [Transaction]
        public IList<InstitutionChainDto> GetInstitutionChains(DateTime? from, DateTime? to)
        {
            // Chains that IsDateValidIn accepts for the given range are flattened to display rows,
            // sorted by distributor name, then chain, then code.
            return DistributorInstitutionCodeChainDao
                .List(true)
                .Where(icc => icc.IsDateValidIn(from, to))
                .Select(icc => new InstitutionChainDto
                {
                    Distributor = icc.Distributor.Name,
                    Code = icc.CustomerCode,
                    Chain = icc.Chain,
                    From = icc.ValidFrom,
                    To = icc.ValidTo
                })
                .OrderBy(icc => icc.Distributor)
                .ThenBy(icc => icc.Chain)
                .ThenBy(icc => icc.Code)
                .ToList();
        }

        /// <summary>
        /// Possible parent disounts - valid discounts filtered by the states configured for import binding
        /// </summary>
        /// <param name="types">List of discount types</param>
        [Transaction(ReadOnly = true)]
        public List<PossibleParentDto> GetPossibleParents(DateTime? from, DateTime? to, List<Guid> types)
        {
            // Dates at or below the cut-off in the code are treated as having no bound, so a
            // DateTime.MinValue sent by a client becomes null.
            if (from.HasValue && from.Value <= new DateTime(1753, 1, 1))
            {
                from = null;
            }

            if (to.HasValue && to.Value <= new DateTime(1753, 1, 1))
            {
                to = null;
            }

            // Only discounts in the states configured as StatesForImportBinding, and of the given
            // types, are offered as parents.
            IList<G2NDiscount> discounts = this.G2NDiscountDao.Search(from, to, this.SettingsProvider.Settings.StatesForImportBinding, types);

            List<PossibleParentDto> result = new List<PossibleParentDto>();

            foreach (G2NDiscount discount in discounts)
            {
                G2NDiscountDto dto = discount.CreateDto(false);
                // The arguments are date, type name, number and the first row's dynamic value or
                // code, but the format puts the code before the number: "<date>: <type> - <code>
                // (<number>)". The date is already a dd.MM.yyyy string, so the "d" specifier has
                // no effect on it.
                string caption = string.Format("{0:d}: {1} - {3} ({2})", dto.RozhodneDatum.ToString("dd.MM.yyyy"), dto.Type.Name, dto.Number, discount.DistributorsAndInstitutions?.Select(di => di.DynFieldValue ?? di.DistributorInstitutionCode)?.FirstOrDefault());
                // The validity suffix is appended only when both ValidFrom and ValidTo are set.
                if (dto.ValidFrom.HasValue)
                {
                    if (dto.ValidTo.HasValue)
                    {
                        caption += string.Format(" (Platnost {0:d} - {1:d})", dto.ValidFrom.Value.ToString("dd.MM.yyyy"), dto.ValidTo.Value.ToString("dd.MM.yyyy"));
                    }
                }

                result.Add(new PossibleParentDto { Discount = dto, Caption = caption });
            }

            return result;
        }

        public decimal CalculatePartialGrossToNet(Guid discountId, DateTime? from, DateTime? to, CancellationToken cancellationToken)
        {
            return this.Calculator.CalculatePartialGrossToNet(discountId, from, to, cancellationToken);
        }

        public List<G2NDiscountDto> GetChildren(Guid discountId)
        {
            // Child discounts sorted by ValidFrom, each with GrossToNetEstimate read from the
            // stored results, one DAO call per child.
            var result = this.G2NDiscountDao.GetChildDiscounts(discountId).Select(x => x.CreateDto(false)).OrderBy(x => x.ValidFrom).ToList();
            foreach (var dtoG2n in result)
            {
                dtoG2n.GrossToNetEstimate = this.GetGrossToNet(dtoG2n.Id);
            }

            return result;
        }

        /// <summary>
        /// Returns sales per product for the discount's period, or for the overriding dates. Items
        /// valid over the whole period are queried together first. Then items whose validity starts
        /// or ends inside the period are queried one by one over their own range and added only
        /// when they have sales. One product can therefore appear more than once, with different
        /// ranges.
        /// </summary>
        public List<ProductWithPriceAndSalesDto> GetActualSales(Guid discountId, DateTime? validFrom, DateTime? validTo)
        {
            // Loaded with institution details but without item population. validFrom and validTo
            // replace the discount dates only when they are given.
            var discDto = this.GetDetail(discountId, false, true);
            if (validFrom != null)
            {
                discDto.ValidFrom = validFrom;
            }

            if (validTo != null)
            {
                discDto.ValidTo = validTo;
            }

            // Clones of all items are kept before the list is narrowed, so items covering only
            // part of the period can be queried separately later.
            var itemsToRemove = discDto.Items.Select(x => x.Clone()).ToList();

            // Keeps the items whose own validity covers the whole period; a missing item bound
            // counts as open.
            discDto.Items = discDto.Items.Where(x => (x.ValidFrom != null ? x.ValidFrom <= discDto.ValidFrom : true) && (x.ValidTo != null ? x.ValidTo >= discDto.ValidTo : true)).ToList();
            // The items' Sales and SalesAveragePrice are read right after this call, which uses
            // the calculator's chain profile id.
            this.G2NDiscountDao.GetActualSalesData(discDto, this.Calculator.GetChainProfileId(), false);

            var validFromDis = discDto.ValidFrom;
            var validToDis = discDto.ValidTo;

            var result = discDto.Items.Where(x => (x.ValidFrom != null ? x.ValidFrom <= discDto.ValidFrom : true) && (x.ValidTo != null ? x.ValidTo >= discDto.ValidTo : true)).Select(x => new ProductWithPriceAndSalesDto
            {
                ProductId = x.Product.Id,
                Sales = Convert.ToInt32(x.Sales),
                Price = x.SalesAveragePrice,
                ValidFrom = x.ValidFrom,
                ValidTo = x.ValidTo
            }).ToList();

            // Operator precedence groups this as "starts after the period start and on or before
            // its end" or "ends before the period end and on or after its start".
            foreach (var item in itemsToRemove.Where(x => x.ValidFrom > discDto.ValidFrom && x.ValidFrom <= discDto.ValidTo || x.ValidTo < discDto.ValidTo && x.ValidTo >= discDto.ValidFrom).ToList())
            {
                // The discount DTO is reused for each single-item query, replacing its items and
                // dates. The query range uses the item's own bounds, falling back to the period
                // bounds where the item has none, and only the first item with positive sales is
                // taken.
                discDto.Items = new List<G2NDiscountItemDto>() { item };
                discDto.ValidFrom = item.ValidFrom.HasValue ? item.ValidFrom : validFromDis;
                discDto.ValidTo = item.ValidTo.HasValue ? item.ValidTo : validToDis;
                this.G2NDiscountDao.GetActualSalesData(discDto, this.Calculator.GetChainProfileId(), false);

                var newItem = discDto.Items.Where(x => x.Sales > 0).Select(x => new ProductWithPriceAndSalesDto { ProductId = x.Product.Id, Sales = Convert.ToInt32(x.Sales), Price = x.SalesAveragePrice, ValidTo = x.ValidTo, ValidFrom = x.ValidFrom }).FirstOrDefault();

                if (newItem != null)
                {
                    result.Add(newItem);
                }
            }

            return result;
        }

        public List<DistributorCodeAndSalesDto> GetActualSalesPerInsitutionCode(Guid discountId, DateTime? validFrom, DateTime? validTo, bool groupByInstitutionId = false)
        {
            // Loaded with items and institution details, but the calculator is not run. The dates
            // replace the discount period only when they are given.
            var discDto = this.GetDetail(discountId, true, true, false);
            if (validFrom != null)
            {
                discDto.ValidFrom = validFrom;
            }

            if (validTo != null)
            {
                discDto.ValidTo = validTo;
            }

            var value = this.G2NDiscountDao.GetActualSalesPerInsitutionCode(discDto, this.Calculator.GetChainProfileId(), groupByInstitutionId);
            return value;
        }

        /// <summary>
        /// Same query for a DTO the caller already holds. The given dates are written onto that
        /// DTO, so the caller sees them afterwards.
        /// </summary>
        public List<DistributorCodeAndSalesDto> GetActualSalesPerInsitutionCode(G2NDiscountDto discount, DateTime? validFrom, DateTime? validTo, bool groupByInstitutionId = false)
        {
            if (validFrom != null)
            {
                discount.ValidFrom = validFrom;
            }

            if (validTo != null)
            {
                discount.ValidTo = validTo;
            }

            var result = this.G2NDiscountDao.GetActualSalesPerInsitutionCode(discount, this.Calculator.GetChainProfileId(), groupByInstitutionId);
            return result;
        }

        /// <summary>
        /// Closes each listed item by setting its ValidTo and saving it. Every id must exist, and
        /// the method returns true whenever it completes.
        /// </summary>
        public bool DeactivateG2NItems(List<Guid> collisionList, DateTime validTo)
        {
            foreach (var item in collisionList)
            {
                var discountItem = this.G2NDiscountItemDao.Find(item, false);
                discountItem.ValidTo = validTo;
                this.G2NDiscountItemDao.Save(discountItem);
            }

            return true;
        }

        /// <summary>
        /// Same as for items, applied to the distributor-institution rows of discounts.
        /// </summary>
        public bool DeactivateDistributorInstitutions(List<Guid> collisionList, DateTime validTo)
        {
            foreach (var item in collisionList)
            {
                var discountDistrib = this.G2NDiscountDistribInstDao.Find(item, false);
                discountDistrib.ValidTo = validTo;
                this.G2NDiscountDistribInstDao.Save(discountDistrib);
            }

            return true;
        }

        [Transaction]
        public AttachmentDto Export(Guid g2nId, Guid? templateid)
        {
            // Loads the full detail, including items, institution details and the calculation, and
            // renders it with the given template; templateid must have a value. The file name uses
            // the template's stored extension, or "xls" when the template record is not found.
            var g2ndto = this.GetDetail(g2nId, true, true);
            var templateProccessor = this.G2NServiceResolver.Resolve<ITemplateProcessor>();
            var data = G2NExportContext.Create(g2ndto);
            IDocument document = templateProccessor.RenderDocument(templateid.ToString(), data, null);
            var ts = this.TemplateStoreDao.Find(templateid.Value);
            var result = new AttachmentDto { Name = $"export_{g2nId}.{(ts == null ? "xls" : ts.Extension)}", Data = (byte[])document.Data };
            return result;
        }

        /// <summary>
        /// Renders a DTO the caller already holds, with no loading and no calculation.
        /// </summary>
        public AttachmentDto Export(G2NDiscountDto g2n, Guid? templateid)
        {
            var templateProccessor = this.G2NServiceResolver.Resolve<ITemplateProcessor>();
            var data = G2NExportContext.Create(g2n);
            IDocument document = templateProccessor.RenderDocument(templateid.ToString(), data, null);
            var ts = this.TemplateStoreDao.Find(templateid.Value);
            var result = new AttachmentDto { Name = $"export_{g2n.Id}.{(ts == null ? "xls" : ts.Extension)}", Data = (byte[])document.Data };
            return result;
        }

        /// <summary>
        /// Builds per-distributor copies of the discounts for notification. Each copy keeps only
        /// that distributor's rows, with code details resolved at RozhodneDatum, and discounts
        /// without such rows are left out. The action is set on the original discount before
        /// cloning, so the caller's objects change too.
        /// </summary>
        private List<G2NDiscountDto> LoadDistribInstitutionDetail(Guid distributor, List<G2NDiscountDto> objects, BulkAction? action = null)
        {
            // On mail notification we need to show only row for distributor -> filtering DistributorInstitutions based on his distID 
            List<G2NDiscountDto> toReutrn = new List<G2NDiscountDto>();
            foreach (var discount in objects)
            {
                if (action != null)
                {
                    discount.Action = action;
                }

                G2NDiscountDto g2n = discount.Clone();
                g2n.DistributorInstitutions = discount.DistributorInstitutions.Where(x => x.DistributorId == distributor).ToList();
                if (g2n.DistributorInstitutions.Any())
                {
                    foreach (var orderDistribInst in g2n.DistributorInstitutions)
                    {
                        var result = this.DistributorInstitutionCodeDao.GetDistribInstitution(orderDistribInst.DistributorId.Value, orderDistribInst.DistributorInstitutionCode, discount.RozhodneDatum);
                        if (result != null)
                        {
                            // IMPORTANT! DO NOT change to AutoMapper type map, since it crashes application - AutoMapper is unable to map to not defined destination type
                            orderDistribInst.CodeDto = result.CreateDto();
                            if (result.Institution != null)
                            {
                                orderDistribInst.CodeDto.Institution = result.Institution.CreateDto();
                                orderDistribInst.CodeDto.Institution.Address = result.Institution.Address.CreateDto();
                            }
                        }
                    }

                    toReutrn.Add(g2n);
                }
            }

            return toReutrn;
        }

        /// <summary>
        /// Keeps only discounts whose type id is in the configured TypesOfG2N list.
        /// </summary>
        private List<G2NDiscountDto> FilterConditions(List<G2NDiscountDto> objectList)
        {
            var conditions = this.ModuleSettingsProvider.Settings.TypesOfG2N;
            objectList = objectList.Where(x => conditions.Contains(x.Type.Id)).ToList();
            return objectList;
        }

        /// <summary>
        /// Sends one email per configured distributor that has rows among the discounts, each with
        /// an Excel attachment of that distributor's rows. Returns Warning when no discount has an
        /// allowed type, Fail as soon as one attachment cannot be rendered, and OK otherwise.
        /// Emails sent before a failure stay sent.
        /// </summary>
        public Dalnetix.Core.Dto.OperationResultDto SendEmailBulkAction(List<G2NDiscountDto> objectList, BulkAction action)
        {
            Log.Information("SendEmailBulkAction: G2N list count = " + objectList.Count);

            string postFix = String.Empty;

            // Each bulk action selects a fixed text that goes into the email model as postFix; any
            // other action leaves it empty.
            if (action == BulkAction.ConditionValidityChange)
            {
                postFix = "změna platnosti";
            }
            else if (action == BulkAction.DICValidityChange)
            {
                postFix = "změna platnosti instituce";
            }
            else if (action == BulkAction.NewZC)
            {
                postFix = "změna v počtu institucí";
            }
            else if (action == BulkAction.ProductDiscountChange)
            {
                postFix = "změna slevy u produktu";
            }
            else if (action == BulkAction.ProductValidityChange)
            {
                postFix = "změna platnosti produktu";
            }
            else if (action == BulkAction.NewOrEditProduct)
            {
                postFix = "Přidání/změna produktu";
            }

            // Filter out g2n with the not alloed types inside "SendEmailBulkAction" flow
            objectList = objectList.Where(x => this.ModuleSettingsProvider.Settings.TypesOfG2N.Contains(x.Type.Id)).ToList();
            if (objectList.Count() == 0)
            {
                Log.Information("SendEmailBulkAction: G2N list all filtered out.");
                return new OperationResultDto { Result = OperationResultDto.OpResult.Warning };
            }

            objectList = this.FilterConditions(objectList);
            if (objectList.Count() == 0)
            {
                return new OperationResultDto { Result = OperationResultDto.OpResult.Warning };
            }

            foreach (var distributorUniuqE in this.ModuleSettingsProvider.Settings.DistributorsEmails.Keys)
            {
                // Discounts with no rows for this distributor give an empty list, and then no
                // email goes to that distributor.
                var newObjectList = this.LoadDistribInstitutionDetail(distributorUniuqE, objectList, action);
                if (newObjectList.Any())
                {
                    // A fresh event is taken for each distributor, and its attachments, recipients
                    // and Bcc are set before Notify is called.
                    var eventToSend = (EmailNotificationEvent)this.Notifications.GetEvent("G2N_SendEmailBulkAction");

                    try
                    {
                        var attachmentData = G2NExportContext.Create(newObjectList);
                        var templateProccessor = this.G2NServiceResolver.Resolve<ITemplateProcessor>();
                        var templateId = this.ModuleSettingsProvider.Settings.DistributorsAttachmentTemplateId;
                        var templateObj = this.TemplateStoreDao.Find(templateId);
                        IDocument document = templateProccessor.RenderDocument(templateId.ToString(), attachmentData, null);

                        eventToSend.Attachments = new[]
                            {
                                new Welvolor.Notification.Dto.AttachmentDto
                                {
                                    ContentType = "application/vnd.ms-excel",
                                    Data = (byte[])document.Data,
                                    Name = $"export_{Guid.NewGuid()}.{(templateObj == null ? "xls" : templateObj.Extension)}"
                                },
                            };
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, ex.Message);
                        return new OperationResultDto { Result = OperationResultDto.OpResult.Fail };
                    }

                    // Recipients are the configured SendTo addresses followed by that
                    // distributor's own addresses; Bcc is the single configured address.
                    eventToSend.To = new List<EmailAddress>(this.ModuleSettingsProvider.Settings.SendTo.Select(x => EmailAddress.Create(x)));

                    foreach (var email in this.ModuleSettingsProvider.Settings.DistributorsEmails[distributorUniuqE])
                    {
                        eventToSend.To.Add(EmailAddress.Create(email));
                    }

                    eventToSend.Bcc = new List<string> { this.ModuleSettingsProvider.Settings.Bcc }.ToEmail();
                    // The template model carries the postfix text and the distributor's name from
                    // the enumeration.
                    var modelForEmail = new
                    {
                        postFix,
                        DistrName = Distributors.ET[distributorUniuqE].Name
                    };

                    Log.Information("Sending notification To={To} Bcc={Bcc}", string.Join(";", eventToSend.To), string.Join(";", eventToSend.Bcc));
                    this.Notifications.Notify(eventToSend, modelForEmail);
                }
            }

            return new OperationResultDto { Result = OperationResultDto.OpResult.OK };
        }

        /// <summary>
        /// Emails each configured distributor the discounts in the configured states and types that
        /// have rows for it. It then advances each emailed discount: if an action from its current
        /// state leads to StateToId, that action is performed. Discounts are loaded once, and a
        /// copy is made per distributor that keeps only that distributor's rows.
        /// </summary>
        [Transaction]
        public async Task SendEmailEvaluationFB(CancellationToken ct)
        {
            // Take all disocounts reside in G2N states in db
            var discountStates = this.ModuleSettingsProvider.Settings.StatesOfG2N;
            var discountTypes = this.ModuleSettingsProvider.Settings.TypesOfG2N;

            DiscountSearchDto searchDTO = new DiscountSearchDto
            {
                States = discountStates,
                Types = discountTypes
            };

            // DateFrom and DateTo are whatever a new DiscountSearchDto holds, because only States
            // and Types are set.
            IList<G2NDiscount> discounts = this.G2NDiscountDao.Search(searchDTO.DateFrom, searchDTO.DateTo, searchDTO.States, searchDTO.Types);

            List<G2NDiscountDto> objectList = this.G2NDiscountDao.FastLoadDto(discounts).ToList();

            List<G2NDiscountDto> result = new List<G2NDiscountDto>();
            // We will proceess now distributor by distributor
            foreach (Guid distributor in this.ModuleSettingsProvider.Settings.DistributorsEmails.Keys)
            {
                var filteredbyDistPerTrEmail = new List<G2NDiscountDto>();
                foreach (var dtoSearch in objectList)
                {
                    // Items are fast-loaded inside the distributor loop, so this runs again for
                    // every distributor.
                    dtoSearch.Items = this.G2NDiscountItemDao.FastLoadDto(dtoSearch.Items);

                    // On mail notification we need to show only row for distributor -> filtering DistributorInstitutions based on his distributorID 
                    var g2n = dtoSearch.Clone();
                    g2n.DistributorInstitutions = dtoSearch.DistributorInstitutions.Where(x => x.DistributorId == distributor).ToList();
                    if (g2n.DistributorInstitutions.Any())
                    {
                        foreach (var orderDistribInst in g2n.DistributorInstitutions)
                        {
                            DistributorInstitutionCode resultIC = this.DistributorInstitutionCodeDao.GetDistribInstitution(orderDistribInst.DistributorId.Value, orderDistribInst.DistributorInstitutionCode, dtoSearch.RozhodneDatum);
                            if (resultIC != null)
                            {
                                // Code details come from FastLoadDto here, instead of CreateDto as
                                // in the bulk flow.
                                orderDistribInst.CodeDto = DistributorInstitutionCodeDao.FastLoadDto(resultIC);
                            }
                        }

                        filteredbyDistPerTrEmail.Add(g2n);
                    }
                }

                if (filteredbyDistPerTrEmail.Any())
                {
                    EmailNotificationEvent eventToSend = (EmailNotificationEvent)this.Notifications.GetEvent("G2N_SendEmailToDistributorsDeamon");

                    var attachmentData = G2NExportContext.Create(filteredbyDistPerTrEmail);
                    var templateProccessor = this.G2NServiceResolver.Resolve<ITemplateProcessor>();
                    var templateId = this.ModuleSettingsProvider.Settings.DistributorsAttachmentTemplateId;
                    var templateObj = this.TemplateStoreDao.Find(templateId);
                    IDocument document = templateProccessor.RenderDocument(templateId.ToString(), attachmentData, null);

                    eventToSend.Attachments = new[]
                    {
                        new Welvolor.Notification.Dto.AttachmentDto
                        {
                            ContentType = "application/vnd.ms-excel",
                            Data = (byte[])document.Data,
                            Name = $"export_{Guid.NewGuid()}.{(templateObj == null ? "xls" : templateObj.Extension)}"
                        },
                    };

                    // Recipients are the converted SendTo list plus the distributor's addresses.
                    // Unlike the bulk flow, no postfix is passed to the model.
                    eventToSend.To = ModuleSettingsProvider.Settings.SendTo.ToEmail();

                    foreach (var email in this.ModuleSettingsProvider.Settings.DistributorsEmails[distributor])
                    {
                        eventToSend.To.Add(EmailExt.ToEmail(email));
                    }

                    eventToSend.Bcc = new List<string> { this.ModuleSettingsProvider.Settings.Bcc }.ToEmail();

                    var modelForEmail = new
                    {
                        DistrName = Distributors.ET[distributor].Name
                    };

                    Log.Information("Sending notification To={To} Bcc={Bcc}", string.Join(";", eventToSend.To), string.Join(";", eventToSend.Bcc));
                    this.Notifications.Notify(eventToSend, modelForEmail);
                    result.AddRange(filteredbyDistPerTrEmail);
                }
            }

            // Distinct depends on how G2NDiscountDto defines equality. The list holds one copy for
            // each distributor that received the discount.
            result = result.Distinct().ToList();
            foreach (var g2n in result)
            {
                // Actions are evaluated for a DTO that carries only the state, so the owner
                // defaults to the current user. The first action whose target id equals StateToId
                // is performed on the distributor-filtered copy.
                var transitions = await this.GetAvailableActions(new G2NDiscountDto { State = g2n.State }, ct).ConfigureAwait(false);
                if (transitions.Actions.Any(x => x.To.Id == this.ModuleSettingsProvider.Settings.StateToId.ToString()))
                {
                    var tran = transitions.Actions.Where(x => x.To.Id == this.ModuleSettingsProvider.Settings.StateToId.ToString()).Select(y => y.Id).FirstOrDefault();
                    this.PerformAction(tran, g2n);
                }
            }
        }

        /// <summary>
        /// Delegates to the calculator of CalculationManager, not to this class's own Calculator.
        /// </summary>
        public TransferOrderDto GetDetailFromCalc(TransferOrderDto order)
        {
            var dbOrder = this.CalculationManager.Calculator.GetG2NDetail(order.DistributorId.Value, order.DistribInstCode, order);
            return dbOrder;
        }

        /// <summary>
        /// Returns null when no print template applies. Otherwise it exports through the id-based
        /// Export, which loads the full detail.
        /// </summary>
        [Transaction]
        public AttachmentDto Print(Guid g2nId, Guid g2nTemplateId, Guid? printTemplateId = default)
        {
            Dalnetix.Templates.Domain.TemplateStore printTemplate = this.GetPrintTemplate(g2nTemplateId, printTemplateId);

            AttachmentDto result = null;
            if (printTemplate != null)
            {
                result = this.Export(g2nId, printTemplate.Id);
            }

            return result;
        }

        /// <summary>
        /// Chooses the print template for a discount template. An explicit id must be among those
        /// assigned to g2nTemplateId, otherwise ArgumentOutOfRangeException is thrown. Without an
        /// explicit id, the first assigned id is used (with a warning when there are several), or
        /// null is returned when none is assigned. The chosen template must be uncompressed and
        /// have extension "xls" or "xlsx", otherwise NotImplementedException is thrown.
        /// </summary>
        private Dalnetix.Templates.Domain.TemplateStore GetPrintTemplate(Guid g2nTemplateId, Guid? printTemplateId)
        {
            var templates = G2NPrintTemplates.ET[g2nTemplateId];
            if (printTemplateId != null && printTemplateId != Guid.Empty && !templates.Contains(printTemplateId.Value))
            {
                // The doubled braces survive interpolation as {0} and {1}, which string.Format
                // fills on the next line.
                const string errorTxt = $"Trying to export using template {{0}}, but it is not assigned to G2N template {{1}}";
                string message = string.Format(errorTxt, printTemplateId, g2nTemplateId);
                Log.Warning(message);
                throw new ArgumentOutOfRangeException(nameof(printTemplateId), printTemplateId, message);
            }

            if (printTemplateId == null || printTemplateId == Guid.Empty)
            {
                if (templates != null && templates.Count > 1)
                {
                    Log.Warning("There are multiple print templates '{0}' for G2N template '{1}'", string.Join(",", templates.Select(pt => $"'{pt}'")), g2nTemplateId);
                }

                if (templates == null || templates.Count == 0)
                {
                    Log.Warning("There are no print templates for G2N template '{1}'", g2nTemplateId);
                    printTemplateId = null;
                }
                else
                {
                    printTemplateId = templates.First();
                }
            }

            Dalnetix.Templates.Domain.TemplateStore printTemplate = null;
            if (printTemplateId != null)
            {
                printTemplate = this.TemplateStoreDao.Find(printTemplateId.Value);
                if (printTemplate.Compressed != null)
                {
                    if (printTemplate.Compressed.Value)
                    {
                        throw new NotImplementedException($"Compressed templates are not supported");
                    }
                }

                // The comparison is exact and case-sensitive, without a dot, so "XLSX" or ".xls"
                // is rejected.
                string[] supportedExtensions = { "xls", "xlsx" };

                if (!supportedExtensions.Contains(printTemplate.Extension))
                {
                    throw new NotImplementedException($"Only Excel workbooks are supported");
                }
            }

            return printTemplate;
        }

        /// <summary>
        /// Returns the products contained in all of the specified templates.
        /// </summary>
        /// <param name="templateId">Template identifiers</param>
        /// <returns>List of common products</returns>
        [Transaction(ReadOnly = true)]
        public List<ProductDto> GetTemplateItemsIntersection(List<Guid> templateId)
        {
            // Intersects the product sets of the given templates. Ids not found in the template
            // list are skipped and never count as the first template. The first template found
            // seeds the set and each later one narrows it: a fixed template contributes its stored
            // items, a dynamic one every enumerated product. For example, templates with A, B, C
            // and with B, C, D give B and C. An empty or all-unknown id list gives an empty
            // result.
            List<Guid> selectedProductId = new List<Guid>();
            IList<G2NTemplateDto> allTemplates = this.GetTemplates();
            int index = 0;
            foreach (var temp in templateId)
            {
                var template = allTemplates.FirstOrDefault(x => x.Id == temp);
                if (template == null)
                {
                    continue;
                }

                List<Guid> productIds = new List<Guid>();
                if (template.IsDynamic == false)
                {
                    // nedynamicka sablona -> nema enum value -> vezmu prod z db
                    productIds = this.G2NTemplateDao.GetItems(temp).Select(x => x.Product.Id).ToList();
                }
                else
                {
                    // dynamicka sablona -> vime, ze vsechny produkty, ktere ma enum. value jsou dostupnes
                    productIds = Products.ET.Select(x => x.Id).ToList();
                }

                var innerJoin = productIds.Where(x => selectedProductId.Contains(x)).ToList();
                if (index == 0)
                {
                    selectedProductId = productIds.ToList();
                }
                else
                {
                    selectedProductId = innerJoin;
                }

                index++;
            }

            // Results follow the product enumeration's own order, not the order of the templates.
            return Products.ET.Where(x => selectedProductId.Contains(x.Id)).ToList();
        }

        /// <summary>
        /// Returns the settings object from the provider as is.
        /// </summary>
        public G2NModuleSettingDto GetG2NModuleSettings()
        {
            return this.SettingsProvider.Settings;
        }

        /// <summary>
        /// Finds existing discounts whose items and distributor-institution rows overlap the given
        /// discount. A type not configured in CheckCollision_TypeList yields no results. Otherwise
        /// Search runs with the discount period, the configured states, the colliding types, the
        /// user's geo units, the discount's rows and its products. Each result row is then checked
        /// for a time-overlapping item of the same product with a positive bonus or lowered price,
        /// and for a matching, overlapping distributor-institution row.
        /// </summary>
        public List<CheckCollisionResult> CheckCollisions(G2NDiscountDto dto)
        {
            var stateKeys = this.GetG2NModuleSettings().CheckCollision_StatesToConsider;

            if (!this.GetG2NModuleSettings().CheckCollision_TypeList.ContainsKey(dto.Type.Key))
            {
                return new List<CheckCollisionResult>();
            }

            var CheckIntersections_TypeList = this.GetG2NModuleSettings().CheckCollision_TypeList[dto.Type.Key];
            // Chain and holding profile ids become extra dynamic-field columns. A profile id equal
            // to the empty Guid is left out, and its "DF_" column is then absent from the result.
            var chains1 = this.GetG2NModuleSettings().Chains1ProfileId.ToString();
            var chains2 = this.GetG2NModuleSettings().Chains2ProfileId.ToString();
            var holdings = this.GetG2NModuleSettings().HoldingsProfileId.ToString();
            var columnProfileList = new List<string>();
            if (chains1 != Guid.Empty.ToString())
            {
                columnProfileList.Add(chains1);
            }

            if (chains2 != Guid.Empty.ToString())
            {
                columnProfileList.Add(chains2);
            }

            if (holdings != Guid.Empty.ToString())
            {
                columnProfileList.Add(holdings);
            }

            // These column lists name the fields that are read from each result row below.
            var discountSearchFO = new DiscountSearchDto
            {
                Columns = new List<string>
                {
                     "DI.ID_0012_INSTITUTION",
                     "DISTRIB_INST_CODE_0681",
                     "NAME_5010",
                     "NAME_0680",
                     "VALIDFROM_0680",
                     "VALIDTO_0680",
                     "VALIDFROM_0681",
                     "VALIDTO_0681",
                     "ID_5010",
                     "TYPE_KEY_0023",
                     "TYPE_NAME_0023"
                },
                ItemColumns = new List<string>
                {
                     "ID_0600",
                     "NAME_0600",
                     "FINANCIAL_BONUS_0685",
                     "LOWERED_PRICE_0685",
                     "VALIDFROM_0685",
                     "VALIDTO_0685"
                },
                ProfileColumns = columnProfileList,
                InstitutionColumns = null,
            };

            // ValidFrom and ValidTo must be set, because .Value is read; both are passed as UTC
            // dates.
            discountSearchFO.DateFrom = dto.ValidFrom.Value.ToUtcDate();
            discountSearchFO.DateTo = dto.ValidTo.Value.ToUtcDate();
            discountSearchFO.States = DramerexState.ET.Where(t => stateKeys.Contains(t.Key)).Select(t => t.Id).ToList();
            discountSearchFO.Types = G2NDiscountTypes.ET.Where(x => CheckIntersections_TypeList.Contains(x.Key)).Select(x => x.Id).ToList();
            // Limits the search to the geo units of the current user's person record.
            discountSearchFO.GeoUnits = UserGeoUnits.ET[SecurityService.CurrentUser.PersonId].Select(x => x.Id).ToList();
            discountSearchFO.Institutions = dto.DistributorInstitutions.ToList();
            // For the four listed tender types only tender-applicable items are searched; other
            // types search all item products.
            discountSearchFO.Products = new List<string> { "ACCB_TENDER", "ACCD_TENDER", "DORRILOR_TENDER", "GLENSKS_TENDERFB" }.Contains(dto.Type.Key) ? dto.Items.Where(x => x.IsTenderApplicable).Select(x => x.Product.Id).ToList() : dto.Items.Select(x => x.Product.Id).ToList();
            discountSearchFO.FilterTenderNonAplicable = true;

            // Search returns a DataTable here, and rows are read from the first table of its
            // DataSet. No row count is requested.
            var discountsResult = (DataTable)this.Search(discountSearchFO, false, out var count);
            var collisionResults = new List<CheckCollisionResult>();
            var distInstCollisions = new List<DistInstCollision>();
            foreach (DataRow row in discountsResult.DataSet.Tables[0].Rows)
            {
                // Rows of the discount being checked are skipped so it does not collide with
                // itself.
                if (dto.Id != Guid.Empty && dto.Id == (Guid)row["ID_0680"])
                {
                    continue;
                }

                // First - determine whether the discount has an intersecting item
                var isCollisionHit = false;
                var collisionResult = new CheckCollisionResult();

                foreach (var currItem in dto.Items.Where(x => x.Product.Id == (Guid)row["ID_0600"]))
                {
                    // Each side's period falls back to its discount's period: the source item's
                    // open bounds use the discount dates, and a row's missing item dates use that
                    // row's discount dates. An overlapping row item must also have a positive
                    // financial bonus or lowered price to count.
                    if ((currItem.ValidFrom ?? dto.ValidFrom).AreDateRangesIntersecting(
                        currItem.ValidTo ?? dto.ValidTo, row["VALIDFROM_0685"] is DBNull ? (DateTime)row["VALIDFROM_0680"] : (DateTime)row["VALIDFROM_0685"], row["VALIDTO_0685"] is DBNull ? (DateTime)row["VALIDTO_0680"] : (DateTime)row["VALIDTO_0685"]))
                    {
                        // First - we check financial > 0, lowered price>0
                        // Since this is a preferable condition
                        // Note that if just one preferable condition is NOT satisfied, collision is not the case
                        if ((decimal)row["FINANCIAL_BONUS_0685"] > 0 || (decimal)row["LOWERED_PRICE_0685"] > 0)
                        {
                            // The generated id is written onto the caller's item, and the
                            // collision result refers to that id.
                            if (currItem.Id == Guid.Empty)
                            {
                                // This is a particular useful case where current user attempt to perform calculation on in-memory dto not saved in db
                                currItem.Id = Guid.NewGuid();
                            }

                            collisionResult.SourceDiscountItemId = currItem.Id;
                            collisionResult.ProductName = Products.ET[currItem.Product.Id].Name;
                            isCollisionHit = true;
                            // The first matching item decides, so each row yields at most one
                            // source item.
                            break;
                        }
                    }
                }

                // Second criteria for intersection - distributor, distributor institution code and institution
                if (isCollisionHit)
                {
                    isCollisionHit = false;

                    // A null distributor, empty code or null institution on a source row matches
                    // any value in the result row; every field that is set must equal the row's
                    // value. The periods must also overlap, with the same fallbacks as for items.
                    foreach (var di in dto.DistributorInstitutions.Where(x => (x.DistributorId == null || x.DistributorId == (row["ID_5010"] is DBNull ? null : (Guid?)row["ID_5010"])) && (string.IsNullOrEmpty(x.DistributorInstitutionCode) || x.DistributorInstitutionCode == (row["DISTRIB_INST_CODE_0681"] is DBNull ? string.Empty : (string)row["DISTRIB_INST_CODE_0681"])) && (x.Institution == null || (row["ID_0012_INSTITUTION"] is DBNull ? null : (Guid)row["ID_0012_INSTITUTION"]) == x.Institution.Id)))
                    {
                        if ((di.ValidFrom ?? dto.ValidFrom).AreDateRangesIntersecting(
                       di.ValidTo ?? dto.ValidTo, row["VALIDFROM_0681"] is DBNull ? (DateTime)row["VALIDFROM_0680"] : (DateTime)row["VALIDFROM_0681"], row["VALIDTO_0681"] is DBNull ? (DateTime)row["VALIDTO_0680"] : (DateTime)row["VALIDTO_0681"]))
                        {
                            isCollisionHit = true;
                            var distInstCollision = new DistInstCollision { DistributorId = di.DistributorId, DistributorInstitutionCode = di.DistributorInstitutionCode, InstitutionId = di.Institution?.Id };
                            // Each distinct combination of distributor, code and institution is
                            // recorded once across all rows, as judged by
                            // DistInstCollisionComparer.
                            if (!distInstCollisions.Contains(distInstCollision, DistInstCollision.DistInstCollisionComparer))
                            {
                                distInstCollisions.Add(distInstCollision);
                            }
                        }
                    }

                    if (isCollisionHit)
                    {
                        collisionResult.VictimDiscountItemId = (Guid)row["ID_0685"];
                        collisionResult.VictimDiscountId = (Guid)row["ID_0680"];
                        collisionResult.DiscountName = (string)row["NAME_0680"];
                        collisionResult.DiscountTypeKey = (string)row["TYPE_KEY_0023"];
                        collisionResult.DiscountTypeName = (string)row["TYPE_NAME_0023"];
                        // Rows for the same victim item and source item merge into one result. Its
                        // chain and holding fields are filled from the first row that has them.
                        var existingResult = collisionResults.FirstOrDefault(x => x.VictimDiscountItemId == collisionResult.VictimDiscountItemId && x.SourceDiscountItemId == collisionResult.SourceDiscountItemId);
                        if (existingResult == null)
                        {
                            existingResult = collisionResult;
                            collisionResults.Add(collisionResult);
                        }

                        if (discountsResult.Columns.Contains("DF_" + chains1) && string.IsNullOrEmpty(existingResult.CollisionChain))
                        {
                            existingResult.CollisionChain = row["DF_" + chains1].ToString();
                        }

                        if (discountsResult.Columns.Contains("DF_" + chains2) && string.IsNullOrEmpty(existingResult.CollisionChain2))
                        {
                            existingResult.CollisionChain2 = row["DF_" + chains2].ToString();
                        }

                        if (discountsResult.Columns.Contains("DF_" + holdings) && string.IsNullOrEmpty(existingResult.CollisionHolding))
                        {
                            existingResult.CollisionHolding = row["DF_" + holdings].ToString();
                        }
                    }
                }
            }

            foreach (var collisionResult in collisionResults)
            {
                // Every result receives the same list, which holds all distributor-institution
                // collisions found over all rows, not only those of its own pair.
                collisionResult.DistributorInstitutionCollisions = distInstCollisions;
            }

            return collisionResults;
        }

        public List<G2NDiscountDto> GetUnassessedDiscounts(DateTime ValidFrom, DateTime ValidTo)
        {
            // Delegates to the calculator, resolving it on first use.
            return this.Calculator.GetUnassessedDiscounts(ValidFrom, ValidTo);
        }

        public bool FinishUnassessedDiscounts(List<G2NDiscountDto> discounts)
        {
            return this.Calculator.FinishUnassessedDiscounts(discounts);
        }

        public Dictionary<Guid, MinMaxAvgDto> SearchMinMaxAvg(List<Guid> stateIds, List<Guid> typeIds, List<Guid> productIds)
        {
            // Any null or empty filter list returns an empty dictionary without querying the DAO.
            if (stateIds == null || typeIds == null || productIds == null || stateIds.Count == 0 || typeIds.Count == 0 || productIds.Count == 0)
            {
                return new Dictionary<Guid, MinMaxAvgDto>();
            }

            return this.G2NDiscountDao.SearchMinMaxAvg(stateIds, typeIds, productIds);
        }
    }
}
