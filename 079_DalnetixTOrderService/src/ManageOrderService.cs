/*
 * Serves read-only lookups of transfer order templates and of an institution's order history, with
 * collaborators injected through properties. GetTemplates loads the templates valid on a date,
 * keeps those a user's groups hold privileges for and those with allowed FSM types, then builds
 * DTOs sorted by name and caches the list. GetTemplate caches one fully loaded DTO per id, flags
 * and date, and FilterTemplateItems trims a deep copy of it for each call. GetInstitutionDetail
 * searches the institution's orders, drops those in the states from GetAvailableStates(true), and
 * gathers pharmacist names, optionally emails, and optionally the newest order's details.
 */
using PRIVONOR.Configuration;
using PRIVONOR.Core.Messaging;
using Serilog;
using Welvolor.FilterChain;
using Welvolor.StateMachine;
using Dalnetix.Audit.Contract;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Business;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.Core.Server;
using Dalnetix.EnumerationTables;
using Dalnetix.ModuleSettings;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.Product.Service.Contract;
using Dalnetix.Resources;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.Security.Service.Contract.ET;
using Dalnetix.StateMachine.Dao.Contract;
using Dalnetix.StateMachine.Domain;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.TOrder.Dao.Contract.Domain;
using Dalnetix.TOrder.Export.Contract;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.ET;
using Dalnetix.TOrder.Service.Dto.Helper;
using Dalnetix.TOrder.Service.Settings;
using Dalnetix.TOrder.Service.StateMachine;
using Dalnetix.Templates.Dao.Contract;
using Dalnetix.Templates.Service.Contract;
using Dalnetix.Tools.Service.Contract;
using Dalnetix.TransferOrder.Common;
using Dalnetix.UserSettings;
using Dalnetix.Validation.Service.Contract;
using Dalnetix.Warehouse.Service.Contract;
using Dalnetix.Warehouse.Service.Contract.Dto;
using Spring.Data;
using Spring.Transaction;
using Spring.Transaction.Interceptor;
using Type = System.Type;
using Serilog;

namespace Dalnetix.TOrder.Service;

public partial class ManageOrderService : IManageOrderService
{
    public IToInstanceDao ToInstanceDao { get; set; }

    public IToTemplateDao ToTemplateDao { get; set; }

    public IToTemplatePrivilegeDao ToTemplatePrivilegeDao { get; set; }

    public IDao<ToValue> ToValueDao { get; set; }

    public IDao<ToInstanceState> ToInstanceStateDao { get; set; }

    public IDistributorDao DistributorDao { get; set; }

    public IStateShiftDao StateShiftDao { get; set; }

    public IProcessFactory ProcessFactory { get; set; }

    public IModuleSettingDao ModuleSettingDao { get; set; }

    public ITemplateStoreDao TemplateStoreDao { get; set; }

    public IToValueDeliveryDao ToValueDeliveryDao { get; set; }

    public IHibernateDaoSupportImpl Dao { get; set; }

    public IToAttachmentDao ToAttachmentDao { get; set; }

    public IBinaryDataDao BinaryDataDao { get; set; }

    public ISecurityService SecurityService { get; set; }

    public IProductSearchService ProductSearchService { get; set; }

    public IInstitutionSearchService InstitutionSearchService { get; set; }

    public ICacheService CacheService { get; set; }

    public ICacheService UserCacheService { get; set; }

    public IMaintainDynamicValuesService MaintainDynamicValuesService { get; set; }

    public CreateOrderDtoHelper CreateOrderDtoHelper { get; set; }

    protected IExportService ExportService { get; set; }

    public IMessageBusManager MessageBusManager { get; set; }

    /// <summary>
    /// Prefix for GetTemplates cache keys only; GetTemplate builds its keys with "TO_" instead.
    /// </summary>
    private const string CacheRegion = "OrderService_";

    public IManageOrgStructureService ManageOrgStructureService { get; set; }

    /// <summary>
    /// Each access calls Resolver.Resolve, so the chain is looked up anew rather than held in a
    /// field.
    /// </summary>
    public OrderDaySummaryActionChain OrderDaySummaryActionChain { get { return Resolver.Resolve<OrderDaySummaryActionChain>(); } }

    public IManageContactDetailService ManageContactDetailService { get; set; }

    /// <summary> Provides general settings that are alteration-less by the user.   </summary>
    public Dalnetix.Common.Business.Settings.GeneralSettingsProvider GeneralSettingsProvider { get; set; }

    public virtual IResolver Resolver { get; set; }

    public IFileManagerService FileManagerService { get; set; }

    /// <summary> The state machine (The stateShift controller).               </summary>
    public IStateMachine StateMachine { get; set; }

    /// <summary> The State model.          </summary>
    public IStateModel StateModel { get { return ModelPersistence.GetPersisted(TransferOrderStates.ET.GroupKey); } }

    /// <summary> The process persistence object. </summary>
    public IProcessPersistenceSupport ProcessPersistence { get; set; }

    /// <summary> Persists the state of the states.      </summary>
    public IStateModelPersistenceSupport ModelPersistence { get; set; }

    /// <summary> Action used to persist each process.   </summary>
    public IAction SaveAction { get; set; }

    /// <summary> Central place for accessing transfer order settings. /// </summary>
    public TransferOrderSettingsProvider SettingsProvider { get; set; }

    /// <summary> Central place for accessing transfer order import settings. /// </summary>
    public TransferOrderImportSettingsProvider ImportSettingsProvider { get; set; }

    /// <summary> Transfer order main calculation manager.    </summary>
    public ICalculationManager CalculationManager { get; set; }

    public IValidationService ValidationService { get; set; }

    [TransactionAttribute(ReadOnly = true)]
    public IList<TransferOrderTemplateDto> GetTemplates(DateTime? pDate = null, DateTime? datefrom = null,
        bool loaditems = false, bool loadfsm = false,
        bool usersonly = true, bool allowedfsmonly = false, bool loadoffers = false, bool loadinvisible = false, bool loaddisabled = false)
    {
        // All arguments except the user go into the key; with every default the key is
        // "OrderService___FalseFalseTrueFalseFalseFalseFalse", because null dates format as empty
        // text and the seven flags are joined without separators.
        var key = $"{CacheRegion}{pDate:d}_{datefrom:d}_{loaditems}{loadfsm}{usersonly}{allowedfsmonly}{loadoffers}{loadinvisible}{loaddisabled}";
        var res = UserCacheService.Get<IList<TransferOrderTemplateDto>>(key);
        // A cache hit skips every DAO and security call below.
        if (res != null)
            return res;
        // The query date is today's local date unless pDate is given, and it is converted with
        // ToUtcDate before the DAO call.
        DateTime now = DateTime.Today;
        var userSetting = GetModuleSetting();

        if (pDate.HasValue)
        {
            now = pDate.Value;
        }

        var settings = ToTemplateDao.FindByDate(now.ToUtcDate(), datefrom?.ToUtcDate());

        if (usersonly)
        {
            var user = SecurityService.CurrentUser.Id;
            List<ToTemplate> allowedres = [];

            // Group ids of the current user, taken from the UserGroups enumeration table indexed
            // by user id.
            List<Guid> usergroups = [.. UserGroups.ET[user].Select(x => x.Id)];

            var allowedgrp = userSetting.AllowedGroups;
            // An empty AllowedGroups setting leaves all the user's groups; otherwise only the
            // overlap stays, so groups {A,B,C} with allowed {B,D} leave {B}.
            if (allowedgrp.Any())
            {
                usergroups = [.. usergroups.Where(allowedgrp.Contains)];
            }

            // One privilege query runs per template, and a template is kept when any of its
            // privilege groups is in usergroups, so a template with no privileges is dropped.
            foreach (var tmp in settings)
            {
                if (ToTemplatePrivilegeDao.FindByTemplate(tmp.Id).Select(x => x.Group.Id).Any(x => usergroups.Contains(x)))
                {
                    allowedres.Add(tmp);
                }
            }

            settings = allowedres;
        }

        if (allowedfsmonly)
        {
            var allowedTypes = userSetting.AllowedFSMTypes;

            // A null or empty AllowedFSMTypes setting applies no FSM filter at all.
            if (allowedTypes != null && allowedTypes.Count > 0)
            {
                var allowedRes = new List<ToTemplate>();
                foreach (var setting in settings)
                {
                    if (allowedTypes.Contains(setting.FsmType.Id))
                    {
                        allowedRes.Add(setting);
                    }
                }

                settings = allowedRes;
            }
        }

        // DTOs are built with the same date used for the query and sorted by Name only after
        // conversion.
        res = [.. settings.Select(x => CreateOrderDtoHelper.CreateTemplateDto(x, loaditems, loadfsm, loadoffers, loadinvisible, loaddisabled, date: now)).OrderBy(x => x.Name)];
        // An empty result is cached too, so later calls with the same key skip the lookup.
        UserCacheService.Add(res, key);

        return res;
    }

    [TransactionAttribute(ReadOnly = true)]
    public TransferOrderTemplateDto GetTemplate(Guid id, bool loaditems = false, bool loadfsm = false, bool loadoffers = false, bool loadinvisible = false,
        bool loaddisabled = false, DateTime? date = null)
    {
        // An empty id is rejected before the cache or DAO is touched.
        if (id == Guid.Empty)
        {
            Log.Error("Trying to load template with an empty ID.");
            throw new ArgumentException("Id can't be empty.");
        }

        // loaditems, loadfsm and loadoffers are left out of the key because the cached DTO is
        // always built with items, FSM and offers loaded; those flags are applied afterwards by
        // FilterTemplateItems.
        string key = $"TO_{id}_{loadinvisible}_{loaddisabled}_{date?.ToShortDateString()}";
        var res = CacheService.GetOrCreate(key, () =>
                                                    {
                                                        var model = ToTemplateDao.Find(id, false);
                                                        return CreateOrderDtoHelper.CreateTemplateDto(model, true, true, true, loadinvisible, loaddisabled, null, date);
                                                    });
        // A template whose ValidTo is before today's UTC date always keeps its FSM type, whatever
        // the caller asked.
        loadfsm |= res.ValidTo < DateTime.Today.ToUtcDate();

        return FilterTemplateItems(res, loaditems, loadfsm, loadoffers, date);
    }

    private TransferOrderTemplateDto FilterTemplateItems(TransferOrderTemplateDto dto, bool loaditems, bool loadfsm, bool loadoffers, DateTime? date)
    {
        // The copy is trimmed so the DTO held in CacheService stays complete for later callers
        // with other flags.
        var res = dto.DeepClone();
        if (!loaditems)
        {
            // Items become an empty list rather than null when not requested.
            res.Items = new List<TransferOrderItemDto>();
        }
        else
        {
            if (!loadoffers)
            {
                foreach (var item in res.Items)
                {
                    item.SpecialOffers = null;
                }
            }
            else //filter them by date as well
            {
                // With no date given, offers are checked against the current local time; ValidFrom
                // is inclusive and ValidTo exclusive, so an offer from day 1 to day 10 is kept on
                // day 1 but dropped on day 10, and a missing bound is open.
                var curdate = date ?? DateTime.Now;

                foreach (var item in res.Items)
                {
                    item.SpecialOffers = [.. item.SpecialOffers.Where(x => (!x.ValidFrom.HasValue || x.ValidFrom.Value <= curdate) && (!x.ValidTo.HasValue || x.ValidTo.Value > curdate))];
                }
            }
        }

        if (!loadfsm)
        {
            // FSMType is cleared unless asked for or forced by the expiry check in GetTemplate.
            res.FSMType = null;
        }

        return res;
    }

    /// <summary>
    /// Gets the pharmacists for an institution.
    /// </summary>
    /// <param name="institutionId">The institution id.</param>
    /// <param name="date">The date.</param>
    [TransactionAttribute]
    [Obsolete("Use GetInstitutionDetail instead.")]
    public List<string> GetPharmacists(Guid institutionId, DateTime? date)
    {
        // The DAO result is copied into a new List.
        return [.. ToInstanceDao.GetPharmacists(institutionId, date)];
    }

    [TransactionAttribute]
    public TOInstitutionDetailDto GetInstitutionDetail(Guid institutionId, DateTime? date, bool loadEmails = false)
    {
        var res = new TOInstitutionDetailDto();
        //finds orders without the result 
        var excludestates = GetAvailableStates(true).Select(x => Guid.Parse(x.Key)).ToList();

        // Orders come sorted by Date descending; state filtering happens in memory afterwards.
        var orders = ToInstanceDao.SearchWithPaging(institutionId, date, null, null, null, null, null, null, null, null, null, 0, 0, "Date", SortDirection.Descending);
        // Orders with no State are kept, and TotalItems still counts the unfiltered search.
        orders = new PagedDataDto<ToInstance>(orders.CurrentData.Where(x => x.State == null || !excludestates.Contains(x.State.Id)), orders.TotalItems);

        // Names are trimmed before Distinct, so " Ann" and "Ann" become one entry.
        res.Pharmacists = [.. orders.CurrentData.Where(x => !string.IsNullOrEmpty(x.PharmacistName)).Select(x => x.PharmacistName.Trim()).Distinct()];
        if (loadEmails)
        {
            // Emails are neither trimmed nor case-folded, so Distinct only merges exact matches.
            res.PharmacistEmails = [.. orders.CurrentData.Where(x => !string.IsNullOrEmpty(x.PharmacistEmail)).Select(x => x.PharmacistEmail).Distinct()];
        }

        // Last-order fields are filled only when the module setting PopulateFromLastOrder is on,
        // from the same filtered orders.
        if (GetModuleSetting().PopulateFromLastOrder)
        {
            FillLastOrderDetail(res, orders.CurrentData);
        }

        return res;
    }

    private static void FillLastOrderDetail(TOInstitutionDetailDto res, IEnumerable<ToInstance> orders)
    {
        // Orders rank by Adddate, or Date when Adddate is null, then by Date; an order with no
        // Adddate and Date day 5 ranks above one added on day 4. A null or empty sequence returns
        // leaving the fields unset.
        var lastOrder = orders?.OrderByDescending(x => x.Adddate ?? x.Date).ThenByDescending(x => x.Date).FirstOrDefault();
        if (lastOrder is null)
            return;

        // Each field is null-safe, so a missing distributor or template leaves its field null, and
        // the name is trimmed as in the pharmacist list.
        res.LastOrderPharmacistName = lastOrder.PharmacistName?.Trim();
        res.LastOrderTemplateId = lastOrder.ToTemplate?.Id;
        res.LastOrderDistributorId = lastOrder.Distributor?.Id;
        res.LastOrderDistributorName = lastOrder.Distributor?.Name;
        res.LastOrderDistribInstCode = lastOrder.InstDistribCode;
    }
}
